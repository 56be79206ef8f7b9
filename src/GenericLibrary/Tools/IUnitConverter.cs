/*
 * Contract for converting raw integers to values or strings in display units, and for converting
 * display values back to the base integer with ConvertToBase.
 */
#region

using System;

#endregion

namespace com.Lorvabex.GenericLibrary.Tools
{
    public interface IUnitConverter
    {
        void Convert(Single value, int dOrder, out String converted, out String unitConverterSuffix);

        void Convert(Int32 value, int dOrder, out Single converted, out String unitConverteruffix);

        void Convert(Int32 value, out Single converted);

        void Convert(Int32 value, out String converted);

        Single Convert(Int32 value);

        Int32 ConvertToBase(Single value);
    }
}

/*
 * Passes values through unchanged, as floats, strings or truncated ints, and tags them with a
 * raw-unit suffix. UnitConverterLink uses it as the fallback converter when no handler supplies
 * one. The overloads that take dOrder add a time unit to the suffix.
 */
namespace com.Lorvabex.GenericLibrary.Tools
{
    internal class RawConverter : IUnitConverter
    {
        private const string suffix = "[RAW]";

        public RawConverter()
        {
        }

        public void Convert(float value, int dOrder, out string converted, out string unitConverterSuffix)
        {
            converted = value.ToString();
            unitConverterSuffix = suffix;
            // A negative order divides by seconds: -1 gives "[RAW]/sec" and -2 gives "[RAW]/sec2".
            // The return skips the positive branch, and an order of zero leaves the plain suffix.
            if (dOrder < 0)
            {
                unitConverterSuffix = string.Format("{0}/sec{1}", unitConverterSuffix, dOrder == -1 ? string.Empty : (-dOrder).ToString());
                return;
            }
            if (dOrder > 0)
            {
                // A positive order multiplies by seconds: 1 gives "[RAW] sec" and 3 gives "[RAW]
                // sec3".
                unitConverterSuffix = string.Format("{0} sec{1}", unitConverterSuffix, dOrder == 1 ? string.Empty : dOrder.ToString());
            }
        }

        public void Convert(int value, int dOrder, out float converted, out string unitConverterSuffix)
        {
            converted = value;
            unitConverterSuffix = suffix;
            if (dOrder < 0)
            {
                unitConverterSuffix = string.Format("{0}/sec{1}", unitConverterSuffix, dOrder == -1 ? string.Empty : (-dOrder).ToString());
                return;
            }
            if (dOrder > 0)
            {
                unitConverterSuffix = string.Format("{0} sec{1}", unitConverterSuffix, dOrder == 1 ? string.Empty : dOrder.ToString());
            }
        }

        public void Convert(int value, out float converted)
        {
            converted = value;
        }

        public void Convert(int value, out string converted)
        {
            converted = value.ToString();
        }

        public float Convert(int value)
        {
            return value;
        }

        public int ConvertToBase(float value)
        {
            // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
            return (int)value;
        }
    }
}

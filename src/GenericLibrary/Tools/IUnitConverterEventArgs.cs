/*
 * Carries a unit type name to a link handler, which may hand back a converter through the settable
 * property; UnitConverterLink raises the link with this object and then reads that property.
 */
using System;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class IUnitConverterEventArgs : EventArgs
    {
        private string m_unitType;
        private IUnitConverter m_unitConverter;

        public IUnitConverterEventArgs(string unitType)
        {
            m_unitType = unitType;
        }

        public IUnitConverterEventArgs(string unitType, IUnitConverter unitConverter)
            : this(unitType)
        {
            m_unitConverter = unitConverter;
        }

        public string UnitType
        {
            get { return m_unitType; }
        }

        public IUnitConverter IUnitConverter
        {
            get { return m_unitConverter; }
            // The link handler sets this during its callback; if it stays null, UnitConverterLink
            // falls back to a new RawConverter.
            set { m_unitConverter = value; }
        }
    }
}

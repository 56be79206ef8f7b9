/*
 * Resolves a converter for each unit type name by asking the link handler once and caching the
 * answer, with a new RawConverter as fallback. Convert and ConvertToBase delegate to that cached
 * converter. UnitTypeConverterChanged evicts a type, resolves it again through the link and raises
 * ConverterChanged with the new converter.
 */
using System.Collections.Generic;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class UnitConverterLink
    {
        private static IUnitConverter m_rawConverter;
        private IUnitConverterEventHandler m_link;
        private Dictionary<string, IUnitConverter> m_converters = new Dictionary<string, IUnitConverter>();

        public event IUnitConverterEventHandler ConverterChanged;

        /// <summary>
        /// A shared lazily created instance; GetConverter's fallback builds its own RawConverter
        /// rather than using this one.
        /// </summary>
        public static IUnitConverter RawConverter
        {
            get
            {
                if (m_rawConverter == null)
                {
                    m_rawConverter = new RawConverter();
                }
                return m_rawConverter;
            }
        }

        public UnitConverterLink(IUnitConverterEventHandler link)
        {
            m_link = link;
        }

        public IUnitConverterEventHandler Link
        {
            get { return m_link; }
            set { m_link = value; }
        }

        public float Convert(int value, string unitType)
        {
            IUnitConverter converter = GetConverter(unitType);
            return converter.Convert(value);
        }

        public int ConvertToBase(float value, string unitType)
        {
            IUnitConverter converter = GetConverter(unitType);
            return converter.ConvertToBase(value);
        }

        public IUnitConverter GetConverter(string unitType)
        {
            // A null unitType makes the dictionary throw ArgumentNullException.
            if (m_converters.ContainsKey(unitType))
            {
                return m_converters[unitType];
            }

            IUnitConverterEventArgs args = new IUnitConverterEventArgs(unitType);
            OnLink(args);
            IUnitConverter converter = args.IUnitConverter;
            if (converter == null)
            {
                converter = new RawConverter();
            }
            // The fallback is cached too, so the link is asked at most once per type until
            // UnitTypeConverterChanged removes the entry.
            m_converters.Add(unitType, converter);
            return converter;
        }

        public void UnitTypeConverterChanged(string unitType)
        {
            m_converters.Remove(unitType);
            // Removing the entry first makes GetConverter consult the link again instead of
            // returning the stale converter.
            OnUnitTypeConverterChanged(new IUnitConverterEventArgs(unitType, GetConverter(unitType)));
        }

        protected virtual void OnUnitTypeConverterChanged(IUnitConverterEventArgs args)
        {
            if (ConverterChanged != null)
            {
                ConverterChanged(this, args);
            }
        }

        protected virtual void OnLink(IUnitConverterEventArgs args)
        {
            if (m_link != null)
            {
                // The handler answers by setting args.IUnitConverter; with no link set,
                // GetConverter always falls back.
                m_link(this, args);
            }
        }
    }
}

/*
 * Holds a channel's display name, unit type, unit converter and integer range, and round-trips
 * them through a "ChannelSettings" project settings object. GetSettingsObject writes each field as
 * a named string setting. Create reads them back and keeps the defaults for any setting that is
 * absent or, for the range, not an integer.
 */
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.ECUManager.Core.UnitConversion;

namespace com.Lorvabex.DataLogViewer.Core.Converter {
    internal class ConvertedChannelSettings {
        private string m_name = string.Empty;
        private UnitType m_unitType;
        /// <summary>
        /// The converter starts as the global raw converter, so an instance built by Create with no
        /// "Converter" setting still has one.
        /// </summary>
        private UnitConverter m_converter = UnitManager.GlobalUnitManager.RawConverter;
        private int m_max;
        private int m_min;

        public ConvertedChannelSettings(string name) {
            this.m_name = name;
        }

        public string ChannelName {
            get { return m_name; }
            set { this.m_name = value; }
        }

        public UnitType UnitType {
            get { return m_unitType; }
            set { m_unitType = value; }
        }

        public UnitConverter Converter {
            get { return m_converter; }
            set { m_converter = value; }
        }

        public int Maximum {
            get { return m_max; }
            set { this.m_max = value; }
        }

        public int Minimum {
            get { return m_min; }
            set { this.m_min = value; }
        }

        public ProjectSettingsObject GetSettingsObject() {
            ProjectSettingsObject so = new ProjectSettingsObject("ChannelSettings");

            so.Settings.Add(new ProjectSetting("Name", m_name));
            // The unit type is stored by its enum member name, which Create turns back with
            // Enum.Parse. The converter is stored by its Name and looked up again through the
            // global unit manager's indexer.
            so.Settings.Add(new ProjectSetting("UnitType", System.Enum.GetName(typeof(UnitType), m_unitType)));
            so.Settings.Add(new ProjectSetting("Converter", m_converter.Name));
            so.Settings.Add(new ProjectSetting("Maximum", m_max.ToString()));
            so.Settings.Add(new ProjectSetting("Minimum", m_min.ToString()));

            return so;
        }

        public static ConvertedChannelSettings Create(ProjectSettingsObject settings) {
            string name = settings.Settings.GetValue("Name");
            string unitType = settings.Settings.GetValue("UnitType");
            string converter = settings.Settings.GetValue("Converter");
            string maximum = settings.Settings.GetValue("Maximum");
            string minimum = settings.Settings.GetValue("Minimum");

            // GetValue returns null for a missing setting, so each field below is set only when
            // its setting was saved. A "Maximum" of "abc" fails TryParse and leaves Maximum at 0.
            // An unknown unit type name makes Enum.Parse throw.
            int value = 0;

            ConvertedChannelSettings ccs = new ConvertedChannelSettings(name);
            if (unitType != null)
                ccs.UnitType = (UnitType)System.Enum.Parse(typeof(UnitType), unitType);
            if (converter != null)
                ccs.Converter = UnitManager.GlobalUnitManager[converter];
            if (maximum != null && int.TryParse(maximum, out value))
                ccs.Maximum = value;
            if (minimum != null && int.TryParse(minimum, out value))
                ccs.Minimum = value;

            return ccs;
        }
    }
}

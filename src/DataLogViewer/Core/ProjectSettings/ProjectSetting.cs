using System;
using System.Diagnostics;
using System.Globalization;
using com.Lorvabex.DataLogViewer;

namespace com.Lorvabex.DataLogViewer.Core.ProjectSettings {
    /// <summary>
    /// A setting for an object model.
    /// </summary>
    [DebuggerDisplay("Name = {m_propertyName} Value = {m_value}")]
    public class ProjectSetting : ISettingText {
        private string m_propertyName = String.Empty;
        private string m_value = string.Empty;

        /// <summary>
        /// Create a new setting from setting text in the format "setting : value"
        /// </summary>
        public ProjectSetting(string setting) {
            // The separator is " :" with a leading space. Without it IndexOf returns -1, indx
            // becomes 1, and the name and value stay empty.
            int indx = setting.IndexOf(" :") + 2;

            if (indx > 1) {
                m_value = setting.Substring(indx).Trim();
                // The name is the text before " :". "Colour : 1,2" gives the name "Colour" and the
                // value "1,2".
                m_propertyName = setting.Substring(0, indx - 2).Trim();
            }
        }

        /// <summary>
        /// Create a new setting. If multiple values are given they will be added as one comma delimited string
        /// </summary>
        public ProjectSetting(string name, params string[] values) {
            m_propertyName = name;

            //if values all null just give a empty value
            m_value = string.Empty;
            
            // A null or empty values array leaves the value as an empty string.
            if (values == null || values.Length == 0)
                return;

            // Only one value just take it
            if (values.Length == 1) {
                m_value = values[0];
                return;
            }

            // Add all the values to the string with comma's
            m_value = values[0];
            for (int i = 1; i < values.Length; i++) {
                // Values are joined with "," and no spaces, so ("A", "1", "2") becomes "A,1,2".
                m_value += "," + values[i];
            }
        }

        /// <summary>
        /// Get the setting name.
        /// </summary>
        public string Name {
            get { return m_propertyName; }
        }

        /// <summary>
        /// Get or set the value. This is formated as a comma delimited string. If more than one value is required use the Get
        /// functions to get the array from the string. This functions format is:
        /// <code>
        /// "value" or "value,value,value, ..."
        /// </code>
        /// </summary>
        public string Value {
            get { return this.m_value; }
            set { this.m_value = value; }
        }

        #region ISettingText Members

        /// <summary>
        /// Get the setting text. In the format:
        /// <code>
        /// "setting : value"
        /// </code>
        /// </summary>
        public string GetString() {
            // This must keep the " : " separator that the single-string constructor and the tree
            // parser look for.
            return String.Format("{0} : {1}", m_propertyName, m_value);
        }

        /// <summary>
        /// Get a int array
        /// </summary>
        public int[] GetInts() {
            if (m_value != null) {
                string[] vals = m_value.Split(",".ToCharArray());
                int[] ret = new int[vals.Length];
                for (int i = 0; i < vals.Length; i++) {
                    int val = 0;
                    // Parts that fail to parse become 0 and keep their position. An empty value
                    // yields one element, [0].
                    Int32.TryParse(vals[i].Trim(), out val);
                    ret[i] = val;
                }

                return ret;
            }

            return null;
        }

        /// <summary>
        /// Reads a number saved with the invariant culture, or else one saved earlier with this
        /// machine's culture.
        /// </summary>
        public static bool TryParseDouble(string text, out double value) {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || double.TryParse(text, out value);
        }

        public static bool TryParseFloat(string text, out float value) {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || float.TryParse(text, out value);
        }

        /// <summary>
        /// Get a float array
        /// </summary>
        public double[] GetDoubles() {
            if (m_value != null) {
                string[] vals = m_value.Split(",".ToCharArray());
                double[] ret = new double[vals.Length];
                for (int i = 0; i < vals.Length; i++) {
                    double val = 0;
                    // This parses with the invariant culture, so "1.5" reads the same on every
                    // machine.
                    double.TryParse(vals[i].Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val);
                    ret[i] = val;
                }

                return ret;
            }

            return null;
        }

        #endregion
    }
}

using System.Diagnostics;

using com.Lorvabex.DataLogViewer;

namespace com.Lorvabex.DataLogViewer.Core.ProjectSettings {
    /// <summary>
    /// A path defining a setting within the object tree. Both the object path and the setting name are case sensitive
    /// </summary>
    [DebuggerDisplay("Path = {Path}")]
    public class SettingPath {
        private ObjectPath m_objPath;
        private string m_settingName = string.Empty;

        /// <summary>
        /// Create a new SettingPath from a ObjectPath string and a settings name
        /// </summary>
        public SettingPath(string objPath, string settingName) {
            // An empty object path leaves m_objPath null, and Path and CleanPath then return just
            // the name.
            if (string.Empty != objPath) {
                m_objPath = new ObjectPath(objPath);
            }

            this.m_settingName = settingName;
        }

        /// <summary>
        /// Create a new SettingsPath with just the setting name
        /// </summary>
        public SettingPath(string settingName) : this(string.Empty, settingName) {
        }

        /// <summary>
        /// Get the name of the setting
        /// </summary>
        public string Name {
            get { return this.m_settingName; }
        }

        /// <summary>
        /// Get the full path of the setting
        /// </summary>
        public string Path {
            get {
                if (m_objPath == null) {
                    return m_settingName;
                }
                // "Page[A]" with "Colour" gives "Page[A] : Colour". Settings.Change compares
                // against this exact text.
                return string.Format("{0} : {1}", m_objPath.Path, m_settingName);
            }
        }

        /// <summary>
        /// Gets the path with no indexers
        /// </summary>
        public string CleanPath {
            get {
                if (m_objPath == null) {
                    return m_settingName;
                }
                // This is the same format without indexers, "Page : Colour", and it is used for
                // version-independent lookups.
                return string.Format("{0} : {1}", m_objPath.CleanPath, m_settingName);
            }
        }

        /// <summary>
        /// Get the object path this setting belongs to
        /// </summary>
        public ObjectPath ObjectPath {
            get { return m_objPath; }
        }
    }
}

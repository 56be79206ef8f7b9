using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

namespace com.Lorvabex.DataLogViewer.Core.ProjectSettings {
    /// <summary>
    /// Collection of project settings
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    public class ProjectSettingCollection : ICollection<ProjectSetting>, IEnumerable<ProjectSetting> {
        /// <summary>
        /// Keyed by the setting name, with ordinal comparison, so names are case-sensitive and each
        /// name appears at most once.
        /// </summary>
        Dictionary<string, ProjectSetting> settings = new Dictionary<string, ProjectSetting>();

        /// <summary>
        /// Access a setting by its name. Setting names are case sensitive unlike the Object Path
        /// </summary>
        public ProjectSetting this[string name] {
            get {
                if (settings.ContainsKey(name))
                    return settings[name];
                return null;
            }
        }

        /// <summary>
        /// Get a value when the setting name is given with the addition that if the setting is not there it will return null and not
        /// throw an exception
        /// </summary>
        public string GetValue(string settingName) {
            if (settings.ContainsKey(settingName))
                return settings[settingName].Value;
            return null;
        }


        #region ICollection<ProjectSetting> Members

        /// <summary>
        /// Add a project setting to the collection, duplicate entries will just be ignored.
        /// </summary>
        public void Add(ProjectSetting setting) {
            // The first setting added with a name wins, and later ones with the same name are
            // dropped silently. To replace a value, set Value or Remove first.
            if(!settings.ContainsKey(setting.Name))
                settings.Add(setting.Name, setting);
        }

        /// <summary>
        /// Remove a project setting
        /// </summary>
        public bool Remove(ProjectSetting setting) {
            // This removes by name, so any setting with the same name is removed, not only this
            // instance.
            return settings.Remove(setting.Name);
        }

        /// <summary>
        /// Clear all project settings
        /// </summary>
        public void Clear() {
            settings.Clear();
        }

        /// <summary>
        /// Check if the project settings list contain the project setting
        /// </summary>
        public bool Contains(ProjectSetting item) {
            // Matching is by name only, not by value or reference.
            return settings.ContainsKey(item.Name);
        }

        /// <summary>
        /// Copy all the settings to the array
        /// </summary>
        public void CopyTo(ProjectSetting[] array, int arrayIndex) {
            settings.Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Amount of settings in the list
        /// </summary>
        public int Count {
            get { return settings.Count; }
        }

        /// <summary>
        /// Is the settings list read only? always returns false
        /// </summary>
        public bool IsReadOnly {
            get { return false; }
        }

        #endregion

        #region IEnumerable<ProjectSetting> Members

        /// <summary>
        /// Get a enumerator over all the settings
        /// </summary>
        public IEnumerator<ProjectSetting> GetEnumerator() {
            // The enumeration order is the dictionary's order, which GetString writes out.
            return settings.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return settings.Values.GetEnumerator();
        }

        #endregion
    }
}

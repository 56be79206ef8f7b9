/*
 * Base for the versioned lists of setting paths that make up a settings format. Subclass
 * constructors call Add to register each path string and Change to replace one registered earlier.
 * A later version derives from an earlier one, runs the base constructor first, and then edits the
 * inherited list in place. Entries keep their insertion order, and a changed entry keeps its
 * position. IndexOf matches on clean paths, ignoring indexers, and NormalisePath gives the same
 * indexer-free form for any raw path string.
 */
using System;
using System.Collections.Generic;

using com.Lorvabex.DataLogViewer.Core.ProjectSettings;

namespace com.Lorvabex.DataLogViewer.Core.Versioning {
    abstract internal class Settings : IEnumerable<SettingPath> {
        private List<SettingPath> m_settingsList = new List<SettingPath>();

        /// <summary>
        /// Get the settings name
        /// </summary>
        abstract public string Name {
            get;
        }

        public SettingPath this[int index] {
            get { return m_settingsList[index]; }
        }

        public int Count {
            get { return m_settingsList.Count; }
        }

        /// <summary>
        /// The text before the first colon is the object path and the rest is the setting name.
        /// With no colon, the whole string is a setting name with an empty object path, which
        /// SettingPath stores as no object path. For "Log[a] : Name" the object path is "Log[a]"
        /// and the name is "Name".
        /// </summary>
        protected void Add(string settingPath) {
            string objpath = string.Empty;
            string setname = settingPath;

            if (settingPath.IndexOf(":") != -1) {
                objpath = settingPath.Substring(0, settingPath.IndexOf(":"));
                setname = settingPath.Substring(settingPath.IndexOf(":") + 1, settingPath.Length - settingPath.IndexOf(":") - 1);
            }

            m_settingsList.Add(new SettingPath(objpath.Trim(), setname.Trim()));
        }

        /// <summary>
        /// The old path is matched against SettingPath.Path, which joins the object path and name
        /// with " : ", so prevSettingsPath must be written in exactly that form, indexers included.
        /// Only the first match is replaced, and an exception is thrown when none matches.
        /// </summary>
        protected void Change(string prevSettingsPath, string newSettingPath) {
            bool found = false;
            int index = 0;
            // index counts the entries before the match, so after the loop it holds the match's
            // position.
            foreach (SettingPath sp in m_settingsList) {
                if (sp.Path == prevSettingsPath) {
                    found = true;
                    break;
                }

                index++;
            }

            if (found) {
                string cpath = string.Empty;
                string setname = newSettingPath;

                if (newSettingPath.IndexOf(":") != -1) {
                    cpath = newSettingPath.Substring(0, newSettingPath.IndexOf(":"));
                    setname = newSettingPath.Substring(newSettingPath.IndexOf(":") + 1, newSettingPath.Length - newSettingPath.IndexOf(":") - 1);
                }

                m_settingsList[index] = new SettingPath(cpath.Trim(), setname.Trim());
            }
            else {
                throw new Exception("This setting cound not be found.");
            }
        }

        /// <summary>
        /// Gets the index of the setting path, the lookup does not take the object path indxer into effect (Only the tag and setting name is used)
        /// for example "Page[D] : Colour and "Page[A] : Colour" would refer to the same path in this instance.
        /// </summary>
        public int IndexOf(SettingPath settingPath) {
            // The first entry with an equal clean path wins, so two entries that differ only in
            // their indexers report the same index.
            for (int i = 0; i < this.m_settingsList.Count; i++) {
                if (this.m_settingsList[i].CleanPath == settingPath.CleanPath) {
                    return i;
                }
            }

            return -1;
        }

        #region IEnumerable<SettingPath> Members

        public IEnumerator<SettingPath> GetEnumerator() {
            return m_settingsList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return m_settingsList.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Normalise a setting path by taking away all the ">" and "[ ]" indexers.
        /// </summary>
        static public string NormalisePath(string path) {
            // Splitting on both '>' and ':' makes the last piece the setting name, which is joined
            // with " : ", while earlier pieces are joined with " > ". For "Sublog[a] > Channel[b]
            // : Color" the pieces give "Sublog", then "Sublog > Channel", then "Sublog > Channel :
            // Color".
            string[] splits = path.Split(">:".ToCharArray());
            string ret = string.Empty;

            for (int i = 0; i < splits.Length; i++) {
                string s = splits[i].Trim();

                // Only a piece ending in "]" is cut at its "[", so its indexer is dropped.
                if (s.EndsWith("]")) {
                    s = s.Substring(0, s.IndexOf("["));
                }

                if (ret == string.Empty) {
                    ret = s;
                    continue;
                }

                if (i < splits.Length - 1) {
                    ret = string.Format("{0} > {1}", ret, s);
                    continue;
                }

                ret = string.Format("{0} : {1}", ret, s);
            }

            return ret;
        }

    }
}

using System;
using System.Collections.Generic;
using com.Lorvabex.DataLogViewer;
using System.IO;
using System.Diagnostics;

namespace com.Lorvabex.DataLogViewer.Core.ProjectSettings {
    /// <summary>
    /// A Object model for the project settings.
    /// 
    /// A list of objects forms the tree of objects which is similar to a XML tree. The root element of the tree is called "Project". The project
    /// object contains a list of objects and within that objects can be more objects. Every object can have settings. This settings object contains useful 
    /// methods for parsing the object tree. All methods that take a object path can also take a wild card indexer. To search look <see cref="ObjectPath"/>
    /// 
    /// </summary>
    [DebuggerDisplay("Name = {m_name}")]
    public class ProjectSettingsObject : ICollection<ProjectSettingsObject>, ISettingText, IEnumerable<ProjectSettingsObject> {
        // Objects
        private ProjectSettingsObject m_parent;
        /// <summary>
        /// Child names may repeat; the index and name lookups rely on insertion order.
        /// </summary>
        private List<ProjectSettingsObject> m_settingObjects = new List<ProjectSettingsObject>();

        // The settings for this object
        private ProjectSettingCollection m_settings = new ProjectSettingCollection();

        private string m_name = "Settings Object";

        /// <summary>
        /// Create a new root settings object, this is the root element in the object tree, normally has the name "Project"
        /// </summary>
        public ProjectSettingsObject(string name) {
            this.m_name = name;
        }

        /// <summary>
        /// Name of this object
        /// </summary>
        public string Name {
            get { return m_name; }
        }

        /// <summary>
        /// Number of child objects this object has
        /// </summary>
        public int Count {
            get { return m_settingObjects.Count; }
        }

        /// <summary>
        /// This is the parent of this object, this value is null when the object is the root object
        /// </summary>
        public ProjectSettingsObject Parent {
            get { return m_parent; }
        }

        /// <summary>
        /// Is the object read only, always false.
        /// </summary>
        public bool IsReadOnly {
            get { return false; }
        }

        /// <summary>
        /// Get the settings object for this objects settings.
        /// </summary>
        public ProjectSettingCollection Settings {
            get { return m_settings; }
        }

        /// <summary>
        /// Get a child object by its index. This is a zero indexed collection.
        /// </summary>
        public ProjectSettingsObject this[int index] {
            get { return m_settingObjects[index]; }
        }

        /// <summary>
        /// Find a child object with the given name.
        /// </summary>
        public IList<ProjectSettingsObject> this[string name] {
            get {
                List<ProjectSettingsObject> ret = new List<ProjectSettingsObject>();

                foreach (ProjectSettingsObject so in m_settingObjects) {
                    // This is an exact, case-sensitive name match. The result is a new list and is
                    // empty when nothing matches.
                    if (so.Name == name)
                        ret.Add(so);
                }

                return ret;
            }
        }

        /// <summary>
        /// Add a new child object to this object, any attempt to add a object that already has a parent will throw a exception
        /// </summary>
        public void Add(ProjectSettingsObject settingObject) {
            // The child is added before the parent check, so a rejected object still ends up in
            // this list after the exception.
            m_settingObjects.Add(settingObject);

            if (settingObject.Parent != null) {
                throw new Exception("This object already has a parent");
            }

            settingObject.SetParent(this);
        }

        /// <summary>
        /// Remove a child object. This function will not let you remove the root object (This one)
        /// </summary>
        public bool Remove(ProjectSettingsObject settingObject) {
            // The parent is cleared even when the object is not a child of this one.
            settingObject.SetParent(null);
            return m_settingObjects.Remove(settingObject);
        }

        /// <summary>
        /// Find a index of a child object.
        /// </summary>
        public int IndexOf(ProjectSettingsObject settingObject) {
            return m_settingObjects.IndexOf(settingObject);
        }

        #region IEnumerable<ProjectSettingsObject> Members

        /// <summary>
        /// Get a enumerator for all the child objects
        /// </summary>
        public IEnumerator<ProjectSettingsObject> GetEnumerator() {
            return m_settingObjects.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return m_settingObjects.GetEnumerator();
        }

        #endregion


        #region ICollection<ProjectSettingsObject> Members

        /// <summary>
        /// Remove all child objects
        /// </summary>
        public void Clear() {
            // The removed children keep their parent link, so adding them elsewhere later throws.
            m_settingObjects.Clear();
        }

        /// <summary>
        /// Does this child object exist in this collection
        /// </summary>
        public bool Contains(ProjectSettingsObject item) {
            return m_settingObjects.Contains(item);
        }

        /// <summary>
        /// Copy all the child objects into the array at the given index
        /// </summary>
        public void CopyTo(ProjectSettingsObject[] array, int arrayIndex) {
            m_settingObjects.CopyTo(array, arrayIndex);
        }

        #endregion

        /// <summary>
        /// Get a collection of objects from a string that was output by the GetString method
        /// </summary>
        static public IList<ProjectSettingsObject> GetSettingsObjects(string settings) {
            StringReader sr = new StringReader(settings);

            List<ProjectSettingsObject> tobjs = new List<ProjectSettingsObject>();
            List<ProjectSettingsObject> ret = new List<ProjectSettingsObject>();

            string line;
            ProjectSettingsObject tobj;
            ProjectSetting tsetting;

            // Each tab of indentation is one tree level. Depth n attaches to the object open at
            // depth n-1.
            while ((line = sr.ReadLine()) != null) {
                // Find how indented the object is.
                int numIndents = CountIndents(line);

                // A shallower line closes every object opened deeper than it.
                if (numIndents < tobjs.Count)
                    tobjs.RemoveRange(numIndents, tobjs.Count - numIndents);

                line = line.Trim();

                if (line != string.Empty) {
                    // If there is no ":" in the line its an 
                    // object definition
                    if (!line.Contains(" :")) {
                        // Any non-blank line without " :" is an object name.
                        tobj = new ProjectSettingsObject(line);
                        // If the object is on the same indentation as the
                        // current objects its a child
                        if (numIndents == tobjs.Count) {
                            if (tobjs.Count > 0) {
                                tobjs[numIndents - 1].Add(tobj);
                            }
                            tobjs.Add(tobj);
                            // Only objects at depth 0 are returned as roots.
                            if (tobjs.Count == 1)
                                ret.Add(tobj);
                        }
                    }
                    else if(line.Contains(" :")) { // Not an object definition
                        // Parse the setting line
                        line = line.Trim();
                        tsetting = new ProjectSetting(line);


                        // If the tobj is at a greater indentation
                        // then the current object the setting belongs
                        // to the current object
                        if (tobjs.Count > 0) {
                            // The setting goes to the deepest open object. Settings before any
                            // object are dropped.
                            tobjs[tobjs.Count - 1].Settings.Add(tsetting);
                        }
                        continue;
                    }
                }
            }

            sr.Close();
            sr.Dispose();

            return ret;
        }

        /// <summary>
        /// Get the formatted string for this object and all child objects. This string can be used if you need to save to file
        /// </summary>
        public string GetString() {
            StringWriter sw = new StringWriter();

            // The root name has no indentation, and its children start at one tab so the parser
            // can rebuild the nesting.
            sw.WriteLine(string.Format("{0}", Name));
            WriteObjSetting(sw, this, 1);

            string ret = sw.ToString();

            sw.Close();
            sw.Dispose();

            return ret;
        }

        private void WriteObjSetting(StringWriter sw, ProjectSettingsObject obj, int indent) {
            string indentStr = string.Empty;
            for (int i = 0; i < indent; i++)
                indentStr += "\t";

            // Go through all the child objects
            foreach (ProjectSettingsObject so in obj) {
                sw.WriteLine(string.Format("{1}{0}", so.Name, indentStr));
                WriteObjSetting(sw, so, indent + 1);
            }

            // Write the settings for this object
            foreach (ProjectSetting set in obj.Settings) {
                sw.WriteLine(string.Format("{2}{0} : {1}", set.Name, set.Value, indentStr));
            }
        }

        private static int CountIndents(string line) {
            int ret = 0;
            foreach (char c in line) {
                // Only leading tab characters count; spaces give depth 0.
                if (c != char.Parse("\t"))
                    break;
                ret++;
            }

            return ret;
        }

        internal void SetParent(ProjectSettingsObject parent) {
            this.m_parent = parent;
        }

        /// <summary>
        /// Get the path to this object. This path is in the format of:
        /// <code>
        ///     "Parent > Object name
        /// </code>
        /// Every object except the root object should always have a object path of this type
        /// </summary>
        public string Path {
            get {
                if (m_parent == null)
                    return m_name;

                // The path is built by walking up, so "Project > TracePage > Trace". This format
                // has no indexers.
                return string.Format("{0} > {1}", m_parent.Path, m_name);
            }
        }

        /// <summary>
        /// Search for objects from a given <see cref="ObjectPath "/>.
        /// </summary>
        /// <returns>A list of objects matching the given path, if no objects were found it returns a zero list</returns>
        public IList<ProjectSettingsObject> GetObjects(ObjectPath objectPath) {
            List<ProjectSettingsObject> ls = new List<ProjectSettingsObject>();

            // An empty path matches this object itself.
            if (objectPath.CleanPath == string.Empty) {
                ls.Add(this);
                return ls;
            }

            if (objectPath.Count == 1) {
                // For a single segment, only a direct child with an exactly matching name is
                // returned, and the indexer is ignored.
                return this[objectPath.CleanPath];
            }

            // Get the tag and the indexer
            string tag = objectPath.GetCleanTag(0);
            // get the child objs
            string childPath = objectPath.CleanPath.Substring(objectPath.CleanPath.IndexOf(">") + 1).Trim();
            IList<ProjectSettingsObject> childRet = this[tag];

            foreach (ProjectSettingsObject so in childRet) {
                // Matches from every same-named child are combined, in child order.
                ls.AddRange(so.GetObjects(new ObjectPath(childPath)));
            }

            return ls;
        }

        /// <summary>
        /// Add a setting to a object
        /// </summary>
        public bool AddSetting(string objectPath, string name, string value) {
            objectPath = objectPath.Trim();

            // cpath is the first tag without its indexer, opath is the first segment, and rpath is
            // the rest after ">".
            string cpath = objectPath;
            string opath = objectPath;
            string rpath = string.Empty;
            int idxStart = objectPath.IndexOf(">");
            if (idxStart != -1) {
                opath = opath.Substring(0, idxStart).Trim();
                rpath = objectPath.Substring(idxStart + 1).Trim();
                cpath = opath;
            }

            // The "[" is searched in the first segment only, so for "A[0] > B" cpath becomes "A".
            idxStart = cpath.IndexOf("[");
            if (idxStart != -1) {
                cpath = cpath.Substring(0, idxStart).Trim();
            }

            // Get all the childs with this object's name
            IList<ProjectSettingsObject> cobjs = this[cpath];

            // If the first tag has no indexer the setting goes to
            // the first object with that name.
            if (!opath.Contains("[")) {

                // An empty path puts the setting on this object. Add drops a duplicate name.
                if (objectPath == string.Empty) {
                    Settings.Add(new ProjectSetting(name, value));
                    return true;
                }

                // With no indexer the setting goes to the first child of that name, which is
                // created when none exists.
                if (cobjs.Count == 0) {
                    ProjectSettingsObject no = new ProjectSettingsObject(cpath);
                    this.Add(no);
                    return no.AddSetting(rpath, name, value);
                }
                return cobjs[0].AddSetting(rpath, name, value);
            }

            // Create new object with name cpath if it doesn't exist
            if (opath[opath.IndexOf("[") + 1].ToString() == "]") {
                ProjectSettingsObject no = new ProjectSettingsObject(cpath);
                this.Add(no);
                return no.AddSetting(rpath, name, value);
            }

            int index = 0;
            string numstr = opath.Substring(opath.IndexOf("[") + 1, opath.IndexOf("]") - opath.IndexOf("[") - 1);
            // A numeric index picks an existing child. An index equal to the count appends one,
            // and any larger or negative index returns false.
            if (Int32.TryParse(numstr, out index)) {
                if (index >= 0 && index < cobjs.Count)
                    return cobjs[index].AddSetting(rpath, name, value);
                if (index == cobjs.Count) {
                    ProjectSettingsObject no = new ProjectSettingsObject(cpath);
                    this.Add(no);
                    return no.AddSetting(rpath, name, value);
                }
                return false;
            }

            // A non-numeric indexer with no matching children creates one child. Otherwise it
            // writes to every match and ignores their results.
            if (cobjs.Count == 0) {
                ProjectSettingsObject no = new ProjectSettingsObject(cpath);
                this.Add(no);
                return no.AddSetting(rpath, name, value);
            }

            foreach (ProjectSettingsObject so in cobjs)
                so.AddSetting(rpath, name, value);

            return true;
        }

        /// <summary>
        /// Add a setting to this object here a <see cref="SettingPath"/>, any setting path that has a ObjectPath will be added
        /// relative to this object.
        /// </summary>
        public bool AddSetting(SettingPath settingPath, string value) {
            // A setting path with no object path writes to this object.
            if (settingPath.ObjectPath == null)
                return AddSetting(string.Empty, settingPath.Name, value);

            return AddSetting(settingPath.ObjectPath.Path, settingPath.Name, value);
        }
    }
}

using System;
using System.Diagnostics;

namespace com.Lorvabex.DataLogViewer.Core.ProjectSettings {
    /// <summary>
    /// Holds the path to an object. The string defining the path must be in a very specific format see below. The format given by:
    /// <para>Tag [x] ">" Tag [x]....</para>
    /// <para><b>Tag</b> - This is the name of the object. Like "Page" would denote a page object. Spaces before and after
    /// the actual name will be trimmed.</para>
    /// <para><b>x</b> - When x is a letter it will only match objects with a tag with that name and name the index. For 
    /// example if you search for the path "Page[A]" in this object model
    /// </para><para>Object "Root"</para>
    /// <para>&nbsp;&nbsp;&nbsp;&nbsp;Object "Page"</para>
    /// <code>
    ///     &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Setting "Tag" : "A"
    /// </code>
    /// <para>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Object "Page"</para>
    /// <code>
    ///     &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Setting "Tag" : "B"
    /// </code>
    /// <para>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Object "Page"</para>
    /// <code>
    ///     &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Setting "Tag" : "c"
    /// </code>
    /// <para>Only one object would have been found. The "Page" object with the setting "Tag : A". If you replaced the "[x]" with
    /// "[B]" and the object with the setting of "Tag : C" will be found. Not that the tag is not case sensitive. Also note that if you
    /// use "Page[z]" it would match all three objects
    /// </para>
    /// <para><b>[x]</b> - When no "x" is present it will find all objects with no setting called tag
    /// </para>
    /// 
    /// </summary>
    [DebuggerDisplay("Path = {Path}")]
    public class ObjectPath {
        private string m_path = string.Empty;

        /// <summary>
        /// Each segment is trimmed and keeps its "[x]" indexer.
        /// </summary>
        private string[] m_pathList;
        /// <summary>
        /// These are the same segments with the indexers stripped, aligned index-for-index with
        /// m_pathList.
        /// </summary>
        private string[] m_cleanPathList;

        private string m_cleanPath = string.Empty;

        private ObjectPath childObject;

        /// <summary>
        /// Create a new ObjectPath with the path explained earlier
        /// </summary>
        public ObjectPath(string objectPath) {
            this.m_path = objectPath;

            // "Page[A] > Trace" splits into "Page[A]" and "Trace".
            String[] splits = objectPath.Split(">".ToCharArray());
            this.m_pathList = new string[splits.Length];

            int i;
            for (i = 0; i < splits.Length; i++) {
                this.m_pathList[i] = splits[i].Trim();
            }

            m_cleanPath = CleanThePath();

            // Setup the cleanPathList
            splits = m_cleanPath.Split(">".ToCharArray());
            this.m_cleanPathList = new string[splits.Length];

            for (int j = 0; j < splits.Length; j++) {
                m_cleanPathList[j] = splits[j].Trim();
            }

            // create the child
            if (objectPath.Contains(">")) {
                // The child is the path after the first ">", so "A > B > C" has the child "B > C"
                // and the grandchild "C".
                childObject = new ObjectPath(objectPath.Substring(objectPath.IndexOf(">") + 1).Trim());
            }
        }

        /// <summary>
        ///  Get a tag at the give position
        /// </summary>
        public string this[int index] {
            get {
                return m_pathList[index];
            }
        }

        /// <summary>
        /// Number of tags in the full path
        /// </summary>
        public int Count {
            get {
                return m_pathList.Length;
            }
        }

        /// <summary>
        /// The child object will be represented with a semi-colon arrow from the previous. For example
        /// "Page : Setting > Colour"
        /// </summary>
        public ObjectPath Child {
            get {
                return childObject;
            }
        }

        /// <summary>
        /// Get the tag name at the given position
        /// </summary>
        public string GetCleanTag(int index) {
            return m_cleanPathList[index];
        }

        /// <summary>
        /// Get the tags index back in the string format at the given position
        /// </summary>
        public string GetTagIndexer(int index) {
            string s = m_pathList[index];
            // A segment with no "[" has no indexer, so the result is null. "[]" gives an empty
            // string instead.
            if (s.IndexOf("[") == -1)
                return null;
            // "Page[A]" gives "A". This assumes a "]" follows the "[".
            return s.Substring(s.IndexOf("[") + 1, s.IndexOf("]") - (s.IndexOf("[") + 1));
        }

        /// <summary>
        /// Get the full path as it was defined.
        /// </summary>
        public virtual string Path {
            get {
                return this.m_path;
            }
        }

        /// <summary>
        /// Get the simple normalised path of the object without any indexers for the objects
        /// </summary>
        public virtual string CleanPath {
            get {
                return this.m_cleanPath;
            }
        }

        private string CleanThePath() {
            string cleanP = string.Empty;
            for (int i = 0; i < m_pathList.Length; i++) {
                string s = m_pathList[i].Trim();

                // Only a trailing "]" is stripped, so "Page[A]x" keeps its bracket text.
                if (s.EndsWith("]")) {
                    s = s.Substring(0, s.IndexOf("["));
                }

                // The first non-empty segment starts the result; empty segments before it are
                // dropped.
                if (cleanP == string.Empty) {
                    cleanP = s;
                    continue;
                }

                if (i < m_pathList.Length) {
                    // The segments are rejoined with " > ", so "Page[A]>Trace[1]" normalises to
                    // "Page > Trace".
                    cleanP = string.Format("{0} > {1}", cleanP, s);
                }
            }

            return cleanP;
        }
    }
}

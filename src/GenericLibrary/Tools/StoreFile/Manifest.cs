using System.Collections;
using System.Collections.Generic;

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    /// <summary>
    /// The files of a package, unique by name. Names are looked up by each file's current Name,
    /// because files are renamed while they are listed.
    /// </summary>
    public class Manifest : IEnumerable<IFile>
    {
        List<IFile> m_files = new List<IFile>();

        public ManifestAddReport Add(IFile file)
        {
            if (Contains(file.Name))
            {
                return ManifestAddReport.FilenameAlreadyExists;
            }
            m_files.Add(file);
            return ManifestAddReport.OK;
        }

        public bool Remove(IFile file)
        {
            return m_files.Remove(file);
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public int IndexOf(IFile file)
        {
            return m_files.IndexOf(file);
        }

        public void Clear()
        {
            m_files.Clear();
        }

        public int Count
        {
            get { return m_files.Count; }
        }

        /// <summary>
        /// The file of that name, or null.
        /// </summary>
        public IFile this[string name]
        {
            get
            {
                foreach (IFile file in m_files)
                {
                    if (file.Name == name)
                    {
                        return file;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The in-memory files of the manifest, in order.
        /// </summary>
        public VirtualStickyFile[] VirtualStickyFiles
        {
            get
            {
                List<VirtualStickyFile> files = new List<VirtualStickyFile>();
                foreach (IFile file in m_files)
                {
                    if (file is VirtualStickyFile)
                    {
                        files.Add((VirtualStickyFile)file);
                    }
                }
                return files.ToArray();
            }
        }

        public IEnumerator<IFile> GetEnumerator()
        {
            return m_files.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_files.GetEnumerator();
        }
    }
}

using System;
using System.IO;
using System.Text;

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    /// <summary>
    /// A window onto a file on disk: either the whole file, or one entry inside a package file.
    /// The file is opened for each read or write and closed straight after, so it is never kept
    /// locked and a package can be copied over while its entries are listed.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name = {m_name}")]
    public class StickyFile : IFile
    {
        FileInfo m_fileInfo;
        string m_name;
        int m_startIndex;
        bool m_compressed;
        bool m_isPartialFile;
        FileStream m_stream = null;

        /// <summary>
        /// A file of length bytes at startIndex inside the file fileInfo names.
        /// </summary>
        public StickyFile(FileInfo fileInfo, string name, string header, int startIndex, int length, Encoding encoding, bool compressed)
            : base(header, length, encoding)
        {
            m_fileInfo = fileInfo;
            m_name = name;
            m_startIndex = startIndex;
            m_compressed = compressed;
            m_isPartialFile = startIndex != 0 || length != LengthOf(fileInfo);
        }

        /// <summary>
        /// The whole file at path; the name is the file name without its extension.
        /// </summary>
        public StickyFile(string path, string header, Encoding encoding)
            : base(header, (int)LengthOf(new FileInfo(path)), encoding)
        {
            m_fileInfo = new FileInfo(path);
            m_name = Path.GetFileNameWithoutExtension(path);
            m_startIndex = 0;
            m_compressed = false;
            m_isPartialFile = false;
        }

        private static long LengthOf(FileInfo fileInfo)
        {
            fileInfo.Refresh();
            return fileInfo.Exists ? fileInfo.Length : 0;
        }

        public FileInfo FileInfo
        {
            get { return m_fileInfo; }
        }

        /// <summary>
        /// True for an entry inside a package rather than a whole file.
        /// </summary>
        public bool IsPartialFile
        {
            get { return m_isPartialFile; }
        }

        public override string Name
        {
            get { return m_name; }
        }

        public override bool Compressed
        {
            get { return m_compressed; }
        }

        /// <summary>
        /// Only a whole file may grow; an entry would run into the next one.
        /// </summary>
        public override bool Expandable
        {
            get { return !m_isPartialFile && CanWrite; }
        }

        public override bool CanWrite
        {
            get
            {
                m_fileInfo.Refresh();
                return m_fileInfo.Exists && !m_fileInfo.IsReadOnly;
            }
        }

        protected override int StartIndex
        {
            get { return m_startIndex; }
        }

        /// <summary>
        /// Opens the file on first use; Release closes it again.
        /// </summary>
        protected override Stream Stream
        {
            get
            {
                if (m_stream == null)
                {
                    m_stream = new FileStream(m_fileInfo.FullName, FileMode.Open,
                        CanWrite ? FileAccess.ReadWrite : FileAccess.Read,
                        FileShare.ReadWrite | FileShare.Delete);
                }
                return m_stream;
            }
        }

        private void Release()
        {
            if (m_stream != null)
            {
                m_stream.Close();
                m_stream = null;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                return base.Read(buffer, offset, count);
            }
            finally
            {
                Release();
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                base.Write(buffer, offset, count);
            }
            finally
            {
                Release();
            }
        }

        public override void SetLength(long value)
        {
            try
            {
                base.SetLength(value);
            }
            finally
            {
                Release();
            }
        }

        public override void Flush()
        {
            // Every write is closed, and so flushed, as it ends.
        }

        public override void Close()
        {
            Release();
            base.Close();
        }
    }
}

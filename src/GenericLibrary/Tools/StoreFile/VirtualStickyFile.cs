/*
 * An in-memory package entry backed by a MemoryStream, used by StickyPackage for imported and
 * renamed content. On Close its bytes are saved to a backup array. The Stream property rebuilds
 * the stream from that array on next access.
 */
using System.IO;
using System.Text;

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    [System.Diagnostics.DebuggerDisplay("Name = {m_name}")]
    public class VirtualStickyFile : IFile
    {
        /// <summary>
        /// Copies the file's full content, read from its start in one Read call, into a new
        /// in-memory file with the same metadata.
        /// </summary>
        public static VirtualStickyFile FromIFile(IFile file)
        {
            byte[] bytes = new byte[file.Length];
            file.Seek(0, SeekOrigin.Begin);
            file.Read(bytes, 0, (int)file.Length);

            return new VirtualStickyFile(file.Name, file.Header, bytes, file.Encoding, file.Compressed);
        }
        /// <summary>
        /// Holds the content while the stream is closed. It is filled only by Close.
        /// </summary>
        byte[] m_backup = null;
        StickyPackage m_package = null;
        string m_name = "VirtualFile";
        bool m_compressed = false;

        private MemoryStream m_stream;

        public VirtualStickyFile(string name, string header, byte[] bytes, Encoding encoding, bool compressed)
            : base(header, bytes.Length, encoding)
        {
            // After Write, the stream position is at the end. Readers such as SaveAs and
            // Uncompress rewind before reading.
            m_stream = new MemoryStream();
            m_stream.Write(bytes, 0, bytes.Length);
            m_compressed = compressed;
            m_name = name;
        }
        public VirtualStickyFile(string name, string header, Encoding encoding)
            : base(header, 0, encoding)
        {
            m_stream = new MemoryStream();
            m_compressed = false;
            m_name = name;
        }
        public override bool Expandable
        {
            // Reading Stream recreates the stream from the backup if the file was closed, so this
            // is true again after Close.
            get { return Stream.CanWrite; }
        }
        public override string Name
        {
            get { return m_name; }
        }
        public void SetName(string name)
        {
            m_name = name;
        }
        internal void SetParentPackage(StickyPackage package)
        {
            m_package = package;
        }
        public override bool Compressed
        {
            get { return m_compressed; }
        }

        protected override Stream Stream
        {
            get
            {
                // The stream is null only after Close, which has already stored its bytes in
                // m_backup.
                if (m_stream == null)
                {
                    m_stream = new MemoryStream();
                    m_stream.Write(m_backup, 0, m_backup.Length);
                }
                return m_stream;
            }
        }

        protected override int StartIndex
        {
            // The content begins at offset 0 of its own stream.
            get { return 0; }
        }

        public override void Close()
        {
            if (m_stream != null)
            {
                // The content is snapshotted before the stream is closed and disposed, so the file
                // can be reopened lazily.
                m_backup = m_stream.ToArray();
            }
            base.Close();
            if (m_stream != null)
            {
                m_stream.Close();
                m_stream.Dispose();
            }
            m_stream = null;
        }
    }
}

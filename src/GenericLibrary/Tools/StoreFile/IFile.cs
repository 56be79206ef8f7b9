/*
 * Maps a stream onto a window of a larger stream that a subclass supplies. Subclasses give the
 * backing Stream, the StartIndex where the window begins, and whether it may grow. Reads and
 * writes add StartIndex to the window-relative Position on every call. Length starts at the size
 * given to the constructor, grows on writes past the end, and changes through SetLength.
 */
using System;
using System.IO;
using System.Text;

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    /// <summary>
    /// A named file seen as a window of Length bytes onto Stream, starting at StartIndex. Position
    /// is relative to the window, reads stop at its end, and writes past the end grow the window
    /// only when the file is Expandable.
    /// </summary>
    public abstract class IFile : Stream
    {
        string m_header;
        Encoding m_encoding;
        long m_length;
        /// <summary>
        /// The position counts from the start of the window, not from the start of the backing
        /// stream.
        /// </summary>
        long m_position = 0;

        protected IFile(string header, int length, Encoding encoding)
        {
            m_header = header;
            m_length = length;
            m_encoding = encoding;
        }

        public abstract bool Expandable { get; }
        public abstract string Name { get; }
        public abstract bool Compressed { get; }
        protected abstract Stream Stream { get; }
        protected abstract int StartIndex { get; }

        public string Header
        {
            get { return m_header; }
        }
        public Encoding Encoding
        {
            get { return m_encoding; }
        }

        public override bool CanRead
        {
            get { return true; }
        }
        public override bool CanSeek
        {
            get { return true; }
        }
        public override bool CanWrite
        {
            get { return true; }
        }
        public override long Length
        {
            get { return m_length; }
        }
        public override long Position
        {
            get { return m_position; }
            set
            {
                // Only negative positions are refused; a position past Length is allowed, and
                // reads there return 0.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                m_position = value;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // SeekOrigin.Begin leaves the offset unchanged; a negative result is thrown by the
            // Position setter.
            switch (origin)
            {
                case SeekOrigin.Current:
                    offset += m_position;
                    break;
                case SeekOrigin.End:
                    offset += m_length;
                    break;
            }
            Position = offset;
            return m_position;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Reads are cut at the end of the window: with Length 100, Position 90 and count 50,
            // only 10 bytes are read; past the end, the negative difference becomes 0.
            int available = (int)Math.Max(0, Math.Min(count, m_length - m_position));
            if (available == 0)
            {
                return 0;
            }
            Stream stream = Stream;
            // The backing stream is repositioned on each call, so its own position never matters;
            // with StartIndex 512 and Position 10, reading starts at byte 522.
            stream.Position = StartIndex + m_position;
            int read = stream.Read(buffer, offset, available);
            m_position += read;
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // The check uses the end the write would reach, so a non-expandable file refuses a
            // write even partly past Length, and writes nothing.
            if (m_position + count > m_length && !Expandable)
            {
                throw new NotSupportedException("The file " + Name + " cannot grow.");
            }
            Stream stream = Stream;
            stream.Position = StartIndex + m_position;
            stream.Write(buffer, offset, count);
            m_position += count;
            // Length grows only when the write ends beyond it.
            m_length = Math.Max(m_length, m_position);
        }

        public override void SetLength(long value)
        {
            // Shrinking is always allowed; for a non-expandable file only the window's Length
            // changes, and the backing stream keeps its size.
            if (value > m_length && !Expandable)
            {
                throw new NotSupportedException("The file " + Name + " cannot grow.");
            }
            if (Expandable)
            {
                // An expandable file owns its stream up to the end.
                Stream.SetLength(StartIndex + value);
            }
            m_length = value;
            // The position is pulled back inside a shortened window.
            m_position = Math.Min(m_position, m_length);
        }

        public override void Flush()
        {
            Stream.Flush();
        }

        /// <summary>
        /// Ends the current pass over the file; the next read starts again at the beginning.
        /// </summary>
        public override void Close()
        {
            // Resetting the position before base.Close means the next pass reads from the start of
            // the window.
            m_position = 0;
            base.Close();
        }
    }
}

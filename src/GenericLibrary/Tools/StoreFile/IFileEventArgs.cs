#region Using directives

using System;

#endregion

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    /// <summary>
    /// The file an event is about, which may be null. A handler sets Undo to revert the change.
    /// </summary>
    public class IFileEventArgs : EventArgs
    {
        IFile m_file;
        bool m_undo = false;

        public IFileEventArgs(IFile file)
        {
            m_file = file;
        }

        public IFile File
        {
            get { return m_file; }
        }

        public bool Undo
        {
            get { return m_undo; }
            set { m_undo = value; }
        }
    }
}

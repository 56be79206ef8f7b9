/*
 * Names a file to patch and, through the inherited Cancel flag, lets a handler veto that patch.
 */
using System.ComponentModel;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class PatchEventArgs : CancelEventArgs
    {
        private string m_fileToPatch = string.Empty;

        public PatchEventArgs(string fileToPatch)
        {
            m_fileToPatch = fileToPatch;
        }

        public string FileToPatch
        {
            get { return m_fileToPatch; }
        }
    }
}

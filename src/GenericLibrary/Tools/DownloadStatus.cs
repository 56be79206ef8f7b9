/*
 * Status codes for connection state, download outcome and file kind.
 */
#region


#endregion

namespace com.Lorvabex.GenericLibrary.Tools
{
    public enum ConnectionStatus
    {
        NoConnection = 0,
        /// <summary>
        /// This member aliases NoConnection, so both names are the value 0 and cannot be told apart
        /// at runtime.
        /// </summary>
        OK = NoConnection,
        TryingConnection = 1,
        Connected = 2,
        ConnectionLost = 3
    }

    public enum DownloadStatus
    {
        Corrupt = 0,
        OK = 1,
        Empty = 2,
        Partial = 3
    }

    public enum FileType
    {
        Normal = 0,
        Patch = 1
    }
}

/*
 * Result codes for adding an entry to a manifest and for loading a project; in both, 0 means OK.
 */
#region Using directives


#endregion

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    public enum ManifestAddReport
    {
        OK = 0,
        FilenameAlreadyExists = 1
    };

    public enum ProjectLoadReport
    {
        OK = 0,
        FileAlreadyOpen = 1,
        FileCorrupt = 2
    };
}

/*
 * Keeps the name, version, build and server address used for update checks, and owns a local
 * download folder that the constructor creates when it is missing. CurrentPhysicalMD5 fingerprints
 * everything in that folder and its subfolders. CleanUp deletes files there, sparing those that a
 * given set of downloads names. Both walk the folder again on every call, so they see files added
 * after construction.
 */
namespace com.Lorvabex.GenericLibrary.Tools {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Security.Cryptography;
    using System.IO;

    /// <summary>
    /// Holds the details of an update service and manages its local download directory.
    /// </summary>
    public class UpdateService
    {
        private Version m_currentVersion;
        private string m_name = String.Empty;
        private string m_updateService = String.Empty;
        private string m_updateDirectory = String.Empty;
        private string m_currentBuild = String.Empty;

        /// <summary>
        /// Initialize a new UpdateService.
        /// </summary>
        /// <param name="name">The name of the update service.</param>
        /// <param name="currentVersion">The current version.</param>
        /// <param name="currentBuild">The current build.</param>
        /// <param name="serviceUri">The uri of the update server.</param>
        /// <param name="updateDirectory">The directory where downloads get put.</param>
        public UpdateService(string name, Version currentVersion, string currentBuild, string serviceUri, string updateDirectory)
        {
            m_name = name;
            m_updateService = serviceUri;
            m_currentVersion = currentVersion;
            m_currentBuild = currentBuild;
            m_updateDirectory = updateDirectory;
            // Created here so that CurrentPhysicalMD5 and CleanUp, which open the folder without
            // checking for it, find it present; CreateDirectory also makes any missing parent
            // folders.
            if (!System.IO.Directory.Exists(m_updateDirectory))
            {
                System.IO.Directory.CreateDirectory(m_updateDirectory);
            }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Uri
        {
            get { return m_updateService; }
        }

        public string Directory
        {
            get { return m_updateDirectory; }
        }

        public Version Version
        {
            get { return m_currentVersion; }
        }
        public string Build
        {
            get { return m_currentBuild; }
        }

        /// <summary>
        /// Hashes each file under the folder and appends the 16-byte digests in the order GetFiles
        /// returns the files. It then hashes that concatenation, so two files feed 32 bytes into
        /// the final MD5. The result changes when any file's content changes, or when the set or
        /// order of files changes, but file names do not enter the hash. An empty folder gives the
        /// MD5 of zero bytes.
        /// </summary>
        public string CurrentPhysicalMD5()
        {
            DirectoryInfo dir = new DirectoryInfo(m_updateDirectory);
            FileInfo[] fileList = dir.GetFiles("*", SearchOption.AllDirectories);
            List<byte> bb = new List<byte>();
            MD5 md5 = MD5.Create();
            foreach (FileInfo fileInfo in fileList)
            {
                // ReadAllBytes loads each file whole into memory before hashing it.
                bb.AddRange(md5.ComputeHash(File.ReadAllBytes(fileInfo.FullName)));
            }
            return Tools.Util.HexTools.HexString(md5.ComputeHash(bb.ToArray()));
        }

        /// <summary>
        /// Cleanup the update directory.
        /// </summary>
        /// <param name="protectedServiceData">Downloads whose files are kept, or null.</param>
        public void CleanUp(ServiceData protectedServiceData)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(m_updateDirectory);
            FileInfo[] fileList = directoryInfo.GetFiles("*", SearchOption.AllDirectories);

            foreach (FileInfo fileInfo in fileList)
            {
                bool skip = false;
                if (protectedServiceData != null)
                {
                    foreach (Download download in protectedServiceData)
                    {
                        // Plain string equality with the file's full path, which is
                        // case-sensitive, so a Download's Filename must hold the same absolute
                        // path for its file to be kept.
                        if (fileInfo.FullName == (download.Filename))
                        {
                            skip = true;
                            break;
                        }
                    }
                }
                if (!skip)
                {
                    // Only files are removed; subfolders stay even when they are left empty.
                    File.Delete(fileInfo.FullName);
                }
            }
        }

        /// <summary>
        /// Passes no protected downloads, so every file under the folder is deleted.
        /// </summary>
        public void CleanUp()
        {
            CleanUp(null);
        }
    }
}

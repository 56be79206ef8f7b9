/*
 * Builds update-check requests, validates the server's hashed reply, and decides whether the
 * offered update is newer than the running version. In the current flow, CreateParams builds a
 * query string, ConnectionDialog.Connect sends it, GetServiceData(string) checks the reply hash
 * and strips its two header lines, and ServiceData.Create wraps the payload; CheckFromServiceData
 * then yields an Update or null. LaterVersion and LaterUpdate compare versions field by field. The
 * Old Protocol region keeps a string-based flow that parses the payload line by line, with
 * download targets under the user app data path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Xml.Serialization;
using System.Net.Security;
using com.Lorvabex.GenericLibrary.Dialogs;
using System.Windows.Forms;
namespace com.Lorvabex.GenericLibrary.Tools
{
    public class Updater
    {
        /// <summary>
        /// Shared by both CreateParams overloads. It is created on first use, seeded from the
        /// millisecond part of the current time.
        /// </summary>
        private static Random m_rand;

        public static string CreateParams(UpdateService service)
        {
            int userId = 0;

            if (m_rand == null)
            {
                m_rand = new Random(DateTime.Now.Millisecond);
            }
            // The random variant makes each request string differ.
            string variant = m_rand.Next().ToString();
            string reqType = "request_type=UpdateRequest";
            reqType = String.Format("{0}&variant={1}", reqType, variant);
            reqType = String.Format("{0}&name={1}", reqType, service.Name);
            reqType = String.Format("{0}&massive={1}", reqType, service.Version.Major);
            reqType = String.Format("{0}&major={1}", reqType, service.Version.Minor);
            reqType = String.Format("{0}&minor={1}", reqType, service.Version.Build);
            reqType = String.Format("{0}&revision={1}", reqType, service.Version.Revision);
            reqType = String.Format("{0}&build_type={1}", reqType, service.Build);
            reqType = String.Format("{0}&userId={1}", reqType, userId.ToString());
            reqType = String.Format("{0}&protocol_version={1}", reqType, "V2");

            return reqType;
        }

        public static Update CheckFromServiceData(ServiceData ServiceData)
        {
            if (ServiceData == null || ServiceData.IsEmpty)
                return null;

            Update update = CreateUpdate(ServiceData);

            if (update == null)
                return null;

            // The appname does not match.
            if (ServiceData.UpdateService.Name != update.Name)
                return null;

            Version laterVersion = LaterVersion(ServiceData.UpdateService.Version, update.Version);
            if (laterVersion == null)
            {
                if (ServiceData.UpdateService.Build.Contains("Alpha") || ServiceData.UpdateService.Build.Contains("Beta") || ServiceData.UpdateService.Build.Contains("Early Release"))
                {
                    laterVersion = update.Version;
                }
            }

            if (laterVersion == null || laterVersion == ServiceData.UpdateService.Version)
                update = null;

            return update;
        }

        /// <summary>
        /// Returns the target filename of each download, or an empty array when the data is empty.
        /// </summary>
        public static string[] GetUpdateFilePaths(ServiceData serviceData)
        {
            List<string> paths = new List<string>();
            if (!serviceData.IsEmpty)
                foreach (Download download in serviceData)
                    paths.Add(download.Filename);
            return paths.ToArray();
        }

        /// <summary>
        /// Copies product, version, build type, downloads and description fields into a new Update.
        /// It returns null for empty data.
        /// </summary>
        private static Update CreateUpdate(ServiceData serviceData)
        {
            Update UpdateData = null;

            if (!serviceData.IsEmpty)
            {
                UpdateData = new Update(serviceData.Product, serviceData.Version, serviceData.BuildType, serviceData.Downloads);
                UpdateData.DescriptionUri = serviceData.DescriptionUri;
                UpdateData.Description = serviceData.Description;
            }

            return UpdateData;
        }

        /// <summary>
        /// Deletes each download's target file that exists and skips missing ones.
        /// </summary>
        public static void Clear(ServiceData serviceData)
        {
            foreach (Download Download in serviceData)
                if (File.Exists(Download.Filename))
                    File.Delete(Download.Filename);
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as lowercase hex, two characters per byte (0x0A
        /// becomes "0a"), 32 characters in all.
        /// </summary>
        public static string GetHash(string hashMe)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            UTF8Encoding ue = new UTF8Encoding();
            byte[] hashedDataBytes = ue.GetBytes(hashMe);
            hashedDataBytes = md5Hasher.ComputeHash(hashedDataBytes);

            string hashCheck = String.Empty;
            foreach (byte b in hashedDataBytes)
                hashCheck += String.Format("{0:x2}", b);
            return hashCheck;
        }

        public static ServiceData GetServiceData(UpdateService service)
        {
            string parameters = Updater.CreateParams(service);
            ConnectionDialog connectionDialog = new ConnectionDialog();
            return ServiceData.Create(service, GetServiceData(connectionDialog.Connect(service.Uri, parameters)));
        }

        public static string GetServiceData(string serviceResponse)
        {
            if (serviceResponse != null)
            {
                try
                {
                    string[] lines = serviceResponse.Split("\n".ToCharArray());
                    string serviceData = serviceResponse.Substring(serviceResponse.IndexOf("\n") + 1);
                    serviceData = serviceData.Substring(serviceData.IndexOf("\n") + 1) + "\n";
                    string hashCheck = (GetHash(serviceData + lines[1] + "RESPONSE_HASH_SALT_PLACEHOLDER")).ToLower();
                    if (hashCheck != lines[0])
                        return null;
                    else
                        return serviceData;
                }
                catch { }
            }
            return null;
        }

        public static Version LaterVersion(Version version1, Version version2)
        {
            if (version1.Major > version2.Major)
                return version1;
            else if (version1.Major < version2.Major)
                return version2;
            else if (version1.Minor > version2.Minor)
                return version1;
            else if (version1.Minor < version2.Minor)
                return version2;
            else if (version1.Build > version2.Build)
                return version1;
            else if (version1.Build < version2.Build)
                return version2;
            else if (version1.Revision > version2.Revision)
                return version1;
            else if (version1.Revision < version2.Revision)
                return version2;
            return null;
        }

        /// <summary>
        /// A null side loses to a non-null one. When both versions are equal, LaterVersion returns
        /// null, neither reference matches, and the result is null.
        /// </summary>
        public static Update LaterUpdate(Update update1, Update update2)
        {
            if (update1 == null && update2 == null)
                return null;
            else if (update1 == null)
                return update2;
            else if (update2 == null)
                return update1;

            Version laterVersion = LaterVersion(update1.Version, update2.Version);
            if (laterVersion == update1.Version)
                return update1;

            if (laterVersion == update2.Version)
                return update2;

            return null;
        }

        #region Old Protocol

        /// <summary>
        /// Same query string as the current overload but without userId and protocol_version.
        /// </summary>
        [Obsolete("This creates params for the old protocol.")]
        public static string CreateParams(string appName, Version appVersion, string buildType)
        {
            if (m_rand == null)
            {
                m_rand = new Random(DateTime.Now.Millisecond);
            }
            string variant = m_rand.Next().ToString();
            string reqType = "request_type=UpdateRequest";
            reqType = String.Format("{0}&variant={1}", reqType, variant);
            reqType = String.Format("{0}&name={1}", reqType, appName);
            reqType = String.Format("{0}&massive={1}", reqType, appVersion.Major);
            reqType = String.Format("{0}&major={1}", reqType, appVersion.Minor);
            reqType = String.Format("{0}&minor={1}", reqType, appVersion.Build);
            reqType = String.Format("{0}&revision={1}", reqType, appVersion.Revision);
            reqType = String.Format("{0}&build_type={1}", reqType, buildType);

            return reqType;
        }

        /// <summary>
        /// Sends the old-style request and returns the hash-checked payload string, or null.
        /// </summary>
        [Obsolete("This uses the old protocol.")]
        public static string GetServiceData(string appName, Version appVersion, string buildType, string serviceUri)
        {
            string parameters = Updater.CreateParams(appName, appVersion, buildType);
            ConnectionDialog connectionDialog = new ConnectionDialog();

            return GetServiceData(connectionDialog.Connect(serviceUri, parameters));
        }

        [Obsolete("Only to be used with old service data structure.")]
        public static void DeleteUpdate(string serviceData)
        {
            if (serviceData != null)
            {
                string[] lines = serviceData.Split("\n".ToCharArray());
                for (int i = 4; i < lines.Length; i++)
                {
                    string[] fields = lines[i].Split("\t".ToCharArray());
                    if (fields.Length == 3)
                    {
                        string path = Application.UserAppDataPath + Path.DirectorySeparatorChar + fields[2] + Path.DirectorySeparatorChar + Path.GetFileName(fields[0]);
                        if (File.Exists(path))
                            File.Delete(path);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same acceptance rule as the current CheckFromServiceData, with the payload
        /// parsed by the old CreateUpdate.
        /// </summary>
        [Obsolete("Only to be used with old service data structure.")]
        public static Update CheckFromServiceData(string appName, Version currentVersion, string currentBuildType, string serviceData)
        {
            if (serviceData == null || serviceData == string.Empty)
                return null;

            Update update = CreateUpdate(serviceData);

            if (update == null)
                return null;

            // The appname does not match.
            if (appName != update.Name)
                return null;

            Version laterVersion = LaterVersion(currentVersion, update.Version);
            if (laterVersion == null)
            {
                if (currentBuildType.Contains("Alpha") || currentBuildType.Contains("Beta") || currentBuildType.Contains("Early Release"))
                {
                    laterVersion = update.Version;
                }
            }

            if (laterVersion == null || laterVersion == currentVersion)
                update = null;

            return update;
        }

        /// <summary>
        /// Chains the old fetch and check. A reply that fails the hash reaches CheckFromServiceData
        /// as null and so gives null.
        /// </summary>
        [Obsolete("This uses the old protocol.")]
        public static Update Check(string appName, Version currentVersion, string currentBuildType, string serviceUri)
        {
            string serviceData = GetServiceData(appName, currentVersion, currentBuildType, serviceUri);
            return CheckFromServiceData(appName, currentVersion, currentBuildType, serviceData);
        }

        [Obsolete("Only to be used with old service data structure.")]
        private static Update CreateUpdate(string serviceData)
        {
            List<Download> downloads = new List<Download>();
            Update updateData = null;

            if (serviceData != null)
            {
                string[] lines = serviceData.Split("\n".ToCharArray());
                if (lines.Length < 5)
                    return null;

                Version newVersion = new Version(lines[1]);

                for (int i = 4; i < lines.Length; i++)
                {
                    string[] fields = lines[i].Split("\t".ToCharArray());
                    Uri fileUri;
                    if (fields.Length == 3 && Uri.TryCreate(fields[0], UriKind.Absolute, out fileUri))
                    {
                        downloads.Add(new Download(fileUri, Application.UserAppDataPath + Path.DirectorySeparatorChar + fields[2], fields[1]));
                    }
                }

                updateData = new Update(lines[0], newVersion, lines[2], downloads.ToArray());

                Uri descUri = null;
                Uri.TryCreate(lines[3], UriKind.Absolute, out descUri);

                updateData.DescriptionUri = descUri;
            }
            return updateData;
        }

        #endregion Old Protocol
    }
}

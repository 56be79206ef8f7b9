/*
 * Maps each PathType to a folder on disk and keeps the chosen folder in the current user's
 * registry, so it persists between runs. GetPath first reads a value under BaseRegistryKey. For
 * most types it then falls back to the same value name under LegacyBaseRegistryKey and copies any
 * hit across; failing both, it stores a default made of the HOME token plus a folder name. The
 * token is swapped for HomeFolderPath only when a path is returned, so stored defaults follow the
 * "Home" value if it changes. Each path handed out, including the home folder, is created on disk
 * if missing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using com.Lorvabex.ECUManager.Resources;
using System.Xml.Serialization;

namespace com.Lorvabex.ECUManager.SwfUI
{
    public static class PathSettings
    {
        /// <summary>
        /// Placeholder stored in registry values in place of the home folder; ResolvePathSymbols
        /// replaces it on read.
        /// </summary>
        private const string HOME = "<HOME>";

        private static RegistryKey legacyBaseRegistryKey;
        /// <summary>
        /// Opened or created once, then cached in the static field for the rest of the process; it
        /// holds the "Home" value and the per-folder values that GetPath copies forward.
        /// </summary>
        private static RegistryKey LegacyBaseRegistryKey
        {
            get
            {
                if (legacyBaseRegistryKey == null)
                {
                    // Each level is opened writable and created if absent, so the property never
                    // returns null and callers can call SetValue on it directly.
                    RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
                    if (softwareKey == null)
                    {
                        softwareKey = Registry.CurrentUser.CreateSubKey("Software");
                    }

                    RegistryKey companyKey = softwareKey.OpenSubKey(Application.CompanyName, true);
                    if (companyKey == null)
                    {
                        companyKey = softwareKey.CreateSubKey(Application.CompanyName);
                    }

                    legacyBaseRegistryKey = companyKey.OpenSubKey("ECU Manager", true);
                    if (legacyBaseRegistryKey == null)
                    {
                        legacyBaseRegistryKey = companyKey.CreateSubKey("ECU Manager");
                    }
                }

                return legacyBaseRegistryKey;
            }
        }

        private static RegistryKey baseRegistryKey;
        /// <summary>
        /// Built the same way as LegacyBaseRegistryKey but under a different subkey; GetPath reads
        /// and writes every folder value here.
        /// </summary>
        private static RegistryKey BaseRegistryKey
        {
            get
            {
                if (baseRegistryKey == null)
                {
                    RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
                    if (softwareKey == null)
                    {
                        softwareKey = Registry.CurrentUser.CreateSubKey("Software");
                    }

                    RegistryKey companyKey = softwareKey.OpenSubKey(Application.CompanyName, true);
                    if (companyKey == null)
                    {
                        companyKey = softwareKey.CreateSubKey(Application.CompanyName);
                    }

                    baseRegistryKey = companyKey.OpenSubKey("Lorvabex ESP", true);
                    if (baseRegistryKey == null)
                    {
                        baseRegistryKey = companyKey.CreateSubKey("Lorvabex ESP");
                    }
                }

                return baseRegistryKey;
            }
        }

        // The root home folder path
        // Users/<current user>/Documents/<company name>
        public static string HomeFolderPath
        {
            get
            {
                // A stored value wins. A default under the Personal (My Documents) folder is
                // written back only when no value exists, so later reads return the same path.
                string homeFolderPath = LegacyBaseRegistryKey.GetValue("Home") as string;

                if (homeFolderPath == null)
                {
                    string myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    homeFolderPath = String.Format("{0}{1}{2}", myDocuments, Path.DirectorySeparatorChar, Application.CompanyName);
                    LegacyBaseRegistryKey.SetValue("Home", homeFolderPath);
                }

                // Trimmed so that replacing HOME in a value such as "<HOME>\Maps" gives one
                // separator; a stored "C:\Docs\Co\" becomes "C:\Docs\Co".
                homeFolderPath = homeFolderPath.TrimEnd(Path.DirectorySeparatorChar);

                if (!Directory.Exists(homeFolderPath))
                {
                    Directory.CreateDirectory(homeFolderPath);
                }

                return homeFolderPath;
            }
        }

        /// <summary>
        /// Unlike the other keys, nothing is created here: null comes back if any key level or the
        /// "Directory" value is missing.
        /// </summary>
        public static string DataViewerPath
        {
            get
            {
                string path = null;

                RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
                if (softwareKey != null)
                {
                    RegistryKey companyKey = softwareKey.OpenSubKey(Application.CompanyName, true);
                    if (companyKey != null)
                    {
                        RegistryKey appKey = companyKey.OpenSubKey("Data Log Viewer", true);
                        if (appKey != null)
                        {
                            path = appKey.GetValue("Directory") as string;
                        }
                    }
                }

                return path;
            }
        }

        private static string CreatePath(string folderName)
        {
            // Argument 2 is the separator, so a folder name "Maps" gives "<HOME>\Maps" on Windows;
            // the result stays symbolic until ResolvePathSymbols.
            return String.Format("{0}{2}{1}", HOME, folderName, Path.DirectorySeparatorChar);
        }

        private static string ResolvePathSymbols(string path)
        {
            // Only paths that contain the token touch HomeFolderPath, which may write the "Home"
            // value and create the home folder; other paths pass through unchanged.
            if (path.Contains(HOME))
            {
                path = path.Replace(HOME, HomeFolderPath);
            }

            return path;
        }

        /// <summary>
        /// The switch only picks the registry value name and the default folder for the type; the
        /// lookup, defaulting and folder creation that follow are shared by all types.
        /// </summary>
        public static string GetPath(PathType pathType)
        {
            string pathKey = String.Empty;
            string folderName = String.Empty;
            // Cleared only by the three page-layout types, which skip the LegacyBaseRegistryKey
            // lookup.
            bool legacyConversion = true;

            switch (pathType)
            {
                case PathType.BaseMaps:
                    {
                        pathKey = "Base Maps";
                        folderName = String.Format("{0}{1}{2}", FolderNames.Folder_ECUMaps, Path.DirectorySeparatorChar, FolderNames.Folder_BaseMaps);
                        break;
                    }
                case PathType.MapBackups:
                    {
                        pathKey = "Auto Backup";
                        folderName = String.Format("{0}{1}{2}", FolderNames.Folder_ECUMaps, Path.DirectorySeparatorChar, FolderNames.Folder_MapBackups);
                        break;
                    }
                case PathType.ECUMaps:
                    {
                        pathKey = "ECU Maps";
                        folderName = FolderNames.Folder_ECUMaps;
                        break;
                    }
                case PathType.Firmware:
                    {
                        pathKey = "Firmware";
                        folderName = FolderNames.Folder_Firmware;
                        break;
                    }
                case PathType.Definitions:
                    {
                        pathKey = "Definitions";
                        folderName = FolderNames.Folder_Definitions;
                        break;
                    }
                case PathType.DataLogs:
                    {
                        pathKey = "Data Logs";
                        folderName = FolderNames.Folder_DataLogs;
                        break;
                    }
                case PathType.PageLayouts:
                    {
                        pathKey = "Page Layouts";
                        folderName = String.Format("{0}{1}{2}", FolderNames.Folder_PageLayouts, Path.DirectorySeparatorChar, "Elite");
                        legacyConversion = false;
                        break;
                    }
                case PathType.LayoutLibrary:
                    {
                        pathKey = "Layout Library";
                        folderName = String.Format("{0}{1}{2}{1}{3}", FolderNames.Folder_PageLayouts, Path.DirectorySeparatorChar, "Elite", FolderNames.Folder_LayoutLibrary);
                        legacyConversion = false;
                        break;
                    }
                case PathType.Themes:
                    {
                        pathKey = "Themes";
                        folderName = FolderNames.Folder_Themes;
                        break;
                    }
                case PathType.Calibrations:
                    {
                        pathKey = "Calibrations";
                        folderName = FolderNames.Folder_Calibrations;
                        break;
                    }
                case PathType.VehicleSpecificMaps:
                    {
                        pathKey = "VehicleSpecificBase";
                        // Same default folder as ECUMaps but its own value name, so the two can
                        // point at different folders.
                        folderName = String.Format("{0}", FolderNames.Folder_ECUMaps);
                        break;
                    }
                case PathType.PageArchives:
                    {
                        pathKey = "Page Archives";
                        folderName = String.Format("{0}{1}{2}{1}{3}", FolderNames.Folder_PageLayouts, Path.DirectorySeparatorChar, "Elite", FolderNames.Folder_LayoutArchive);
                        legacyConversion = false;
                        break;
                    }
                default:
                    // An unhandled type returns at once, with no registry access and no folder
                    // created.
                    return string.Empty;
            }

            string path = BaseRegistryKey.GetValue(pathKey) as string;

            // Fall back to the legacy key, except for folders that never had a legacy setting
            if (legacyConversion && path == null)
            {
                path = LegacyBaseRegistryKey.GetValue(pathKey) as string;

                if (path != null)
                {
                    // Copied into BaseRegistryKey so later calls find it there without consulting
                    // LegacyBaseRegistryKey.
                    BaseRegistryKey.SetValue(pathKey, path);
                }
            }

            if (path == null)
            {
                // The unresolved form, e.g. "<HOME>\Maps", is what gets stored, not the expanded
                // path.
                path = CreatePath(folderName);
                BaseRegistryKey.SetValue(pathKey, path);
            }

            // Stored values may be absolute or token-based; both end up as real paths before the
            // directory check.
            path = ResolvePathSymbols(path);

            // Callers always receive an existing directory; CreateDirectory also builds missing
            // parents such as the nested page-layout folders.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
    }
}

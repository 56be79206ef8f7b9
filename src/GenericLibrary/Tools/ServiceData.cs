/*
 * Parses update description XML into product, build type, version, description link, and a list of
 * Download and Patch objects rooted in the service directory. Create uses the first ServiceData
 * element, CreateList builds one instance per element, and CreateOld uses the string constructor,
 * which walks every ServiceData element in the document. Each File element becomes a plain
 * Download and each Patch element a Patch, and every resolved path passes through WithinDirectory.
 * A parse failure sets xml to null, which IsEmpty and ToString report, but downloads added before
 * the failure stay in the list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Collections;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class ServiceData : IEnumerable<Download>
    {
        /// <summary>
        /// Holds the parsed document. Null means empty input or a failed parse.
        /// </summary>
        private XmlDocument xml;
        private Version updateVersion;
        private Uri descriptionUri;
        private string description;
        private List<Download> m_downloads = new List<Download>();
        private string product = string.Empty;
        private string buildType = string.Empty;
        /// <summary>
        /// Set as soon as a Patch element is seen, even if its URI then fails to parse.
        /// </summary>
        private bool m_containsPatch = false;
        private UpdateService m_service;

        public static ServiceData CreateOld(UpdateService service, string serviceData)
        {
            return new ServiceData(service, serviceData);
        }

        private ServiceData(UpdateService service, string serviceData)
        {
            m_service = service;

            // Null or empty input gives an empty instance instead of an exception.
            if (service == null || serviceData == null || serviceData == string.Empty)
                return;
            try
            {
                xml = new XmlDocument();
                // A null resolver keeps external resources referenced by the input from being
                // fetched.
                xml.XmlResolver = null;
                xml.LoadXml(serviceData);

                // The header fields are overwritten for each ServiceData element, so the last
                // element's values remain.
                XmlNodeList xmlList = xml.GetElementsByTagName("ServiceData");

                foreach (XmlNode xmlNode in xmlList)
                {
                    // A missing attribute, or a malformed Version further down, throws here and
                    // ends parsing in the catch below.
                    product = xmlNode.Attributes["Product"].Value;
                    buildType = xmlNode.Attributes["BuildType"].Value;
                    // A DescriptionUri that is not absolute leaves descriptionUri null instead of
                    // throwing.
                    Uri.TryCreate(xmlNode.Attributes["DescriptionUri"].Value, UriKind.Absolute, out descriptionUri);
                    updateVersion = new Version(xmlNode.Attributes["Version"].Value);

                    XmlNodeList fileList = xml.GetElementsByTagName("File");

                    foreach (XmlNode fileNode in fileList)
                    {

                        string uri = fileNode.Attributes["Uri"].Value;
                        string md5 = fileNode.Attributes["MD5"].Value;
                        string relativePath = fileNode.Attributes["RelativePath"].Value;

                        Uri fileUri;
                        // File entries whose URI is not absolute are skipped silently.
                        // RelativePath is joined to the service directory and checked.
                        if (Uri.TryCreate(uri, UriKind.Absolute, out fileUri))
                            m_downloads.Add(new Download(fileUri, WithinDirectory(service.Directory, service.Directory + Path.DirectorySeparatorChar + relativePath), md5, FileType.Normal));
                    }

                    XmlNodeList patchList = xml.GetElementsByTagName("Patch");

                    foreach (XmlNode patchNode in patchList)
                    {
                        m_containsPatch = true;
                        
                        string uri = patchNode.Attributes["Uri"].Value;
                        string md5 = patchNode.Attributes["MD5"].Value;
                        string relativePath = patchNode.Attributes["RelativePath"].Value;
                        string postPatchMD5 = patchNode.Attributes["PostPatchMD5"].Value;
                        string target = patchNode.Attributes["Target"].Value;
                        string outputName = patchNode.Attributes["OutputName"].Value;

                        Uri patchUri;
                        if (Uri.TryCreate(uri, UriKind.Absolute, out patchUri))
                        {
                            string filename = patchUri.Segments[patchUri.Segments.Length - 1];
                            string destinationFolder = WithinDirectory(service.Directory, service.Directory + Path.DirectorySeparatorChar + relativePath);
                            // Target is relative to the service directory, while OutputName is
                            // relative to the patch's destination folder. For example, directory
                            // "C:\App" with RelativePath "patches", Target "bin\a.dll" and
                            // OutputName "a.new" gives target "C:\App\bin\a.dll" and output
                            // "C:\App\patches\a.new".
                            string targetFile = WithinDirectory(service.Directory, String.Format("{0}{1}{2}", service.Directory, Path.DirectorySeparatorChar, target));
                            string outputFile = WithinDirectory(service.Directory, String.Format("{0}{1}{2}", destinationFolder, Path.DirectorySeparatorChar, outputName));

                            m_downloads.Add(new Patch(patchUri, destinationFolder, md5, targetFile, outputFile, postPatchMD5));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including a WithinDirectory rejection, marks the instance empty.
                xml = null;
            }
        }

        public static ServiceData Create(UpdateService service, string serviceDataString)
        {
            XmlNode serviceDataNode;

            try
            {
                XmlDocument xmlServiceData = new XmlDocument();
                xmlServiceData.XmlResolver = null;
                // If the string does not parse, or has no ServiceData element, the node is null
                // and the result is an empty instance. XmlNodeList returns null for an index out
                // of range.
                xmlServiceData.LoadXml(serviceDataString);
                XmlNodeList xmlList = xmlServiceData.GetElementsByTagName("ServiceData");
                serviceDataNode = xmlList[0];
            }
            catch (Exception)
            {
                serviceDataNode = null;
            }

            return new ServiceData(service, serviceDataNode);
        }

        /// <summary>
        /// Invalid XML yields an empty list. Otherwise each ServiceData element adds one instance,
        /// which is empty if that element failed to parse.
        /// </summary>
        public static List<ServiceData> CreateList(UpdateService service, string serviceDataString)
        {
            List<ServiceData> serviceDataList = new List<ServiceData>();

            try
            {
                XmlDocument xmlServiceData = new XmlDocument();
                xmlServiceData.XmlResolver = null;
                xmlServiceData.LoadXml(serviceDataString);
                XmlNodeList xmlList = xmlServiceData.GetElementsByTagName("ServiceData");

                foreach (XmlNode node in xmlList)
                {
                    try
                    {
                        ServiceData serviceData = new ServiceData(service, node);
                        serviceDataList.Add(serviceData);
                    }
                    catch
                    {
                    }
                }
                
            }
            catch (Exception)
            {
                
            }

            return serviceDataList;
        }

        private ServiceData(UpdateService service, XmlNode serviceDataNode)
        {
            m_service = service;

            if (service == null || serviceDataNode == null)
                return;
            try
            {
                xml = new XmlDocument();
                // Copying the node into its own document limits the File and Patch searches below
                // to this element's children.
                xml.LoadXml(serviceDataNode.OuterXml);

                product = serviceDataNode.Attributes["Product"].Value;
                buildType = serviceDataNode.Attributes["BuildType"].Value;
                Uri.TryCreate(serviceDataNode.Attributes["DescriptionUri"].Value, UriKind.Absolute, out descriptionUri);
                // Description is read only by this constructor. It is required, so a missing
                // attribute throws and empties the instance.
                description = serviceDataNode.Attributes["Description"].Value;
                updateVersion = new Version(serviceDataNode.Attributes["Version"].Value);

                XmlNodeList fileList = xml.GetElementsByTagName("File");

                foreach (XmlNode fileNode in fileList)
                {
                    string uri = fileNode.Attributes["Uri"].Value;
                    string md5 = fileNode.Attributes["MD5"].Value;
                    string relativePath = fileNode.Attributes["RelativePath"].Value;

                    Uri fileUri;
                    if (Uri.TryCreate(uri, UriKind.Absolute, out fileUri))
                        m_downloads.Add(new Download(fileUri, WithinDirectory(service.Directory, service.Directory + Path.DirectorySeparatorChar + relativePath), md5, FileType.Normal));
                }

                XmlNodeList patchList = xml.GetElementsByTagName("Patch");

                foreach (XmlNode patchNode in patchList)
                {
                    m_containsPatch = true;

                    string uri = patchNode.Attributes["Uri"].Value;
                    string md5 = patchNode.Attributes["MD5"].Value;
                    string relativePath = patchNode.Attributes["RelativePath"].Value;
                    string postPatchMD5 = patchNode.Attributes["PostPatchMD5"].Value;
                    string target = patchNode.Attributes["Target"].Value;
                    string outputName = patchNode.Attributes["OutputName"].Value;

                    Uri patchUri;
                    if (Uri.TryCreate(uri, UriKind.Absolute, out patchUri))
                    {
                        string filename = patchUri.Segments[patchUri.Segments.Length - 1];
                        string destinationFolder = WithinDirectory(service.Directory, service.Directory + Path.DirectorySeparatorChar + relativePath);
                        string targetFile = WithinDirectory(service.Directory, String.Format("{0}{1}{2}", service.Directory, Path.DirectorySeparatorChar, target));
                        string outputFile = WithinDirectory(service.Directory, String.Format("{0}{1}{2}", destinationFolder, Path.DirectorySeparatorChar, outputName));

                        m_downloads.Add(new Patch(patchUri, destinationFolder, md5, targetFile, outputFile, postPatchMD5));
                    }
                }
            }
            catch (Exception)
            {
                xml = null;
            }
        }

        /// <summary>
        /// Resolves both paths to full form and requires the candidate plus a separator to start
        /// with the root plus a separator, ignoring case. For example, with root "C:\App", the path
        /// "C:\App\..\Other\x" resolves to "C:\Other\x" and throws, "C:\AppX\f" fails, and "C:\App"
        /// itself passes. The original path is returned, not the normalized one.
        /// </summary>
        private static string WithinDirectory(string directory, string path)
        {
            string root = Path.GetFullPath(directory + Path.DirectorySeparatorChar);
            string full = Path.GetFullPath(path);
            if (!(full + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Path lies outside the service directory.");
            return path;
        }

        public Download this[int index]
        {
            get { return m_downloads[index]; }
        }

        public bool ContainsPatch
        {
            get { return m_containsPatch; }
        }

        public UpdateService UpdateService
        {
            get { return m_service; }
        }

        public string Product
        {
            get { return product; }
        }

        public Version Version
        {
            get { return updateVersion; }
        }

        public string BuildType
        {
            get { return buildType; }
        }

        public Uri DescriptionUri
        {
            get { return descriptionUri; }
        }

        public string Description
        {
            get { return description; }
        }

        /// <summary> Obtains a copy of the downloads. </summary>
        public Download[] Downloads
        {
            get { return m_downloads.ToArray(); }
        }

        public bool IsEmpty
        {
            // True when the XML could not be parsed or no input was given.
            get { return xml == null; }
        }
        public override string ToString()
        {
            if (xml == null)
                return string.Empty;

            StringWriter sw = new StringWriter();
            xml.Save(sw);
            return sw.ToString();
        }

        #region IEnumerable<Download> Members

        public IEnumerator<Download> GetEnumerator()
        {
            return m_downloads.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_downloads.GetEnumerator();
        }

        #endregion
    }
}

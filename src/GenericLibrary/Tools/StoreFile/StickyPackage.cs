/*
 * Reads and writes a single-file package. It starts with a length-prefixed validity string,
 * followed for each entry by five length-prefixed header lines (File, Description, Compressed,
 * Encoding, Length) and the entry's raw bytes, and ends with an "<END>" string. Load parses that
 * layout into m_fileManifest, recording each entry's offset and length inside the package.
 * Imported and renamed entries live in m_virtualFileManifest as in-memory files, while m_deleted
 * lists on-disk names to drop. Saving writes virtual entries first and then the remaining on-disk
 * ones to a temporary file, which is copied over the target.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Compression;

using System.Threading;

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    public class StickyPackage
    {
        public event EventHandler PackageSaved;
        /// <summary>
        /// A FileImported handler can set Undo on the args to reverse the import. FileDeleted is
        /// raised with a null file.
        /// </summary>
        public event IFileEventHandler FileImported;
        public event IFileEventHandler FileDeleted;
        public event IFileEventHandler FileRenamed;


        /// <summary>
        /// Builds a package from scratch, keeping each file's Compressed flag and bytes unchanged.
        /// It returns a StickyFile covering the whole package from offset 0, named after the file
        /// name without its extension. It returns null if the file does not exist after writing.
        /// </summary>
        public static StickyFile CreatePackageFile(string packageFilename, string validityString, IFile[] files)
        {

            FileStream writer = new FileStream(packageFilename, FileMode.Create, FileAccess.Write);
            Byte[] validityBytes = CreateBytes(validityString);
            writer.Write(validityBytes, 0, validityBytes.Length);
            foreach (IFile file in files)
            {
                // Rewinds each source so its whole content is copied, even if it was read before.
                file.Seek(0, SeekOrigin.Begin);
                byte[] header = CreateHeader(file.Name, file.Header, file.Compressed, file.Encoding, file.Length);
                writer.Write(header, 0, header.Length);
                // Copies in 1000-byte chunks until a read returns fewer than 1000 bytes. A
                // 2500-byte file is copied as 1000, 1000 and then 500.
                byte[] bytes = new byte[1000];

                int bytesCopied = 0;
                do
                {
                    bytesCopied = file.Read(bytes, 0, 1000);
                    writer.Write(bytes, 0, bytesCopied);
                } while (bytesCopied == 1000);
            }

            // The end marker is written like any header string: one length byte (5) followed by
            // five ASCII bytes. Load stops at it because it does not start with "File :".
            byte[] endOfFile = CreateBytes("<END>");
            writer.Write(endOfFile, 0, endOfFile.Length);
            writer.Close();

            FileInfo fi = new FileInfo(packageFilename);
            if (fi.Exists)
            {
                return new StickyFile(fi, Path.GetFileNameWithoutExtension(packageFilename), validityString,
                    0, (int)fi.Length, Encoding.ASCII, false);
            }
            return null;
        }
        /// <summary>
        /// Returns the loaded package only when Load reports OK. Otherwise the package is closed,
        /// null is returned, and the reason is passed back through report.
        /// </summary>
        public static StickyPackage LoadPackage(StickyFile file, string validityString, out ProjectLoadReport report)
        {
            StickyPackage sp = new StickyPackage(validityString);
            report = sp.Load(file);
            if (report == ProjectLoadReport.OK)
            {
                return sp;
            }
            sp.Close();
            return null;
        }
        public static StickyPackage NewPackage(string validityString)
        {
            return new StickyPackage(validityString);
        }

        /// <summary>
        /// Always replaced by the constructor argument. Load compares the first string of a package
        /// against it.
        /// </summary>
        string m_validityString = "%StoreFile%";

        /// <summary>
        /// m_fileManifest holds entries parsed from the package on disk. m_virtualFileManifest
        /// holds in-memory entries added by Import or Rename.
        /// </summary>
        Manifest m_fileManifest = new Manifest();
        Manifest m_virtualFileManifest = new Manifest();
        /// <summary>
        /// Names of on-disk entries that the next save must leave out. Rename also removes a name
        /// from this list when that name is reused.
        /// </summary>
        List<string> m_deleted = new List<string>();
        StickyFile m_projectFile = null;
        /// <summary>
        /// m_isTemporary is set by Load when the package file has a .tmp extension, and it makes
        /// CanSave false.
        /// </summary>
        bool m_hasChanged = false;
        bool m_isTemporary = false;
        bool m_isClosed = false;

        private StickyPackage(string validityString)
        {
            m_validityString = validityString;
        }

        /// <summary>
        /// Parses the package sequentially. The manifest is cleared first, so a failed reload
        /// leaves it empty or partly filled.
        /// </summary>
        private ProjectLoadReport Load(StickyFile projectFile)
        {
            m_projectFile = projectFile;
            m_fileManifest.Clear();
            // A null or zero-length package is reported as corrupt before any reading.
            if (projectFile == null || projectFile.Length == 0)
            {
                return ProjectLoadReport.FileCorrupt;
            }
            System.IO.BinaryReader reader = new BinaryReader(projectFile);

            try
            {
                // The first length-prefixed string must equal the validity string exactly, or the
                // package is rejected.
                string validity = reader.ReadString();
                if (m_validityString != validity)
                {
                    Console.WriteLine("StoreFile did not have the correct validity string");
                    return ProjectLoadReport.FileCorrupt;
                }

                // These are declared outside the entry loop, so an entry whose header lacks a
                // Description, Compressed or Encoding line keeps the previous entry's value.
                string header = string.Empty;
                bool compressed = false;
                Encoding encoding = Encoding.Default;

                    string line = reader.ReadString();

                    // Each entry must begin with "File :". Any other string, such as "<END>", ends
                    // the loop.
                    while (line.StartsWith("File :"))
                    {
                        // The prefix lengths match CreateHeader's labels. For example, "File :
                        // data" yields "data" after Substring(6) and Trim.
                        string fileName = line.Substring(6).Trim();
                        line = reader.ReadString();

                        // Header lines between File and Length may come in any order. Unknown
                        // lines are skipped.
                        while (!line.StartsWith("Length :"))
                        {
                            if (line.StartsWith("Description :"))
                            {
                                header = line.Substring(13).Trim();
                            }
                            else if (line.StartsWith("Compressed :"))
                            {
                                string value = line.Substring(12).Trim();
                                bool.TryParse(value, out compressed);

                            }
                            else if (line.StartsWith("Encoding :"))
                            {
                                int value = 0;
                                bool containsEncoding = false;
                                string valueString = line.Substring(10).Trim();
                                // The code page is accepted only if it is a number listed by
                                // Encoding.GetEncodings. Otherwise the carried-over encoding is
                                // kept.
                                if (int.TryParse(valueString, out value))
                                {
                                    EncodingInfo[] ecs = Encoding.GetEncodings();
                                    foreach (EncodingInfo ec in ecs)
                                    {
                                        if (ec.CodePage == value)
                                        {
                                            containsEncoding = true;
                                            break;
                                        }
                                    }
                                    if (containsEncoding)
                                    {
                                        encoding = Encoding.GetEncoding(value);
                                    }
                                }
                            }
                            line = reader.ReadString();
                        }

                        int length = 0;
                        string lengthLine = line.Substring(8).Trim();
                        if (int.TryParse(lengthLine, out length))
                        {
                            ManifestAddReport report = ManifestAddReport.OK;
                            // The entry starts at the reader's current position, which is just
                            // past its Length line, and spans length bytes of the package.
                            report = m_fileManifest.Add(new StickyFile(projectFile.FileInfo, fileName, header, (int)projectFile.Position, length, encoding, compressed));
                            if (report == ManifestAddReport.OK)
                            {
                                // Skips over the entry's data so the next ReadString lands on the
                                // following header.
                                projectFile.Position = projectFile.Position + length;
                            }
                            else
                            {
                                // A rejected manifest add throws here. The catch below turns this,
                                // and any read error, into FileCorrupt.
                                throw new ApplicationException("Error on reload");
                            }
                        }
                        line = reader.ReadString();
                    }
                
            }
            catch
            {
                return ProjectLoadReport.FileCorrupt;
            }
            m_hasChanged = false;
            // A .tmp package, such as one opened from a temporary path, is treated as unsavable by
            // CanSave.
            m_isTemporary = projectFile.FileInfo.Extension == ".tmp";
            reader.Close();

            return ProjectLoadReport.OK;
        }
        /// <summary>
        /// Looks up a name in the virtual manifest first, so an imported or renamed entry shadows
        /// an on-disk entry with the same name. Returns null if neither manifest has the name.
        /// </summary>
        public IFile this[string name]
        {
            get
            {
                if (m_virtualFileManifest.Contains(name))
                {
                    return m_virtualFileManifest[name];
                }
                else if (m_fileManifest.Contains(name))
                {
                    return m_fileManifest[name];
                }
                else
                {
                    return null;
                }
            }
        }
        public Manifest FileManifest
        {
            get
            {
                return m_fileManifest;
            }
        }
        public Manifest VirtualFileManifest
        {
            get
            {
                return m_virtualFileManifest;
            }
        }
        public StickyFile StickyFile
        {
            get { return m_projectFile; }
        }

        /// <summary>
        /// Saving requires a loaded, non-partial, writable and non-temporary package.
        /// </summary>
        public bool CanSave
        {
            get
            {
                return (m_projectFile != null && !m_projectFile.IsPartialFile && m_projectFile.CanWrite && !m_isTemporary);
            }
        }
        public bool HasChanged
        {
            get { return m_hasChanged; }
            set { m_hasChanged = value; }
        }

        public bool IsClosed
        {
            get { return m_isClosed; }
        }
        /// <summary>
        /// Also true when no package is loaded.
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_projectFile == null || !m_projectFile.CanWrite; }
        }
        public bool IsTemporary
        {
            get { return m_isTemporary; }
        }

        /// <summary>
        /// Produces the five length-prefixed ASCII header strings that Load expects. Load requires
        /// "File :" first and "Length :" last.
        /// </summary>
        private static byte[] CreateHeader(string name, string header, bool compressed, Encoding encoding, long length)
        {

            MemoryStream mstream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(mstream, Encoding.ASCII);

            writer.Write("File : " + name);
            writer.Write("Description : " + header);
            writer.Write("Compressed : " + compressed.ToString());
            writer.Write("Encoding : " + (encoding.CodePage).ToString());
            writer.Write("Length : " + length.ToString());
            byte[] converted = mstream.ToArray();
            writer.Close();

            return converted;
        }
        /// <summary>
        /// Uses BinaryWriter's string format: a 7-bit-encoded length followed by the bytes. A
        /// string of fewer than 128 ASCII characters therefore gets a single length byte.
        /// </summary>
        private static byte[] CreateBytes(string value)
        {
            MemoryStream mstream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(mstream, Encoding.ASCII);
            writer.Write(value);
            byte[] converted = mstream.ToArray();
            writer.Close();
            return converted;
        }

        /// <summary>
        /// Writes included files, then unmodified on-disk entries, each stored uncompressed with
        /// Compressed false. It does not reload the package or raise PackageSaved.
        /// </summary>
        internal void SaveAs(string path, params VirtualStickyFile[] include)
        {
            // The change flag is cleared before writing, so it stays false even if writing later
            // throws.
            m_hasChanged = false;

            // Writing goes to a temporary file first. The on-disk entries are read from the
            // current package, which may be the very file at path.
            string tempPath = Path.GetTempFileName();
            FileStream newProject = new FileStream(tempPath, FileMode.Create, FileAccess.Write);
            byte[] validityBytes = CreateBytes(m_validityString);
            newProject.Write(validityBytes, 0, validityBytes.Length);


            //save our new or modified files
            List<string> existingNames = new List<string>();
            if (include != null)
            {
                foreach (VirtualStickyFile file in include)
                {
                    // An included file whose name is pending deletion is not written.
                    if (!m_deleted.Contains(file.Name))
                    {
                        if (file.Compressed)
                        {
                            // Compressed content is expanded fully in memory, and the header
                            // records the expanded length.
                            byte[] uncompressed = Uncompress(file);
                            byte[] header = CreateHeader(file.Name, file.Header, false, file.Encoding, uncompressed.Length);
                            newProject.Write(header, 0, header.Length);
                            newProject.Write(uncompressed, 0, uncompressed.Length);
                        }
                        else
                        {
                            byte[] header = CreateHeader(file.Name, file.Header, false, file.Encoding, file.Length);
                            newProject.Write(header, 0, header.Length);
                            file.Seek(0, SeekOrigin.Begin);
                            byte[] bytes = new byte[1024];
                            int bytesCopied = 0;
                            do
                            {
                                bytesCopied = file.Read(bytes, 0, bytes.Length);
                                if (bytesCopied > 0)
                                {
                                    newProject.Write(bytes, 0, bytesCopied);
                                }
                            } while (bytesCopied != 0);
                        }
                        // Recording the name makes this version replace an on-disk entry with the
                        // same name in the loop below.
                        existingNames.Add(file.Name);
                    }
                }
            }

            //save our old unmodified files
            foreach (IFile file in m_fileManifest)
            {
                // Only StickyFile entries are copied, and only when not already written and not
                // pending deletion.
                if (file is StickyFile && !existingNames.Contains(file.Name) && !m_deleted.Contains(file.Name))
                {
                    if (file.Compressed)
                    {
                        byte[] uncompressed = Uncompress(file);
                        byte[] header = CreateHeader(file.Name, file.Header, false, file.Encoding, uncompressed.Length);
                        newProject.Write(header, 0, header.Length);
                        newProject.Write(uncompressed, 0, uncompressed.Length);
                    }
                    else
                    {
                        byte[] header = CreateHeader(file.Name, file.Header, false, file.Encoding, file.Length);
                        newProject.Write(header, 0, header.Length);
                        file.Seek(0, SeekOrigin.Begin);
                        byte[] bytes = new byte[1024];
                        int bytesCopied = 0;
                        do
                        {
                            bytesCopied = file.Read(bytes, 0, bytes.Length);
                            if (bytesCopied > 0)
                            {
                                newProject.Write(bytes, 0, bytesCopied);
                            }
                        } while (bytesCopied != 0);
                    }
                }
            }
            byte[] endOfFile = CreateBytes("<END>");
            newProject.Write(endOfFile, 0, endOfFile.Length);
            newProject.Close();

            if (tempPath != path)
            {
                // The temporary file overwrites the target and is then removed.
                File.Copy(tempPath, path, true);
                File.Delete(tempPath);
            }

            // Deletions are now reflected in the written file, so the pending list is emptied.
            m_deleted.Clear();
        }
        /// <summary>
        /// Saves over the loaded package, writing only the given files as new versions alongside
        /// unmodified on-disk entries. Throws when no package is loaded or the package is partial.
        /// </summary>
        public void SaveFiles(params VirtualStickyFile[] files)
        {
            if (m_projectFile == null)
            {
                throw new ApplicationException("No project is loaded. Therefore cannot be changed.");
            }
            else if (m_projectFile.IsPartialFile)
            {
                throw new ApplicationException("Cannot save embeded projects. Use 'SaveAs(string path)' instead.");
            }
            // Pending deletions are discarded before writing.
            m_deleted.Clear();

            SaveAs(m_projectFile.FileInfo.FullName, files);
        }
        /// <summary>
        /// With one string argument this resolves to the public SaveAs(string) rather than the
        /// params overload. So Save also writes virtual files, reloads and raises PackageSaved.
        /// </summary>
        public void Save()
        {
            if (m_projectFile == null)
            {
                throw new ApplicationException("No project is loaded. Therefore cannot be changed.");
            }
            else if (m_projectFile.IsPartialFile)
            {
                throw new ApplicationException("Cannot save embeded projects. Use 'SaveAs(string path)' instead.");
            }
            SaveAs(m_projectFile.FileInfo.FullName);
        }
        /// <summary>
        /// Writes every virtual file plus unmodified on-disk entries. It then reloads from the
        /// written file and raises PackageSaved.
        /// </summary>
        public void SaveAs(string path)
        {
            SaveAs(path, m_virtualFileManifest.VirtualStickyFiles);
            FileInfo fi = new FileInfo(path);
            if (fi.Exists)
            {
                StickyFile file = new StickyFile(fi, Path.GetFileNameWithoutExtension(path), "StickyPackage",
                    0, (int)fi.Length, Encoding.ASCII, false);
                // Load rebuilds only the on-disk manifest and m_projectFile. The virtual manifest
                // is left as it was, and Load's report is not checked here.
                Load(file);
            }
            if (PackageSaved != null)
            {
                PackageSaved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds an in-memory file and marks the package changed. With renameIfNeeded, a name
        /// already used in either manifest gets a numeric suffix from FileNameCheck.
        /// </summary>
        public ManifestAddReport Import(VirtualStickyFile file, bool renameIfNeeded)
        {
            file.SetParentPackage(this);

            if (renameIfNeeded)
            {
                if (m_virtualFileManifest.Contains(file.Name) || m_fileManifest.Contains(file.Name))
                {
                    file.SetName(FileNameCheck(file.Name));
                }
            }

            ManifestAddReport report = m_virtualFileManifest.Add(file);
            if (report ==  ManifestAddReport.OK)
            {
                bool oldHasChanged = m_hasChanged;
                m_hasChanged = true;

                IFileEventArgs args = new IFileEventArgs(file);
                if (FileImported != null)
                {
                    FileImported(this, args);
                }
                // A handler that sets Undo makes the import have no effect, restoring the previous
                // change flag. The returned report is still OK.
                if (args.Undo)
                {
                    m_hasChanged = oldHasChanged;
                    m_virtualFileManifest.Remove(file);
                }
            }
            return report;
        }

        /// <summary>
        /// Marks an on-disk entry for omission and drops a virtual entry of that name. It sets the
        /// change flag and raises FileDeleted even when the name is in neither manifest.
        /// </summary>
        public void Delete(string name)
        {
            if (m_fileManifest.Contains(name))
            {
                m_deleted.Add(name);
            }
            if (m_virtualFileManifest.Contains(name))
            {
                m_virtualFileManifest.Remove(m_virtualFileManifest[name]);
            }
            m_hasChanged = true;
            if (FileDeleted != null)
            {
                FileDeleted(this, new IFileEventArgs(null));
            }
        }

        /// <summary>
        /// Renaming to the current name does nothing and returns OK. A name already held by a
        /// virtual entry is refused.
        /// </summary>
        public ManifestAddReport Rename(IFile file, string newName)
        {
            ManifestAddReport added = ManifestAddReport.OK;
            if (file.Name != newName)
            {
                StickyFile stickyFile = file as StickyFile;
                VirtualStickyFile virtualFile = file as VirtualStickyFile;
                if (m_virtualFileManifest.Contains(newName))
                {
                    return ManifestAddReport.FilenameAlreadyExists;
                }

                // An on-disk entry is copied into a new virtual file under the new name, and the
                // old name is marked deleted. FileRenamed is not raised on this path.
                if (stickyFile != null)
                {
                    virtualFile = VirtualStickyFile.FromIFile(stickyFile);

                    virtualFile.SetName(newName);
                    m_deleted.Add(file.Name);
                    added = m_virtualFileManifest.Add(virtualFile);
                }
                else if (virtualFile != null)
                {
                    // A virtual file that shadows an on-disk entry also marks that entry deleted,
                    // so the old name does not survive the save.
                    if (m_fileManifest.Contains(file.Name))
                    {
                        m_deleted.Add(file.Name);
                    }
                    virtualFile.SetName(newName);
                    if (FileRenamed != null)
                    {
                        FileRenamed(this, new IFileEventArgs(virtualFile));
                    }
                }
                // Needed because SaveAs skips included files whose names are pending deletion.
                // After deleting "a" and then renaming "b" to "a", the new "a" would otherwise not
                // be written.
                if (m_deleted.Contains(newName))
                {
                    m_deleted.Remove(newName);
                }
            }
            return added;
        }

        /// <summary>
        /// Appends "_1", "_2" and so on until the name is free. The on-disk manifest is checked
        /// first, then the virtual one, with the counter continuing between them.
        /// </summary>
        public string FileNameCheck(string newName)
        {
            int nameDigit = 1;
            string checkName = newName;
            // Example: with "log" on disk and "log_1" virtual, the first loop yields "log_1", then
            // the second yields "log_2".
            while (m_fileManifest.Contains(checkName))
            {
                checkName = newName + "_" + nameDigit.ToString();
                nameDigit++;
            }
            while (m_virtualFileManifest.Contains(checkName))
            {
                checkName = newName + "_" + nameDigit.ToString();
                nameDigit++;
            }
            return checkName;
        }

        /// <summary>
        /// Closes every file in both manifests, but clears only the on-disk manifest. Closed
        /// virtual files keep their bytes in a backup, so they can be read again.
        /// </summary>
        public void Close()
        {
            foreach (IFile file in m_fileManifest)
            {
                file.Close();
            }
            foreach (IFile file in m_virtualFileManifest)
            {
                file.Close();
            }
            m_fileManifest.Clear();
            m_hasChanged = false;
            m_isClosed = true;
        }

        /// <summary>
        /// Returns the whole decompressed content of a gzip-compressed file as a byte array,
        /// reading from its start.
        /// </summary>
        static public byte[] Uncompress(IFile file)
        {
            MemoryStream toStream = new MemoryStream();

            file.Position = 0;
            // leaveOpen is true, so closing the GZipStream leaves the source file open.
            GZipStream gzip = new GZipStream(file, CompressionMode.Decompress, true);

            byte[] bytes = new byte[1024];

            int bytesCopied = 0;
            do
            {
                bytesCopied = gzip.Read(bytes, 0, bytes.Length);
                if (bytesCopied > 0)
                {
                    toStream.Write(bytes, 0, bytesCopied);
                }
            } while (bytesCopied != 0);
            gzip.Close();
            byte[] uncompressedBytes = toStream.ToArray();
            toStream.Close();
            return uncompressedBytes;
        }
        /// <summary>
        /// Decompresses into a caller-supplied stream, which is left open. Throws when that stream
        /// is not writable.
        /// </summary>
        static public void Uncompress(IFile file, Stream toStream)
        {
            if (!toStream.CanWrite)
            {
                throw new Exception("Cannot write to this stream.");
            }

            file.Seek(0, SeekOrigin.Begin);
            GZipStream gzip = new GZipStream(file, CompressionMode.Decompress, true);

            byte[] bytes = new byte[1024];

            int bytesCopied = 0;
            do
            {
                bytesCopied = gzip.Read(bytes, 0, bytes.Length);
                if (bytesCopied > 0)
                {
                    toStream.Write(bytes, 0, bytesCopied);
                }
            } while (bytesCopied != 0);
            gzip.Close();
        }

        /// <summary>
        /// Gzip-compresses the whole file into toStream, which stays open because leaveOpen is
        /// true.
        /// </summary>
        static public void Compress(IFile file, Stream toStream)
        {
            if (!toStream.CanWrite)
            {
                throw new Exception("Cannot write to this stream.");
            }

            GZipStream gzip = new GZipStream(toStream, CompressionMode.Compress, true);

            file.Seek(0, SeekOrigin.Begin);
            byte[] bytes = new byte[1024];

            int bytesCopied = 0;
            do
            {
                bytesCopied = file.Read(bytes, 0, bytes.Length);
                if (bytesCopied > 0)
                {
                    gzip.Write(bytes, 0, bytesCopied);
                }
            } while (bytesCopied != 0);
            // Closing the GZipStream flushes the final compressed block and trailer. Until then,
            // toStream does not hold complete gzip data.
            gzip.Close();
        }
    }
}

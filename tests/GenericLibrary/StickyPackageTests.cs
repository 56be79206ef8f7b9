/*
 * Round-trips a sticky package through a file on disk. It builds a new package from two in-memory
 * files, saves it, reloads it and compares contents byte for byte. It then renames and deletes
 * entries, saves over the same file and reloads it. Last, it truncates or overwrites the file to
 * check that the load reports corruption. xUnit creates and disposes the class once per test, so
 * each test gets its own directory.
 */
using System;
using System.IO;
using System.Text;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using Xunit;

namespace com.Lorvabex.Tests
{
    public class StickyPackageTests : IDisposable
    {
        /// <summary>
        /// The same validity string goes to both StickyFile and LoadPackage when loading.
        /// </summary>
        private const string Validity = "%DataLogProject%";
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so concurrent instances never share
        /// a directory.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "StickyPackageTests_" + Guid.NewGuid().ToString("N"));

        public StickyPackageTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Reads from offset 0 in a loop because Read may return fewer bytes than asked. The final
        /// assert checks that the stream ends exactly at Length.
        /// </summary>
        private static byte[] ReadAll(IFile file)
        {
            byte[] bytes = new byte[file.Length];
            file.Seek(0, SeekOrigin.Begin);
            int read = 0, n;
            while ((n = file.Read(bytes, read, bytes.Length - read)) > 0)
            {
                read += n;
            }
            Assert.Equal(0, file.Read(new byte[1], 0, 1));
            return bytes;
        }

        private static StickyPackage Load(string path, out ProjectLoadReport report)
        {
            // Every load in this class reads the file with Encoding.Default.
            return StickyPackage.LoadPackage(new StickyFile(path, Validity, Encoding.Default), Validity, out report);
        }

        [Fact]
        public void PackageRoundTripsThroughDisk()
        {
            string path = Path.Combine(m_dir, "project.dl");
            byte[] log = new byte[3000];
            // The fixed seed 7 yields the same 3000 bytes on each run, so a mismatch is
            // reproducible.
            new Random(7).NextBytes(log);
            byte[] other = Encoding.ASCII.GetBytes("%DataLog%\r\nTime,RPM\r\n0,900\r\n");

            StickyPackage package = StickyPackage.NewPackage(Validity);
            Assert.True(package.IsReadOnly); // it has no file yet
            Assert.Equal(ManifestAddReport.OK, package.Import(new VirtualStickyFile("Log", "CSV File", log, Encoding.ASCII, false), false));
            Assert.Equal(ManifestAddReport.OK, package.Import(new VirtualStickyFile("Other", "CSV File", other, Encoding.ASCII, false), false));
            // This second "Log" import is refused, so the package keeps two entries, which the
            // Count of 2 after loading depends on.
            Assert.Equal(ManifestAddReport.FilenameAlreadyExists,
                package.Import(new VirtualStickyFile("Log", "CSV File", other, Encoding.ASCII, false), false));
            package.SaveAs(path);

            ProjectLoadReport report;
            StickyPackage loaded = Load(path, out report);
            Assert.Equal(ProjectLoadReport.OK, report);
            Assert.True(loaded.CanSave);
            Assert.Equal(2, loaded.FileManifest.Count);
            IFile entry = loaded.FileManifest["Log"];
            // Loaded entries are StickyFile objects backed by the saved file, not the virtual
            // files imported earlier.
            Assert.IsType<StickyFile>(entry);
            Assert.Equal("CSV File", entry.Header);
            Assert.Equal(log, ReadAll(entry));
            Assert.Equal(other, ReadAll(loaded.FileManifest["Other"]));

            // Rename and delete stored entries, then save over the package they are read from.
            Assert.Equal(ManifestAddReport.OK, loaded.Rename(entry, "Renamed"));
            // Renaming onto a taken name is refused, so "Other" stays under its name until it is
            // deleted.
            Assert.Equal(ManifestAddReport.FilenameAlreadyExists, loaded.Rename(loaded.FileManifest["Other"], "Renamed"));
            loaded.Delete("Other");
            // Save writes over the file the remaining entry is still read from, and Close follows
            // so the next load can open it.
            loaded.Save();
            loaded.Close();

            StickyPackage reloaded = Load(path, out report);
            Assert.Equal(ProjectLoadReport.OK, report);
            Assert.Equal(1, reloaded.FileManifest.Count);
            // The indexer returns null for names no longer in the manifest, both the old "Log" and
            // the deleted "Other".
            Assert.Null(reloaded["Log"]);
            Assert.Null(reloaded["Other"]);
            Assert.Equal(log, ReadAll(reloaded["Renamed"]));
            reloaded.Close();

            // A package cut short is reported as corrupt.
            byte[] whole = File.ReadAllBytes(path);
            // Cutting off the last 10 bytes leaves a package whose stored lengths run past the end
            // of the file.
            Array.Resize(ref whole, whole.Length - 10);
            File.WriteAllBytes(path, whole);
            Assert.Null(Load(path, out report));
            Assert.Equal(ProjectLoadReport.FileCorrupt, report);
            // So is a text file shorter than its first length prefix.
            File.WriteAllText(path, "this is not a project file\n");
            Assert.Null(Load(path, out report));
            Assert.Equal(ProjectLoadReport.FileCorrupt, report);
        }
    }
}

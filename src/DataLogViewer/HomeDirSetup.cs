/*
 * Copies a sample data log, stored as a byte resource, into the data-logs directory when no file
 * of that name exists there, and leaves any existing copy untouched.
 */
using System;
using System.IO;

using com.Lorvabex.ECUManager.SwfUI;

using com.Lorvabex.DataLogViewer.Resources.Files;

namespace com.Lorvabex.DataLogViewer
{
    class HomeDirSetup
    {
        public static void Setup()
        {
            CreateSampleDataLog();
        }
        private static void CreateSampleDataLog()
        {
            String sampleDataLogFile = "Sample Datalog Project.dl";
            String sampleDataLog =
                String.Format("{0}{1}{2}", PathSettings.GetPath(PathType.DataLogs), Path.DirectorySeparatorChar, sampleDataLogFile);
            // An existing sample is never overwritten, so this can run on every start.
            if (!File.Exists(sampleDataLog))
            {
                FileStream stream = null;
                try
                {
                    Byte[] data = (Byte[])(NeededFiles.ResourceManager.GetObject("SampleDatalogProject"));
                    // CreateNew throws if the file appears after the check; the catch below
                    // absorbs that like any other failure.
                    stream = new FileStream(sampleDataLog, FileMode.CreateNew);
                    stream.Write(data, 0, data.Length);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Stream stays null when loading the resource or opening the file threw.
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
        }
    }
}

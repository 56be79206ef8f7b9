using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Dialogs;
using com.Lorvabex.GenericLibrary.Tools;
using Xunit;

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// The updater as MainWindow and Program use it, against the stand-in update server
    /// (stubs/UpdateServer) started on 127.0.0.1 for each test.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        private const string Name = "Data Log Viewer";
        private static readonly Version Running = new Version(1, 0, 0, 0);
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Process m_server;
        private readonly string m_uri;

        public UpdaterTests()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Directory.CreateDirectory(m_folder);
            string exe = typeof(Stubs.UpdateServer).Assembly.Location;
            m_server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", exe, port, m_folder)) { UseShellExecute = false, RedirectStandardOutput = true });
            m_server.StandardOutput.ReadLine(); // printed once it listens
            m_uri = string.Format("http://127.0.0.1:{0}/update_handler.php", port);
        }

        public void Dispose()
        {
            m_server.Kill();
            // Downloads go to <user app data>/<update folder name> (the service data's third field).
            foreach (string update in Directory.GetDirectories(m_folder))
                if (Directory.Exists(Path.Combine(Application.UserAppDataPath, Path.GetFileName(update))))
                    Directory.Delete(Path.Combine(Application.UserAppDataPath, Path.GetFileName(update)), true);
            Directory.Delete(m_folder, true);
        }

        private void AddUpdate(string version, string content)
        {
            string folder = Path.Combine(m_folder, version);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "update.txt"), string.Join("\n", Name, version, "Release", "http://127.0.0.1/notes.html", "setup.exe"));
            File.WriteAllText(Path.Combine(folder, "setup.exe"), content);
        }

        /// <summary>Posts as AutoUpdater.ManualCheck does and returns the server's reply.</summary>
        private string Ask()
        {
            ConnectionDialog dialog = new ConnectionDialog();
            string reply = null;
            dialog.ResponseRecieved += (sender, args) => reply = args.Response;
            dialog.TryAsyncConnect(m_uri, Updater.CreateParams(Name, Running, "Release"));
            Assert.Equal(DialogResult.Yes, dialog.ShowDialog());
            return reply;
        }

        private static void Download(Update update)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            update.DownloadComplete += delegate { done.Set(); };
            update.Download();
            Assert.True(done.WaitOne(10000));
        }

        [Fact]
        public void NoLaterVersionGivesNoUpdate()
        {
            AddUpdate("1.0.0.0", "the running version");
            Assert.Null(Updater.CheckFromServiceData(Name, Running, "Release", Updater.GetServiceData(Ask())));
        }

        [Fact]
        public void LaterVersionIsDownloadedAndOfferedAtStart()
        {
            AddUpdate("2.0.0.0", "new version");
            Ask(); // an earlier check in the same run leaves no connection taken
            // AutoUpdater keeps this and MainWindow stores it in ProgramSettings.UpdateServiceData.
            string serviceData = Updater.GetServiceData(Ask());
            Update update = Updater.CheckFromServiceData(Name, Running, "Release", serviceData);
            Assert.Equal(new Version(2, 0, 0, 0), update.Version);
            Download(update);
            Assert.Equal(DownloadStatus.OK, update.Status);

            // Program.Main at the next start.
            Assert.Equal(DownloadStatus.OK, Updater.CheckFromServiceData(Name, Running, "Release", serviceData).Status);
        }

        [Fact]
        public void AlteredReplyOrFileIsRejected()
        {
            AddUpdate("2.0.0.0", "new version");
            string reply = Ask();
            Assert.Null(Updater.CheckFromServiceData(Name, Running, "Release", Updater.GetServiceData(reply.Replace("\n2.0.0.0\n", "\n3.0.0.0\n"))));

            // The file changes on the server after its MD5 was sent.
            File.WriteAllText(Path.Combine(m_folder, "2.0.0.0", "setup.exe"), "old version");
            Update update = Updater.CheckFromServiceData(Name, Running, "Release", Updater.GetServiceData(reply));
            Download(update);
            Assert.Equal(DownloadStatus.Corrupt, update.Status);

            // Put back, the file is fetched again whole over the corrupt one of the same length.
            File.WriteAllText(Path.Combine(m_folder, "2.0.0.0", "setup.exe"), "new version");
            update = Updater.CheckFromServiceData(Name, Running, "Release", Updater.GetServiceData(reply));
            Download(update);
            Assert.Equal(DownloadStatus.OK, update.Status);
        }
    }
}

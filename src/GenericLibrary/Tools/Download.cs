/*
 * Downloads one remote file into a destination folder on a background thread. Data is appended to
 * the local file in chunks, so an interrupted HTTP transfer can resume with a byte range. The
 * constructor builds the local path, and skips the size probe when a file on disk already matches
 * the expected MD5; otherwise it asks the server for the content length. Get starts the worker
 * thread, which writes 16 KB chunks, raises ProgressChanged for each chunk and DownloadComplete at
 * the end, while a Windows Forms timer drops the connection state after the transfer goes idle.
 * Status, Progress and DownloadedSize are worked out from the file on disk together with
 * m_totalSize and m_connection, which the worker thread and the timer both change.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class Download
    {
        /// <summary>
        /// Reads the whole file into memory, hashes it with MD5 and formats the hash with HexTools.
        /// A missing file gives an empty string.
        /// </summary>
        public static string GetHash(string filename)
        {
            if (File.Exists(filename))
            {
                byte[] buffer = File.ReadAllBytes(filename);
                MD5 md5 = MD5.Create();
                byte[] hash = md5.ComputeHash(buffer);
                return Util.HexTools.HexString(hash);
            }
            return string.Empty;
        }

        /// <summary>
        /// Append mode puts each chunk after what is already on disk. Resume depends on this, and
        /// it is why DownloadThread recreates the file when it starts from zero.
        /// </summary>
        private static void SaveToFile(byte[] buffer, int count, string fileName)
        {
            using (System.IO.FileStream toStream = File.Open(fileName, FileMode.Append, FileAccess.Write))
                toStream.Write(buffer, 0, count);
        }

        /// <summary>
        /// Counts timer ticks since the last chunk arrived. The worker resets it on every read.
        /// </summary>
        private int m_connectionTimeOut = 0;
        private string m_md5Hash = string.Empty;
        private Thread m_downloadThread;
        private bool m_cancel = false;
        private string m_filename = string.Empty;
        /// <summary>
        /// -1 means the size is unknown, as tested by IsTotalSizeKnown.
        /// </summary>
        private long m_totalSize = -1;
        private FileType m_filetype = FileType.Normal;
        private Uri m_uri;
        private bool m_uriIsHttp;
        private ConnectionStatus m_connection = ConnectionStatus.NoConnection;
        /// <summary>
        /// A Windows Forms timer raises Tick only through the message loop of the thread that
        /// started it.
        /// </summary>
        private System.Windows.Forms.Timer m_connectionTimer = new System.Windows.Forms.Timer();

        private static bool RemoteCertValidate(object sender,
    X509Certificate cert,
    X509Chain chain,
    SslPolicyErrors error)
        {
            // Accepts the server certificate only when there are no SSL policy errors.
            return error == SslPolicyErrors.None;
        }

        public Download(Uri uri, string destinationFolder, string md5Hash, FileType filetype)
        {
            // The ServicePointManager callback is process-wide. Each new Download reassigns it,
            // and it applies to every HTTPS request in the process.
            ServicePointManager.ServerCertificateValidationCallback =
    new RemoteCertificateValidationCallback(RemoteCertValidate);

            m_connectionTimer.Interval = 1000;
            m_connectionTimer.Tick += new EventHandler(m_connectionTimer_Tick);
            m_connectionTimer.Start();
            

            m_uri = uri;
            m_md5Hash = md5Hash;
            m_filetype = filetype;
            m_filename = destinationFolder + Path.DirectorySeparatorChar + Path.GetFileName(m_uri.ToString());
            FileInfo file = new FileInfo(m_filename);

            WebRequest req = WebRequest.CreateDefault(m_uri);
            // Only HTTP requests resume with a range. For other schemes DownloadedSize reads 0
            // until connected, so the worker recreates the file.
            m_uriIsHttp = req is HttpWebRequest;
            if (file.Exists)
            {
                string hash = GetHash(m_filename);
                // If the file on disk is already complete, its length is recorded as the total so
                // Status reports OK, and the network probe is skipped.
                if (hash == m_md5Hash.ToUpper())
                {
                    m_totalSize = file.Length;
                    return;
                }
            }

            try
            {
                
                // The response is used only for its ContentLength. Any failure leaves m_totalSize
                // at -1, and the worker then repeats the probe.
                WebResponse res = req.GetResponse();
                m_totalSize = res.ContentLength;
                res.Close();
                res = null;
            }
            catch (Exception)
            {
            }
            
        }

        void m_connectionTimer_Tick(object sender, EventArgs e)
        {
            // Only the Connected state ages. After six ticks of 1000 ms with no chunk, the state
            // drops to TryingConnection, which lets Cancel abort the thread.
            if (m_connection == ConnectionStatus.Connected)
            {
                m_connectionTimeOut += 1;
                if (m_connectionTimeOut > 5)
                {
                    m_connection = ConnectionStatus.TryingConnection;
                }
            }
        }

        public Download(Uri uri, string destinationFolder, string md5Hash) : this(uri, destinationFolder, md5Hash, FileType.Normal) { }

        public FileType FileType
        {
            get { return m_filetype; }
        }

        public Uri Uri
        {
            get { return m_uri; }
        }

        public string Filename
        {
            get { return m_filename; }
        }

        public DownloadStatus Status
        {
            get
            {
                // Partial is the default. With a total of 1000 bytes, a 1000-byte file becomes OK
                // before the hash check, 0 bytes gives Empty and 400 bytes gives Partial. An
                // unknown total never reaches OK.
                DownloadStatus status = DownloadStatus.Partial;
                if (DownloadedSize == m_totalSize)
                    status = DownloadStatus.OK;
                else if (DownloadedSize == 0)
                    status = DownloadStatus.Empty;

                if (status == DownloadStatus.OK)
                {
                    // Only a file of full length is hashed, and it is read again on every Status
                    // call.
                    string hash = GetHash(m_filename).ToUpper();
                    if (hash != m_md5Hash.ToUpper())
                        status = DownloadStatus.Corrupt;
                }

                return status;
            }
        }

        public string MD5Hash
        {
            get { return m_md5Hash; }
        }

        /// <summary>Get total progress of the download.</summary>
        public int Progress
        {
            get
            {
                // For example, 250 of 1000 bytes gives 25. An unknown total reports 0.
                if (IsTotalSizeKnown)
                    return (int)(((double)DownloadedSize / (double)m_totalSize) * 100.0);
                return 0;
            }
        }

        public long DownloadedSize
        {
            get
            {
                FileInfo file = new FileInfo(m_filename);

                // The file on disk counts while a chunk has arrived. For HTTP it also counts when
                // the total is unknown or not smaller than the file length. Otherwise the size
                // reads 0, which the worker takes as its restart point.
                if (file.Exists && (m_connection == ConnectionStatus.Connected || (m_uriIsHttp && (m_totalSize == -1 || m_totalSize >= file.Length))))
                    return file.Length ;
                else 
                    return 0;
            }
        }

        public long TotalSize
        {
            get
            {
                // With an unknown total this returns the bytes on disk.
                if (IsTotalSizeKnown)
                    return m_totalSize;
                else
                    return DownloadedSize;
            }
        }

        public bool IsTotalSizeKnown
        {
            get { return !(m_totalSize == -1); }
        }

        public ConnectionStatus ConnectionStatus
        {
            get { return m_connection; }
        }

        public void Get()
        {
            // Throws only while Connected. A previous thread that is still alive is asked to stop
            // and is joined before the new one starts.
            if (m_connection == ConnectionStatus.Connected)
                throw new Exception("Download is active.");

            if (m_downloadThread != null && m_downloadThread.IsAlive)
            {
                m_cancel = true;
                m_downloadThread.Join();
            }

            // The state is set before the thread starts, so Cancel and ConnectionStatus see
            // TryingConnection at once.
            m_connection = ConnectionStatus.TryingConnection;
            m_cancel = false;
            m_downloadThread = new Thread(new ThreadStart(DownloadThread));
            m_downloadThread.Name = "UpdaterDownloader";

            OnDownloadStarted(EventArgs.Empty);
            m_downloadThread.Start();
        }

        public void Clear()
        {
            Cancel();
            // The delete runs after Cancel returns, once the worker has left the Connected and
            // TryingConnection states.
            File.Delete(m_filename);
        }

        public void Cancel()
        {
            m_cancel = true;
            // Aborts only while the state is TryingConnection, meaning no chunk has arrived yet or
            // the timer has dropped the state. A Connected worker sees m_cancel at its next loop
            // check.
            if (m_connection == ConnectionStatus.TryingConnection && m_downloadThread.IsAlive)
                m_downloadThread.Abort();

            // Spins until the worker sets NoConnection or ConnectionLost. After an abort, the
            // worker's catch block still runs and sets ConnectionLost.
            while (m_connection == ConnectionStatus.Connected || m_connection == ConnectionStatus.TryingConnection)
            { }
        }

        protected virtual void OnProgressChanged(EventArgs args) { if (ProgressChanged != null) ProgressChanged(this, args); }
        protected virtual void OnDownloadComplete(EventArgs args) { if (DownloadComplete != null) DownloadComplete(this, args); }
        protected virtual void OnDownloadStarted(EventArgs args) { if (DownloadStarted != null) DownloadStarted(this, args); }

        public event EventHandler DownloadStarted;
        public event EventHandler ProgressChanged;
        public event EventHandler DownloadComplete;

        private void DownloadThread()
        {
            Stream fromStream = null;
            WebResponse res = null;
            try
            {
                // Repeats the size probe that the constructor could not complete.
                if (!IsTotalSizeKnown)
                {
                    WebRequest detSizeReq = WebRequest.CreateDefault(m_uri);
                    WebResponse detSizeRes = detSizeReq.GetResponse();

                    m_totalSize = detSizeRes.ContentLength;
                    detSizeRes.Close();
                }

                WebRequest req = WebRequest.CreateDefault(m_uri);
                // The resume point comes from the file on disk and is 0 unless the file counts
                // under DownloadedSize's rule.
                long fromPos = DownloadedSize;

                if (m_uriIsHttp)
                {
                    HttpWebRequest httpReq = (HttpWebRequest)req;

                    if (IsTotalSizeKnown)
                        httpReq.AddRange((int)fromPos, (int)m_totalSize);
                    res = req.GetResponse();

                    // A server that ignores the range sends the whole body instead of 206 Partial
                    // Content, so the local file restarts from zero.
                    if (((HttpWebResponse)(res)).StatusCode != HttpStatusCode.PartialContent)
                        fromPos = 0;
                }
                else
                {
                    res = req.GetResponse();
                }

                string folder = Path.GetDirectoryName(m_filename);

                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                // Creates or empties the file, because SaveToFile only appends.
                if (fromPos == 0)
                {
                    FileStream fs = File.Create(m_filename);
                    fs.Close();
                }

                fromStream = res.GetResponseStream();
                int len = 16384;
                byte[] buffer = new byte[len];

                // Stops on cancel, at the end of the stream, or once the file reaches a known
                // total.
                while (!m_cancel && (!IsTotalSizeKnown || DownloadedSize < m_totalSize))
                {
                    int count = fromStream.Read(buffer, 0, len);
                    if (count == 0)
                        break;
                    // Each chunk resets the idle counter and marks the connection live, which also
                    // makes DownloadedSize report the file length.
                    m_connectionTimeOut = 0;
                    m_connection = ConnectionStatus.Connected;
                    SaveToFile(buffer, count, m_filename);
                    OnProgressChanged(EventArgs.Empty);
                }

                // When no length was known, the final file size becomes the total so Status can
                // report OK.
                if (!m_cancel && !IsTotalSizeKnown)
                    m_totalSize = DownloadedSize;

                m_connection = ConnectionStatus.NoConnection;
            }
            catch (Exception)
            {
                // Any exception, including network errors, marks the connection lost, and
                // DownloadComplete is still raised below.
                m_connection = ConnectionStatus.ConnectionLost;
            }

            if (fromStream != null)
                fromStream.Close();

            if (res != null)
                res.Close();

            // Raised on the worker thread for both success and failure, so listeners read Status
            // to tell them apart.
            OnDownloadComplete(EventArgs.Empty);
        }
    }
}

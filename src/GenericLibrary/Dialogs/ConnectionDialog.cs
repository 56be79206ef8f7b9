using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using com.Lorvabex.GenericLibrary.Resources;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text;

namespace com.Lorvabex.GenericLibrary.Dialogs
{
    public partial class ConnectionDialog : Form
    {
        private Thread m_conThread = null;
        /// <summary>
        /// This gate is set when the handle is created, when the form is closing, or by close(). A
        /// worker waits on it before setting DialogResult.
        /// </summary>
        private ManualResetEvent m_flag = new ManualResetEvent(false);
        private bool m_finishState = false;

        string m_parameters = String.Empty;
        string m_uri = String.Empty;

        /// <summary>
        /// These threads are ones whose attempt is still wanted. A thread removed from the list
        /// stops retrying, and its response is ignored.
        /// </summary>
        List<Thread> m_threads = new List<Thread>();

        public ConnectionDialog()
        {
            InitializeComponent();
            Text = Application.ProductName;
        }

        public string DisplayText
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        private bool RemoteCertValidate(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            // A server certificate is accepted only when there are no SSL policy errors. The
            // callback is set on ServicePointManager, so it applies process-wide.
            return error == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Indicates if an internet connection can be established.
        /// </summary>
        public bool ConnectionState
        {
            get
            {
                return m_finishState;
            }
        }

        private string Post(string URI, string Parameters)
        {
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertValidate);
            WebRequest req = WebRequest.Create(URI);
            //Add these, as we're doing a POST
            req.Proxy = WebRequest.GetSystemWebProxy();
            req.ContentType = "application/x-www-form-urlencoded";
            req.Method = "POST";
            //We need to count how many bytes we're sending. Post'ed Faked Forms should be name=value&
            byte[] bytes = Encoding.ASCII.GetBytes(Parameters);
            req.ContentLength = bytes.Length;
            Stream os = req.GetRequestStream();
            os.Write(bytes, 0, bytes.Length); //Push it out there
            os.Close();
            WebResponse resp = req.GetResponse();
            if (resp == null)
                return null;

            StreamReader sr = new StreamReader(resp.GetResponseStream());
            string text = sr.ReadToEnd();
            resp.Close();
            return text.Trim();
        }

        /// <summary>
        /// Attempts to connect to the required uri and post the information.
        /// Displays a dialog while the connection is in progress
        /// Attempts 3 times to connect, then displays a message and returns null if no connection is made.
        /// </summary>
        /// <param name="uri">The address to connect to</param>
        /// <param name="parameters">The information to post to the server</param>
        /// <returns>The resonse from the server or null if no connection was made.</returns>
        public string Connect(string uri, string parameters)
        {
            m_parameters = parameters;
            m_uri = uri;

            // The dialog runs modally on its own thread while this thread posts. Setting
            // DialogResult ends that modal loop, and Join waits for it. ShowDialog clears
            // DialogResult as it starts, so it is set only once the handle is created.
            Thread connectionThread = new Thread(()=>ShowDialog());
            connectionThread.Name = "ShowingConnectionDialog";
            connectionThread.Start();

            m_threads.Add(Thread.CurrentThread);
            string response = Connect();
            m_threads.Remove(Thread.CurrentThread);
            
            m_flag.WaitOne();
            DialogResult = DialogResult.Yes;
            connectionThread.Join();

            return response;
        }

        /// <summary>
        /// Attempts to connect to the required uri and post the information asynchronously.
        /// Raises the ResponseRecieved event if make its successful connection
        /// </summary>
        /// <param name="uri">The address to connect to</param>
        /// <param name="parameters">The information to post to the server</param>
        public void TryAsyncConnect(string uri, string parameters)
        {
            m_finishState = false;
            m_parameters = parameters;
            m_uri = uri;

            // A still-running attempt is dropped from m_threads so its result is discarded. It is
            // released from its wait and given up to 1 s to end.
            if (m_conThread != null && m_conThread.IsAlive)
            {
                m_threads.Remove(m_conThread);
                m_flag.Set();
                m_conThread.Join(1000);
            }
            m_conThread = new Thread(()=>ConnectionThread());
            m_conThread.Name = String.Format("InternetConnection {0}",m_threads.Count + 1);
            m_threads.Add(m_conThread);
            // After this reset, the new thread blocks at WaitOne until the handle is created, the
            // form closes, or close() is called.
            m_flag.Reset();
            m_conThread.Start();
        }

        private event PostResponseEventHandler ResponseRecievedHandlers;
        private event CancelEventHandler ConnectingHandler;

        /// <summary>
        /// Occurs when a response has been returned from the server
        /// </summary>
        public event PostResponseEventHandler ResponseRecieved
        {
            add { ResponseRecievedHandlers += value; }
            remove { ResponseRecievedHandlers -= value; }
        }

        /// <summary>
        /// Occurs when the connection attempt is about to start
        /// </summary>
        public event CancelEventHandler Connecting
        {
            add { ConnectingHandler += value; }
            remove { ConnectingHandler -= value; }
        }

        /// <summary>
        /// Raises the ResponseRecieved event.
        /// </summary>
        /// <param name="args">Event Arguments.</param>
        protected virtual void OnResponseRecieved(PostResponseEventArgs args)
        {
            if (ResponseRecievedHandlers != null) ResponseRecievedHandlers(this, args);
        }

        /// <summary>
        /// Raises the Connecting event.
        /// </summary>
        /// <param name="args">Event Arguments.</param>
        protected virtual void OnConnecting(CancelEventArgs args)
        {
            if (ConnectingHandler != null) ConnectingHandler(this, args);
        }

        private string Connect()
        {
            int retryCount = 0;
            // This makes up to 3 attempts, 1 s apart, and treats any exception as a failure. After
            // the third failure the user is asked, and Retry allows 3 more. The loop ends early
            // once the thread is unregistered.
            while (retryCount < 3 && m_threads.Contains(Thread.CurrentThread))
            {
                try
                {
                    return Post(m_uri, m_parameters);
                }
                catch (Exception)
                {
                    Thread.Sleep(1000);
                    retryCount++;
                    if (retryCount == 3)
                    {
                        //Show a message
                        DialogResult result = MessageBox.Show(Strings.ConnectionToInternetNotMade,
                            Application.ProductName,
                            MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                        if (result == DialogResult.Retry)
                            retryCount = 0;


                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Attempts to make a connection to the server and raises the
        /// ResponseRecieved event with the response, then sets the dialog result.
        /// </summary>
        private string ConnectionThread()
        {
            string connectionResult = String.Empty;

            //Raise the OnConnecting event
            CancelEventArgs args = new CancelEventArgs(false);
            // A Connecting handler may cancel, in which case no request is sent.
            OnConnecting(args);
            if (args.Cancel)
            {
                m_finishState = false;
            }
            else
            {
                connectionResult = Connect();
                // The response is delivered only if this thread is still registered. A handler can
                // reject it by setting Cancel.
                if (connectionResult != null && m_threads.Contains(Thread.CurrentThread))
                {
                    PostResponseEventArgs resultsArgs = new PostResponseEventArgs(connectionResult);
                    OnResponseRecieved(resultsArgs);
                    m_finishState = !resultsArgs.Cancel;
                }
                else
                {
                    m_finishState = false;
                }
            }

            if (m_threads.Contains(Thread.CurrentThread))
            {
                // The worker waits for the gate before touching DialogResult, then resets it so
                // the next attempt waits again.
                m_flag.WaitOne();
                if (m_finishState)
                {
                    DialogResult = DialogResult.Yes;
                }
                else
                {
                    DialogResult = DialogResult.No;
                }
                m_flag.Reset();
            }

            return connectionResult;
        }

        #region event handlers

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            m_flag.Set();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Activate();
            BringToFront();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            m_threads.Remove(m_conThread);
            m_flag.Set();
        }
        #endregion

        public void close()
        {
            m_flag.Set();
        }


    }


    /// <summary>
    /// This carries the trimmed server response. The inherited Cancel lets a handler mark it
    /// unacceptable.
    /// </summary>
    public class PostResponseEventArgs : CancelEventArgs
    {
        string m_response = String.Empty;

        public PostResponseEventArgs(string response)
        {
            m_response = response;
        }

        public string Response
        {
            get { return m_response; }
        }
    }
}

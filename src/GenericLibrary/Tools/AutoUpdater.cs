/*
 * Keeps one pending application update and drives it from check to download to tray notification.
 * Each constructor stores the initial service data and runs a silent check; when an update with
 * ConnectionStatus OK is found, SetServiceData re-queries Updater into m_update, attaches the
 * download handlers, and Download is called on it. Manual checks first run the shared
 * ConnectionDialog, whose ResponseRecieved handler fills m_response before ShowDialog returns. Two
 * parallel paths exist: an obsolete one keyed by a string (m_service, m_serviceData) and one keyed
 * by ServiceData (m_currentServiceData); Clear resets both. When a download ends, the code either
 * retries on a background thread after a lost connection or raises DownloadCompleted and shows a
 * balloon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Dialogs;
using System.IO;
using System.Threading;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class AutoUpdater
    {
        /// <summary>
        /// Stays hidden until DownloadStarted fires; clicking it re-shows the status balloon for
        /// m_update.
        /// </summary>
        NotifyIcon m_notifyIcon = new NotifyIcon();
        /// <summary>
        /// One dialog is shared by all manual checks, so its ResponseRecieved handler is attached
        /// once in the constructor.
        /// </summary>
        ConnectionDialog m_connectionDialog = new ConnectionDialog();
        /// <summary>
        /// Cleared before each manual connect, so Check only receives service data from that
        /// connect's response.
        /// </summary>
        string m_response = string.Empty;

        public event EventHandler UpdateServiceDataChanged;
        public event EventHandler DownloadCompleted;

        /// <summary>
        /// Kept in fields so the same delegate instances can be removed with -= when m_update is
        /// replaced or closed.
        /// </summary>
        EventHandler m_updateCompletedEventHandler;
        EventHandler m_updateStartedEventHandler;
        /// <summary>
        /// Replaced only inside SetServiceData and null when Updater finds no update; every handler
        /// and balloon works on this instance.
        /// </summary>
        Update m_update;

        ContextMenu m_contextMenu;
        MenuItem m_cancelMenu;

        ServiceData m_currentServiceData;

        /// <summary>
        /// Holds the retry thread started after a download ends with ConnectionLost, so a later
        /// retry can join it first.
        /// </summary>
        Thread m_connectionLostThread;

        [Obsolete("Only to be used with old service data structure.")]
        UpdateService m_service;

        #region Constructors

        /// <summary>
        /// Sets up and checks for updates.
        /// </summary>
        [Obsolete("Only to be used with old service data structure.")]
        public AutoUpdater(string name, Version currentVersion, string currentBuild, string updateDirectory, string updateService, string intialServiceData)
        {
            m_service = new UpdateService(name, currentVersion, currentBuild, updateService, updateDirectory);
            // Assigned before Check, so SetServiceData sees unchanged data: it skips DeleteUpdate
            // and the change event and only creates m_update.
            m_serviceData = intialServiceData;

            m_notifyIcon.Click += new EventHandler(m_notifyIcon_Click);

            m_connectionDialog.ResponseRecieved += new PostResponseEventHandler(m_connectionDialog_ResponseRecieved);
            m_connectionDialog.DisplayText = Resources.Strings.CheckingForUpdates;

            // The handler delegates must exist before Check, because SetServiceData attaches them
            // to m_update and Download may start at once.
            m_updateStartedEventHandler = new EventHandler(m_update_DownloadStarted);
            m_updateCompletedEventHandler = new EventHandler(update_DownloadComplete);

            // ignoreDialogs true suppresses the "no updates" message and the UpdaterDialog prompt,
            // so a found update downloads without asking.
            Check(m_serviceData, true);
            SetMenu();
        }

        /// <summary>
        /// Sets up and checks for updates.
        /// </summary>
        public AutoUpdater(ServiceData intialServiceData)
        {
            // Stored first, so Check passes the same object to SetServiceData: only the m_update
            // == null test holds, with no CleanUp and no change event.
            m_currentServiceData = intialServiceData;

            m_notifyIcon.Click += new EventHandler(m_notifyIcon_Click);

            m_connectionDialog.ResponseRecieved += new PostResponseEventHandler(m_connectionDialog_ResponseRecieved);
            m_connectionDialog.DisplayText = Resources.Strings.CheckingForUpdates;

            m_updateStartedEventHandler = new EventHandler(m_update_DownloadStarted);
            m_updateCompletedEventHandler = new EventHandler(update_DownloadComplete);

            Check(m_currentServiceData, true);
            SetMenu();
        }
        #endregion

        [Obsolete("Only to be used with old service data structure.")]
        public UpdateService Service
        {
            get
            {
                return m_service;
            }
        }

        public ServiceData CurrentUpdateService
        {
            get
            {
                return m_currentServiceData;
            }
        }

        public Icon Icon
        {
            get
            {
                return m_notifyIcon.Icon;
            }
            set
            {
                m_notifyIcon.Icon = value;
            }
        }

        /// <summary>
        /// Removes current update service and cancels update if in progress
        /// </summary>
        public void Clear()
        {
            // Acts only while an update is held; each non-empty path is reset through
            // SetServiceData, which cancels, cleans up or deletes, raises UpdateServiceDataChanged
            // and re-queries m_update.
            if (m_update != null)
            {
                if (m_currentServiceData != null)
                {
                    SetServiceData((ServiceData)null);
                }

                if (m_serviceData != string.Empty)
                {
                    SetServiceData(string.Empty);
                }

                m_notifyIcon.Visible = false;
            }
        }

        /// <summary>
        /// Cancels update if in progress
        /// </summary>
        public void Close()
        {
            // Handlers are removed before cancelling, so any DownloadStarted or DownloadComplete
            // raised afterwards no longer reaches this object.
            if (m_update != null)
            {
                m_update.DownloadComplete -= m_updateCompletedEventHandler;
                m_update.DownloadStarted -= m_updateStartedEventHandler;
                // Cancel is called again and again until the status is neither Connected nor
                // TryingConnection.
                while (m_update.ConnectionStatus == ConnectionStatus.Connected || m_update.ConnectionStatus == ConnectionStatus.TryingConnection)
                {
                    m_update.Cancel();
                }
                m_notifyIcon.Visible = false;
            }
        }

        /// <summary>
        /// Manually checks for an updates
        /// </summary>
        [Obsolete("Only to be used with old service data structure.")]
        public void ManualCheck()
        {
            m_response = string.Empty;
            string serviceData = Updater.CreateParams(m_service.Name, m_service.Version, m_service.Build);
            // The request starts before the modal dialog opens; only a Yes result lets the
            // response reach Check.
            m_connectionDialog.TryAsyncConnect(m_service.Uri, serviceData);
            if (m_connectionDialog.ShowDialog() == DialogResult.Yes)
            {
                // ignoreDialogs false here, so the user sees the "no updates" message or the
                // UpdaterDialog prompt.
                Check(m_response, false);
                // Reports m_update's state as it stands after Check, for example the progress of a
                // download that has just started.
                DisplayBalloon();
            }
        }

        /// <summary>
        /// Manually checks for an updates
        /// </summary>
        public void ManualCheckOld(UpdateService service)
        {
            m_response = string.Empty;
            string serviceData = Updater.CreateParams(service);
            m_connectionDialog.TryAsyncConnect(service.Uri, serviceData);
            if (m_connectionDialog.ShowDialog() == DialogResult.Yes)
            {
                // Differs from ManualCheck(UpdateService) only in wrapping the response with
                // ServiceData.CreateOld instead of ServiceData.Create.
                Check(ServiceData.CreateOld(service, m_response), false);
                DisplayBalloon();
            }
        }

        /// <summary>
        /// Manually checks for an updates
        /// </summary>
        public void ManualCheck(UpdateService service)
        {
            m_response = string.Empty;
            string serviceData = Updater.CreateParams(service);
            m_connectionDialog.TryAsyncConnect(service.Uri, serviceData);
            if (m_connectionDialog.ShowDialog() == DialogResult.Yes)
            {
                Check(ServiceData.Create(service, m_response), false);
                DisplayBalloon();
            }
        }

        #region Private Checking
        /// <summary>
        /// Checks for update, if there is one , set it up as the current update to run
        /// </summary>
        [Obsolete("Only to be used with old service data structure.")]
        private void Check(string serviceData, bool ignoreDialogs)
        {
            Update update = null;
            update = Updater.CheckFromServiceData(m_service.Name, m_service.Version, m_service.Build, serviceData);

            // A null update with ignoreDialogs true does nothing. A non-null update whose
            // ConnectionStatus is not OK also does nothing and leaves m_update as it was.
            if (update == null && !ignoreDialogs)
            {
                MessageBox.Show("No updates were found.", m_service.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (update != null && update.ConnectionStatus == ConnectionStatus.OK)
            {
                bool download = true;
                // The user is asked only when Status is Empty; any other Status keeps download
                // true and goes straight to downloading.
                if (update.Status == DownloadStatus.Empty && !ignoreDialogs)
                {
                    UpdaterDialog dialog = new UpdaterDialog(update);
                    download = dialog.ShowDialog() == DialogResult.OK;
                }

                if (download)
                {
                    // The local update only decides what to do; SetServiceData builds m_update,
                    // the instance with the handlers attached, and that is the one downloaded.
                    SetServiceData(serviceData);
                    m_update.Download();
                }
                else
                {
                    // Declining the prompt resets any update already held, through Clear.
                    this.Clear();
                }
            }
        }

        /// <summary>
        /// Checks for update, if there is one , set it up as the current update to run
        /// </summary>
        private void Check(ServiceData serviceData, bool ignoreDialogs)
        {
            // Same decision flow as the string overload, keyed by ServiceData; the message caption
            // comes from serviceData.UpdateService.Name.
            Update update = Updater.CheckFromServiceData(serviceData);
            if (update == null && !ignoreDialogs)
            {
                MessageBox.Show("No updates were found.", serviceData.UpdateService.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (update != null && update.ConnectionStatus == ConnectionStatus.OK)
            {
                bool download = true;
                if (update.Status == DownloadStatus.Empty && !ignoreDialogs)
                {
                    UpdaterDialog dialog = new UpdaterDialog(update);
                    download = dialog.ShowDialog() == DialogResult.OK;
                }

                if (download)
                {
                    SetServiceData(serviceData);
                    m_update.Download();
                }
                else
                {
                    this.Clear();
                }
            }
        }
        #endregion

        #region Private SetServiceData
        [Obsolete("Only to be used with old service data structure.")]
        private void SetServiceData(string serviceData)
        {

            // Runs when the data changed or no update is held. Handlers come off the old m_update
            // before it is replaced, so it can no longer call back here.
            if (m_serviceData != serviceData || m_update == null)
            {
                if (m_update != null)
                {
                    m_update.DownloadComplete -= m_updateCompletedEventHandler;
                    m_update.DownloadStarted -= m_updateStartedEventHandler;
                }

                // Only a real change cancels the connected download, deletes the old data's update
                // through Updater, stores the new data and raises the event. Equal data with a
                // null m_update only re-queries.
                if (m_serviceData != serviceData)
                {
                    while (m_update != null && m_update.ConnectionStatus == ConnectionStatus.Connected)
                    {
                        m_update.Cancel();
                    }
                    Updater.DeleteUpdate(m_serviceData);
                    m_serviceData = serviceData;

                    OnUpdateServiceDataChanged(EventArgs.Empty);
                }

                // May return null, and then no handlers are attached and later calls treat it as
                // no update.
                m_update = Updater.CheckFromServiceData(m_service.Name, m_service.Version, m_service.Build, serviceData);

                if (m_update != null)
                {
                    m_update.DownloadStarted += m_updateStartedEventHandler;
                    m_update.DownloadComplete += m_updateCompletedEventHandler;
                }
            }
        }

        private void SetServiceData(ServiceData serviceData)
        {
            // A change is a different reference or different ToString text. Passing the current
            // object again while m_update is set makes all three tests false, so nothing happens.
            if (serviceData != m_currentServiceData || m_currentServiceData.ToString() != serviceData.ToString() || m_update == null)
            {
                if (m_update != null)
                {
                    m_update.DownloadComplete -= m_updateCompletedEventHandler;
                    m_update.DownloadStarted -= m_updateStartedEventHandler;
                }

                if (serviceData != m_currentServiceData || m_currentServiceData.ToString() != serviceData.ToString())
                {
                    while (m_update != null && m_update.ConnectionStatus == ConnectionStatus.Connected)
                    {
                        m_update.Cancel();
                    }

                    // The outgoing UpdateService is cleaned up only when the new data is null or
                    // holds no patch; when it ContainsPatch, CleanUp is skipped.
                    if (serviceData == null || !serviceData.ContainsPatch)
                    {
                        if (m_currentServiceData != null && m_currentServiceData.UpdateService != null)
                        {
                            m_currentServiceData.UpdateService.CleanUp();
                        }
                    }
                    // Stored before the event is raised, so subscribers reading
                    // CurrentUpdateService see the new value.
                    m_currentServiceData = serviceData;

                    OnUpdateServiceDataChanged(EventArgs.Empty);
                }

                m_update = Updater.CheckFromServiceData(serviceData);

                if (m_update != null)
                {
                    m_update.DownloadStarted += m_updateStartedEventHandler;
                    m_update.DownloadComplete += m_updateCompletedEventHandler;
                }
            }
        }
        #endregion

        void DisplayBalloon()
        {
            if (m_update != null)
            {
                // Download Status is checked before ConnectionStatus: OK and Corrupt give 5000 ms
                // balloons, the connection states give 3000 ms ones, and any other combination
                // shows nothing.
                if (m_update.Status == DownloadStatus.OK)
                {
                    m_notifyIcon.ShowBalloonTip(5000, string.Format("{0} - {1}", Application.ProductName, Resources.Strings.DownloadCompletedSuccessfully), string.Format("{0}\n\n{1}", m_update.ReadableName, string.Format(Resources.Strings.RestartToInstall, m_update.Name)), ToolTipIcon.Info);
                }
                else if (m_update.Status == DownloadStatus.Corrupt)
                {
                    m_notifyIcon.ShowBalloonTip(5000, string.Format("{0} - {1}", Application.ProductName, Resources.Strings.DownloadWasCorrupt), string.Format("{0}\n\n{1}", m_update.ReadableName, Resources.Strings.UpdateMustBeDownloadedAgain), ToolTipIcon.Info);
                }
                else if (m_update.ConnectionStatus == ConnectionStatus.Connected)
                {
                    m_notifyIcon.ShowBalloonTip(3000, string.Format("{0} - {1}", Application.ProductName, string.Format(Resources.Strings.UpdateDownloading, m_update.Progress)), string.Format("{0}\n\n{1}", m_update.ReadableName, string.Format(Resources.Strings.DownloadHasStarted, Application.ProductName)), ToolTipIcon.Info);
                }
                else if (m_update.ConnectionStatus == ConnectionStatus.TryingConnection || m_update.ConnectionStatus == ConnectionStatus.OK || m_update.ConnectionStatus == ConnectionStatus.ConnectionLost)
                {
                    m_notifyIcon.ShowBalloonTip(3000, string.Format("{0} - {1}", Application.ProductName, string.Format(Resources.Strings.TryingToConnect, m_update.Progress)), string.Format("{0}\n\n{1}", m_update.ReadableName, string.Format(Resources.Strings.DownloadHasStarted, Application.ProductName)), ToolTipIcon.Info);
                }
            }
        }

        #region Right Click Menus
        void SetMenu()
        {
            // Built only once, so calling SetMenu again never adds a second Cancel item.
            if (m_contextMenu == null)
            {
                m_contextMenu = new ContextMenu();

                m_cancelMenu = new MenuItem(Resources.Strings.CancelUpdate);
                m_cancelMenu.Click += new EventHandler(m_cancelMenu_Click);
                
                m_contextMenu.MenuItems.Add(m_cancelMenu);
                m_notifyIcon.ContextMenu = m_contextMenu;
            }
        }
        #endregion

        #region Event Handlers
        void m_update_DownloadStarted(object sender, EventArgs e)
        {
            m_notifyIcon.Visible = true;
        }

        void update_DownloadComplete(object sender, EventArgs e)
        {
            // A sender that is not an Update is ignored.
            Update update = sender as Update;
            if (update != null)
            {
                if (update.ConnectionStatus == ConnectionStatus.ConnectionLost)
                {
                    // Join blocks the thread raising the event until the previous retry finishes,
                    // so only one retry thread runs at a time.
                    if (m_connectionLostThread != null && m_connectionLostThread.IsAlive)
                    {
                        m_connectionLostThread.Join();
                    }

                    m_connectionLostThread = new Thread(new ThreadStart(AttemptConnection));
                    m_connectionLostThread.Name = "ConnectionLostThread";
                    m_connectionLostThread.Start();
                }
                else
                {
                    // Any other final status is treated as completion and goes to
                    // OnDownloadCompleted, which also shows the balloon.
                    OnDownloadCompleted(EventArgs.Empty);
                }
            }
        }

        void AttemptConnection()
        {
            // Checks the current m_update, not the sender, waits 2000 ms, then reads m_update
            // again, because SetServiceData may have replaced it or set it to null in the
            // meantime.
            if (m_update != null && m_update.ConnectionStatus == ConnectionStatus.ConnectionLost)
            {
                Thread.Sleep(2000);
                if (m_update != null)
                {
                    m_update.Download();
                }
            }
        }

        void m_connectionDialog_ResponseRecieved(object sender, PostResponseEventArgs args)
        {
            // ManualCheck reads this value after the dialog returns Yes.
            m_response = Updater.GetServiceData(args.Response);
        }

        void m_notifyIcon_Click(object sender, EventArgs e)
        {
            DisplayBalloon();
        }

        void m_cancelMenu_Click(object sender, EventArgs e)
        {
            Clear();
            // Clear hides the icon only when an update is held; this line hides it in every case.
            m_notifyIcon.Visible = false;
        }
        #endregion

        #region Overrides
        protected virtual void OnUpdateServiceDataChanged(EventArgs args)
        {
            if (UpdateServiceDataChanged != null)
            {
                UpdateServiceDataChanged(this, args);
            }
        }

        protected virtual void OnDownloadCompleted(EventArgs args)
        {
            if(DownloadCompleted != null)
            {
                DownloadCompleted(this,args);
            }
            // Shown after the subscribers have run, so the balloon reflects any change they made
            // to the update.
            DisplayBalloon();
        }
        #endregion

        #region Update Service Data

        /// <summary>
        /// Returns the current serviceData for future checking of updates
        /// </summary>
        [Obsolete("Only to be used with old service data structure.")]
        public string UpdateServiceData
        {
            get
            {
                return m_serviceData;
            }
        }

        /// <summary>
        /// Starts as string.Empty; Clear compares against that value to decide whether the string
        /// path needs a reset.
        /// </summary>
        [Obsolete("Only to be used with old service data structure.")]
        string m_serviceData = string.Empty;
        #endregion
    }
}

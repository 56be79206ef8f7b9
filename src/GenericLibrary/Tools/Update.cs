/*
 * Groups the Downloads of one update and runs them one after another. Download starts the first
 * item, and each DownloadComplete from the current item starts the next until one fails, the user
 * cancels or the list ends. The same two handler delegates are attached to the active item and
 * removed when it completes, so only one item forwards progress at a time. Size, TotalSize,
 * Progress and Status combine all items, while ApplyPatches, Launch and CleanUpPatches act on the
 * Patch items afterwards. Methods that index the first item expect a non-empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Collections;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class Update : IEnumerable<Download>
    {
        private string m_name = string.Empty;
        private Version m_version;
        private string m_buildType;
        private List<Download> m_downloads = new List<Download>();

        public Update(string name, Version version, string buildType, params Download[] downloads)
        {
            m_name = name;
            m_version = version;
            m_buildType = buildType;
            m_downloads.AddRange(downloads);
            // The delegates are kept in fields so the same instances can later be removed with -=.
            m_downloadComplete = new EventHandler(Update_DownloadComplete);
            m_progressChanged = new EventHandler(Update_ProgressChanged);
        }

        public event EventHandler DownloadStarted;
        public event EventHandler DownloadComplete;
        public event EventHandler ProgressChanged;

        private EventHandler m_progressChanged;
        private EventHandler m_downloadComplete;

        public Uri DescriptionUri { get; set; }
        public string Description { get; set; }

        public Download this[int index]
        {
            get { return m_downloads[index]; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public Version Version
        {
            get { return m_version; }
        }

        public string BuildType
        {
            get { return m_buildType; }
        }

        public string ReadableName
        {
            get { return string.Format("{0} {1}.{2}.{3} {4}", m_name, m_version.Minor, m_version.Build.ToString("00"), m_version.Revision, m_buildType).Trim(); }
        }

        public int Count
        {
            get { return m_downloads.Count; }
        }

        public long TotalSize
        {
            get
            {
                long totalSize = 0;
                foreach (Download download in m_downloads)
                    totalSize += download.TotalSize;

                return totalSize;
            }
        }

        public long Size
        {
            get
            {
                long downloadedSize = 0;
                foreach (Download download in m_downloads)
                    downloadedSize += download.DownloadedSize;

                return downloadedSize;
            }
        }

        public int Progress
        {
            get
            {
                long totalSize = TotalSize;

                // Avoids division by zero. For example, 300 of 1200 bytes gives 25.
                if (totalSize == 0)
                    return 0;
                else
                    return (int)(((double)Size / (double)totalSize) * 100.0);
            }
        }

        public ConnectionStatus ConnectionStatus
        {
            // Reports the item being downloaded, or the last one that finished.
            get { return m_downloads[m_downloadingIndex].ConnectionStatus; }
        }

        #region Local Fields

        private int m_downloadingIndex = 0;
        private bool m_cancelled = false;

        #endregion

        public void Download()
        {
            m_cancelled = false;
            m_downloadingIndex = 0;
            // Only the first item is started here; Update_DownloadComplete chains the rest. An
            // empty list throws.
            Download currentDownload = m_downloads[m_downloadingIndex];

            currentDownload.DownloadComplete += m_downloadComplete;
            currentDownload.ProgressChanged += m_progressChanged;

            OnDownloadStarted(EventArgs.Empty);
            currentDownload.Get();
        }
		
		
        public void Cancel()
        {
            // Cancels only an active item. m_cancelled stops the chain when that item raises
            // DownloadComplete.
            if (m_downloads[m_downloadingIndex].ConnectionStatus == ConnectionStatus.Connected || m_downloads[m_downloadingIndex].ConnectionStatus == ConnectionStatus.TryingConnection)
            {
                m_cancelled = true;
                m_downloads[m_downloadingIndex].Cancel();
            }

        }

        public PatchStatus ApplyPatches()
        {
            for (int i = 0; i < m_downloads.Count; i++)
            {
                Patch patch = m_downloads[i] as Patch;
                if (patch != null)
                {
                    // Stops at the first patch that does not end Successful, leaving earlier
                    // patches applied. Launch throws if no handler is registered.
                    patch.Launch();
                    if (patch.PatchStatus != PatchStatus.Successful)
                        return PatchStatus.Failed;
                }
            }

            return PatchStatus.Successful;
        }

        public void CleanUpPatches()
        {
            for (int i = 0; i < m_downloads.Count; i++)
            {
                Patch patch = m_downloads[i] as Patch;
                if (patch != null)
                    patch.Clear();
            }
        }

        public UpdateLaunchStatus Launch()
        {
            // The first item's file is the one launched, or its output file if that item is a
            // patch.
            string filename = m_downloads[0].Filename;

            for (int i = 0; i < m_downloads.Count; i++)
            {
                Patch patch = m_downloads[i] as Patch;
                if (patch != null)
                {
                    // Only Primed patches run. A target that already matches counts as Successful,
                    // while a missing target reports TargetFileNotFound and gives PatchFailed.
                    if (patch.PatchStatus == PatchStatus.Primed)
                        patch.Launch();

                    if (patch.PatchStatus != PatchStatus.Successful)
                        return UpdateLaunchStatus.PatchFailed;

                    if(i ==0)
                        filename = patch.OutputFileName;
                }
            }

            if (File.Exists(filename))
            {
                // Process.Start with a file name opens it through the shell.
                Process.Start(filename);
                return UpdateLaunchStatus.Successful;
            }

            return UpdateLaunchStatus.LaunchFileMissing;
        }

        public DownloadStatus Status
        {
            get
            {
                // Corrupt anywhere wins. Any Partial, or a mix of OK and Empty, gives Partial. For
                // example, OK and Empty give Partial, while Empty and Empty stay Empty. Every call
                // hashes the complete files again.
                DownloadStatus status = m_downloads[0].Status;
                if (status != DownloadStatus.Corrupt)
                {
                    for (int i = 1; i < m_downloads.Count; i++)
                    {
                        Download dl = m_downloads[i];
                        if (dl.Status == DownloadStatus.Corrupt)
                        {
                            status = DownloadStatus.Corrupt;
                            break;
                        }

                        if (dl.Status == DownloadStatus.Partial)
                            status = DownloadStatus.Partial;
                        if (status == DownloadStatus.Empty && dl.Status == DownloadStatus.OK)
                            status = DownloadStatus.Partial;
                        if (status == DownloadStatus.OK && dl.Status == DownloadStatus.Empty)
                            status = DownloadStatus.Partial;
                    }
                }

                return status;
            }
        }
        #region Local Event Handling

        void Update_ProgressChanged(object sender, EventArgs e)//can only occur in download
        {
            OnProgressChanged(e);
        }

        void Update_DownloadComplete(object sender, EventArgs e)
        {
            Download d = sender as Download;

            if (d != null)
            {
                d.DownloadComplete -= m_downloadComplete;
                d.ProgressChanged -= m_progressChanged;

                // The chain ends when an item did not finish OK, on cancel, or after the last
                // item, and the update's DownloadComplete is raised once at that point. This runs
                // on the finished item's worker thread.
                if (d.Status != DownloadStatus.OK || m_cancelled || m_downloadingIndex >= m_downloads.Count - 1)
                {
                    OnDownloadComplete(e);
                    return;
                }

                Download next = m_downloads[++m_downloadingIndex];

                next.DownloadComplete += m_downloadComplete;
                next.ProgressChanged += m_progressChanged;

                // An item that is already Connected is not restarted, because Get throws while
                // Connected.
                if(next.ConnectionStatus != Tools.ConnectionStatus.Connected)
                    next.Get();
            }
        }

        #endregion
        #region On Event Methods

        protected virtual void OnProgressChanged(EventArgs args) { if (ProgressChanged != null) ProgressChanged(this, args); }
        protected virtual void OnDownloadComplete(EventArgs args) { if (DownloadComplete != null) DownloadComplete(this, args); }
        protected virtual void OnDownloadStarted(EventArgs args) { if (DownloadStarted != null) DownloadStarted(this, args); }

        #endregion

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

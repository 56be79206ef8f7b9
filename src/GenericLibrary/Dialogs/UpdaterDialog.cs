/*
 * Fills the update prompt from an Update: captions from the localized strings, the update's name,
 * its size in kilobytes, its description and an optional link, with the Update button focused
 * first.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Resources;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.GenericLibrary.Dialogs
{
    /// <summary>
    /// Asks whether a found update is to be downloaded. OK (the Update button) starts the
    /// download; any other result makes AutoUpdater clear the update.
    /// </summary>
    public partial class UpdaterDialog : Form
    {
        private Update m_update;

        public UpdaterDialog(Update update)
        {
            InitializeComponent();
            m_update = update;

            Text = Strings.UpdateAvaliable;
            m_updateButton.Text = Strings.Update;
            m_disableButton.Text = Strings.DisableAutoUpdater;
            m_downloadLabel.Text = Strings.ClickIconIoViewDownload;
            ActiveControl = m_updateButton;

            m_nameLabel.Text = update.ReadableName;
            // Bytes round up to whole kilobytes: a TotalSize of 1025 gives (1025 + 1023) / 1024 =
            // 2 KB, and 0 gives 0.
            m_sizeLabel.Text = string.Format("Download size: {0:N0} KB", (update.TotalSize + 1023) / 1024);
            // A null description becomes empty, and CRLF or bare LF line ends become the platform
            // newline so the multiline box breaks lines evenly.
            m_descriptionBox.Text = (update.Description ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            m_descriptionLink.Visible = update.DescriptionUri != null;
            if (update.DescriptionUri != null)
            {
                m_descriptionLink.Text = update.DescriptionUri.ToString();
            }
        }

        private void m_descriptionLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(m_update.DescriptionUri.ToString());
            }
            catch (Exception ex)
            {
                // A failed launch of the link is passed to ExceptionTracker and does not leave the
                // click handler.
                ExceptionTracker.Add(ex, false);
            }
        }
    }
}

/*
 * Fills three combo boxes with the same channel list, taken either from a log (its data channels,
 * then its math channels) or from a sub-log (one channel per display item), and preselects
 * defaults. On OK it builds a ScatterPage from the chosen X, Y and Z. SetViewObject must run
 * before the dialog is shown, and CreateScatterPage reads whichever of the log or sub-log it
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Lets the user pick the X, Y and Z channels of a scatter graph of a whole log or of one
    /// sub-log. After OK, ScatterGraphTab holds the new page, or null when no page was built.
    /// </summary>
    internal partial class ScatterDesignDialog : Form
    {
        private Log m_log;
        private SubLog m_subLog;
        private ScatterPage m_scatterPage;

        public ScatterDesignDialog()
        {
            InitializeComponent();
            Text = Strings.CreateScatter;
        }

        public ScatterPage ScatterGraphTab
        {
            get { return m_scatterPage; }
        }

        public void SetViewObject(Log log)
        {
            m_log = log;
            m_subLog = null;
            m_viewLabel.Text = log.Name;

            // Data channels go in before math channels, and every box gets the same order, so one
            // index means the same channel in all three.
            FillAxes(log.Data);
            FillAxes(log.GetMathChannelList());
            SelectDefaults();
        }

        public void SetViewObject(SubLog subLog)
        {
            m_log = null;
            m_subLog = subLog;
            m_viewLabel.Text = subLog.DisplayName;

            foreach (DisplayData data in subLog)
            {
                // Each display item has a single channel, wrapped in a one-element array so
                // FillAxes can take it.
                FillAxes(new ChannelInformation[] { data.ChannelInformation });
            }
            SelectDefaults();
        }

        /// <summary>
        /// Builds the scatter page from the chosen channels. Each of X, Y and Z must be chosen;
        /// otherwise no page is built and false is returned.
        /// </summary>
        public bool CreateScatterPage()
        {
            ChannelInformation xInfo = m_xComboBox.SelectedItem as ChannelInformation;
            ChannelInformation yInfo = m_yComboBox.SelectedItem as ChannelInformation;
            ChannelInformation zInfo = m_zComboBox.SelectedItem as ChannelInformation;
            // Cleared first, so a refused attempt leaves ScatterGraphTab null and not an earlier
            // page.
            m_scatterPage = null;

            if (xInfo == null || yInfo == null || zInfo == null || (m_log == null && m_subLog == null))
            {
                return false;
            }

            m_scatterPage = new ScatterPage();
            // Each SetViewObject overload nulls the other field, so at most one of them is set.
            if (m_subLog != null)
            {
                m_scatterPage.Set(m_subLog, xInfo, yInfo, zInfo);
            }
            else
            {
                m_scatterPage.Set(m_log, xInfo, yInfo, zInfo);
            }
            return true;
        }

        private void FillAxes(IEnumerable<ChannelInformation> channels)
        {
            foreach (ChannelInformation info in channels)
            {
                m_xComboBox.Items.Add(info);
                m_yComboBox.Items.Add(info);
                m_zComboBox.Items.Add(info);
            }
        }

        private void SelectDefaults()
        {
            // With 1 channel all three boxes pick index 0; with 2 they pick 0, 1, 1; with 3 or
            // more they pick 0, 1, 2. Empty boxes keep no selection, and CreateScatterPage then
            // returns false.
            int count = m_xComboBox.Items.Count;
            if (count > 0)
            {
                m_xComboBox.SelectedIndex = 0;
                m_yComboBox.SelectedIndex = Math.Min(1, count - 1);
                m_zComboBox.SelectedIndex = Math.Min(2, count - 1);
            }
        }

        private void m_comboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Shows the channel's Name in the list; items that aren't ChannelInformation keep
            // their default text.
            ChannelInformation info = e.ListItem as ChannelInformation;
            if (info != null)
            {
                e.Value = info.Name;
            }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            // When false, the dialog stays open and shows no message.
            if (CreateScatterPage())
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}

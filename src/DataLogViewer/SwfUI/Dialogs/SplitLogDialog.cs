using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Edits the times, in ms from the start of the log, where a log is split into sub-logs. The
    /// list shows the pieces the times give; removing a piece's start joins it to the one before.
    /// </summary>
    public partial class SplitLogDialog : Form
    {
        private Log m_log;
        private List<double> m_splitTimes = new List<double>();

        public SplitLogDialog()
        {
            InitializeComponent();
            Text = Strings.SplitTool;
            m_splitTimesLabel.Text = Strings.SplitTimes + ":";
            m_sectionColumn.Text = Strings.Section;
            m_startColumn.Text = Strings.Start;
            m_lengthColumn.Text = Strings.Length;
            m_timeLabel.Text = Strings.Time + ":";
            m_addButton.Text = Strings.Split;
            m_removeButton.Text = Strings.Remove;
            m_clearButton.Text = Strings.ClearSplits;
        }

        /// <summary>
        /// The log to split. Its current splits are the start times of its sub-logs after the
        /// first.
        /// </summary>
        public Log Log
        {
            get { return m_log; }
            set
            {
                m_log = value;
                m_splitTimes.Clear();
                for (int i = 1; i < m_log.Count; i++)
                {
                    if (!m_splitTimes.Contains(m_log[i].StartTime))
                    {
                        m_splitTimes.Add(m_log[i].StartTime);
                    }
                }
                m_splitTimes.Sort();
                m_timeUpDown.Maximum = (decimal)(m_log.Data.TimeSpan / 1000.0);
                UpdateList();
            }
        }

        /// <summary>
        /// The split times in ms, in ascending order; empty when the log is whole.
        /// </summary>
        public double[] SplitTimes
        {
            get { return m_splitTimes.ToArray(); }
        }

        /// <summary>
        /// Adds a split time in ms. A time outside the log, at either of its ends, or already in the
        /// list is refused and false is returned.
        /// </summary>
        public bool AddSplitTime(double time)
        {
            if (m_log == null || time <= 0 || time >= m_log.Data.TimeSpan || m_splitTimes.Contains(time))
            {
                return false;
            }
            m_splitTimes.Add(time);
            m_splitTimes.Sort();
            UpdateList();
            return true;
        }

        public bool RemoveSplitTime(double time)
        {
            bool removed = m_splitTimes.Remove(time);
            UpdateList();
            return removed;
        }

        private void UpdateList()
        {
            if (m_log == null)
            {
                return;
            }
            double end = m_log.Data.TimeSpan;
            m_sectionList.BeginUpdate();
            m_sectionList.Items.Clear();
            for (int i = 0; i <= m_splitTimes.Count; i++)
            {
                double start = (i == 0) ? 0 : m_splitTimes[i - 1];
                double stop = (i < m_splitTimes.Count) ? m_splitTimes[i] : end;
                ListViewItem item = new ListViewItem(new string[] {
                    (i + 1).ToString(),
                    TimeSpanParser.GetTimeFormatString(start, end),
                    TimeSpanParser.GetTimeFormatString(stop - start, end) });
                item.Tag = start;
                m_sectionList.Items.Add(item);
            }
            m_sectionList.EndUpdate();
            m_removeButton.Enabled = false;
            m_clearButton.Enabled = m_splitTimes.Count > 0;
        }

        private void m_addButton_Click(object sender, EventArgs e)
        {
            if (!AddSplitTime((double)m_timeUpDown.Value * 1000.0))
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        private void m_removeButton_Click(object sender, EventArgs e)
        {
            if (m_sectionList.SelectedItems.Count > 0)
            {
                RemoveSplitTime((double)m_sectionList.SelectedItems[0].Tag);
            }
        }

        private void m_clearButton_Click(object sender, EventArgs e)
        {
            m_splitTimes.Clear();
            UpdateList();
        }

        private void m_sectionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The first piece starts at the start of the log, which is no split time.
            m_removeButton.Enabled = m_sectionList.SelectedIndices.Count > 0 && m_sectionList.SelectedIndices[0] > 0;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Lists every channel and math channel of the open logs with its scale group. Channels that
    /// share a group share one value scale on a trace; OK writes the edited groups back.
    /// </summary>
    public partial class ChannelGroupsDialog : Form
    {
        public ChannelGroupsDialog(LogCollection logs)
        {
            InitializeComponent();
            Text = Strings.ScaleGroups;
            m_logColumn.HeaderText = Strings.Log;
            m_groupColumn.HeaderText = Strings.ScaleGroups;

            foreach (string name in logs.OrderList)
            {
                Log log = logs[name];
                AddRows(log, log.Data);
                AddRows(log, log.GetMathChannelList());
            }
        }

        /// <summary>
        /// Sets each listed channel's scale group to the one in its row. An empty group returns
        /// the channel to its default, the group of its unit type.
        /// </summary>
        public void ApplyGroups()
        {
            m_groupGrid.EndEdit();
            foreach (DataGridViewRow row in m_groupGrid.Rows)
            {
                ChannelInformation info = row.Tag as ChannelInformation;
                if (info != null)
                {
                    string group = Convert.ToString(row.Cells[m_groupColumn.Index].Value).Trim();
                    if (info.ScaleGroup != group)
                    {
                        info.ScaleGroup = group;
                    }
                }
            }
        }

        private void AddRows(Log log, IEnumerable<ChannelInformation> channels)
        {
            foreach (ChannelInformation info in channels)
            {
                int index = m_groupGrid.Rows.Add(log.Name, info.Name, info.ScaleGroup);
                m_groupGrid.Rows[index].Tag = info;
            }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            ApplyGroups();
            DialogResult = DialogResult.OK;
        }
    }
}

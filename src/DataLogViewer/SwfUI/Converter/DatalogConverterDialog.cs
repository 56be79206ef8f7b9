// Legacy datalog layout. The program names the older format only by its first line,
// "Lorvabex Data Log"; this dialog takes its plainest CSV reading:
//   Lorvabex Data Log
//   Time,<channel 1>,<channel 2>,...        a line of column names, time first
//   HH:mm:ss.fff,<value 1>,<value 2>,...    rows in the current %DataLog% row format
// The layout carries no date, so the converted log starts on the file's last-write date at the
// time of its first row. Rows are copied as they are.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core.Converter;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.ECUManager.Core.UnitConversion;

namespace com.Lorvabex.DataLogViewer.SwfUI.Converter
{
    /// <summary>
    /// Converts a legacy datalog to the %DataLog% text. The user sets each channel's name, unit
    /// type and display maximum and minimum in the grid.
    /// </summary>
    public partial class DatalogConverterDialog : Form
    {
        private List<ConvertedChannelSettings> m_channelSettings = new List<ConvertedChannelSettings>();
        private List<string> m_rows = new List<string>();
        private DateTime m_startDate;
        private UnitType[] m_unitTypes = (UnitType[])Enum.GetValues(typeof(UnitType));
        private string[] m_unitTypeTexts;

        public DatalogConverterDialog()
        {
            InitializeComponent();
            m_unitTypeColumn.HeaderText = Strings.Units;
            m_unitTypeTexts = new string[m_unitTypes.Length];
            for (int i = 0; i < m_unitTypes.Length; i++)
            {
                m_unitTypeTexts[i] = UnitManager.GlobalUnitManager.GetChannelTypeText(m_unitTypes[i]);
            }
            m_unitTypeColumn.Items.AddRange(m_unitTypeTexts);
        }

        /// <summary>
        /// Reads a legacy datalog: one channel for each column after the time.
        /// </summary>
        public void LoadCSV(string path)
        {
            m_channelSettings.Clear();
            m_rows.Clear();
            m_channelGrid.Rows.Clear();
            m_fileLabel.Text = Path.GetFileName(path);

            string[] columns = null;
            string[] lines = File.ReadAllLines(path);
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line == string.Empty)
                {
                    continue;
                }
                if (columns == null)
                {
                    columns = line.Split(',');
                }
                else
                {
                    m_rows.Add(line);
                }
            }

            if (columns != null)
            {
                for (int i = 1; i < columns.Length; i++)
                {
                    ConvertedChannelSettings channel = new ConvertedChannelSettings(columns[i].Trim());
                    m_channelSettings.Add(channel);
                    m_channelGrid.Rows.Add(channel.ChannelName, m_unitTypeTexts[Array.IndexOf(m_unitTypes, channel.UnitType)], channel.Maximum, channel.Minimum);
                }
            }

            m_startDate = File.GetLastWriteTime(path).Date;
            DateTime firstRow;
            if (m_rows.Count > 0 && DateTime.TryParseExact(m_rows[0].Split(',')[0].Trim(), "HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out firstRow))
            {
                m_startDate = m_startDate.Add(firstRow.TimeOfDay);
            }
        }

        /// <summary>
        /// The log as %DataLog% text in ASCII, with the channel settings of the grid.
        /// </summary>
        public byte[] ConvertedLog
        {
            get
            {
                ReadGrid();
                StringBuilder text = new StringBuilder();
                text.AppendLine("%DataLog%");
                text.AppendLine("DownloadDateTime : " + m_startDate.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture));
                foreach (ConvertedChannelSettings channel in m_channelSettings)
                {
                    text.AppendLine("Channel : " + channel.ChannelName);
                    text.AppendLine("Type : " + channel.UnitType.ToString());
                    text.AppendLine(string.Format(CultureInfo.InvariantCulture, "DisplayMaxMin : {0},{1}", channel.Maximum, channel.Minimum));
                }
                text.AppendLine("Log : " + m_startDate.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture));
                foreach (string row in m_rows)
                {
                    text.AppendLine(row);
                }
                return Encoding.ASCII.GetBytes(text.ToString());
            }
        }

        /// <summary>
        /// Returns the message that refuses the channel settings, or null when they can be used.
        /// </summary>
        public string ValidateValues()
        {
            ReadGrid();
            foreach (ConvertedChannelSettings channel in m_channelSettings)
            {
                if (channel.ChannelName == string.Empty)
                {
                    return Messages.ChannelNameCannotBeEmpty;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the grid into the channel settings; a maximum or minimum that is not a whole number
        /// keeps its last value.
        /// </summary>
        private void ReadGrid()
        {
            for (int i = 0; i < m_channelSettings.Count; i++)
            {
                DataGridViewRow row = m_channelGrid.Rows[i];
                ConvertedChannelSettings channel = m_channelSettings[i];
                int value;

                channel.ChannelName = Convert.ToString(row.Cells[m_nameColumn.Index].Value).Trim();
                int unitTypeIndex = Array.IndexOf(m_unitTypeTexts, Convert.ToString(row.Cells[m_unitTypeColumn.Index].Value));
                if (unitTypeIndex >= 0)
                {
                    channel.UnitType = m_unitTypes[unitTypeIndex];
                }
                if (int.TryParse(Convert.ToString(row.Cells[m_maximumColumn.Index].Value), out value))
                {
                    channel.Maximum = value;
                }
                if (int.TryParse(Convert.ToString(row.Cells[m_minimumColumn.Index].Value), out value))
                {
                    channel.Minimum = value;
                }
            }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            m_channelGrid.EndEdit();
            string message = ValidateValues();
            if (message == null)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.ECUManager.Core.UnitConversion;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Adds or edits a math channel. The equation is written in the syntax the math channel parses:
    /// "{n}" is the n-th variable channel, with numbers, + - * /, brackets and sin( cos( tan( abs(.
    /// Inserting a channel of the log adds it to the variables and puts its "{n}" at the cursor.
    /// </summary>
    public partial class EditMathChannelDialog : Form
    {
        private static readonly Regex variablePattern = new Regex(@"\{\s*(\d+)\s*\}");

        private MathChannelInformation m_editedChannel;
        private List<ChannelInformation> m_channels = new List<ChannelInformation>();
        private List<ChannelInformation> m_variables = new List<ChannelInformation>();
        private UnitType[] m_unitTypes = (UnitType[])Enum.GetValues(typeof(UnitType));

        public EditMathChannelDialog()
        {
            InitializeComponent();
            this.Text = Strings.AddMathChannel;
            m_unitTypeLabel.Text = Strings.Units;
            foreach (UnitType unitType in m_unitTypes)
            {
                m_unitTypeComboBox.Items.Add(UnitManager.GlobalUnitManager.GetChannelTypeText(unitType));
            }
            m_unitTypeComboBox.SelectedIndex = 0;
            // The items follow the TimeOperation values 0, 1 and 2.
            m_timeOperationComboBox.Items.Add(Strings.None);
            m_timeOperationComboBox.Items.Add(Strings.Differentiate);
            m_timeOperationComboBox.Items.Add(Strings.Integrate);
            m_timeOperationComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Sets the equation, its variables and the log whose channels can be inserted. A locked
        /// equation is shown but cannot be changed.
        /// </summary>
        public void SetValues(string equation, ChannelInformation[] variables, bool locked, Log log)
        {
            m_variables = new List<ChannelInformation>();
            if (variables != null)
            {
                m_variables.AddRange(variables);
            }
            m_equationTextBox.Text = equation;
            m_equationTextBox.SelectionStart = m_equationTextBox.TextLength;
            m_equationTextBox.ReadOnly = locked;
            m_insertButton.Enabled = !locked;
            m_unitTypeComboBox.Enabled = !locked;

            // The channel being edited is not offered as its own variable.
            m_channels.Clear();
            m_channelListBox.Items.Clear();
            List<ChannelInformation> channels = new List<ChannelInformation>(log.Data);
            channels.AddRange(log.GetMathChannelList());
            foreach (ChannelInformation channel in channels)
            {
                if (channel != m_editedChannel)
                {
                    m_channels.Add(channel);
                    m_channelListBox.Items.Add(channel.Name);
                }
            }
            UpdateVariableList();
        }

        /// <summary>
        /// Sets the values of an existing math channel.
        /// </summary>
        public void SetValues(MathChannelInformation info, Log log)
        {
            m_editedChannel = info;
            this.Text = info.Name;
            m_descriptionTextBox.Text = info.Description;
            SetValues(info.EquationString, info.Variables, info.Locked, log);
        }

        public Color Color
        {
            get { return m_colorButton.BackColor; }
            set { m_colorButton.BackColor = value; }
        }

        public string ChannelName
        {
            get { return m_nameTextBox.Text.Trim(); }
            set { m_nameTextBox.Text = value; }
        }

        public bool LockName
        {
            set { m_nameTextBox.ReadOnly = value; }
        }

        public TimeOperation TimeOperation
        {
            get { return (TimeOperation)m_timeOperationComboBox.SelectedIndex; }
            set { m_timeOperationComboBox.SelectedIndex = (int)value; }
        }

        public UnitType UnitType
        {
            get { return m_unitTypes[m_unitTypeComboBox.SelectedIndex]; }
            set { m_unitTypeComboBox.SelectedIndex = Array.IndexOf(m_unitTypes, value); }
        }

        public string Description
        {
            get { return m_descriptionTextBox.Text; }
        }

        public string Equation
        {
            get { return m_equationTextBox.Text.Trim(); }
        }

        /// <summary>
        /// The variables in "{n}" order.
        /// </summary>
        public ChannelInformation[] VariableData
        {
            get { return m_variables.ToArray(); }
        }

        /// <summary>
        /// Returns the message that refuses the values, or null when they can be used.
        /// </summary>
        public string ValidateValues()
        {
            if (ChannelName == string.Empty)
            {
                return Messages.ChannelNameCannotBeEmpty;
            }

            bool usesChannel = false;
            foreach (Match match in variablePattern.Matches(Equation))
            {
                int index;
                if (int.TryParse(match.Groups[1].Value, out index) && index < m_variables.Count)
                {
                    usesChannel = true;
                }
            }
            if (!usesChannel)
            {
                return Messages.MustContainDataChannel;
            }

            // Every variable is watched by the channel, so each one counts, used or not.
            if (DependsOnThis(m_variables, new List<ChannelInformation>()))
            {
                return Messages.CircularDependency;
            }
            if (!MathDisplayData.CanParse(Equation, m_variables.Count))
            {
                return Messages.EquationNotValid;
            }
            return null;
        }

        /// <summary>
        /// True when a variable, or a variable of a math channel among them, is this channel or
        /// carries its name.
        /// </summary>
        private bool DependsOnThis(IEnumerable<ChannelInformation> variables, List<ChannelInformation> visited)
        {
            foreach (ChannelInformation variable in variables)
            {
                if (variable == m_editedChannel || variable.Name == ChannelName)
                {
                    return true;
                }
                MathChannelInformation math = variable as MathChannelInformation;
                if (math != null && math.Variables != null && !visited.Contains(math))
                {
                    visited.Add(math);
                    if (DependsOnThis(math.Variables, visited))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void UpdateVariableList()
        {
            m_variableListBox.Items.Clear();
            for (int i = 0; i < m_variables.Count; i++)
            {
                m_variableListBox.Items.Add(string.Format("{{{0}}} = {1}", i, m_variables[i].Name));
            }
        }

        private void InsertSelectedChannel()
        {
            if (m_channelListBox.SelectedIndex < 0 || m_equationTextBox.ReadOnly)
            {
                return;
            }
            ChannelInformation channel = m_channels[m_channelListBox.SelectedIndex];
            int index = m_variables.IndexOf(channel);
            if (index < 0)
            {
                m_variables.Add(channel);
                index = m_variables.Count - 1;
                UpdateVariableList();
            }
            m_equationTextBox.SelectedText = "{" + index.ToString() + "}";
            m_equationTextBox.Focus();
        }

        private void m_insertButton_Click(object sender, EventArgs e)
        {
            InsertSelectedChannel();
        }

        private void m_channelListBox_DoubleClick(object sender, EventArgs e)
        {
            InsertSelectedChannel();
        }

        private void m_colorButton_Click(object sender, EventArgs e)
        {
            m_colorDialog.Color = m_colorButton.BackColor;
            if (m_colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                m_colorButton.BackColor = m_colorDialog.Color;
            }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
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

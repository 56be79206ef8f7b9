/*
 * Setting DisplayData fills the controls from the channel and remembers the scale group as shown.
 * OK runs ValidateValues and, only when it returns null, ApplyValues writes the controls back
 * before the dialog closes; otherwise a warning is shown and the dialog stays open. DisplayData
 * must be set before the dialog is shown, because validation and applying both read it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.ECUManager.Core.UnitConversion;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Edits a channel's colour and filter level, and its name, unit type and scale group where the
    /// channel's name is editable. OK writes the values straight into the DisplayData.
    /// </summary>
    public partial class DisplayDataPropertiesDialog : Form
    {
        private DisplayData m_displayData;
        /// <summary>
        /// The constructor adds combo items in this array's order, so a combo index maps straight
        /// to a UnitType here.
        /// </summary>
        private UnitType[] m_unitTypes = (UnitType[])Enum.GetValues(typeof(UnitType));
        /// <summary>
        /// Scale group as loaded, so ApplyValues can tell whether the user changed it.
        /// </summary>
        private string m_scaleGroup;

        public DisplayDataPropertiesDialog()
        {
            InitializeComponent();
            this.Text = Strings.Properties;
            m_unitTypeLabel.Text = Strings.Units;
            m_scaleGroupLabel.Text = Strings.ScaleGroups;
            m_filterLabel.Text = Strings.FilterLevel;
            foreach (UnitType unitType in m_unitTypes)
            {
                m_unitTypeComboBox.Items.Add(UnitManager.GlobalUnitManager.GetChannelTypeText(unitType));
            }
        }

        public DisplayData DisplayData
        {
            get { return m_displayData; }
            set
            {
                m_displayData = value;
                ChannelInformation info = m_displayData.ChannelInformation;
                bool editable = info.IsNameEditable;

                m_nameTextBox.Text = info.Name;
                m_unitTypeComboBox.SelectedIndex = Array.IndexOf(m_unitTypes, info.UnitType);
                m_scaleGroup = info.ScaleGroup;
                m_scaleGroupTextBox.Text = m_scaleGroup;
                m_nameTextBox.ReadOnly = !editable;
                m_unitTypeComboBox.Enabled = editable;
                m_scaleGroupTextBox.ReadOnly = !editable;

                m_colorButton.BackColor = m_displayData.Color;
                // NumericUpDown.Value throws outside Minimum..Maximum (1..1000 here), so the
                // stored level is clamped first: 0 shows as 1, 5000 as 1000.
                m_filterUpDown.Value = Math.Max(m_filterUpDown.Minimum, Math.Min(m_filterUpDown.Maximum, m_displayData.FilterLevel));
            }
        }

        /// <summary>
        /// Returns the message that refuses the values, or null when they can be applied.
        /// </summary>
        public string ValidateValues()
        {
            // A name of only spaces trims to empty and is refused; read-only names are never
            // checked.
            if (m_displayData.ChannelInformation.IsNameEditable && m_nameTextBox.Text.Trim() == string.Empty)
            {
                return Messages.ChannelNameCannotBeEmpty;
            }
            return null;
        }

        /// <summary>
        /// The unit type goes first, so a scale group left as shown keeps following the unit type.
        /// </summary>
        private void ApplyValues()
        {
            ChannelInformation info = m_displayData.ChannelInformation;
            if (info.IsNameEditable)
            {
                info.UnitType = m_unitTypes[m_unitTypeComboBox.SelectedIndex];
                info.Name = m_nameTextBox.Text.Trim();
                // Compared after trimming, so " Boost " against a loaded "Boost" counts as
                // unchanged and the scale group is not written.
                if (m_scaleGroupTextBox.Text.Trim() != m_scaleGroup)
                {
                    info.ScaleGroup = m_scaleGroupTextBox.Text.Trim();
                }
            }
            m_displayData.Color = m_colorButton.BackColor;
            m_displayData.FilterLevel = (int)m_filterUpDown.Value;
        }

        private void m_colorButton_Click(object sender, EventArgs e)
        {
            // The button's BackColor is the only place the chosen colour is kept until OK applies
            // it.
            m_colorDialog.Color = m_colorButton.BackColor;
            if (m_colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                m_colorButton.BackColor = m_colorDialog.Color;
            }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            string message = ValidateValues();
            // Leaving DialogResult unset on failure keeps the modal dialog open for correction.
            if (message == null)
            {
                ApplyValues();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}

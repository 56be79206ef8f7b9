using System;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.ECUManager.Core.UnitConversion;

namespace com.Lorvabex.DataLogViewer
{
    /// <summary>
    /// The program's options: the unit each kind of channel is shown in. OK applies the choice,
    /// which the open channels follow at once and the unit settings keep for the next start;
    /// Cancel drops the edits, as the panel rebuilds its rows each time it is shown.
    /// </summary>
    public partial class OptionsDialog : Form
    {
        public OptionsDialog()
        {
            InitializeComponent();
            m_unitsTabPage.Text = Strings.Units;
        }

        public UnitManager UnitConverters
        {
            set { m_unitsSetupPanel.UnitConverters = value; }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            m_unitsSetupPanel.Apply();
        }
    }
}

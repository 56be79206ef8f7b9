using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.ECUManager.SwfUI.Controls;

namespace com.Lorvabex.DataLogViewer
{
    partial class OptionsDialog
    {
        private System.ComponentModel.IContainer components = null;
        private TabControl m_tabControl;
        private TabPage m_unitsTabPage;
        private UnitsSetupPanel m_unitsSetupPanel;
        private Button m_okButton;
        private Button m_cancelButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_tabControl = new TabControl();
            this.m_unitsTabPage = new TabPage();
            this.m_unitsSetupPanel = new UnitsSetupPanel();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            this.m_tabControl.SuspendLayout();
            this.m_unitsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabControl
            // 
            this.m_tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_tabControl.Controls.Add(this.m_unitsTabPage);
            this.m_tabControl.Location = new Point(12, 12);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new Size(360, 308);
            this.m_tabControl.TabIndex = 0;
            // 
            // m_unitsTabPage
            // 
            this.m_unitsTabPage.Controls.Add(this.m_unitsSetupPanel);
            this.m_unitsTabPage.Name = "m_unitsTabPage";
            this.m_unitsTabPage.Padding = new Padding(3);
            this.m_unitsTabPage.UseVisualStyleBackColor = true;
            // 
            // m_unitsSetupPanel
            // 
            this.m_unitsSetupPanel.Dock = DockStyle.Fill;
            this.m_unitsSetupPanel.Name = "m_unitsSetupPanel";
            this.m_unitsSetupPanel.TabIndex = 0;
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.DialogResult = DialogResult.OK;
            this.m_okButton.Location = new Point(216, 330);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Location = new Point(297, 330);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new Size(75, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // OptionsDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new Size(384, 365);
            this.Controls.Add(this.m_tabControl);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 240);
            this.Name = "OptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.m_unitsTabPage.ResumeLayout(false);
            this.m_tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

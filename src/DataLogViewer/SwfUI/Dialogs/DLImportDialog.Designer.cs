using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class DLImportDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_fileLabel;
        private CheckedListBox m_fileListBox;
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
            this.m_fileLabel = new Label();
            this.m_fileListBox = new CheckedListBox();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            this.SuspendLayout();
            // 
            // m_fileLabel
            // 
            this.m_fileLabel.AutoSize = true;
            this.m_fileLabel.Location = new System.Drawing.Point(12, 9);
            this.m_fileLabel.Name = "m_fileLabel";
            this.m_fileLabel.Size = new System.Drawing.Size(160, 13);
            this.m_fileLabel.Text = "Select the logs to import:";
            // 
            // m_fileListBox
            // 
            this.m_fileListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_fileListBox.CheckOnClick = true;
            this.m_fileListBox.IntegralHeight = false;
            this.m_fileListBox.Location = new System.Drawing.Point(12, 28);
            this.m_fileListBox.Name = "m_fileListBox";
            this.m_fileListBox.Size = new System.Drawing.Size(296, 180);
            this.m_fileListBox.TabIndex = 0;
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.Location = new System.Drawing.Point(152, 218);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(233, 218);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // DLImportDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(320, 253);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_fileListBox);
            this.Controls.Add(this.m_fileLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(240, 200);
            this.Name = "DLImportDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import Logs";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

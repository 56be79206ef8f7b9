using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer
{
    partial class AboutBox
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_productNameLabel;
        private Label m_versionLabel;
        private Button m_okButton;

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
            this.m_productNameLabel = new Label();
            this.m_versionLabel = new Label();
            this.m_okButton = new Button();
            this.SuspendLayout();
            // 
            // m_productNameLabel
            // 
            this.m_productNameLabel.AutoSize = true;
            this.m_productNameLabel.Font = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Bold);
            this.m_productNameLabel.Location = new Point(12, 15);
            this.m_productNameLabel.Name = "m_productNameLabel";
            // 
            // m_versionLabel
            // 
            this.m_versionLabel.AutoSize = true;
            this.m_versionLabel.Location = new Point(14, 45);
            this.m_versionLabel.Name = "m_versionLabel";
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.DialogResult = DialogResult.OK;
            this.m_okButton.Location = new Point(197, 76);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new Size(75, 23);
            this.m_okButton.TabIndex = 0;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // AboutBox
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_okButton;
            this.ClientSize = new Size(284, 111);
            this.Controls.Add(this.m_productNameLabel);
            this.Controls.Add(this.m_versionLabel);
            this.Controls.Add(this.m_okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class SubLogFilterDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_filterLabel;
        private NumericUpDown m_secondsUpDown;
        private Label m_secondsLabel;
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
            this.m_filterLabel = new Label();
            this.m_secondsUpDown = new NumericUpDown();
            this.m_secondsLabel = new Label();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_secondsUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_filterLabel
            // 
            this.m_filterLabel.AutoSize = true;
            this.m_filterLabel.Location = new Point(12, 15);
            this.m_filterLabel.Name = "m_filterLabel";
            this.m_filterLabel.Text = "Hide sublogs shorter than:";
            // 
            // m_secondsUpDown
            // 
            this.m_secondsUpDown.DecimalPlaces = 1;
            this.m_secondsUpDown.Location = new Point(160, 12);
            this.m_secondsUpDown.Maximum = new decimal(86400);
            this.m_secondsUpDown.Name = "m_secondsUpDown";
            this.m_secondsUpDown.Size = new Size(80, 20);
            this.m_secondsUpDown.TabIndex = 0;
            // 
            // m_secondsLabel
            // 
            this.m_secondsLabel.AutoSize = true;
            this.m_secondsLabel.Location = new Point(246, 15);
            this.m_secondsLabel.Name = "m_secondsLabel";
            this.m_secondsLabel.Text = "sec";
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.DialogResult = DialogResult.OK;
            this.m_okButton.Location = new Point(126, 46);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Location = new Point(207, 46);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new Size(75, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // SubLogFilterDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new Size(294, 81);
            this.Controls.Add(this.m_filterLabel);
            this.Controls.Add(this.m_secondsUpDown);
            this.Controls.Add(this.m_secondsLabel);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubLogFilterDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.m_secondsUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

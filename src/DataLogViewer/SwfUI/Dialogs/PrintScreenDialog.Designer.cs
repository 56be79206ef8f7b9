using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class PrintScreenDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Drawing.Printing.PrintDocument m_printDocument;
        private PrintDialog m_printDialog;
        private PrintPreviewControl m_printPreviewControl;
        private Panel m_buttonPanel;
        private Button m_printButton;
        private Button m_closeButton;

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
            this.m_printDocument = new System.Drawing.Printing.PrintDocument();
            this.m_printDialog = new PrintDialog();
            this.m_printPreviewControl = new PrintPreviewControl();
            this.m_buttonPanel = new Panel();
            this.m_printButton = new Button();
            this.m_closeButton = new Button();
            this.m_buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_printDocument
            // 
            this.m_printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.m_printDocument_PrintPage);
            // 
            // m_printDialog
            // 
            this.m_printDialog.Document = this.m_printDocument;
            this.m_printDialog.UseEXDialog = true;
            // 
            // m_printPreviewControl
            // 
            this.m_printPreviewControl.Dock = DockStyle.Fill;
            this.m_printPreviewControl.Document = this.m_printDocument;
            this.m_printPreviewControl.Name = "m_printPreviewControl";
            this.m_printPreviewControl.TabIndex = 0;
            this.m_printPreviewControl.Zoom = 0.5;
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Controls.Add(this.m_printButton);
            this.m_buttonPanel.Controls.Add(this.m_closeButton);
            this.m_buttonPanel.Dock = DockStyle.Bottom;
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new Size(640, 41);
            // 
            // m_printButton
            // 
            this.m_printButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_printButton.Location = new Point(472, 9);
            this.m_printButton.Name = "m_printButton";
            this.m_printButton.Size = new Size(75, 23);
            this.m_printButton.TabIndex = 1;
            this.m_printButton.Text = "Print...";
            this.m_printButton.UseVisualStyleBackColor = true;
            this.m_printButton.Click += new System.EventHandler(this.m_printButton_Click);
            // 
            // m_closeButton
            // 
            this.m_closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_closeButton.DialogResult = DialogResult.Cancel;
            this.m_closeButton.Location = new Point(553, 9);
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.Size = new Size(75, 23);
            this.m_closeButton.TabIndex = 2;
            this.m_closeButton.Text = "Close";
            this.m_closeButton.UseVisualStyleBackColor = true;
            // 
            // PrintScreenDialog
            // 
            this.AcceptButton = this.m_printButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_closeButton;
            this.ClientSize = new Size(640, 660);
            this.Controls.Add(this.m_printPreviewControl);
            this.Controls.Add(this.m_buttonPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(320, 280);
            this.Name = "PrintScreenDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Print";
            this.m_buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

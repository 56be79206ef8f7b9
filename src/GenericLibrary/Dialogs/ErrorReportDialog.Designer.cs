namespace com.Lorvabex.GenericLibrary.Dialogs
{
    partial class ErrorReportDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_iconBox = new System.Windows.Forms.PictureBox();
            this.m_messageLabel = new System.Windows.Forms.Label();
            this.m_tellLabel = new System.Windows.Forms.Label();
            this.m_commentsBox = new System.Windows.Forms.TextBox();
            this.m_detailsButton = new System.Windows.Forms.Button();
            this.m_restartButton = new System.Windows.Forms.Button();
            this.m_closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_iconBox
            // 
            this.m_iconBox.Location = new System.Drawing.Point(12, 12);
            this.m_iconBox.Name = "m_iconBox";
            this.m_iconBox.Size = new System.Drawing.Size(32, 32);
            this.m_iconBox.TabIndex = 0;
            this.m_iconBox.TabStop = false;
            // 
            // m_messageLabel
            // 
            this.m_messageLabel.Location = new System.Drawing.Point(56, 12);
            this.m_messageLabel.Name = "m_messageLabel";
            this.m_messageLabel.Size = new System.Drawing.Size(372, 60);
            this.m_messageLabel.TabIndex = 1;
            // 
            // m_tellLabel
            // 
            this.m_tellLabel.Location = new System.Drawing.Point(12, 80);
            this.m_tellLabel.Name = "m_tellLabel";
            this.m_tellLabel.Size = new System.Drawing.Size(416, 30);
            this.m_tellLabel.TabIndex = 2;
            // 
            // m_commentsBox
            // 
            this.m_commentsBox.AcceptsReturn = true;
            this.m_commentsBox.Location = new System.Drawing.Point(12, 114);
            this.m_commentsBox.Multiline = true;
            this.m_commentsBox.Name = "m_commentsBox";
            this.m_commentsBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_commentsBox.Size = new System.Drawing.Size(416, 110);
            this.m_commentsBox.TabIndex = 3;
            // 
            // m_detailsButton
            // 
            this.m_detailsButton.Location = new System.Drawing.Point(12, 236);
            this.m_detailsButton.Name = "m_detailsButton";
            this.m_detailsButton.Size = new System.Drawing.Size(75, 25);
            this.m_detailsButton.TabIndex = 4;
            this.m_detailsButton.Text = "&Details...";
            this.m_detailsButton.UseVisualStyleBackColor = true;
            this.m_detailsButton.Click += new System.EventHandler(this.m_detailsButton_Click);
            // 
            // m_restartButton
            // 
            this.m_restartButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_restartButton.Location = new System.Drawing.Point(272, 236);
            this.m_restartButton.Name = "m_restartButton";
            this.m_restartButton.Size = new System.Drawing.Size(75, 25);
            this.m_restartButton.TabIndex = 5;
            this.m_restartButton.Text = "&Restart";
            this.m_restartButton.UseVisualStyleBackColor = true;
            this.m_restartButton.Click += new System.EventHandler(this.m_restartButton_Click);
            // 
            // m_closeButton
            // 
            this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_closeButton.Location = new System.Drawing.Point(353, 236);
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.Size = new System.Drawing.Size(75, 25);
            this.m_closeButton.TabIndex = 6;
            this.m_closeButton.Text = "&Close";
            this.m_closeButton.UseVisualStyleBackColor = true;
            // 
            // ErrorReportDialog
            // 
            this.AcceptButton = this.m_restartButton;
            this.CancelButton = this.m_closeButton;
            this.ClientSize = new System.Drawing.Size(440, 273);
            this.Controls.Add(this.m_closeButton);
            this.Controls.Add(this.m_restartButton);
            this.Controls.Add(this.m_detailsButton);
            this.Controls.Add(this.m_commentsBox);
            this.Controls.Add(this.m_tellLabel);
            this.Controls.Add(this.m_messageLabel);
            this.Controls.Add(this.m_iconBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorReportDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.m_iconBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox m_iconBox;
        private System.Windows.Forms.Label m_messageLabel;
        private System.Windows.Forms.Label m_tellLabel;
        private System.Windows.Forms.TextBox m_commentsBox;
        private System.Windows.Forms.Button m_detailsButton;
        private System.Windows.Forms.Button m_restartButton;
        private System.Windows.Forms.Button m_closeButton;
    }
}

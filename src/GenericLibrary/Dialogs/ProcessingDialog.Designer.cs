namespace com.Lorvabex.GenericLibrary.Dialogs
{
    partial class ProcessingDialog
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
            this.m_label = new System.Windows.Forms.Label();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // m_label
            // 
            this.m_label.Location = new System.Drawing.Point(12, 12);
            this.m_label.Name = "m_label";
            this.m_label.Size = new System.Drawing.Size(310, 30);
            this.m_label.TabIndex = 1;
            // 
            // m_progressBar
            // 
            this.m_progressBar.Location = new System.Drawing.Point(12, 48);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(310, 23);
            this.m_progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.m_progressBar.TabIndex = 0;
            // 
            // ProcessingDialog
            // 
            this.ClientSize = new System.Drawing.Size(334, 84);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProcessingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Processing";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_label;
        private System.Windows.Forms.ProgressBar m_progressBar;
    }
}

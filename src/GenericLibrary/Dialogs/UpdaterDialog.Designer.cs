namespace com.Lorvabex.GenericLibrary.Dialogs
{
    partial class UpdaterDialog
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
            this.m_nameLabel = new System.Windows.Forms.Label();
            this.m_sizeLabel = new System.Windows.Forms.Label();
            this.m_descriptionBox = new System.Windows.Forms.TextBox();
            this.m_descriptionLink = new System.Windows.Forms.LinkLabel();
            this.m_downloadLabel = new System.Windows.Forms.Label();
            this.m_updateButton = new System.Windows.Forms.Button();
            this.m_disableButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_nameLabel
            // 
            this.m_nameLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.MessageBoxFont, System.Drawing.FontStyle.Bold);
            this.m_nameLabel.Location = new System.Drawing.Point(12, 12);
            this.m_nameLabel.Name = "m_nameLabel";
            this.m_nameLabel.Size = new System.Drawing.Size(396, 18);
            this.m_nameLabel.TabIndex = 0;
            // 
            // m_sizeLabel
            // 
            this.m_sizeLabel.Location = new System.Drawing.Point(12, 34);
            this.m_sizeLabel.Name = "m_sizeLabel";
            this.m_sizeLabel.Size = new System.Drawing.Size(396, 16);
            this.m_sizeLabel.TabIndex = 1;
            // 
            // m_descriptionBox
            // 
            this.m_descriptionBox.Location = new System.Drawing.Point(12, 56);
            this.m_descriptionBox.Multiline = true;
            this.m_descriptionBox.Name = "m_descriptionBox";
            this.m_descriptionBox.ReadOnly = true;
            this.m_descriptionBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_descriptionBox.Size = new System.Drawing.Size(396, 130);
            this.m_descriptionBox.TabIndex = 2;
            // 
            // m_descriptionLink
            // 
            this.m_descriptionLink.Location = new System.Drawing.Point(12, 192);
            this.m_descriptionLink.Name = "m_descriptionLink";
            this.m_descriptionLink.Size = new System.Drawing.Size(396, 16);
            this.m_descriptionLink.TabIndex = 3;
            this.m_descriptionLink.TabStop = true;
            this.m_descriptionLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_descriptionLink_LinkClicked);
            // 
            // m_downloadLabel
            // 
            this.m_downloadLabel.Location = new System.Drawing.Point(12, 214);
            this.m_downloadLabel.Name = "m_downloadLabel";
            this.m_downloadLabel.Size = new System.Drawing.Size(396, 16);
            this.m_downloadLabel.TabIndex = 4;
            // 
            // m_updateButton
            // 
            this.m_updateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_updateButton.Location = new System.Drawing.Point(182, 240);
            this.m_updateButton.Name = "m_updateButton";
            this.m_updateButton.Size = new System.Drawing.Size(90, 25);
            this.m_updateButton.TabIndex = 5;
            this.m_updateButton.UseVisualStyleBackColor = true;
            // 
            // m_disableButton
            // 
            this.m_disableButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_disableButton.Location = new System.Drawing.Point(278, 240);
            this.m_disableButton.Name = "m_disableButton";
            this.m_disableButton.Size = new System.Drawing.Size(130, 25);
            this.m_disableButton.TabIndex = 6;
            this.m_disableButton.UseVisualStyleBackColor = true;
            // 
            // UpdaterDialog
            // 
            this.AcceptButton = this.m_updateButton;
            this.CancelButton = this.m_disableButton;
            this.ClientSize = new System.Drawing.Size(420, 277);
            this.Controls.Add(this.m_disableButton);
            this.Controls.Add(this.m_updateButton);
            this.Controls.Add(this.m_downloadLabel);
            this.Controls.Add(this.m_descriptionLink);
            this.Controls.Add(this.m_descriptionBox);
            this.Controls.Add(this.m_sizeLabel);
            this.Controls.Add(this.m_nameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdaterDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_nameLabel;
        private System.Windows.Forms.Label m_sizeLabel;
        private System.Windows.Forms.TextBox m_descriptionBox;
        private System.Windows.Forms.LinkLabel m_descriptionLink;
        private System.Windows.Forms.Label m_downloadLabel;
        private System.Windows.Forms.Button m_updateButton;
        private System.Windows.Forms.Button m_disableButton;
    }
}

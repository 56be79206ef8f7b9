using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Converter
{
    partial class DatalogConverterDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_fileLabel;
        private DataGridView m_channelGrid;
        private DataGridViewTextBoxColumn m_nameColumn;
        private DataGridViewComboBoxColumn m_unitTypeColumn;
        private DataGridViewTextBoxColumn m_maximumColumn;
        private DataGridViewTextBoxColumn m_minimumColumn;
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
            this.m_channelGrid = new DataGridView();
            this.m_nameColumn = new DataGridViewTextBoxColumn();
            this.m_unitTypeColumn = new DataGridViewComboBoxColumn();
            this.m_maximumColumn = new DataGridViewTextBoxColumn();
            this.m_minimumColumn = new DataGridViewTextBoxColumn();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_channelGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_fileLabel
            // 
            this.m_fileLabel.AutoSize = true;
            this.m_fileLabel.Location = new System.Drawing.Point(12, 9);
            this.m_fileLabel.Name = "m_fileLabel";
            this.m_fileLabel.Size = new System.Drawing.Size(0, 13);
            // 
            // m_channelGrid
            // 
            this.m_channelGrid.AllowUserToAddRows = false;
            this.m_channelGrid.AllowUserToDeleteRows = false;
            this.m_channelGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_channelGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.m_nameColumn,
                this.m_unitTypeColumn,
                this.m_maximumColumn,
                this.m_minimumColumn});
            this.m_channelGrid.Location = new System.Drawing.Point(12, 28);
            this.m_channelGrid.Name = "m_channelGrid";
            this.m_channelGrid.RowHeadersVisible = false;
            this.m_channelGrid.Size = new System.Drawing.Size(476, 230);
            this.m_channelGrid.TabIndex = 0;
            // 
            // m_nameColumn
            // 
            this.m_nameColumn.HeaderText = "Name";
            this.m_nameColumn.Name = "m_nameColumn";
            this.m_nameColumn.Width = 160;
            // 
            // m_unitTypeColumn
            // 
            this.m_unitTypeColumn.HeaderText = "Units";
            this.m_unitTypeColumn.Name = "m_unitTypeColumn";
            this.m_unitTypeColumn.Width = 150;
            // 
            // m_maximumColumn
            // 
            this.m_maximumColumn.HeaderText = "Maximum";
            this.m_maximumColumn.Name = "m_maximumColumn";
            this.m_maximumColumn.Width = 80;
            // 
            // m_minimumColumn
            // 
            this.m_minimumColumn.HeaderText = "Minimum";
            this.m_minimumColumn.Name = "m_minimumColumn";
            this.m_minimumColumn.Width = 80;
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.Location = new System.Drawing.Point(332, 268);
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
            this.m_cancelButton.Location = new System.Drawing.Point(413, 268);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // DatalogConverterDialog
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(500, 303);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_channelGrid);
            this.Controls.Add(this.m_fileLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(360, 200);
            this.Name = "DatalogConverterDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Convert Data Log";
            ((System.ComponentModel.ISupportInitialize)(this.m_channelGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

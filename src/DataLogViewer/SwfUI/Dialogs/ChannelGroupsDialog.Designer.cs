using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class ChannelGroupsDialog
    {
        private System.ComponentModel.IContainer components = null;
        private DataGridView m_groupGrid;
        private DataGridViewTextBoxColumn m_logColumn;
        private DataGridViewTextBoxColumn m_channelColumn;
        private DataGridViewTextBoxColumn m_groupColumn;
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
            this.m_groupGrid = new DataGridView();
            this.m_logColumn = new DataGridViewTextBoxColumn();
            this.m_channelColumn = new DataGridViewTextBoxColumn();
            this.m_groupColumn = new DataGridViewTextBoxColumn();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_groupGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_groupGrid
            // 
            this.m_groupGrid.AllowUserToAddRows = false;
            this.m_groupGrid.AllowUserToDeleteRows = false;
            this.m_groupGrid.AllowUserToResizeRows = false;
            this.m_groupGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_groupGrid.BackgroundColor = SystemColors.Window;
            this.m_groupGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_groupGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.m_logColumn,
                this.m_channelColumn,
                this.m_groupColumn});
            this.m_groupGrid.Location = new Point(12, 12);
            this.m_groupGrid.Name = "m_groupGrid";
            this.m_groupGrid.RowHeadersVisible = false;
            this.m_groupGrid.Size = new Size(420, 260);
            this.m_groupGrid.TabIndex = 0;
            // 
            // m_logColumn
            // 
            this.m_logColumn.Name = "m_logColumn";
            this.m_logColumn.ReadOnly = true;
            this.m_logColumn.Width = 130;
            // 
            // m_channelColumn
            // 
            this.m_channelColumn.HeaderText = "Channel";
            this.m_channelColumn.Name = "m_channelColumn";
            this.m_channelColumn.ReadOnly = true;
            this.m_channelColumn.Width = 140;
            // 
            // m_groupColumn
            // 
            this.m_groupColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_groupColumn.Name = "m_groupColumn";
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.Location = new Point(276, 284);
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
            this.m_cancelButton.Location = new Point(357, 284);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new Size(75, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // ChannelGroupsDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new Size(444, 319);
            this.Controls.Add(this.m_groupGrid);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.MinimizeBox = false;
            this.Name = "ChannelGroupsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.m_groupGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

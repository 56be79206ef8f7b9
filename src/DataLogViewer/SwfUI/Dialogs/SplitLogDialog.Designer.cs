using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class SplitLogDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_splitTimesLabel;
        private ListView m_sectionList;
        private ColumnHeader m_sectionColumn;
        private ColumnHeader m_startColumn;
        private ColumnHeader m_lengthColumn;
        private Label m_timeLabel;
        private NumericUpDown m_timeUpDown;
        private Label m_secondsLabel;
        private Button m_addButton;
        private Button m_removeButton;
        private Button m_clearButton;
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
            this.m_splitTimesLabel = new Label();
            this.m_sectionList = new ListView();
            this.m_sectionColumn = new ColumnHeader();
            this.m_startColumn = new ColumnHeader();
            this.m_lengthColumn = new ColumnHeader();
            this.m_timeLabel = new Label();
            this.m_timeUpDown = new NumericUpDown();
            this.m_secondsLabel = new Label();
            this.m_addButton = new Button();
            this.m_removeButton = new Button();
            this.m_clearButton = new Button();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_splitTimesLabel
            // 
            this.m_splitTimesLabel.AutoSize = true;
            this.m_splitTimesLabel.Location = new Point(12, 9);
            this.m_splitTimesLabel.Name = "m_splitTimesLabel";
            // 
            // m_sectionList
            // 
            this.m_sectionList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_sectionList.Columns.AddRange(new ColumnHeader[] {
                this.m_sectionColumn,
                this.m_startColumn,
                this.m_lengthColumn});
            this.m_sectionList.FullRowSelect = true;
            this.m_sectionList.HideSelection = false;
            this.m_sectionList.Location = new Point(12, 27);
            this.m_sectionList.MultiSelect = false;
            this.m_sectionList.Name = "m_sectionList";
            this.m_sectionList.Size = new Size(330, 160);
            this.m_sectionList.TabIndex = 0;
            this.m_sectionList.UseCompatibleStateImageBehavior = false;
            this.m_sectionList.View = View.Details;
            this.m_sectionList.SelectedIndexChanged += new System.EventHandler(this.m_sectionList_SelectedIndexChanged);
            // 
            // m_sectionColumn
            // 
            this.m_sectionColumn.Width = 60;
            // 
            // m_startColumn
            // 
            this.m_startColumn.Width = 130;
            // 
            // m_lengthColumn
            // 
            this.m_lengthColumn.Width = 130;
            // 
            // m_timeLabel
            // 
            this.m_timeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_timeLabel.AutoSize = true;
            this.m_timeLabel.Location = new Point(12, 200);
            this.m_timeLabel.Name = "m_timeLabel";
            // 
            // m_timeUpDown
            // 
            this.m_timeUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_timeUpDown.DecimalPlaces = 3;
            this.m_timeUpDown.Increment = new decimal(1);
            this.m_timeUpDown.Location = new Point(60, 197);
            this.m_timeUpDown.Name = "m_timeUpDown";
            this.m_timeUpDown.Size = new Size(90, 20);
            this.m_timeUpDown.TabIndex = 1;
            // 
            // m_secondsLabel
            // 
            this.m_secondsLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_secondsLabel.AutoSize = true;
            this.m_secondsLabel.Location = new Point(154, 200);
            this.m_secondsLabel.Name = "m_secondsLabel";
            this.m_secondsLabel.Text = "sec";
            // 
            // m_addButton
            // 
            this.m_addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_addButton.Location = new Point(267, 195);
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.Size = new Size(75, 23);
            this.m_addButton.TabIndex = 2;
            this.m_addButton.UseVisualStyleBackColor = true;
            this.m_addButton.Click += new System.EventHandler(this.m_addButton_Click);
            // 
            // m_removeButton
            // 
            this.m_removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_removeButton.Location = new Point(12, 230);
            this.m_removeButton.Name = "m_removeButton";
            this.m_removeButton.Size = new Size(75, 23);
            this.m_removeButton.TabIndex = 3;
            this.m_removeButton.UseVisualStyleBackColor = true;
            this.m_removeButton.Click += new System.EventHandler(this.m_removeButton_Click);
            // 
            // m_clearButton
            // 
            this.m_clearButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_clearButton.Location = new Point(93, 230);
            this.m_clearButton.Name = "m_clearButton";
            this.m_clearButton.Size = new Size(85, 23);
            this.m_clearButton.TabIndex = 4;
            this.m_clearButton.UseVisualStyleBackColor = true;
            this.m_clearButton.Click += new System.EventHandler(this.m_clearButton_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.DialogResult = DialogResult.OK;
            this.m_okButton.Location = new Point(186, 270);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new Size(75, 23);
            this.m_okButton.TabIndex = 5;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Location = new Point(267, 270);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new Size(75, 23);
            this.m_cancelButton.TabIndex = 6;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // SplitLogDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new Size(354, 305);
            this.Controls.Add(this.m_splitTimesLabel);
            this.Controls.Add(this.m_sectionList);
            this.Controls.Add(this.m_timeLabel);
            this.Controls.Add(this.m_timeUpDown);
            this.Controls.Add(this.m_secondsLabel);
            this.Controls.Add(this.m_addButton);
            this.Controls.Add(this.m_removeButton);
            this.Controls.Add(this.m_clearButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplitLogDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.m_timeUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class DisplayDataPropertiesDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_nameLabel;
        private TextBox m_nameTextBox;
        private Label m_unitTypeLabel;
        private ComboBox m_unitTypeComboBox;
        private Label m_scaleGroupLabel;
        private TextBox m_scaleGroupTextBox;
        private Label m_colorLabel;
        private Button m_colorButton;
        private Label m_filterLabel;
        private NumericUpDown m_filterUpDown;
        private Button m_okButton;
        private Button m_cancelButton;
        private ColorDialog m_colorDialog;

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
            this.m_nameLabel = new Label();
            this.m_nameTextBox = new TextBox();
            this.m_unitTypeLabel = new Label();
            this.m_unitTypeComboBox = new ComboBox();
            this.m_scaleGroupLabel = new Label();
            this.m_scaleGroupTextBox = new TextBox();
            this.m_colorLabel = new Label();
            this.m_colorButton = new Button();
            this.m_filterLabel = new Label();
            this.m_filterUpDown = new NumericUpDown();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            this.m_colorDialog = new ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.m_filterUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_nameLabel
            // 
            this.m_nameLabel.AutoSize = true;
            this.m_nameLabel.Location = new System.Drawing.Point(12, 15);
            this.m_nameLabel.Name = "m_nameLabel";
            this.m_nameLabel.Text = "Name";
            // 
            // m_nameTextBox
            // 
            this.m_nameTextBox.Location = new System.Drawing.Point(100, 12);
            this.m_nameTextBox.Name = "m_nameTextBox";
            this.m_nameTextBox.Size = new System.Drawing.Size(180, 20);
            this.m_nameTextBox.TabIndex = 0;
            // 
            // m_unitTypeLabel
            // 
            this.m_unitTypeLabel.AutoSize = true;
            this.m_unitTypeLabel.Location = new System.Drawing.Point(12, 42);
            this.m_unitTypeLabel.Name = "m_unitTypeLabel";
            this.m_unitTypeLabel.Text = "Units";
            // 
            // m_unitTypeComboBox
            // 
            this.m_unitTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_unitTypeComboBox.Location = new System.Drawing.Point(100, 39);
            this.m_unitTypeComboBox.Name = "m_unitTypeComboBox";
            this.m_unitTypeComboBox.Size = new System.Drawing.Size(180, 21);
            this.m_unitTypeComboBox.TabIndex = 1;
            // 
            // m_scaleGroupLabel
            // 
            this.m_scaleGroupLabel.AutoSize = true;
            this.m_scaleGroupLabel.Location = new System.Drawing.Point(12, 69);
            this.m_scaleGroupLabel.Name = "m_scaleGroupLabel";
            this.m_scaleGroupLabel.Text = "Scale Groups";
            // 
            // m_scaleGroupTextBox
            // 
            this.m_scaleGroupTextBox.Location = new System.Drawing.Point(100, 66);
            this.m_scaleGroupTextBox.Name = "m_scaleGroupTextBox";
            this.m_scaleGroupTextBox.Size = new System.Drawing.Size(180, 20);
            this.m_scaleGroupTextBox.TabIndex = 2;
            // 
            // m_colorLabel
            // 
            this.m_colorLabel.AutoSize = true;
            this.m_colorLabel.Location = new System.Drawing.Point(12, 97);
            this.m_colorLabel.Name = "m_colorLabel";
            this.m_colorLabel.Text = "Colour";
            // 
            // m_colorButton
            // 
            this.m_colorButton.FlatStyle = FlatStyle.Flat;
            this.m_colorButton.Location = new System.Drawing.Point(100, 92);
            this.m_colorButton.Name = "m_colorButton";
            this.m_colorButton.Size = new System.Drawing.Size(60, 23);
            this.m_colorButton.TabIndex = 3;
            this.m_colorButton.Click += new System.EventHandler(this.m_colorButton_Click);
            // 
            // m_filterLabel
            // 
            this.m_filterLabel.AutoSize = true;
            this.m_filterLabel.Location = new System.Drawing.Point(12, 125);
            this.m_filterLabel.Name = "m_filterLabel";
            this.m_filterLabel.Text = "Filter Level";
            // 
            // m_filterUpDown
            // 
            this.m_filterUpDown.Location = new System.Drawing.Point(100, 122);
            this.m_filterUpDown.Minimum = new decimal(1);
            this.m_filterUpDown.Maximum = new decimal(1000);
            this.m_filterUpDown.Name = "m_filterUpDown";
            this.m_filterUpDown.Size = new System.Drawing.Size(60, 20);
            this.m_filterUpDown.TabIndex = 4;
            this.m_filterUpDown.Value = new decimal(1);
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point(124, 158);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 5;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(205, 158);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 6;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // DisplayDataPropertiesDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(292, 193);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_filterUpDown);
            this.Controls.Add(this.m_filterLabel);
            this.Controls.Add(this.m_colorButton);
            this.Controls.Add(this.m_colorLabel);
            this.Controls.Add(this.m_scaleGroupTextBox);
            this.Controls.Add(this.m_scaleGroupLabel);
            this.Controls.Add(this.m_unitTypeComboBox);
            this.Controls.Add(this.m_unitTypeLabel);
            this.Controls.Add(this.m_nameTextBox);
            this.Controls.Add(this.m_nameLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisplayDataPropertiesDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Properties";
            ((System.ComponentModel.ISupportInitialize)(this.m_filterUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

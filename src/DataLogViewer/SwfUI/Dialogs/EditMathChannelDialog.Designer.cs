using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class EditMathChannelDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_nameLabel;
        private TextBox m_nameTextBox;
        private Label m_unitTypeLabel;
        private ComboBox m_unitTypeComboBox;
        private Label m_timeOperationLabel;
        private ComboBox m_timeOperationComboBox;
        private Label m_colorLabel;
        private Button m_colorButton;
        private Label m_descriptionLabel;
        private TextBox m_descriptionTextBox;
        private Label m_channelLabel;
        private ListBox m_channelListBox;
        private Button m_insertButton;
        private Label m_variableLabel;
        private ListBox m_variableListBox;
        private Label m_equationLabel;
        private TextBox m_equationTextBox;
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
            this.m_timeOperationLabel = new Label();
            this.m_timeOperationComboBox = new ComboBox();
            this.m_colorLabel = new Label();
            this.m_colorButton = new Button();
            this.m_descriptionLabel = new Label();
            this.m_descriptionTextBox = new TextBox();
            this.m_channelLabel = new Label();
            this.m_channelListBox = new ListBox();
            this.m_insertButton = new Button();
            this.m_variableLabel = new Label();
            this.m_variableListBox = new ListBox();
            this.m_equationLabel = new Label();
            this.m_equationTextBox = new TextBox();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            this.m_colorDialog = new ColorDialog();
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
            this.m_nameTextBox.Location = new System.Drawing.Point(110, 12);
            this.m_nameTextBox.Name = "m_nameTextBox";
            this.m_nameTextBox.Size = new System.Drawing.Size(200, 20);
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
            this.m_unitTypeComboBox.Location = new System.Drawing.Point(110, 39);
            this.m_unitTypeComboBox.Name = "m_unitTypeComboBox";
            this.m_unitTypeComboBox.Size = new System.Drawing.Size(200, 21);
            this.m_unitTypeComboBox.TabIndex = 1;
            // 
            // m_timeOperationLabel
            // 
            this.m_timeOperationLabel.AutoSize = true;
            this.m_timeOperationLabel.Location = new System.Drawing.Point(12, 69);
            this.m_timeOperationLabel.Name = "m_timeOperationLabel";
            this.m_timeOperationLabel.Text = "Time Operation";
            // 
            // m_timeOperationComboBox
            // 
            this.m_timeOperationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_timeOperationComboBox.Location = new System.Drawing.Point(110, 66);
            this.m_timeOperationComboBox.Name = "m_timeOperationComboBox";
            this.m_timeOperationComboBox.Size = new System.Drawing.Size(200, 21);
            this.m_timeOperationComboBox.TabIndex = 2;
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
            this.m_colorButton.BackColor = System.Drawing.Color.White;
            this.m_colorButton.FlatStyle = FlatStyle.Flat;
            this.m_colorButton.Location = new System.Drawing.Point(110, 92);
            this.m_colorButton.Name = "m_colorButton";
            this.m_colorButton.Size = new System.Drawing.Size(60, 23);
            this.m_colorButton.TabIndex = 3;
            this.m_colorButton.Click += new System.EventHandler(this.m_colorButton_Click);
            // 
            // m_descriptionLabel
            // 
            this.m_descriptionLabel.AutoSize = true;
            this.m_descriptionLabel.Location = new System.Drawing.Point(12, 125);
            this.m_descriptionLabel.Name = "m_descriptionLabel";
            this.m_descriptionLabel.Text = "Description";
            // 
            // m_descriptionTextBox
            // 
            this.m_descriptionTextBox.Location = new System.Drawing.Point(110, 122);
            this.m_descriptionTextBox.Name = "m_descriptionTextBox";
            this.m_descriptionTextBox.Size = new System.Drawing.Size(318, 20);
            this.m_descriptionTextBox.TabIndex = 4;
            // 
            // m_channelLabel
            // 
            this.m_channelLabel.AutoSize = true;
            this.m_channelLabel.Location = new System.Drawing.Point(12, 152);
            this.m_channelLabel.Name = "m_channelLabel";
            this.m_channelLabel.Text = "Channels";
            // 
            // m_channelListBox
            // 
            this.m_channelListBox.IntegralHeight = false;
            this.m_channelListBox.Location = new System.Drawing.Point(12, 170);
            this.m_channelListBox.Name = "m_channelListBox";
            this.m_channelListBox.Size = new System.Drawing.Size(180, 134);
            this.m_channelListBox.TabIndex = 5;
            this.m_channelListBox.DoubleClick += new System.EventHandler(this.m_channelListBox_DoubleClick);
            // 
            // m_insertButton
            // 
            this.m_insertButton.Location = new System.Drawing.Point(198, 170);
            this.m_insertButton.Name = "m_insertButton";
            this.m_insertButton.Size = new System.Drawing.Size(60, 23);
            this.m_insertButton.TabIndex = 6;
            this.m_insertButton.Text = "Insert";
            this.m_insertButton.UseVisualStyleBackColor = true;
            this.m_insertButton.Click += new System.EventHandler(this.m_insertButton_Click);
            // 
            // m_variableLabel
            // 
            this.m_variableLabel.AutoSize = true;
            this.m_variableLabel.Location = new System.Drawing.Point(264, 152);
            this.m_variableLabel.Name = "m_variableLabel";
            this.m_variableLabel.Text = "Variables";
            // 
            // m_variableListBox
            // 
            this.m_variableListBox.IntegralHeight = false;
            this.m_variableListBox.SelectionMode = SelectionMode.None;
            this.m_variableListBox.Location = new System.Drawing.Point(264, 170);
            this.m_variableListBox.Name = "m_variableListBox";
            this.m_variableListBox.Size = new System.Drawing.Size(164, 134);
            this.m_variableListBox.TabIndex = 7;
            // 
            // m_equationLabel
            // 
            this.m_equationLabel.AutoSize = true;
            this.m_equationLabel.Location = new System.Drawing.Point(12, 317);
            this.m_equationLabel.Name = "m_equationLabel";
            this.m_equationLabel.Text = "Equation";
            // 
            // m_equationTextBox
            // 
            this.m_equationTextBox.Location = new System.Drawing.Point(110, 314);
            this.m_equationTextBox.Name = "m_equationTextBox";
            this.m_equationTextBox.Size = new System.Drawing.Size(318, 20);
            this.m_equationTextBox.TabIndex = 8;
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point(272, 352);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 9;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(353, 352);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 10;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // EditMathChannelDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(440, 387);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_equationTextBox);
            this.Controls.Add(this.m_equationLabel);
            this.Controls.Add(this.m_variableListBox);
            this.Controls.Add(this.m_variableLabel);
            this.Controls.Add(this.m_insertButton);
            this.Controls.Add(this.m_channelListBox);
            this.Controls.Add(this.m_channelLabel);
            this.Controls.Add(this.m_descriptionTextBox);
            this.Controls.Add(this.m_descriptionLabel);
            this.Controls.Add(this.m_colorButton);
            this.Controls.Add(this.m_colorLabel);
            this.Controls.Add(this.m_timeOperationComboBox);
            this.Controls.Add(this.m_timeOperationLabel);
            this.Controls.Add(this.m_unitTypeComboBox);
            this.Controls.Add(this.m_unitTypeLabel);
            this.Controls.Add(this.m_nameTextBox);
            this.Controls.Add(this.m_nameLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditMathChannelDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Maths Channel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

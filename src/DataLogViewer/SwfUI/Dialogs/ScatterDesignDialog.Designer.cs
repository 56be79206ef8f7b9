using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    partial class ScatterDesignDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_viewLabel;
        private Label m_xLabel;
        private Label m_yLabel;
        private Label m_zLabel;
        private ComboBox m_xComboBox;
        private ComboBox m_yComboBox;
        private ComboBox m_zComboBox;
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
            this.m_viewLabel = new Label();
            this.m_xLabel = new Label();
            this.m_yLabel = new Label();
            this.m_zLabel = new Label();
            this.m_xComboBox = new ComboBox();
            this.m_yComboBox = new ComboBox();
            this.m_zComboBox = new ComboBox();
            this.m_okButton = new Button();
            this.m_cancelButton = new Button();
            this.SuspendLayout();
            // 
            // m_viewLabel
            // 
            this.m_viewLabel.AutoEllipsis = true;
            this.m_viewLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.m_viewLabel.Location = new Point(12, 9);
            this.m_viewLabel.Name = "m_viewLabel";
            this.m_viewLabel.Size = new Size(290, 18);
            // 
            // m_xLabel
            // 
            this.m_xLabel.AutoSize = true;
            this.m_xLabel.Location = new Point(12, 39);
            this.m_xLabel.Name = "m_xLabel";
            this.m_xLabel.Text = "X Axis:";
            // 
            // m_xComboBox
            // 
            this.m_xComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_xComboBox.FormattingEnabled = true;
            this.m_xComboBox.Location = new Point(70, 36);
            this.m_xComboBox.Name = "m_xComboBox";
            this.m_xComboBox.Size = new Size(232, 21);
            this.m_xComboBox.TabIndex = 0;
            this.m_xComboBox.Format += new ListControlConvertEventHandler(this.m_comboBox_Format);
            // 
            // m_yLabel
            // 
            this.m_yLabel.AutoSize = true;
            this.m_yLabel.Location = new Point(12, 66);
            this.m_yLabel.Name = "m_yLabel";
            this.m_yLabel.Text = "Y Axis:";
            // 
            // m_yComboBox
            // 
            this.m_yComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_yComboBox.FormattingEnabled = true;
            this.m_yComboBox.Location = new Point(70, 63);
            this.m_yComboBox.Name = "m_yComboBox";
            this.m_yComboBox.Size = new Size(232, 21);
            this.m_yComboBox.TabIndex = 1;
            this.m_yComboBox.Format += new ListControlConvertEventHandler(this.m_comboBox_Format);
            // 
            // m_zLabel
            // 
            this.m_zLabel.AutoSize = true;
            this.m_zLabel.Location = new Point(12, 93);
            this.m_zLabel.Name = "m_zLabel";
            this.m_zLabel.Text = "Z Axis:";
            // 
            // m_zComboBox
            // 
            this.m_zComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_zComboBox.FormattingEnabled = true;
            this.m_zComboBox.Location = new Point(70, 90);
            this.m_zComboBox.Name = "m_zComboBox";
            this.m_zComboBox.Size = new Size(232, 21);
            this.m_zComboBox.TabIndex = 2;
            this.m_zComboBox.Format += new ListControlConvertEventHandler(this.m_comboBox_Format);
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.Location = new Point(146, 126);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new Size(75, 23);
            this.m_okButton.TabIndex = 3;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Location = new Point(227, 126);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new Size(75, 23);
            this.m_cancelButton.TabIndex = 4;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // ScatterDesignDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new Size(314, 161);
            this.Controls.Add(this.m_viewLabel);
            this.Controls.Add(this.m_xLabel);
            this.Controls.Add(this.m_xComboBox);
            this.Controls.Add(this.m_yLabel);
            this.Controls.Add(this.m_yComboBox);
            this.Controls.Add(this.m_zLabel);
            this.Controls.Add(this.m_zComboBox);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScatterDesignDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

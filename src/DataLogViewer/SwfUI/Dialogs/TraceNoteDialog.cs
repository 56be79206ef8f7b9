/*
 * Dialog for editing a note's text while showing its start time and length as read-only formatted
 * labels. Callers set StartTime and Length, which update their labels at once, then read Note
 * after the OK button closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    public class TraceNoteDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox textBox1;
        private Label label1;
        private Button cancelButton;
        private Button okButton;
        private Label label2;
        private Label label3;
        private Label timePosLabel;
        private Label timeLengthLabel;

        public TraceNoteDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text box directly, with no separate backing field, so it returns
        /// whatever the user typed.
        /// </summary>
        public String Note
        {
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }

        private double m_startTime;
        public double StartTime
        {
            get { return m_startTime; }
            set 
            { 
                m_startTime = value;
                // The raw time in ms is kept for the caller; only the label shows the formatted
                // time, and it is refreshed on every set.
                timePosLabel.Text = TimeSpanParser.GetTimeFormatString(m_startTime);
            }
        }

        private double m_length;
        /// <summary>
        /// Like StartTime, it stores the raw value and refreshes timeLengthLabel on every set, even
        /// when the value is unchanged.
        /// </summary>
        public double Length
        {
            get { return m_length; }
            set 
            { 
                m_length = value;
                timeLengthLabel.Text = TimeSpanParser.GetTimeFormatString(m_length);
            }
        }

        /// <summary>
        /// The components container is never assigned here and stays null, so only the base
        /// disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the form's resources through ApplyResources.
        /// AcceptButton and CancelButton let Enter and Escape close the dialog with OK or Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceNoteDialog));
            this.textBox1 = new TextBox();
            this.label1 = new Label();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.label2 = new Label();
            this.label3 = new Label();
            this.timePosLabel = new Label();
            this.timeLengthLabel = new Label();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // timePosLabel
            // 
            resources.ApplyResources(this.timePosLabel, "timePosLabel");
            this.timePosLabel.Name = "timePosLabel";
            // 
            // timeLengthLabel
            // 
            resources.ApplyResources(this.timeLengthLabel, "timeLengthLabel");
            this.timeLengthLabel.Name = "timeLengthLabel";
            // 
            // TraceNoteDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.timeLengthLabel);
            this.Controls.Add(this.timePosLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TraceNoteDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

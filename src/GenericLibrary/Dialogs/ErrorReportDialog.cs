using System;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Resources;

namespace com.Lorvabex.GenericLibrary.Dialogs
{
    /// <summary>
    /// Reports an exception that stopped the program and asks the user to restart or close it.
    /// Details shows the full report, with the user's own account, in an ErrorDisplayDialog.
    /// </summary>
    public partial class ErrorReportDialog : Form
    {
        private Exception m_exception;
        private bool m_restartProgram = false;

        public ErrorReportDialog()
        {
            InitializeComponent();
            Text = Application.ProductName;
            m_iconBox.Image = SystemIcons.Error.ToBitmap();
            m_tellLabel.Text = Strings.ProgramExceptionPleaseTell;
        }

        /// <summary>
        /// The exception to report.
        /// </summary>
        public Exception Exception
        {
            set
            {
                m_exception = value;
                m_messageLabel.Text = "'" + (value != null ? value.Message : string.Empty) + Strings.ProgramExceptionContact;
            }
        }

        /// <summary>
        /// True when the dialog was closed with the Restart button.
        /// </summary>
        public bool RestartProgram
        {
            get { return m_restartProgram; }
        }

        /// <summary>
        /// The user's account followed by the exception, as Details shows it.
        /// </summary>
        public string Report
        {
            get
            {
                string report = m_commentsBox.Text.Trim();
                if (m_exception != null)
                {
                    report = string.Format("{0}{1}{1}{2}", report, Environment.NewLine, m_exception).Trim();
                }
                return report.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            }
        }

        private void m_restartButton_Click(object sender, EventArgs e)
        {
            m_restartProgram = true;
        }

        private void m_detailsButton_Click(object sender, EventArgs e)
        {
            using (ErrorDisplayDialog dialog = new ErrorDisplayDialog())
            {
                dialog.Report = Report;
                dialog.ShowDialog(this);
            }
        }
    }
}

using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Dialogs
{
    /// <summary>
    /// Busy box shown modally by ProcessingMonitor: Text is the heading and LabelText the message.
    /// It has no buttons; ProcessingMonitor closes it by setting its DialogResult.
    /// </summary>
    public partial class ProcessingDialog : Form
    {
        public ProcessingDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The message shown above the progress bar.
        /// </summary>
        public string LabelText
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }
    }
}

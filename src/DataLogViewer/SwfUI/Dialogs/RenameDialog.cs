using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Asks for a new name for a log, a sub-log or a page. OK closes the dialog only when
    /// CheckName accepts the name; the caller's own duplicate checks come after.
    /// </summary>
    public partial class RenameDialog : Form
    {
        public RenameDialog()
        {
            InitializeComponent();
            Text = Strings.Rename;
        }

        public string RenameString
        {
            get { return m_nameTextBox.Text; }
            set
            {
                m_nameTextBox.Text = value;
                m_nameTextBox.SelectAll();
            }
        }

        /// <summary>
        /// Returns why a name is refused, or null when it may be used. A log's name becomes a file
        /// name on export, so characters a file name can't hold are refused and listed.
        /// </summary>
        public static string CheckName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Messages.NameNotEmptyString;
            }

            char[] invalid = Path.GetInvalidFileNameChars();
            StringBuilder found = new StringBuilder();
            foreach (char c in name)
            {
                if (Array.IndexOf(invalid, c) >= 0 && found.ToString().IndexOf(c) < 0)
                {
                    found.Append(c);
                }
            }

            if (found.Length > 0)
            {
                return Messages.NameCannotContain + " " + found;
            }
            return null;
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            string refusal = CheckName(RenameString);
            if (refusal == null)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, refusal, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                m_nameTextBox.Focus();
            }
        }
    }
}

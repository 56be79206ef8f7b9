/*
 * Shows a text report in a read-only, scrollable text box; Report reads or replaces all of its
 * text.
 */
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Dialogs
{
    public partial class ErrorDisplayDialog : Form
    {
        public ErrorDisplayDialog()
        {
            InitializeComponent();
        }

        public string Report
        {
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }


    }
}

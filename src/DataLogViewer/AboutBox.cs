/*
 * Fills the about dialog's title and labels from the application's product name and version,
 * prefixed with localized words.
 */
using System;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            // Runs first, since it creates the labels written below.
            InitializeComponent();
            Text = string.Format("{0} {1}", Strings.About, Application.ProductName);
            m_productNameLabel.Text = Application.ProductName;
            m_versionLabel.Text = string.Format("{0} {1}", Strings.Version, Application.ProductVersion);
        }
    }
}

using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace com.Lorvabex.ECUManager.SwfUI
{
    /// <summary>
    /// The ApplicationHelp class is used to access and show the application help in a cross language capable way.
    /// To cover this there is a help file per culture name.
    /// </summary>
    class ApplicationHelp
    {
        private static HelpProvider m_helpProvider;

        /// <summary>
        /// The help file path is resolved once and cached here, so a later culture change or a help
        /// file installed afterwards is not picked up. The ShowHelp methods resolve the path again
        /// on every call.
        /// </summary>
        public static HelpProvider GetHelpProvider()
        {
            if (m_helpProvider == null)
            {
                m_helpProvider = new HelpProvider();
                m_helpProvider.HelpNamespace = GetHelpURL();
            }

            return m_helpProvider;
        }

        // Get the file name of the help file, based on the the 2 letter culture name.
        // If the file does not exist then return the file for "en"
        private static string GetHelpURL()
        {
            // Get the language bit of the culture name "en-US"
            string cultureName = System.Globalization.CultureInfo.CurrentCulture.Name.Substring(0, 2);

            // Build the possible file name
            string helpFileUrl = String.Format("{0}\\Help\\Help-{1}.chm", Application.StartupPath, cultureName);

            // No file so use English
            if (!File.Exists(helpFileUrl))
            {
                // The English path is returned even if that file is missing too, so callers must
                // check that it exists.
                helpFileUrl = String.Format("{0}\\Help\\Help-en.chm", Application.StartupPath);
            }

            return helpFileUrl;
        }

        public static void ShowHelp(Control parent, HelpNavigator helpNavigator, string keyword)
        {
            string helpFileUrl = GetHelpURL();

            if (File.Exists(helpFileUrl))
            {
                Help.ShowHelp(parent, helpFileUrl, helpNavigator, keyword);
            }
            else
            {
                MessageBox.Show(parent, Resources.Strings.HelpIsNotInstalled, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public static void ShowHelp(Control parent, string keyword)
        {
            string helpFileUrl = GetHelpURL();

            if (File.Exists(helpFileUrl))
            {
                // A null keyword opens the help file at its default page.
                if (keyword == null)
                {
                    Help.ShowHelp(parent, helpFileUrl);
                }
                else
                {
                    Help.ShowHelp(parent, helpFileUrl, keyword);
                }
            }
            else
            {
                MessageBox.Show(parent, Resources.Strings.HelpIsNotInstalled, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}

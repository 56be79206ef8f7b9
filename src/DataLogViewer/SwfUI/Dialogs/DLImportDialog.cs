using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Lists the logs ("CSV File" entries) of another project package so the user can pick the
    /// ones to import. The logs and their settings entries are copied into memory when the package
    /// is set, because the caller closes the package before it uses them.
    /// </summary>
    public partial class DLImportDialog : Form
    {
        private const string csvHeader = "CSV File";

        private StickyPackage m_package;
        private List<VirtualStickyFile> m_virtualFiles = new List<VirtualStickyFile>();
        private Dictionary<VirtualStickyFile, VirtualStickyFile> m_settingsFiles = new Dictionary<VirtualStickyFile, VirtualStickyFile>();

        public DLImportDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the package whose logs are listed. Entries added to the package in memory shadow
        /// stored entries of the same name, as the package's own indexer does.
        /// </summary>
        public StickyPackage ProjectPackage
        {
            get { return m_package; }
            set
            {
                m_package = value;
                m_virtualFiles.Clear();
                m_settingsFiles.Clear();
                m_fileListBox.Items.Clear();
                if (m_package == null)
                {
                    return;
                }

                List<string> names = new List<string>();
                foreach (IFile file in m_package.FileManifest)
                {
                    names.Add(file.Name);
                }
                foreach (IFile file in m_package.VirtualFileManifest)
                {
                    if (!names.Contains(file.Name))
                    {
                        names.Add(file.Name);
                    }
                }

                foreach (string name in names)
                {
                    IFile file = m_package[name];
                    if (file.Header == csvHeader)
                    {
                        VirtualStickyFile copy = VirtualStickyFile.FromIFile(file);
                        IFile settings = m_package[name + "_settings"];
                        if (settings != null)
                        {
                            m_settingsFiles.Add(copy, VirtualStickyFile.FromIFile(settings));
                        }
                        m_virtualFiles.Add(copy);
                        m_fileListBox.Items.Add(name);
                    }
                }
            }
        }

        /// <summary>
        /// Every log of the package, in memory.
        /// </summary>
        public VirtualStickyFile[] VirtualFiles
        {
            get { return m_virtualFiles.ToArray(); }
        }

        /// <summary>
        /// The logs the user has checked.
        /// </summary>
        public VirtualStickyFile[] SelectedFiles
        {
            get
            {
                List<VirtualStickyFile> selected = new List<VirtualStickyFile>();
                foreach (int index in m_fileListBox.CheckedIndices)
                {
                    selected.Add(m_virtualFiles[index]);
                }
                return selected.ToArray();
            }
        }

        /// <summary>
        /// Gets the in-memory copy of a log's "&lt;name&gt;_settings" entry, or null when the package
        /// has none.
        /// </summary>
        public VirtualStickyFile GetSettingsFile(VirtualStickyFile file)
        {
            VirtualStickyFile settings = null;
            m_settingsFiles.TryGetValue(file, out settings);
            return settings;
        }

        /// <summary>
        /// Returns the message that refuses the selection, or null when it can be imported.
        /// </summary>
        public string ValidateValues()
        {
            if (m_fileListBox.CheckedIndices.Count == 0)
            {
                return Messages.MustSelectImport;
            }
            return null;
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            string message = ValidateValues();
            if (message == null)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}

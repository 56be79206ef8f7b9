using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.Resources.Branding;
using com.Lorvabex.DataLogViewer.SwfUI.Dialogs;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.ECUManager.SwfUI;
using com.Lorvabex.GenericLibrary.Controls;
using com.Lorvabex.GenericLibrary.Events;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.DataLogViewer {
    public partial class MainWindow : Form {
        #region AssemblyInfo
        public static string AssemblyConfiguration() {
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyConfigurationAttribute), false);
            if (attributes.Length == 0) {
                return "";
            }
            return ((System.Reflection.AssemblyConfigurationAttribute)attributes[0]).Configuration;
        } 
        #endregion

        public delegate void StringDelegate(string path, bool import);

        public MainWindow() {
            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();

            // sets up the shared Window object
            if (m_mainWindow == null) {
                m_mainWindow = this;
            }
#if !MONO
            if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0) {
                // we are running on windows 2k
                // need to set the ManagerRenderMode so background color works
                menuStrip1.RenderMode = ToolStripRenderMode.ManagerRenderMode;
                toolStrip1.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            }
#endif

            // set the window and taskbar icon
            Icon = Branding.Icon;

            infoLabel1.Text = string.Empty;

            m_unitConverters = UnitManager.GlobalUnitManager;
            m_optionsDialog.UnitConverters = m_unitConverters;

            brandingToolStripLabel.Image = Branding.ToolbarImage;

            // this is the log panel
            m_logPanel = new LogPanel(m_keyInterceptor);
            m_logPanel.TabText = Strings.Data;
            m_logPanel.Dock = DockStyle.Fill;

            // The menubar control holds the tabs and pages
            m_menuBar.MainPanel.BackgroundImage = Branding.BackgroundImage;
            m_menuBar.MainPanel.BackColor = Color.Black;
            m_menuBar.Dock = DockStyle.Fill;
            m_menuBar.Add(m_logPanel);

            m_menuBar.Pinned = ProgramSettings.Default.MenuPinned;
            m_menuBar.MenuWidth = ProgramSettings.Default.MenuWidth;

            Controls.Add(m_menuBar);
            m_menuBar.BringToFront();

            tabControl.Dock = DockStyle.Fill;
            tabControl.ContextMenuStrip = tabMenu;
            tabControl.MouseDown += new MouseEventHandler(tabControl_MouseDown);
            tabControl.Selected += new TabControlEventHandler(tabControl_Selected);
            tabControl.Deselected += new TabControlEventHandler(tabControl_Deselected);

            SetStyle(ControlStyles.EnableNotifyMessage, true);

            m_projectChanged = new EventHandler(m_project_ProjectChanged);
            m_projectSaved = new EventHandler(m_project_ProjectSaved);
            m_logImported = new LogEventHandler(m_project_LogImported);
            m_pagesCleared = new EventHandler(m_project_PagesCleared);
            m_logDeleted = new LogEventHandler(m_project_LogDeleted);
            m_subLogVisibilityChanged = new SubLogEventHandler(m_project_SubLogVisibilityChanged);
            m_dataRemoved = new ChannelInformationEventHandler(m_project_DataRemoved);

            m_project = Project.NewProject();

            Register(m_project);
            SetupForProject(m_project);

            m_logPanel.CreateNewPage += new SwfUI.Events.DisplayPageEventHandle(m_logPanel_CreateNewPage);

            m_keyInterceptor.KeyEvent += new KeystrokeEventHandler(m_keyInterceptor_KeyEvent);
            m_keyInterceptor.AltDownChanged += new EventHandler(m_keyInterceptor_AltDownChanged);

            m_zoomablePageChanged = new EventHandler(Range_SelectionChanged);

            Controls.Add(m_keyInterceptor);

            m_autoUpdater = new AutoUpdater("Data Log Viewer", new Version(Application.ProductVersion), AssemblyConfiguration(), Application.UserAppDataPath, ProgramSettings.Default.UpdateService, ProgramSettings.Default.UpdateServiceData);

            m_autoUpdater.UpdateServiceDataChanged += new EventHandler(m_autoUpdater_UpdateServiceDataChanged);
            m_autoUpdater.Icon = Branding.Icon;
        }

        public StringDelegate OpenFileDelegate {
            get {
                if (m_openFileDelegate == null) {
                    m_openFileDelegate = new StringDelegate(OpenFile);
                }
                return m_openFileDelegate;
            }
        }

        public void OpenFile(string path, bool import) {
            if (path.EndsWith(".csv") || import) {
                m_project.ImportFile(path);
            }
            else if (path.EndsWith(".dl") || path.EndsWith(".tmp")) {
                LoadProject(path);
            }
        }

        private void LoadProject(string path) {
            bool closed = true;
            if (!m_project.IsClosed) {
                closed = m_project.Close();
            }

            ProcessingMonitor.Default.Show(this);
            ProcessingMonitor.Default.Heading = Strings.Loading + "...";
            ProcessingMonitor.Default.Message = string.Format(Messages.Loading, Path.GetFileName(path));

            GenericLibrary.Tools.StoreFile.ProjectLoadReport report = GenericLibrary.Tools.StoreFile.ProjectLoadReport.OK;
            if (closed) {
                Unregister(m_project);

                Project project = Project.OpenProject(path, out report);

                if (project == null) {
                    project = Project.NewProject();
                }

                m_project = project;
                Register(m_project);

                if (m_project != null) {
                    SetupForProject(m_project);
                }
            }

            ProcessingMonitor.Default.Hide();
            if (report == GenericLibrary.Tools.StoreFile.ProjectLoadReport.FileCorrupt) {
                MessageBox.Show(string.Format(Messages.FileCorrupt, path), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (report == GenericLibrary.Tools.StoreFile.ProjectLoadReport.FileAlreadyOpen) {
                MessageBox.Show(Messages.FileAlreadyOpen, Strings.AlreadyOpen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetupForProject(Project project) {
            SuspendLayout();

            // sets the title bar
            if (project.ProjectFile.IsTemporary || project.ProjectFile.StickyFile == null) {
                Text = Application.ProductName;
            }
            else {
                Text = Application.ProductName + " - " + project.ProjectFile.StickyFile.Name;
            }

            // if there are no logs and no file loaded
            if (project.Logs.Count == 0 && project.ProjectFile.StickyFile == null) {
                // set the background image
                if (m_backgroundImage != null) {
                    m_menuBar.MainPanel.BackgroundImage = m_backgroundImage;
                }
                m_menuBar.MainPanel.BackColor = Color.Black;
                m_menuBar.MenuVisible = false;
                tabControl.Visible = false;
            }
            else {
                m_menuBar.SuspendLayout();

                // show the menu if it is hidden
                if (!m_menuBar.MenuVisible) {
                    m_menuBar.MenuVisible = true;
                }
                m_menuBar.MainPanel.BackColor = m_menuBar.MainPanel.Parent.BackColor;
                m_backgroundImage = m_menuBar.MainPanel.BackgroundImage;
                m_menuBar.MainPanel.BackgroundImage = null;

                // if the tab control has not been added
                if (m_menuBar.MainPanel.Controls.Count == 0) {
                    m_menuBar.MainPanel.Controls.Add(tabControl);
                }
                tabControl.Visible = false;
                tabControl.SuspendLayout();
                tabControl.TabPages.Clear();

                foreach (DisplayPage displayPage in project.Pages) {
                    displayPage.KeystrokeInterceptor = m_keyInterceptor;
                    // add the page
                    tabControl.TabPages.Add(displayPage);
                }
                if (project.SelectedPage != null) {
                    tabControl.SelectedTab = project.SelectedPage;
                    m_logPanel.SelectedDisplayPage = project.SelectedPage;
                }
                else if (project.SelectedPage == null && project.Pages.Count > 0) {
                    project.SelectedTracePageIndex = 0;
                    tabControl.SelectedTab = project.SelectedPage;
                    m_logPanel.SelectedDisplayPage = project.SelectedPage;
                }

                m_menuBar.ResumeLayout();
                tabControl.ResumeLayout();
                tabControl.Visible = true;
            }

            UpdatedEnableStates();
            UpdatedZoomEnableStates();

            ResumeLayout();
        }

        private void Register(Project project) {
            if (project != null) {
                m_logPanel.ChangeProject(project);

                project.ProjectChanged += m_projectChanged;
                project.ProjectSaved += m_projectSaved;
                project.LogImported += m_logImported;
                project.PagesCleared += m_pagesCleared;
                project.LogDeleted += m_logDeleted;
                project.SubLogVisibilityChanged += m_subLogVisibilityChanged;
                project.DataRemoved += m_dataRemoved;
            }
        }

        private void Unregister(Project project) {
            if (project != null) {
                project.ProjectChanged -= m_projectChanged;
                project.ProjectSaved -= m_projectSaved;
                project.LogImported -= m_logImported;
                project.PagesCleared -= m_pagesCleared;
                project.LogDeleted -= m_logDeleted;
                project.SubLogVisibilityChanged -= m_subLogVisibilityChanged;
                project.DataRemoved -= m_dataRemoved;
            }
        }

        private void UpdatedEnableStates() {
            saveProjectButton.Enabled = m_project.HasChanged;
            saveProjectToolStripMenuItem.Enabled = m_project.HasChanged;
            saveProjectAsToolStripMenuItem.Enabled = m_project.HasChanged || m_project.ProjectFile.StickyFile != null;
            importCSVButton.Enabled = true;
            importToolStripMenuItem.Enabled = true;
        }

        private void UpdatedZoomEnableStates() {
            IZoomable zoomable = m_project.SelectedPage as IZoomable;
            if (zoomable != null && zoomable.Zoomable) {
                toolStripButton1.Enabled = true;
                toolStripButton2.Enabled = zoomable.Zoomed;
            }
            else {
                toolStripButton1.Enabled = false;
                toolStripButton2.Enabled = false;
            }

            IPrintable printable = m_project.SelectedPage as IPrintable;
            if (printable != null) {
                printButton.Visible = true;
            }
            else {
                printButton.Visible = false;
            }
        }

        private void AddPage(DisplayPage tracePage) {
            tracePage.KeystrokeInterceptor = m_keyInterceptor;
            // add it to the project first: adding the first tab selects it, which sets the project's page index
            m_project.Pages.Add(tracePage);
            // add the page
            tabControl.TabPages.Add(tracePage);
            // name the page
            if (!tracePage.HasBeenNamed) {
                tracePage.Text = String.Format("{0} {1}", tracePage.Text, tabControl.TabPages.IndexOf(tracePage) + 1);
            }
            // select it
            tabControl.SelectedTab = tracePage;
            if (m_project.Pages.Count == 1) {
                m_project.SelectedTracePageIndex = 0;
                UpdatedZoomEnableStates();
            }
            m_logPanel.SelectedDisplayPage = tracePage;
        }

        private List<DisplayPage> ModifyForSublogRemove(SubLog subLog) {
            List<DisplayPage> removePages = new List<DisplayPage>();
            ScatterPage scatterPage;
            TracePage tracePage;
            foreach (DisplayPage page in m_project.Pages) {
                scatterPage = page as ScatterPage;
                if (scatterPage != null) {
                    if (scatterPage.subLog == subLog) {
                        if (!scatterPage.Contains(scatterPage)) {
                            removePages.Add(scatterPage);
                        }
                    }
                }
                foreach (DisplayData data in subLog) {
                    tracePage = page as TracePage;
                    if (tracePage != null) {
                        Trace t;
                        for (int i = 0; i < tracePage.Count; ++i) {
                            t = tracePage[i];
                            if (t.Data.Contains(data)) {
                                t.Data.Remove(data);
                                if (t.Data.Count == 0) {
                                    --i;
                                }
                            }
                        }
                        if (tracePage.Count == 0) {
                            removePages.Add(tracePage);
                        }
                    }
                }
            }
            return removePages;
        }

        private List<DisplayPage> ModifyForDataRemove(ChannelInformation data) {
            List<DisplayPage> removePages = new List<DisplayPage>();
            ScatterPage scatterPage;
            TracePage tracePage;
            foreach (DisplayPage page in m_project.Pages) {
                scatterPage = page as ScatterPage;
                if (scatterPage != null) {
                    if (scatterPage.XAxis == data ||
                        scatterPage.YAxis == data ||
                        scatterPage.ZAxis == data) {
                        if (!scatterPage.Contains(scatterPage)) {
                            removePages.Add(scatterPage);
                        }
                    }
                }
                tracePage = page as TracePage;
                if (tracePage != null) {
                    Trace t;
                    for (int i = 0; i < tracePage.Count; ++i) {
                        t = tracePage[i];
                        if (t.Data.Contains(data)) {
                            t.Data.Remove(data);
                            if (t.Data.Count == 0) {
                                --i;
                            }
                        }
                    }
                    if (tracePage.Count == 0) {
                        removePages.Add(tracePage);
                    }
                }
            }
            return removePages;
        }

        #region Overrides

        protected override void OnActivated(EventArgs e) {
            m_activated = true;
            m_keyInterceptor.Intercepting = m_activated && !m_menuActivated;
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e) {
            m_activated = false;
            m_keyInterceptor.Intercepting = m_activated && !m_menuActivated;
            base.OnDeactivate(e);
        }

        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);

            e.Cancel = !m_project.Close();
            if (!e.Cancel) {

                if (m_autoUpdater != null) {
                    m_autoUpdater.Close();
                }

                ProgramSettings.Default.MenuPinned = m_menuBar.Pinned;
                ProgramSettings.Default.MenuWidth = m_menuBar.MenuWidth;
                ProgramSettings.Default.Save();

                Dispose();
            }
        }

        #endregion // Overrides

        #region Event Handlers

        #region Meun and Tool Bar

        private void importToolStripMenuItem_Click(object sender, EventArgs e) {
            m_project.ImportFile();
        }

        private void importCSVButton_Click(object sender, EventArgs e) {
            m_project.ImportFile();
        }

        private void openProjectButton_Click(object sender, EventArgs e) {
            openDialog.InitialDirectory = PathSettings.GetPath(PathType.DataLogs);
            openDialog.Filter = "Data Log File (*.dl)|*.dl";
            openDialog.AddExtension = true;
            openDialog.FilterIndex = 1;
            if (openDialog.ShowDialog() == DialogResult.OK) {
                LoadProject(openDialog.FileName);
            }
        }

        private void openProjectMenuItem_Click(object sender, EventArgs e) {
            openDialog.InitialDirectory = PathSettings.GetPath(PathType.DataLogs);
            openDialog.Filter = "Data Log File (*.dl)|*.dl";
            openDialog.FilterIndex = 1;
            if (openDialog.ShowDialog() == DialogResult.OK) {
                LoadProject(openDialog.FileName);
            }
        }

        private void saveProjectMenuItem_Click(object sender, EventArgs e) {
            m_project.Save();
        }

        private void saveProjectAsMenuItem_Click(object sender, EventArgs e) {
            m_project.SaveAs();
        }

        private void saveProjectButton_Click(object sender, EventArgs e) {
            m_project.Save();
        }

        private void newProjectMenuItem_Click(object sender, EventArgs e) {
            bool closeCancelled = !m_project.Close();
            if (!closeCancelled) {
                bool closeReport = true;
                if (!m_project.IsClosed) {
                    closeReport = m_project.Close();
                }

                if (closeReport) {
                    Unregister(m_project);
                    m_project = Project.NewProject();
                    Register(m_project);

                    SetupForProject(m_project);
                }
            }
        }

        #endregion // Menu and Tool Bar

        #region Project Event Handlers

        private void m_project_LogDeleted(object sender, LogEventArgs args) {
            List<DisplayPage> removePages = new List<DisplayPage>();
            foreach (SubLog subLog in args.Log) {
                removePages.AddRange(ModifyForSublogRemove(subLog));
            }

            ScatterPage scatterPage;
            foreach (DisplayPage page in m_project.Pages) {
                scatterPage = page as ScatterPage;
                if (scatterPage != null) {
                    if (scatterPage.Log == args.Log) {
                        removePages.Add(scatterPage);
                    }
                }
            }

            foreach (DisplayPage page in removePages) {
                SelectNextTabBeforeRemoving(page);
                page.Dispose();
                m_project.Pages.Remove(page);
                tabControl.TabPages.Remove(page);
            }
            m_logPanel.SelectedDisplayPage = tabControl.SelectedTab as DisplayPage;
        }

        private void m_project_SubLogVisibilityChanged(object sender, SubLogEventArgs args) {
            if (!args.SubLog.Visible) {
                List<DisplayPage> removePages = ModifyForSublogRemove(args.SubLog);

                foreach (DisplayPage page in removePages) {
                    SelectNextTabBeforeRemoving(page);
                    page.Dispose();
                    m_project.Pages.Remove(page);
                    tabControl.TabPages.Remove(page);
                }
                m_logPanel.SelectedDisplayPage = tabControl.SelectedTab as DisplayPage;
            }
            UpdatedEnableStates();
        }

        private void m_project_LogImported(object sender, LogEventArgs args) {
            // if the tab control has not been added
            if (m_menuBar.MainPanel.Controls.Count == 0) {
                m_menuBar.MainPanel.Controls.Add(tabControl);
            }
            m_menuBar.MainPanel.BackColor = m_menuBar.MainPanel.Parent.BackColor;
            tabControl.Visible = true;
            m_menuBar.MenuVisible = true;

            UpdatedEnableStates();
            UpdatedZoomEnableStates();
        }

        private void m_project_ProjectSaved(object sender, EventArgs e) {
            if (m_project.ProjectFile.StickyFile != null) {
                Text = Application.ProductName + " - " + m_project.ProjectFile.StickyFile.Name;
            }
            UpdatedEnableStates();
        }

        private void m_project_ProjectChanged(object sender, EventArgs e) {
            if (m_project.ProjectFile.StickyFile != null) {
                Text = Application.ProductName + " - " + m_project.ProjectFile.StickyFile.Name + "*";
            }
            UpdatedEnableStates();
        }

        private void m_project_PagesCleared(object sender, EventArgs e) {
            tabControl.TabPages.Clear();
            m_logPanel.SelectedDisplayPage = null;
        }

        private void tabControl_Selected(object sender, TabControlEventArgs e) {
            DisplayPage page = e.TabPage as DisplayPage;
            m_logPanel.SelectedDisplayPage = page;

            if (page != null) {
                m_project.SelectedTracePageIndex = tabControl.SelectedIndex;
            }

            IZoomable zoomable = page as IZoomable;
            if (zoomable != null) {
                zoomable.Range.SelectionChanged += m_zoomablePageChanged;
            }

            UpdatedZoomEnableStates();
        }

        private void tabControl_Deselected(object sender, TabControlEventArgs e) {
            IZoomable zoomable = e.TabPage as IZoomable;
            if (zoomable != null) {
                zoomable.Range.SelectionChanged -= m_zoomablePageChanged;
            }
        }

        private void m_project_DataRemoved(object sender, ChannelInformationEventArgs args) {
            List<DisplayPage> removePages = ModifyForDataRemove(args.ChannelInformation);

            foreach (DisplayPage page in removePages) {
                SelectNextTabBeforeRemoving(page);
                page.Dispose();
                m_project.Pages.Remove(page);
                tabControl.TabPages.Remove(page);
            }
            m_logPanel.SelectedDisplayPage = tabControl.SelectedTab as DisplayPage;
            UpdatedEnableStates();
        }

        #endregion // Project Event Handlers

        private void m_logPanel_CreateNewPage(object sender, SwfUI.Events.DisplayPageEventArgs args) {
            AddPage(args.Page);
        }

        #region Tab Menu

        private void tabControl_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Right) {
                return;
            }

            Point p = tabControl.PointToClient(Control.MousePosition);
            TabPage selectedTab = null;
            for (int index = 0; index < tabControl.TabPages.Count; index++) {
                if (tabControl.GetTabRect(index).Contains(p)) {
                    selectedTab = tabControl.TabPages[index];
                }
            }

            if (selectedTab != null) {
                tabControl.SelectedTab = selectedTab;
            }
        }

        private void addNewPageMenuItem_Click(object sender, EventArgs e) {
            TracePage tracePage = new TracePage();
            AddPage(tracePage);
        }

        private void removeTabMenuItem_Click(object sender, EventArgs e) {
            DisplayPage page = tabControl.SelectedTab as DisplayPage;
            if (page != null) {
                SelectNextTabBeforeRemoving(page);
                tabControl.TabPages.Remove(page);
                m_project.Pages.Remove(page);
                page.Dispose();
                m_logPanel.SelectedDisplayPage = tabControl.SelectedTab as DisplayPage;
            }
        }

        /// <summary>
        /// Mono shows the page selected after a removal only if the removed tab was before it or was
        /// the last, so a shown page that is not the last hands the selection to the next tab first.
        /// </summary>
        private void SelectNextTabBeforeRemoving(DisplayPage page) {
            if (page == tabControl.SelectedTab && tabControl.SelectedIndex < tabControl.TabCount - 1) {
                ++tabControl.SelectedIndex;
            }
        }

        private void renameTabMenuItem_Click(object sender, EventArgs e) {
            DisplayPage tracePage = tabControl.SelectedTab as DisplayPage;
            if (tracePage != null) {
                m_keyInterceptor.Intercepting = false;
                RenameDialog renameDialog = new RenameDialog();
                renameDialog.RenameString = tracePage.Text;
                if (renameDialog.ShowDialog() == DialogResult.OK) {
                    tracePage.Text = renameDialog.RenameString;
                }
                m_keyInterceptor.Intercepting = true;
            }
        }

        #endregion // Tab Menu

        #region Key Handling

        private void Range_SelectionChanged(object sender, EventArgs e) {
            UpdatedZoomEnableStates();
        }

        /// <summary>
        /// This is the call back handler for the key interceptor on 
        /// this form. It routes the keystroke to the relevant input,
        /// depending on what tabpage we are on, and handles the global
        /// keyboard shortcuts.
        /// </summary>
        private void m_keyInterceptor_KeyEvent(object sender, KeystrokeEventArgs args) {
            Keys key = args.Key;
            bool shiftDown = (key & Keys.Shift) == Keys.Shift;
            bool ctrlDown = (key & Keys.Control) == Keys.Control;
            bool altDown = (key & Keys.Alt) == Keys.Alt;
            key &= Keys.KeyCode;

            // all the modifier keys have been parsed out, so look after the key.
            if (key == Keys.F1) {
                HelpSelected(this, EventArgs.Empty);
            }

            TracePage tracePage = tabControl.SelectedTab as TracePage;
            if (tracePage != null) {
                if (key == Keys.Right && shiftDown) {
                    double increment = Math.Max(tracePage.Range.Span / 200, tracePage.Range.Span * tracePage.MinimumSelectionPercentage);
                    tracePage.Selection.Set(tracePage.Selection.Value + increment, tracePage.Selection.Span - increment);
                    tracePage.FitSelection();
                    args.Handled = true;
                }
                else if (key == Keys.Right) {
                    double increment = Math.Max(tracePage.Range.Span / 200, tracePage.Range.Span * tracePage.MinimumSelectionPercentage);
                    tracePage.Selection.Value += increment;
                    tracePage.FitSelection();
                    args.Handled = true;
                }

                if (key == Keys.Left && shiftDown) {
                    double increment = Math.Max(tracePage.Range.Span / 200, tracePage.Range.Span * tracePage.MinimumSelectionPercentage);
                    tracePage.Selection.Set(tracePage.Selection.Value - increment, tracePage.Selection.Span + increment);
                    tracePage.FitSelection();
                    args.Handled = true;
                }
                else if (key == Keys.Left) {
                    double increment = Math.Max(tracePage.Range.Span / 200, tracePage.Range.Span * tracePage.MinimumSelectionPercentage);
                    tracePage.Selection.Value -= increment;
                    tracePage.FitSelection();
                    args.Handled = true;
                }

                if (key == Keys.Escape) {
                    tracePage.Selection.Span = 0;
                    args.Handled = true;
                }

                if (ctrlDown && key == Keys.Space) {
                    tracePage.Selection.Span = 0;
                    args.Handled = true;
                }

                // zoom keyboard handling
                if (!altDown && (key == Keys.Up || key == Keys.Oemplus)) {
                    tracePage.ZoomIn();
                    args.Handled = true;
                }

                if (!altDown && (key == Keys.Down || key == Keys.OemMinus)) {
                    tracePage.ZoomOut();
                    args.Handled = true;
                }

                if (ctrlDown && key == Keys.A) {
                    tracePage.Selection.Set(0, tracePage.Range.EndBoundary);
                    args.Handled = true;
                }

                if (key == Keys.Home) {
                    tracePage.Selection.Set(0, 0);
                    tracePage.FitSelection();
                    args.Handled = true;
                }
                if (key == Keys.End) {
                    tracePage.Selection.Set(tracePage.Range.EndBoundary, 0);
                    tracePage.FitSelection();
                    args.Handled = true;
                }
                if (key == Keys.PageDown) {
                    tracePage.Selection.Value = tracePage.Range.End;
                    tracePage.FitSelection();
                    args.Handled = true;
                }
                if (key == Keys.PageUp) {
                    tracePage.Selection.Value = tracePage.Range.Start;
                    tracePage.FitSelection();
                    args.Handled = true;
                }
            }


            ScatterPage scatterPage = tabControl.SelectedTab as ScatterPage;
            if (scatterPage != null) {
                if (key == Keys.Right) {
                    double increment = scatterPage.MaximumTimeSpan / 200;
                    scatterPage.Range.Value += increment;
                    args.Handled = true;
                }
                if (key == Keys.Left) {
                    double increment = scatterPage.MaximumTimeSpan / 200;
                    scatterPage.Range.Value -= increment;
                    args.Handled = true;
                }
                if (!altDown && key == Keys.Up) {
                    scatterPage.ZoomIn();
                    args.Handled = true;
                }
                if (!altDown && key == Keys.Down) {
                    scatterPage.ZoomOut();
                    args.Handled = true;
                }
            }

            if (ctrlDown && key == Keys.O) {
                // Opened after the key's message filter returns: under Mono the loading notice's thread waits on that filter, so a message shown inside it never closes
                BeginInvoke(new EventHandler(openProjectMenuItem_Click), this, EventArgs.Empty);
                args.Handled = true;
            }
            if (ctrlDown && key == Keys.N) {
                newProjectMenuItem_Click(this, EventArgs.Empty);
                args.Handled = true;
            }
            if (ctrlDown && key == Keys.S) {
                saveProjectMenuItem_Click(this, EventArgs.Empty);
                args.Handled = true;
            }

            if (key == Keys.Tab && tabControl.TabCount > 0) {
                int selectedIndex = tabControl.SelectedIndex;
                int tabCount = tabControl.TabCount;

                if (shiftDown) {
                    if (selectedIndex == 0) {
                        selectedIndex = tabCount;
                    }
                    --selectedIndex;
                }
                else {
                    ++selectedIndex;
                    selectedIndex %= tabCount;
                }

                tabControl.SelectedIndex = selectedIndex;
                args.Handled = true;
            }

        }

        private void m_keyInterceptor_AltDownChanged(object sender, EventArgs e) {
            if (m_keyInterceptor.AltDown) {
                m_menuBar.RemainExpanded = true;
                m_menuBar.Expand();
            }
            else {
                m_menuBar.RemainExpanded = false;
                m_menuBar.Contract();
            }
        }

        #endregion // Key Handling

        private void toolStripButton1_Click(object sender, EventArgs e) {
            IZoomable zoomable = tabControl.SelectedTab as IZoomable;
            if (zoomable != null) {
                zoomable.ZoomIn();
                UpdatedZoomEnableStates();
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e) {
            IZoomable zoomable = tabControl.SelectedTab as IZoomable;
            if (zoomable != null) {
                zoomable.ZoomOut();
                UpdatedZoomEnableStates();
            }
        }

        private void MenuActivatedHandler(object sender, EventArgs e) {
            m_menuActivated = true;
            m_keyInterceptor.Intercepting = m_activated && !m_menuActivated;
        }

        private void MenuDeactivatedHandler(object sender, EventArgs e) {
            m_menuActivated = false;
            m_keyInterceptor.Intercepting = m_activated && !m_menuActivated;
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e) {
            m_optionsDialog.ShowDialog();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e) {
            Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        private void printButton_Click(object sender, EventArgs e) {
            IPrintable printable = m_project.SelectedPage as IPrintable;
            if (printable != null) {
                PrintScreenDialog psd = new PrintScreenDialog();
                if (m_project.ProjectFile.StickyFile != null) {
                    printable.PrintDescription = m_project.ProjectFile.StickyFile.Name;
                }
                printable.PrintDescription = printable.PrintDescription.Substring(printable.PrintDescription.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                psd.PrintItem = printable;

                try {
                    psd.ShowDialog();
                }
                catch (Exception exc) {
                    MessageBox.Show(exc.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void testErrorReportToolStripMenuItem_Click(object sender, EventArgs e) {
            throw new ApplicationException("hAHA");
        }

        private void HelpSelected(object sender, EventArgs e) {
            string languageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            string chmFile = Application.StartupPath + @"\Help\Help-" + languageCode + @".chm";
            if (!File.Exists(chmFile)) { //if your currently set language doesn't have a helpfile, we'll use the default (english)
                chmFile = Application.StartupPath + @"\Help\Help-" + "en" + @".chm";
                if (!File.Exists(chmFile)) {
                    MessageBox.Show(this, Messages.HelpNotInstalled, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            Help.ShowHelp(this, chmFile, "Welcome.html");
        }

        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e) {
            if (m_autoUpdater != null) {
                m_autoUpdater.ManualCheck();
            }
        }

        private void m_autoUpdater_UpdateServiceDataChanged(object sender, EventArgs e) {
            AutoUpdater updater = sender as AutoUpdater;
            if (updater != null) {
                ProgramSettings.Default.UpdateServiceData = updater.UpdateServiceData;
            }
        }

        #endregion // Event Handlers

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            Invoker.UISynchronizationContextObject = this;
        }

        private void toolStripButton3_Click(object sender, EventArgs e) {
            m_optionsDialog.ShowDialog();
        }

        #region Fields

        public static MainWindow Window {
            get { return m_mainWindow; }
        }

        private LogPanel m_logPanel;
        private UnitManager m_unitConverters;
        private Project m_project;

        private MenuBar m_menuBar = new MenuBar(false, DockStyle.Left);
        private ReorderableTabControl tabControl = new ReorderableTabControl();

        private OptionsDialog m_optionsDialog = new OptionsDialog();

        private KeystrokeInterceptor m_keyInterceptor = new KeystrokeInterceptor();
        private bool m_menuActivated;
        private bool m_activated = true;

        OpenFileDialog openDialog = new OpenFileDialog();

        private EventHandler m_zoomablePageChanged;

        private EventHandler m_projectChanged;
        private EventHandler m_projectSaved;
        private LogEventHandler m_logImported;
        private EventHandler m_pagesCleared;
        private LogEventHandler m_logDeleted;
        private SubLogEventHandler m_subLogVisibilityChanged;
        private ChannelInformationEventHandler m_dataRemoved;

        private StringDelegate m_openFileDelegate;

        private Image m_backgroundImage;

        static MainWindow m_mainWindow = null;
        private AutoUpdater m_autoUpdater;
        #endregion // Fields
    }
}

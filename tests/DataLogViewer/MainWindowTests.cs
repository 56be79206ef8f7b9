/*
 * Drives the main window through its private handlers, fields and key filter, reached by
 * reflection, to check how opened logs reach the log panel, the pages and the toolbar. Each test
 * gets a fresh window and temp folder. OpenRun writes a one-channel CSV there and opens it as a
 * start-up file, and OnNode selects a tree node and calls a panel handler the way the UI would.
 * Dispose answers No to the save question before it deletes the folder. Tests that raise modal
 * dialogs answer them with WinForms timers, which tick on the UI thread while the dialog's loop
 * runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;
using com.Lorvabex.ECUManager.SwfUI;
using com.Lorvabex.GenericLibrary.Tools;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using Xunit;

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// The main window as Program builds it: files opened at start, the sample project and the
    /// key handler.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// A unique folder name per instance keeps tests from sharing files, and Dispose removes
        /// the folder with its contents.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "dlv-main-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Created anew for each test, since xUnit builds one instance of the class per test.
        /// </summary>
        private readonly MainWindow m_window = new MainWindow();

        public MainWindowTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // Disposing closes the project, which asks whether to save it: the answer is No.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // The message box is found among the open forms by the name of its form type.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    // Setting DialogResult on a modal form closes it with that result, which lets
                    // the Dispose call below return.
                    box.DialogResult = DialogResult.No;
                }
            };
            timer.Start();
            m_window.Dispose();
            timer.Dispose();
            // The folder is deleted recursively, and only after the window is disposed.
            Directory.Delete(m_dir, true);
        }

        private T Field<T>(string name)
        {
            // GetField returns null for an unknown name, and the call then throws a
            // NullReferenceException, so a renamed field fails the test.
            return (T)typeof(MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_window);
        }

        /// <summary>
        /// A 10 s log of one channel, opened the way "ECUDatalog run.csv" opens it at start.
        /// </summary>
        private Log OpenRun()
        {
            string path = Path.Combine(m_dir, "run.csv");
            string csv = "%DataLog%\nDataLogRate : 100\nChannel : EngineSpeed\nType : EngineSpeed\nLog : 20240115 09:00:00\n";
            // 21 rows in 500 ms steps, with speed rising from 800 to 1800 over the 10 s from the
            // first row to the last.
            for (int ms = 0; ms <= 10000; ms += 500)
            {
                csv += string.Format("09:00:{0:00}.{1:000},{2}\n", ms / 1000, ms % 1000, 800 + ms / 10);
            }
            File.WriteAllText(path, csv);
            m_window.OpenFile(path, false);
            // The log is keyed by the file's name, extension included.
            return Field<Project>("m_project").Logs["run.csv"];
        }

        /// <summary>
        /// Selects the node at index under the log in the log panel's tree and runs the panel's
        /// handler, as a click on the node's menu item or a double-click does.
        /// </summary>
        private void OnNode(Log log, int index, string handler)
        {
            LogPanel panel = Field<LogPanel>("m_logPanel");
            // GetLogNode gives the log's node and Nodes[index] picks one of its children, so index
            // 0 is the first entry under the log.
            TreeNode node = panel.Controls.OfType<ProjectTree>().Single().GetLogNode(log).Nodes[index];
            // The selection change runs before the handler, in the same order as a click on the
            // node.
            typeof(LogPanel).GetMethod("ChangeSelectedNode", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { node });
            // The handlers get null for both the sender and the event arguments here.
            typeof(LogPanel).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { null, null });
        }

        [Fact]
        public void SampleProjectWrittenAtStartOpensWithItsLogAndPage()
        {
            // The sample file is deleted first so that Setup writes it again, and the checks read
            // what start-up writes rather than an old copy.
            string path = Path.Combine(PathSettings.GetPath(PathType.DataLogs), "Sample Datalog Project.dl");
            File.Delete(path);
            HomeDirSetup.Setup();

            ProjectLoadReport report;
            Project project = Project.OpenProject(path, out report);

            Assert.Equal(ProjectLoadReport.OK, report);
            // Sorting the names keeps the check independent of the channel order in the file.
            Assert.Equal(new[] { "CoolantTemp", "EngineSpeed" }, project.Logs["example.csv"].Data.Select(c => c.Name).OrderBy(n => n));
            TracePage page = Assert.IsType<TracePage>(project.Pages.Single());
            // page[0] is the page's first trace, which must show only EngineSpeed.
            Assert.Equal("EngineSpeed", page[0].Data.Single().ChannelInformation.Name);
            project.Close();
        }

        [Fact]
        public void DatalogOpenedAtStartReachesLogPanelAndKeysChangePageAndZoom()
        {
            Log log = OpenRun();
            Assert.Equal("EngineSpeed", log.Data.Single().Name);
            ProjectTree tree = Field<LogPanel>("m_logPanel").Controls.OfType<ProjectTree>().Single();
            Assert.NotNull(tree.GetLogNode(log));

            // Two pages are added through the menu handler so that Tab has somewhere to move to.
            MethodInfo addPage = typeof(MainWindow).GetMethod("addNewPageMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic);
            addPage.Invoke(m_window, new object[] { null, EventArgs.Empty });
            addPage.Invoke(m_window, new object[] { null, EventArgs.Empty });
            TabControl tabs = Field<TabControl>("tabControl");
            TracePage page = (TracePage)tabs.TabPages[0];
            // Only page 0 gets a trace, the first channel of the first sub-log, so only that page
            // has a time range and a selection with data.
            page.NewTrace(log[0].First());
            KeystrokeInterceptor keys = m_window.Controls.OfType<KeystrokeInterceptor>().Single();
            // PreFilterMessage is called directly by send below, outside any message loop, with
            // interception switched on first.
            keys.Intercepting = true;
            Action<Keys, int> send = (key, message) =>
            {
                // The message carries the key code in WParam and has no window handle.
                Message m = Message.Create(IntPtr.Zero, message, (IntPtr)key, IntPtr.Zero);
                keys.PreFilterMessage(ref m);
            };
            // 0x0100 and 0x0101 are the Win32 key-down and key-up message codes.
            const int down = 0x0100, up = 0x0101;

            tabs.SelectedIndex = 0;
            // Tab moves from page 0 to page 1, and the next Tab wraps back to page 0.
            send(Keys.Tab, down);
            Assert.Equal(1, tabs.SelectedIndex);
            send(Keys.Tab, down);
            Assert.Equal(0, tabs.SelectedIndex);
            // With Shift held, Tab steps backwards from page 0 and wraps to the last page, index
            // 1; the Shift release is sent so later keys arrive unshifted.
            send(Keys.ShiftKey, down);
            send(Keys.Tab, down);
            send(Keys.ShiftKey, up);
            Assert.Equal(1, tabs.SelectedIndex);

            // This Tab returns to page 0, the page with a trace, before the zoom keys are sent.
            send(Keys.Tab, down);
            double span = page.Range.Span;
            // Escape clears the selection to a span of zero.
            send(Keys.Escape, down);
            Assert.Equal(0, page.Selection.Span);
            // Up halves the visible span and Down doubles it back; the comparisons use six decimal
            // places to allow for floating-point rounding.
            send(Keys.Up, down);
            Assert.Equal(span / 2, page.Range.Span, 6);
            send(Keys.Down, down);
            Assert.Equal(span, page.Range.Span, 6);

            // Shift+Left past the start moves the selection's start to 0 and keeps its end.
            // The selection shares the view's end boundary, as the page's data change sets it.
            page.Selection.EndBoundary = page.Range.EndBoundary;
            // Start 20 and span 1000 put the end at 1020; after Shift+Left the start must be 0
            // while the end stays at 1020.
            page.Selection.Set(20, 1000);
            send(Keys.ShiftKey, down);
            send(Keys.Left, down);
            send(Keys.ShiftKey, up);
            Assert.Equal(0, page.Selection.Start);
            Assert.Equal(1020, page.Selection.End, 6);
        }

        [Fact]
        public void ValueAxisLowerHandleDraggedBelowTheStartKeepsTheTop()
        {
            ValueAxisScroll scroll = new ValueAxisScroll();
            // Start 30 with span 40 ends at 70.
            scroll.Selection.Set(30, 40);
            // A drag of the lower handle moves the value down and widens the span by as much.
            scroll.Selection.Set(scroll.Selection.Value - 40, scroll.Selection.Span + 40);
            // The drag asks for start 30 − 40 = −10 and span 80; the start stops at 0 and the end
            // stays at 70, so the span becomes 70.
            Assert.Equal(0, scroll.Selection.Start);
            Assert.Equal(70, scroll.Selection.End);
        }

        [Fact]
        public void AfterPageRemovedDoubleClickedChannelLandsOnShownPage()
        {
            Log log = OpenRun();
            // Two pages are added and one is removed, which leaves a single page.
            MethodInfo addPage = typeof(MainWindow).GetMethod("addNewPageMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic);
            addPage.Invoke(m_window, new object[] { null, EventArgs.Empty });
            addPage.Invoke(m_window, new object[] { null, EventArgs.Empty });
            typeof(MainWindow).GetMethod("removeTabMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_window, new object[] { null, EventArgs.Empty });

            // A double-click on the log's first child node puts its channel on a page.
            OnNode(log, 0, "m_treeView_NodeMouseDoubleClick");

            TracePage shown = (TracePage)Field<TabControl>("tabControl").SelectedTab;
            // Assert.Same checks that the page holds the very DisplayData object of the log's
            // first sub-log, not an equal copy.
            Assert.Same(log[0].First(), shown[0].Data.Single());
        }

        [Fact]
        public void AfterLogDeletedOrSubLogHiddenDoubleClickedChannelLandsOnShownPage()
        {
            Log first = OpenRun();
            // Opening the same file twice more gives logs named run.csv_1 and run.csv_2.
            m_window.OpenFile(Path.Combine(m_dir, "run.csv"), false);
            m_window.OpenFile(Path.Combine(m_dir, "run.csv"), false);
            Project project = Field<Project>("m_project");
            Log second = project.Logs["run.csv_1"], third = project.Logs["run.csv_2"];
            TabControl tabs = Field<TabControl>("tabControl");
            // A double-click puts a channel of the second log on a page; then, after a page is
            // added, a channel of the first log is placed the same way.
            OnNode(second, 0, "m_treeView_NodeMouseDoubleClick");
            typeof(MainWindow).GetMethod("addNewPageMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_window, new object[] { null, EventArgs.Empty });
            OnNode(first, 0, "m_treeView_NodeMouseDoubleClick");

            // The shown page's log is deleted: the other page is shown and takes the channel.
            project.Delete(first);
            OnNode(second, 0, "m_treeView_NodeMouseDoubleClick");
            Assert.Equal(2, ((TracePage)tabs.SelectedTab).Count);

            // The sub-log of the only page is hidden: a new page takes the channel.
            second[0].Visible = false;
            OnNode(third, 0, "m_treeView_NodeMouseDoubleClick");
            // Single throws unless exactly one tab remains, and that tab's first trace must hold
            // the third log's channel.
            Assert.Same(third[0].First(), ((TracePage)tabs.TabPages.Cast<TabPage>().Single())[0].Data.Single());
        }

        [Fact]
        public void SaveOfANewProjectNamesItsFileInTheTitle()
        {
            OpenRun();
            string path = Path.Combine(m_dir, "saved.dl");
            // File > Save asks for a file; the answer is typed into Mono's dialog.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // The save dialog is matched by its title, and the timer stops once the dialog is
                // found so the path is typed and Save is clicked only once.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
                if (dialog != null)
                {
                    timer.Stop();
                    // The file name is typed into the second combo box of the dialog.
                    dialog.Controls.OfType<ComboBox>().ElementAt(1).Text = path;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                }
            };
            timer.Start();
            // The handler returns only after the dialog closes, so the timer is disposed after the
            // save has run.
            typeof(MainWindow).GetMethod("saveProjectMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_window, new object[] { null, EventArgs.Empty });
            timer.Dispose();

            // The title carries the saved file's name without its extension.
            Assert.Equal("Data Log Viewer - saved", m_window.Text);
            Assert.True(Field<ToolStripMenuItem>("saveProjectAsToolStripMenuItem").Enabled);
        }

        [Fact]
        public void SplitSubLogHiddenClosesItsPage()
        {
            Log log = OpenRun();
            // The split tool splits a log the project has registered (its imported copy).
            log.Split(new[] { 4000.0 });
            // The view-all handler, run on the log's first child node, opens one tab.
            OnNode(log, 0, "m_viewAllSubLogMenuItem_Click");
            TabControl tabs = Field<TabControl>("tabControl");
            Assert.Equal(1, tabs.TabCount);

            // Excluding that same node's sub-log closes the tab it opened and leaves none.
            OnNode(log, 0, "m_excludeSubLogMenuItem_Click");
            Assert.Equal(0, tabs.TabCount);
        }

        [Fact]
        public void SubLogScatterPageZoomsInAndOutWithTheToolbarButtons()
        {
            Log log = OpenRun();
            // 5 s is the time of the middle sample, which the index search must not take for a match.
            log.Split(new[] { 5000.0 });
            // A split at 5 s of the 10 s log gives two sub-logs of 5000 ms each.
            Assert.Equal(new[] { 5000.0, 5000.0 }, new[] { log[0].TimeSpan, log[1].TimeSpan });
            DisplayData second = log[1].First();
            // Times inside the second sub-log count from its start, so 2500 falls exactly on its
            // sample at index 5 (2500 / 500), and an exact hit gives the same index before and
            // after.
            Assert.Equal(new[] { 5, 5 }, new[] { second.GetIndexBefore(2500), second.GetIndexAfter(2500) });
            ScatterPage page = new ScatterPage();
            ChannelInformation speed = log.Data.Single();
            // The speed channel is used for all three axes; only the page's time range is checked
            // here.
            page.Set(log[1], speed, speed, speed);
            // The new-page handler is called directly with the page, as a request from the log
            // panel would call it.
            typeof(MainWindow).GetMethod("m_logPanel_CreateNewPage", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(m_window, new object[] { null, new com.Lorvabex.DataLogViewer.SwfUI.Events.DisplayPageEventArgs(page) });
            ToolStripButton zoomIn = Field<ToolStripButton>("toolStripButton1");
            ToolStripButton zoomOut = Field<ToolStripButton>("toolStripButton2");
            // A page that starts at its full range can zoom in but not out.
            Assert.True(zoomIn.Enabled);
            Assert.False(zoomOut.Enabled);

            zoomIn.PerformClick();
            // One zoom-in halves the range to half of the page's largest time span.
            Assert.Equal(page.MaximumTimeSpan / 2, page.Range.Span, 6);
            Assert.True(zoomOut.Enabled);

            zoomOut.PerformClick();
            // Zooming out again restores the full range, which disables the zoom-out button again.
            Assert.True(page.Range.IsFull);
            Assert.False(zoomOut.Enabled);
        }
    }
}

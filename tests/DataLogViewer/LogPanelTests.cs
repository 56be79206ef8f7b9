/*
 * Tests that run LogPanel's private context-menu handlers by reflection against a three-channel
 * project. The dialog each handler opens is answered from a WinForms timer that polls for the
 * first visible form of the expected type. A test selects the log's tree node, or one of its
 * sub-log or channel nodes, then invokes the handler and checks the log, project, tree or created
 * page afterwards. Other tests call dialog methods directly to check the input each dialog
 * refuses.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;
using com.Lorvabex.DataLogViewer.SwfUI.Dialogs;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.GenericLibrary.Tools;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using Xunit;

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// Drives LogPanel's context-menu handlers; each dialog they open is answered as a user would.
    /// </summary>
    public class LogPanelTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test starts from a freshly imported
        /// project and panel.
        /// </summary>
        private readonly Project m_project = Project.NewProject();
        private readonly LogPanel m_panel = new LogPanel(new KeystrokeInterceptor());
        private readonly Log m_log;

        public LogPanelTests()
        {
            // A 10 s log of three channels, a row every 500 ms.
            StringBuilder csv = new StringBuilder("%DataLog%\nDataLogRate : 100\nChannel : EngineSpeed\nType : EngineSpeed\n"
                + "Channel : CoolantTemp\nType : Temperature\nChannel : Throttle\nLog : 20240115 09:00:00\n");
            // Rows come every 500 ms from 0 to 10000 inclusive, 21 in all. EngineSpeed is 800 +
            // ms/10, CoolantTemp is 80 + whole seconds and Throttle is ms/100. At 10000 ms, row
            // 20, that gives 1800, 90 and 100.
            for (int ms = 0; ms <= 10000; ms += 500)
            {
                csv.AppendFormat("09:00:{0:00}.{1:000},{2},{3},{4}\n", ms / 1000, ms % 1000, 800 + ms / 10, 80 + ms / 1000, ms / 100);
            }
            // The CSV is imported as a virtual file named run, which is the key the log is read
            // back under.
            m_project.ImportFiles(new VirtualStickyFile("run", "CSV File", Encoding.ASCII.GetBytes(csv.ToString()), Encoding.ASCII, false), null);
            m_log = m_project.Logs["run"];
        }

        public void Dispose()
        {
            m_panel.Dispose();
        }

        private LogNode Tree
        {
            // Looked up again on every use, so the current node of the log is found after the
            // panel's tree changes.
            get { return m_panel.Controls.OfType<ProjectTree>().Single().GetLogNode(m_log); }
        }

        /// <summary>
        /// Selects the tree node of the log, or of its sub-log or channel, and runs a menu handler;
        /// the first dialog of type T it opens is handed to answer.
        /// </summary>
        private void Run<T>(string handler, object item, Action<T> answer) where T : Form
        {
            // ChangeProject fills the panel's tree before the node is looked up.
            m_panel.ChangeProject(m_project);
            TreeNode node = Tree;
            if (item != null)
            {
                // Single fails the test unless exactly one child node holds the given sub-log or
                // DisplayData; the null-conditional casts let one predicate cover both node kinds.
                node = node.Nodes.Cast<TreeNode>().Single(n => (n as SubLogNode)?.SubLog == item || (n as DisplayDataNode)?.DisplayData == item);
            }
            Invoke("ChangeSelectedNode", node);

            // A Forms timer ticks only while messages are pumped on this thread. That happens
            // inside a dialog's own message loop while Invoke is still waiting on the handler. The
            // timer stops before answer runs, so a dialog is answered once.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Only visible forms count, so hidden forms of the same type are passed over.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog != null)
                {
                    timer.Stop();
                    answer(dialog);
                }
            };
            timer.Start();
            Invoke(handler, null, EventArgs.Empty);
            // Disposed once the handler returns; if no matching dialog was ever shown, answer was
            // never called.
            timer.Dispose();
        }

        private void Invoke(string method, params object[] args)
        {
            // The handlers are private instance methods found by name; a misspelt name makes
            // GetMethod return null and the call throw NullReferenceException.
            typeof(LogPanel).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_panel, args);
        }

        /// <summary>
        /// Controls["m_okButton"] searches only the form's direct children, so the button must sit
        /// on the form itself.
        /// </summary>
        private static void ClickOK(Form dialog)
        {
            ((Button)dialog.Controls["m_okButton"]).PerformClick();
        }

        [Fact]
        public void RenamesLogAndSubLog()
        {
            // Splitting at 5000 ms gives sub-logs 0 and 1, and the second one is renamed.
            m_log.Split(new double[] { 5000 });
            Run<RenameDialog>("m_renameLogMenuItem_Click", null, d => { d.RenameString = "track"; ClickOK(d); });
            Run<RenameDialog>("m_renameSubLogMenuItem_Click", m_log[1], d => { d.RenameString = "lap 2"; ClickOK(d); });

            Assert.Equal("track", m_log.Name);
            // The project's Logs collection now finds the same Log object under its new name.
            Assert.Same(m_log, m_project.Logs["track"]);
            Assert.Equal("lap 2", m_log[1].Name);

            // A second rename, after the tree was rebuilt, reaches the log's new node.
            Run<RenameDialog>("m_renameLogMenuItem_Click", null, d => { d.RenameString = "track 2"; ClickOK(d); });
            Assert.Equal("track 2", Tree.Text);
        }

        [Fact]
        public void RenamedSubLogKeepsItsNameInTheTreeAfterFilter()
        {
            m_log.Split(new double[] { 5000 });
            Run<RenameDialog>("m_renameSubLogMenuItem_Click", m_log[1], d => { d.RenameString = "lap 2"; ClickOK(d); });
            // Both halves last 5 s, so a 1 s filter hides neither; the check is that the rename
            // made after filtering shows on the node of m_log[1].
            Run<SubLogFilterDialog>("m_filterSubLogsLogMenuItem_Click", null, d => { d.SecondsFilter = 1; ClickOK(d); });
            Run<RenameDialog>("m_renameSubLogMenuItem_Click", m_log[1], d => { d.RenameString = "lap 3"; ClickOK(d); });

            Assert.Equal("lap 3", Tree.Nodes.OfType<SubLogNode>().Single(n => n.SubLog == m_log[1]).Text);
        }

        [Fact]
        public void UnitTypeChangedOnChannelOnTraceThenPagePaints()
        {
            DisplayData throttle = m_log[0].Cast<DisplayData>().Single(d => d.ChannelInformation.Name == "Throttle");
            using (TracePage page = new TracePage())
            {
                page.NewTrace(throttle);
                Run<DisplayDataPropertiesDialog>("traceDataPropteriesMenuItem_Click", throttle, d =>
                {
                    ((ComboBox)d.Controls["m_unitTypeComboBox"]).SelectedIndex = 2;
                    ClickOK(d);
                });

                Assert.Equal("Percentage", throttle.ChannelInformation.ScaleGroup);
                // Painting the trace after its channel's unit type changed must not throw; no
                // drawn pixel is checked.
                page.CreateControl();
                page[0].DrawToBitmap(new Bitmap(400, 200), new Rectangle(0, 0, 400, 200));
            }
        }

        [Fact]
        public void SplitMakesSplitLogOfPieces()
        {
            Run<SplitLogDialog>("m_splitLogMenuItem_Click", null, d =>
            {
                Assert.Empty(d.SplitTimes);
                // Times are added out of order, yet the pieces come out sorted: 0 to 4000, 4000 to
                // 7000 and 7000 to 10000.
                Assert.True(d.AddSplitTime(7000));
                Assert.True(d.AddSplitTime(4000));
                ClickOK(d);
            });

            // The pieces go into a new log named with a _Split suffix, while the original keeps
            // its single sub-log.
            Log split = m_project.Logs["run_Split"];
            Assert.Equal(new double[] { 0, 4000, 7000 }, split.Select(s => s.StartTime));
            Assert.Equal(new double[] { 4000, 7000, 10000 }, split.Select(s => s.EndTime));
            Assert.Equal(1, m_log.Count);
        }

        [Fact]
        public void FilterHidesShortSubLogs()
        {
            m_log.Split(new double[] { 2000 });
            // With a split at 2000 ms the first sub-log lasts 2 s, under the 3 s filter, and is
            // hidden; the second lasts 8 s and stays visible.
            Run<SubLogFilterDialog>("m_filterSubLogsLogMenuItem_Click", null, d => { d.SecondsFilter = 3; ClickOK(d); });

            Assert.False(m_log[0].Visible);
            Assert.True(m_log[1].Visible);
        }

        [Fact]
        public void ScatterOfLogAndSubLogHasChosenAxes()
        {
            m_log.Split(new double[] { 5000 });
            ScatterPage page = null;
            // The page is captured from the CreateNewPage event the handler raises.
            m_panel.CreateNewPage += (s, e) => page = (ScatterPage)e.Page;
            // Indices 2, 0 and 1 are expected to pick Throttle, EngineSpeed and CoolantTemp,
            // following the channels' order in the log.
            Action<ScatterDesignDialog> pick = d =>
            {
                ((ComboBox)d.Controls["m_xComboBox"]).SelectedIndex = 2;
                ((ComboBox)d.Controls["m_yComboBox"]).SelectedIndex = 0;
                ((ComboBox)d.Controls["m_zComboBox"]).SelectedIndex = 1;
                ClickOK(d);
            };

            Run("m_scatterLogMenuItem_Click", null, pick);
            Assert.Same(m_log, page.Log);
            Assert.Equal(new[] { "Throttle", "EngineSpeed", "CoolantTemp" }, new[] { page.XAxis.Name, page.YAxis.Name, page.ZAxis.Name });

            // The same answer given to the sub-log menu makes a scatter of m_log[1] alone, on the
            // same axes.
            Run("m_scatterSubLogMenuItem_Click", m_log[1], pick);
            Assert.Same(m_log[1], page.subLog);
            Assert.Equal("Throttle", page.XAxis.Name);
        }

        [Fact]
        public void ScaleGroupsSetOnChannelsAndMathChannels()
        {
            MathChannelInformation math = new MathChannelInformation("Double", m_log.Data.GetThreadInformation(0).UnitType);
            math.SetEquation("{0}*2", TimeOperation.None, m_log.Data.GetThreadInformation(0));
            m_log.AddMathThread(math);

            Run<ChannelGroupsDialog>("m_scaleGroupsLogMenuItem_Click", null, d =>
            {
                DataGridView grid = (DataGridView)d.Controls["m_groupGrid"];
                // Column 1 lists the channel names with the math channel last; column 2 takes the
                // typed scale group.
                Assert.Equal(new[] { "EngineSpeed", "CoolantTemp", "Throttle", "Double" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
                grid.Rows[1].Cells[2].Value = "Engine";
                grid.Rows[3].Cells[2].Value = "Engine";
                ClickOK(d);
            });

            // Channel 1 is CoolantTemp; channel 0 keeps its own group, EngineSpeed, because its
            // row was left untouched.
            Assert.Equal("Engine", m_log.Data.GetThreadInformation(1).ScaleGroup);
            Assert.Equal("Engine", math.ScaleGroup);
            Assert.Equal("EngineSpeed", m_log.Data.GetThreadInformation(0).ScaleGroup);
        }

        [Fact]
        public void AddMathRefusesEquationsThatDoNotParse()
        {
            ChannelInformation[] variables = { m_log.Data.GetThreadInformation(0), m_log.Data.GetThreadInformation(2) };
            string[] refusals = new string[2];
            Run<EditMathChannelDialog>("m_addMathLogMenuItem_Click", null, d =>
            {
                d.ChannelName = "Sum";
                for (int i = 0; i < 2; i++)
                {
                    // Checked off the UI thread, so an equation that hangs the parser fails here.
                    d.SetValues(new[] { "{0} * (", "{0} * abc" }[i], variables, false, m_log);
                    Task<string> check = Task.Run(() => d.ValidateValues());
                    // A check that does not finish within 5 s is recorded as hangs, which then
                    // fails the equality below.
                    refusals[i] = check.Wait(5000) ? check.Result : "hangs";
                }
                // A valid equation is set last so that the OK click adds the Sum channel.
                d.SetValues("{0} + {1}", variables, false, m_log);
                ClickOK(d);
            });

            Assert.Equal(new[] { Messages.EquationNotValid, Messages.EquationNotValid }, refusals);
            DisplayData sum = m_log[0][m_log.GetMathChannelList().Single()];
            // Row 20 is at 10000 ms: EngineSpeed 1800 plus Throttle 100.
            Assert.Equal(1800f + 100, sum[20].Value);
        }

        [Fact]
        public void TraceOfChannelsWithoutDisplayBoundsSpansTheirData()
        {
            // The math channel has UnitType Raw, and viewing sub-log 1 is expected to trace all
            // four channels.
            m_log.Split(new double[] { 5000 });
            MathChannelInformation math = new MathChannelInformation("Double", UnitType.Raw);
            math.SetEquation("{0}*2", TimeOperation.None, m_log.Data.GetThreadInformation(0));
            m_log.AddMathThread(math);
            TracePage page = null;
            m_panel.CreateNewPage += (s, e) => page = (TracePage)e.Page;
            // The answer does nothing, because the handler is expected to create a trace page
            // rather than wait on a dialog.
            Run<Form>("m_viewAllSubLogMenuItem_Click", m_log[1], f => { });

            Assert.Equal(4, page[0].Data.Count);
            foreach (DisplayData data in page[0].Data)
            {
                TraceDataModel.ValueMaxMin shown = page[0].Data.GetMaxMins(data.ChannelInformation.ScaleGroup);
                TraceDataModel.ValueMaxMin range = page[0].Data.GetAbsoluteMaxMins(data.ChannelInformation.ScaleGroup);
                // For each scale group, the shown bounds must equal the data's absolute minimum
                // and maximum.
                Assert.Equal(new[] { range.min, range.max }, new[] { shown.min, shown.max });
            }
        }

        [Fact]
        public void RightClickOnANodeOpensThatNodesMenu()
        {
            m_panel.ChangeProject(m_project);
            TreeNode node = Tree;
            TreeView tree = node.TreeView;
            // A right click two pixels inside the node's bounds, so the hit test lands on the log
            // node.
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0);
            // OnMouseDown is protected on Control, so it is called by reflection to simulate the
            // click without a real mouse.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { click });
            // The tree's context menu is expected to become the panel's private log menu.
            Assert.Same(typeof(LogPanel).GetField("m_logMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_panel), tree.ContextMenuStrip);
        }

        [Fact]
        public void RenameRefusesEmptyAndFileNameCharacters()
        {
            Assert.Equal(Messages.NameNotEmptyString, RenameDialog.CheckName(string.Empty));
            // The refusal names the offending character once, after a space, even though the name
            // holds two slashes.
            Assert.Equal(Messages.NameCannotContain + " /", RenameDialog.CheckName("a/b/c"));
            Assert.Null(RenameDialog.CheckName("lap 2"));
        }

        [Fact]
        public void SplitRefusesTimesOutsideTheLog()
        {
            SplitLogDialog dialog = new SplitLogDialog();
            dialog.Log = m_log;

            // Times below zero or past the log's TimeSpan are refused and not added to SplitTimes.
            Assert.False(dialog.AddSplitTime(-1));
            Assert.False(dialog.AddSplitTime(m_log.Data.TimeSpan + 1));
            Assert.Empty(dialog.SplitTimes);
        }
    }
}

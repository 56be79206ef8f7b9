/*
 * Builds a two-channel log in memory and drives the print dialog and the options dialog against
 * it, then checks the acceleration unit conversion. The constructor imports a generated CSV into a
 * fresh project and keeps its only log, and Channel looks a channel up by name in that log's first
 * sub-log. The print check renders onto a bitmap and inspects its pixels. The unit checks change
 * the global unit manager and restore its selection in finally blocks, so later tests read the
 * default units.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;
using com.Lorvabex.DataLogViewer.SwfUI.Dialogs;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using Xunit;

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// The main window's print and options dialogs, over a log of an engine speed and a pressure
    /// channel.
    /// </summary>
    public class MainDialogTests
    {
        /// <summary>
        /// xUnit builds one instance per test, so this log is rebuilt for each test and no test
        /// sees another's changes to it.
        /// </summary>
        private readonly Log m_log;

        public MainDialogTests()
        {
            // The header declares a 100 ms log rate and two channels, EngineSpeed and MAP of type
            // Pressure, followed by one section line.
            StringBuilder csv = new StringBuilder("%DataLog%\nDataLogRate : 100\nChannel : EngineSpeed\nType : EngineSpeed\n"
                + "Channel : MAP\nType : Pressure\nLog : 20240115 09:00:00\n");
            // Samples every 500 ms over 10 s give 21 rows; at ms 1500 the row has seconds field
            // 01, millisecond field 500, speed 800 + 150 = 950 and pressure 100 + 7 = 107, because
            // the division is on integers.
            for (int ms = 0; ms <= 10000; ms += 500)
            {
                csv.AppendFormat("09:00:{0:00}.{1:000},{2},{3}\n", ms / 1000, ms % 1000, 800 + ms / 10, 100 + ms / 200);
            }
            Project project = Project.NewProject();
            // The file name given here, "run", becomes the log's key that is read back on the next
            // line.
            project.ImportFiles(new VirtualStickyFile("run", "CSV File", Encoding.ASCII.GetBytes(csv.ToString()), Encoding.ASCII, false), null);
            m_log = project.Logs["run"];
        }

        private DisplayData Channel(string name)
        {
            // First throws if the first sub-log has no channel of that name, so a misspelt name
            // fails the test at once.
            return m_log[0].First(d => d.ChannelInformation.Name == name);
        }

        [Fact]
        public void PrintedPageHasHeaderAboveTheTraces()
        {
            TracePage page = new TracePage();
            page.Size = new Size(800, 500);
            page.NewTrace(Channel("MAP"));
            page.PrintDescription = "track day";
            PrintScreenDialog dialog = new PrintScreenDialog();
            dialog.PrintItem = page;

            // An A4 page in hundredths of an inch with one inch margins, as the printer hands it.
            using (Bitmap bitmap = new Bitmap(827, 1169))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // The margin bounds start at 100,100 and are 627 by 969, so the printable area
                // ends at x 727 and y 1069; the page bounds cover the whole bitmap.
                PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), null);
                // The private page handler is called directly with a null sender, so no printer or
                // preview is involved.
                typeof(PrintScreenDialog).GetMethod("m_printDocument_PrintPage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, e });

                // The header is black text on white; the page's traces are drawn in colour below it.
                Func<int, int, Func<Color, bool>, bool> any = (top, bottom, match) =>
                    Enumerable.Range(100, 627).Any(x => Enumerable.Range(top, bottom - top).Any(y => match(bitmap.GetPixel(x, y))));
                // A pixel counts as coloured when its channels differ; black, white and greys do
                // not count.
                Func<Color, bool> coloured = c => c.R != c.G || c.G != c.B;
                // A dark pixel in the first 12 rows inside the top margin shows that the header
                // text was drawn there.
                Assert.True(any(100, 112, c => c.R < 64));
                // Nothing coloured down to y 130, which includes the top margin and the header
                // band, so the traces start lower.
                Assert.False(any(0, 130, coloured));
                Assert.True(any(130, 1069, coloured));
            }
        }

        [Fact]
        public void OptionsOkConvertsChannelsToTheChosenUnit()
        {
            UnitManager units = UnitManager.GlobalUnitManager;
            ChannelInformation map = Channel("MAP").ChannelInformation;
            // The converted text is captured before the dialog changes the unit, so the later
            // assertion can show that it first read kPa.
            string kPa = map.GetConvertedValue(150);
            OptionsDialog dialog = new OptionsDialog();
            dialog.UnitConverters = units;

            // ShowDialog blocks in a modal loop, and this timer ticks on the UI thread inside that
            // loop. It polls until the dialog is shown with rows, then stops itself so the edit
            // and the OK click happen only once.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                DataGridView grid = dialog.Controls.Find("dataGridView", true).OfType<DataGridView>().FirstOrDefault();
                if (dialog.Visible && grid != null && grid.Rows.Count > 0)
                {
                    timer.Stop();
                    // Single throws unless exactly one row's first cell reads Pressure, so a
                    // missing or repeated unit group fails here.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Pressure").Cells[1].Value = "psi";
                    ((Button)dialog.Controls["m_okButton"]).PerformClick();
                }
            };
            timer.Start();
            try
            {
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.EndsWith(" kPa", kPa);
                Assert.EndsWith(" psi", map.GetConvertedValue(150));
                Assert.Contains("Pressure.psi", UnitSettings.Default.SelectedUnits);
            }
            finally
            {
                timer.Dispose();
                // The unit manager is global, so the pressure unit is set back to kPa and saved,
                // leaving later tests and the stored settings as they were.
                units.SetSelectedGroupItem(units.GetItem(units.GetGroup("Pressure"), "kPa"));
                units.Save();
            }
        }

        [Fact]
        public void GForceReadsAccelerationDividedByGravity()
        {
            ChannelInformation accel = new ChannelInformation("Accel", UnitType.Acceleration);
            UnitManager units = UnitManager.GlobalUnitManager;
            try
            {
                // A raw 1000 reads 100.0 m/s², one tenth of the raw value.
                Assert.Equal("100.0 m/s²", accel.GetConvertedValue(1000));
                units.SetSelectedGroupItem(units.GetItem(units.GetGroup("Acceleration"), "G - Force"));
                // 100 m/s² divided by gravity, about 9.81, gives the expected 10.19 g.
                Assert.Equal("10.19 g", accel.GetConvertedValue(1000));
            }
            finally
            {
                // Resets the global selection so later acceleration conversions read m/s² again.
                units.SetSelectedGroupItem(units.GetItem(units.GetGroup("Acceleration"), "m/s²"));
            }
        }
    }
}

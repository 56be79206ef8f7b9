/*
 * Exercises the project layer end to end: importing CSV logs, saving a project package and
 * reopening it, exporting a log, math channels, and the messages shown when input is refused. Each
 * test writes its input into its own temp folder and imports it into a new project. MessageOf runs
 * an action while a timer closes any message box and keeps its text, so the error paths can be
 * checked against the resource strings that Message reads. Several checks switch the current
 * culture to one with a decimal comma and restore it in finally, since parsing and saving must not
 * depend on the machine's number format. The last check drives the main window's new-project
 * handler.
 */
using System;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using Xunit;

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// The data jobs through Core.Project as the main window drives them: import, save and open,
    /// export, and the error paths they rest on.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        // Two sections; the second starts after 13:00 (read with the 24-hour clock).
        private const string Csv = "%DataLog%\r\nSoftware : ESP\r\nDataLogRate : 100\r\nDownloadDateTime : 20240115 15:30:00\r\n" +
            "Channel : EngineSpeed\r\nID : 1\r\nType : EngineSpeed\r\nDisplayMaxMin : 8000,0\r\nChannel : CoolantTemp\r\nType : Temperature\r\n" +
            "Log : 20240115 09:00:00\r\n09:00:00.000,850,80.5\r\n09:00:00.100,900,80.6\r\n09:00:00.200,,80.7\r\n" +
            "Log : 20240115 14:05:00\r\n14:05:00.000,2000,90\r\n14:05:00.500,2500,91\r\n";

        /// <summary>
        /// Each test instance gets its own folder, which Dispose removes with its contents.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "dlv-project-" + Guid.NewGuid().ToString("N"));

        public ProjectTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(m_dir, name);
            // WriteAllText writes UTF-8 without a byte order mark by default, so the file holds
            // the text exactly as given, CRLF line ends included.
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Runs the action; a message box it shows is closed and its text returned (null if none).
        /// </summary>
        private static string MessageOf(Action action)
        {
            // Set from the timer's tick, which runs on the UI thread during the message box's
            // modal loop, and read only after the action returns.
            string text = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    // The text is read from a private field of the box form before the box is
                    // closed.
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Close();
                }
            };
            timer.Start();
            action();
            // Disposing the timer after the action also stops it when no box appeared.
            timer.Dispose();
            return text;
        }

        private static string Message(string key)
        {
            // A new ResourceManager reads the named string from the Messages resources in
            // Project's assembly, for the current UI culture.
            return new ResourceManager("com.Lorvabex.DataLogViewer.Resources.Messages", typeof(Project).Assembly).GetString(key);
        }

        private static Project Import(string path)
        {
            Project project = Project.NewProject();
            // The import must show no message box; any message fails the test here.
            Assert.Null(MessageOf(() => project.ImportFile(path)));
            return project;
        }

        private static string Values(DisplayData data)
        {
            // Each sample renders as value@time, joined by spaces, for example "850@0 900@100".
            return string.Join(" ", Enumerable.Range(0, data.Count).Select(i => data[i].Value + "@" + data[i].Time));
        }

        [Fact]
        public void ImportsDatalogWithChannelsValuesAndUnitTypes()
        {
            Log log = Import(Write("run.csv", Csv)).Logs["run.csv"];

            Assert.Equal(new[] { "EngineSpeed", "CoolantTemp" }, log.Data.Select(c => c.Name).ToArray());
            Assert.Equal(new[] { UnitType.EngineSpeed, UnitType.Temperature }, log.Data.Select(c => c.UnitType).ToArray());
            // DisplayMaxMin lists the maximum first, so channel 0 has a display maximum of 8000.
            Assert.Equal(8000, log.Data.GetThreadInformation(0).DisplayMaximum);
            Assert.Equal(2, log.Data.SectionCount);
            // Hour 15 shows that the download time in the header is read on the 24-hour clock.
            Assert.Equal(15, log.Data.DownloadDate.Hour);
            // The second section follows the first after the log rate (100 ms), then runs on real time.
            Assert.Equal("850@0 900@100 2000@300 2500@800", Values(log[0][0]));
            // The third row's empty speed cell leaves speed without a sample at 200, while coolant
            // keeps 80.7 there.
            Assert.Equal("80.5@0 80.6@100 80.7@200 90@300 91@800", Values(log[0][1]));

            // On a machine whose decimal separator is not a dot, a later section on the next day
            // that runs across the first log's start hour keeps its rows and their real gaps.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // French formatting uses a comma as the decimal separator, so values such as 80.5 in
            // the file must still be read with a dot.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                // A third section is appended: its first row comes 100 ms after the last one (800
                // + 100 = 900), and its second row keeps the real one-second gap and lands at
                // 1900.
                log = Import(Write("days.csv", Csv + "Log : 20240116 08:59:59\r\n08:59:59.500,3000,92.5\r\n09:00:00.500,3100,93\r\n")).Logs["days.csv"];
            }
            finally
            {
                // The culture is restored even if the import throws, so later tests run under the
                // machine's own formatting.
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal("80.5@0 80.6@100 80.7@200 90@300 91@800 92.5@900 93@1900", Values(log[0][1]));
        }
    

        [Fact]
        public void SavesAndOpensProjectWithLogSettingsAndPages()
        {
            string path = Path.Combine(m_dir, "project.dl");
            Project project = Import(Write("run.csv", Csv));
            Log log = project.Logs["run.csv"];
            // A split at 250 ms makes sub-logs that start at 0 and at 250, so log[1] holds the
            // section that begins at 300.
            log.Split(new double[] { 250 });
            // The name, color, filter level and scale group are set to values other than the
            // defaults, so the reopened project shows whether each one was saved.
            log[1].Name = "Afternoon";
            log[1][0].Color = Color.FromArgb(255, 1, 2, 3);
            log[1][1].FilterLevel = 3;
            log.Data.GetThreadInformation(1).ScaleGroup = "Temps";
            TracePage tracePage = new TracePage();
            tracePage.Text = "Engine";
            tracePage.NewTrace(log[1][0]);
            ScatterPage scatterPage = new ScatterPage();
            scatterPage.Set(log, log.Data.GetThreadInformation(0), log.Data.GetThreadInformation(1), log.Data.GetThreadInformation(0));
            project.Pages.Add(tracePage);
            project.Pages.Add(scatterPage);
            // Closing the unsaved project asks whether to save; closing that question keeps it open.
            bool closed = true;
            // Close returns false when the save question is closed without an answer, and the
            // question must be the DoYouWantToSave resource.
            Assert.Equal(Message("DoYouWantToSave"), MessageOf(() => closed = project.Close()));
            Assert.False(closed);
            // File > Save As gives the package its file; Save then writes it with every setting.
            project.ProjectFile.SaveAs(path);
            Assert.Equal(DialogResult.OK, project.Save());

            ProjectLoadReport report;
            Project opened = Project.OpenProject(path, out report);
            Assert.Equal(ProjectLoadReport.OK, report);
            Log back = opened.Logs["run.csv"];
            Assert.Equal(new[] { "EngineSpeed", "CoolantTemp" }, back.Data.Select(c => c.Name).ToArray());
            Assert.Equal(UnitType.Temperature, back.Data.GetThreadInformation(1).UnitType);
            Assert.Equal("Temps", back.Data.GetThreadInformation(1).ScaleGroup);
            // The sub-log start times must come back as 0 and 250.
            Assert.Equal(new[] { 0.0, 250.0 }, back.Select(s => s.StartTime).ToArray());
            Assert.Equal("Afternoon", back[1].Name);
            // Colors are compared through ToArgb because Color equality also compares whether a
            // color is named, not only its value.
            Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), back[1][0].Color.ToArgb());
            Assert.Equal(3, back[1][1].FilterLevel);
            // The sample values and times of both sub-logs must read back unchanged.
            Assert.Equal(Values(log[1][0]), Values(back[1][0]));
            Assert.Equal(Values(log[0][1]), Values(back[0][1]));

            TracePage traceBack = opened.Pages.OfType<TracePage>().Single();
            Assert.Equal("Engine", traceBack.Text);
            // Same means that the reopened page links to the reopened log's own data object.
            Assert.Same(back[1][0], traceBack[0].Data.Single());
            ScatterPage scatterBack = opened.Pages.OfType<ScatterPage>().Single();
            Assert.Same(back, scatterBack.Log);
            // The scatter page was given the second channel for its Y axis, so the reopened Y axis
            // must be CoolantTemp.
            Assert.Equal("CoolantTemp", scatterBack.YAxis.Name);
        }

        [Fact]
        public void FractionalTimesSavedHereReadTheSameOnADecimalCommaMachine()
        {
            string path = Path.Combine(m_dir, "project.dl");
            Project project = Import(Write("run.csv", Csv));
            Log log = project.Logs["run.csv"];
            // Fractional values are saved under the current culture and read back under German
            // formatting, where the comma is the decimal separator; 250.5 must come back as 250.5.
            log.Split(new double[] { 250.5 });
            TracePage page = new TracePage();
            page.NewTrace(log[1][0]);
            // A note named Shift at 400.5 with a length of 2.5 is added to the page's first trace.
            page[0].AddNote("Shift", 400.5, 2.5);
            project.Pages.Add(page);
            project.ProjectFile.SaveAs(path);
            Assert.Equal(DialogResult.OK, project.Save());

            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ProjectLoadReport report;
                Project opened = Project.OpenProject(path, out report);
                Assert.Equal(250.5, opened.Logs["run.csv"][1].StartTime);
                InfomationNote note = opened.Pages.OfType<TracePage>().Single()[0].Notes.Single();
                Assert.Equal(new[] { 400.5, 2.5 }, new[] { note.Time, note.Length });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EverySaveWritesTheLastLogSettingsAlsoAfterALogRename()
        {
            string path = Path.Combine(m_dir, "project.dl");
            Project project = Import(Write("run.csv", Csv));
            project.ProjectFile.SaveAs(path);
            ProjectLoadReport report;
            Project opened = null;
            // Two saves into the same file with different scale groups show that each save
            // replaces the stored setting rather than keeping the first one.
            foreach (string group in new[] { "Temps", "Heat" })
            {
                project.Logs["run.csv"].Data.GetThreadInformation(1).ScaleGroup = group;
                Assert.Equal(DialogResult.OK, project.Save());
                opened = Project.OpenProject(path, out report);
                Assert.Equal(group, opened.Logs["run.csv"].Data.GetThreadInformation(1).ScaleGroup);
            }
            // A log of the opened file, renamed: its settings are saved under the new name.
            Log log = opened.Logs["run.csv"];
            log.Name = "Morning";
            log.Data.GetThreadInformation(1).ScaleGroup = "Cold";
            // Saving through the reopened project writes back to the same path.
            Assert.Equal(DialogResult.OK, opened.Save());
            // Reading the log by its new name, Morning, must find the group Cold.
            Assert.Equal("Cold", Project.OpenProject(path, out report).Logs["Morning"].Data.GetThreadInformation(1).ScaleGroup);
        }

        [Fact]
        public void LogRenamedAfterASaveIsSavedUnderItsNewNameOnly()
        {
            string path = Path.Combine(m_dir, "project.dl");
            Project project = Import(Write("logA.csv", Csv));
            project.ProjectFile.SaveAs(path);
            // A second log is imported after the package already has a file, and is then saved
            // with it.
            Assert.Null(MessageOf(() => project.ImportFile(Write("logB.csv", Csv))));
            Assert.Equal(DialogResult.OK, project.Save());
            // The rename comes after that save, so the next save must drop the old name.
            project.Logs["logB.csv"].Name = "RunB";
            Assert.Equal(DialogResult.OK, project.Save());
            ProjectLoadReport report;
            // Exactly two logs in this order; a leftover logB.csv entry would make a third.
            Assert.Equal(new[] { "logA.csv", "RunB" }, Project.OpenProject(path, out report).Logs.Select(l => l.Name).ToArray());
        }

        [Fact]
        public void ExportsLogAsTheImportedCsv()
        {
            Project project = Import(Write("run.csv", Csv));
            string path = Path.Combine(m_dir, "export.csv");
            project.Export(project.Logs["run.csv"], path);
            // The export must reproduce the imported text exactly, header lines and CRLF line ends
            // included.
            Assert.Equal(Csv, File.ReadAllText(path));
        }

        [Fact]
        public void FirstLineOfNeitherFormatReportsFileCorrupt()
        {
            Project project = Project.NewProject();
            // The first line is not the %DataLog% header.
            string text = MessageOf(() => project.ImportFile(Write("bad.csv", "Time,RPM\r\n0,850\r\n")));
            // The message is the FileCorrupt resource formatted with the file's name.
            Assert.Equal(string.Format(Message("FileCorrupt"), "bad.csv"), text);
            // Nothing from the refused file stays in the project.
            Assert.Equal(0, project.Logs.Count);
        }

        [Fact]
        public void RefusedDatalogIsNotKeptInTheProject()
        {
            Project project = Project.NewProject();
            // Only the second section line is changed, to a timestamp layout that the importer
            // refuses; the rest of the file is valid.
            string text = MessageOf(() => project.ImportFile(Write("bad.csv", Csv.Replace("Log : 20240115 14:05:00", "Log : 2024-01-15"))));
            Assert.Equal(string.Format(Message("FileCorrupt"), "bad.csv"), text);
            // The project package has no entry under the refused file's name.
            Assert.Null(project.ProjectFile["bad.csv"]);
            // The project is as it was, so closing it asks nothing.
            Assert.Null(MessageOf(() => Assert.True(project.Close())));
        }

        [Fact]
        public void DamagedProjectFileIsNotOpened()
        {
            string path = Path.Combine(m_dir, "damaged.dl");
            Project project = Import(Write("run.csv", Csv));
            project.ProjectFile.SaveAs(path);
            byte[] bytes = File.ReadAllBytes(path);
            // Keeping only the first half of the bytes (integer division) cuts the package short.
            File.WriteAllBytes(path, bytes.Take(bytes.Length / 2).ToArray());

            ProjectLoadReport report;
            // Opening returns null and reports FileCorrupt through the out parameter.
            Assert.Null(Project.OpenProject(path, out report));
            Assert.Equal(ProjectLoadReport.FileCorrupt, report);
        }

        [Fact]
        public void LogWithNameAlreadyInProjectIsImportedUnderANewName()
        {
            string path = Write("run.csv", Csv);
            Project project = Import(path);
            // Importing the same path again must not raise a message box.
            Assert.Null(MessageOf(() => project.ImportFile(path)));
            // The second copy gets the suffix _1, and the package gets an entry under that name.
            Assert.Equal(new[] { "run.csv", "run.csv_1" }, project.Logs.Select(l => l.Name).ToArray());
            Assert.NotNull(project.ProjectFile["run.csv_1"]);
        }

        [Fact]
        public void EquationThatDoesNotParseGivesAnEmptyChannel()
        {
            Log log = Import(Write("run.csv", Csv)).Logs["run.csv"];
            MathChannelInformation info = new MathChannelInformation("Bad", UnitType.Raw);
            // The x is neither a number nor a {n} placeholder, so the equation does not parse; the
            // channel still exists, with zeros at each speed sample time: 0, 100, 300 and 800.
            info.SetEquation("{0}*x", TimeOperation.None, log.Data.GetThreadInformation(0));
            log.AddMathThread(info);
            Assert.Equal("0@0 0@100 0@300 0@800", Values(log[0][info]));
        }

        [Fact]
        public void MathChannelEndsWithItsShortestChannel()
        {
            // A has the values 10 and 30; C has 5 and then an empty cell, so C has only one
            // sample.
            Log log = Import(Write("math.csv", "%DataLog%\r\nChannel : A\r\nChannel : C\r\nLog : 20240115 09:00:00\r\n" +
                "09:00:00.000,10,5\r\n09:00:00.100,30,\r\n")).Logs["math.csv"];
            MathChannelInformation sum = new MathChannelInformation("Sum", UnitType.Raw);
            sum.SetEquation("{0}+{1}", TimeOperation.None, log.Data.GetThreadInformation("A"), log.Data.GetThreadInformation("C"));
            log.AddMathThread(sum);
            // Only the first row has both inputs, which gives 10 + 5 = 15 at time 0.
            Assert.Equal("15@0", Values(log[0][sum]));
        }

        [Fact]
        public void MathChannelStatisticsAreThoseOfItsSamples()
        {
            // The raw P values are 2013, 1513, 1813 and 1813.
            Log log = Import(Write("math.csv", "%DataLog%\r\nChannel : A\r\nChannel : P\r\nType : Pressure\r\nLog : 20240115 09:00:00\r\n" +
                "09:00:00.000,10,2013\r\n09:00:00.100,30,1513\r\n09:00:00.200,40,1813\r\n09:00:00.300,45,1813\r\n")).Logs["math.csv"];
            // Worked out in kPa (raw 2013 reads 100 kPa) and stored raw again, once.
            MathChannelInformation pressure = new MathChannelInformation("Pressure", UnitType.Pressure);
            pressure.SetEquation("{0}", TimeOperation.None, log.Data.GetThreadInformation("P"));
            log.AddMathThread(pressure);
            DisplayData data = log[0][pressure];
            // The raw values come back unchanged after the conversion to kPa and back.
            Assert.Equal("2013@0 1513@100 1813@200 1813@300", Values(data));
            // The maximum and minimum points come from those samples: 2013 and 1513.
            Assert.Equal(new[] { 2013f, 1513f }, new[] { data.MaximumPoint.Value, data.MinimumPoint.Value });
            MathChannelInformation rate = new MathChannelInformation("Rate", UnitType.Raw);
            // Differentiate turns the values of A into a rate channel.
            rate.SetEquation("{0}", TimeOperation.Differentiate, log.Data.GetThreadInformation("A"));
            log.AddMathThread(rate);
            data = log[0][rate];
            // The stored Average must equal the mean of the channel's own samples to three
            // decimals.
            Assert.Equal(Enumerable.Range(0, data.Count).Average(i => data[i].Value), data.Average, 3);
        }

        [Fact]
        public void NewProjectLeavesTheLogPanelNoOldPage()
        {
            using (DataLogViewer.MainWindow window = new DataLogViewer.MainWindow())
            {
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                LogPanel panel = (LogPanel)typeof(DataLogViewer.MainWindow).GetField("m_logPanel", flags).GetValue(window);
                Project project = (Project)typeof(DataLogViewer.MainWindow).GetField("m_project", flags).GetValue(window);
                TracePage page = new TracePage();
                project.Pages.Add(page);
                // The log panel is given a page of the current project as its selected page before
                // the new-project handler runs.
                panel.SelectedDisplayPage = page;
                typeof(DataLogViewer.MainWindow).GetMethod("newProjectMenuItem_Click", flags).Invoke(window, new object[] { null, EventArgs.Empty });
                // After the handler, the panel must no longer point at the old project's page.
                Assert.Null(panel.SelectedDisplayPage);
            }
        }
    }
}

/*
 * Tests that fill the import, datalog converter, math channel and channel property dialogs through
 * their public setters or their named child controls, then check what the program builds from the
 * results. xUnit makes a new instance per test, so each test gets its own temporary folder,
 * created in the constructor and removed with its contents in Dispose. Some tests call
 * ValidateValues directly and take a null result as acceptance; others show the dialog and click
 * its OK button. The last test compares each dialog's refusal with the resource text read from the
 * program's assembly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.SwfUI.Converter;
using com.Lorvabex.DataLogViewer.SwfUI.Dialogs;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using Xunit;

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// The dialogs of the import, convert, math channel and channel property jobs, driven as their
    /// callers drive them; OK is the dialog's validation method, or a click on a shown dialog.
    /// </summary>
    public class DialogJobTests : IDisposable
    {
        /// <summary>
        /// Passed both to StickyFile and to LoadPackage when TwoLogPackage reopens the saved
        /// project.
        /// </summary>
        private const string header = "%DataLogProject%";
        /// <summary>
        /// A new GUID per instance keeps repeated or parallel runs from sharing files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "dlv-dialogs-" + Guid.NewGuid().ToString("N"));

        public DialogJobTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// A datalog with two raw channels A and B.
        /// </summary>
        private string WriteLog(string name)
        {
            string path = Path.Combine(m_dir, name);
            // There are two rows, at 0 and 100 ms. A reads 10 then 30 and B reads 20 then 50. The
            // value checks below rely on these numbers: B's first value is 20, and the mean of A
            // and B is 15 then 40.
            File.WriteAllText(path, "%DataLog%\r\nChannel : A\r\nChannel : B\r\nLog : 20240115 09:00:00\r\n09:00:00.000,10,20\r\n09:00:00.100,30,50\r\n");
            return path;
        }

        private Log ImportLog(Project project, string name)
        {
            // The log is read back under the file name it was written with.
            project.ImportFile(WriteLog(name));
            return project.Logs[name];
        }

        /// <summary>
        /// The program's message text (its Messages class is internal).
        /// </summary>
        private static string Message(string key)
        {
            return new ResourceManager("com.Lorvabex.DataLogViewer.Resources.Messages", typeof(Project).Assembly).GetString(key);
        }

        private static T Find<T>(Form dialog, string name) where T : Control
        {
            // Searches nested controls too; when no control has the name, the [0] index throws
            // IndexOutOfRangeException and fails the test at the lookup.
            return (T)dialog.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// A saved two-log package, as Project.ImportFile opens it.
        /// </summary>
        private StickyPackage TwoLogPackage()
        {
            string path = Path.Combine(m_dir, "two.dl");
            Project project = Project.NewProject();
            ImportLog(project, "first.csv");
            ImportLog(project, "second.csv");
            // The project is saved to path and then reopened from disk with LoadPackage, so the
            // dialog reads the two logs as they were stored; the load report is not checked.
            project.ProjectFile.SaveAs(path);
            project.Save();
            ProjectLoadReport report;
            return StickyPackage.LoadPackage(new StickyFile(path, header, Encoding.Default), header, out report);
        }

        [Fact]
        public void ImportsOneLogOfAPackageWithItsSettings()
        {
            StickyPackage package = TwoLogPackage();
            DLImportDialog dialog = new DLImportDialog();
            dialog.ProjectPackage = package;
            Assert.Equal(2, dialog.VirtualFiles.Length);
            // Only the second entry is checked, so SelectedFiles is expected to hold exactly
            // second.csv.
            Find<CheckedListBox>(dialog, "m_fileListBox").SetItemChecked(1, true);
            Assert.Null(dialog.ValidateValues());

            VirtualStickyFile file = Assert.Single(dialog.SelectedFiles);
            // The settings file is fetched before package.Close, and the test then imports both
            // virtual files after closing, relying on them staying readable.
            VirtualStickyFile settings = dialog.GetSettingsFile(file);
            package.Close();

            Assert.Equal("second.csv", file.Name);
            Assert.Equal("second.csv_settings", settings.Name);
            Project project = Project.NewProject();
            Assert.True(project.ImportFiles(file, settings));
            Log log = Assert.Single(project.Logs);
            // B's first sample in the first sub-log is 20, matching the row written by WriteLog.
            Assert.Equal(20f, log[0][log.Data.GetThreadInformation("B")][0].Value);
        }

        [Fact]
        public void ConvertsALegacyLog()
        {
            string path = Path.Combine(m_dir, "legacy.csv");
            // This file holds a title line, a column line and two rows, at 14:00:00.000 and
            // 14:00:00.500; there are no channel or date lines.
            File.WriteAllText(path, "Lorvabex Data Log\r\nTime,RPM,Temp\r\n14:00:00.000,850,80\r\n14:00:00.500,900,81\r\n");
            DatalogConverterDialog dialog = new DatalogConverterDialog();
            dialog.LoadCSV(path);
            DataGridViewRow row = Find<DataGridView>(dialog, "m_channelGrid").Rows[0];
            // Row 0 is the RPM column. Cells 0, 1 and 2 take the new name, the unit type text and
            // the display maximum, while the Temp row keeps its column name.
            row.Cells[0].Value = "Engine Speed";
            row.Cells[1].Value = UnitManager.GlobalUnitManager.GetChannelTypeText(UnitType.EngineSpeed);
            row.Cells[2].Value = 8000;
            Assert.Null(dialog.ValidateValues());

            Project project = Project.NewProject();
            // The converted bytes are wrapped as a CSV virtual file and imported with no settings
            // file.
            Assert.True(project.ImportFiles(new VirtualStickyFile("legacy.csv", "CSV File", dialog.ConvertedLog, Encoding.ASCII, false), null));
            Log log = project.Logs["legacy.csv"];
            ChannelInformation speed = log.Data.GetThreadInformation(0);
            Assert.Equal("Engine Speed", speed.Name);
            Assert.Equal(UnitType.EngineSpeed, speed.UnitType);
            Assert.Equal(8000, speed.DisplayMaximum);
            Assert.Equal("Temp", log.Data.GetThreadInformation(1).Name);
            DisplayData data = log[0][speed];
            Assert.Equal(900f, data[1].Value);
            // Times count in milliseconds from the first row: 14:00:00.500 minus 14:00:00.000
            // gives 500.
            Assert.Equal(500.0, data[1].Time);
            // The legacy rows carry no date, so the download date is expected to be the file's
            // last write date at hour 14, taken from the first row's time.
            Assert.Equal(File.GetLastWriteTime(path).Date.AddHours(14), log.Data.DownloadDate);
        }

        [Fact]
        public void AddsAMathChannelWithComputedValues()
        {
            Log log = ImportLog(Project.NewProject(), "math.csv");
            ChannelInformation[] variables = { log.Data.GetThreadInformation("A"), log.Data.GetThreadInformation("B") };
            EditMathChannelDialog dialog = new EditMathChannelDialog();
            // {0} and {1} stand for the variables in array order, so the equation averages A and
            // B.
            dialog.SetValues("({0}+{1})/2", variables, false, log);
            dialog.ChannelName = "Mean";
            Assert.Null(dialog.ValidateValues());

            // The channel is built from the dialog's properties, as a caller does once validation
            // passes.
            MathChannelInformation math = new MathChannelInformation(dialog.ChannelName, dialog.UnitType) { Description = dialog.Description };
            math.SetEquation(dialog.Equation, dialog.TimeOperation, dialog.VariableData);
            log.AddMathThread(math);

            DisplayData mean = log[0][math];
            Assert.Equal(2, mean.Count);
            // (10+20)/2 gives 15 and (30+50)/2 gives 40.
            Assert.Equal(15f, mean[0].Value);
            Assert.Equal(40f, mean[1].Value);
        }

        [Fact]
        public void ChangesChannelProperties()
        {
            Log log = ImportLog(Project.NewProject(), "props.csv");
            DisplayData data = log[0][log.Data.GetThreadInformation("A")];
            using (DisplayDataPropertiesDialog dialog = new DisplayDataPropertiesDialog())
            {
                dialog.DisplayData = data;
                // The dialog is shown so that the OK click runs its handler, which copies the
                // name, button colour and filter level into the DisplayData checked after the
                // using block.
                dialog.Show();
                Find<TextBox>(dialog, "m_nameTextBox").Text = "Boost";
                Find<Button>(dialog, "m_colorButton").BackColor = Color.Red;
                Find<NumericUpDown>(dialog, "m_filterUpDown").Value = 3;
                Find<Button>(dialog, "m_okButton").PerformClick();
            }
            Assert.Equal("Boost", data.ChannelInformation.Name);
            // ToArgb compares only the colour value, since Color equality would also compare
            // whether the colour is a named one.
            Assert.Equal(Color.Red.ToArgb(), data.Color.ToArgb());
            Assert.Equal(3, data.FilterLevel);
        }

        [Fact]
        public void DialogsRefuseWhatTheirMessagesName()
        {
            Log log = ImportLog(Project.NewProject(), "refuse.csv");
            ChannelInformation a = log.Data.GetThreadInformation("A");
            EditMathChannelDialog add = new EditMathChannelDialog();
            add.SetValues("{0}*2", new[] { a }, false, log);
            // No ChannelName was set, so validation refuses the empty name even though the
            // equation is valid.
            Assert.Equal(Message("ChannelNameCannotBeEmpty"), add.ValidateValues());
            // An equation with no placeholders and no variables is refused even once a name is
            // set.
            add.SetValues("2*3", null, false, log);
            add.ChannelName = "Six";
            Assert.Equal(Message("MustContainDataChannel"), add.ValidateValues());

            // Editing "Double" to use "Twice", which is computed from "Double".
            MathChannelInformation doubled = new MathChannelInformation("Double", UnitType.Raw);
            doubled.SetEquation("{0}*2", TimeOperation.None, a);
            log.AddMathThread(doubled);
            MathChannelInformation twice = new MathChannelInformation("Twice", UnitType.Raw);
            twice.SetEquation("{0}", TimeOperation.None, doubled);
            log.AddMathThread(twice);
            using (EditMathChannelDialog edit = new EditMathChannelDialog())
            {
                // Inserting Twice into Double would make Double depend on itself through Twice.
                edit.SetValues(doubled, log);
                edit.ChannelName = doubled.Name;
                edit.Show();
                ListBox channels = Find<ListBox>(edit, "m_channelListBox");
                channels.SelectedIndex = channels.Items.IndexOf("Twice");
                Find<Button>(edit, "m_insertButton").PerformClick();
                // Insert appends the selected channel's placeholder to the end of the equation,
                // using the next index, {1}.
                Assert.Equal("{0}*2{1}", edit.Equation);
                Assert.Equal(Message("CircularDependency"), edit.ValidateValues());
            }

            DisplayDataPropertiesDialog properties = new DisplayDataPropertiesDialog();
            properties.DisplayData = log[0][a];
            // A name made only of a space is refused like an empty one.
            Find<TextBox>(properties, "m_nameTextBox").Text = " ";
            Assert.Equal(Message("ChannelNameCannotBeEmpty"), properties.ValidateValues());

            DLImportDialog import = new DLImportDialog();
            import.ProjectPackage = TwoLogPackage();
            // No file is checked in the list, so there is nothing to import.
            Assert.Equal(Message("MustSelectImport"), import.ValidateValues());
            import.ProjectPackage.Close();
        }
    }
}

/*
 * Drives three library dialogs in-process. Two are shown modally and closed by clicking a named
 * button from their Shown event. The third, a processing monitor, is found by polling the
 * application's open forms. ClickThrough and WaitFor are the shared helpers, and a failed wait
 * comes back as null for the asserts to catch.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Dialogs;
using com.Lorvabex.GenericLibrary.Tools;
using Xunit;

namespace com.Lorvabex.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Shows the dialog modally and clicks the named button as soon as it is up.
        /// </summary>
        private static DialogResult ClickThrough(Form dialog, string button)
        {
            // ShowDialog blocks until the form closes, so the click has to run from Shown inside
            // the modal loop. Find searches nested controls, and indexing its empty result throws
            // if no control has that name.
            dialog.Shown += delegate { ((Button)dialog.Controls.Find(button, true)[0]).PerformClick(); };
            return dialog.ShowDialog();
        }

        /// <summary>
        /// Returns the probe's first non-null result. After 100 tries 50 ms apart, about five
        /// seconds, it returns null.
        /// </summary>
        private static T WaitFor<T>(Func<T> probe) where T : class
        {
            for (int i = 0; i < 100; i++)
            {
                T value = probe();
                if (value != null) return value;
                Thread.Sleep(50);
            }
            return null;
        }

        [Fact]
        public void ErrorReportDialog_RestartsOnlyThroughRestartButton()
        {
            // The restart button should be the only one that sets RestartProgram, while the report
            // carries the exception message after either button.
            foreach (string button in new[] { "m_restartButton", "m_closeButton" })
            {
                ErrorReportDialog dialog = new ErrorReportDialog();
                dialog.Exception = new InvalidOperationException("disk gone");
                ClickThrough(dialog, button);
                Assert.Equal(button == "m_restartButton", dialog.RestartProgram);
                Assert.Contains("disk gone", dialog.Report);
            }
        }

        [Fact]
        public void UpdaterDialog_OnlyUpdateButtonAgreesToDownload()
        {
            Update update = new Update("Viewer", new Version(1, 2, 3, 4), "Beta");
            Assert.Equal(DialogResult.OK, ClickThrough(new UpdaterDialog(update), "m_updateButton"));
            // Any result but OK passes here, so the disable button only has to withhold agreement.
            Assert.NotEqual(DialogResult.OK, ClickThrough(new UpdaterDialog(update), "m_disableButton"));
        }

        [Fact]
        public void ProcessingMonitor_ShowsHeadingAndMessageThenCloses()
        {
            // Passing true reaches a non-public constructor and yields a new instance rather than
            // ProcessingMonitor.Default.
            ProcessingMonitor monitor = (ProcessingMonitor)Activator.CreateInstance(typeof(ProcessingMonitor), true);
            monitor.Heading = "Loading...";
            monitor.Message = "Loading example.dl";
            monitor.Show();
            // The dialog comes up asynchronously, so open forms are polled and matched on
            // visibility and label text.
            ProcessingDialog dialog = WaitFor(() =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    ProcessingDialog found = form as ProcessingDialog;
                    if (found != null && found.Visible && found.LabelText == "Loading example.dl") return found;
                }
                return null;
            });
            Assert.NotNull(dialog);
            Assert.Equal("Loading...", dialog.Text);

            monitor.Hide(0);
            // The probe returns the dialog only once it is hidden, so WaitFor succeeds when the
            // dialog has closed.
            Assert.NotNull(WaitFor(() => dialog.Visible ? null : dialog));
        }
    }
}

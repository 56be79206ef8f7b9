/*
 * Starts the data log viewer as a single instance. When a copy is already running and the command
 * line carries exactly two arguments, the second ending in .csv, .dl or .tmp, the user is asked
 * whether to forward it. On Yes the arguments go to the running copy and this process opens no
 * window. Otherwise it checks for a downloaded update, which may be launched instead of the main
 * window. It then opens the window, listens for forwarded arguments if it is the first instance,
 * and opens any file named on the command line. Every exception in this path ends in an error
 * report dialog.
 */
using System;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.DataLogViewer
{
  static class Program
  {
    /// <summary>
    /// Lets WindowActivate be passed through Control.Invoke when a forwarded message arrives off
    /// the UI thread.
    /// </summary>
    private delegate void WindowDelegate(MainWindow window);

    /// <summary>
    /// Shared by Main and the message handlers. It is assigned before MessageReceive is registered,
    /// so the handler never sees it as null.
    /// </summary>
    static MainWindow window;

    /// <summary>
    /// If another instance of this program send a message.
    /// </summary>
    /// <param name="args"></param>
    private static void MessageReceive(String[] args)
    {
      // Forwarded messages may arrive on another thread, so window calls are marshalled through
      // Invoke.
      if (window.InvokeRequired)
        window.Invoke(new WindowDelegate(WindowActivate), new object[] { window });
      else
        WindowActivate(window);

      // Passes true as the import flag, unlike the startup call in Main, which passes false.
      InterpretMainArgs(args, true);

    }

    private static void WindowActivate(MainWindow window)
    {
      if (window.WindowState == FormWindowState.Minimized)
        window.WindowState = FormWindowState.Normal;
      window.Activate();
    }

    private static void InterpretMainArgs(String[] args, bool import)
    {
      // Only a command such as {"ECUDatalog", "run.csv"} opens a file; any other first argument is
      // ignored.
      if (args.Length >= 2 
        && args[0] == "ECUDatalog")
      {
        if (window.InvokeRequired)
          window.Invoke(new MethodInvoker(window.BringToFront));
        else
          window.BringToFront();
        if (window.InvokeRequired)
          window.Invoke(window.OpenFileDelegate, new object[] { args[1], import });
        else
          window.OpenFile( args[1], import);
      }
    }

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(String[] args)
    {
      try
      {
        bool singleInstance = true;
        bool setReceiver = true;
        //~First i want to check whether this application already exists, and we are extending a current one
        if (!ProgramInstance.IsFirstInstance())
        {
          var response = DialogResult.No;

          // Any other argument count or extension leaves the response at No, so no prompt is
          // shown.
          if (args.Length == 2)
          {
            if (args[1].EndsWith(".csv") ||
                args[1].EndsWith(".dl") ||
                args[1].EndsWith(".tmp"))
            {
              response = MessageBox.Show(Resources.Messages.ProjectAlreadyOpen,
                                                      Application.ProductName,
                                                      MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Question);
            }
          }

          // On No this process still opens its own window. setReceiver stays false, so it does not
          // listen for messages.
          if (response == DialogResult.Yes)
          {
            //We do not want a new instance to be running.
            singleInstance = false;
            //Send the information to the other instance. --> handled in the send call.
            ProgramInstance.Send(args);
          }
          setReceiver = false;
        }

        if (singleInstance)
        {
          // Routes UI-thread exceptions out of Application.Run into the catch block below.
          Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
          // Mono ignores the mode and raises ThreadException instead; rethrowing sends it on the same way.
          Application.ThreadException += (sender, e) => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.Exception).Throw();
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);

          HomeDirSetup.Setup();

          bool performNormalLoad = true;

          string currentVersion = Application.ProductVersion;
          string updateServiceData = ProgramSettings.Default.UpdateServiceData;

          // A null result means there is no update. The stored update data is deleted and the
          // setting is cleared. Any status other than OK leaves everything as it is and loads
          // normally.
          Update newUpdate = Updater.CheckFromServiceData("Data Log Viewer",
                                              new Version(currentVersion),
                                              MainWindow.AssemblyConfiguration(),
                                              updateServiceData);

          if (newUpdate == null)
          {
            Updater.DeleteUpdate(updateServiceData);
            ProgramSettings.Default.UpdateServiceData = string.Empty;
          }
          else if (newUpdate.Status == DownloadStatus.OK)
          {
            var updateDialog = new GenericLibrary.Dialogs.YesNoNeverDialog();
            updateDialog.StartPosition = FormStartPosition.CenterScreen;

            updateDialog.Text = Application.ProductName;
            updateDialog.Caption = String.Format(Resources.Strings.UpdateFound,
                                                 newUpdate.ReadableName);

            DialogResult updateResult = updateDialog.ShowDialog();

            // Yes launches the update instead of opening the main window. Abort deletes the stored
            // update data so it is not offered again.
            if (updateResult == DialogResult.Yes)
            {
              performNormalLoad = false;
              newUpdate.Launch();
            }
            else if (updateResult == DialogResult.Abort)
            {
              Updater.DeleteUpdate(updateServiceData);
              ProgramSettings.Default.UpdateServiceData = string.Empty;
            }
          }

          if (performNormalLoad)
          {
            // Must be created before the receiver is registered and before InterpretMainArgs,
            // because both use it.
            window = new MainWindow();

            //Set a class receiver so that other 
            //instances of this application can communicate with us.
            if(setReceiver)
              ProgramInstance.Receiver += MessageReceive;

            InterpretMainArgs(args, false);

            Application.Run(window);
          }
        }

        // Runs whether this process forwarded its arguments or ran the window.
        ProgramInstance.Cleanup();
      }
      catch (Exception exception)
      {
        GenericLibrary.Dialogs.ErrorReportDialog dialog = new GenericLibrary.Dialogs.ErrorReportDialog();
        dialog.Exception = exception;
        dialog.ShowDialog();

        if (dialog.RestartProgram)
          Application.Restart();
        else
          Application.Exit();

        // Ends the process with exit code 1 after the restart or exit request.
        Environment.Exit(1);
      }
    }
  }
}

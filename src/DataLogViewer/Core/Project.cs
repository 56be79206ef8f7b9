/*
 * Keeps a set of data logs together with their display pages inside one StickyPackage and tracks
 * whether anything needs saving. Logs are read from package entries with the header "CSV File".
 * Each log can have a companion entry named "<log name>_settings". Page layout, the selected page
 * and the log order live in one "ProjectSettings" entry. When a log is loaded or imported, the
 * project hooks the log, its channels, its sublogs and their display data so that each edit sets
 * m_hasChanged and raises a project event. Save and SaveAs first rewrite the settings entries into
 * the package from the live objects, then write the package. Close asks the user about unsaved
 * changes, then detaches from the package, clears the logs and pages and disposes them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using com.Lorvabex.DataLogViewer.SwfUI.Converter;
using com.Lorvabex.GenericLibrary.Events;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;
using com.Lorvabex.DataLogViewer.SwfUI.Dialogs;
using static com.Lorvabex.DataLogViewer.Core.Versioning.ProjectSettingsConverter;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.DataLogViewer.Util;

namespace com.Lorvabex.DataLogViewer.Core
{
    /// <summary>
    /// Provides a project that stores multipule logs and provides all required 
    /// actions from a project.
    /// </summary>
    public class Project
    {
        /// <summary>
        /// Header marking a project package. It is passed both to StickyFile and to LoadPackage,
        /// and the same header is used when a .dl or .tmp file is opened for import.
        /// </summary>
        private const string header = "%DataLogProject%";

        /// <summary>
        /// Returns null when LoadPackage yields no package; the caller reads the reason from
        /// report, which LoadPackage fills.
        /// </summary>
        public static Project OpenProject(string path, out ProjectLoadReport report)
        {
            StickyPackage package = StickyPackage.LoadPackage(new StickyFile(path, header, Encoding.Default), header, out report);
            Project project = null;
            if (package != null)
            {
                project = new Project(package);
            }
            return project;
        }

        public static Project NewProject()
        {
            // Builds a project on a fresh package; the constructor only runs PackageLoaded if the
            // package already lists a file.
            return new Project(StickyPackage.NewPackage(header));
        }

        public event EventHandler ProjectChanged;

        public event EventHandler ProjectSaved;

        public event SubLogEventHandler SubLogVisibilityChanged;

        public event ChannelInformationEventHandler DataRemoved;

        public event LogEventHandler BeforeLogDeleted;

        public event LogEventHandler LogDeleted;

        public event LogEventHandler LogImported;

        public event EventHandler LogsCleared;

        public event EventHandler PagesCleared;

        /// <summary>
        /// m_logs is the live collection that pages and tree order are resolved against; Close
        /// disposes it, so a closed project must not be reused.
        /// </summary>
        private LogCollection m_logs = new LogCollection();
        private List<TabPage> m_pages = new List<TabPage>();
        /// <summary>
        /// -1 means no page is selected; SelectedPage treats it, and any index past the end of
        /// m_pages, as null.
        /// </summary>
        private int m_selectedTracePageIndex = -1;
        /// <summary>
        /// Log names read from the "TreeOrder" setting; PackageLoaded uses them to restore the
        /// order of m_logs.
        /// </summary>
        private List<string> m_treeOrder = new List<string>();
        /// <summary>
        /// Kept as a field so the same open dialog is reused by every ImportFile() call.
        /// </summary>
        private OpenFileDialog importDialog = new OpenFileDialog();
        private StickyPackage m_projectFile;

        /// <summary>
        /// Each handler is built once in the constructor and kept, so Unregister calls can remove
        /// the exact delegate instance they added. m_dataChanged serves both DataChanged and
        /// ColorChanged, and m_nameChanged serves both logs and sublogs.
        /// </summary>
        StringChangedEventHandle m_nameChanged,
            m_scaleGroupChanged;
        EventHandler m_dataChanged, 
            m_timeOffsetChanged,
            m_subLogVisibilityHandle,
            m_viewHiddenChangedHandle;
        BeforeStringChangedEventHandle m_beforeLogNameChanged;
        EventHandler m_packageSaved;
        IFileEventHandler m_fileDeleted;
        ChannelInformationEventHandler m_channelInfoAddHandler,
            m_channelInfoRemoveHandler;
        SubLogEventHandler m_subLogAdded,
            m_subLogRemoved;

        /// <summary>
        /// The handler fields must be built before PackageLoaded runs, because RegisterLog
        /// subscribes them. Subscribing a still-null delegate would add nothing, and loaded logs
        /// would then never mark the project changed.
        /// </summary>
        private Project(StickyPackage package)
        {
            m_channelInfoAddHandler = new ChannelInformationEventHandler(DisplayData_ThreadAdded);
            m_channelInfoRemoveHandler = new ChannelInformationEventHandler(DisplayData_ThreadRemoved);
            m_viewHiddenChangedHandle = new EventHandler(log_ViewHiddenChanged);
            m_scaleGroupChanged = new StringChangedEventHandle(info_ScaleGroupChanged);
            m_dataChanged = new EventHandler(log_DataChanged);
            m_timeOffsetChanged = new EventHandler(subLog_TimeOffsetChanged);
            m_nameChanged = new StringChangedEventHandle(log_NameChanged);
            m_subLogVisibilityHandle = new EventHandler(subLog_VisibiltyChanged);
            m_subLogAdded = new SubLogEventHandler(log_SubLogAdded);
            m_subLogRemoved = new SubLogEventHandler(log_SubLogRemoved);
            m_beforeLogNameChanged = new BeforeStringChangedEventHandle(log_BeforeNameChanged);
            m_packageSaved = new EventHandler(m_projectFile_PackageSaved);
            m_fileDeleted = new IFileEventHandler(m_projectFile_FileDeleted);

            m_projectFile = package;

            RegisterPackage(m_projectFile);

            // Only a package that already holds a real or virtual file has logs or settings to
            // load.
            if (m_projectFile.FileManifest.Count > 0 || m_projectFile.VirtualFileManifest.Count > 0)
            {
                PackageLoaded(m_projectFile);
            }
        }

		/// <summary>
		/// Returns the live list, so pages added or removed by callers are what
		/// UpdateProjectSettings later saves.
		/// </summary>
		public System.Collections.Generic.ICollection<TabPage> Pages
		{
			get
			{
				return m_pages;
			}
		}

        public LogCollection Logs
        {
            get
            {
                return m_logs;
            }
        }
		
        /// <summary>
        /// Gets the file associated with this project.
        /// </summary>
        public StickyPackage ProjectFile
        {
            get
            {
                return m_projectFile;
            }
        }

        /// <summary>
        /// Gets if this project is different from what is saved on disk.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                // The project counts as changed in three cases: the package reports a change, a
                // hooked event set m_hasChanged, or the package is temporary. In the last case
                // Close always offers to save.
                return m_projectFile.HasChanged || m_hasChanged || m_projectFile.IsTemporary;
            }
        }

        /// <summary>
        /// Gets if this project was un-ssaved changes were discarted and the project closed.
        /// Save changes will also make this true.  Use this to determine if overlying
        /// controls need to unregister.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                // Set only by Close; stays false after a cancelled close.
                return m_closed;
            }
        }

        /// <summary>
        /// Gets or sets the selected page.
        /// </summary>
        public int SelectedTracePageIndex
        {
            get
            {
                return m_selectedTracePageIndex;
            }
            set
            {
                // Only the upper bound is checked. With 3 pages, 3 throws and 2 is stored, and -1
                // is accepted as "no page".
                if (value > m_pages.Count - 1)
                {
                    throw new ApplicationException("Index not valid");
                }
                m_selectedTracePageIndex = value;
            }
        }
	
        /// <summary>
        /// Gets the selected page
        /// </summary>
        public DisplayPage SelectedPage
        {
            get
            {
                // The index can be out of range without passing the setter, because
                // LoadProjectSettings assigns it directly and pages can be removed through Pages.
                // The "as" cast yields null for a TabPage that is not a DisplayPage.
                if (m_selectedTracePageIndex == -1 ||
                    m_selectedTracePageIndex >= m_pages.Count)
                {
                    return null;
                }
                return (m_pages[m_selectedTracePageIndex] as DisplayPage);
            }
        }

        /// <summary>
        /// Imports a log file into a project, if there are more than one, a dialog box is shown to select them.
        /// </summary>
        public void ImportFile()
        {
            // Opens in the data log folder with the CSV filter selected first; a cancelled dialog
            // imports nothing.
            importDialog.InitialDirectory = com.Lorvabex.ECUManager.SwfUI.PathSettings.GetPath(com.Lorvabex.ECUManager.SwfUI.PathType.DataLogs);
            importDialog.Filter = "Comma Seperated Values (*.csv)|*.csv|Data Log File (*.dl)|*.dl";
            importDialog.FilterIndex = 1;
            if (importDialog.ShowDialog() == DialogResult.OK)
            {
                ImportFile(importDialog.FileName);
            }
        }

        /// <summary>
        /// Import a path from a file name.
        /// </summary>
        /// <param name="path"></param>
        public void ImportFile(string path)
        {
            // Names ending in ".dl" or ".tmp" are read as packages; every other name goes through
            // the CSV first-line check. The comparison is case-sensitive, so "run.DL" is treated
            // as CSV.
            if (path.EndsWith(".dl") || path.EndsWith(".tmp"))
            {
                ProjectLoadReport report = ProjectLoadReport.OK;
                StickyPackage package = StickyPackage.LoadPackage(new StickyFile(path, header, Encoding.Default), header, out report);
                // Of the failure reports, only FileAlreadyOpen shows a message; any other non-OK
                // report leaves the method with nothing imported.
                if (report != ProjectLoadReport.OK)
                {
                    if (report == ProjectLoadReport.FileAlreadyOpen)
                    {
                        // this file is already open.
                        MessageBox.Show(Messages.FileAlreadyOpen,
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    VirtualStickyFile[] virtualFiles = null;

                    DLImportDialog dialog = new DLImportDialog();
                    dialog.ProjectPackage = package;
                    // A package holding exactly one log file is imported without asking. Otherwise
                    // the user picks, and a cancelled dialog leaves virtualFiles null, so nothing
                    // is imported.
                    if (dialog.VirtualFiles.Length == 1)
                    {
                        virtualFiles = dialog.VirtualFiles;
                    }
                    else if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        virtualFiles = dialog.SelectedFiles;
                    }

                    if (virtualFiles != null)
                    {
                        foreach (VirtualStickyFile file in virtualFiles)
                        {
                            // Each selected file brings the settings entry the dialog pairs with
                            // it, which may be null.
                            VirtualStickyFile settingsFile = dialog.GetSettingsFile(file);
                            ImportFiles(file, settingsFile);
                        }
                    }
                    
                    package.Close();

                    // The source package is closed before a ".tmp" file is deleted from disk.
                    if (path.EndsWith(".tmp"))
                    { 
                        File.Delete(path); 
                    }
                }
            }
            else
            {
                // The first line of the file decides its format. An empty file yields an empty
                // string and falls to the corrupt-file message.
                string versionHeader = CheckCSV_Version(path);

                // This header needs conversion: the converter dialog produces the log bytes, and
                // cancelling it imports nothing.
                if (versionHeader == "Lorvabex Data Log")
                {
                    DatalogConverterDialog converter = new DatalogConverterDialog();
                    converter.LoadCSV(path);
                    if (converter.ShowDialog() == DialogResult.OK)
                    {
                        // The header "CSV File" is what ImportFiles and PackageLoaded use to
                        // recognise a log; the entry is named after the file name without its
                        // folder.
                        VirtualStickyFile file =
                            new VirtualStickyFile(Path.GetFileName(path),
                            "CSV File",
                            converter.ConvertedLog,
                            System.Text.Encoding.ASCII,
                            false);
                        ImportFiles(file, null);
                    }
                }

                // Files already in the "%DataLog%" format are imported byte for byte.
                if (versionHeader.StartsWith("%DataLog%"))
                {
                    VirtualStickyFile file =
                        new VirtualStickyFile(Path.GetFileName(path),
                        "CSV File",
                        System.IO.File.ReadAllBytes(path),
                        System.Text.Encoding.ASCII,
                        false);
                    ImportFiles(file, null);
                }

                // The two accepted forms exclude each other, so this message appears exactly when
                // neither branch above ran.
                if (!versionHeader.StartsWith("%DataLog%") && versionHeader != "Lorvabex Data Log")
                {
                    MessageBox.Show(
                        string.Format(Messages.FileCorrupt, Path.GetFileName(path)),
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }


        /// <summary>
        /// Imports a log file into the project with settings.
        /// </summary>
        /// <param name="csvFile"></param>
        /// <param name="settingFile"></param>
        public bool ImportFiles(VirtualStickyFile csvFile, VirtualStickyFile settingFile)
        {
            // Returns true only when the entry was added and parsed into a Log. Files with another
            // header, or an Import report other than OK, return false without any message.
            bool ret = false;
            if (csvFile.Header == "CSV File")
            {
                // The package's dirty flag is remembered so a parse failure can undo the Import
                // below without leaving the package marked changed.
                bool packageChanged = m_projectFile.HasChanged;
                ManifestAddReport report = m_projectFile.Import(csvFile, true);

                // The settings entry is renamed to "<log name>_settings", the name Delete,
                // log_NameChanged and PackageLoaded look it up by. Here it is only handed to
                // Log.FromIFile, not imported into the package.
                if (settingFile != null)
                    settingFile.SetName(string.Format("{0}_settings", csvFile.Name));

                if (report == ManifestAddReport.OK)
                {
                    // Imports apply the user's sublog filter, while PackageLoaded passes 0 for
                    // logs already in a project.
                    double importFilter = ProgramSettings.Default.SublogImportFilter;
                    Log log = Log.FromIFile(csvFile, settingFile, importFilter);
                    if (log != null)
                    {
                        // The log is added and hooked before LogImported is raised, so listeners
                        // see it in Logs and its later edits already mark the project changed.
                        m_logs.Add(log);

                        RegisterLog(log);

                        OnLogImported(log);

                        ret = true;
                        m_hasChanged = true;
                        OnProjectChanged();

                        if (log.Data.ChannelsClipped)
                        {
                            MessageBox.Show("Some values in this log file are invalid and have been clipped below the valid range.  Please use Lorvabex ESP or ECU Manager to playback this external file for more details.");
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Messages.FileCorrupt, csvFile.Name),
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        // A log that cannot be parsed is taken out of the package again and the
                        // package flag restored; m_hasChanged is left as it was.
                        m_projectFile.VirtualFileManifest.Remove(csvFile);
                        m_projectFile.HasChanged = packageChanged;
                        ret = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Exports a log to a file.
        /// </summary>
        /// <param name="log"></param>
        /// <param name="path"></param>
        public void Export(Log log, string path)
        {
            // The entry has the log's name; the whole stream is copied from its start. If no entry
            // has that name, no file is written.
            IFile file = m_projectFile[log.Name];
            if (file != null)
            {
                byte[] bytes = new byte[file.Length];
                file.Seek(0, SeekOrigin.Begin);
                file.Read(bytes, 0, (int)file.Length);
                File.WriteAllBytes(path, bytes);
            }
        }


        /// <summary>
        /// Deletes a log.
        /// </summary>
        /// <param name="log"></param>
        public void Delete(Log log)
        {
            // Listeners are told before the log leaves the collection, so they can still find it.
            // The log's data entry and its "_settings" entry are then removed from the package.
            OnBeforeLogDeleted(log);
            m_logs.Remove(log);
            IFile iFile = m_projectFile[log.Name];
            if (iFile != null)
            {
                m_projectFile.Delete(iFile.Name);
            }

            iFile = m_projectFile[log.Name + "_settings"];
            if (iFile != null)
            {
                m_projectFile.Delete(iFile.Name);
            }
            // LogDeleted follows the package removal. The log is disposed after both events, so
            // listeners must not keep using it.
            OnLogDeleted(log);

            m_hasChanged = true;
            OnProjectChanged();

            // ok this is due to a bug in streamwriter that i cant seem to track down
            log.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Saves the current project to a file.
        /// </summary>
        public DialogResult SaveAs()
        {
            // A new dialog is built on each call. Any result other than OK writes nothing and
            // leaves m_hasChanged as it was.
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = com.Lorvabex.ECUManager.SwfUI.PathSettings.GetPath(com.Lorvabex.ECUManager.SwfUI.PathType.DataLogs);
            saveDialog.Filter = "Data Log File (*.dl)|*.dl";
            saveDialog.FilterIndex = 1;
            saveDialog.AddExtension = true;
            saveDialog.DefaultExt = "dl";
            DialogResult ret = saveDialog.ShowDialog();
            if (ret == DialogResult.OK)
            {
                // Every log's settings file is rewritten into the package first, so the saved file
                // reflects the current view state; so are the pages.
                UpdateDataSettingsFiles();
                UpdateProjectSettings();
                m_hasChanged = false;
                string path = saveDialog.FileName;
                // Adds ".dl" when the chosen name has a different extension, for example "run.csv"
                // becomes "run.csv.dl".
                if (Path.GetExtension(path) != ".dl")
                {
                    path += ".dl";
                }

                m_projectFile.SaveAs(path);
            }

            return ret;
        }

        /// <summary>
        /// Saves the current project to the associated file.
        /// </summary>
        public DialogResult Save()
        {
            // Project settings are rewritten into the package in both branches.
            DialogResult ret = DialogResult.OK;
            UpdateProjectSettings();

            // if no file has been loated yet
            if (m_projectFile.StickyFile == null ||
                m_projectFile.IsTemporary ||
                m_projectFile.IsReadOnly)
            {
                ret = SaveAs();
            }
            else
            {
                UpdateDataSettingsFiles();
                // The flag is cleared before writing; the package's own HasChanged is left to
                // Save.
                m_hasChanged = false;
                m_projectFile.Save();
            }

            return ret;
        }

        private bool m_closed;
        /// <summary>
        /// Set by the event handlers below for edits the package itself does not track; cleared by
        /// Save and SaveAs.
        /// </summary>
        private bool m_hasChanged;
        /// <summary>
        /// Closes the current project showing the user a save changes dialog box if required.
        /// returns true if the file has cloced sucesfully, or false if the project is still open.
        /// </summary>
        public bool Close()
        {
            // Starts as No, so an unchanged project takes the No path and closes without asking.
            DialogResult ret = DialogResult.No;
            if (HasChanged)
            {
                ret = MessageBox.Show(Messages.DoYouWantToSave,
                    Messages.SaveChanges,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);
            }
            if (ret == DialogResult.Yes)
            {
                // Closing only succeeds if the save went through; cancelling the SaveAs dialog
                // keeps the project open.
                ret = Save();
                m_closed = ret == DialogResult.OK;
            }
            else if (ret == DialogResult.No)
            {
                if (m_projectFile.StickyFile != null)
                {
                    // to save any settings that may have been changed.
                    m_projectFile.SaveFiles(new VirtualStickyFile[] { UpdateProjectSettings() });
                }
                m_closed = true;
            }
            else if (ret == DialogResult.Cancel)
            {
                m_closed = false;
            }
            else
            {
                m_closed = true;
            }

            // The package is detached and closed before logs are unhooked and pages disposed;
            // m_logs is disposed last.
            if (m_closed)
            {
                UnregisterPackage(m_projectFile);
                ClearLogs();
                ClearPages();
                m_logs.Dispose();
            }

            return m_closed;
        }

        private void RegisterPackage(StickyPackage package)
        {
            // A null package is ignored; PackageSaved and FileDeleted are forwarded as project
            // events.
            if (package != null)
            {
                package.PackageSaved += m_packageSaved;
                package.FileDeleted += m_fileDeleted;
            }
        }

        private void UnregisterPackage(StickyPackage package)
        {
            if (package != null)
            {
                // The package is closed here if it is still open, so Close needs no separate
                // package close.
                if (!package.IsClosed)
                {
                    package.Close();
                }

                package.PackageSaved -= m_packageSaved;
                package.FileDeleted -= m_fileDeleted;
            }
        }

        /// <summary>
        /// Registers the log to update this lists view and
        /// store events.
        /// </summary>
        /// <param name="log"></param>
        private void RegisterLog(Log log)
        {
            // Every subscription here must be mirrored in UnregisterLog. Registering the same log
            // twice would double each handler, so every edit would raise ProjectChanged twice.
            log.BeforeNameChanged += m_beforeLogNameChanged;
            log.NameChanged += m_nameChanged;
            log.ViewHiddenChanged += m_viewHiddenChangedHandle;

            log.ThreadAdded += m_channelInfoAddHandler;
            log.ThreadRemoved += m_channelInfoRemoveHandler;
            log.SubLogAdded += m_subLogAdded;
            log.SubLogRemoved += m_subLogRemoved;
            

            // Both recorded channels and math channels are hooked for scale group changes, since
            // both are saved with a group in SaveSettingsFile.
            foreach (ChannelInformation info in log.Data)
            {
                info.ScaleGroupChanged += m_scaleGroupChanged;
            }

            foreach (ChannelInformation info in log.GetMathChannelList())
            {
                info.ScaleGroupChanged += m_scaleGroupChanged;
            }

            // Existing sublogs go through the same handler as sublogs added later, so both get
            // identical hooks.
            foreach (SubLog subLog in log)
            {
                log_SubLogAdded(log, new SubLogEventArgs(subLog));
            }
        }

        /// <summary>
        /// Hooks a sublog of a registered log, those it has when registered and those a split adds
        /// later.
        /// </summary>
        private void log_SubLogAdded(object sender, SubLogEventArgs args)
        {
            SubLog subLog = args.SubLog;
            // Visibility, offset and name changes of a sublog, and data or colour changes of its
            // display data, all mark the project changed.
            subLog.VisibiltyChanged += m_subLogVisibilityHandle;
            subLog.OffsetChanged += m_timeOffsetChanged;
            subLog.NameChanged += m_nameChanged;
            foreach (DisplayData data in subLog)
            {
                data.DataChanged += m_dataChanged;
                data.ColorChanged += m_dataChanged;
            }
        }

        /// <summary>
        /// Unhooks the removed channel and raises DataRemoved, which is raised instead of
        /// ProjectChanged.
        /// </summary>
        private void DisplayData_ThreadRemoved(object sender, ChannelInformationEventArgs args)
        {
            args.ChannelInformation.ScaleGroupChanged -= m_scaleGroupChanged;
            m_hasChanged = true;
            OnDataRemoved(args);
        }

        private void DisplayData_ThreadAdded(object sender, ChannelInformationEventArgs args)
        {
            // A newly added channel is hooked so its scale group changes also mark the project
            // changed.
            args.ChannelInformation.ScaleGroupChanged += m_scaleGroupChanged;
            m_hasChanged = true;
            OnProjectChanged();
        }

        /// <summary>
        /// Unregisters the log from this list and the store
        /// </summary>
        /// <param name="log"></param>
        private void UnregisterLog(Log log)
        {
            // Mirrors RegisterLog step for step; any subscription left out here keeps marking the
            // project changed after the log is gone.
            log.NameChanged -= m_nameChanged;
            log.ViewHiddenChanged -= m_viewHiddenChangedHandle;
            log.BeforeNameChanged -= m_beforeLogNameChanged;

            log.ThreadAdded -= m_channelInfoAddHandler;
            log.ThreadRemoved -= m_channelInfoRemoveHandler;
            log.SubLogAdded -= m_subLogAdded;
            log.SubLogRemoved -= m_subLogRemoved;
            
            foreach (ChannelInformation info in log.Data)
            {
                info.ScaleGroupChanged -= m_scaleGroupChanged;
            }

            foreach (ChannelInformation info in log.GetMathChannelList())
            {
                info.ScaleGroupChanged -= m_scaleGroupChanged;
            }

            // Sublogs are unhooked through the same handler that a sublog removal event uses.
            foreach (SubLog subLog in log)
            {
                log_SubLogRemoved(log, new SubLogEventArgs(subLog));
            }
        }

        /// <summary>
        /// Unhooks a sublog, those a log has when unregistered and those a split removes.
        /// </summary>
        private void log_SubLogRemoved(object sender, SubLogEventArgs args)
        {
            SubLog subLog = args.SubLog;
            subLog.VisibiltyChanged -= m_subLogVisibilityHandle;
            subLog.OffsetChanged -= m_timeOffsetChanged;
            subLog.NameChanged -= m_nameChanged;
            foreach (DisplayData data in subLog)
            {
                data.DataChanged -= m_dataChanged;
                data.ColorChanged -= m_dataChanged;
            }
        }

        private void ClearLogs()
        {
            // Logs are unhooked before the collection is cleared so their later events no longer
            // reach this project.
            foreach (Log log in m_logs)
            {
                UnregisterLog(log);
            }

            m_logs.Clear();

            OnLogsCleared();
        }

        private void ClearPages()
        {
            // Each entry is cast to DisplayPage by the loop, so every page in the list must be
            // one. Pages are disposed before the list is emptied and PagesCleared raised.
            foreach (DisplayPage page in m_pages)
            {
                page.Dispose();
            }

            m_pages.Clear();

            OnPagesCleared();
        }

        /// <summary>
        /// Loads the settings for the file.
        /// </summary>
        private void LoadProjectSettings()
        {
            // Runs after the logs are loaded, because pages resolve their channels against m_logs.
            // A missing entry leaves pages and selection untouched.
            IFile settingFile = m_projectFile["ProjectSettings"];
            if (settingFile != null)
            {
                // Pages are dropped from the list here without being disposed.
                m_pages.Clear();

                StreamReader sr = new StreamReader(settingFile);
                // header
                string str = Util.FileSetting.GetNextLine(sr);
                // The first line must be the header that UpdateProjectSettings writes; anything
                // else stops loading.
                if (str != "%ProjectSettings%")
                {
                    return;
                }

                string rest = sr.ReadToEnd();
                // The whole remainder is parsed into settings objects; only the first one, the
                // "Project" object, is used.
                IList<ProjectSettingsObject> objs = ProjectSettingsObject.GetSettingsObjects(rest);
                if (objs.Count <= 0)
                {
                    sr.Close();
                    return;
                }

                ProjectSettingsObject projObject = objs[0];
                ProjectSettingsObject newProject;
                // The converter brings older settings up to the current layout. A false result
                // means the file is of a newer format: the user is told, yet loading continues
                // with the converter's output.
                if (!DefualtProjectSettingsConverter.Convert(projObject,
                    out newProject))
                {
                    MessageBox.Show(Messages.ThisIsNewerProject,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                projObject = newProject;
                
                // Trace pages are rebuilt first, then scatter pages, so the page list follows that
                // grouping whatever order the pages were saved in.
                IList<ProjectSettingsObject> pageObjs = projObject["TracePage"];
                foreach (ProjectSettingsObject obj in pageObjs)
                {
                    TracePage page = new TracePage();
                    page.SetSettings(obj, m_logs);
                    m_pages.Add(page);
                }

                pageObjs = projObject["ScatterPage"];
                foreach (ProjectSettingsObject obj in pageObjs)
                {
                    // A scatter page whose settings fail to apply is skipped, and the other pages
                    // still load.
                    try
                    {
                        ScatterPage page = new ScatterPage();
                        page.SetSettings(obj, m_logs);
                        m_pages.Add(page);
                    }
                    catch { }
                }

                ProjectSetting setting = projObject.Settings["SelectedPage"];
                if (setting != null)
                {
                    int selpage = 0;
                    if (int.TryParse(setting.Value, out selpage))
                    {
                        // Assigned directly, bypassing the setter's range check; SelectedPage
                        // copes with an index past the end.
                        m_selectedTracePageIndex = selpage;
                    }
                }

                ProjectSetting orderSetting = projObject.Settings["TreeOrder"];
                if (orderSetting != null)
                {
                    // Log names are comma-separated, and empty entries are dropped, so "a,,b"
                    // yields a and b. The list is appended to, not replaced.
                    m_treeOrder.AddRange(orderSetting.Value.Split(",".ToCharArray(),
                        StringSplitOptions.RemoveEmptyEntries));
                }



                sr.Close();
            }
        }

        private VirtualStickyFile UpdateProjectSettings()
        {
            // The settings are written as Unicode text into memory: a header line, then one
            // "Project" object holding the selection, the log order and each page's settings.
            Encoding encoding = Encoding.Unicode;
            MemoryStream stream = new MemoryStream();
            StreamWriter sw = new StreamWriter(stream, encoding);
            sw.WriteLine("%ProjectSettings%");

            // SelectedTracePageIndex
            ProjectSettingsObject projObject = new ProjectSettingsObject("Project");
            projObject.Settings.Add(new ProjectSetting("SelectedPage", m_selectedTracePageIndex.ToString()));
            projObject.Settings.Add(new ProjectSetting("TreeOrder", m_logs.OrderList));

            // Only trace and scatter pages are saved; any other DisplayPage is left out.
            foreach (DisplayPage page in m_pages)
            {
                if (page is TracePage)
                {
                    projObject.Add((page as TracePage).Settings);
                }
                else if (page is ScatterPage)
                {
                    projObject.Add((page as ScatterPage).Settings);
                }
            }

            sw.WriteLine(projObject.GetString());
            sw.Close();
            VirtualStickyFile file = new VirtualStickyFile("ProjectSettings",
			    "Project Settings File",
                stream.ToArray(),
			    encoding,
			    false);
            // Any earlier "ProjectSettings" entry is removed before the new one is imported. The
            // new entry is returned so Close can write it on its own.
            m_projectFile.VirtualFileManifest.Remove(m_projectFile.VirtualFileManifest[file.Name]);
            m_projectFile.Import(file, false);
            return file;
        }

        private void SaveSettingsFile(Log log)
        {
            // Builds the "<log name>_settings" entry with header "%DataLogSettings%". It holds the
            // log name, whether hidden channels are shown, each channel's scale group, the math
            // channel definitions and each sublog's view state.
            Encoding encoding = Encoding.Unicode;
            MemoryStream stream = new MemoryStream(10000);
            StreamWriter sw = new StreamWriter(stream, encoding);
            sw.WriteLine("%DataLogSettings%");
            ProjectSettingsObject editObject = new ProjectSettingsObject("LogSettings");
            editObject.Settings.Add(new ProjectSetting("Name", log.Name));

            editObject.Settings.Add(new ProjectSetting("ShowAll", log.ViewHidden.ToString()));

            foreach (ChannelInformation info in log.Data)
            {
                ProjectSettingsObject infoObject = new ProjectSettingsObject("ChannelInfo");
                infoObject.Settings.Add(new ProjectSetting("Name", info.Name));
                // A group is only written when it differs from the channel's own name.
                if (info.ScaleGroup != info.Name)
                {
                    infoObject.Settings.Add(new ProjectSetting("Group", info.ScaleGroup));
                }
                editObject.Add(infoObject);
            }

            foreach (MathChannelInformation info in log.GetMathChannelList())
            {
                ProjectSettingsObject infoObject = null;
                // Math channels with EquationType Unknown are saved with their full equation, as
                // "MathChannelInfo". Channels with a defined equation type save only that type, as
                // "DefinedMathChannelInfo".
                if (info.EquationType == com.Lorvabex.DataLogViewer.Core.Equations.EquationType.Unknown)
                {
                    infoObject = new ProjectSettingsObject("MathChannelInfo");
                }
                else
                {
                    infoObject = new ProjectSettingsObject("DefinedMathChannelInfo");
                }

                infoObject.Settings.Add(new ProjectSetting("Name", info.Name));
                if (info.ScaleGroup != info.Name)
                {
                    infoObject.Settings.Add(new ProjectSetting("Group", info.ScaleGroup));
                }

                string inputs = string.Empty;
                // Inputs are saved as indexes into one combined list: recorded channels come
                // first, then math channels offset by ThreadCount. With 10 recorded channels,
                // recorded channel 3 saves as 3 and math channel 2 saves as 12, giving "3,12".
                foreach (ChannelInformation input in info.Variables)
                {
                    int index = -1;
                    if (input is MathChannelInformation)
                    {
                        index = log.Data.ThreadCount + log.IndexOf(input as MathChannelInformation);
                    }
                    else
                    {
                        index = log.Data.IndexOf(input);
                    }
                    inputs += index + ",";
                }
                inputs = inputs.TrimEnd(",".ToCharArray());

                if (info.EquationType == com.Lorvabex.DataLogViewer.Core.Equations.EquationType.Unknown)
                {
                    string equation = info.EquationString;
                    // An empty equation is saved as "(None)".
                    if (equation == string.Empty)
                    {
                        equation = "(None)";
                    }
                    infoObject.Settings.Add(new ProjectSetting("Name", info.Name));
                    infoObject.Settings.Add(new ProjectSetting("Description", info.Description));
                    infoObject.Settings.Add(new ProjectSetting("Equation", equation));
                    infoObject.Settings.Add(new ProjectSetting("EquationData", inputs));
                    infoObject.Settings.Add(new ProjectSetting("UnitType", Enum.GetName(typeof(Lorvabex.ECUManager.Core.UnitConversion.UnitType), info.UnitType)));
                    infoObject.Settings.Add(new ProjectSetting("TimeOperation", Enum.GetName(typeof(TimeOperation), info.TimeOperation)));
                }
                else
                {
                    infoObject.Settings.Add(new ProjectSetting("EquationType", Enum.GetName(typeof(Core.Equations.EquationType), info.EquationType)));
                }

                editObject.Add(infoObject);
            }

            foreach (SubLog subLog in log)
            {
                ProjectSettingsObject subLogObject = new ProjectSettingsObject("Sublog");
                editObject.Add(subLogObject);
                subLogObject.Settings.Add(new ProjectSetting("Name", subLog.Name));
                // Offset and split times use the invariant culture, so the decimal separator is
                // "." whatever the user's locale.
                subLogObject.Settings.Add(new ProjectSetting("Offset", subLog.Offset.ToString(CultureInfo.InvariantCulture)));
                subLogObject.Settings.Add(new ProjectSetting("Visible", subLog.Visible.ToString()));
                subLogObject.Settings.Add(new ProjectSetting("SplitStartTime", subLog.StartTime.ToString(CultureInfo.InvariantCulture)));
                subLogObject.Settings.Add(new ProjectSetting("SplitEndTime", subLog.EndTime.ToString(CultureInfo.InvariantCulture)));
                foreach (DisplayData data in subLog)
                {
                    ProjectSettingsObject chObject = new ProjectSettingsObject("Channel");
                    // Each channel's colour is saved as its ARGB integer, next to its filter
                    // level, in the order the sublog yields its display data.
                    chObject.Settings.Add(new ProjectSetting("Color", data.Color.ToArgb().ToString()));
                    chObject.Settings.Add(new ProjectSetting("Filter", data.FilterLevel.ToString()));
                    subLogObject.Add(chObject);
                }
            }

            sw.WriteLine(editObject.GetString());
            sw.Close();
            VirtualStickyFile file = new VirtualStickyFile(log.Name + "_settings",
			    "DataLog Settings",
                stream.ToArray(),
			    encoding,
			    false);
            // Replaces any earlier settings entry of the same name, as UpdateProjectSettings does.
            m_projectFile.VirtualFileManifest.Remove(m_projectFile.VirtualFileManifest[file.Name]);
            m_projectFile.Import(file, false);
        }

        private void UpdateDataSettingsFiles()
        {
            // Writes one settings entry per log currently in the project.
            foreach (Log log in m_logs)
            {
                SaveSettingsFile(log);
            }
        }

        /// <summary>
        /// Loads the interpretted log file info.
        /// </summary>
        /// <param name="package"></param>
        private void PackageLoaded(StickyPackage package)
        {
            // Rebuilds m_logs from the package's real file manifest. Each "CSV File" entry is
            // parsed with its "_settings" entry, or with none if it is missing, and parsed logs
            // are hooked. Entries that fail to parse are collected for one warning.
            if (package != null)
            {
                List<string> badLogs = new List<string>();

                m_logs.Clear();
                List<Log> noSettingsFoundLogs = new List<Log>();

                foreach (IFile logFile in package.FileManifest)
                {
                    if (logFile.Header == "CSV File")
                    {
                        IFile settingsFile = package.FileManifest[logFile.Name + "_settings"];
                        Log log = Log.FromIFile(logFile, settingsFile, 0);

                        if (log != null)
                        {
                            RegisterLog(log);
                            m_logs.Add(log);
                        }
                        else
                        {
                            badLogs.Add(logFile.Name);
                        }
                    }
                }

                if (noSettingsFoundLogs.Count > 0 && !package.IsTemporary)
                {
                    m_projectFile.Save();
                    m_hasChanged = false;
                }

                // Runs after the logs exist, because pages and the stored order refer to them by
                // name.
                LoadProjectSettings();

                // Order events are held back while logs are moved and resumed afterwards.
                m_logs.SuspendOrderEvent();
                int removeCount = 0;
                // removeCount counts stored names with no loaded log, so each found log moves to
                // its position among the found names. With order [a, x, b] and x missing, a moves
                // to 0 and b to 2 - 1 = 1.
                for (int i = 0; i < m_treeOrder.Count; i++)
                {
                    if (m_logs.Contains(m_treeOrder[i]))
                    {
                        Log log = m_logs[m_treeOrder[i]];
                        if (log != null)
                        {
                            m_logs.Move(log, i - removeCount);
                        }
                    }
                    else
                    {
                        removeCount++;
                    }
                }
                m_logs.ResumeOrderEvent();

                if (badLogs.Count > 0)
                {
                    string failedLogs = string.Empty;
                    foreach (string badLog in badLogs)
                    {
                        failedLogs += ", " + badLog;
                    }
                    // Only the leading comma is trimmed, so badLogs [a, b] becomes " a, b" with a
                    // leading space.
                    failedLogs = failedLogs.TrimStart(",".ToCharArray());
                    MessageBox.Show(string.Format(Messages.FollowingLogsFailed, failedLogs),
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }                
            }
        }

        private string CheckCSV_Version(string path)
        {
            // Reads only the first line; an empty file gives null, which is returned as an empty
            // string.
            FileStream stream = File.OpenRead(path);
            StreamReader sr = new StreamReader(stream);
            string str = sr.ReadLine();
            sr.Close();
            sr.Dispose();

            return str ?? string.Empty;
        }

        private void m_projectFile_FileDeleted(object sender, IFileEventArgs args)
        {
            // A file removed from the package raises ProjectChanged; m_hasChanged is not set here.
            OnProjectChanged();
        }

        private void m_projectFile_PackageSaved(object sender, EventArgs e)
        {
            OnProjectSaved();
        }

        private void subLog_VisibiltyChanged(object sender, EventArgs e)
        {
            // Visibility changes mark the project changed but raise SubLogVisibilityChanged rather
            // than ProjectChanged.
            m_hasChanged = true;
            SubLog sublog = sender as SubLog;
            if (sublog != null)
            {
                OnSubLogVisibilityChanged(sublog);
            }
        }

        private void log_DataChanged(object sender, EventArgs e)
        {
            m_hasChanged = true;
            OnProjectChanged();
        }

        private void log_BeforeNameChanged(object sender, BeforeStringChangedEventArgs args)
        {
            // A log may not take a name another log already uses, since package entries are keyed
            // by log name. Renaming a log to its own current name is allowed, because the found
            // log is the sender.
            if (m_logs.Contains(args.Value) && sender != m_logs[args.Value])
            {
                MessageBox.Show(Messages.ProjectAreadyContainsFile,
                    Application.ProductName,
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
                args.Cancel = true;
            }
        }

        private void log_NameChanged(object sender, StringChangedEventArgs args)
        {
            // Only a renamed Log moves its package entries, the data entry and its "_settings"
            // entry. Sublogs share this handler and just mark the project changed.
            if (sender is Log)
            {
                // file
                IFile file = m_projectFile[args.OldString];
                if (file != null && m_projectFile.Rename(file, args.NewString) != ManifestAddReport.OK)
                {
                    // If the package refuses the rename, this throws out of the log's NameChanged
                    // event.
                    throw new ApplicationException("Name aready exsists");
                }
                // settingFile
                file = m_projectFile[args.OldString + "_settings"];
                if (file != null && m_projectFile.Rename(file, args.NewString + "_settings") != ManifestAddReport.OK)
                {
                    throw new ApplicationException("Name aready exsists");
                }
            }
            m_hasChanged = true;
            OnProjectChanged();
        }

        private void subLog_TimeOffsetChanged(object sender, EventArgs e)
        {
            m_hasChanged = true;
            OnProjectChanged();
        }

        private void info_ScaleGroupChanged(object sender, StringChangedEventArgs args)
        {
            m_hasChanged = true;
            OnProjectChanged();
        }

        private void log_ViewHiddenChanged(object sender, EventArgs e)
        {
            m_hasChanged = true;
            OnProjectChanged();
        }

        /// <summary>
        /// Each On method below raises its event only when a handler is attached.
        /// </summary>
        private void OnBeforeLogDeleted(Log log)
        {
            if (BeforeLogDeleted != null)
            {
                BeforeLogDeleted(this, new LogEventArgs(log));
            }
        }

        private void OnLogDeleted(Log log)
        {
            if (LogDeleted != null)
            {
                LogDeleted(this, new LogEventArgs(log));
            }
        }

        private void OnLogImported(Log log)
        {
            if (LogImported != null)
            {
                LogImported(this, new LogEventArgs(log));
            }
        }

        private void OnProjectChanged()
        {
            if (ProjectChanged != null)
            {
                ProjectChanged(this, EventArgs.Empty);
            }
        }

        private void OnProjectSaved()
        {
            if (ProjectSaved != null)
            {
                ProjectSaved(this, EventArgs.Empty);
            }
        }

        private void OnLogsCleared()
        {
            if (LogsCleared != null)
            {
                LogsCleared(this, EventArgs.Empty);
            }
        }

        private void OnPagesCleared()
        {
            if (PagesCleared != null)
            {
                PagesCleared(this, EventArgs.Empty);
            }
        }

        private void OnSubLogVisibilityChanged(SubLog sublog)
        {
            if (SubLogVisibilityChanged != null)
            {
                SubLogVisibilityChanged(this, new SubLogEventArgs(sublog));
            }
        }

        private void OnDataRemoved(ChannelInformationEventArgs args)
        {
            if (DataRemoved != null)
            {
                DataRemoved(this, args);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Tools.StoreFile;
using com.Lorvabex.GenericLibrary.Events;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.DataLogViewer.Util;
using com.Lorvabex.DataLogViewer.Resources;
using static com.Lorvabex.DataLogViewer.Core.Versioning.LogSettingsConverter;

namespace com.Lorvabex.DataLogViewer.Core
{
    #region Log Class
    /// <summary>
    /// A log file is a representation of a data log file with a collection
    /// of sub logs.
    /// </summary>
    public class Log : IEnumerable<SubLog>
    {
        #region Variables
        // List of all the sublogs associated with this log
        private List<SubLog> m_sublogs = new List<SubLog>();

        // List of all the math channels associated with this log
        private List<MathChannelInformation> m_mathChannels = new List<MathChannelInformation>();

        // The raw data associated with this log
        private RawDataModel m_data;

        // The name of this log file
        private string m_name = Strings.Log;

        // Reference to the parent LogCollection for this Log
        private LogCollection m_logCollection;

        // When set to true, hidden sublogs will be used in calculations
        private bool m_viewHidden;
        #endregion

        #region Events
        // Called when a thread is added to a log
        public event ChannelInformationEventHandler ThreadAdded;

        // Called when a thread is removed from a log
        public event ChannelInformationEventHandler ThreadRemoved;

        // Called when a sublog is added to a log
        public event SubLogEventHandler SubLogAdded;

        // Called when a sublog is removed from a log
        public event SubLogEventHandler SubLogRemoved;

        // Called before the name of this log is about to change
        public event BeforeStringChangedEventHandle BeforeNameChanged;

        // Called when the name of this log has been changed
        public event StringChangedEventHandle NameChanged;

        // Called when the ViewHidden property has changed
        public event EventHandler ViewHiddenChanged;
        #endregion

        #region Static Functions
        /// <summary>
        /// Generates a log,sub logs, thread information, and math channels from a pair of file.
        /// </summary>
        /// <param name="csvFile">The file stream of the log.</param>
        /// <param name="settingsFile">The file stream of the settings file.</param>
        /// <param name="filter">Log filter level.</param>
        /// <returns>Returns a ELogFile if no errors are had, and null if the file is corrpt.</returns>
        public static Log FromIFile(IFile csvFile, IFile settingsFile, double filter)
        {
            // CreateFromFile must succeed before settings are applied, because ApplySettings reads
            // m_data.TimeSpan and m_data.ThreadCount.
            Log logFile = new Log();
            if (logFile.CreateFromFile(csvFile, filter))
            {
                // A null settings file still yields one default sublog covering the whole
                // recording, so a returned Log always has at least one sublog.
                logFile.ApplySettings(settingsFile);
                return logFile;
            }
            // Null here means the file did not start with the %DataLog% marker or the raw data
            // reported itself corrupt.
            return null;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create a new instance of a Log.
        /// </summary>
        private Log()
        { }
        #endregion

        #region Properties
        /// <summary>
        /// Gets an instance of the RawDataModel class of this log.
        /// </summary>
        public RawDataModel Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Gets the sublogs in this log by index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>SubLog at the specific index otherwise null.</returns>
        public SubLog this[int index]
        {
            get { return m_sublogs[index]; }
        }

        /// <summary>
        /// Gets an enumerator object used to enumerator through this Log's sublogs.
        /// </summary>
        /// <returns>An IEnumerator object to enumerate through this Log's sublogs.</returns>
        public IEnumerator<SubLog> GetEnumerator()
        {
            return m_sublogs.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator object used to enumerator through this Log's sublogs.
        /// </summary>
        /// <returns>An IEnumerator object to enumerate through this Log's sublogs.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_sublogs.GetEnumerator();
        }

        /// <summary>
        /// Gets the index of the sublog in this log.
        /// </summary>
        /// <param name="sublog">The sublog.</param>
        /// <returns>The index of the sublog.</returns>
        public int IndexOf(SubLog sublog)
        {
            return m_sublogs.IndexOf(sublog);
        }

        /// <summary>
        /// Gets the index of the math channel in this log.
        /// </summary>
        /// <param name="info">The math channel.</param>
        /// <returns>The index of the math channel.</returns>
        public int IndexOf(MathChannelInformation info)
        {
            return m_mathChannels.IndexOf(info);
        }

        /// <summary>
        /// Gets the number of sublogs are in this log.
        /// </summary>
        /// <returns>The number of sublogs in this log.</returns>
        public int Count
        {
            get { return m_sublogs.Count; }
        }


        /// <summary>
        /// Gets:Sets the name of this log file.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    // The old name is kept so NameChanged can report both names, which
                    // LogCollection needs to re-key its dictionary.
                    string oldName = m_name;
                    BeforeStringChangedEventArgs e = new BeforeStringChangedEventArgs(value);
                    // Handlers can cancel the rename through e.Cancel, in which case m_name stays
                    // as it was and NameChanged is not raised.
                    OnBeforeNameChanged(e);
                    if (!e.Cancel)
                    {
                        m_name = value;
                        OnNameChanged(m_name, oldName);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the parent LogCollection for this Log.
        /// </summary>
        public LogCollection Parent
        {
            get { return m_logCollection; }
        }

        /// <summary>
        /// Gets the total log time.
        /// </summary>
        public double TimeSpan
        {
            get
            {
                // Sums every sublog, hidden ones included, and ignores ViewHidden.
                double timeSpan = 0;
                foreach (SubLog sLog in m_sublogs)
                {
                    timeSpan += sLog.TimeSpan;
                }
                return timeSpan;
            }
        }

        /// <summary>
        /// Gets the longest visible SubLog in this Log. Or null if no visible SubLogs are present.
        /// </summary>
        public SubLog Longest
        {
            get
            {
                SubLog longest = null;

                foreach (SubLog log in m_sublogs)
                {
                    // Only a visible sublog, or any sublog when ViewHidden is set, can become the
                    // longest; the first such sublog wins ties.
                    if (longest == null || longest.TimeSpan < log.TimeSpan)
                    {
                        if (log.Visible || m_viewHidden)
                        {
                            longest = log;
                        }
                    }
                }

                return longest;
            }
        }

        /// <summary>
        /// Gets/Sets whether hidden sublogs should be used in log calculations.
        /// </summary>
        public bool ViewHidden
        {
            get { return m_viewHidden; }
            set
            {
                if (m_viewHidden != value)
                {
                    m_viewHidden = value;
                    OnViewHiddenChanged();
                }
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Splits this Log into its associated SubLogs.
        /// </summary>
        /// <param name="times">The times where this log is to be split to become sublogs.</param>
        public void Split(double[] times)
        {
            // Remove all the SubLogs
            while (m_sublogs.Count > 0)
            {
                // Each sublog is taken off the list before SubLogRemoved is raised and before it
                // is disposed, so handlers never see a disposed sublog still in the list.
                SubLog section = m_sublogs[0];
                m_sublogs.Remove(section);
                OnSubLogRemoved(section);
                section.Dispose();
            }

            // Sort the times
            BubbleSort.Sort(times);

            // Sections are laid end to end from time zero; for example times {5, 2} sort to {2, 5}
            // and give sections 0-2, 2-5 and 5-end.
            double lastTime = 0;
            int j;

            // Add all the SubLog
            for (j = 0; j < times.Length; j++)
            {
                // Duplicate times produce a zero-length section, and an empty array produces a
                // single section covering the whole recording.
                SubLog subLog = NewSubLog(lastTime, times[j]);
                m_sublogs.Add(subLog);
                OnSubLogAdded(subLog);
                lastTime = times[j];
            }

            // Be sure to add the last section
            SubLog lastLog = NewSubLog(lastTime, m_data.TimeSpan);
            m_sublogs.Add(lastLog);
            OnSubLogAdded(lastLog);
        }

        /// <summary>
        /// Adds a new math channel to this log file.
        /// </summary>
        /// <param name="info">The new math channel to add.</param>
        public void AddMathThread(MathChannelInformation info)
        {
            // Every existing sublog gets the channel before it enters m_mathChannels, so sublogs
            // and the list stay in step.
            foreach (SubLog subLog in m_sublogs)
            {
                subLog.Add(info);
            }
            m_mathChannels.Add(info);
            OnThreadAdded(info);
        }

        /// <summary>
        /// Removes a math channel from this log file.
        /// </summary>
        /// <param name="info">The math channel to remove.</param>
        public void RemoveMathThread(MathChannelInformation info)
        {
            // Check for dependancies
            List<ChannelInformation> infos = new List<ChannelInformation>();
            // Collects the other math channels that take this channel as a direct variable; the
            // channel is only removed when none do.
            foreach (MathChannelInformation test in m_mathChannels)
            {
                if (test == info || infos.Contains(test)) continue;

                foreach (ChannelInformation variable in test.Variables)
                {
                    MathChannelInformation mathVar = variable as MathChannelInformation;
                    if (mathVar != null && mathVar == info)
                    {
                        infos.Add(test);
                        break;
                    }
                }
            }

            if (infos.Count == 0)
            {
                // Remove the channel
                foreach (SubLog subLog in m_sublogs)
                {
                    subLog.Remove(info);
                }
                m_mathChannels.Remove(info);
                OnThreadRemoved(info);
            }
            else
            {
                string names = string.Empty;
                foreach (ChannelInformation test in infos)
                {
                    // Builds a comma-separated list; the leading comma is trimmed off afterwards.
                    names += "," + test.Name;
                }
                names = names.Trim(",".ToCharArray());

                MessageBox.Show(
                    string.Format(Messages.DependenciesFound, names),
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Gets the defined math channels in this log.
        /// </summary>
        /// <returns>The math channels in this log.</returns>
        public MathChannelInformation[] GetMathChannelList()
        {
            return m_mathChannels.ToArray();
        }

        /// <summary>
        /// Gets a MathChannelInformation object by name.
        /// </summary>
        /// <param name="name">The name of the channel.</param>
        /// <returns>The MathChannelInformation or null if the channel is not found.</returns>
        public MathChannelInformation GetMathChannelInformation(string name)
        {
            foreach (MathChannelInformation info in m_mathChannels)
            {
                if (info.Name == name) return info;
            }
            return null;
        }

        /// <summary>
        /// Sets the parent LogCollection.
        /// </summary>
        /// <param name="collection">The parent collection.</param>
        internal void SetParent(LogCollection collection)
        {
            m_logCollection = collection;
        }

        // Creates the raw data from a csv file
        private bool CreateFromFile(IFile csvFile, double filter)
        {
            // The reader is always closed, and with it the underlying file stream.
            bool corrupted = false;

            // Seek to the front of the file
            csvFile.Seek(0, SeekOrigin.Begin);

            // Create a stream reader
            StreamReader reader = new StreamReader(csvFile);

            // Validate the csv
            if (ValidateCSV(reader))
            {
                // The name is set without going through the Name property, so no rename events are
                // raised while loading.
                m_name = csvFile.Name;
                m_data = new RawDataModel(reader, filter, this);
                corrupted = m_data.IsCorrupt;
            }
            else
            {
                corrupted = true;
            }

            // Close the reader
            reader.Close();

            // Return the data
            return !corrupted;
        }

        // Validates the csv to determine whether it is a valid log file
        private bool ValidateCSV(TextReader reader)
        {
            // Get a line
            string line = reader.ReadLine();

            // Read until we find information, or until we reach the end
            while (line != null && line.Trim() == string.Empty) line = reader.ReadLine();

            // Check if the file is a log file
            if (line == "%DataLog%")
            {
                // The file is a data log file
                return true;
            }

            // The file is not a data log file
            return false;
        }

        // Validates that the settings file is a valid settings file
        private bool ValidateSettings(TextReader reader)
        {
            // Unlike ValidateCSV, the settings marker is compared after trimming.
            string line = GetNextLine(reader);
            if (line == "%DataLogSettings%")
            {
                // The file is a data log settings file
                return true;
            }

            // The file is not a data log settings file
            return false;
        }

        /// <summary>
        /// Reads the settings object and applies the settings.
        /// </summary>
        /// <param name="settingObj">The settings to apply.</param>
        private void ReadSettings(ProjectSettingsObject settingObj)
        {
            // Get the current sublog
            int channel = -1;

            // Check if hidden sublogs are to be shown
            string showAllSetting = settingObj.Settings.GetValue("ShowAll");
            bool showAll = false;
            if (showAllSetting != null && bool.TryParse(showAllSetting, out showAll))
            {
                ViewHidden = showAll;
            }

            // Apply settings
            foreach (ProjectSettingsObject sObj in settingObj)
            {
                // Check what to do with this object
                #region SubLogs
                // Determine if this is a sublog
                if (sObj.Name == "Sublog")
                {
                    // New sublog, reset the current sublog still
                    channel = -1;

                    double startTime = 0;
                    // When a split time is missing or fails to parse, the section defaults to the
                    // full recording span, since TryParse leaves zero on failure.
                    double endTime = m_data.TimeSpan;

                    // Read the setting object
                    ProjectSetting time = sObj.Settings["SplitStartTime"];
                    if (time != null) ProjectSetting.TryParseDouble(time.Value, out startTime);

                    time = sObj.Settings["SplitEndTime"];
                    if (time != null) ProjectSetting.TryParseDouble(time.Value, out endTime);

                    // Construct a new sublog
                    // Math channels loaded so far are added to the new sublog so its channel
                    // indices match those of sublogs created later.
                    SubLog subLog = NewSubLog(startTime, endTime);

                    // Apply the name
                    ProjectSetting name = sObj.Settings["Name"];
                    if (name != null) subLog.Name = name.Value;

                    // Apply the offset
                    ProjectSetting setting = sObj.Settings["Offset"];
                    if (setting != null)
                    {
                        double offset = 0;
                        ProjectSetting.TryParseDouble(setting.Value, out offset);
                        subLog.Offset = offset;
                    }

                    // Check if the sublog was visible
                    ProjectSetting visible = sObj.Settings["Visible"];
                    if (visible != null)
                    {
                        // Default to true
                        bool visibility = true;
                        bool.TryParse(visible.Value, out visibility);
                        subLog.Visible = visibility;
                    }

                    // Apply all channel information in the sublog
                    foreach (ProjectSettingsObject lObj in sObj)
                    {
                        // Only Channel entries advance the index; DefinedMathChannel and
                        // MathChannel entries apply their colour and filter to the most recent
                        // channel index.
                        if (lObj.Name == "Channel" || lObj.Name == "DefinedMathChannel" || lObj.Name == "MathChannel")
                        {
                            if (lObj.Name == "Channel")
                            {
                                // Next thread/channel
                                channel++;
                            }

                            // Apply the color
                            ProjectSetting colorSetting = lObj.Settings["Color"];
                            // Colour and filter entries are skipped when the index is past the
                            // sublog's channel count, so saved settings with extra channels do not
                            // throw.
                            if (colorSetting != null && channel < subLog.Count)
                            {
                                int colorInt = 1;
                                // An unparsable colour gives 0 because TryParse zeroes its output,
                                // not the initial value 1.
                                int.TryParse(colorSetting.Value, out colorInt);
                                subLog[channel].Color = System.Drawing.Color.FromArgb(colorInt);
                            }

                            // Apply the filter
                            ProjectSetting filterSetting = lObj.Settings["Filter"];
                            if (filterSetting != null && channel < subLog.Count)
                            {
                                int filterInt = 1;
                                int.TryParse(filterSetting.Value, out filterInt);
                                subLog[channel].FilterLevel = filterInt;
                            }
                        }
                    }

                    // Apply the sublog
                    m_sublogs.Add(subLog);
                    OnSubLogAdded(subLog);
                }
                #endregion
                #region Channel
                else if (sObj.Name == "ChannelInfo")
                {
                    // See if the channel exsits
                    ProjectSetting nameObj = sObj.Settings["Name"];
                    if (nameObj != null)
                    {
                        ChannelInformation info = m_data.GetThreadInformation(nameObj.Value);
                        if (info != null)
                        {
                            // Set the group
                            nameObj = sObj.Settings["Group"];
                            if (nameObj != null)
                            {
                                info.ScaleGroup = nameObj.Value;
                            }
                        }
                    }
                }
                #endregion
                #region DefinedMathChannel
                else if (sObj.Name == "DefinedMathChannelInfo")
                {
                    // Must be loaded before any math channels
                    ProjectSetting nameObj = sObj.Settings["Name"];
                    if (nameObj != null)
                    {
                        // Create a MathChannelInformation object
                        MathChannelInformation info = new MathChannelInformation(nameObj.Value, ECUManager.Core.UnitConversion.UnitType.Raw);

                        // Set the group
                        nameObj = sObj.Settings["Group"];
                        if (nameObj != null)
                        {
                            info.ScaleGroup = nameObj.Value;
                        }

                        // Add the math channel
                        AddMathThread(info);
                    }
                }
                #endregion
                #region MathChannel
                else if (sObj.Name == "MathChannelInfo")
                {
                    // Get the name
                    ProjectSetting nameProj = sObj.Settings["Name"];
                    if (nameProj != null)
                    {
                        TimeOperation timeOp = TimeOperation.None;

                        // Get the time operation
                        try
                        {
                            ProjectSetting timeProj = sObj.Settings["TimeOperation"];
                            if (timeProj != null)
                            {
                                // A missing or unknown time operation falls back to None, and the
                                // exception is swallowed.
                                timeOp = (TimeOperation)Enum.Parse(typeof(TimeOperation), timeProj.Value);
                            }
                        }
                        catch
                        { }


                        ECUManager.Core.UnitConversion.UnitType unitType = ECUManager.Core.UnitConversion.UnitType.Raw;

                        // Get the units type
                        ProjectSetting unitsProj = sObj.Settings["UnitType"];
                        if (unitsProj != null)
                        {
                            // This parse is not guarded, so an unknown unit type throws out of
                            // ApplySettings.
                            unitType = (ECUManager.Core.UnitConversion.UnitType)Enum.Parse(typeof(ECUManager.Core.UnitConversion.UnitType), unitsProj.Value);
                        }

                        // Create a MathChannelInformation object
                        MathChannelInformation info = new MathChannelInformation(nameProj.Value, unitType);

                        // Get the description
                        ProjectSetting descProj = sObj.Settings["Description"];
                        if (descProj != null)
                        {
                            info.Description = descProj.Value;
                        }

                        // Get the equation string
                        bool corruptEquation = false;
                        string equation = string.Empty;
                        ProjectSetting equationProj = sObj.Settings["Equation"];
                        if (equationProj != null)
                        {
                            equation = equationProj.Value;
                            ProjectSetting equationData = sObj.Settings["EquationData"];
                            if (equationData != null)
                            {
                                int[] channels = equationData.GetInts();
                                ChannelInformation[] channelObjs = new ChannelInformation[channels.Length];

                                #region Get Channel Information

                                // Get the channel objects
                                for (int j = 0; j < channelObjs.Length; j++)
                                {
                                    // Indices below ThreadCount refer to recorded channels and
                                    // indices at or above it refer to math channels; for example
                                    // with 10 recorded channels, index 12 means m_mathChannels[2].
                                    if (channels[j] >= m_data.ThreadCount)
                                    {
                                        // Need to get a math channel, which should already be loaded in
                                        // If the math channel is not already loaded, then there must be something wrong.
                                        int mathChannel = channels[j] - m_data.ThreadCount;
                                        // A math channel can only refer to channels loaded earlier
                                        // in the file; an index beyond these marks the equation
                                        // corrupt, and the channel is dropped entirely.
                                        if (mathChannel >= m_mathChannels.Count)
                                        {
                                            // There is a problem with the data
                                            corruptEquation = true;
                                            break;
                                        }
                                        else
                                        {
                                            // The math channel is found
                                            channelObjs[j] = m_mathChannels[channels[j] - m_data.ThreadCount];
                                        }
                                    }
                                    else
                                    {
                                        // We can get the channel from the log data
                                        channelObjs[j] = m_data.GetThreadInformation(channels[j]);
                                    }
                                }
                                #endregion

                                if (!corruptEquation)
                                {
                                    // Add the equation
                                    info.SetEquation(equation, timeOp, channelObjs);
                                }
                            }
                        }

                        // A channel with no Equation entry is still added, with no equation set.
                        if (!corruptEquation)
                        {
                            // Set the group
                            ProjectSetting settingProj = sObj.Settings["Group"];
                            if (settingProj != null)
                            {
                                info.ScaleGroup = settingProj.Value;
                            }

                            // Add the math channel
                            AddMathThread(info);
                        }
                    }
                }
                #endregion
            }
        }

        // Gets the next line that is not empty
        private string GetNextLine(TextReader reader)
        {
            // Get a line
            string line = reader.ReadLine();

            // Read until we find information, or until we reach the end
            while (line != null && line.Trim() == string.Empty) line = reader.ReadLine();
            if (line != null)
            {
                return line.Trim();
            }
            return null;
        }

        /// <summary>
        /// Applys the supplied settings to this Log file.
        /// </summary>
        /// <param name="settingsFile">The settings file.</param>
        public void ApplySettings(IFile settingsFile)
        {
            if (settingsFile != null)
            {
                // Seek to the front of the file
                settingsFile.Seek(0, SeekOrigin.Begin);

                // Create a stream reader
                StreamReader reader = new StreamReader(settingsFile);

                // Validate the settings
                if (ValidateSettings(reader))
                {
                    // Try to read the settings in
                    string settingsString = reader.ReadToEnd();
                    IList<ProjectSettingsObject> settings = ProjectSettingsObject.GetSettingsObjects(settingsString);

                    // Only the first settings object is used; an empty list falls through to the
                    // default sublog.
                    if (settings.Count > 0)
                    {
                        ProjectSettingsObject settingObj = settings[0];

                        // A false result means the settings came from a newer format; the user is
                        // warned, but the settings are still applied as far as possible.
                        if (!DefualtLogSettingsConverter.Convert(settingObj, out settingObj))
                        {
                            MessageBox.Show(
                                Messages.ThisIsNewerProject,
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }

                        // Got it, apply the project settings
                        ReadSettings(settingObj);

                        // Return, we are done
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(
                        string.Format(Messages.FileCorrupt,settingsFile.Name), 
                        Application.ProductName, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                }

                // Close the reader
                reader.Close();
            }

            // Apply the default settings
            SubLog defaultSubLog = NewSubLog(0, m_data.TimeSpan);
            m_sublogs.Add(defaultSubLog);
            OnSubLogAdded(defaultSubLog);
        }

        // A new sublog over start to end that already holds every math channel, so its channel
        // indices match those of the other sublogs.
        private SubLog NewSubLog(double start, double end)
        {
            SubLog subLog = new SubLog(this, start, end);
            foreach (MathChannelInformation mathInfo in m_mathChannels)
            {
                subLog.Add(mathInfo);
            }
            return subLog;
        }

        protected void OnBeforeNameChanged(BeforeStringChangedEventArgs args)
        {
            if (BeforeNameChanged != null) BeforeNameChanged(this, args);
        }

        protected void OnNameChanged(string newName, string oldName)
        {
            if (NameChanged != null) NameChanged(this, new StringChangedEventArgs(newName, oldName));
        }

        /// <summary>
        /// Raises the ViewHiddenChanged event.
        /// </summary>
        protected void OnViewHiddenChanged()
        {
            if (ViewHiddenChanged != null) ViewHiddenChanged(this, EventArgs.Empty);
        }

        private void OnSubLogAdded(SubLog sublog)
        {
            if (SubLogAdded != null) SubLogAdded(this, new SubLogEventArgs(sublog));
        }

        private void OnSubLogRemoved(SubLog sublog)
        {
            if (SubLogRemoved != null) SubLogRemoved(this, new SubLogEventArgs(sublog));
        }

        private void OnThreadAdded(ChannelInformation info)
        {
            if (ThreadAdded != null) ThreadAdded(this, new ChannelInformationEventArgs(info));
        }

        private void OnThreadRemoved(ChannelInformation info)
        {
            if (ThreadRemoved != null) ThreadRemoved(this, new ChannelInformationEventArgs(info));
        }
        #endregion

        #region IDispose

        public void Dispose()
        {
            foreach (SubLog s in m_sublogs)
            {
                s.Dispose();
            }
            m_data.Dispose();
        }
        #endregion
    }
    #endregion
}

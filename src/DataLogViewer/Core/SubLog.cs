/*
 * Presents one log's data channels for display, holding one DisplayData per data thread plus any
 * math channels, each given a colour from a fixed ten-entry palette. The constructor wraps every
 * thread already in the log's data and subscribes to ThreadAdded and ThreadRemoved so the channel
 * list follows later changes to that data. Name, visibility and offset raise their events only
 * when the value actually changes. Dispose or the finaliser detaches the data subscriptions, and
 * Dispose also disposes every DisplayData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.GenericLibrary.Events;

namespace com.Lorvabex.DataLogViewer.Core
{
    public class SubLog : IEnumerable<DisplayData>
    {
        public event StringChangedEventHandle NameChanged;
        public event EventHandler VisibiltyChanged;
        public event EventHandler OffsetChanged;

        private string m_name = Strings.Section;
        private bool m_visible = true; 
        private double m_offSet = 0;

        private Log m_log;

        private List<DisplayData> m_channels = new List<DisplayData>();
        /// <summary>
        /// Holds only data threads, keyed by their channel information; math channels appear in
        /// m_channels alone.
        /// </summary>
        private Dictionary<ChannelInformation, DataThread> m_threads = new Dictionary<ChannelInformation, DataThread>();
        /// <summary>
        /// Index of the next palette colour, shared by data and math channels.
        /// </summary>
        private int m_colorCount;

        private readonly Color[] m_defaultColors = new Color[] {
                                               Color.White,
                                               Color.Red,
                                               Color.Yellow,
                                               Color.SkyBlue,
                                               Color.LightCoral,
                                               Color.Pink,
                                               Color.Orange,
                                               Color.LightGreen,
                                               Color.PaleTurquoise,
                                               Color.PeachPuff};
        private double m_startTime;
        private double m_endTime;
        private static Random m_rand = new Random();

        public SubLog(Log log,double startTime,double endTime)
        {
            m_log = log; 
            m_startTime = startTime;
            m_endTime = endTime;

            // Next(0, 9) returns 0 to 8, so the first channel never takes the last palette entry;
            // a start of 8 gives colours 8, 9, 0, 1 and so on.
            m_colorCount = m_rand.Next(0, 9);

            m_threadAddedHandle = new ChannelInformationEventHandler(data_ThreadAdded);
            m_threadRemovedHandle = new ChannelInformationEventHandler(data_ThreadRemoved);

            // The handlers are kept in fields so Dispose and the finaliser remove the same
            // delegates that were added here.
            m_log.Data.ThreadAdded += m_threadAddedHandle;
            m_log.Data.ThreadRemoved += m_threadRemovedHandle;
            foreach (ChannelInformation info in m_log.Data)
            {
                Add(m_log.Data.GetThread(info));
            }
        }

        /// <summary>
        /// Event handlers are detached when Dispose or the finaliser runs. While the log's data is still
        /// referenced, its subscription keeps this object alive.
        /// </summary>
        ~SubLog()
        {
            m_log.Data.ThreadAdded -= m_threadAddedHandle;
            m_log.Data.ThreadRemoved -= m_threadRemovedHandle;
        }

        public DisplayData this[int index]
        {
            get { return m_channels[index]; }
        }

        /// <summary>
        /// Linear search over the channels; null when none matches.
        /// </summary>
        public DisplayData this[ChannelInformation info]
        {
            get
            {
                foreach (DisplayData data in m_channels)
                {
                    if (data.ChannelInformation == info)
                        return data;
                }
                return null;
            }
        }

        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                // The event receives the new name first and the old name second.
                if (m_name != value)
                {
                    string s = m_name;
                    m_name = value;
                    OnNameChanged(m_name, s);
                }
            }
        }
        /// <summary>
        /// Prefixes the log's name when a log is set, for example "Log1: Main"; otherwise only the
        /// sub-log's own name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string logName = string.Empty;
                if (m_log != null)
                {
                    logName = m_log.Name;
                    return string.Format("{0}: {1}", logName, m_name);
                } 
                return m_name;
            }
        }
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                if (m_visible != value)
                {
                    m_visible = value;
                    if (VisibiltyChanged != null)
                        VisibiltyChanged(this, EventArgs.Empty);
                }
            }
        }

        public Log Log
        {
            get { return m_log; }
        }

        public DateTime ActualStartTime
        {
            get
            {
                return DateTime.Now;
            }
        }

        public double Offset
        {
            get { return m_offSet; }
            set
            {
                if (m_offSet != value)
                {
                    m_offSet = value;
                    OnOffsetChanged();
                }
            }
        }

        public double StartTime
        {
            get { return m_startTime; }
        }

        public double EndTime
        {
            get { return m_endTime; }
        }

        /// <summary>
        /// Longest TimeSpan among all channels, or 0 when there are none.
        /// </summary>
        public double TimeSpan
        {
            get
            {
                double time = 0;
                foreach (DisplayData data in m_channels)
                {
                    if (time < data.TimeSpan)
                        time = data.TimeSpan;
                }
                return time;
            }
        }

        public int Count
        {
            get { return m_channels.Count; }
        }

        /// <summary>
        /// Position in the same order the enumerator yields, or -1 when no channel matches.
        /// </summary>
        public int IndexOf(ChannelInformation info)
        {
            int index = 0;
            foreach (DisplayData data in m_channels)
            {
                if (data.ChannelInformation == info)
                    return index;
                index++;
            }
            return -1;
        }

        #region IEnumerable<DisplayData> Members

        public IEnumerator<DisplayData> GetEnumerator()
        {
            return m_channels.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_channels.GetEnumerator();
        }
        #endregion

        #region public editing methods

        /// <summary>
        /// Gets the next palette colour like a data channel but is not recorded in m_threads.
        /// </summary>
        public void Add(MathChannelInformation info)
        {
            MathDisplayData data = new MathDisplayData(info);
            data.SetParent(this);
            // Wraps after the tenth palette entry, so colours repeat every ten channels.
            if (m_colorCount == 10)
                m_colorCount = 0;
            data.Color = m_defaultColors[m_colorCount];
            m_colorCount++;
            m_channels.Add(data);
        }

        public void Remove(MathChannelInformation info)
        {
            RemoveChannel(info);
        }

        #endregion

        #region private methods
        private void Add(DataThread thread)
        {
            NormalDisplayData data = new NormalDisplayData(thread);
            data.SetParent(this);
            if (m_colorCount == 10)
                m_colorCount = 0;
            data.Color = m_defaultColors[m_colorCount];
            m_colorCount++;
            m_channels.Add(data);
            // Dictionary.Add throws ArgumentException if this ChannelInformation is already
            // present.
            m_threads.Add(thread.ChannelInformation, thread);
        }

        /// <summary>
        /// Stops at the first match because the list is changed while being enumerated, and
        /// continuing would make the enumerator throw. Removing a key m_threads lacks, as for math
        /// channels, does nothing.
        /// </summary>
        private void RemoveChannel(ChannelInformation info)
        {
            foreach (DisplayData data in m_channels)
            {
                if (data.ChannelInformation == info)
                {
                    m_channels.Remove(data);
                    data.Dispose();
                    break;
                }
            }
            m_threads.Remove(info);
        }

        #endregion

        #region event connections
        protected void OnNameChanged(string newName, string oldName)
        {
            if (NameChanged != null)
                NameChanged(this, new StringChangedEventArgs(newName, oldName));
        }
        protected void OnOffsetChanged()
        {
            if (OffsetChanged != null)
                OffsetChanged(this, EventArgs.Empty);
        }

        private ChannelInformationEventHandler m_threadAddedHandle;
        private ChannelInformationEventHandler m_threadRemovedHandle;

        void data_ThreadRemoved(object sender, ChannelInformationEventArgs args)
        {
            RemoveChannel(args.ChannelInformation);
        }

        void data_ThreadAdded(object sender, ChannelInformationEventArgs args)
        {
            // Only events raised by a RawDataModel add a channel; any other sender is ignored.
            RawDataModel data = sender as RawDataModel;
            if (data != null)
            {
                Add(data.GetThread(args.ChannelInformation));
            }
        }

        #endregion

        /// <summary>
        /// Detaches the same handlers as the finaliser and also disposes each channel's display
        /// data.
        /// </summary>
        public void Dispose()
        {
            m_log.Data.ThreadAdded -= m_threadAddedHandle;
            m_log.Data.ThreadRemoved -= m_threadRemovedHandle;
            foreach (DisplayData data in m_channels)
            {
                data.Dispose();
            }
        }
    }
}

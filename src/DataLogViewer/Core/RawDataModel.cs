/*
 * Parses a text data log into header fields, per-channel information and time-stamped data
 * sections. The constructor runs InfoFromReader first, which reads "key : value" header lines and
 * registers one thread per Channel block until it meets the first Log line. Create then reads the
 * remaining rows from the same reader, so the two must run in that order on one reader. Each later
 * Log line starts a new DataSection whose rows are grouped into one RawData per channel, all
 * placed on one running millisecond axis. A failure to find or parse the section dates sets the
 * corrupt flag instead of throwing, and Create does nothing once that flag is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.Core
{
    public class RawDataModel : DataModel
    {
        /// <summary>
        /// Taken from the DataLogRate header line, 0 when that line is missing or not an integer.
        /// Create adds it to the millisecond time axis as the gap between consecutive sections.
        /// </summary>
        private int m_maxDataLogRate = 0;
        private string m_dataLogVersion = string.Empty;
        private string m_software = string.Empty;
        private string m_softwareVersion = string.Empty;
        /// <summary>
        /// Stays -1 unless a ProductID header line parses as an integer.
        /// </summary>
        private int m_productID = -1;
        private string m_ECUVariant = string.Empty;
        private string m_firmwareVersion = string.Empty;
        /// <summary>
        /// This and the next field keep the DateTime default when their header lines are missing or
        /// fail to parse; m_firstLogStartDate is the date Create uses for the first section's rows.
        /// </summary>
        private DateTime m_downloadDate;
        private DateTime m_firstLogStartDate;
        /// <summary>
        /// Appended to by OnThreadAdded in the order threads are added, and indexed by value column
        /// in Create to find a channel's display bounds.
        /// </summary>
        private List<ChannelInformation> m_channelInformationList = new List<ChannelInformation>();
        private bool m_corrupt = false;
        /// <summary>
        /// End time of the last section accepted by BeforeSectionAdded, exposed as TimeSpan.
        /// </summary>
        private double m_timeSpan = 0;
        private Log m_log;
        /// <summary>
        /// Set when any value fell below int.MinValue and was replaced in Create.
        /// </summary>
        private bool m_clipped;

        public RawDataModel(TextReader reader, double filter, Log log)
        {
            m_log = log;

            InfoFromReader(reader);
            Create(reader, filter);
        }

        /// <summary>
        /// The outer loop handles one section, the inner loop reads that section's rows until a
        /// line starting with "Log" or the end of input. time is a running millisecond position
        /// that is never reset, so every section follows the previous one on the same axis.
        /// </summary>
        private void Create(TextReader reader, double filter)
        {
            if (m_corrupt)
                return;
            double time = 0;
            DateTime logStart = DateTime.Now;
            string line = string.Empty;
            bool firstLogLine = true;
            DateTime logDate = m_firstLogStartDate;
            // One list per thread, reused for every section and cleared at each section's start.
            List<DataValue>[] channels = new List<DataValue>[ThreadCount];
            for (int i = 0; i < ThreadCount; i++)
            {
                channels[i] = new List<DataValue>();
            }

            line = GetNextLine(reader);
            while (line != null)
            {
                // Between sections the axis advances by the data log rate. For example, with rate
                // 100 and the previous section's last row at 5000, the next section's first row is
                // placed at 5100.
                if (!firstLogLine)
                    time += m_maxDataLogRate;
                // Marks the next parsed row as the section's first, which only sets logStart
                // without moving time.
                firstLogLine = true;
                int[] skipped = new int[ThreadCount];
                float val;
                for (int i = 0; i < ThreadCount; i++)
                    channels[i].Clear();
                while (line != null && !line.StartsWith("Log"))
                {
                    string[] data = line.Split(",".ToCharArray());
                    // A row must have one time field plus one field per thread; rows with any
                    // other field count are dropped without notice.
                    if (data.Length == ThreadCount + 1)
                    {
                        bool badData = false;
                        // Rejects the whole row if any non-empty value field is not a number;
                        // empty fields are allowed and simply produce no point for that channel.
                        for (int i = 1; i < data.Length; i++)//check if this line sucks
                        {
                            val = 0;

                            if (data[i] != string.Empty && !float.TryParse(data[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val))
                            {
                                badData = true;
                                break;
                            }
                        }
                        if (!badData)
                        {
                            Thread thread = Thread.CurrentThread;
                            CultureInfo temp = thread.CurrentCulture;
                            // The row timestamp is built from its section's short date formatted
                            // in this culture, then parsed back with the same culture's pattern.
                            // Both steps must use the same culture or the round trip fails. The
                            // previous culture is restored afterwards.
                            thread.CurrentCulture = new CultureInfo("en-AU");
                            DateTime date;
                            // Joins the section's date to the row's time of day, which must match
                            // HH:mm:ss.fff exactly; rows that fail are skipped and leave time
                            // unchanged.
                            if (DateTime.TryParseExact(logDate.ToShortDateString() + " " + data[0].Trim(), thread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss.fff",null, DateTimeStyles.None, out date))
                            {
                                // Rows carry only a time of day. An hour earlier than the
                                // section's start hour is treated as the next day. For example,
                                // with a 23:00 start, a row at 00:15 moves forward one day.
                                if (date.Hour < logDate.Hour)
                                    date = date.AddDays(1);
                                // Advances time by the gap from the previous parsed row. For
                                // example, rows at 10:00:00.000 and 10:00:00.250 place the second
                                // point 250 ms after the first.
                                if (!firstLogLine)
                                {
                                    time += (date - logStart).TotalMilliseconds;
                                    logStart = DateTime.FromBinary(date.ToBinary());
                                }
                                else
                                {
                                    // A section's first row only sets the reference point, so it
                                    // lands at the current time value.
                                    logStart = DateTime.FromBinary(date.ToBinary());
                                }
                                for (int i = 1; i < data.Length; i++)
                                {
                                    val = 0;
                                    // This parse runs under the en-AU culture set above with
                                    // default number styles, unlike the invariant-culture check
                                    // earlier.
                                    if (data[i] != string.Empty && float.TryParse(data[i], out val))
                                    {
                                        // Values below int.MinValue are stored as the channel's
                                        // display minimum minus one, and the model records that
                                        // clipping happened.
                                        if (val < int.MinValue)
                                        {
                                            ChannelInformation info = m_channelInformationList[i - 1];
                                            val = info.DisplayMinimum - 1;

                                            m_clipped = true;
                                        }
                                        channels[i - 1].Add(new DataValue(val, time));
                                    }
                                    if (channels[i - 1].Count < 2)
                                    {
                                        skipped[i - 1]++;
                                    }
                                }
                                firstLogLine = false;
                            }
                            // The culture is switched and restored for each row rather than once
                            // per section.
                            thread.CurrentCulture = temp;
                        }
                    }
                    line = GetNextLine(reader);
                }
                int count = 0;
                // ToArray copies each list, so clearing the lists for the next section leaves this
                // section's RawData intact. Every section gets one RawData per thread, even a
                // channel with no points.
                RawData[] threads = new RawData[ThreadCount];
                foreach (List<DataValue> chan in channels)
                {
                    RawData data = new RawData(chan.ToArray());
                    data.Date = logDate;
                    threads[count] = data;
                    count++;
                }
                // Added even when none of its rows parsed.
                AddSection(new DataSection(threads));
                if (line != null)
                {
                    // A section line is "Log : " followed by a yyyyMMdd HH:mm:ss date, so the date
                    // starts at character 6. A bad date marks the model corrupt and stops reading;
                    // sections already added stay in the model.
                    if ((!DateTime.TryParseExact(line.Substring(6), "yyyyMMdd HH:mm:ss", null, DateTimeStyles.None, out logDate)))
                    {
                        m_corrupt = true;
                        return;
                    }
                    line = GetNextLine(reader);
                }
            }
        }

        /// <summary>
        /// Reads lines shaped as a key, " :" and a value until the first Log line. bypass means the
        /// current line was already read ahead by a Channel block and must be handled again without
        /// reading a new one. Unknown keys and lines with no " :" after the first character are
        /// ignored. Running out of lines before a Log line marks the model corrupt.
        /// </summary>
        private void InfoFromReader(TextReader reader)
        {
            bool bypass = false;
            bool start = false;
            string line = string.Empty;
            while (!start)
            {
                if (!bypass)
                {
                    line = GetNextLine(reader);
                    if (line == null)
                    {
                        m_corrupt = true;
                        return;
                    }
                }
                bypass = false;
                int index = line.IndexOf(" :");
                if (index > 0)
                {
                    string key = line.Substring(0, index);
                    switch (key)
                    {
                        case "DataLogVersion":
                            // Each offset here is the key's length plus two, skipping the key and
                            // " :"; Trim then drops the separating space. For example, "Software"
                            // has 8 characters, so its value starts at 10.
                            line = line.Substring(16).Trim();
                            m_dataLogVersion = line;
                            break;
                        case "Software":
                            line = line.Substring(10).Trim();
                            m_software = line;
                            break;
                        case "SoftwareVersion":
                            line = line.Substring(17).Trim();
                            m_softwareVersion = line;
                            break;
                        case "ProductID":
                            line = line.Substring(11).Trim();
                            int productID;
                            if (int.TryParse(line, out productID))
                                m_productID = productID;
                            break;
                        case "ECUVariant":
                            line = line.Substring(12).Trim();
                            m_ECUVariant = line;
                            break;
                        case "FirmwareVersion":
                            line = line.Substring(17).Trim();
                            m_firmwareVersion = line;
                            break;
                        case "DataLogRate":
                            line = line.Substring(13).Trim();
                            int dataLogRate = 0;
                            if (int.TryParse(line, out dataLogRate))
                                m_maxDataLogRate = dataLogRate;
                            break;
                        case "DownloadDateTime":
                            line = line.Substring(18).Trim();
                            DateTime downloadDate;
                            if (DateTime.TryParseExact(line, "yyyyMMdd HH:mm:ss", null, DateTimeStyles.None, out downloadDate))
                                m_downloadDate = downloadDate;
                            break;
                        // A Channel block is the Channel line, an optional ID line, an optional
                        // Type line with units and an optional DisplayMaxMin line. These follow-on
                        // lines come from ReadLine directly, so blank lines are not skipped here.
                        // Software and SoftwareVersion must appear before any channel, because
                        // FullNamesInFile reads them at this point.
                        case "Channel":
                            string channel = line.Substring(9).Trim();
                            string units = string.Empty;
                            line = reader.ReadLine().Trim();
                            if (line.StartsWith("ID"))
                            {
                                line = reader.ReadLine().Trim();
                            }
                            if(line.StartsWith("Type"))
                            {
                                // "Type : " is 7 characters, so the units start right after it.
                                units = line.Substring(7);
                            }
                            else
                            {
                                // Not a Type line, so it is kept for the DisplayMaxMin check below
                                // instead of being read past.
                                bypass = true;
                            }
                            ChannelInformation dataInfo = new ChannelInformation(channel, units, m_log, FullNamesInFile());
                            if (!bypass)
                                line = reader.ReadLine().Trim();
                            bypass = false;
                            if (line.StartsWith("DisplayMaxMin"))
                            {
                                // "DisplayMaxMin : " is 16 characters and the value is "max,min".
                                // Bounds are kept only when both numbers parse and max is greater
                                // than min, for example "100,0" but not "0,100".
                                string[] data = line.Substring(16).Split(",".ToCharArray());
                                int max = 0;
                                int min = 0;
                                if (int.TryParse(data[0], out max)
                                    && int.TryParse(data[1], out min))
                                {
                                    if (max > min)
                                    {
                                        dataInfo.HasDisplayBounds = true;
                                        dataInfo.DisplayMaximum = max;
                                        dataInfo.DisplayMinimum = min;
                                    }
                                }
                            }
                            else
                            {
                                // The line is not DisplayMaxMin, so it goes back to the outer loop
                                // to be parsed as a header line.
                                bypass = true;
                            }
                            // Registers the channel with no section data; no section exists yet
                            // because Create has not run.
                            CreateThread(dataInfo, new RawData[0]);
                            break;
                        // The first Log line ends the header. Its date becomes the first section's
                        // date; an unparseable date leaves the default value but still ends the
                        // header.
                        case "Log":
                            line = line.Substring(5).Trim();
                            DateTime firstDate;
                            if (DateTime.TryParseExact(line, "yyyyMMdd HH:mm:ss", null, DateTimeStyles.None, out firstDate))
                                m_firstLogStartDate = firstDate;
                            start = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Skips empty and whitespace-only lines and returns the next line trimmed, or null at end
        /// of input.
        /// </summary>
        private static string GetNextLine(TextReader reader)
        {
            string line = reader.ReadLine();
            while (line != null && line.Trim() == string.Empty)
            {
                line = reader.ReadLine();
            }
            if (line != null)
                return line.Trim();
            return null;
        }

        public string DataLogVersion
        {
            get { return m_dataLogVersion; }
        }
        public string Software
        {
            get { return m_software; }
        }
        public string SoftwareVersion
        {
            get { return m_softwareVersion; }
        }
        public string ECUVariant
        {
            get { return m_ECUVariant; }
        }
        public string FirmwareVersion
        {
            get { return m_firmwareVersion; }
        }
        public int MaximumDataLogRate
        {
            get { return m_maxDataLogRate; }
        }
        public int ProductID
        {
            get { return m_productID; }
        }
        public DateTime DownloadDate
        {
            get { return m_downloadDate; }
        }
        public DateTime FistLogStartDate
        {
            get { return m_firstLogStartDate; }
        }

        public bool IsCorrupt
        {
            get { return m_corrupt; }
        }
        public bool ChannelsClipped
        {
            get { return m_clipped; }
        }

        /// <summary>
        /// 0 until the first section is accepted.
        /// </summary>
        public double TimeSpan
        {
            get { return m_timeSpan; }
        }

        /// <summary>
        /// Each section must have one entry per thread and must not start before the previous
        /// section's end; either violation throws. The section's end is then kept for the next
        /// check.
        /// </summary>
        protected override bool BeforeSectionAdded(DataSection section)
        {
            if (ThreadCount != section.Count)
                throw new Exception("Must have the same number of threads");
            if (SectionCount != 0 && TimeSpan > section.StartTime)
                throw new Exception("Section must fall after previous section");
            m_timeSpan = section.EndTime;
            return true;
        }

        /// <summary>
        /// A new thread must supply one data item per existing section, and each item must start
        /// and end within its section's time range, its end being StartTime plus TimeSpan; any
        /// violation throws.
        /// </summary>
        protected override bool BeforeThreadAdded(ChannelInformation info, IData[] thread)
        {
            if (thread.Length != SectionCount)
                throw new Exception("Thread must contain the same number of sections as the original data");
            for (int i = 0; i < thread.Length; i++)
            {
                IData data = thread[i];
                DataSection section = GetSection(i);
                if (data.StartTime + data.TimeSpan < section.StartTime ||
                    data.StartTime + data.TimeSpan > section.EndTime)
                    throw new Exception("Data end time must be between start and end of the section");
                if (data.StartTime < section.StartTime ||
                    data.StartTime > section.EndTime)
                    throw new Exception("Data start time must be between start and end of the section");
            }
            return true;
        }

        /// <summary>
        /// Keeps m_channelInformationList in step with the model's threads before the base
        /// notification.
        /// </summary>
        protected override void OnThreadAdded(ChannelInformation info)
        {
            m_channelInformationList.Add(info);
            base.OnThreadAdded(info);
        }

        protected override void OnThreadRemoved(ChannelInformation info)
        {
            m_channelInformationList.Remove(info);
            base.OnThreadRemoved(info);
        }

        /// <summary>
        /// Disposes every channel information object held by this model.
        /// </summary>
        public void Dispose()
        {
            foreach (ChannelInformation info in m_channelInformationList)
                info.Dispose();
        }

        private bool FullNamesInFile()
        {
            if (m_software == "ESP")
            {
                string[] parts = m_softwareVersion.Split(new char[] { '.' });
                if (parts.Length == 4)
                {
                    int revision = int.Parse(parts[3]);
                    int releaseNumber = int.Parse(parts[2]);
                    int minor = int.Parse(parts[1]);
                    if (minor >= 2 && releaseNumber >= 0 && revision >= 6)
                        return true;
                }
            }
            return false;
        }
    }
}

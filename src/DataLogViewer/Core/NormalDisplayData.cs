/*
 * Presents a channel recorded as a sequence of data blocks from a DataThread, trimmed to the raw
 * time range, smoothed by a rolling average and laid out on one continuous timeline. The
 * constructor and OnRawBoundariesChanged load the blocks. ApplyFilters turns them into output
 * samples, starts a display section at each block boundary and records minimum, maximum and
 * average of the smoothed values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace com.Lorvabex.DataLogViewer.Core
{
    [DebuggerDisplay("Name = {m_channelInfo.Name}")]
    public class NormalDisplayData : DisplayData
    {
        private List<IData> m_dataList = new List<IData>();

        private DataValue m_min;
        private DataValue m_max;

        private float m_avgValue = 0;

        private List<DisplayDataSection> m_dataSections = new List<DisplayDataSection>();

        private DataThread m_thread;

        internal NormalDisplayData(DataThread thread)
            : base(thread.ChannelInformation)
        {
            m_thread = thread;
            m_dataList.AddRange(m_thread.GetThread());
            Update();
        }

        #region Display Data Interface

        public override DataValue MaximumPoint
        {
            get { return m_max; }
        }

        public override DataValue MinimumPoint
        {
            get { return m_min; }
        }

        public override float Average
        {
            get { return m_avgValue; }
        }

        public override DisplayDataSection GetSection(int index)
        {
            return m_dataSections[index];
        }

        /// <summary>
        /// Returns the position of the first section containing the index; if none does, the last
        /// section's position, or -1 when there are no sections.
        /// </summary>
        public override int GetSectionIndexContaining(int index)
        {
            int i = -1;
            foreach (DisplayDataSection section in m_dataSections)
            {
                i++;
                if (index >= section.StartIndex && index <= section.EndIndex) { return i; }
            }
            return i;
        }

        #endregion

        /// <summary>
        /// Only the first block is cut at RawStartTime and only the last at RawEndTime; blocks in
        /// between are taken whole.
        /// </summary>
        protected override DataValue[] ApplyFilters()
        {
            m_avgValue = 0;
            List<DataValue> dspData = new List<DataValue>();

            m_dataSections.Clear();
            int startIndex = 0;
            int endIndex = 0;
            bool first = false;

            int start = 0;
            int end = 0;

            double sumOfTimes = 0;
            double lastRawTime = 0;

            for (int i = 0; i < m_dataList.Count; i++)
            {
                IData dataBlock = m_dataList[i];

                if (i == 0) { start = dataBlock.GetIndexAfter(RawStartTime); }
                else { start = 0; }

                if (i == m_dataList.Count - 1) { end = dataBlock.GetIndexBefore(RawEndTime); }
                else { end = dataBlock.Count - 1; }

                if (dataBlock.Count > 0)
                {
                    for (int j = start; j <= end; j++)
                    {
                        if (j == start && i == 0)
                        {
                            // Output time is the running sum of gaps between consecutive shown
                            // samples, starting at 0 and including the gap across block
                            // boundaries; raw times 500, 520, 560 become 0, 20, 60.
                            lastRawTime = dataBlock[j].Time;
                        }

                        sumOfTimes += dataBlock[j].Time - lastRawTime;
                        lastRawTime = dataBlock[j].Time;

                        DataValue value = dataBlock[j].Clone(sumOfTimes);
                        
                        if (j == start) { first = true; }
                        
                        // The rolling average restarts at each block from that block's first
                        // value, which is output unfiltered, so smoothing never blends values
                        // across blocks.
                        if (dspData.Count == 0 || first)
                        {
                            m_rollingAverageFilter.SetInitialValue(value);
                        }

                        if (!first)
                        {
                            value = m_rollingAverageFilter.Filter(value);
                        }
                        first = false;

                        endIndex = dspData.Count - 1;
                        dspData.Add(value);

                        // The first sample of a later block closes the previous section at the
                        // sample before it. Blocks of 3 and 2 samples give (0,2) here and (3,4)
                        // after the loop.
                        if (j == start && i > 0)
                        {
                            m_dataSections.Add(new DisplayDataSection(startIndex, endIndex));
                            startIndex = dspData.Count - 1;
                        }

                        // Average, minimum and maximum come from filtered values.
                        m_avgValue += value.Value;

                        if (dspData.Count == 1)
                        {
                            m_max = value.Clone();
                            m_min = value.Clone();
                        }
                        else
                        {
                            if (value.Value > m_max.Value) { m_max = value.Clone(); }
                            if (value.Value < m_min.Value) { m_min = value.Clone(); }
                        }
                    }
                }
                start = 0;
            }

            if (dspData.Count > 0) { m_avgValue /= dspData.Count; }
            endIndex = dspData.Count - 1;

            if (endIndex >= 0)
            {
                m_dataSections.Add(new DisplayDataSection(startIndex, endIndex));
            }

            return dspData.ToArray();
        }

        /// <summary>
        /// Reloads only the blocks for the new range; trimming each sample to RawStartTime and
        /// RawEndTime is left to ApplyFilters.
        /// </summary>
        protected override void OnRawBoundariesChanged(double start, double end)
        {
            m_dataList.Clear();
            m_dataList.AddRange(m_thread.GetThread(start, end));
        }
    }
}

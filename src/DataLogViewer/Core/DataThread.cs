/*
 * Holds one channel's data blocks in the order they are added, plus, for each block, the running
 * point number of its first point. Lookups by time binary-search the blocks and hand off to the
 * chosen block, and lookups by point number binary-search the start numbers. Both rely on blocks
 * being added in time order, and most members need at least one block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.Core
{
	[DebuggerDisplay("Name = {m_channelInformation.Name}")]

	public class DataThread
	{
		private ChannelInformation m_channelInformation;
		private List<IData> m_thread = new List<IData>();
		/// <summary>
		/// Entry i is the sum of the counts of blocks 0 to i-1, as those counts were when block i
		/// was added.
		/// </summary>
		private List<int> m_startIndexList = new List<int>();

		public DataThread(ChannelInformation channelInformation, IData[] thread)
		{
			m_channelInformation = channelInformation;

			foreach (IData data in thread)
				Add(data);
		}


		public DataThread(ChannelInformation channelInformation)
		{
			m_channelInformation = channelInformation;
		}
		

		public ChannelInformation ChannelInformation
		{
			get
			{
				return m_channelInformation;
			}
		}

		public IData this[int index]
		{
			get
			{
				return m_thread[index];
			}
		}

		public int Count
		{
			get
			{
				return m_thread.Count;
			}
		}

		public int TotalPoints
		{
			get
			{
				// Example: blocks of 4 and 6 points give start numbers 0 and 4, so the total is 4
				// + 6 = 10.
				return m_startIndexList[m_thread.Count - 1] + m_thread[m_thread.Count - 1].Count;
			}
		}

		public double StartTime
		{
			get
			{
				return m_thread[0].StartTime;
			}
		}

		public double EndTime
		{
			get
			{
				return m_thread[m_thread.Count - 1].StartTime + m_thread[m_thread.Count - 1].TimeSpan;
			}
		}

		public DataValue GetValue(double time)
		{
			if (time < m_thread[0].StartTime)
				return null;
			if (time > (m_thread[m_thread.Count - 1].StartTime + m_thread[m_thread.Count - 1].TimeSpan))
				return null;

			int first = 0;
			int last = m_thread.Count - 1;
			IData value = m_thread[(last - first)/2];

			while ((last - first > 1) && ((time > value.StartTime + value.TimeSpan) || (time < value.StartTime)))
			{
				int pos = first + (last - first)/2;
				value = m_thread[pos];

				if (value.StartTime > time)
				{
					last = pos;
				}
				else if (value.StartTime + value.TimeSpan < time)
				{
					first = pos;
				}				
			}			
			
			// After the search narrows, a time at or past the later block's start picks that
			// block, and a time before the probed block's start picks the earlier block.
			if (time >= m_thread[last].StartTime)
				value = m_thread[last];
			else if (time < value.StartTime)
				value = m_thread[first];

			return value.GetValue(time);
		}

		public IData[] GetThread(double startTime, double endTime)
		{
			List<IData> list = new List<IData>();

			int startIndex = -1;
			int endIndex = -1;

			// The first block with a point at or after startTime opens the range. From there, each
			// block with a point at or before endTime is kept, and the first block without one
			// stops the scan.
			foreach (IData data in m_thread)
			{
				if (startIndex == -1)
				{
					startIndex = data.GetIndexAfter(startTime);
				}				

				if (startIndex != -1)
				{
					endIndex = data.GetIndexBefore(endTime);

					if (endIndex != -1)
					{
						list.Add(data);
					}
					
					if ((startIndex != -1) && (endIndex == -1))
						break;
				}
			}

			return list.ToArray();
		}

		public IData[] GetThread()
		{
			return m_thread.ToArray();
		}

		public void Add(IData data)
		{			
			m_thread.Add(data);

			if (m_startIndexList.Count > 0)
			{
				// The previous block's count is added to the previous start index here.
				m_startIndexList.Add(m_startIndexList[m_startIndexList.Count - 1] + m_thread[m_thread.Count-2].Count);
			}
            else
			{
				m_startIndexList.Add(0);
			}
		}
		
		public DataValue GetValue(int index)
		{
			if (index < 0)
				return null;
			if (index > TotalPoints - 1)
				return null;

			int first = 0;
			int last = m_startIndexList.Count - 1;
			int startIndex = m_startIndexList[(last - first)/2];
			// Example: start numbers 0, 4 and 10 with index 5 probe position 1 and move first to
			// 1, and the loop stops. Because 10 is above 5, the result is point 5 - 4 = 1 of block
			// 1.
			while (last - first > 1)
			{
				int pos = first + (last - first) / 2;
				startIndex = m_startIndexList[pos];

				if (startIndex > index)
				{
					last = pos;
				}
				else
				{
					first = pos;
				}
			}

			if (m_startIndexList[last] <= index)
				first = last;
			return m_thread[first][index - m_startIndexList[first]];
		}
	}
}

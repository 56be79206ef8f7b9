/*
 * Groups several data blocks into one section whose time bounds are set once, in the constructor,
 * as the earliest start and latest end among the blocks that hold points. Blocks with no points
 * are kept but do not count toward the bounds. Later additions must fit inside those bounds and
 * never widen them, and removals never shrink them.
 */
using System;
using System.Collections.Generic;

namespace com.Lorvabex.DataLogViewer.Core
{
	public class DataSection : IDataSection<IData>, IDataSectionGeneric
	{
		private double m_startTime, m_endTime;
		private List<IData> m_list = new List<IData>();

		public DataSection(IData[] data)
		{
			if ((data == null) || (data.Length == 0))
				throw new Exception("Data cannot be null or have a length of zero");

			m_list.AddRange(data);

			// "boundsSet" turns true once a non-empty member has been seen; before that the first such
			// member sets both bounds outright.
			bool boundsSet = false;
			foreach (IData d in m_list)
			{
				if (d.Count > 0)
				{
					// Example: a block starting at 2 with span 3 and a block starting at 1 with
					// span 2 give a start of 1 and an end of 5.
					if ((boundsSet == false) || (d.StartTime < m_startTime))
						m_startTime = d.StartTime;

					if ((boundsSet == false) || (m_endTime < (d.StartTime + d.TimeSpan)))
						m_endTime = d.StartTime + d.TimeSpan;

					boundsSet = true;
				}
			}
		}

		public IData this[int index]
		{
			get
			{
				return m_list[index];
			}
		}

		public void Add(IData data)
		{
			// A block that starts or ends exactly on a bound is accepted.
			if ((data.StartTime + data.TimeSpan < m_startTime) || (data.StartTime + data.TimeSpan > m_endTime))
				throw new Exception("Data end time must be between start and end of the section");

			if ((data.StartTime < m_startTime) || (data.StartTime > m_endTime))
				throw new Exception("Data start time must be between start and end of the section");

			m_list.Add(data);
		}

		public void RemoveAt(int index)
		{
			m_list.RemoveAt(index);
		}

		public double StartTime
		{
			get
			{
				return m_startTime;
			}
		}

		public double EndTime
		{
			get
			{
				return m_endTime;
			}
		}

		public double TimeSpan
		{
			get
			{
				return m_endTime - m_startTime;
			}
		}

		public double Offset
		{
			get
			{
				return 0;
			}
		}

		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}
	}
}

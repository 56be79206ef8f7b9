using System;
using System.Collections.Generic;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using System.Resources;
using com.Lorvabex.ECUManager.Core;
using com.Lorvabex.GenericLibrary.Events;

namespace com.Lorvabex.DataLogViewer.Core
{
	/// <summary>
	/// A read-only series of time-ordered samples. Binary searches below assume times rise through
	/// the array.
	/// </summary>
	public class RawData : IData, System.Collections.IEnumerable
	{
		public event EventHandler DataChanged;

		// Stores the logs data
		DataValue[] m_data;

		// contains the minium value
		DataValue m_min;

		// contains the maximum value
		DataValue m_max;

		// Contains the avg value
		float m_avgValue;

		DateTime m_date = DateTime.Now;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <remarks>
		/// data        : raw data, this cannot be changed.
		/// </remarks>
		public RawData(DataValue[] data)
		{
			// Min, max and average are worked out once here; later changes to the array aren't
			// seen.
			m_data = data;

			m_avgValue = 0;
			if (data.Length > 0)
			{
				m_min = data[0];
				m_max = data[0];

				for (int i = 0; i < data.Length; i++)
				{
					DataValue t = data[i];
					if (t.Value > m_max.Value) m_max = t;
					if (t.Value < m_min.Value) m_min = t;
					m_avgValue += t.Value;
				}

				// Example: values 2, 4, 9 give an average of 5.
				if (data.Length > 0) m_avgValue /= data.Length;
			}
		}

		// Gets the start time of the log (in seconds)
		public double StartTime
		{
			get
			{
				if (m_data.Length == 0) return 0;
				return m_data[0].Time;
			}
		}

		// Gets the time span of the log (in seconds)
		public double TimeSpan
		{
			get
			{
				if (m_data.Length == 0) return 0;
				return m_data[m_data.Length - 1].Time - m_data[0].Time;
			}
		}

		// Accesses the given index (READ ONLY, DONT CHANGE)
		public DataValue this[int index]
		{
			get
			{
				return m_data[index];
			}
		}

		// Gets the maximum point for this data
		public DataValue MaximumPoint
		{
			get
			{
				// An empty series reports a zero point instead of an unset min or max.
				if (m_data.Length == 0) return new DataValue(0, 0);
				return m_max;
			}
		}

		// Gets the minimum point for this data
		public DataValue MinimumPoint
		{
			get
			{
				if (m_data.Length == 0) return new DataValue(0, 0);
				return m_min;
			}
		}

		// Gets the average value for this data
		public float Average
		{
			get
			{
				return m_avgValue;
			}
		}

		/// <summary>
		/// Gets the count of points
		/// </summary>
		public int Count
		{
			get
			{
				if (m_data == null) return 0;
				return m_data.Length;
			}
		}

		public DateTime Date
		{
			get
			{
				return m_date;
			}
			set
			{
				m_date = value;
			}
		}

		/// <summary>
		/// Returns the exact sample or a point interpolated linearly between its neighbours. Times
		/// outside the logged range give null.
		/// </summary>
		public DataValue GetValue(double time)
		{
			// Dont bother if we dont have data
			if (m_data.Length == 0) return null;

			// Its not present in the data
			if (time < m_data[0].Time) return null;
			if (time > m_data[m_data.Length - 1].Time)
				return null;

			int bottom = 0;
			int top = m_data.Length - 1;
			DataValue v = m_data[(top - bottom) / 2];
			while (((top - bottom) > 1) && (v.Time != time))
			{
				int mid = bottom + ((top - bottom) / 2);
				v = m_data[mid];
				if (v.Time > time)
					top = mid;
				else if (v.Time < time)
					bottom = mid;
			}

			if (v.Time != time)
			{
				float topValue = m_data[top].Value;
				float bottomValue = m_data[bottom].Value;
				double topTime = m_data[top].Time;
				double bottomTime = m_data[bottom].Time;

				// Example: bottom at t=1 with value 10, top at t=3 with value 30, time 2:
				// percentage 0.5 gives 20.
				float percentage = (float)((time - topTime) / (bottomTime - topTime));
				float value = topValue + ((bottomValue - topValue) * percentage);

				return new DataValue(value, time, false);
			}

			return v;
		}

		/// <summary>
		/// Index of the last sample at or before time; a time past the end clamps to the last
		/// index.
		/// </summary>
		public int GetIndexBefore(double time)
		{
			// Dont bother if we dont have data
			if (m_data.Length == 0) return -1;

			// Its not present in the data
			if (time < m_data[0].Time) return -1;
			if (time >= m_data[m_data.Length - 1].Time)
				return m_data.Length - 1;

			int bottom = 0;
			int top = m_data.Length - 1;
			DataValue v = m_data[bottom];
			while (((top - bottom) > 1) && (v.Time != time))
			{
				int mid = bottom + ((top - bottom) / 2);
				v = m_data[mid];
				if (v.Time > time)
					top = mid;
				else if (v.Time <= time)
					bottom = mid;
			}

			return bottom;
		}

		/// <summary>
		/// Index of the first sample at or after time; a time before the start gives 0, after the
		/// end gives -1.
		/// </summary>
		public int GetIndexAfter(double time)
		{
			// Dont bother if we dont have data
			if (m_data.Length == 0) return -1;

			// Its not present in the data
			if (time <= m_data[0].Time) return 0;
			if (time > m_data[m_data.Length - 1].Time)
				return -1;

			int bottom = 0;
			int top = m_data.Length - 1;
			DataValue v = m_data[bottom];
			while (((top - bottom) > 1) && (v.Time != time))
			{
				int mid = bottom + ((top - bottom) / 2);
				v = m_data[mid];
				if (v.Time >= time)
					top = mid;
				else if (v.Time < time)
					bottom = mid;
			}
			return top;
		}

		#region IEnumerator Data

		// IEnumerator Data
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_data.GetEnumerator();
		}

		#endregion
	}
}

/*
 * Base for a channel's displayable series. Subclasses turn the parent sub-log's data into a
 * time-ordered point array through ApplyFilters, and this class answers time and index lookups
 * over that array. SetParent captures the sub-log's bounds, runs the subclass hooks, filters the
 * data and raises DataChanged, and Update or a changed FilterLevel refilter the same way. Until
 * one of these has run, the array is null, so Count, StartTime, GetValue and the indexer cannot be
 * used. Each DataChanged raise is wrapped in showing and hiding the shared processing monitor.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core.DataFilters;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.DataLogViewer.Core
{
	using System.Diagnostics;

	[DebuggerDisplay("Name = {m_channelInfo.Name}")]
	public abstract class DisplayData : IData, IEnumerable
	{
		// Events
		public event EventHandler DataChanged;		
		public event EventHandler ColorChanged;

		// Members                                
		private ChannelInformation m_channelInfo;
		private DataValue[] m_data;                                
		private SubLog m_subLog;	
		private Color m_color = Color.White;
		private double m_rawStartTime;
		private double m_rawEndTime;

		protected RollingAverageFilter m_rollingAverageFilter = new RollingAverageFilter();

		// Constructor
		protected DisplayData(ChannelInformation information)
		{
			m_channelInfo = information;
		}

		/// <summary>
		/// The raw bounds are stored before OnRawBoundariesChanged receives them. Both hooks run
		/// before ApplyFilters, so any state they set is visible to the filtering.
		/// </summary>
		internal void SetParent(SubLog sublog)
		{
			m_subLog = sublog;
			m_rawStartTime = m_subLog.StartTime;
			m_rawEndTime = m_subLog.EndTime;
			OnParentChanged();
			OnRawBoundariesChanged(m_rawStartTime, m_rawEndTime);
			m_data = ApplyFilters();
			OnDataChanged();
		}

		protected abstract DataValue[] ApplyFilters();

		protected virtual void OnParentChanged()
		{}
		
		protected void Update()
		{
			m_data = ApplyFilters();
			OnDataChanged();
		}

		// Properties
		public SubLog SubLog
		{
			get
			{
				return m_subLog;
			}
		}

		public ChannelInformation ChannelInformation
		{
			get
			{
				return m_channelInfo;
			}
			set
			{
				m_channelInfo = value;
			}
		}

		public DataValue this[int index]
		{
			get
			{
				return m_data[index];
			}
		}

        public abstract DataValue MaximumPoint { get; }

        public abstract DataValue MinimumPoint { get; }

		public System.DateTime Date
		{
			get
			{
				return System.DateTime.Now;
			}
		}

		public double TimeSpan
		{
			get
			{
				// Returns the last point's time, or 0 when there are no points or the array has
				// not been built yet.
				if ((m_data == null) || (m_data.Length == 0))
					return 0;
				else
					return m_data[m_data.Length - 1].Time;
			}
		}
				
		public double StartTime
		{
			get
			{
				if (m_data.Length == 0)
				{
					return 0;
				}
				else
				{
					return m_data[0].Time;
				}

			}
		}		

		public int Count
		{
			get
			{
				return m_data.Length;
			}
		}

		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
				OnColorChanged();
			}
		}

		public float MaxRange
		{
			get
			{
                if ((MaximumPoint == null) || (MinimumPoint == null))
					return 0;

				// When display bounds exist and the data spans less than a seventh of the display
				// range, the maximum is raised by half the shortfall, capped at DisplayMaximum.
				// Example: bounds 0 to 70 give 10, and points from 20 to 24 span 4, so the
				// shortfall of 6 yields 27; MinRange mirrors this and gives 17.
				if (m_channelInfo.HasDisplayBounds)
				{
					float range = (m_channelInfo.DisplayMaximum - m_channelInfo.DisplayMinimum)/7;
                    if (range > (MaximumPoint.Value - MinimumPoint.Value))
					{
                        float scaledRange = range - (MaximumPoint.Value - MinimumPoint.Value);
                        float expandedMax = MaximumPoint.Value + scaledRange / 2;
						if (expandedMax > m_channelInfo.DisplayMaximum)
							expandedMax = m_channelInfo.DisplayMaximum;

						return expandedMax;
					}
				}
                return MaximumPoint.Value;
			}
		}

		public float MinRange
		{
			get
			{
                if ((MaximumPoint == null) || (MinimumPoint == null))
					return 0;

				if (m_channelInfo.HasDisplayBounds)
				{
					float range = (m_channelInfo.DisplayMaximum - m_channelInfo.DisplayMinimum)/7;
                    if (range > (MaximumPoint.Value - MinimumPoint.Value))
					{
                        float scaledRange = range - (MaximumPoint.Value - MinimumPoint.Value);
                        float expandedMin = MinimumPoint.Value - scaledRange / 2;
						if (expandedMin < m_channelInfo.DisplayMinimum)
							expandedMin = m_channelInfo.DisplayMinimum;

						return expandedMin;
					}
				}
                return MinimumPoint.Value;
			}
		}

		public int FilterLevel
		{
			get
			{
				return m_rollingAverageFilter.FilterStength;
			}
			set
			{
				// Refiltering and DataChanged happen only when the strength actually changes.
				if (m_rollingAverageFilter.FilterStength != value)
				{
					m_rollingAverageFilter.FilterStength = value;
					m_data = ApplyFilters();
					OnDataChanged();
				}
			}
		}

		protected double RawStartTime
		{
			get
			{
				return m_rawStartTime;
			}
		}

		protected double RawEndTime
		{
			get
			{
				return m_rawEndTime;
			}
		}

		// Methods
		public DataValue GetValue(double time)
		{            
			if (m_data.Length == 0)
				return null;                
			if (time < m_data[0].Time)
				return null;                
			if (time > m_data[m_data.Length - 1].Time)
				return null;

			int first = 0;
			int last = m_data.Length - 1;
			DataValue value = m_data[(last - first)/2];

			// The binary search stops on an exact time match or when first and last are adjacent,
			// which leaves the time between their two times.
			while ((last - first > 1) && (value.Time != time))
			{
				int pos = first + (last - first)/2;
				value = m_data[pos];

				if (value.Time > time)
				{
					last = pos;
				}
				else if (value.Time < time)
				{
					first = pos;
				}
			}
			                        
			// Without an exact match, the value is interpolated linearly between the two
			// bracketing points and flagged as not real. Example: points (1, 10) and (3, 20) at
			// time 2 give an increment of (2 - 3) / (1 - 3) = 0.5 and a value of 20 + (10 - 20) *
			// 0.5 = 15.
			if (value.Time != time)
			{
				float lastValue = m_data[last].Value;
				float firstValue = m_data[first].Value;

				double lastTime = m_data[last].Time;
				double firstTime = m_data[first].Time;
				float increment = (float)((time - lastTime) / (firstTime - lastTime));
				float newValue = lastValue + ((firstValue - lastValue)*increment);

				return new DataValue(newValue, time, false);
			}
			else
			{
				return value;
			}
		}

		/// <summary>
		/// Returns the index of the last point at or before time: -1 if time is before the first
		/// point, and the last index if time is at or past the end. The search only ever moves
		/// first to points at or before time. Example: times 0, 10, 20 and 30 with time 15 give 1.
		/// </summary>
		public int GetIndexBefore(double time)
		{            
			if (m_data.Length == 0)
				return -1;                
			if (time < m_data[0].Time)
				return -1;                
			if (time >= m_data[m_data.Length - 1].Time)
				return m_data.Length - 1;

			int first = 0;
			int last = m_data.Length - 1;
			DataValue value = m_data[first];

			while ((last - first > 1) && (value.Time != time))
			{
				int pos = first + (last - first)/2;
				value = m_data[pos];

				if (value.Time > time)
				{
					last = pos;
				}
				else if (value.Time <= time)
				{
					first = pos;
				}
			}
			
			return first;
		}
		
		/// <summary>
		/// The mirror of GetIndexBefore, returning the first point at or after time: 0 if time is
		/// at or before the first point, and -1 if time is past the end. With times 0, 10, 20 and
		/// 30 and time 15, this gives 2.
		/// </summary>
		public int GetIndexAfter(double time)
		{            
			if (m_data.Length == 0)
				return -1;                
			if (time <= m_data[0].Time)
				return 0;                
			if (time > m_data[m_data.Length - 1].Time)
				return -1;

			int first = 0;
			int last = m_data.Length - 1;
			DataValue value = m_data[first];

			while ((last - first > 1) && (value.Time != time))
			{
				int pos = first + (last - first)/2;
				value = m_data[pos];

				if (value.Time >= time)
				{
					last = pos;
				}
				else if (value.Time < time)
				{
					first = pos;
				}
			}
						                        
			return last;
		}

		public IEnumerator GetEnumerator()
		{
			return m_data.GetEnumerator();
		}

		protected virtual void OnRawBoundariesChanged(double start, double end)
		{}
		        
		protected void OnDataChanged()
		{
			ProcessingMonitor.Default.Show(MainWindow.Window);
			ProcessingMonitor.Default.Heading = Strings.Processing + "...";
			ProcessingMonitor.Default.Message = string.Format(Messages.Processing, m_channelInfo.Name);
			if (DataChanged != null)
			{
				DataChanged(this, EventArgs.Empty);
			}
			ProcessingMonitor.Default.Hide();
		}

		private void OnColorChanged()
		{
			if (ColorChanged != null)
				ColorChanged(this, EventArgs.Empty);
		}
		
		public virtual void Dispose()
		{
		}

		public abstract float Average { get; }

		public abstract DisplayDataSection GetSection(int index);
		public abstract int GetSectionIndexContaining(int index);
    }

}

/*
 * A float sample paired with its time and an IsReal flag, which defaults to true and is set false
 * for values interpolated by DisplayData.GetValue; both Clone overloads copy the value and the
 * flag, and one also replaces the time.
 */
using System.Diagnostics;

namespace com.Lorvabex.DataLogViewer.Core
{
	[DebuggerDisplay("Value = {Value} IsReal = {m_isReal}")]

	public class DataValue
	{
		public float Value;		
		private double m_time = -1;
		private bool m_isReal = true;

		public DataValue(float value, double time) :
			this(value, time, true)
		{}

		public DataValue(float value, double time, bool isReal)
		{
			this.Value = value;
			m_time = time;
			m_isReal = isReal;
		}

		public double Time
		{
			get
			{
				return m_time;
			}
		}

		public bool IsReal
		{
			get
			{
				return m_isReal;
			}
		}

		public DataValue Clone()
		{
			return new DataValue(Value, m_time, m_isReal);
		}

		public DataValue Clone(double time)
		{
			return new DataValue(Value, time, m_isReal);
		}

		internal void SetTime(double time)
		{
			m_time = time;
		}
	}	
}

/*
 * Two event argument types: one carries the sub-log an event concerns, and the other carries a
 * proposed new string with a Cancel flag that handlers can set.
 */
using System;

namespace com.Lorvabex.DataLogViewer.Core
{
	public class SubLogEventArgs : EventArgs
	{
		private SubLog m_subLog;

		public SubLogEventArgs(SubLog subLog)
		{
			m_subLog = subLog;
		}

		public SubLog SubLog
		{
			get
			{
				return m_subLog;
			}
		}
	}

	public class BeforeStringChangedEventArgs : EventArgs
	{
		private string m_string;
		private bool m_cancel;

		public BeforeStringChangedEventArgs(string newString)
		{
			m_string = newString;
		}

		public string Value 
		{
			get
			{
				return m_string;
			}
		}

		public bool Cancel
		{
			get
			{
				return m_cancel;
			}
			set
			{
				m_cancel = value;
			}
		}
	}
}

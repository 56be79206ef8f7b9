using System;

namespace com.Lorvabex.GenericLibrary.Events
{
	/// <summary>
	/// A string that changed; the new value comes first in the constructor.
	/// </summary>
	public class StringChangedEventArgs : EventArgs
	{
		private string m_newString;
		private string m_oldString;

		public StringChangedEventArgs(string newString, string oldString)
		{
			m_newString = newString;
			m_oldString = oldString;
		}

		public string NewString
		{
			get { return m_newString; }
		}

		public string OldString
		{
			get { return m_oldString; }
		}
	}
}

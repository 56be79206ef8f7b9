using System;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Events
{
	/// <summary>
	/// A key press with the Shift, Control and Alt state OR-ed into Key; a handler sets Handled to
	/// swallow the key.
	/// </summary>
	public class KeystrokeEventArgs : EventArgs
	{
		private Keys m_key;
		private bool m_handled;

		public KeystrokeEventArgs(Keys key)
		{
			m_key = key;
		}

		public Keys Key
		{
			get { return m_key; }
		}

		public bool Handled
		{
			get { return m_handled; }
			set { m_handled = value; }
		}
	}
}

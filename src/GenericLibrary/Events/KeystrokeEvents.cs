/*
 * Declares the handler signature for keystroke events that carry KeystrokeEventArgs.
 */
using System;
using System.Windows.Forms;


namespace com.Lorvabex.GenericLibrary.Events
{
	public delegate void KeystrokeEventHandler(Object sender,KeystrokeEventArgs args);
}

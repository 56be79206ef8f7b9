/*
 * Handler signature for string-changed events, which receive the sender and
 * StringChangedEventArgs.
 */
using System;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Events
{
	public delegate void StringChangedEventHandle(Object sender,StringChangedEventArgs args);
}

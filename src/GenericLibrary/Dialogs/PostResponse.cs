/*
 * Declares the handler signature for post-response events, which receive a sender and
 * PostResponseEventArgs.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.Remoting.Messaging;

namespace com.Lorvabex.GenericLibrary.Dialogs
{
	public delegate void PostResponseEventHandler(Object sender,PostResponseEventArgs args);
}

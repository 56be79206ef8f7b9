/*
 * Declares the handler signature for display-page events, taking a sender and
 * DisplayPageEventArgs.
 */
using System;

namespace com.Lorvabex.DataLogViewer.SwfUI.Events
{
    public delegate void DisplayPageEventHandle(Object sender, DisplayPageEventArgs args);
}

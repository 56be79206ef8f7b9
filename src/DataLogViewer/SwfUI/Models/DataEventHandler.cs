using System;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
    /// <summary>
    /// Handler delegate for the DataEvent.
    /// </summary>
    public delegate void DataEventHandler(Object sender, DataEventArgs args);
}

using System;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
    /// <summary>
    /// Handler delegate for the BeforeRangeChanged event.
    /// </summary>
    public delegate void BeforeRangeChangedEventHandler(Object sender, BeforeRangeChangedEventArgs args);
}

using System;
using System.Drawing.Drawing2D;


namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    /// <summary>
    /// Adds a choice of whether to draw the time axis.
    /// </summary>
    interface ITimeDisplayControl : IDataDisplayControl
    {
        /// <summary>Get if the user wants the time axis drawn.</summary>
        Boolean ShowTimeAxis  { get; }
    }
}

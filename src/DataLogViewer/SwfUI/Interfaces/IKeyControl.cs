/*
 * Describes a key area over trace data: its rectangle, four value-column widths, and the colour
 * and font of its text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;



namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    interface IKeyControl : IDataControl
    {
        Rectangle KeyRectangle { get; }

        Int32 ValueColumnWidth { get; }
        Int32 MaximumValueColumnWidth { get; }
        Int32 MinimumValueColumnWidth { get; }
        Int32 AverageValueColumnWidth { get; }

        Color KeyTextColor { get; }
        
        Font KeyTextFont { get; }
    }
}

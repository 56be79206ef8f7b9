/*
 * Combines the display and selection contracts with a data range, a data-drawing rectangle and a
 * settable offset switch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;

namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    interface IDataDisplayControl : IDisplayControl, ISelectionControl
    {
        Range Range { get; }
        Rectangle DataRectangle { get; }
        Boolean EnableOffset { get; set; }
    }
}

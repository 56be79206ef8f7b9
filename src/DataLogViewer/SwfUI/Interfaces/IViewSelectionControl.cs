/*
 * Declares a view selection range, and a separate Controls-namespace contract for zooming in and
 * out over a Range.
 */
using System;
using com.Lorvabex.DataLogViewer.SwfUI.Models;

namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    interface IViewSelectionControl
    {
        Range ViewSelection { get; }
    }
}

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    interface IZoomable
    {
        void ZoomIn();
        void ZoomOut();

        bool Zoomed { get; }
        bool Zoomable { get; }

        Range Range { get; }
    }
}

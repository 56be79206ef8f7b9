/*
 * Declares the canvas rectangle and background colour that a display control exposes.
 */
using System.Drawing;

namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    public interface IDisplayControl
    {
        Rectangle CanvasRectangle { get; }
        Color BackColor { get; }
    }
}

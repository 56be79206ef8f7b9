/*
 * Declares a contract for controls that can draw themselves into a given rectangle and carry a
 * print description.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    public interface IPrintable
    {
        void RenderTo(Graphics g, Rectangle rect, RenderStyle renderStyle);

        string PrintDescription { get; set; }
    }
}

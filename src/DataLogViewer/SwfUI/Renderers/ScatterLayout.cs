/*
 * Holds the layout of a scatter graph: a fixed padding of 60 left, 40 top, 20 right and 40 bottom
 * for the base layout, a background colour chosen by render style, and a data rectangle worked out
 * from the graph's canvas.
 */
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    class ScatterLayout : DataLayout
    {
        private ScatterGraph m_scatter;

        public ScatterLayout(ScatterGraph scatter) : base(new Padding(60, 40, 20, 40))
        {
            m_scatter = scatter;
        }

        public ScatterGraph Scatter
        {
            get { return m_scatter; }
        }

        public Color BackColor
        {
            get
            {
                if (this.RenderStyle == RenderStyle.Screen)
                {
                    return Color.Black;
                }
                else if (this.RenderStyle == RenderStyle.Paper)
                {
                    return Color.White;
                }

                // Any other style falls back to black, as on screen.
                return Color.Black;
            }
        }

        public Rectangle GetDataRectangle()
        {
            return GetDataRectangle(m_scatter.CanvasRectangle);
        }
    }
}

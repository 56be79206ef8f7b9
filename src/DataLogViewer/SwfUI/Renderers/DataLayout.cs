/*
 * Describes how a data area sits inside a display rectangle: a padding is subtracted on every
 * side, and a render style defaults to Screen. The padding defaults to zero, so the data rectangle
 * equals the display rectangle unless a padding is given.
 */
using System.Xml.XPath;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    using System.Windows.Forms;
    using System.Drawing;

    class DataLayout
    {
        public RenderStyle RenderStyle
        {
            get { return m_renderStyle; }
            set { m_renderStyle = value; }
        }

        #region Fields
        Padding m_dataPadding = new Padding(0, 0, 0, 0);
        RenderStyle m_renderStyle = RenderStyle.Screen;
        #endregion

        #region Constructors

        public DataLayout(Padding padding)
        {
            m_dataPadding = padding;
        }

        public DataLayout()
        {
        }

        #endregion

        #region Properties
        public Padding DataPadding
        {
            get { return m_dataPadding; }
            set { m_dataPadding = value; }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Example: a display rectangle from 0,0 to 100,50 with padding left 5, top 10, right 5 and
        /// bottom 10 yields 5,10 to 95,40.
        /// </summary>
        public virtual Rectangle GetDataRectangle(Rectangle displayRectangle)
        {
            return Rectangle.FromLTRB(displayRectangle.Left + m_dataPadding.Left,
                displayRectangle.Top + m_dataPadding.Top,
                displayRectangle.Right - m_dataPadding.Right,
                displayRectangle.Bottom - m_dataPadding.Bottom);
        }
        #endregion
    }
}

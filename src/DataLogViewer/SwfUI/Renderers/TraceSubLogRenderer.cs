/*
 * Implements the renderer interface for sub-logs. The WinForms Paint handler casts the sender to
 * both a data-display control and an information control. It then forwards the screen style, the
 * data rectangle and the information rectangle to the overload used for both screen and print.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.GenericLibrary;
using com.Lorvabex.GenericLibrary.DisplaySupport.Util;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    class TraceSubLogRenderer : IRenderer
    {
        #region Constructor
        public TraceSubLogRenderer()
        {
        }
        #endregion Constructor

        #region Renderer Functions

        #region Render Functions
        public void Paint(object sender, PaintEventArgs e)
        {
            IDataDisplayControl dataControl = sender as IDataDisplayControl;
            IInformationControl infoControl = sender as IInformationControl;
            Paint(e.Graphics, RenderStyle.Screen, dataControl, dataControl.DataRectangle, infoControl.InformationRectangle);

        }
        public void Paint(Graphics g, RenderStyle renderStyle, IDataDisplayControl dspControl, Rectangle dataRect, Rectangle infoRect)
        {
        }
        #endregion
        public void Dispose()
        {
        }
        #endregion
    }
}

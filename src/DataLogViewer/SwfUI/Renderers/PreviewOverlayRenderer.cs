/*
 * Draws three overlays on a data display: the selection as a light blue box, a dashed cursor line
 * at the selection value, and the view selection as a pink box on top. Pixel positions are cached,
 * and InvalidateSelection and InvalidateViewSelection only mark the caches stale. The next Paint
 * then rebuilds them from the control's Data, Selection and ViewSelection. A caller that changes a
 * selection or the data without invalidating will see the old boxes repainted.
 */
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    class PreviewOverlayRenderer : IRenderer
    {
        private Pen m_cursorPen = new Pen(Color.LightBlue, 2.0f);
        private SolidBrush m_viewSelectionBrush = new SolidBrush(Color.FromArgb(100, Color.LightPink));
        private SolidBrush m_selectionBrush = new SolidBrush(Color.FromArgb(100, Color.LightBlue));

        /// <summary>
        /// Cached pixel rectangles, rebuilt only while their invalid flag is set.
        /// </summary>
        private RectangleF m_viewSelection = RectangleF.Empty;

        private RectangleF m_selection = RectangleF.Empty;
        
        /// <summary>
        /// -10 keeps the cursor hidden, because Paint draws it only at positions above zero.
        /// </summary>
        private float m_cursorPos = -10;
        private bool m_selectionInvalid = true;
        private bool m_viewSelectionInvalid = true;
        

        public PreviewOverlayRenderer() 
        {
            m_cursorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        }

        public void InvalidateSelection()
        {
            m_selectionInvalid = true;
        }

        public void InvalidateViewSelection()
        {
            m_viewSelectionInvalid = true;
        }

        /// <summary>
        /// Times map from zero across the full DataRectangle width. A width of 400 over a span of
        /// 200 gives 2 px per unit, so a selection of 50..100 covers Left+100..Left+200. A zero
        /// span skips the division, empties the box and hides the cursor.
        /// </summary>
        private void ValidateSelection(IDataDisplayControl dspControl)
        {
            if (dspControl.Data != null && dspControl.Data.MaximumTimeSpan != 0)
            {
                Rectangle r = dspControl.DataRectangle;

                float scaler = r.Width / (float)dspControl.Data.MaximumTimeSpan;

                float selectionLeft = (float)dspControl.Selection.Start * scaler;
                float selectionRight = (float)dspControl.Selection.End * scaler;


                m_cursorPos = (float)(dspControl.Selection.Value) * scaler + (float)r.Left;
                m_selection = RectangleF.FromLTRB(r.Left + selectionLeft, r.Top, r.Left + selectionRight, r.Bottom);

            }
            else
            {
                m_cursorPos = -10;
                m_selection = Rectangle.Empty;
            }
            
            m_selectionInvalid = false;
        }

        private void ValidateViewSelection(IDataDisplayControl dspControl)
        {
            // The sender is also read as the view-selection control, so the same object must
            // supply both interfaces.
            IViewSelectionControl vcontrol = dspControl as IViewSelectionControl;

            if (dspControl.Data != null && dspControl.Data.MaximumTimeSpan != 0)
            {
                // A view that covers the whole log, from 0 to MaximumTimeSpan, gets no highlight.
                if (vcontrol.ViewSelection.End == dspControl.Data.MaximumTimeSpan && vcontrol.ViewSelection.Start == 0)
                {
                    m_viewSelection = Rectangle.Empty;
                }
                else
                {
                    Rectangle r = dspControl.DataRectangle;

                    float scaler = r.Width / (float)dspControl.Data.MaximumTimeSpan;

                    float viewSelectionLeft = (float)vcontrol.ViewSelection.Start * scaler;
                    float viewSelectionRight = (float)vcontrol.ViewSelection.End * scaler;


                    m_viewSelection = RectangleF.FromLTRB(r.Left + viewSelectionLeft, r.Top, r.Left + viewSelectionRight - 1, r.Bottom);
                }
            }
            else
            {
                m_viewSelection = Rectangle.Empty;
            }
            
            m_viewSelectionInvalid = false;
        }

        public void Paint(object sender, PaintEventArgs e)
        {
            IDataDisplayControl dspControl = sender as IDataDisplayControl;

            // Until the control has data nothing is drawn, and any stale cache stays stale.
            if (dspControl != null && dspControl.Data != null)
            {
                if (m_selectionInvalid)
                {
                    ValidateSelection(dspControl);
                }

                if (m_viewSelectionInvalid)
                {
                    ValidateViewSelection(dspControl);
                }

                Graphics g = e.Graphics;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                Rectangle r = dspControl.DataRectangle;
                // The clip is the dirty area cut to the data area, which is widened by one pixel
                // so the right and bottom edges of the outlines are kept.
                Rectangle clipArea = Rectangle.Intersect(e.ClipRectangle, Rectangle.FromLTRB(r.Left, r.Top, r.Right + 1, r.Bottom + 1));
                g.SetClip(clipArea);

                
                RectangleF selectionRect = m_selection;
                RectangleF viewSelectionRect = m_viewSelection;


                g.FillRectangle(m_selectionBrush, selectionRect);
                g.DrawRectangle(Pens.LightBlue, selectionRect.X, selectionRect.Y, selectionRect.Width, selectionRect.Height);

                
                // Positions of zero or less, including the -10 that marks a hidden cursor, are not
                // drawn.
                if (m_cursorPos > 0)
                {
                    g.DrawLine(m_cursorPen, m_cursorPos, r.Top, m_cursorPos, r.Bottom);
                }
          
                // The view selection is drawn last, so it covers the selection and the cursor
                // wherever they overlap.
                g.FillRectangle(m_viewSelectionBrush, viewSelectionRect);
                g.DrawRectangle(Pens.LightPink, viewSelectionRect.X, viewSelectionRect.Y, viewSelectionRect.Width, viewSelectionRect.Height);
            }
        }

        public void Dispose() 
        {
            m_selectionBrush.Dispose();
            m_cursorPen.Dispose();
            m_viewSelectionBrush.Dispose();
        }

    }
}

/*
 * Shows a Range as a vertical bar between fixed top and bottom paddings, with StartBoundary at the
 * bottom and EndBoundary at the top, and lets the mouse slide, resize or redraw it. Mouse down
 * classifies the press as on the bottom edge (Start), the top edge (End), inside the bar or
 * elsewhere. Mouse move then resizes, slides or redraws the range, while BeforeSelectionChanged
 * clamps each proposed change into the boundaries. On release a press that never moved resets the
 * range to the full extent, and a drag started outside the bar raises NewSelection. ValueToScreen
 * and ScreenToValue convert between range values and vertical pixel positions for painting and hit
 * testing.
 */
namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Lorvabex.DataLogViewer.Core;
    using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
    using com.Lorvabex.DataLogViewer.SwfUI.Models;

    using System.Drawing.Drawing2D;
    using com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas;

    class ValueAxisScroll : Canvas
    {
        /// <summary>
        /// Raised on release only when the press started outside the bar and the mouse moved.
        /// </summary>
        public event EventHandler NewSelection;

        private com.Lorvabex.DataLogViewer.SwfUI.Models.Range m_selection = new com.Lorvabex.DataLogViewer.SwfUI.Models.Range();
        private bool m_moved = false;
        private int m_topPadding = 10;
        private int m_bottomPadding = 10;
      
        /// <summary>
        /// Last processed mouse point; bar and edge drags update it on each move so deltas add up,
        /// while a new selection keeps the press point as its anchor.
        /// </summary>
        private Point m_mouseDownPoint = new Point();

        private Color barColor = Color.Red;
        private Color borderColor = Color.FromArgb(255,80,80,80);

        public ValueAxisScroll()
            :base(true)
        {
            BorderStyle = BorderStyle.Fixed3D;
            // Boundaries 0 to 100 with an initial selection at Value 30 and Span 40.
            m_selection.EndBoundary = 100;
            m_selection.StartBoundary = 0;
            m_selection.Set(30, 40);

            m_selection.SelectionChanged += new EventHandler(m_selection_SelectionChanged);
            m_selection.BeforeSelectionChanged += new BeforeRangeChangedEventHandler(m_selection_BeforeSelectionChanged);
        }

        /// <summary>
        /// Same clamping as the navigator's, but the lower limit is StartBoundary. Example:
        /// StartBoundary 0, a resize proposing Span 45 with Start -5 has its Span cut by 5 to 40
        /// and Value set to 0. With a negative span the window runs downward from Value, so Value
        /// becomes StartBoundary plus the span's magnitude.
        /// </summary>
        private void m_selection_BeforeSelectionChanged(object sender, BeforeRangeChangedEventArgs args)
        {
            if (args.End > m_selection.EndBoundary && args.Span > 0)
            {
                if (args.Span != m_selection.Span)
                    args.Span -= args.End - m_selection.EndBoundary;
                args.Value = m_selection.EndBoundary - args.Span;
            }
            else if (args.End > m_selection.EndBoundary && args.Span < 0)
            {
                args.Value = args.Value - (args.End - m_selection.EndBoundary);
            }
            else if (args.Start < m_selection.StartBoundary && args.Span > 0)
            {
                if (args.Span != m_selection.Span)
                    args.Span -= m_selection.StartBoundary - args.Start;
                args.Value = m_selection.StartBoundary;
            }
            else if (args.Start < m_selection.StartBoundary && args.Span < 0)
            {
                if (args.Span != m_selection.Span)
                    args.Span -= args.Start - m_selection.StartBoundary;
                args.Value = m_selection.StartBoundary + Math.Abs(args.Span);
            }
        }

        /// <summary>
        /// True from a press outside the bar until release.
        /// </summary>
        public bool IsMakingNewSelection
        {
            get { return mouseOnEmpty; }
        }
               
        public int TopPadding
        {
            get { return m_topPadding; }
            set 
            { 
                m_topPadding = value;
                InvalidateQuick();
            }
        }

        public int BottomPadding
        {
            get { return m_bottomPadding; }
            set
            {
                m_bottomPadding = value;
                InvalidateQuick();
            }
        }

        private void m_selection_SelectionChanged(object sender, EventArgs e)
        {
            InvalidateQuick();
        }

        public com.Lorvabex.DataLogViewer.SwfUI.Models.Range Selection
        {
            get { return m_selection; }
        }

        /// <summary>
        /// The bar runs from the screen position of End (top) to that of Start (bottom), filled
        /// with alpha 120 and topped by solid arrow tips 3 px beyond each edge, inset a quarter of
        /// the bar's width. The outer frame is always drawn; the bar only when the range does not
        /// cover the whole extent.
        /// </summary>
        protected override void OnPaintCanvas(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            Rectangle r = CanvasRectangle;
            Rectangle rect = Rectangle.FromLTRB(r.Left, m_topPadding, r.Right-1, r.Bottom-m_bottomPadding);
            RectangleF barRectangle = RectangleF.FromLTRB(r.Left + 2, ValueToScreen(m_selection.End), r.Right - 3, ValueToScreen(m_selection.Start));
            PointF[] topPoints = new PointF[] { new PointF(barRectangle.Left + barRectangle.Width / 4, barRectangle.Top), new PointF(barRectangle.Right - barRectangle.Width / 4, barRectangle.Top), new PointF(barRectangle.Left + barRectangle.Width / 2, barRectangle.Top - 3) };
            PointF[] bottomPoints = new PointF[] { new PointF(barRectangle.Left + barRectangle.Width / 4, barRectangle.Bottom), new PointF(barRectangle.Right - barRectangle.Width / 4, barRectangle.Bottom), new PointF(barRectangle.Left + barRectangle.Width / 2, barRectangle.Bottom + 3) };

            Pen p = new Pen(barColor);
            SolidBrush brush = new SolidBrush(Color.FromArgb(120, barColor));

            Pen gridPen = new Pen(borderColor);

            e.Graphics.DrawRectangle(gridPen, rect);

            // Only draw the main bar when a selection is made
            if (m_selection.Start != m_selection.StartBoundary || m_selection.End != m_selection.EndBoundary)
            {
                e.Graphics.DrawRectangle(p, Rectangle.Round(barRectangle));
                e.Graphics.FillRectangle(brush, Rectangle.Round(barRectangle));

                brush.Color = barColor;

                e.Graphics.FillPolygon(brush, topPoints);
                e.Graphics.FillPolygon(brush, bottomPoints);
            }

            gridPen.Dispose();
            p.Dispose();
            brush.Dispose();
        }

        protected override void OnResize(EventArgs e)
        {
            InvalidateQuick();
            base.OnResize(e);
        }

        /// <summary>
        /// Each press sets one of these four; OnMouseUp clears them.
        /// </summary>
        bool mouseOnBar = false;
        bool mouseOnBarTop = false;
        bool mouseOnBarBottom = false;
        bool mouseOnEmpty = false;
        /// <summary>
        /// Each edge has a hit zone 3 px above and below; the bottom edge is tested first, so it
        /// wins when the two zones overlap. A press inside a range that spans everything counts as
        /// empty, so it draws a new selection.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            
            double value = ScreenToValue(e.Y);
            float startY = ValueToScreen(m_selection.Start);
            float endY = ValueToScreen(m_selection.End);

            if (e.Y <= startY + 3 && e.Y >= startY - 3)
            {
                mouseOnBarBottom = true;
            }
            else if (e.Y <= endY + 3 && e.Y >= endY - 3)
            {
                mouseOnBarTop = true;
            }
            else
            {
                // When we have a selection and clicked the value fallsw within the selection AND does not cover the whole area
                if (value >= m_selection.Start && value <= m_selection.End)
                {
                    // When the selection does not cover the whole area
                    if (m_selection.Start != m_selection.StartBoundary || m_selection.End != m_selection.EndBoundary)
                    {
                        mouseOnBar = true;
                        
                    }
                    else
                        mouseOnEmpty = true;
                }
                else
                    mouseOnEmpty = true;
            }
           

            m_mouseDownPoint = e.Location;
        }

        /// <summary>
        /// Near either edge the cursor becomes a split cursor; elsewhere it resets only while the
        /// left button is up.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            float startY = ValueToScreen(m_selection.Start);
            float endY = ValueToScreen(m_selection.End);

            if (e.Y <= startY + 3 && e.Y >= startY - 3)
            {
                Cursor = Cursors.HSplit;
            }
            else if (e.Y <= endY + 3 && e.Y >= endY - 3)
            {
                Cursor = Cursors.HSplit;
            }
            else if (Control.MouseButtons != MouseButtons.Left)
            {
                Cursor = Cursors.Default;
            }
            
            
            
            if (Control.MouseButtons == MouseButtons.Left)
            {
                if (mouseOnBar)
                {
                    double first = ScreenToValue(m_mouseDownPoint.Y);
                    double second = ScreenToValue(e.Location.Y);

                    m_selection.Value = m_selection.Value + (second - first);

                    m_mouseDownPoint = e.Location;
                }
                else if (mouseOnBarBottom || mouseOnBarTop)
                {
                    // With a positive span the top edge is the Value+Span end, so only Span
                    // changes; the other combinations move Value by the delta and Span by the
                    // opposite delta, keeping Value+Span fixed. Example: Value 30, Span 40,
                    // dragging the bottom edge up 5 units gives Set(35, 35).
                    if (((m_selection.Span <= 0) && mouseOnBarBottom) || ((m_selection.Span > 0) && mouseOnBarTop))
                    {
                        double first = ScreenToValue(m_mouseDownPoint.Y);
                        double second = ScreenToValue(e.Location.Y);

                        m_selection.Span = m_selection.Span + (second - first);

                        m_mouseDownPoint = e.Location;

                    }
                    else if (((m_selection.Span > 0) && mouseOnBarBottom) || ((m_selection.Span <= 0) && mouseOnBarTop))
                    {
                        double first = ScreenToValue(m_mouseDownPoint.Y);
                        double second = ScreenToValue(e.Location.Y);

                        m_selection.Set(m_selection.Value + (second - first), m_selection.Span + (first - second));

                        m_mouseDownPoint = e.Location;
                    }
                }
                else
                {
                    // Span is signed: values grow upward, so dragging down from the press point
                    // gives a negative span.
                    double first =  ScreenToValue(m_mouseDownPoint.Y);
                    double second = ScreenToValue(e.Location.Y);

                    m_selection.Set(first, second - first);
                }

                m_moved = true;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // NewSelection fires before the reset below, so listeners see the range the user drew.
            if (mouseOnEmpty && m_moved)
            {
                mouseOnEmpty = false;

                if (NewSelection != null)
                    NewSelection(this, EventArgs.Empty);
            }


            mouseOnEmpty = false;


            // Any press without movement, even on an edge or inside the bar, resets the range to
            // the full extent.
            if (!m_moved)
            {
                m_selection.Set(m_selection.StartBoundary, m_selection.EndBoundary - m_selection.StartBoundary);
            }

            m_moved = false;
            mouseOnBar = false;
            mouseOnBarBottom = false;
            mouseOnBarTop = false;
        }

        /// <summary>
        /// Example: height 120 with 10 px paddings leaves 100 px for boundaries 0 to 100, so 1 px
        /// per unit and value 30 maps to 120 - 10 - 30 = 80.
        /// </summary>
        private float ValueToScreen(double value)
        {
            Rectangle screen = CanvasRectangle;

            float pixelsForUnit = (screen.Height - (float)m_topPadding - m_bottomPadding) / (float)(m_selection.EndBoundary - m_selection.StartBoundary);

            return screen.Height - (float)m_bottomPadding - (float)((value - m_selection.StartBoundary) * pixelsForUnit);
        }

        /// <summary>
        /// Inverse of ValueToScreen: y 80 becomes 100 - (80 - 10) = 30 px above the bottom padding,
        /// times 1 unit per pixel gives 30.
        /// </summary>
        private double ScreenToValue(float screen)
        {
            Rectangle r = DisplayRectangle;

            screen = r.Height - m_topPadding - m_bottomPadding - (screen - m_topPadding);

            float unitsForPixel = (float)(m_selection.EndBoundary - m_selection.StartBoundary) / (r.Height - m_topPadding - m_bottomPadding);
            return (double)(m_selection.StartBoundary + (screen * unitsForPixel));
        }
    }
}

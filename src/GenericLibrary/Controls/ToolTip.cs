/*
 * A user control drawn as a speech bubble: a rounded rectangle with a triangular arrow whose tip
 * sits on its top or bottom edge. Subclasses call SetSpeechBubble with a content size and
 * optionally an anchor control and point; SetPoint picks the arrow's edge and position,
 * OnBubbleInvertedChanged lets the subclass move its children, and CreateRoundRectangle builds the
 * outline that becomes the control's Region. Painting draws the themed balloon or the default
 * background, then traces the outline with a 2-pixel frame pen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

namespace com.Lorvabex.GenericLibrary.Controls
{
    public class ToolTip : UserControl
    {
        /// <summary>
        /// Horizontal position of the arrow tip inside the bubble: 0 or the bubble width from
        /// SetPoint, then shifted by any screen overflow.
        /// </summary>
        private int m_arrowPos;
        /// <summary>
        /// Stays null unless visual styles are enabled, supported and define the balloon element;
        /// OnPaintBackground then falls back to the base background.
        /// </summary>
        private VisualStyleRenderer m_visualStyleRenderer = null;
        /// <summary>
        /// Last outline built by SetSpeechBubble, used both for the Region and for the border drawn
        /// in OnPaintBackground.
        /// </summary>
        private GraphicsPath graphicsPath;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && (graphicsPath != null))
            {
                graphicsPath.Dispose();
            }
        }

        /// <summary>
        /// True means the arrow is on the top edge with the body below it; the default keeps the
        /// arrow on top when no anchor control is given.
        /// </summary>
        private bool m_arrowOnTop = true;
        private Size m_desiredSize = Size.Empty;

        public ToolTip()
        {
            if (VisualStyleInformation.IsEnabledByUser && VisualStyleInformation.IsSupportedByOS && VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Balloon.Normal))
            {
                m_visualStyleRenderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Balloon.Normal);
            }
        }

        public bool IsBubbleInverted
        {
            get
            {
                return m_arrowOnTop;
            }
        }

        /// <summary>
        /// Walks clockwise from the top-left corner, with d the corner diameter (r doubled). When
        /// invert is false the body spans y 0 to h-20 and the arrow tip drops to h+1; when true the
        /// body spans y 20 to h and the tip rises to y 0. The 18-pixel arrow base lies right of the
        /// tip when arrowPos is in the left half, otherwise left of it.
        /// </summary>
        private static GraphicsPath CreateRoundRectangle(int w, int h, int r, Boolean invert, int arrowPos)
        {
            int d = r << 1;
            int arrowHeight = 20;
            int arrowWidth = 18;
            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();
            if (!invert)
            {
                //top-left arc
                gp.AddArc(new Rectangle(0, 0, d, d), 180, 90);
                //top line
                gp.AddLine(r, 0, w - r, 0);
                //top-right arc
                gp.AddArc(new Rectangle(w - d, 0, d, d), 270, 90);
                //right line
                gp.AddLine(w + 1, r, w + 1, h - r - arrowHeight);

                //bottom-right arc
                gp.AddArc(new Rectangle(w - d, h - d - arrowHeight, d, d), 0, 90);
            }
            else
            {
                //top-left arc
                gp.AddArc(new Rectangle(0, arrowHeight, d, d), 180, 90);

                // E.g. with r 5 and arrowPos 0, the top edge runs from 5 to 10, climbs to the tip
                // at (0, 0), drops back to 28 and continues to w-5.
                if (arrowPos < (w / 2))
                {
                    //TOP arrow!
                    gp.AddLine(r, arrowHeight, arrowPos + r + 5, arrowHeight);
                    gp.AddLine(arrowPos + r + 5, arrowHeight, arrowPos, 0);
                    gp.AddLine(arrowPos, 0, arrowPos + arrowWidth + r + 5, arrowHeight);
                    gp.AddLine(arrowPos + arrowWidth + r + 5, arrowHeight, w - r, arrowHeight);
                }
                else
                {
                    //TOP arrow!
                    gp.AddLine(r, arrowHeight, arrowPos - r - 5 - arrowWidth, arrowHeight);
                    gp.AddLine(arrowPos - r - 5 - arrowWidth, arrowHeight, arrowPos, 0);
                    gp.AddLine(arrowPos, 0, arrowPos - r - 5, arrowHeight);
                    gp.AddLine(arrowPos - r - 5, arrowHeight, w - r, arrowHeight);
                }

                //top-right arc
                gp.AddArc(new Rectangle(w - d, arrowHeight, d, d), 270, 90);
                //right line
                gp.AddLine(w + 1, r + arrowHeight, w + 1, h - r);

                //bottom-right arc
                gp.AddArc(new Rectangle(w - d, h - d, d, d), 0, 90);
            }

            if (invert)
            {
                gp.AddLine(w - r, h + 1, r, h + 1);

                //left-bottom arc
                gp.AddArc(new Rectangle(0, h - d, d, d), 90, 90);

                //left line
                gp.AddLine(0, h - r, 0, r - arrowHeight);
            }
            else
            {
                if (arrowPos < w / 2)
                {
                    //bottom-right line
                    gp.AddLine(w - r, h - arrowHeight, arrowPos + r + 5 + arrowWidth, h - arrowHeight);

                    //bottom arrow
                    gp.AddLine(arrowPos + r + 5 + arrowWidth, h - arrowHeight, arrowPos, h + 1);
                    gp.AddLine(arrowPos, h + 1, arrowPos + r + 5, h - arrowHeight);

                    //bottom-left line
                    gp.AddLine(arrowPos + r + 5, h - arrowHeight, r, h - arrowHeight);
                }
                else 
                {
                    //bottom-right line
                    gp.AddLine(w - r, h - arrowHeight, arrowPos - r - 5, h - arrowHeight);

                    //bottom arrow
                    gp.AddLine(arrowPos - r - 5, h - arrowHeight, arrowPos, h + 1);
                    gp.AddLine(arrowPos, h + 1, arrowPos - r - 5 - arrowWidth, h - arrowHeight);

                    //bottom-left line
                    gp.AddLine(arrowPos - r - 5 - arrowWidth, h - arrowHeight, r, h - arrowHeight);
                }

                //left-bottom arc
                gp.AddArc(new Rectangle(0, h - d - arrowHeight, d, d), 90, 90);

                //left line
                gp.AddLine(0, h - r - arrowHeight, 0, r);
            }
            gp.CloseFigure();

            return gp;
        }

        public Size DesiredSize
        {
            get
            {
                return m_desiredSize;
            }
        }
        protected void SetSpeechBubble(int width, int height, Control control, Point point)
        {
            this.SuspendLayout();
            // One pixel larger than the requested size, like the outline's right and bottom edges,
            // which sit at width+1 and height+1.
            m_desiredSize = new Size(width + 1, height + 1);

            if (control != null)
            {
                SetPoint(control, point);
            }

            // Runs after SetPoint so the subclass sees the final arrow edge, and runs on every
            // call whether or not the edge changed.
            OnBubbleInvertedChanged(EventArgs.Empty);
            this.Region = new Region(this.graphicsPath = ToolTip.CreateRoundRectangle(width, height, 5, m_arrowOnTop, m_arrowPos));

            this.ResumeLayout();
            this.Invalidate();
        }

        protected virtual void OnBubbleInvertedChanged(EventArgs args)
        {
        }

        /// <summary>
        /// The centre is half the client width and height. The bubble is laid out from point away
        /// from that centre: a point right of and below it gives a bubble extending right and down
        /// with the arrow on top at x 0, and a point left of and above it gives one extending left
        /// and up with the arrow on the bottom at the right edge.
        /// </summary>
        private void SetPoint(Control control, Point point)
        {
            Rectangle parentDimensions = control.ClientRectangle;
            Point parentCentre = new Point((parentDimensions.Right - parentDimensions.Left) / 2, (parentDimensions.Bottom - parentDimensions.Top) / 2);
            Rectangle desiredLocation = Rectangle.Empty;

            if (point.X >= parentCentre.X && point.Y >= parentCentre.Y)
            {
                desiredLocation = new Rectangle(point, DesiredSize);
                m_arrowOnTop = true;
                m_arrowPos = 0;
            }
            else if (point.X < parentCentre.X && point.Y >= parentCentre.Y)
            {
                desiredLocation = new Rectangle(point.X - DesiredSize.Width, point.Y, DesiredSize.Width, DesiredSize.Height);
                m_arrowOnTop = true;
                m_arrowPos = DesiredSize.Width;
            }
            else if (point.X < parentCentre.X && point.Y < parentCentre.Y)
            {
                desiredLocation = new Rectangle(point.X - DesiredSize.Width, point.Y - DesiredSize.Height, DesiredSize.Width, DesiredSize.Height);
                m_arrowOnTop = false;
                m_arrowPos = DesiredSize.Width;
            }
            else if (point.X >= parentCentre.X && point.Y < parentCentre.Y)
            {
                desiredLocation = new Rectangle(point.X, point.Y - DesiredSize.Height, DesiredSize.Width, DesiredSize.Height);
                m_arrowOnTop = false;
                m_arrowPos = 0;
            }

            // The laid-out rectangle is only compared with the working area of the control's
            // screen. Vertical overflow moves the arrow to the other edge, and horizontal overflow
            // shifts arrowPos by the overshoot, e.g. 30 pixels past the right edge turns 0 into
            // 30.
            Rectangle screen = Screen.FromControl(control).WorkingArea;
            Rectangle rect = control.RectangleToScreen(desiredLocation);

            if (!screen.Contains(rect))
            {
                if (rect.Top < screen.Top && !m_arrowOnTop)
                {
                    m_arrowOnTop = true;
                }
                else if (rect.Bottom > screen.Bottom && m_arrowOnTop)
                {
                    m_arrowOnTop = false;
                }
                
                if (rect.Left < screen.Left)
                {
                    {
                        m_arrowPos += rect.Left - screen.Left;
                    }
                    
                }
                else if (rect.Right > screen.Right)
                {
                    {
                        m_arrowPos += rect.Right - screen.Right;
                    }
                    
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (m_visualStyleRenderer != null)
            {
                m_visualStyleRenderer.DrawBackground(e.Graphics, this.ClientRectangle);
            }
            else
            {
                base.OnPaintBackground(e);
            }

            if (this.graphicsPath != null)
            {
                // The border is drawn after the background so it lies on top of the themed fill.
                e.Graphics.SmoothingMode = SmoothingMode.None;
                using (Pen pen = new Pen(SystemColors.WindowFrame, 2))
                {
                    e.Graphics.DrawPath(pen, this.graphicsPath);
                }
            }
        }

        /// <summary>
        /// Left empty: base.OnPaint isn't called, so Paint handlers are not raised and only the
        /// background and child controls draw.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }
    }
}

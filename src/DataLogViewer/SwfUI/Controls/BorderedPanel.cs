/*
 * Draws a container panel's background and frame itself instead of relying on the stock panel
 * painting. Every paint goes through OnPaintBackground, which clears the whole surface to
 * BackColor and then calls PaintBorder. PaintBorder chooses the drawing path from the stored
 * border style: a themed text-box frame or a sunken 3D edge for Fixed3D, light strips with a black
 * outline for FixedSingle, and strips in BackColor for None. In most branches each edge strip is
 * drawn only when it meets the paint clip rectangle.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.DisplaySupport.Themes;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Diagnostics;
using com.Lorvabex.GenericLibrary.Tools;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;
using com.Lorvabex.GenericLibrary.Events;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    class BorderedPanel : System.Windows.Forms.ContainerControl
    {
        /// <summary>
        /// Read by PaintBorder on every paint to pick the branch; a new panel starts with the
        /// sunken Fixed3D look.
        /// </summary>
        BorderStyle m_borderstyle = BorderStyle.Fixed3D;

        public BorderedPanel()
        {
            // The panel paints everything itself (UserPaint), in one pass (AllPaintingInWmPaint),
            // double-buffered, and is fully repainted on resize, so the border strips computed
            // from the current size are redrawn after the size changes.
            SetStyle(ControlStyles.AllPaintingInWmPaint , true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.ContainerControl, true);
            // Laid-out child controls are inset by 2 pixels on each side.
            Padding = new Padding(2);



        }

        public BorderStyle BorderStyle
        {
            get { return m_borderstyle; }
            // The setter only stores the value and does not repaint; the new style shows on the
            // next paint.
            set { m_borderstyle = value; }
        }

        /// <summary>
        /// Empty on purpose in effect: all of the panel's own drawing happens in OnPaintBackground.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // With the clip reset, Clear fills the entire surface, not only the invalid area;
            // PaintBorder then sets the clip back to e.ClipRectangle before drawing edges.
            e.Graphics.ResetClip();
            e.Graphics.Clear(this.BackColor);
            PaintBorder(e);
        }

        protected void PaintBorder(PaintEventArgs e)
        {
            e.Graphics.SetClip(e.ClipRectangle);
            if (m_borderstyle == BorderStyle.Fixed3D)
            {

                // Themed path: the frame is drawn as four edge strips, each a separate DrawTextBox
                // call that receives the whole client rectangle plus that strip.
                if (ThemeManager.VisualStylesEnabled)
                {
                    TextBoxStates state = TextBoxStates.Normal;

                    Rectangle clientRect = ClientRectangle;

                    // Example: with Border3DSize 2x2 and a 100x40 client area, the strips are left
                    // (0,0,2,40), top (0,0,100,2), right (98,0,2,40) and bottom (0,38,100,2).
                    Rectangle LeftBounds = new Rectangle(clientRect.X, clientRect.Y, SystemInformation.Border3DSize.Width, clientRect.Height);
                    if (LeftBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, LeftBounds, state);
                    }

                    Rectangle TopBounds = new Rectangle(clientRect.X, clientRect.Y, clientRect.Width, SystemInformation.Border3DSize.Height);
                    if (TopBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, TopBounds, state);
                    }

                    Rectangle RightBounds = new Rectangle(clientRect.Right - SystemInformation.Border3DSize.Width, clientRect.Y, SystemInformation.Border3DSize.Width, clientRect.Height);
                    if (RightBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, RightBounds, state);
                    }

                    Rectangle BottomBounds = new Rectangle(clientRect.X, clientRect.Bottom - SystemInformation.Border3DSize.Height, clientRect.Width, SystemInformation.Border3DSize.Height);
                    if (BottomBounds.IntersectsWith(e.ClipRectangle))
                    {
                        ThemeManager.DrawTextBox(e.Graphics, clientRect, BottomBounds, state);
                    }

                }
                else
                {
                    // Without visual styles the sunken edge is drawn around DisplayRectangle
                    // rather than ClientRectangle.
                    Rectangle rect = DisplayRectangle;
                    ControlPaint.DrawBorder3D(e.Graphics, rect.X, rect.Y, rect.Width, rect.Height, Border3DStyle.Sunken);
                }
            }
            else if (m_borderstyle == BorderStyle.FixedSingle)
            {


                // FixedSingle uses the 3D border size for strip thickness, fills the strips with
                // ControlLight, and then draws a 1-pixel black outline on top of them.
                Rectangle rect = DisplayRectangle;
                Rectangle bounds;

                bounds = new Rectangle(rect.X, rect.Y, SystemInformation.Border3DSize.Width, rect.Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                bounds = new Rectangle(rect.X, rect.Y, rect.Width, SystemInformation.Border3DSize.Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                bounds = new Rectangle(rect.Right - SystemInformation.Border3DSize.Width, rect.Y, rect.Width, rect.Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                bounds = new Rectangle(rect.X, rect.Bottom - SystemInformation.Border3DSize.Height, rect.Width, SystemInformation.Border3DSize.Height);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
                }

                // Width and height are reduced by 1 because a 1-pixel pen rectangle covers width+1
                // pixels; on a 100-pixel-wide area the outline runs from x 0 to x 99.
                e.Graphics.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }
            else if(m_borderstyle == BorderStyle.None)
                {
                    // None still repaints the edge strips, in BackColor, so whatever was drawn
                    // there before is covered.
                    e.Graphics.SmoothingMode = SmoothingMode.None;
                    SolidBrush sb = new SolidBrush(BackColor);
                    Rectangle rect = DisplayRectangle;
                    Rectangle bounds;

                    bounds = new Rectangle(rect.X, rect.Y, SystemInformation.Border3DSize.Width, rect.Height);
                    if (bounds.IntersectsWith(e.ClipRectangle))
                    {
                        e.Graphics.FillRectangle(sb, bounds);
                    }

                    bounds = new Rectangle(rect.X, rect.Y, rect.Width, SystemInformation.Border3DSize.Height);
                    if (bounds.IntersectsWith(e.ClipRectangle))
                    {
                        e.Graphics.FillRectangle(sb, bounds);
                    }
                                    
                    bounds = new Rectangle(rect.Right - SystemInformation.Border3DSize.Width, rect.Y, rect.Width, rect.Height);
                    if (bounds.IntersectsWith(e.ClipRectangle))
                    {
                        e.Graphics.FillRectangle(sb , bounds);
                    }

                    bounds = new Rectangle(rect.X, rect.Bottom - SystemInformation.Border3DSize.Height, rect.Width, SystemInformation.Border3DSize.Height);
                    if (bounds.IntersectsWith(e.ClipRectangle))
                    {
                        e.Graphics.FillRectangle(sb, bounds);
                    }
                    // The brush is created once per call, shared by all four fills and disposed
                    // afterwards.
                    sb.Dispose();
                }            
        }

    }
}

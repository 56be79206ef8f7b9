/*
 * Paints a strip of timed notes over a data display: a translucent band with a grey border, one
 * note icon per note at its start time, and an arrow along the middle of the band out to the
 * note's end time. The x position of a note is its time offset from the control's Range.Start,
 * scaled by the band width over Range.Span. Colours follow the render style. The pen and brush are
 * reused for every call until Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Util;
using com.Lorvabex.DataLogViewer.SwfUI.Models;


namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    class InfoBarRenderer : IRenderer
    {
        /// <summary>
        /// Arrow pen for note lengths: round at the icon end and an arrow head at the note's end.
        /// Its colour is set again on each Screen or Paper paint.
        /// </summary>
        private Pen m_notePen = new Pen(Color.White);
        private RenderStyle m_renderStyle = RenderStyle.Screen;
        private SolidBrush infoBarBrush= new SolidBrush(Color.FromArgb(80, Color.White));
        public InfoBarRenderer()
        {
            m_notePen.Width = 4.0f;
            m_notePen.EndCap = LineCap.ArrowAnchor;
            m_notePen.StartCap = LineCap.Round;
        }

        /// <summary>
        /// Screen entry point: the sender must be both the data control and the information
        /// control, and the band is that control's InformationRectangle.
        /// </summary>
        public void Paint(object sender, PaintEventArgs e)
        {
            IDataDisplayControl dcontrol = sender as IDataDisplayControl;
            IInformationControl icontrol = sender as IInformationControl;

            if (dcontrol != null)
            {
                Paint(e.Graphics, RenderStyle.Screen, dcontrol, icontrol.InformationRectangle);
            }
        }

        public void Paint(Graphics g, RenderStyle renderStyle, IDataDisplayControl control, Rectangle infoRect)
        {

            m_renderStyle = renderStyle;

            // The clip is one pixel wider and taller than the band because DrawRectangle puts the
            // right and bottom edges at X+Width and Y+Height.
            g.SetClip(new Rectangle(infoRect.X, infoRect.Y, infoRect.Width+1, infoRect.Height+1));

            // Any other style keeps the colours that the previous paint left on the pen and brush.
            if (m_renderStyle == RenderStyle.Screen)
            {
                m_notePen.Color = ColorModifier.Invert(255, control.BackColor);
                infoBarBrush.Color = ColorModifier.Invert(80, control.BackColor);
            }
            else if (m_renderStyle == RenderStyle.Paper)
            {
                m_notePen.Color = Color.Black;
                infoBarBrush.Color = Color.FromArgb(80, Color.Black);
            }
       
            
            
            g.FillRectangle(infoBarBrush, infoRect);
            
            
            
            g.DrawRectangle(Pens.Gray, infoRect);

            // Pixels per time unit. A width of 500 over a span of 100 gives 5, so a note at
            // Range.Start + 20 lands at Left + 100.
            float scaleFactor = ((float)infoRect.Width) / (float)(control.Range.Span);

            IInformationControl icontrol = control as IInformationControl;

            foreach (InfomationNote note in icontrol.Notes)
            {

                float pos = infoRect.Left + (float)(note.Time - control.Range.Start) * scaleFactor;
                // The 10 by 14 icon is centred horizontally on the note time and sits at the top
                // of the band.
                RectangleF noteRect = new RectangleF(pos - 5, infoRect.Top, 10, 14);
                g.DrawImage(Images.Note, noteRect);

                float s = infoRect.Left + (float)(note.Time - control.Range.Start) * scaleFactor;
                float end = infoRect.Left + (float)((note.Time + note.Length) - control.Range.Start) * scaleFactor;
                // diff is minus the note's length in pixels. A length of 10 at 5 px per unit puts
                // end at s + 50 and diff at -50, so the arrow runs from s + 8 to pos - diff, which
                // equals end.
                float diff = s - end;

                g.SmoothingMode = SmoothingMode.HighQuality;

                // A zero-length note gets only its icon. A negative length makes diff positive,
                // and the arrow then starts 8 px left of the icon.
                if (diff != 0)
                {
                    if (diff > 0)
                    {
                        g.DrawLine(m_notePen, s - 8, infoRect.Top + infoRect.Height / 2, pos - diff, infoRect.Top + infoRect.Height / 2);
                    }
                    else
                    {
                        g.DrawLine(m_notePen, s + 8, infoRect.Top + infoRect.Height / 2, pos - diff, infoRect.Top + infoRect.Height / 2);
                    }

                   
                }



            }
        }

        public void Dispose() 
        {
            m_notePen.Dispose();
            infoBarBrush.Dispose();
        }

    }
}

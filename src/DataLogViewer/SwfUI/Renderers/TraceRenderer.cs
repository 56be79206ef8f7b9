/*
 * Draws the static part of a trace plot into an off-screen bitmap: background, value and time axes
 * with labels and grid lines, the border, a rotated units caption and shaded information notes.
 * Each Paint then copies that bitmap to the target. The bitmap covers the data rectangle plus
 * margins for labels and is redrawn only when something is stale. A change of outer rectangle
 * marks everything stale, while InvalidateBackground, InvalidateTimeScale and InvalidateValueScale
 * each raise a single flag for the next Paint. Paint validates both scales before redrawing the
 * background, because CreateBackground reads their tick positions and values and the time format
 * built by ValidateTimeScale.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.GenericLibrary;
using com.Lorvabex.GenericLibrary.DisplaySupport.Util;
using com.Lorvabex.DataLogViewer.Util;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    class TraceRenderer : IRenderer
    {
        #region Fields
        bool m_backGroundInvalid = false;
        /// <summary>
        /// Cached 24-bit image of the background; its size and screen position follow m_prevRect.
        /// </summary>
        Bitmap m_bitmap;


        /// <summary>
        /// Value axis scale; its pixel range runs from the data area's bottom to its top, so larger
        /// values sit higher.
        /// </summary>
        Scale m_scale = new Scale();
        Scale m_timeScale = new Scale();
        String m_timeScaleFormat = string.Empty;
        String m_timeString = string.Empty;
        Pen borderPen = new Pen(Color.FromArgb(255, 80, 80, 80));

        RenderStyle m_renderStyle = RenderStyle.Screen;

        Font axisFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        SolidBrush axisBrush = new SolidBrush(Color.White);
        /// <summary>
        /// Data rectangle in bitmap coordinates, i.e. shifted by the bitmap's own origin; all
        /// drawing into the bitmap uses it.
        /// </summary>
        Rectangle m_bitmapDataRectangle = Rectangle.Empty;
        Rectangle m_prevRect = Rectangle.Empty;

        bool m_timeScaleInvalid = true;
        bool m_valueScaleInvalid = true;
        #endregion

        #region Constructor
        public TraceRenderer()
        {
            // Starting spacing only; ValidateTimeScale replaces it on the first Paint based on the
            // time format.
            m_timeScale.MinSizePerIncrements = 40;

        }
        #endregion Constructor

        #region Renderer Functions
        private void CreateBackground(Graphics g, ITimeDisplayControl dspControl)
        {
            if (dspControl != null)
            {
                g.SmoothingMode = SmoothingMode.None;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                if (m_renderStyle == RenderStyle.Screen)
                {
                    g.Clear(dspControl.BackColor);
                }
                else if (m_renderStyle == RenderStyle.Print)
                {
                    g.Clear(Color.White);
                    borderPen.Color = ColorModifier.Invert(borderPen.Color.A, borderPen.Color);
                }
                
                if (m_renderStyle == RenderStyle.Screen)
                {
                    axisBrush.Color = ColorModifier.Invert(255, dspControl.BackColor);
                }
                else if (m_renderStyle == RenderStyle.Print)
                {
                    axisBrush.Color = Color.Black;
                }
                float[] positions;
                float[] values;

                positions = m_scale.Positions;
                values = m_scale.Values;

                SizeF size = new SizeF();
                for (int n = 0; n < positions.Length; n++)
                {
                    // Each value label shows up to three decimals. It is right-aligned five pixels
                    // left of the data area and centred vertically on its tick, and a grey grid
                    // line crosses the area at the same height.
                    size = g.MeasureString(values[n].ToString("0.###"), SystemFonts.DefaultFont);
                    string text = values[n].ToString("0.###");
                    float position = (float)(positions[n] - size.Height / 2);
                    g.DrawString(text, SystemFonts.DefaultFont, axisBrush, m_bitmapDataRectangle.Left - size.Width - 5, position);
                    g.DrawLine(Pens.Gray, m_bitmapDataRectangle.Left, positions[n], m_bitmapDataRectangle.Right, positions[n]);
                }
                g.DrawRectangle(borderPen, m_bitmapDataRectangle);

                positions = m_timeScale.Positions;
                values = m_timeScale.Values;


                // Every time label is centred using the width of DateTime.MinValue in the current
                // format; these fixed-width specifiers give real labels the same number of
                // characters.
                String format = String.Format(m_timeScaleFormat, DateTime.MinValue);

                SizeF tsize = g.MeasureString(format, SystemFonts.DefaultFont);

                for (int n = 0; n < positions.Length; n++)
                {
                    if (dspControl.ShowTimeAxis)
                    {

                        float tposition = (float)(positions[n] - tsize.Width / 2);


                        // Tick values in milliseconds are rounded to one decimal before they
                        // become a TimeSpan.
                        string text = values[n].ToString("0.#");
                        TimeSpan ts = TimeSpan.FromMilliseconds(double.Parse(text));
                        DateTime time = DateTime.MinValue.Add(ts);
                        format = string.Format(m_timeScaleFormat, time);

                        g.DrawString(format, SystemFonts.DefaultFont, axisBrush, tposition, m_bitmapDataRectangle.Bottom + 20);
                    }

                    // Vertical grid lines are drawn even when the time axis text is hidden.
                    g.DrawLine(Pens.Gray, positions[n], m_bitmapDataRectangle.Bottom, positions[n], m_bitmapDataRectangle.Top);

                }

                if (dspControl.ShowTimeAxis)
                {
                    String timescaleAxis = String.Format(Strings.Time + " ({0})", m_timeString);
                    SizeF numSize = new SizeF();

                    numSize = g.MeasureString(timescaleAxis, axisFont);

                    // The axis title sits below the time labels, at the label height plus 23
                    // pixels under the data area.
                    g.DrawString(timescaleAxis, axisFont, axisBrush, m_bitmapDataRectangle.X + m_bitmapDataRectangle.Width / 2 - numSize.Width / 2, m_bitmapDataRectangle.Bottom + tsize.Height + 23);
                }
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;



                //Draw axis string
                if (dspControl.Data.SelectedData != null)
                {

                    //Axis text

                    Matrix matrix = new Matrix();
                    // The caption takes its unit description from the channel's unit converter and
                    // is drawn in the channel's colour, inverted when printing.
                    String axisString = String.Format(Strings.Units + " {0}", dspControl.Data.SelectedData.ChannelInformation.GetUnitConverter().GetDescription(0));


                    SizeF axisSize = g.MeasureString(axisString, axisFont);
                    // The rotation pivot is 60 pixels left of the data area and half the caption's
                    // length below its vertical centre. After a 90 degree anticlockwise turn, the
                    // caption reads upward, centred on the axis.
                    Point p = new Point(m_bitmapDataRectangle.Left - 60, m_bitmapDataRectangle.Top + m_bitmapDataRectangle.Height / 2 + (int)(axisSize.Width / 2));
                    matrix.RotateAt(-90, p);
                    g.Transform = matrix;

                    SolidBrush brush = new SolidBrush(dspControl.Data.SelectedData.Color);
                    if (m_renderStyle == RenderStyle.Print)
                    {
                        brush.Color = ColorModifier.Invert(brush.Color.A, brush.Color);
                    }
                    g.DrawString(axisString, axisFont, brush, p);
                    brush.Dispose();

                    // Resetting the transform keeps the rotation from affecting the note shading
                    // drawn next.
                    g.ResetTransform();
                }

                // Only controls that also carry information notes get shaded bands. Each band
                // covers its note's time and length, is clipped to the data area and fills the
                // full height.
                IInformationControl infoControl = dspControl as IInformationControl;
                if (infoControl != null)
                {
                    g.SetClip(m_bitmapDataRectangle);

                    float pixelsPerMs = ((float)m_bitmapDataRectangle.Width) / (float)dspControl.Range.Span;

                    // Notes use the inverted background at alpha 40 on screen and black at alpha
                    // 40 on paper, so overlapping notes blend darker.
                    Color noteShade = ColorModifier.Invert(40, dspControl.BackColor);
                    if (m_renderStyle == RenderStyle.Print)
                    {
                        noteShade = Color.FromArgb(40, Color.Black);
                    }
                    SolidBrush brush = new SolidBrush(noteShade);

                    foreach (InfomationNote note in infoControl.Notes)
                    {
                        float noteStart = m_bitmapDataRectangle.Left + (float)(note.Time - dspControl.Range.Start) * pixelsPerMs;

                        float noteEnd = m_bitmapDataRectangle.Left + (float)(note.Time + note.Length - dspControl.Range.Start) * pixelsPerMs;

                        // A negative note length puts the end before the start, so the smaller
                        // edge and the absolute width are used.
                        float start = Math.Min(noteStart, noteEnd);
                        float length = noteStart - noteEnd;

                        g.FillRectangle(brush, new RectangleF(start, m_bitmapDataRectangle.Top, Math.Abs(length), m_bitmapDataRectangle.Height));

                    }
                    brush.Dispose();
                }
            }
        }

        #region Invalidates
        /// <summary>
        /// Only raises the flag; the bitmap is redrawn on the next Paint.
        /// </summary>
        public void InvalidateBackground()
        {
            m_backGroundInvalid = true;
        }
        /// <summary>
        /// Moves the scales' pixel ranges to a new data rectangle: left to right for time, bottom
        /// to top for values. Each scale is updated and reinitialised only when the width or
        /// height, respectively, differs from the stored rectangle, which is then replaced.
        /// </summary>
        private void InvalidateBackground(Rectangle traceRect)
        {
            if (traceRect.Width != m_bitmapDataRectangle.Width)
            {
                m_timeScale.StartPosition = traceRect.Left;
                m_timeScale.EndPosition = traceRect.Right;
                m_timeScale.Initialise();
            }
            if (traceRect.Height != m_bitmapDataRectangle.Height)
            {
                m_scale.StartPosition = traceRect.Bottom;
                m_scale.EndPosition = traceRect.Top;
                m_scale.Initialise();
            }
            m_bitmapDataRectangle = traceRect;
        }

        public void InvalidateTimeScale()
        {
            m_timeScaleInvalid = true;
        }
        private void ValidateTimeScale(IDataDisplayControl dspControl)
        {
            // Builds the same unit-by-unit format as the overlay's cursor readout and counts the
            // units used in sections.
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(dspControl.Range.Span);
            TimeSpan end = TimeSpan.FromMilliseconds(dspControl.Range.End);
            m_timeScaleFormat = string.Empty;
            m_timeString = string.Empty;
            int sections = 0;

            #region Optimise time string
            if (timeSpan.TotalMinutes < 1)
            {
                m_timeScaleFormat = "{0:fff}";
                m_timeString = "ms";
                sections++;
            }
            if (timeSpan.TotalSeconds > 1 && timeSpan.TotalHours < 1 || end.TotalSeconds > 1)
            {
                if (m_timeScaleFormat != String.Empty)
                {
                    m_timeScaleFormat = "." + m_timeScaleFormat;
                    m_timeString = "." + m_timeString;
                }
                m_timeScaleFormat = "{0:ss}" + m_timeScaleFormat;
                m_timeString = "sec" + m_timeString;
                sections++;
            }
            if (timeSpan.TotalMinutes > 1 && timeSpan.TotalDays < 1 || end.TotalMinutes > 1)
            {
                if (m_timeScaleFormat != String.Empty)
                {
                    m_timeScaleFormat = ":" + m_timeScaleFormat;
                    m_timeString = ":" + m_timeString;
                }
                m_timeScaleFormat = "{0:mm}" + m_timeScaleFormat;
                m_timeString = "min" + m_timeString;
                sections++;
            }
            if (timeSpan.TotalHours > 1 || end.TotalHours > 1)
            {
                if (m_timeScaleFormat != String.Empty)
                {
                    m_timeScaleFormat = ":" + m_timeScaleFormat;
                    m_timeString = ":" + m_timeString;
                }
                m_timeScaleFormat = "{0:HH}" + m_timeScaleFormat;
                m_timeString = "hour" + m_timeString;
                sections++;
            }
            #endregion Optimise time string


            // Each unit in the format adds 8 to the minimum spacing, so "{0:mm}:{0:ss}", with two
            // sections, gives 51.
            m_timeScale.MinSizePerIncrements = sections * 8 + 35;
            m_timeScale.StartValue = (float)dspControl.Range.Start;
            m_timeScale.EndValue = (float)dspControl.Range.End;
            m_timeScale.Initialise();
            m_timeScaleInvalid = false;
        }

        public void InvalidateValueScale()
        {
            m_valueScaleInvalid = true;
        }
        /// <summary>
        /// Without a selected channel, the value scale keeps its previous settings, but the flag is
        /// still cleared.
        /// </summary>
        private void ValidateValueScale(IDataDisplayControl dspControl)
        {
            if (dspControl.Data.SelectedData != null)
            {
                TraceDataModel.ValueMaxMin MaxMins = dspControl.Data.GetMaxMins(dspControl.Data.SelectedData.ChannelInformation.ScaleGroup);
                // A flat channel gets a one-unit range so the scale has a non-zero span.
                if (MaxMins.min == MaxMins.max)
                {
                    MaxMins.max = MaxMins.max + 1;
                }
                this.m_scale.StartValue = MaxMins.min;
                this.m_scale.EndValue = MaxMins.max;
                this.m_scale.StartPosition = m_bitmapDataRectangle.Bottom;
                this.m_scale.EndPosition = m_bitmapDataRectangle.Top;
                // Each node's x, y and unit from the channel's unit converter are passed to the
                // scale in matching arrays, together with the converter's decimal places.
                UnitConverter unitConversion = dspControl.Data.SelectedData.ChannelInformation.GetUnitConverter();
                String[] units = new String[unitConversion.Nodes.Count];
                PointF[] points = new PointF[unitConversion.Nodes.Count];
                int i = 0;
                foreach (Node node in unitConversion.Nodes)
                {
                    points[i] = new PointF(node.x, node.y);
                    units[i] = node.unit;
                    i++;
                }
                this.m_scale.SplitNodes(unitConversion.DecimalPlaces, points, units);
                this.m_scale.Initialise();
            }
            m_valueScaleInvalid = false;
        }
        #endregion Invalidates
            
        #region Render Functions
        public void Paint(object sender, PaintEventArgs e)
        {
            ITimeDisplayControl dspControl = sender as ITimeDisplayControl;

            if (dspControl != null)
            {
                Paint(e.Graphics, RenderStyle.Screen, dspControl, dspControl.DataRectangle);
            }
        }


        public void Paint(Graphics g, RenderStyle renderStyle, ITimeDisplayControl dspControl, Rectangle dataRectangle)
        {
            m_renderStyle = renderStyle;

            // Margins are 65 pixels on the left for value labels and the units caption, 7 above, 1
            // on the right, and 65 below for time labels and title; the bottom margin shrinks to 7
            // when the time axis is hidden.
            Rectangle rect = Rectangle.FromLTRB(dataRectangle.Left - 65, dataRectangle.Top - 7, dataRectangle.Right + 1, dataRectangle.Bottom + 65);

            if (!dspControl.ShowTimeAxis)
            {
                rect = Rectangle.FromLTRB(dataRectangle.Left - 65, dataRectangle.Top - 7, dataRectangle.Right + 1, dataRectangle.Bottom + 7);
            }

            g.SetClip(rect);

            // A different outer rectangle needs a new bitmap, so the old one is released and every
            // cached part is marked stale.
            if (rect != m_prevRect)
            {
                if (m_bitmap != null)
                {
                    m_bitmap.Dispose();
                }
                // Math.Max keeps the bitmap at least 1 by 1, since Bitmap rejects a zero width or
                // height.
                m_bitmap = new Bitmap(Math.Max(rect.Width, 1), Math.Max(rect.Height, 1), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                m_prevRect = rect;
                m_backGroundInvalid = true;
                m_timeScaleInvalid = true;
                m_valueScaleInvalid = true;
            }

            if (m_valueScaleInvalid)
            {
                ValidateValueScale(dspControl);

            }
            if (m_timeScaleInvalid)
            {
                ValidateTimeScale(dspControl);

            }
            if (m_bitmap != null)
            {
                if (m_backGroundInvalid)
                {
                    Graphics bitGraph = Graphics.FromImage(m_bitmap);

                    Rectangle newRect = dataRectangle;
                    // Example: a data rectangle at (80, 10) gives an outer rectangle at (15, 3),
                    // so inside the bitmap the data area starts at (65, 7).
                    newRect.Offset(-m_prevRect.X, -m_prevRect.Y);
                    this.InvalidateBackground(newRect);
                    this.CreateBackground(bitGraph, dspControl);
                    bitGraph.Dispose();
                    m_backGroundInvalid = false;
                }
                // The bitmap is drawn at the outer rectangle, which puts its data area back over
                // the control's data rectangle.
                g.DrawImage(m_bitmap, m_prevRect);
            }
        }
        #endregion
        public void Dispose()
        {
            if (m_bitmap != null)
            {
                m_bitmap.Dispose();
            }
            axisFont.Dispose();
            borderPen.Dispose();
            axisBrush.Dispose();
        }
        #endregion
    }
}

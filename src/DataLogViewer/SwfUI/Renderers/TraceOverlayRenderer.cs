/*
 * Draws the interactive layer over a trace plot: a shaded selection band, a dashed vertical cursor
 * line, a small circle where the selected channel's value meets the cursor, and a text readout of
 * the cursor time or selected range below the plot. ValidateCursor computes the pixel positions
 * and the time format and caches them in fields. Paint recomputes them only when InvalidateCursor
 * has been called or the data rectangle passed in differs from the last one, so callers must call
 * InvalidateCursor whenever the selection, range or data changes. The WinForms Paint handler clips
 * to the data area and forwards to the overload that also serves printing.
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
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    class TraceOverlayRenderer : IRenderer
    {
        /// <summary>
        /// Semi-transparent fill at alpha 100, so traces beneath the selected band stay visible.
        /// </summary>
        SolidBrush m_selectionBrush = new SolidBrush(Color.FromArgb(100, Color.LightBlue));
        /// <summary>
        /// Dash style and width are set again on every Paint, because drawing the value circle
        /// switches this shared pen to solid.
        /// </summary>
        Pen m_cursorPen = new Pen(Color.LightBlue);
        

        /// <summary>
        /// Selection band in pixels, cached by ValidateCursor and drawn by Paint.
        /// </summary>
        RectangleF m_selection = new RectangleF();

        /// <summary>
        /// Cursor position in pixels: X is the selection start on the time axis, and Y is the
        /// selected channel's value at that time.
        /// </summary>
        PointF m_cursorPoint = new PointF();
        /// <summary>
        /// Set when the selected channel returns no value at the cursor time, which stops the value
        /// circle from being drawn.
        /// </summary>
        bool m_noPoint = false;
        /// <summary>
        /// Composite format that repeats {0:...} once per time unit and is applied to
        /// DateTime.MinValue plus a TimeSpan; m_timeString holds the matching unit caption, such as
        /// "min:sec".
        /// </summary>
        String m_timeScaleFormat = string.Empty;
        String m_timeString = string.Empty;
        RenderStyle m_renderStyle;
        /// <summary>
        /// Together with m_prevrect, decides whether Paint must run ValidateCursor again.
        /// </summary>
        bool m_cursorInvalid = false;
        Rectangle m_prevrect = Rectangle.Empty;
        #region Constructor
        public TraceOverlayRenderer()
        {
            m_cursorPen.DashStyle = DashStyle.Dash;
            
        }
        #endregion Constructor
        #region Renderer Functions
        #region Invalidates
        /// <summary>
        /// Only raises a flag; the recalculation happens on the next Paint.
        /// </summary>
        public void InvalidateCursor()
        {
            m_cursorInvalid = true;
        }
        

        #endregion
        #region Validates
        /// <summary>
        /// Turns the control's range and selection (milliseconds) into pixel positions inside
        /// dataRect and builds the time format used by the readout. Does nothing when there is no
        /// data or the range span is zero, which also keeps pixelsPerMs from dividing by zero.
        /// </summary>
        private void ValidateCursor(IDataDisplayControl dspControl, Rectangle dataRect)
        {
            TraceDataModel dataModel = dspControl.Data;

            if (dataModel != null && dspControl.Range.Span != 0)
            {
                TimeSpan timeSpan = TimeSpan.FromMilliseconds(dspControl.Range.Span);
                TimeSpan end = TimeSpan.FromMilliseconds(dspControl.Range.End);
                m_timeScaleFormat = string.Empty;
                m_timeString = string.Empty;

                // Units are added from smallest to largest, and each later unit is placed in front
                // of the earlier ones. A 30 s span ending at 30 s gives "{0:ss}.{0:fff}" with the
                // caption "sec.ms". A 10 min span ending at 10 min skips milliseconds and gives
                // "{0:mm}:{0:ss}" with "min:sec".
                if (timeSpan.TotalMinutes < 1)
                {
                    m_timeScaleFormat = "{0:fff}";
                    m_timeString = "ms";
                }
                // The end-time tests add a coarser unit when the window is short but sits late in
                // the log, so a 5 s window ending at 90 s gives "{0:mm}:{0:ss}.{0:fff}".
                if (timeSpan.TotalSeconds > 1 && timeSpan.TotalHours < 1 || end.TotalSeconds > 1)
                {
                    if (m_timeScaleFormat != String.Empty)
                    {
                        m_timeScaleFormat = "." + m_timeScaleFormat;
                        m_timeString = "." + m_timeString;
                    }
                    m_timeScaleFormat = "{0:ss}" + m_timeScaleFormat;
                    m_timeString = "sec" + m_timeString;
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
                }

                DisplayData selectedData = dataModel.SelectedData;
                // Example: a data area 500 pixels wide showing a 10,000 ms range gives 0.05 pixels
                // per ms.
                float pixelsPerMs = ((float)dataRect.Width) / (float)dspControl.Range.Span;
                TraceDataModel.ValueMaxMin maxMins;
                float max;
                float min;
                float pixelsPerU;
                if (selectedData != null)
                {
                    // Vertical scaling uses the min and max of the channel's whole scale group,
                    // not just the channel itself.
                    maxMins = dataModel.GetMaxMins(selectedData.ChannelInformation.ScaleGroup);

                    max = maxMins.max;
                    min = maxMins.min;
                    // Widening a flat range by one unit each way avoids a zero divisor and puts a
                    // constant trace at mid-height.
                    if (max == min)
                    {
                        max += 1;
                        min -= 1;
                    }
                    pixelsPerU = ((float)dataRect.Height) / (max - min);


                    // Continuing the example, a selection at 4000 ms with the range starting at
                    // 2000 ms puts the cursor 100 pixels right of the left edge.
                    m_cursorPoint.X = dataRect.Left + (float)(dspControl.Selection.Value - dspControl.Range.Start) * pixelsPerMs;
                    if (selectedData != null)
                    {

                        double valueOffset = 0;
                        // With offsets enabled, the sample is looked up at the cursor time minus
                        // the sub-log's offset.
                        if (dspControl.EnableOffset)
                        {
                            valueOffset = selectedData.SubLog.Offset;
                        }
                        DataValue dataValue = selectedData.GetValue((dspControl.Selection.Value - valueOffset));
                        m_noPoint = false;
                        if (dataValue != null)
                        {
                            // Screen Y grows downward, so values are measured up from the bottom.
                            // A height of 200 with min 0 and max 100 gives 2 pixels per unit, so a
                            // value of 25 lands 50 pixels above the bottom.
                            m_cursorPoint.Y = dataRect.Bottom - (dataValue.Value - min) * pixelsPerU;
                        }
                        else
                        {
                            m_noPoint = true;
                        }
                    }
                }
                else
                {
                    // Without a selected channel, the cursor point falls back to the origin.
                    m_cursorPoint = new PointF();
                }

                float selectionStart = (float)(dspControl.Selection.Value - dspControl.Range.Start) * pixelsPerMs;
                float selectionEnd = (float)(dspControl.Selection.Value + dspControl.Selection.Span - dspControl.Range.Start) * pixelsPerMs;
                // The selection span can be negative, so the two ends are ordered before the
                // rectangle is built; the rectangle reaches one pixel past the top and bottom of
                // the data area.
                if (selectionStart < selectionEnd)
                {
                    m_selection = RectangleF.FromLTRB(dataRect.Left + selectionStart, dataRect.Top - 1, dataRect.Left + selectionEnd, dataRect.Bottom + 1);
                }
                else
                {
                    m_selection = RectangleF.FromLTRB(dataRect.Left + selectionEnd, dataRect.Top - 1, dataRect.Left + selectionStart, dataRect.Bottom + 1);
                }
            }
        }
        #endregion Validates
        
        #region Render Functions
        /// <summary>
        /// Brush for the readout text; Paint sets its colour each time from the render style.
        /// </summary>
        SolidBrush m_backTextBrush = new SolidBrush(Color.White);

        public void Paint(object sender, PaintEventArgs e)
        {


            ITimeDisplayControl dspControl = sender as ITimeDisplayControl;


            if (dspControl != null)
            {
                Graphics g = e.Graphics;
                Rectangle rect = dspControl.DataRectangle;
                // Growing the rectangle one pixel up and down keeps the padded selection band
                // inside the clip.
                rect.Inflate(0, 1);

                Rectangle clipRect = Rectangle.Intersect(e.ClipRectangle, rect);
                g.SetClip(clipRect);

                Paint(g, RenderStyle.Screen, dspControl, rect);
                g.ResetClip();
            }
        }
        #endregion

        public void Paint(Graphics g, RenderStyle renderStyle, ITimeDisplayControl dspControl, Rectangle dataRectangle)
        {
            g.SetClip(new Rectangle(dataRectangle.X, dataRectangle.Y, dataRectangle.Width + 1, dataRectangle.Height + 1));
            m_renderStyle = renderStyle;

            // A resized plot changes every pixel position, so a new rectangle forces recalculation
            // even without InvalidateCursor.
            if (m_cursorInvalid || m_prevrect != dataRectangle)
            {
                ValidateCursor(dspControl, dataRectangle);
                m_cursorInvalid = false;
                m_prevrect = dataRectangle;
            }

            if (dspControl != null)
            {
                TraceDataModel dataModel = dspControl.Data;

                if (m_renderStyle == RenderStyle.Screen)
                {
                    // On screen the text uses the opaque inverse of the background colour so it
                    // contrasts with any back colour; printed output uses black.
                    m_backTextBrush.Color = ColorModifier.Invert(255, dspControl.BackColor);
                }
                else if (m_renderStyle == RenderStyle.Print)
                {
                    m_backTextBrush.Color = Color.Black;
                }

                g.SmoothingMode = SmoothingMode.AntiAlias;
                
                Rectangle rect = dataRectangle;
                g.FillRectangle(m_selectionBrush, m_selection);
                // The band is padded one pixel above and below, so raising Y by one and cutting
                // two from the height puts the outline on the data area's own top and bottom.
                g.DrawRectangle(Pens.LightBlue, m_selection.X, m_selection.Y + 1, m_selection.Width - 1, m_selection.Height - 2);

                m_cursorPen.DashStyle = DashStyle.Dash;
                m_cursorPen.Width = 2;
                g.DrawLine(m_cursorPen, m_cursorPoint.X, rect.Top, m_cursorPoint.X, rect.Bottom);

                DisplayData selectedData = dataModel != null ? dataModel.SelectedData : null;
                if (selectedData != null)
                {
                    if (!m_noPoint)
                    {
                        m_cursorPen.DashStyle = DashStyle.Solid;

                        RectangleF ellipseRect = new RectangleF(m_cursorPoint.X - 3, m_cursorPoint.Y - 3, 6, 6);
                        // The circle is clipped to a box four pixels either side of the cursor,
                        // cut to the data area, so it is not drawn past the plot's left or right
                        // edge.
                        RectangleF clipRect = RectangleF.FromLTRB(Math.Max(m_cursorPoint.X - 4, dataRectangle.Left), m_cursorPoint.Y - 4, Math.Min(m_cursorPoint.X + 4, dataRectangle.Right), m_cursorPoint.Y + 4);

                        g.SetClip(RectangleF.Intersect(clipRect, dataRectangle));
                        g.DrawEllipse(m_cursorPen, ellipseRect);

                    }

                }

                if (dspControl.ShowTimeAxis)
                {
                    // The readout lies below the data rectangle, so the clip set for the circle
                    // must be cleared first.
                    g.ResetClip();
                    TimeSpan start = TimeSpan.FromMilliseconds(dspControl.Selection.Start);
                    // Adding the TimeSpan to DateTime.MinValue lets the date-time specifiers in
                    // m_timeScaleFormat print elapsed time.
                    String startString = string.Format(m_timeScaleFormat, DateTime.MinValue.Add(start));
                    // A zero span is a single cursor point and shows one time. Otherwise the
                    // readout shows start, end and the absolute length, all with the same format
                    // and unit caption.
                    if (dspControl.Selection.Span == 0)
                    {
                        g.DrawString(String.Format(Strings.Cursor + ": {0} ({1})", startString, m_timeString), SystemFonts.DefaultFont, m_backTextBrush,
                                          rect.Left, rect.Bottom + 23 + SystemFonts.DefaultFont.Height);
                    }
                    else
                    {
                        TimeSpan end = TimeSpan.FromMilliseconds(dspControl.Selection.End);
                        String endString = string.Format(m_timeScaleFormat, DateTime.MinValue.Add(end));

                        TimeSpan length = TimeSpan.FromMilliseconds(Math.Abs(dspControl.Selection.Span));
                        String lengthString = string.Format(m_timeScaleFormat, DateTime.MinValue.Add(length));

                        g.DrawString(String.Format(Strings.Cursor + ": {0} -> {1}  " + Strings.Length + ": {2} ({3})", startString, endString, lengthString, m_timeString), SystemFonts.DefaultFont, m_backTextBrush,
                                  rect.Left, rect.Bottom + 23 + SystemFonts.DefaultFont.Height);
                    }
                }
            }
        }
        public void Dispose()
        {
            m_backTextBrush.Dispose();
        }
        #endregion
    }
}

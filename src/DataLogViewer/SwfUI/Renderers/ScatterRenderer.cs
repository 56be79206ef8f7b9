/*
 * Draws a scatter plot of one channel against another, colouring each dot by a third channel, into
 * a bitmap, then draws the grid, tick labels, colour bar and axis titles over it. Data goes
 * through fixed steps: GetLogValues or GetSubLogValues collects parallel point and Z lists and
 * value bounds, UpdateMatrix maps values to bitmap pixels, UpdateBitmap rasterises the dots,
 * UpdateScales builds the tick scales and Render draws the decorations. Both Paint overloads share
 * these lists, bounds and scales. The screen overload keeps a cached bitmap and rebuilds it only
 * after Invalidate, after InvalidateSize, or after a paper paint has overwritten the shared state.
 * Layout and Display must be set before any Paint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.DisplaySupport.Util;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    class ScatterRenderer : IRenderer
    {
        #region private members

        /// <summary>
        /// Parallel lists: index n of m_points and index n of m_zValues are the X/Y and Z of the
        /// same sample, and UpdateBitmap depends on that match.
        /// </summary>
        private ArrayList m_points = new ArrayList();
        private ArrayList m_zValues = new ArrayList();
        private Matrix m_matrix = new Matrix();
        private Scale x_scale = new Scale();
        private Scale y_scale = new Scale();
        private Scale z_scale = new Scale();

        private ScatterGraph m_display;
        
        /// <summary>
        /// Value bounds of the collected samples. They last between collections, so a collection
        /// that finds no usable sample leaves the old bounds in place.
        /// </summary>
        private float m_Xmax, m_Xmin, m_Ymax, m_Ymin, m_Zmax, m_Zmin;
        
        /// <summary>
        /// The points after the matrix has mapped them to bitmap pixels, in the same order as
        /// m_zValues.
        /// </summary>
        private PointF[] m_transformedPoints;

        private Bitmap m_bitmap;
        private bool m_invalid = false;
        private bool m_sizeInvalid = true;

        private ScatterLayout m_layout;

        /// <summary>
        /// Set by the paper Paint, which overwrites the shared points, bounds and scales with its
        /// own rectangle. The next screen Paint then rebuilds its bitmap.
        /// </summary>
        private bool m_otherPaintCalled = false;

        public ScatterLayout Layout
        {
            get { return m_layout; }
            set { m_layout = value; }
        }

        public ScatterGraph Display
        {
            get { return m_display; }
            set { m_display = value; }
        }

        #endregion

        public void Invalidate()
        {
            m_invalid = true;
        }

        public void InvalidateSize()
        {
            m_sizeInvalid = true;
        }

        

        /// <summary>
        /// Whole-log mode: points from every visible sublog go into one set. Because m_points is
        /// cleared only once, the bounds seed from the first point across all sublogs.
        /// </summary>
        private void GetLogValues(Bitmap bitmap, Rectangle dataRect)
        {
            m_points.Clear();
            m_zValues.Clear();
            m_transformedPoints = null;

            if (m_display.Log != null && m_display.XAxis != null && m_display.YAxis != null && m_display.ZAxis != null)
            {
                foreach (Core.SubLog sublog in m_display.Log)
                {
                    if (sublog.Visible)
                    {
                        GetPoints(sublog);
                    }
                }

                UpdateMatrix(dataRect);

                // TransformPoints works in place on this array copy, so m_points keeps the raw
                // values.
                m_transformedPoints = (PointF[])(m_points.ToArray(typeof(PointF)));

                if (m_transformedPoints.Length > 0)
                {
                    m_matrix.TransformPoints(m_transformedPoints);
                }

                UpdateBitmap(bitmap);
            }


        }

        /// <summary>
        /// Single-sublog mode: same pipeline as GetLogValues, but one sublog and a time-range
        /// filter.
        /// </summary>
        private void GetSubLogValues(Bitmap bitmap, Rectangle dataRect)
        {
            m_points.Clear();
            m_zValues.Clear();
            m_transformedPoints = null;

            if (m_display.SubLog != null && m_display.XAxis != null && m_display.YAxis != null && m_display.ZAxis != null)
            {
                Core.SubLog sublog = m_display.SubLog;
                GetPoints(sublog);


                UpdateMatrix(dataRect);

                m_transformedPoints = (PointF[])(m_points.ToArray(typeof(PointF)));

                if (m_transformedPoints.Length > 0)
                {
                    m_matrix.TransformPoints(m_transformedPoints);
                }

                UpdateBitmap(bitmap);
            }
        }

      

        /// <summary>
        /// Walks the Z channel and pairs each Z sample with the X and Y values at that sample's
        /// time. The counter i tracks the position in zData so that zData[i].Time is the time of
        /// zValue. Samples whose Z is outside the display's thresholds are dropped.
        /// </summary>
        private void GetPoints(Core.SubLog sublog)
        {
            Core.DisplayData xData = sublog[m_display.XAxis];
            Core.DisplayData yData = sublog[m_display.YAxis];
            Core.DisplayData zData = sublog[m_display.ZAxis];

            int i = 0;
            bool seeded = false;

            foreach (Core.DataValue zValue in zData)
            {
                if (zValue.Value >= m_display.ZAxisStartThreshold && zValue.Value <= m_display.ZAxisEndThreshold)
                {
                    double time = zData[i].Time;
                    Core.DataValue xValue = xData.GetValue(time);
                    Core.DataValue yValue = yData.GetValue(time);

                    // A sample is skipped entirely when X or Y has no value at that time.
                    if (xValue != null && yValue != null)
                    {
                        // The time-range filter applies only when a single sublog is shown. In
                        // whole-log mode every paired sample is kept.
                        if (m_display.SubLog == null || time >= m_display.Range.Start && time <= m_display.Range.End)
                        {
                            m_points.Add(new PointF(xValue.Value, yValue.Value));                            
                            m_zValues.Add(zValue.Value);
                        }

                        

                        // The bounds seed from the first usable sample: the first sample with X
                        // and Y values for a sublog, the first stored point for the whole log. For
                        // a sublog the bounds also take samples outside the time range.
                        if (!seeded && m_display.SubLog != null || m_points.Count == 1 && m_display.SubLog == null)
                        {
                            seeded = true;
                            m_Xmax = xValue.Value;
                            m_Xmin = xValue.Value;
                            m_Ymax = yValue.Value;
                            m_Ymin = yValue.Value;
                            m_Zmax = zValue.Value;
                            m_Zmin = zValue.Value;
                        }


                        if (xValue.Value > m_Xmax)
                        {
                            m_Xmax = xValue.Value;
                        }
                        if (xValue.Value < m_Xmin)
                        {
                            m_Xmin = xValue.Value;
                        }
                        if (yValue.Value > m_Ymax)
                        {
                            m_Ymax = yValue.Value;
                        }
                        if (yValue.Value < m_Ymin)
                        {
                            m_Ymin = yValue.Value;
                        }
                        if (zValue.Value > m_Zmax)
                        {
                            m_Zmax = zValue.Value;
                        }
                        if (zValue.Value < m_Zmin)
                        {
                            m_Zmin = zValue.Value;
                        }

                    }
                }
                i++;

            }
        }

        

        /// <summary>
        /// Scale is followed by Translate in prepend order, so translation happens first. x maps to
        /// (x - Xmin) * scaleX + DataPadding.Left, and y maps to (y - Ymax) * scaleY +
        /// DataPadding.Top. For a height of 300 with Y from 0 to 150, scaleY is -2: Ymax lands at
        /// the top padding and Ymin 300 px lower. Padding is used instead of dataRect.Left because
        /// the bitmap is drawn with its corner at the canvas origin.
        /// </summary>
        private void UpdateMatrix(Rectangle dataRect)
        {
            m_matrix.Reset();
            
            if (m_display != null)
            {
                float scaleX = (float)dataRect.Width / (m_Xmax - m_Xmin);
                float scaleY = -(float)dataRect.Height / (m_Ymax - m_Ymin);

                m_matrix.Scale(scaleX, scaleY);
                m_matrix.Translate(-m_Xmin + m_layout.DataPadding.Left * (1.0f / scaleX), -m_Ymax + m_layout.DataPadding.Top * (1.0f / scaleY));
            }

        }

        /// <summary>
        /// Fills the bitmap with the background colour, then stamps a 5 by 5 dot at each
        /// transformed point. Pixel bytes are in blue, green, red (and alpha) order.
        /// </summary>
        private unsafe void UpdateBitmap(Bitmap bitmap)
        {

            PixelFormat pixel = bitmap.PixelFormat;
            // Bytes per pixel: 3 for 24 bpp RGB and 4 for 32 bpp ARGB.
            int bytesPerPixel = 3;

            if (pixel == PixelFormat.Format32bppArgb)
            {
                bytesPerPixel = 4;
            }

            int dotRadius = 2;
            double maxLength = Math.Sqrt(2 * Math.Pow(dotRadius, 2));

            // The bitmap background is black on screen and white on paper.
            Color color = Color.Black;

            if (m_layout.RenderStyle == RenderStyle.Paper)
            {
                color = Color.White;
            }


            BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, pixel);

            int k = 0;

            for (int y = 0; y < bitmapData.Height; y++)
            {
                byte* row = (byte*)(void*)bitmapData.Scan0 + (y * bitmapData.Stride);

                for (int x = 0; x < bitmapData.Width; x++)
                {
                    row[x * bytesPerPixel + 0] = color.B;
                    row[x * bytesPerPixel + 1] = color.G;
                    row[x * bytesPerPixel + 2] = color.R;
                    if (pixel == PixelFormat.Format32bppArgb)
                    {
                        row[x * bytesPerPixel + 3] = 0xFF;
                    }
                }
            }

            // Tracks the highest Z stamped at each rounded pixel. A later point at the same pixel
            // is drawn only if its Z is higher, so the largest Z stays visible. Skipped points
            // must still advance k to keep it aligned with m_zValues.
            Dictionary<Point, float> replacementList = new Dictionary<Point, float>();


            foreach (PointF p in m_transformedPoints)
            {
                Point round = Point.Round(p);

                int x = round.X;
                int y = round.Y;

                if (replacementList.ContainsKey(round))
                {
                    if (replacementList[round] < (float)(m_zValues[k]))
                    {
                        replacementList[round] = (float)(m_zValues[k]);
                    }
                    else
                    {
                        k++;
                        continue;
                    }
                }
                else
                {
                    replacementList.Add(round, (float)(m_zValues[k]));
                }

                // Only the centre pixel is bounds-checked here. The neighbouring rows and columns
                // are clipped one by one below.
                if (x >= 0 && y >= 0 && x < bitmap.Width && y < bitmap.Height)
                {
                    for (int i = -dotRadius; i <= dotRadius; i++)
                    {
                        int pixelRow = y + i;

                        if (pixelRow < 0 || pixelRow >= bitmapData.Height) continue;

                        byte* row = (byte*)(void*)bitmapData.Scan0 + (pixelRow * bitmapData.Stride);

                        // Z is normalised to 0..1 over the collected bounds. Below 0.5 the red
                        // byte's target rises from 0 to 255 while the green byte's target stays
                        // 255. From 0.5 upwards the green byte's target falls from 255 to 0. This
                        // gives green, then yellow, then red, matching the colour bar. For
                        // example, 0.25 gives a red target of 128.
                        float val = (((float)(m_zValues[k]) - m_Zmin) / (m_Zmax - m_Zmin));
                        int blue = 0xFF;
                        int green = 0xFF;

                        if (val < 0.5)
                        {
                            green = (int)(Math.Round(val * 2 * 0xFF));
                        }
                        else
                        {
                            blue = (int)(Math.Round(0xFF * (1.0f - (2 * (val - 0.5)))));
                        }

                        for (int j = -dotRadius; j <= dotRadius; j++)
                        {
                            int pixelColumn = x + j;

                            if (pixelColumn < 0 || pixelColumn >= bitmapData.Width) continue;

                            // The blend weight is 1 at the centre and falls to 0 at the corner
                            // distance sqrt(8), about 2.83. One pixel to the side gets about 0.65
                            // of the target colour and 0.35 of the old value.
                            float a = 1.0f - (float)(Math.Sqrt(Math.Pow(i, 2) + Math.Pow(j, 2)) / maxLength);

                            // The blue byte is set to zero across the whole 5 by 5 square, while
                            // green and red are blended.
                            row[pixelColumn * bytesPerPixel + 0] = 0;
                            row[pixelColumn * bytesPerPixel + 1] = (byte)(row[pixelColumn * bytesPerPixel + 1] * (1.0f - a) + blue * a);
                            row[pixelColumn * bytesPerPixel + 2] = (byte)(row[pixelColumn * bytesPerPixel + 2] * (1.0f - a) + green * a);
                            if (pixel == PixelFormat.Format32bppArgb)
                            {
                                row[pixelColumn * bytesPerPixel + 3] = 0xFF;
                            }
                        }
                    }
                }

                k++;
            }



            // Unlocking writes the edited pixels back into the bitmap.
            bitmap.UnlockBits(bitmapData);
        }

        /// <summary>
        /// Gives each scale its pixel span and value span: X runs left to right, Y runs bottom to
        /// top so larger values are higher, and Z runs across the colour bar width. Each axis's
        /// unit converter nodes and decimal places go to SplitNodes before Initialise. Render then
        /// reads Positions and Values.
        /// </summary>
        private void UpdateScales(Rectangle dataRect)
        {
            if (m_display != null)
            {

                x_scale.StartPosition = dataRect.Left;
                x_scale.EndPosition = dataRect.Right;
                x_scale.StartValue = m_Xmin;
                x_scale.EndValue = m_Xmax;
                x_scale.MinSizePerIncrements = 40.0f;

                if (m_display.XAxis != null)
                {

                    com.Lorvabex.ECUManager.Core.UnitConversion.UnitConverter conv = m_display.XAxis.GetUnitConverter();
                    string[] desc = new string[conv.Nodes.Count];
                    PointF[] nodeLocations = new PointF[conv.Nodes.Count];

                    int j = 0;

                    foreach (com.Lorvabex.ECUManager.Core.UnitConversion.Node n in conv.Nodes)
                    {
                        nodeLocations[j] = new PointF(n.x, n.y);
                        desc[j] = n.unit;

                        j++;
                    }

                    x_scale.SplitNodes(conv.DecimalPlaces, nodeLocations, desc);
                }


                x_scale.Initialise();

                y_scale.StartPosition = dataRect.Bottom;
                y_scale.EndPosition = dataRect.Top;
                y_scale.StartValue = m_Ymin;
                y_scale.EndValue = m_Ymax;
                y_scale.MinSizePerIncrements = 40.0f;

                if (m_display.YAxis != null)
                {

                    com.Lorvabex.ECUManager.Core.UnitConversion.UnitConverter conv = m_display.YAxis.GetUnitConverter();
                    string[] desc = new string[conv.Nodes.Count];
                    PointF[] nodeLocations = new PointF[conv.Nodes.Count];

                    int j = 0;

                    foreach (com.Lorvabex.ECUManager.Core.UnitConversion.Node n in conv.Nodes)
                    {
                        nodeLocations[j] = new PointF(n.x, n.y);
                        desc[j] = n.unit;

                        j++;
                    }

                    y_scale.SplitNodes(conv.DecimalPlaces, nodeLocations, desc);
                }


                y_scale.Initialise();

                z_scale.StartPosition = dataRect.Left;
                z_scale.EndPosition = dataRect.Right;
                z_scale.StartValue = m_Zmin;
                z_scale.EndValue = m_Zmax;
                z_scale.MinSizePerIncrements = 50.0f;

                if (m_display.ZAxis != null)
                {

                    com.Lorvabex.ECUManager.Core.UnitConversion.UnitConverter conv = m_display.ZAxis.GetUnitConverter();
                    string[] desc = new string[conv.Nodes.Count];
                    PointF[] nodeLocations = new PointF[conv.Nodes.Count];

                    int j = 0;

                    foreach (com.Lorvabex.ECUManager.Core.UnitConversion.Node n in conv.Nodes)
                    {
                        nodeLocations[j] = new PointF(n.x, n.y);
                        desc[j] = n.unit;

                        j++;
                    }

                    z_scale.SplitNodes(conv.DecimalPlaces, nodeLocations, desc);
                }


                z_scale.Initialise();


            }
        }

        /// <summary>
        /// Draws everything except the dots: X grid lines with labels below the data area, Y grid
        /// lines with labels to its left, the Z colour bar with labels above it, a border, and the
        /// axis titles. Text and the border are white on screen and black on paper.
        /// </summary>
        private void Render(Graphics g, Rectangle dspRect, Rectangle dataRect)
        {
            SolidBrush brush = new SolidBrush(Color.White);

            if (m_layout.RenderStyle == RenderStyle.Paper)
            {
                brush.Color = Color.Black;
            }

            float[] locations = x_scale.Positions;
            float[] values = x_scale.Values;



            for (int i = 0; i < locations.Length; i++)
            {
                g.DrawLine(Pens.LightGray, locations[i], dataRect.Bottom, locations[i], dataRect.Top);
                
                SizeF s = g.MeasureString(values[i].ToString("0.#"), SystemFonts.DefaultFont);
                g.DrawString(values[i].ToString("0.#"), SystemFonts.DefaultFont, brush, locations[i] - s.Width / 2, dataRect.Bottom + 2);
            }

            locations = y_scale.Positions;
            values = y_scale.Values;

            for (int i = 0; i < locations.Length; i++)
            {
                g.DrawLine(Pens.LightGray, dataRect.Left, locations[i], dataRect.Right, locations[i]);
               
                SizeF s = g.MeasureString(values[i].ToString("0.#"), SystemFonts.DefaultFont);
                g.DrawString(values[i].ToString("0.#"), SystemFonts.DefaultFont, brush, dataRect.Left - s.Width - 2, locations[i] - s.Height / 2);
            }

            // The colour bar is 15 px high and ends 4 px above the data area.
            Rectangle colorBarRect = new Rectangle(dataRect.Left, dataRect.Top - 19, dataRect.Width, 15);
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(colorBarRect, Color.Black, Color.Black, 0, false);

            ColorBlend colors = new ColorBlend();
            colors.Positions = new float[3];

            int stopIndex = 0;

            // Fills the three stops 0, 0.5 and 1.0 for green, yellow and red.
            for (float i = 0.0f; i <= 1.0; i += 0.5f)
            {
                colors.Positions[stopIndex++] = i;
            }

            colors.Colors = new Color[] { Color.Green, Color.Yellow, Color.Red };
            linearGradientBrush.InterpolationColors = colors;

            g.FillRectangle(linearGradientBrush, colorBarRect);
            linearGradientBrush.Dispose();

            locations = z_scale.Positions;
            values = z_scale.Values;

            for (int i = 0; i < locations.Length; i++)
            {
                SizeF s = g.MeasureString(values[i].ToString("0.#"), SystemFonts.DefaultFont);
                g.DrawString(values[i].ToString("0.#"), SystemFonts.DefaultFont, Brushes.Black, locations[i] - s.Width / 2, dataRect.Top - 19);
            }


            Pen p = new Pen(Color.White);

            if (m_layout.RenderStyle == RenderStyle.Paper)
            {
                p.Color = Color.Black;
            }

            // The border starts one pixel outside the data area on the left and top edges.
            g.DrawRectangle(p, Rectangle.FromLTRB(dataRect.Left - 1, dataRect.Top - 1, dataRect.Right, dataRect.Bottom));

            p.Dispose();

            Font f = new Font(SystemFonts.DefaultFont, FontStyle.Bold);

            SizeF size = new SizeF();

            if (m_display.ZAxis != null)
            {
                if (m_display.SubLog != null)
                {
                    // When a single sublog is shown, each axis title takes that channel's colour.
                    brush.Color = m_display.SubLog[m_display.ZAxis].Color;
                }

                string s = m_display.ZAxis.Name + " (" + m_display.ZAxis.GetUnitConverter().GetDescription(0) + ")";

                size = g.MeasureString(s, f);
                g.DrawString(s, f, brush, dataRect.Left, dataRect.Top - 20 - size.Height);
            }

            if (m_display.YAxis != null)
            {
                if (m_display.SubLog != null)
                {
                    brush.Color = m_display.SubLog[m_display.YAxis].Color;
                }

                System.Drawing.Drawing2D.Matrix rotate_Matrix = new System.Drawing.Drawing2D.Matrix();
                string s = m_display.YAxis.Name + " (" + m_display.YAxis.GetUnitConverter().GetDescription(0) + ")";

                size = g.MeasureString(s, f);

                // The anchor sits 53 px left of the data area and half the text width below its
                // vertical centre, so that after the -90 degree turn the title is centred along
                // the Y axis.
                Point pos = new Point(dataRect.Left - 53, dataRect.Top + dataRect.Height / 2 + (int)(size.Width / 2));

                rotate_Matrix.RotateAt(-90, pos);
                g.Transform = rotate_Matrix;
                g.DrawString(s, f, brush, pos);

                // ResetTransform sets an identity transform, not any transform the caller had set
                // before.
                g.ResetTransform();
            }


            if (m_display.XAxis != null)
            {
                if (m_display.SubLog != null)
                {
                    brush.Color = m_display.SubLog[m_display.XAxis].Color;
                }

                string s = m_display.XAxis.Name + " (" + m_display.XAxis.GetUnitConverter().GetDescription(0) + ")";
                f = new Font(SystemFonts.DefaultFont, FontStyle.Bold);

                size = g.MeasureString(s, f);
                g.DrawString(s, f, brush, dataRect.Left + dataRect.Width / 2 - size.Width / 2, dspRect.Bottom - 20);



            }

            brush.Dispose();
            f.Dispose();
        }


        /// <summary>
        /// Screen paint: the bitmap matches the canvas size and is rebuilt only when the size
        /// changes. Its content is refreshed after Invalidate or after a paper paint.
        /// </summary>
        public void Paint(object sender, PaintEventArgs e)
        {
            m_layout.RenderStyle = RenderStyle.Screen;
            



            Rectangle r = m_layout.GetDataRectangle();
            Rectangle dspRect = m_layout.Scatter.CanvasRectangle;

            

            e.Graphics.SetClip(e.ClipRectangle);

            if (m_sizeInvalid || m_bitmap == null)
            {
                if (m_bitmap != null)
                {
                    m_bitmap.Dispose();
                }

                // Bitmap dimensions are held at 1 px or more, because a zero-sized canvas cannot
                // create a bitmap.
                int width = Math.Max(dspRect.Width, 1);
                int height = Math.Max(dspRect.Height, 1);

                m_bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                // A new bitmap is blank, so it forces a full data refresh.
                m_invalid = true;
                m_sizeInvalid = false;

            }


            if (m_otherPaintCalled || m_invalid)
            {
                if (m_display != null)
                {
                    if (m_display.SubLog != null)
                    {
                        GetSubLogValues(m_bitmap, r);
                    }
                    else if (m_display.Log != null)
                    {
                        GetLogValues(m_bitmap, r);
                    }

                    

                    UpdateScales(r);
                    m_invalid = false;
                    m_otherPaintCalled = false;
                    

                }
            }

            // Drawn unscaled at the canvas corner, so the padding offsets baked into the matrix
            // line up with the data rectangle.
            e.Graphics.DrawImageUnscaled(m_bitmap, dspRect.Location);
                       
            Render(e.Graphics, dspRect, r);
        }

        /// <summary>
        /// Paper paint into any rectangle: it uses a temporary bitmap and leaves the screen cache
        /// untouched. That bitmap uses the default 32 bpp ARGB format, so UpdateBitmap writes four
        /// bytes per pixel.
        /// </summary>
        public void Paint(Graphics g, Rectangle displayRectangle)
        {
            m_layout.RenderStyle = RenderStyle.Paper;

            Bitmap bitmap = new Bitmap(Math.Max(displayRectangle.Width, 1), Math.Max(displayRectangle.Height, 1));


            Rectangle dataRect = m_layout.GetDataRectangle(displayRectangle);

            if (m_display.SubLog != null)
            {
                GetSubLogValues(bitmap, dataRect);
            }
            else if (m_display.Log != null)
            {
                GetLogValues(bitmap, dataRect);
            }

            UpdateScales(dataRect);

            // The shared points, bounds and scales now describe this rectangle, so the next screen
            // paint must rebuild them.
            m_otherPaintCalled = true;

            g.DrawImage(bitmap, displayRectangle);
            Render(g, displayRectangle, dataRect);

            bitmap.Dispose();

        }


        /// <summary>
        /// Releases only the cached screen bitmap.
        /// </summary>
        public void Dispose() 
        {
            if (m_bitmap != null)
            {
                m_bitmap.Dispose();
            }    
        }
    }
}

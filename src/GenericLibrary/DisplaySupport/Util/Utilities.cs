/*
 * Static drawing helpers built on System.Drawing: rotated and aligned text, exact text
 * measurement, filled arrow-head triangles, gradient-shaded tubes, rounded rectangles that are
 * outlined, filled or shaded, rectangle size clamping, random colours, and loading a bitmap from
 * the program's folder. Most drawing methods first save g.Transform, then apply a translate and
 * rotate or use a separate Matrix, draw, and finally restore and dispose the saved matrix, so the
 * caller's Graphics ends with the transform it started with. The RectangleF overloads only unpack
 * the rectangle and call the float overloads. The Exact flag of the x,y DrawString overload routes
 * measurement through MeasureStringExact.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Util
{
    /// <summary>
    /// This class performs various operations on bitmaps.
    /// </summary>
    public class Utilities
    {
        // class vars

        static Random random;	// for randomising things

        /// <summary>
        /// Draws the text rotated by DegRotate degrees about p1, with p1 placed at the anchor point
        /// that Align names. The translation and rotation are added to the existing transform
        /// rather than replacing it. TopLeft, and any value not listed below, leaves p2 at (0,0),
        /// so the text's top-left corner sits on p1. For example, with MiddleCenter and a measured
        /// size of 60x20, the text is drawn at (-30,-10) in the rotated frame, so it stays centred
        /// on p1 at any angle.
        /// </summary>
        public static void DrawString(Graphics g, string word, Font F1, PointF p1, Brush brush, float DegRotate, ContentAlignment Align, bool Exact)
        {

            Matrix t = g.Transform;
            SizeF retSize = g.MeasureString(word, F1);
            PointF p2 = new PointF();

            g.TranslateTransform(p1.X, p1.Y);
            // Prepend makes the rotation act in the already translated frame, so the text turns
            // about p1 and not about the origin.
            g.RotateTransform(DegRotate, System.Drawing.Drawing2D.MatrixOrder.Prepend);

            if (Align == ContentAlignment.TopCenter)
            {
                p2 = new PointF(-retSize.Width / 2.0f, 0.0f);
            }
            else if (Align == ContentAlignment.TopRight)
            {
                p2 = new PointF(-retSize.Width, 0.0f);
            }
            else if (Align == ContentAlignment.MiddleLeft)
            {
                p2 = new PointF(0.0f, -retSize.Height / 2.0f);
            }
            else if (Align == ContentAlignment.MiddleCenter)
            {
                p2 = new PointF(-retSize.Width / 2.0f, -retSize.Height / 2.0f);
            }
            else if (Align == ContentAlignment.MiddleRight)
            {
                p2 = new PointF(-retSize.Width, -retSize.Height / 2.0f);
            }
            else if (Align == ContentAlignment.BottomLeft)
            {
                p2 = new PointF(0.0f, -retSize.Height);
            }
            else if (Align == ContentAlignment.BottomCenter)
            {
                p2 = new PointF(-retSize.Width / 2.0f, -retSize.Height);
            }
            else if (Align == ContentAlignment.BottomRight)
            {
                p2 = new PointF(-retSize.Width, -retSize.Height);
            }
            try
            {
                // A drawing exception is passed to ExceptionTracker.Add and written to the console
                // rather than thrown. Because of this, the transform below is always restored.
                g.DrawString(word, F1, brush, p2);
            }
            catch (Exception e)
            {
                com.Lorvabex.GenericLibrary.Tools.ExceptionTracker.Add(e, false);
                Console.WriteLine(e.Message);
            }
            g.Transform = t;
            t.Dispose();

        }

        /// <summary>
        /// Works like the PointF overload, except that ResetTransform runs first. Any transform
        /// already on g is therefore ignored while drawing, and x,y are taken as raw device
        /// coordinates. The saved transform is put back at the end. Exact chooses
        /// MeasureStringExact over MeasureString when the alignment offset is computed.
        /// </summary>
        public static void DrawString(Graphics g, string word, Font F1, float x, float y, Brush brush, float DegRotate, ContentAlignment Align, bool Exact)
        {

            Matrix t = g.Transform;
            SizeF retSize;

            if (!Exact)
            {
                retSize = g.MeasureString(word, F1);
            }
            else
            {
                retSize = MeasureStringExact(g, word, F1);
            }

            g.ResetTransform();
            g.TranslateTransform(x, y);
            g.RotateTransform(DegRotate, System.Drawing.Drawing2D.MatrixOrder.Prepend);

            if (Align == ContentAlignment.TopCenter)
            {
                // Each alignment offset is prepended, so it moves the text along its own rotated
                // axes. For example, TopRight with a width of 50 shifts the text 50 units back
                // along the rotated baseline, which leaves its right edge on x,y.
                g.TranslateTransform(-retSize.Width / 2.0f, 0.0f, MatrixOrder.Prepend);
            }
            else if (Align == ContentAlignment.TopRight)
            {
                g.TranslateTransform(-retSize.Width, 0.0f, MatrixOrder.Prepend);
            }
            else if (Align == ContentAlignment.MiddleLeft)
            {
                g.TranslateTransform(0.0f, -retSize.Height / 2.0f, MatrixOrder.Prepend);
            }
            else if (Align == ContentAlignment.MiddleCenter)
            {
                g.TranslateTransform(-retSize.Width / 2.0f, -retSize.Height / 2.0f, MatrixOrder.Prepend);
            }
            else if (Align == ContentAlignment.MiddleRight)
            {
                g.TranslateTransform(-retSize.Width, -retSize.Height / 2.0f, MatrixOrder.Prepend);
            }
            else if (Align == ContentAlignment.BottomLeft)
            {
                g.TranslateTransform(0.0f, -retSize.Height, MatrixOrder.Prepend);
            }
            else if (Align == ContentAlignment.BottomCenter)
            {
                g.TranslateTransform(-retSize.Width / 2.0f, -retSize.Height, MatrixOrder.Prepend);
            }
            else if (Align == ContentAlignment.BottomRight)
            {
                g.TranslateTransform(-retSize.Width, -retSize.Height, MatrixOrder.Prepend);
            }

            g.DrawString(word, F1, brush, 0.0f, 0.0f);
            g.Transform = t;
            t.Dispose();


        }

        /// <summary>
        /// Measures the text with MeasureCharacterRanges over one range that covers the whole
        /// string. The layout box is 10000x10000. Null or empty text returns (0,0).
        /// </summary>
        public static SizeF MeasureStringExact(Graphics graphics, string text, Font font)
        {

            SizeF retSize = new SizeF(0.0f, 0.0f);
            if ((text != "") && (text != null))
            {

                StringFormat lsf = new StringFormat();
                RectangleF layoutRectangle = new RectangleF(0.0f, 0.0f, 10000.0f, 10000.0f);
                CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };
                Region[] stringRegions = new Region[1];

                lsf.SetMeasurableCharacterRanges(characterRanges);

                stringRegions = graphics.MeasureCharacterRanges(
                  text,
                  font,
                  layoutRectangle,
                  lsf);

                RectangleF measureRect = stringRegions[0].GetBounds(graphics);

                // The size runs from the layout origin to the far edge of the glyph bounds plus 1,
                // not just the width of the bounds. For example, bounds with Right 42.3 and Bottom
                // 15.0 give (43.3, 16.0).
                retSize = new SizeF(measureRect.Right + 1, measureRect.Bottom + 1);
            }

            return retSize;
        }

        /// <summary>
        /// Constructs a triangle to use as an arrow head.
        /// </summary>
        /// <param name="BaseCentre">Centre of the bottom (widest part) of the triangle</param>
        /// <param name="pointiness">Distance from the Base to the point</param>
        /// <param name="basewidth">Width of the base of the triangle</param>
        /// <param name="rotation">Degrees to rotate out from the vertical (upwards)</param>
        public static void DrawArrowHead(Graphics g, PointF BaseCentre, Color color, float pointiness, float basewidth, float rotation)
        {
            // The triangle's base lies on the local x-axis, centred on BaseCentre, and its tip
            // lies at +pointiness along local y. On an untransformed Graphics, +y is downward on
            // screen when rotation is 0. The rotation is prepended, so the triangle turns about
            // BaseCentre.
            Matrix mat = g.Transform;
            g.TranslateTransform(BaseCentre.X, BaseCentre.Y);
            g.RotateTransform(rotation, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            PointF[] Points = new PointF[]{
                new PointF(-basewidth/2, 0),
                new PointF(basewidth/2,0),
                new PointF(0, pointiness) };
            SolidBrush myBrush = new SolidBrush(color);
            g.FillPolygon(myBrush, Points);
            g.Transform = mat;
            mat.Dispose();
        }

        /// <summary>
        /// Constructs a triangle to use as an arrow head.
        /// </summary>
        /// <param name="pointiness">Distance from the Base to the point</param>
        /// <param name="basewidth">Width of the base of the triangle</param>
        /// <param name="rotation">Degrees to rotate out from the vertical (upwards)</param>
        public static void DrawArrowHead(Graphics g, float BaseCentreX, float BaseCentreY, Color color, float pointiness, float basewidth, float rotation)
        {
            // Here the points are moved by their own matrix instead of g's transform. The triangle
            // is therefore still drawn through any transform already on g. Matrix.Translate and
            // Rotate prepend by default, so each point is rotated about the origin first and then
            // shifted to BaseCentre.
            Matrix mat = g.Transform;
            Matrix rot = new Matrix();
            rot.Reset();
            rot.Translate(BaseCentreX, BaseCentreY);
            rot.Rotate(rotation);
            PointF[] Points = new PointF[]{
                new PointF(-basewidth/2, 0),
                new PointF(basewidth/2,0),
                new PointF(0, pointiness)};

            rot.TransformPoints(Points);

            SolidBrush myBrush = new SolidBrush(color);
            g.FillPolygon(myBrush, Points);
            g.Transform = mat;
            mat.Dispose();
            rot.Dispose();
            myBrush.Dispose();
        }

        /// <summary>
        /// Constructs a triangle to use as an arrow head.
        /// </summary>
        /// <param name="pointiness">Distance from the Base to the point</param>
        /// <param name="basewidth">Width of the base of the triangle</param>
        /// <param name="rotation">Degrees to rotate out from the vertical (upwards)</param>
        public static void Draw3DArrowHead(Graphics g, float BaseCentreX, float BaseCentreY, Color bottomColor,
                                            Color topColor, float pointiness, float basewidth, float rotation)
        {
            Matrix mat = g.Transform;
            Matrix rot = new Matrix();
            rot.Reset();
            rot.Translate(BaseCentreX, BaseCentreY);
            rot.Rotate(rotation);
            // The base centre (0,0) is added as a fourth point on the base line. The gradient uses
            // it as its centre, so the shading fades from topColor at the middle of the base to
            // bottomColor at the two corners and at the tip.
            PointF[] Points = new PointF[]{
                new PointF(-basewidth/2, 0),
                new PointF(0, 0),
                new PointF(basewidth/2,0),
                new PointF(0, pointiness)};

            rot.TransformPoints(Points);

            PathGradientBrush myBrush = new PathGradientBrush(Points);
            // SurroundColors has one entry for each of the four path points.
            myBrush.SurroundColors = new Color[] { bottomColor, bottomColor, bottomColor, bottomColor };
            // Points[1] has already been transformed, so the centre follows the rotated and
            // translated triangle.
            myBrush.CenterPoint = Points[1];
            myBrush.CenterColor = topColor;
            g.FillPolygon(myBrush, Points);
            g.Transform = mat;
            mat.Dispose();
            rot.Dispose();
            myBrush.Dispose();
        }

        /// <summary>
        /// Constructs a 3d tube.
        /// </summary>
        public static void Draw3DTube(Graphics g, float CentreX, float CentreY, Color bottomColor,
                                            Color topColor, float Width, float Length, float rotation, float gradrot)
        {
            Matrix mat = g.Transform;
            Matrix rot = new Matrix();
            rot.Reset();
            rot.Translate(CentreX, CentreY);
            rot.Rotate(rotation);
            // Corners of a Width by Length rectangle centred on the origin. They are rotated about
            // the origin and then moved to CentreX, CentreY.
            PointF[] Points = new PointF[]{
                new PointF(-Width/2, -Length/2),
                new PointF(Width/2, -Length/2),
                new PointF(Width/2, Length/2),
				new PointF(-Width/2, Length/2)
											  };

            RectangleF rect = new RectangleF(-Width / 2, -Length / 2, Width, Length);

            rot.TransformPoints(Points);

            // The gradient rectangle stays in local, untransformed coordinates. Assigning rot to
            // the brush transform moves the gradient along with the polygon, so the shading stays
            // aligned with the tube's axis whatever the rotation is.
            LinearGradientBrush myBrush = new LinearGradientBrush(rect, bottomColor, topColor, gradrot, true);
            // The triangular blend with focus 0.5 runs bottomColor at both edges to topColor in
            // the middle, which gives the rounded look of a tube.
            myBrush.SetBlendTriangularShape(0.5f, 1);
            myBrush.Transform = rot;
            g.FillPolygon(myBrush, Points);
            g.Transform = mat;
            mat.Dispose();
            rot.Dispose();
            myBrush.Dispose();
        }

        /// <summary>
        /// Draw a 3d tube
        /// </summary>
        public static void Draw3DTube(Graphics g, RectangleF rect, Color bottomColor,
                                            Color topColor, float rotation, float gradrot)
        {
            // This overload rotates rect about its own centre. It does so by replacing g.Transform
            // with rot for the fill, so any transform the caller had set is not applied to this
            // shape. The caller's transform is restored afterwards.
            Matrix mat = g.Transform;

            Matrix rot = new Matrix();
            rot.Reset();

            PointF Centre = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            rot.RotateAt(rotation, Centre);

            LinearGradientBrush myBrush = new LinearGradientBrush(rect, bottomColor, topColor, gradrot, true);
            myBrush.SetBlendTriangularShape(0.5f, 1);
            g.Transform = rot;
            g.FillRectangle(myBrush, rect);
            g.Transform = mat;
            rot.Dispose();
            myBrush.Dispose();
            mat.Dispose();
        }

        /// <summary>
        /// Checks the dimensions of the rectangle.
        /// If it is of 0 width or height returns a rectangle of size 1.
        /// </summary>
        public static Rectangle CheckDimensions(Rectangle rect)
        {
            // Width and height below 1, including negative values, become 1. The position is kept.
            // The struct is a copy, so the caller's rectangle changes only through the returned
            // value.
            if (rect.Width < 1)
            {
                rect.Width = 1;
            }
            if (rect.Height < 1)
            {
                rect.Height = 1;
            }
            return rect;
        }

        /// <summary>
        /// Zero or negative sizes become 0.0001 and not 1, so floating-point layouts get a
        /// non-empty size that has almost no visible effect.
        /// </summary>
        public static RectangleF CheckDimensions(RectangleF rect)
        {
            if (rect.Width <= 0)
            {
                rect.Width = 0.0001f;
            }
            if (rect.Height <= 0)
            {
                rect.Height = 0.0001f;
            }
            return rect;
        }

        /// <summary>
        /// returns a random color
        /// </summary>
        /// <param name="i">random seed</param>
        /// <returns>color</returns>
        public static Color GiveRandomColor(int i)
        {
            // The seed is used only on the first call. Later calls continue the same sequence and
            // ignore i.
            if (random == null)
            {
                random = new Random(i);
            }

            int next = random.Next();
            // Each channel is next modulo 255, so it ranges from 0 to 254. For example, 510 gives
            // 0 and 1000 gives 235. Alpha is always fully opaque.
            float red = next % 255f;
            next = random.Next();
            float green = next % 255f;
            next = random.Next();
            float blue = next % 255f;

            return Color.FromArgb(255, (int)red, (int)green, (int)blue);
        }

        /// <summary>
        /// Remove all but the basename of the current command and add to the 
        /// preceding arg
        /// </summary>
        public static Bitmap GetBitmap(string filename)
        {
            // The running program's folder is used. For C:\Tools\Viewer.exe the folder is
            // C:\Tools with no trailing backslash, so filename must start with one, as in
            // \icon.bmp.
            string command = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + "\\";   //returns a string of format
            //"C:\AGaugesPlus Projet\AllGauge\PanelTester\bin\Debug\"

            int pos = command.LastIndexOf('\\');
            //pos points to the last backslash '\' 
            string newPath = command.Substring(0, pos);

            // A leading double quote on the folder path is removed before the file name is
            // appended.
            if (newPath.StartsWith("\"")) // if starts with double quote /"
            {
                newPath = newPath.Substring(1);
            }

            // Image.FromFile throws if the file cannot be found or read. The result is cast to
            // Bitmap, so the file must load as a bitmap image.
            return (Bitmap)Image.FromFile(newPath + filename);
        }

        public static void DrawRoundRect(Graphics g, Pen p, float X, float Y, float width, float height, float percent)
        {
            // The corner radius is percent times the shorter side. For example, a 100x40 rectangle
            // with percent 0.1 gives a radius of 4 and a diameter of 8. The top edge then runs
            // from X+4 to X+92, and the first arc fills the 8x8 box at X+92.
            float radius = Math.Min(width * percent, height * percent);

            GraphicsPath outline = new GraphicsPath();
            // Each edge line is followed by a quarter arc. GraphicsPath joins consecutive segments
            // with straight lines, so small gaps between a line's end and the next arc's start are
            // bridged automatically.
            outline.AddLine(X + radius, Y, X + width - radius * 2, Y);
            // A radius of 0 happens when percent or either side is 0. Arcs are then skipped, the
            // corners come out square, and no zero-sized arc is added.
            if (radius > 0)
            {
                outline.AddArc(X + width - radius * 2, Y, radius * 2, radius * 2, 270, 90);
            }

            outline.AddLine(X + width, Y + radius, X + width, Y + height - radius * 2);
            if (radius > 0)
            {
                outline.AddArc(X + width - radius * 2, Y + height - radius * 2, radius * 2, radius * 2, 0, 90);
            }

            outline.AddLine(X + width - radius * 2, Y + height, X + radius, Y + height);
            if (radius > 0)
            {
                outline.AddArc(X, Y + height - radius * 2, radius * 2, radius * 2, 90, 90);
            }

            outline.AddLine(X, Y + height - radius * 2, X, Y + radius);
            if (radius > 0)
            {
                outline.AddArc(X, Y, radius * 2, radius * 2, 180, 90);
            }

            // CloseFigure joins the last arc back to the start of the top line.
            outline.CloseFigure();

            g.DrawPath(p, outline);

            outline.Dispose();
        }

        public static void DrawRoundRect(Graphics g, Pen p, RectangleF rect, float percent)
        {
            float X = rect.X;
            float Y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;
            DrawRoundRect(g, p, X, Y, width, height, percent);
        }

        /// <summary>
        /// Builds the same rounded outline as DrawRoundRect and fills it. The only difference is
        /// that the two left-hand arcs start one unit further left, at X - 1.
        /// </summary>
        public static void FillRoundRect(Graphics g, Brush b, float X, float Y, float width, float height, float percent)
        {
            float radius = Math.Min(width * percent, height * percent);

            GraphicsPath outline = new GraphicsPath();
            outline.AddLine(X + radius, Y, X + width - radius * 2, Y);
            if (radius > 0)
            {
                outline.AddArc(X + width - radius * 2, Y, radius * 2, radius * 2, 270, 90);
            }

            outline.AddLine(X + width, Y + radius, X + width, Y + height - radius * 2);
            if (radius > 0)
            {
                outline.AddArc(X + width - radius * 2, Y + height - radius * 2, radius * 2, radius * 2, 0, 90);
            }

            outline.AddLine(X + width - radius * 2, Y + height, X + radius, Y + height);
            if (radius > 0)
            {
                outline.AddArc(X - 1, Y + height - radius * 2, radius * 2, radius * 2, 90, 90);
            }

            outline.AddLine(X, Y + height - radius * 2, X, Y + radius);
            if (radius > 0)
            {
                outline.AddArc(X - 1, Y, radius * 2, radius * 2, 180, 90);
            }

            outline.CloseFigure();

            g.FillPath(b, outline);

            outline.Dispose();
        }

        public static void FillRoundRect(Graphics g, Brush b, RectangleF rect, float percent)
        {
            float X = rect.X;
            float Y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;
            FillRoundRect(g, b, X, Y, width, height, percent);
        }

        /// <summary>
        /// Draws a glossy rounded rectangle in two passes over the same outline. The first pass is
        /// a solid fill in colour b. The second is a gradient overlay that starts as
        /// semi-transparent white, becomes clear in the middle and ends as a faint black shade. The
        /// outline follows the FillRoundRect scheme.
        /// </summary>
        public static void BubbleRoundRect(Graphics g, Color b, float X, float Y, float width, float height, float percent, bool Horizontal)
        {
            GraphicsPath outline = new GraphicsPath();
            float radius = Math.Min(width * percent, height * percent);
            float diameter = radius * 2;
            outline.AddLine(X + radius, Y, X + width - diameter, Y);
            if (radius > 0)
            {
                outline.AddArc(X + width - diameter, Y, diameter, diameter, 270, 90);
            }
            outline.AddLine(X + width, Y + radius, X + width, Y + height - radius * 2);
            if (radius > 0)
            {
                outline.AddArc(X + width - diameter, Y + height - diameter, diameter, diameter, 0, 90);
            }
            outline.AddLine(X + width - diameter, Y + height, X + radius, Y + height);
            if (radius > 0)
            {
                outline.AddArc(X - 1, Y + height - diameter, diameter, diameter, 90, 90);
            }

            outline.AddLine(X, Y + height - diameter, X, Y + radius);
            if (radius > 0)
            {
                outline.AddArc(X - 1, Y, diameter, diameter, 180, 90);
            }

            outline.CloseFigure();

            LinearGradientMode tiltdirection = LinearGradientMode.Vertical;

            // Horizontal runs the gradient from left to right. Otherwise it runs from top to
            // bottom, which puts the highlight at the top and the shade at the bottom.
            if (Horizontal)
            {
                tiltdirection = LinearGradientMode.Horizontal;
            }

            // The gradient box reaches slightly beyond the path on every side, so the ends of the
            // blend fall just outside the filled area.
            LinearGradientBrush myBrush = new LinearGradientBrush(
                new RectangleF(X - 1, Y - 2, width + 2, height + 3),
                Color.White, b, tiltdirection);
            ColorBlend myblend = new ColorBlend();
            myblend.Positions = new float[]
				{
					0.0f,
					0.5f,
					1.0f
				};
            myblend.Colors = new Color[]
				{
					Color.FromArgb(200, Color.White),
					Color.Transparent,
					Color.FromArgb(40, Color.Black)
				};
            // The InterpolationColors blend replaces the White to b pair given to the constructor.
            // The brush's colours therefore come only from the three positions 0, 0.5 and 1
            // defined above.
            myBrush.InterpolationColors = myblend;

            g.FillPath(new SolidBrush(b), outline);
            g.FillPath(myBrush, outline);

            outline.Dispose();
            myBrush.Dispose();
        }

        public static void BubbleRoundRect(Graphics g, Color b, RectangleF rect, float percent, bool Horizontal)
        {
            float X = rect.X;
            float Y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;

            BubbleRoundRect(g, b, X, Y, width, height, percent, Horizontal);
        }

        /// <summary>
        /// Shades a rounded rectangle as a tube, using the same outline as BubbleRoundRect. It
        /// fills with solid colour b and then overlays a gradient that darkens both edges and
        /// leaves the middle clear.
        /// </summary>
        public static void TubeRoundRect(Graphics g, Color b, float X, float Y, float width, float height, float percent, bool Horizontal)
        {
            float radius = Math.Min(width * percent, height * percent);

            GraphicsPath outline = new GraphicsPath();

            float diameter = radius * 2;

            outline.AddLine(X + radius, Y, X + width - diameter, Y);
            if (radius > 0)
            {
                outline.AddArc(X + width - diameter, Y, diameter, diameter, 270, 90);
            }

            outline.AddLine(X + width, Y + radius, X + width, Y + height - radius * 2);
            if (radius > 0)
            {
                outline.AddArc(X + width - diameter, Y + height - diameter, diameter, diameter, 0, 90);
            }

            outline.AddLine(X + width - diameter, Y + height, X + radius, Y + height);
            if (radius > 0)
            {
                outline.AddArc(X - 1, Y + height - diameter, diameter, diameter, 90, 90);
            }

            outline.AddLine(X, Y + height - diameter, X, Y + radius);
            if (radius > 0)
            {
                outline.AddArc(X - 1, Y, diameter, diameter, 180, 90);
            }

            outline.CloseFigure();

            LinearGradientMode tiltdirection = LinearGradientMode.Vertical;

            if (Horizontal)
            {
                tiltdirection = LinearGradientMode.Horizontal;
            }


            LinearGradientBrush myBrush = new LinearGradientBrush(
                new RectangleF(X - 1, Y - 1, width + 2, height + 2),
                Color.FromArgb(50, Color.Black),
                Color.Transparent, tiltdirection);
            // The triangular blend with focus 0.5 goes from black at alpha 50 at each edge to
            // Transparent at the centre, so the plain colour shows through along the middle of the
            // shape.
            myBrush.SetBlendTriangularShape(0.5f, 1.0f);

            g.FillPath(new SolidBrush(b), outline);
            g.FillPath(myBrush, outline);

            outline.Dispose();
            myBrush.Dispose();
        }

        public static void TubeRoundRect(Graphics g, Color b, RectangleF rect, float percent, bool Horizontal)
        {
            float X = rect.X;
            float Y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;

            TubeRoundRect(g, b, X, Y, width, height, percent, Horizontal);
        }
    } // class Utilities
}

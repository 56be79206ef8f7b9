/*
 * Produces the RGB complement of a colour with a chosen alpha; the renderers use it to get
 * contrasting text and shading colours from a background.
 */
using System;
using System.Drawing;

namespace com.Lorvabex.DataLogViewer.Util
{
    static class ColorModifier
    {
        /// <summary>
        /// Each channel becomes 255 minus itself: white at alpha 255 gives opaque black, and (30,
        /// 30, 30) at alpha 40 gives a faint (225, 225, 225). Color's channels are already bytes,
        /// so only alpha is checked.
        /// </summary>
        public static Color Invert(int alfa, Color color)
        {
            if (alfa > 255 || alfa < 0)
            {
                throw new ApplicationException("Value must be greater then 0 and less then 255");
            }
            return Color.FromArgb(alfa, 255 - color.R, 255 - color.G, 255 - color.B);
        }


        /// <summary>
        /// Same inversion from separate components; any value outside 0 to 255, alpha included,
        /// throws ApplicationException.
        /// </summary>
        public static Color Invert(int alfa, int red, int green, int blue)
        {
            if (alfa > 255 || alfa < 0)
            {
                throw new ApplicationException("Value must be greater then 0 and less then 255");
            }
            if (red > 255 || red < 0)
            {
                throw new ApplicationException("Value must be greater then 0 and less then 255");
            }

            if (green > 255 || green < 0)
            {
                throw new ApplicationException("Value must be greater then 0 and less then 255");
            }

            if (blue > 255 || blue < 0)
            {
                throw new ApplicationException("Value must be greater then 0 and less then 255");
            }
            return Color.FromArgb(alfa, 255 - red, 255 - green, 255 - blue);
        }
    }
}

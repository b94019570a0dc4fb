// Replacement of the maker's ScottsUtils.ColorHSL: a color as hue, saturation and lightness.
using System;

namespace ScottsUtils
{
    public class ColorHSL
    {
        private double m_hue;
        private double m_saturation;
        private double m_lightness;

        /// <param name="hue">0 to 360</param>
        /// <param name="saturation">0 to 1</param>
        /// <param name="lightness">0 to 1</param>
        public ColorHSL(double hue, double saturation, double lightness)
        {
            m_hue = hue;
            m_saturation = saturation;
            m_lightness = lightness;
        }

        public static explicit operator ColorD(ColorHSL hsl)
        {
            double chroma = (1 - Math.Abs(2 * hsl.m_lightness - 1)) * hsl.m_saturation;
            double sector = (hsl.m_hue % 360 + 360) % 360 / 60;
            double x = chroma * (1 - Math.Abs(sector % 2 - 1));
            double m = hsl.m_lightness - chroma / 2;

            switch ((int) sector)
            {
                case 0: return new ColorD(chroma + m, x + m, m);
                case 1: return new ColorD(x + m, chroma + m, m);
                case 2: return new ColorD(m, chroma + m, x + m);
                case 3: return new ColorD(m, x + m, chroma + m);
                case 4: return new ColorD(x + m, m, chroma + m);
                default: return new ColorD(chroma + m, m, x + m);
            }
        }
    }
}

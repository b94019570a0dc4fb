// Replacement of the maker's ScottsUtils.ColorD: a color with red, green and blue as doubles from 0 to 1.
using System;
using System.Drawing;

namespace ScottsUtils
{
    public class ColorD
    {
        public double R;
        public double G;
        public double B;

        public ColorD(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public static explicit operator Color(ColorD color)
        {
            return Color.FromArgb((int) Math.Round(color.R * 255), (int) Math.Round(color.G * 255), (int) Math.Round(color.B * 255));
        }
    }
}

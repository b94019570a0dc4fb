using System.Drawing;

namespace Kinetic_Energy
{
    /// <summary>
    /// A ball on the grid: its cell, the fraction of a cell it moves each tick, and its color.
    /// </summary>
    public class HitMe
    {
        public PointF Location;
        public PointF Inertia;
        public Color Color;

        /// <summary>
        /// MemberwiseClone copies the three struct fields, so moving the copy leaves this ball
        /// unchanged.
        /// </summary>
        public HitMe Dupe()
        {
            return (HitMe) MemberwiseClone();
        }
    }
}

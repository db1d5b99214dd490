/*
 * Holds an axis-aligned box as four plain doubles with value equality, where two boxes are equal
 * only when all four sides match exactly.
 */
namespace JALRINIX.OSM.Generic
{
    public class Bound
    {
        public double Left { get; set; }
        public double Bottom { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }

        public Bound() { }

        public Bound(double Left, double Bottom, double Right, double Top)
        {
            this.Left = Left; this.Bottom = Bottom;
            this.Right = Right; this.Top = Top;
        }
        public override int GetHashCode()
        {
            // XOR ignores position, so boxes holding the same four numbers in a different order
            // share a hash code; Equals still tells them apart.
            return Left.GetHashCode() ^ Bottom.GetHashCode() ^ Right.GetHashCode() ^ Top.GetHashCode();
        }
        public override bool Equals(object? obj)
        {
            return obj is Bound bound && (this.Left == bound.Left && this.Bottom == bound.Bottom
                && this.Right == bound.Right && this.Top == bound.Top);
        }
    }
}

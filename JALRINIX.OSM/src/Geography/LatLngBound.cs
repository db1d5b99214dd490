namespace JALRINIX.OSM.Geography
{
    /// <summary>Represents a geographic bounding box by lat/lon boundaries.</summary>
    public class LatLngBound
    {
        /// <summary>Minimum longitude (west).</summary>
        public double Left { get; set; }
        /// <summary>Minimum latitude (south).</summary>
        public double Bottom { get; set; }
        /// <summary>Maximum longitude (east).</summary>
        public double Right { get; set; }
        /// <summary>Maximum latitude (north).</summary>
        public double Top { get; set; }

        /// <summary>Southwest corner of the bound.</summary>
        public LatLng SouthWest => new LatLng(Bottom, Left, 0);
        /// <summary>Northeast corner of the bound.</summary>
        public LatLng NorthEast => new LatLng(Top, Right, 0);

        /// <summary>Approximate width in meters.</summary>

        public double Width
        {
            // Measured along the southern edge. At high latitudes this is shorter than the
            // northern edge when both lie in the same hemisphere.
            get
            {
                LatLng p1 = new LatLng(Bottom, Left, 0);
                LatLng p2 = new LatLng(Bottom, Right, 0);
                return p1.Distance(p2);
            }
        }

        /// <summary>Approximate height in meters.</summary>
        public double Height
        {
            get
            {
                LatLng p1 = new LatLng(Bottom, Left, 0);
                LatLng p2 = new LatLng(Top, Left, 0);
                return p1.Distance(p2);
            }
        }

        /// <summary>Approximate area in square meters.</summary>
        public double Area => Width * Height;

        /// <summary>Center of the bound.</summary>
        public LatLng Center => new LatLng((Top + Bottom) * 0.5, (Left + Right) * 0.5, 0);

        /// <summary>
        /// A fresh all-zero box on every access; a union with it gives the other bound as is.
        /// </summary>
        public static LatLngBound Empty => new LatLngBound();

        public LatLngBound() { }

        /// <summary>
        /// The parameter order is Left, Bottom, Right, Top, meaning longitude first, unlike LatLng,
        /// which takes latitude first.
        /// </summary>
        public LatLngBound(double Left, double Bottom, double Right, double Top)
        {
            this.Left = Left; this.Bottom = Bottom;
            this.Right = Right; this.Top = Top;
        }

        /// <summary>Construct with southwest and northeast lat/lon points.</summary>

        public LatLngBound(LatLng SouthWestLatLng, LatLng NorthEastLatLng)
        {
            this.Left = SouthWestLatLng.Lng;
            this.Bottom = SouthWestLatLng.Lat;
            this.Top = NorthEastLatLng.Lat;
            this.Right = NorthEastLatLng.Lng;
        }

        public static bool operator ==(LatLngBound obj1, LatLngBound obj2)
        {
            if (obj1 is null) return obj2 is null;
            return obj1.Equals(obj2);
        }
        public static bool operator !=(LatLngBound obj1, LatLngBound obj2)
        {
            if (obj1 is null) return obj2 is not null;
            return !obj1.Equals(obj2);
        }
        /// <summary>
        /// Delegates to the extension Union, so + and Union give identical results.
        /// </summary>
        public static LatLngBound operator +(LatLngBound obj1, LatLngBound obj2)
        {
           return Extensions.OsmExtensions.Union(obj1, obj2);
        }

        /// <summary>
        /// XOR of the four values: swapped edges, such as Left and Right exchanged, hash the same
        /// but compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return Left.GetHashCode() ^ Bottom.GetHashCode() ^ Right.GetHashCode() ^ Top.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            if (obj is LatLngBound bound)
            {
                if (this.Left == bound.Left && this.Bottom == bound.Bottom
                    && this.Right == bound.Right && this.Top == bound.Top)
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            // The order is Left, Top, Right, Bottom, which differs from the constructor order.
            return $"{Left}_{Top}_{Right}_{Bottom}";
        }
    }
}

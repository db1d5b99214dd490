/*
 * Stores a geographic position with range-checked latitude and longitude and an unchecked
 * elevation. It adds spherical helpers on a 6,371 km radius: degree-per-metre scale factors and a
 * great-circle distance. Equality compares all three values exactly.
 */
namespace JALRINIX.OSM.Geography
{
    /// <summary>Represents a geographical coordinate with latitude, longitude, and elevation.</summary>
    public class LatLng
    {
        private double lat = 0;
        private double lng = 0;
        private const double EARTH_RADIUS = 6371000;

        /// <summary>Latitude coordinate in degrees (-90 to 90).</summary>
        public double Lat
        {
            get { return lat; }
            set
            {
                // The check runs in the setter, so both constructors and any later assignment
                // throw ArgumentException for a value such as 91.
                if (value < -90 || value > 90)
                    throw new ArgumentException("Latitude must be between -90 and 90");
                lat = value;
            }
        }

        /// <summary>Longitude coordinate in degrees (-180 to 180).</summary>
        public double Lng
        {

            get { return lng; }
            set
            {
                if (value < -180 || value > 180)
                    throw new ArgumentException("Longitude must be between -180 and 180");
                lng = value;
            }
        }

        /// <summary>Elevation above sea level in meters.</summary>
        public double Elevation { get; set; } = 0;

        public static LatLng Origin => new LatLng(0, 0, 0);

        public LatLng() { }

        public LatLng(double latitude, double longitude, double elevation = 0)
        {
            Lat = latitude;
            Lng = longitude;
            Elevation = elevation;
        }

        /// <summary>Degrees per meter along the parallel at a given latitude.</summary>
        public static double OneMeterLatitude(double Latitude)
        {
            double equatorialCircumference = 2.0 * Math.PI * EARTH_RADIUS;
            // The parallel's circumference shrinks with the cosine of the latitude: at 60 degrees
            // it is half the equator's, so the result doubles, and it grows without bound toward
            // the poles.
            double circumferenceOfLatitude = equatorialCircumference * Math.Cos(Latitude * Math.PI / 180.0);
            return 360 / circumferenceOfLatitude;
        }

        /// <summary>Degrees per meter along a great circle of the earth.</summary>

        public static double OneMeterLongitude()
        {
            double equatorialCircumference = 2.0 * Math.PI * EARTH_RADIUS;
            return 360.0 / equatorialCircumference;
        }

        /// <summary>Distance to another location.</summary>
        public double Distance(LatLng other)
        {
            double d = Math.PI / 180;
            double latRad1 = Lat * d;
            double latRad2 = other.Lat * d;
            double deltaLat = Math.Sin((other.Lat - Lat) * d / 2);
            double deltaLon = Math.Sin((other.Lng - Lng) * d / 2);
            double a = Math.Pow(deltaLat, 2) + Math.Cos(latRad1) * Math.Cos(latRad2) * Math.Pow(deltaLon, 2);
            // Haversine formula: a is the squared half-chord and c the central angle in radians.
            // Example: two equator points one degree of longitude apart give c of about 0.017453
            // and a distance of about 111,195 m.
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return EARTH_RADIUS * c;
        }

        public override bool Equals(object? obj)
        {
            // Elevation counts here but is ignored by Distance, so two points at distance zero can
            // still be unequal.
            return obj is LatLng ll && ll.Lat == Lat && ll.Lng == Lng && ll.Elevation == Elevation;
        }

        public override int GetHashCode()
        {
            return Lat.GetHashCode() ^ Lng.GetHashCode() ^ Elevation.GetHashCode();
        }
    }
}

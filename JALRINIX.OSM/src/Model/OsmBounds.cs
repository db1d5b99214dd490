/*
 * A plain latitude/longitude box matching the OSM bounds element. Unlike LatLngBound, its
 * constructor takes minimum latitude before minimum longitude, and nothing checks that each
 * minimum is below its maximum.
 */
namespace JALRINIX.OSM.Model
{
    /// <summary>Represents a geographical bounding box in OSM format.</summary>
    public class OsmBounds
    {
        public double MinLat { get; set; }
        public double MinLon { get; set; }
        public double MaxLat { get; set; }
        public double MaxLon { get; set; }

        public OsmBounds() { }

        public OsmBounds(double minLat, double minLon, double maxLat, double maxLon)
        {
            MinLat = minLat;
            MinLon = minLon;
            MaxLat = maxLat;
            MaxLon = maxLon;
        }
    }
}

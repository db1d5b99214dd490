/*
 * Extension methods convert between OSM model types and the geography types, and split or merge
 * rectangular bounds. GetGeometryWays resolves each way's node ids against the document's nodes
 * and turns them into point lists. The bound helpers work on the Left, Bottom, Right and Top edges
 * of LatLngBound. Because the LatLngBound and OsmBounds constructors take their edges in different
 * orders, the conversions reorder the arguments.
 */
using System.Collections.Generic;
using System.Linq;
using JALRINIX.OSM.Geography;
using JALRINIX.OSM.Model;
using JALRINIX.OSM.Generic;

namespace JALRINIX.OSM.Extensions
{
    public static class OsmExtensions
    {
        public static LatLng GetLatLng(this OsmNode node)
        {
            // Altitude is fixed at zero because nodes carry no height.
            return new LatLng(node.Latitude, node.Longitude, 0d);
        }
        public static LatLngBound ToLatLngBound(this OsmBounds bound)
        {
            // A missing bounds element maps to LatLngBound.Empty, so the result can still be
            // passed to Union.
            if (bound == null)
                return LatLngBound.Empty;
            return new LatLngBound(bound.MinLon, bound.MinLat, bound.MaxLon, bound.MaxLat);
        }
        public static OsmBounds ToOsmBounds(this LatLngBound bound)
            => new OsmBounds(bound.Bottom, bound.Left, bound.Top, bound.Right);
        public static List<GeometryWay> GetGeometryWays(this OsmDocument doc)
        {
            List<GeometryWay> ways = new List<GeometryWay>();
            // Returning early skips building the node lookup when there are no ways.
            if (doc.Ways.Count == 0)
                return ways;

            // ToDictionary throws if two nodes share an id.
            var dictNodes = doc.Nodes.ToDictionary(n => n.Id);

            foreach (var way in doc.Ways)
            {
                List<LatLng> geometryPoints = new List<LatLng>();

                foreach (var nodeId in way.NodeIds)
                {
                    // Node ids with no matching node are skipped, so a way can end up with fewer
                    // points than ids, or none.
                    if (dictNodes.TryGetValue(nodeId, out OsmNode? node))
                    {
                        geometryPoints.Add(node.GetLatLng());
                    }
                }


                GeometryWay geometryWay = new GeometryWay(geometryPoints, way.Tags, new Dictionary<string, string>());
                // The way id is copied into a fresh attribute map, so each geometry keeps its
                // source id.
                geometryWay.Attributes["id"] = way.Id.ToString();
                ways.Add(geometryWay);
            }

            return ways;
        }

        /// <summary>
        /// Splits the bound into row bands along latitude and col bands along longitude. Cells are
        /// listed row by row from the bottom-left. For example, lon 0..10, lat 0..4, row 2 and col
        /// 5 give ten cells of 2 by 2.
        /// </summary>
        public static List<LatLngBound> DivideByNumber(this LatLngBound bound, int row, int col)
        {
            double latLength = bound.Top - bound.Bottom;
            double lonLength = bound.Right - bound.Left;
            double intervalLat = latLength / row;
            double intervalLon = lonLength / col;
            double startlon = bound.Left;
            double startlat = bound.Bottom;
            List<LatLngBound> ret = new List<LatLngBound>();
            for (int i = 0; i < row; i++)
            {
                double lat = startlat + i * intervalLat;
                for (int j = 0; j < col; j++)
                {
                    double lon = startlon + j * intervalLon;
                    double right = lon + intervalLon;
                    double top = lat + intervalLat;
                    ret.Add(new LatLngBound(lon, lat, right, top));
                }
            }

            return ret;
        }

        /// <summary>
        /// Steps from the bottom-left in fixed degree sizes and clips the last cell to the edge.
        /// For example, lon 0..5 with a step of 2 gives the spans 0-2, 2-4 and 4-5.
        /// </summary>
        public static List<LatLngBound> DivideByInterval(this LatLngBound bound, double longitude, double latitude)
        {
            List<LatLngBound> ret = new List<LatLngBound>();
            for (double lat = bound.Bottom; lat < bound.Top; lat += latitude)
            {
                double bottom = lat;
                double top = bottom + latitude > bound.Top ? bound.Top : lat + latitude;
                for (double lon = bound.Left; lon < bound.Right; lon += longitude)
                {
                    double left = lon;
                    double right = left + longitude > bound.Right ? bound.Right : lon + longitude;
                    ret.Add(new LatLngBound(left, bottom, right, top));
                }
            }
            return ret;
        }
        public static LatLngBound Union(this LatLngBound Bound, LatLngBound BoundToUnion)
        {
            // An empty bound on either side returns the other as is, so Empty's own coordinates
            // never enter the min and max.
            if (Bound == LatLngBound.Empty)
                return BoundToUnion;
            if (BoundToUnion == LatLngBound.Empty)
                return Bound;
            // For example, lat 1..3 joined with lat 2..5 gives lat 1..5.
            double minLat = BoundToUnion.Bottom > Bound.Bottom ? Bound.Bottom : BoundToUnion.Bottom;
            double maxLat = BoundToUnion.Top > Bound.Top ? BoundToUnion.Top : Bound.Top;
            double minLong = BoundToUnion.Left > Bound.Left ? Bound.Left : BoundToUnion.Left;
            double maxLong = BoundToUnion.Right > Bound.Right ? BoundToUnion.Right : Bound.Right;
            return new LatLngBound(minLong, minLat, maxLong, maxLat);
        }
        public static List<LatLng> GetLatLngList(this LatLngBound bound, bool Closed)
        {
            List<LatLng> llist = new List<LatLng>();
            // The corners go bottom-left, bottom-right, top-right, top-left, giving four points.
            llist.Add(new LatLng(bound.Bottom, bound.Left, 0d));
            llist.Add(new LatLng(bound.Bottom, bound.Right, 0d));
            llist.Add(new LatLng(bound.Top, bound.Right, 0d));
            llist.Add(new LatLng(bound.Top, bound.Left, 0d));
            if (Closed)
                llist.Add(new LatLng(bound.Bottom, bound.Left, 0d));
            return llist;
        }
    }
}

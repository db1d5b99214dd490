/*
 * Models a polyline that keeps its geographic coordinates alongside their Mercator projections,
 * plus two string dictionaries. Assigning Coords is the one path that fills Points: it runs each
 * coordinate through MercatorProject.Project, so the two lists match only when the whole list is
 * replaced. Identity comes from the "id" entry in Attributes, which drives both Equals and
 * GetHashCode.
 */
using JALRINIX.OSM.Geography;
using JALRINIX.OSM.Geography.Projection;
namespace JALRINIX.OSM.Generic
{
    public class GeometryWay
    {
        public string Id
        {
            get
            {
                return Attributes.ContainsKey("id") ? Attributes["id"] : "-1";
            }
        }

        private List<LatLng> coords = new List<LatLng>();
        public List<LatLng> Coords
        {
            get => coords;
            set
            {
                coords = value;
                // Adding to the Coords list in place never reaches this line, so Points falls
                // behind. Points is also null until Coords is first assigned, because the default
                // constructor never runs this setter.
                Points = value.Select(MercatorProject.Project).ToList();
            }
        }
        public List<HDPoint3d> Points { get; private set; }

        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// 属性
        /// </summary>
        public Dictionary<string, string> Tags { get; set; } = new();
        public GeometryWay() { }

        /// <summary>
        /// 构造折线
        /// </summary>
        /// <param name="Coords">坐标序列</param>
        /// <param name="Tags">属性</param>
        public GeometryWay(List<LatLng> Coords, Dictionary<string, string> Tags, Dictionary<string, string> Attributes)
        {
            this.Tags = Tags;
            this.Coords = Coords;
            this.Attributes = Attributes;
        }
        public bool ContainKey(string KeyName)
        {
            return Tags.ContainsKey(KeyName);
        }

        public override bool Equals(object obj)
        {
            // Every way without an "id" attribute reports "-1", so all such ways compare equal to
            // one another.
            return obj is GeometryWay way && way.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    /// <summary>HD点</summary>
    public class HDPoint3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public HDPoint3d() { }
        public HDPoint3d(double X, double Y, double Z = 0)
        {
            this.X = X; this.Y = Y; this.Z = Z;
        }

        public override bool Equals(object? obj)
        {
            return obj is HDPoint3d pt && (pt.X == this.X && pt.Y == this.Y && pt.Z == this.Z);
        }
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }
    }
}

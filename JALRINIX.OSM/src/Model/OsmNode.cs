/*
 * An OSM node with raw coordinates. Equality and hashing use only Id, so two nodes with the same
 * Id but different positions or tags count as one.
 */
namespace JALRINIX.OSM.Model
{
    /// <summary>Represents an OpenStreetMap node element.</summary>
    public class OsmNode : OsmElement
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public override bool Equals(object? obj)
        {
            return obj is OsmNode n && n.Id == Id;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}

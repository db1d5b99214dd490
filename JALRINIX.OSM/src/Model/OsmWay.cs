namespace JALRINIX.OSM.Model
{
    /// <summary>Represents an OpenStreetMap way element (polyline or polygon).</summary>
    public class OsmWay : OsmElement
    {
        /// <summary>List of node IDs that make up the way.</summary>
        public List<long> NodeIds { get; set; } = new();

        // Overrides Object.Equals to an OsmWay.
        public override bool Equals(object? obj)
        {
            // Compares Id only; a later copy of the same way with a different NodeIds list is
            // dropped by Distinct.
            return obj is OsmWay n && n.Id == Id;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}

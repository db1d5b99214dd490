/*
 * Holds the fields every OSM element shares. The nullable ones stand for optional XML attributes,
 * which the writer leaves out while null, and Visible defaults to true, as when the attribute is
 * absent.
 */
namespace JALRINIX.OSM.Model
{
    /// <summary>Base class representing a generic OpenStreetMap element (node, way, relation).</summary>
    public abstract class OsmElement
    {
        public long Id { get; set; }
        public int? Version { get; set; }
        public long? Uid { get; set; }
        public string? User { get; set; }
        public long? Changeset { get; set; }
        public DateTime? Timestamp { get; set; }
        public bool Visible { get; set; } = true;
        public Dictionary<string, string> Tags { get; set; } = new();
    }
}

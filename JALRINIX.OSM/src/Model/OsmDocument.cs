/*
 * Holds one parsed OSM file: root attributes, optional bounds, and the node, way and relation
 * lists. Everything starts initialised, so a new document is empty rather than null, except for
 * Bounds and Generator.
 */
namespace JALRINIX.OSM.Model
{
    /// <summary>Represents an OpenStreetMap XML document (with version/generator attributes).</summary>
    public partial class OsmDocument
    {
        public double Version { get; set; } = 0.6;
        public string? Generator { get; set; }
        public OsmBounds? Bounds { get; set; }
        public Dictionary<string, string> Attributes { get; set; } = new();
        public List<OsmNode> Nodes { get; set; } = new();
        public List<OsmWay> Ways { get; set; } = new();
        public List<OsmRelation> Relations { get; set; } = new();
    }
}

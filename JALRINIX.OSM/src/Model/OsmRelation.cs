/*
 * An OSM relation with its ordered member list, compared by Id alone like nodes and ways. Each
 * member gives the referenced element's kind and Id, plus an optional role string.
 */
namespace JALRINIX.OSM.Model
{
    /// <summary>Represents an OpenStreetMap relation element.</summary>
    public class OsmRelation : OsmElement
    {
        public List<OsmRelationMember> Members { get; set; } = new();

        public override bool Equals(object? obj)
        {
            return obj is OsmRelation n && Id == n.Id;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    /// <summary>Represents a member of an OSM relation.</summary>
    public class OsmRelationMember
    {
        public OsmMemberType Type { get; set; }
        public long Ref { get; set; }
        public string? Role { get; set; }
    }
}

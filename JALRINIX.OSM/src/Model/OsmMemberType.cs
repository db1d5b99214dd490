/*
 * Kinds of member a relation entry can reference.
 */
namespace JALRINIX.OSM.Model
{
    /// <summary>
    /// 成员类型
    /// </summary>
    public enum OsmMemberType
    {
        Node,
        Way,
        Relation,
    }
}

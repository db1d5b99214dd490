/*
 * Writes an OsmDocument as indented UTF-8 OSM XML in the layout OsmXmlReader parses back. Save
 * writes the osm root, then bounds if present, then every node, way and relation in list order.
 * Each element writer emits the shared attributes through WriteCommonAttributes before its own
 * attributes and children, because XmlWriter accepts attributes only before content. Optional
 * attributes are left out when unset.
 */
using JALRINIX.OSM.Model;
using System.Globalization;
using System.Xml;
namespace JALRINIX.OSM.IO
{
    /// <summary>Writes an OsmDocument to an OSM XML file.</summary>
    public class OsmXmlWriter
    {
        public static void Save(string path, OsmDocument doc)
        {
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = System.Text.Encoding.UTF8,
                OmitXmlDeclaration = false
            };
            // XmlWriter.Create with a path creates the file or overwrites an existing one, and
            // disposing the writer flushes and closes it.
            using (var writer = XmlWriter.Create(path, settings))
            {
                // Write OSM header
                writer.WriteStartDocument();
                writer.WriteStartElement("osm");
                // Invariant formatting writes 0.6 as "0.6" whatever the current culture.
                writer.WriteAttributeString("version", doc.Version.ToString(CultureInfo.InvariantCulture));
                if (!string.IsNullOrEmpty(doc.Generator))
                {
                    writer.WriteAttributeString("generator", doc.Generator);
                }
                // Bounds
                if (doc.Bounds != null)
                {
                    // A document without Bounds gets no bounds element, and reading the file back
                    // leaves Bounds null.
                    WriteBounds(writer, doc.Bounds);
                }
                // Nodes
                foreach (var node in doc.Nodes)
                {
                    // Nodes come before ways and ways before relations, the usual OSM file order.
                    WriteNode(writer, node);
                }
                // Ways
                foreach (var way in doc.Ways)
                {
                    WriteWay(writer, way);
                }
                // Relations
                foreach (var rel in doc.Relations)
                {
                    WriteRelation(writer, rel);
                }
                writer.WriteEndElement(); // </osm>
                writer.WriteEndDocument();
            }
        }
        private static void WriteBounds(XmlWriter writer, OsmBounds bounds)
        {
            writer.WriteStartElement("bounds");
            writer.WriteAttributeString("minlat", bounds.MinLat.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("minlon", bounds.MinLon.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("maxlat", bounds.MaxLat.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("maxlon", bounds.MaxLon.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
        private static void WriteNode(XmlWriter writer, OsmNode node)
        {
            writer.WriteStartElement("node");
            WriteCommonAttributes(writer, node);
            writer.WriteAttributeString("lat", node.Latitude.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("lon", node.Longitude.ToString(CultureInfo.InvariantCulture));
            WriteTags(writer, node.Tags);
            writer.WriteEndElement();
        }
        private static void WriteWay(XmlWriter writer, OsmWay way)
        {
            writer.WriteStartElement("way");
            WriteCommonAttributes(writer, way);
            // nd children come before tag children and keep the order of NodeIds.
            foreach (var refId in way.NodeIds)
            {
                writer.WriteStartElement("nd");
                writer.WriteAttributeString("ref", refId.ToString());
                writer.WriteEndElement();
            }
            WriteTags(writer, way.Tags);
            writer.WriteEndElement();
        }
        private static void WriteRelation(XmlWriter writer, OsmRelation relation)
        {
            writer.WriteStartElement("relation");
            WriteCommonAttributes(writer, relation);
            foreach (var member in relation.Members)
            {
                writer.WriteStartElement("member");
                // Lowercasing the enum name gives "node", "way" or "relation" for the three known
                // kinds, which ParseMemberType maps back.
                writer.WriteAttributeString("type", member.Type.ToString().ToLower());
                writer.WriteAttributeString("ref", member.Ref.ToString());
                // A null Role is written as an empty role attribute, so reading the file back
                // yields "" instead of null.
                writer.WriteAttributeString("role", member.Role ?? "");
                writer.WriteEndElement();
            }
            WriteTags(writer, relation.Tags);
            writer.WriteEndElement();
        }
        private static void WriteCommonAttributes(XmlWriter writer, OsmElement element)
        {
            // id is always written, while the nullable fields are written only when they hold a
            // value.
            writer.WriteAttributeString("id", element.Id.ToString());
            if (element.Version != null)
                writer.WriteAttributeString("version", element.Version.Value.ToString());
            if (element.Uid != null)
                writer.WriteAttributeString("uid", element.Uid.Value.ToString());
            if (!string.IsNullOrEmpty(element.User))
                writer.WriteAttributeString("user", element.User);
            if (element.Changeset != null)
                writer.WriteAttributeString("changeset", element.Changeset.Value.ToString());
            if (element.Timestamp != null)
                writer.WriteAttributeString("timestamp", element.Timestamp.Value.ToString("yyyy-MM-ddTHH:mm:ssZ"));
            // visible appears only when false, and the reader's default of true for a missing
            // attribute restores every other case.
            if (!element.Visible)
                writer.WriteAttributeString("visible", "false");
        }
        private static void WriteTags(XmlWriter writer, Dictionary<string, string> tags)
        {
            // Tags are written in the dictionary's enumeration order.
            foreach (var kvp in tags)
            {
                writer.WriteStartElement("tag");
                writer.WriteAttributeString("k", kvp.Key);
                writer.WriteAttributeString("v", kvp.Value);
                writer.WriteEndElement();
            }
        }
    }
}

/*
 * Builds an OsmDocument from OSM XML in one forward pass with XmlReader. Load walks the stream and
 * sends each osm, bounds, node, way and relation start tag to a parser. Those element parsers
 * consume their own children up to the matching end tag, so the outer loop never sees nd, tag or
 * member elements. Other element names are skipped. Decimal numbers are parsed with the invariant
 * culture, so a comma-decimal locale does not change the result.
 */
using JALRINIX.OSM.Model;
using System.Globalization;
using System.Xml;

namespace JALRINIX.OSM.IO
{
    /// <summary>Provides methods to load and parse OSM XML files.</summary>
    public class OsmXmlReader
    {
        public static OsmDocument Load(string path)
        {
            // The file stream is disposed once parsing returns or throws.
            using var fs = File.OpenRead(path);
            return Load(fs);
        }
        public static OsmDocument Load(Stream stream)
        {
            OsmDocument doc = new OsmDocument();
            var settings = new XmlReaderSettings { IgnoreWhitespace = true };
            // With default settings CloseInput is false, so disposing the reader leaves the
            // caller's stream open.
            using var reader = XmlReader.Create(stream, settings);
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "osm":
                            ParseOsmAttributes(reader, doc);
                            break;
                        case "bounds":
                            // A later bounds element overwrites an earlier one.
                            doc.Bounds = ParseBounds(reader);
                            break;
                        case "node":
                            doc.Nodes.Add(ParseNode(reader));
                            break;
                        case "way":
                            doc.Ways.Add(ParseWay(reader));
                            break;
                        case "relation":
                            doc.Relations.Add(ParseRelation(reader));
                            break;
                    }
                }
            }
            return doc;
        }
        private static void ParseOsmAttributes(XmlReader reader, OsmDocument doc)
        {
            // A missing version falls back to 0.6, the same as OsmDocument's default.
            doc.Version = double.Parse(reader.GetAttribute("version") ?? "0.6", CultureInfo.InvariantCulture);
            doc.Generator = reader.GetAttribute("generator");
        }
        private static OsmBounds ParseBounds(XmlReader reader)
        {
            // Each attribute is required: a missing one passes null to double.Parse, which throws.
            // The order here matches the OsmBounds constructor, latitude before longitude.
            return new OsmBounds(
                double.Parse(reader.GetAttribute("minlat"), CultureInfo.InvariantCulture),
                double.Parse(reader.GetAttribute("minlon"), CultureInfo.InvariantCulture),
                double.Parse(reader.GetAttribute("maxlat"), CultureInfo.InvariantCulture),
                double.Parse(reader.GetAttribute("maxlon"), CultureInfo.InvariantCulture));
        }
        private static OsmNode ParseNode(XmlReader reader)
        {
            OsmNode node = new OsmNode();
            // Attributes must be read while the reader still sits on the start tag, before the
            // child loop moves it forward.
            ReadCommonAttributes(reader, node);
            // Coordinates are stored as parsed, without the range checks that LatLng applies.
            node.Latitude = double.Parse(reader.GetAttribute("lat"), CultureInfo.InvariantCulture);
            node.Longitude = double.Parse(reader.GetAttribute("lon"), CultureInfo.InvariantCulture);
            // A self-closing element has no end tag, so looping here would run on into the
            // following sibling elements.
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "node")
                        break;
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "tag")
                        ParseTag(reader, node);
                }
            }
            return node;
        }
        private static OsmWay ParseWay(XmlReader reader)
        {
            OsmWay way = new OsmWay();
            ReadCommonAttributes(reader, way);
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "way")
                        break;
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "nd")
                        {
                            // References keep document order, which is the order of points along
                            // the way.
                            way.NodeIds.Add(long.Parse(reader.GetAttribute("ref")));
                        }
                        else if (reader.Name == "tag")
                        {
                            ParseTag(reader, way);
                        }
                    }
                }
            }
            return way;
        }
        private static OsmRelation ParseRelation(XmlReader reader)
        {
            OsmRelation relation = new OsmRelation();
            ReadCommonAttributes(reader, relation);
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "relation")
                        break;
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "member")
                        {
                            // A missing ref throws, a missing role stays null, and the type goes
                            // through ParseMemberType.
                            OsmRelationMember member = new OsmRelationMember
                            {
                                Ref = long.Parse(reader.GetAttribute("ref")),
                                Role = reader.GetAttribute("role"),
                                Type = ParseMemberType(reader.GetAttribute("type"))
                            };
                            relation.Members.Add(member);
                        }
                        else if (reader.Name == "tag")
                        {
                            ParseTag(reader, relation);
                        }
                    }
                }
            }
            return relation;
        }
        private static OsmMemberType ParseMemberType(string? type)
        {
            switch (type)
            {
                case "node": return OsmMemberType.Node;
                case "way": return OsmMemberType.Way;
                case "relation": return OsmMemberType.Relation;
                // An unknown or missing type string defaults to Node.
                default: return OsmMemberType.Node;
            }
        }
        private static void ParseTag(XmlReader reader, OsmElement element)
        {
            string? key = reader.GetAttribute("k");
            string? value = reader.GetAttribute("v");
            // Tags with a missing or empty key are dropped. A repeated key keeps the last value,
            // and a missing v stores null.
            if (!string.IsNullOrEmpty(key))
            {
                element.Tags[key] = value;
            }
        }
        private static void ReadCommonAttributes(XmlReader reader, OsmElement element)
        {
            // id is required. version, uid and changeset are optional, but a present value that is
            // not numeric throws.
            element.Id = long.Parse(reader.GetAttribute("id"));
            if (reader.GetAttribute("version") is { } v)
                element.Version = int.Parse(v);
            if (reader.GetAttribute("uid") is { } u)
                element.Uid = long.Parse(u);
            element.User = reader.GetAttribute("user");
            if (reader.GetAttribute("changeset") is { } c)
                element.Changeset = long.Parse(c);
            // A timestamp that cannot be parsed is left null instead of throwing.
            if (reader.GetAttribute("timestamp") is { } ts && DateTime.TryParse(ts, out var dt))
                element.Timestamp = dt;
            // bool.Parse accepts "true" or "false" in any letter case and throws on anything else.
            // Without the attribute, Visible keeps its default of true.
            if (reader.GetAttribute("visible") is { } vis)
                element.Visible = bool.Parse(vis);
        }
    }
}

/*
 * Tests the OSM library through its public calls: reading and writing .osm XML, merging files,
 * turning ways into projected geometry, the Mercator projection, and the LatLngBound and LatLng
 * helpers. FileA and FileB are shared inputs, and PlugInTests reuses them too. FileB repeats node
 * 2 with other values, so the merge tests can see which copy is kept. Each test instance gets its
 * own temporary folder, made with the field and deleted in Dispose, so nothing a test writes
 * outlives it. Parse reads from memory, while the save and merge tests go through real paths.
 */
using System.Text;
using System.Xml.Linq;
using JALRINIX.OSM.Extensions;
using JALRINIX.OSM.Geography;
using JALRINIX.OSM.Geography.Projection;
using JALRINIX.OSM.IO;
using JALRINIX.OSM.Model;

namespace OSMImporter.Tests;

public class LibraryTests : IDisposable
{
    /// <summary>
    /// Covers the cases the reader must handle: a self-closing node with every optional attribute,
    /// a tag with an empty key, a way that refers to the missing node 404, and a relation with a
    /// member type that is not known.
    /// </summary>
    internal const string FileA = """
        <osm version="0.6" generator="test">
          <bounds minlat="35.0" minlon="139.0" maxlat="35.1" maxlon="139.1"/>
          <node id="1" lat="35.01" lon="139.01" version="3" uid="7" user="ann" changeset="99" timestamp="2020-05-01T10:20:30Z" visible="false"/>
          <node id="2" lat="35.02" lon="139.02"><tag k="name" v="two"/><tag k="" v="dropped"/></node>
          <way id="10"><nd ref="2"/><nd ref="1"/><nd ref="404"/><tag k="highway" v="residential"/></way>
          <relation id="100"><member type="way" ref="10" role="outer"/><member type="area" ref="1"/><tag k="type" v="multipolygon"/></relation>
        </osm>
        """;
    /// <summary>
    /// Its bounds overlap FileA's, and it repeats node 2 with another position and name.
    /// </summary>
    internal const string FileB = """
        <osm version="0.6">
          <bounds minlat="35.05" minlon="139.05" maxlat="35.2" maxlon="139.2"/>
          <node id="2" lat="35.5" lon="139.5"><tag k="name" v="second"/></node>
          <node id="3" lat="35.15" lon="139.15"/>
          <way id="11"><nd ref="2"/><nd ref="3"/></way>
        </osm>
        """;

    /// <summary>
    /// xUnit makes a new instance for each test, so each test has its own folder and Dispose
    /// removes it afterwards.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(folder, true);

    private string Write(string name, string text)
    {
        var path = Path.Combine(folder, name);
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>
    /// Uses the stream overload of Load, so parsing tests need no file on disk.
    /// </summary>
    private static OsmDocument Parse(string text) => OsmXmlReader.Load(new MemoryStream(Encoding.UTF8.GetBytes(text)));

    [Fact]
    public void Load_ReadsBoundsNodesWaysRelationsAndAttributes()
    {
        var doc = Parse(FileA);

        Assert.Equal("test", doc.Generator);
        Assert.Equal((35.0, 139.0, 35.1, 139.1), (doc.Bounds!.MinLat, doc.Bounds.MinLon, doc.Bounds.MaxLat, doc.Bounds.MaxLon));
        // The self-closing node 1 does not swallow node 2.
        Assert.Equal(new long[] { 1, 2 }, doc.Nodes.Select(n => n.Id));
        var node = doc.Nodes[0];
        Assert.Equal((35.01, 139.01), (node.Latitude, node.Longitude));
        // visible="false" is read as false.
        Assert.Equal((3, 7L, "ann", 99L, false), (node.Version, node.Uid, node.User, node.Changeset, node.Visible));
        // Compared after ToUniversalTime, so the test holds whatever DateTimeKind the reader gives
        // the Z time.
        Assert.Equal(new DateTime(2020, 5, 1, 10, 20, 30, DateTimeKind.Utc), node.Timestamp!.Value.ToUniversalTime());
        // The tag with an empty key is dropped.
        Assert.Equal(new Dictionary<string, string> { ["name"] = "two" }, doc.Nodes[1].Tags);
        // A node with no visible attribute reads as visible.
        Assert.True(doc.Nodes[1].Visible);

        var way = Assert.Single(doc.Ways);
        // The reader keeps the ref 404 even though no node has that id.
        Assert.Equal(new long[] { 2, 1, 404 }, way.NodeIds);
        Assert.Equal("residential", way.Tags["highway"]);

        var relation = Assert.Single(doc.Relations);
        Assert.Equal("multipolygon", relation.Tags["type"]);
        Assert.Equal((OsmMemberType.Way, 10L, "outer"), (relation.Members[0].Type, relation.Members[0].Ref, relation.Members[0].Role));
        // An unknown member type reads as Node.
        Assert.Equal(OsmMemberType.Node, relation.Members[1].Type);
    }

    [Fact]
    public void Load_NodeWithoutLatitudeThrows()
    {
        // ThrowsAny also accepts subclasses of ArgumentException, so the exact type thrown for the
        // missing lat is left open.
        Assert.ThrowsAny<ArgumentException>(() => Parse("""<osm><node id="1" lon="1"/></osm>"""));
    }

    [Fact]
    public void Save_ThenLoadFromPath_GivesTheSameElements()
    {
        var doc = Parse(FileA);
        var path = Path.Combine(folder, "saved.osm");

        OsmXmlWriter.Save(path, doc);
        var loaded = OsmXmlReader.Load(path);

        Assert.Equal(doc.Nodes, loaded.Nodes);
        Assert.Equal(doc.Nodes.Select(n => (n.Latitude, n.Longitude, n.Version, n.Uid, n.User, n.Changeset, n.Visible)),
            loaded.Nodes.Select(n => (n.Latitude, n.Longitude, n.Version, n.Uid, n.User, n.Changeset, n.Visible)));
        Assert.Equal(doc.Nodes[1].Tags, loaded.Nodes[1].Tags);
        Assert.Equal(doc.Ways[0].NodeIds, loaded.Ways[0].NodeIds);
        Assert.Equal(doc.Ways[0].Tags, loaded.Ways[0].Tags);
        Assert.Equal(doc.Relations[0].Members.Select(m => (m.Type, m.Ref)), loaded.Relations[0].Members.Select(m => (m.Type, m.Ref)));
        // A null role reads back as "".
        Assert.Equal(new[] { "outer", "" }, loaded.Relations[0].Members.Select(m => m.Role));
        // visible is written only when false.
        var visible = XDocument.Load(path).Descendants("node").Select(n => (string?)n.Attribute("visible"));
        // Node 1 was read with visible="false" and node 2 had none, so only the first gets the
        // attribute back.
        Assert.Equal(new string?[] { "false", null }, visible);
    }

    [Fact]
    public async Task MergeFile_JoinsFilesDropsDuplicatesAndUnitesBounds()
    {
        // The list mixes in a path that does not exist, which merging must skip, and a file with
        // no bounds element.
        var paths = new List<string> { Write("a.osm", FileA), Path.Combine(folder, "missing.osm"), Write("b.osm", FileB), Write("nobounds.osm", "<osm version=\"0.6\"/>") };

        // The sync and async merges must give the same result.
        foreach (var merged in new[] { OsmDocument.MergeFile(paths), (await OsmDocument.MergeFileAsync(paths))! })
        {
            // Node 2 is in both files but is kept once, in the order ids are first seen.
            Assert.Equal(new long[] { 1, 2, 3 }, merged.Nodes.Select(n => n.Id));
            // The first file wins.
            Assert.Equal("two", merged.Nodes[1].Tags["name"]);
            Assert.Equal(new long[] { 10, 11 }, merged.Ways.Select(w => w.Id));
            Assert.Single(merged.Relations);
            // The file without a bounds element leaves the box as it is.
            Assert.Equal(new LatLngBound(139.0, 35.0, 139.2, 35.2), merged.Bounds.ToLatLngBound());
        }
    }

    [Fact]
    public async Task MergeFile_EmptyListGivesBlankDocument()
    {
        // With no input, Bounds stays null rather than becoming an empty box.
        foreach (var merged in new[] { OsmDocument.MergeFile(new List<string>()), (await OsmDocument.MergeFileAsync(new List<string>()))! })
        {
            Assert.Null(merged.Bounds);
            Assert.Empty(merged.Nodes);
        }
    }

    [Fact]
    public void GetGeometryWays_GivesTagsIdCoordinatesAndProjectedPoints()
    {
        // FileA has one way, 10, so exactly one geometry way is expected.
        var way = Assert.Single(Parse(FileA).GetGeometryWays());

        // The id comes back as a string.
        Assert.Equal("10", way.Id);
        Assert.Equal("residential", way.Tags["highway"]);
        // The ref 404 has no node and is skipped.
        Assert.Equal(new[] { new LatLng(35.02, 139.02), new LatLng(35.01, 139.01) }, way.Coords);
        // Each point is its coordinate passed through MercatorProject.Project, in the same order.
        Assert.Equal(way.Coords.Select(MercatorProject.Project), way.Points);
    }

    [Fact]
    public void Mercator_ProjectsKnownValuesAndRoundTrips()
    {
        var east = MercatorProject.Project(new LatLng(0, 180));
        // X at longitude 180 is pi times 6378137.
        Assert.Equal(20037508.3428, east.X, 3);
        Assert.Equal(0, east.Y, 6);
        // A sphere of that radius would give about 5621521 m at 45 degrees; the lower value shows
        // the projection follows an ellipsoid.
        Assert.Equal(5591295.9186, MercatorProject.Project(new LatLng(45, 0)).Y, 3);

        // Elevation 12 must come back unchanged, while lat and lng are rounded to 7 places to
        // absorb floating point error.
        var back = MercatorProject.Unproject(MercatorProject.Project(new LatLng(-35.6, 139.7, 12)));
        Assert.Equal((-35.6, 139.7, 12.0), (Math.Round(back.Lat, 7), Math.Round(back.Lng, 7), back.Elevation));
    }

    [Fact]
    public void Bounds_ConvertAndUnite()
    {
        var bound = new LatLngBound(139, 35, 140, 36);
        var osm = bound.ToOsmBounds();
        // The LatLngBound arguments are left, bottom, right, top, so 139 and 140 become MinLon and
        // MaxLon, and 35 and 36 become MinLat and MaxLat.
        Assert.Equal((35.0, 139.0, 36.0, 140.0), (osm.MinLat, osm.MinLon, osm.MaxLat, osm.MaxLon));
        Assert.Equal(bound, osm.ToLatLngBound());
        // A null OsmBounds converts to LatLngBound.Empty.
        Assert.Equal(LatLngBound.Empty, ((OsmBounds?)null).ToLatLngBound());

        var other = new LatLngBound(138, 35.5, 139.5, 37);
        // Left is min(139, 138) = 138, bottom is min(35, 35.5) = 35, right is max(140, 139.5) =
        // 140, and top is max(36, 37) = 37.
        Assert.Equal(new LatLngBound(138, 35, 140, 37), bound.Union(other));
        Assert.Equal(bound.Union(other), bound + other);
        // An empty bound takes the other as is, without the point 0,0.
        Assert.Equal(other, LatLngBound.Empty + other);
    }

    [Fact]
    public void Bounds_Divide()
    {
        var bound = new LatLngBound(10, 0, 14, 2);

        // Latitude 0 to 2 is cut into 4 rows of 0.5 and longitude 10 to 14 into 2 columns of 2.
        // Cells go row by row from the south, west to east within a row.
        Assert.Equal(new[]
        {
            new LatLngBound(10, 0, 12, 0.5), new LatLngBound(12, 0, 14, 0.5),
            new LatLngBound(10, 0.5, 12, 1), new LatLngBound(12, 0.5, 14, 1),
            new LatLngBound(10, 1, 12, 1.5), new LatLngBound(12, 1, 14, 1.5),
            new LatLngBound(10, 1.5, 12, 2), new LatLngBound(12, 1.5, 14, 2),
        }, bound.DivideByNumber(4, 2));
        // A count of zero gives no cells.
        Assert.Empty(bound.DivideByNumber(0, 2));

        // Longitude steps of 0.6 give columns 0 to 0.6 and 0.6 to 1.0. Latitude steps of 0.3 give
        // four rows, the last 0.9 to 1.0. That makes 2 times 4 cells.
        var cells = new LatLngBound(0, 0, 1, 1).DivideByInterval(0.6, 0.3);
        Assert.Equal(8, cells.Count);
        // The last row and column are clipped to the bound.
        Assert.Equal((0.6, 1.0), (cells[1].Left, cells[1].Right));
        // Bottom is rounded because 0.3 summed three times is not exactly 0.9 as a double.
        Assert.Equal((0.9, 1.0), (Math.Round(cells[7].Bottom, 9), cells[7].Top));
        // A step that divides the bound exactly adds no empty row or column at the edge.
        Assert.Equal(new[]
        {
            new LatLngBound(0, 0, 0.5, 0.5), new LatLngBound(0.5, 0, 1, 0.5),
            new LatLngBound(0, 0.5, 0.5, 1), new LatLngBound(0.5, 0.5, 1, 1),
        }, new LatLngBound(0, 0, 1, 1).DivideByInterval(0.5, 0.5));
    }

    [Fact]
    public void Bounds_CornersSizeAndCenter()
    {
        var bound = new LatLngBound(0, 60, 1, 61);

        var corners = bound.GetLatLngList(true);
        // LatLng takes latitude first. The ring runs southwest, southeast, northeast, northwest,
        // and repeats the first corner to close.
        Assert.Equal(new[] { new LatLng(60, 0), new LatLng(60, 1), new LatLng(61, 1), new LatLng(61, 0), new LatLng(60, 0) }, corners);
        // Without closing, the repeated corner is left out.
        Assert.Equal(4, bound.GetLatLngList(false).Count);
        // Width is measured along the southern edge.
        Assert.Equal(55596.934, bound.Width, 3);
        // 111194.927 m is one degree of latitude here, the arc of one degree on a sphere of about
        // 6371 km.
        Assert.Equal(111194.927, bound.Height, 3);
        Assert.Equal(bound.Width * bound.Height, bound.Area);
        // The center is the midpoint of both ranges.
        Assert.Equal(new LatLng(60.5, 0.5), bound.Center);
    }

    [Fact]
    public void LatLng_RejectsOutOfRangeAndMeasures()
    {
        // Latitudes beyond 90 and longitudes beyond 180 are rejected in either direction.
        Assert.Throws<ArgumentException>(() => new LatLng(90.5, 0));
        Assert.Throws<ArgumentException>(() => new LatLng(0, -180.5));

        Assert.Equal(111194.927, new LatLng(0, 0).Distance(new LatLng(0, 1)), 3);
        // 8.99321606e-6 is 1 / 111194.927, the degrees in one metre at the equator.
        Assert.Equal(8.99321606e-6, LatLng.OneMeterLongitude(), 12);
        // At 60 degrees the parallel is half the equator.
        Assert.Equal(2 * LatLng.OneMeterLongitude(), LatLng.OneMeterLatitude(60), 12);
    }
}

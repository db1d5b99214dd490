// Merges .osm files, prints what they hold, and saves the merge: OsmExample in1.osm in2.osm ... out.osm
using JALRINIX.OSM.Extensions;
using JALRINIX.OSM.IO;
using JALRINIX.OSM.Model;

if (args.Length < 2)
{
    Console.WriteLine("usage: OsmExample input.osm [input.osm ...] output.osm");
    return 1;
}

// args[..^1] is every argument but the last, which names the output file.
var merged = OsmDocument.MergeFile(args[..^1].ToList());
// If no input has a bounds element, Bounds is null and this gives LatLngBound.Empty.
var bound = merged.Bounds.ToLatLngBound();
Console.WriteLine($"nodes {merged.Nodes.Count}, ways {merged.Ways.Count}, relations {merged.Relations.Count}");
Console.WriteLine($"bounds: left {bound.Left}, bottom {bound.Bottom}, right {bound.Right}, top {bound.Top}");

foreach (var way in merged.GetGeometryWays())
{
    var tags = string.Join(", ", way.Tags.Select(tag => $"{tag.Key}={tag.Value}"));
    var first = way.Points.FirstOrDefault();
    // A way whose node refs all miss has no points, so "none" is printed.
    Console.WriteLine($"way {way.Id} [{tags}] first point: {(first == null ? "none" : $"{first.X:F1}, {first.Y:F1}")}");
}

// Prints the box cut into a 2 by 2 grid, four cells.
foreach (var cell in bound.DivideByNumber(2, 2))
    Console.WriteLine($"cell: {cell}");

// The merge is saved only after everything has been printed.
OsmXmlWriter.Save(args[^1], merged);
Console.WriteLine($"saved {args[^1]}");
return 0;

/*
 * Drives the plug-in through the stub Rhino program. Creating OSMImporterPlugIn registers the
 * commands, and RhinoApp.RunScript runs them with Console.In answering the file dialogs. Each
 * command test sets Console.In to lines for the open dialog and then the save dialog, so the line
 * left unread afterwards shows which dialogs ran. Other tests cover the layer path helper,
 * splitting curves by a closed boundary, and the colour dialog's view model, whose saved rows are
 * static and so carry over between instances.
 */
using JALRINIX.OSM.IO;
using OSMImporter.Dialog;
using OSMImporter.Extension;
using Rhino;
using Rhino.Geometry;

namespace OSMImporter.Tests;

public class PlugInTests : IDisposable
{
	private readonly string folder = Directory.CreateTempSubdirectory().FullName;

	/// <summary>
	/// Runs before each test; registering again only replaces each command, since the stub registry
	/// is keyed by English name.
	/// </summary>
	public PlugInTests()
	{
		// Rhino creates the plug-in class, and its base creates the commands.
		new OSMImporterPlugIn();
	}

	public void Dispose() => Directory.Delete(folder, true);

	[Fact]
	public void MergeOSM_SavesTheMergedFile()
	{
		var a = Path.Combine(folder, "a.osm");
		var b = Path.Combine(folder, "b.osm");
		File.WriteAllText(a, LibraryTests.FileA);
		File.WriteAllText(b, LibraryTests.FileB);
		// The first line answers the open dialog with both paths joined by ';', and the second
		// names the output without an extension.
		Console.SetIn(new StringReader($"{a};{b}\n{Path.Combine(folder, "merged")}\n"));

		// RunScript gives true when the command is found and does not throw, whatever Result it
		// returns.
		Assert.True(RhinoApp.RunScript("hdMergeOSM", true));

		// The file is saved before the command ends; the dialog adds the extension osm.
		var merged = OsmXmlReader.Load(Path.Combine(folder, "merged.osm"));
		Assert.Equal(new long[] { 1, 2, 3 }, merged.Nodes.Select(n => n.Id));
		Assert.Equal(new long[] { 10, 11 }, merged.Ways.Select(w => w.Id));
	}

	[Fact]
	public void MergeOSM_CancelAndFailureSaveNothing()
	{
		// The empty first line cancels the open dialog.
		Console.SetIn(new StringReader($"\n{Path.Combine(folder, "merged.osm")}\n"));

		Assert.True(RhinoApp.RunScript("hdMergeOSM", false));

		// No save dialog takes the next line.
		Assert.Equal(Path.Combine(folder, "merged.osm"), Console.In.ReadLine());
		Assert.Empty(Directory.GetFiles(folder));

		// A malformed file fails the command itself, and no save dialog is shown.
		var bad = Path.Combine(folder, "bad.osm");
		File.WriteAllText(bad, "<osm><node");
		Console.SetIn(new StringReader($"{bad}\nmerged.osm\n"));
		// False because the parse error escapes the command and RunScript catches it.
		Assert.False(RhinoApp.RunScript("hdMergeOSM", false));
		Assert.Equal("merged.osm", Console.In.ReadLine());
	}

	[Fact]
	public void FindByFullPath_CreatesNestedLayersAndReusesThem()
	{
		// A new RhinoDoc rather than ActiveDoc, so the layer table starts empty and indexes start
		// at 0.
		var layers = new RhinoDoc().Layers;

		// The missing layers A, B and C are created in that order, at indexes 0, 1 and 2.
		var c = layers.FindByFullPath("A::B::C");
		var a = layers.FindIndex(0);
		var b = layers.FindIndex(1);
		Assert.Equal(("A", "B", "C"), (a.Name, b.Name, c.Name));
		// The top layer has Guid.Empty as parent, and each lower layer points to the Id of the one
		// above.
		Assert.Equal((Guid.Empty, a.Id, b.Id), (a.ParentLayerId, b.ParentLayerId, c.ParentLayerId));

		Assert.Same(c, layers.FindByFullPath("A::B::C"));
		var d = layers.FindByFullPath("A::D");
		Assert.Equal(a.Id, d.ParentLayerId);
		Assert.Same(d, layers.FindIndex(3));
		// Only four layers exist, so the second A::B::C lookup created none.
		Assert.Null(layers.FindIndex(4));
	}

	[Fact]
	public void Solve_SplitsCurvesByTheirMidpoint()
	{
		// Reads the numbers as x, y pairs, with z 0.
		static Curve Polyline(params double[] xy) => new PolylineCurve(xy.Chunk(2).Select(p => new Point3d(p[0], p[1], 0)));
		var boundary = Polyline(0, 0, 10, 0, 10, 10, 0, 10, 0, 0);
		var inside = Polyline(2, 5, 4, 5);
		// Both ends lie outside, but the midpoint is the corner at 5,5.
		var cornerInside = Polyline(-5, 5, 5, 5, 5, -5);
		var outside = Polyline(20, 5, 22, 5);
		var onBoundary = Polyline(0, 2, 0, 4);

		var (outArea, inArea) = boundary.Solve(new List<Curve> { inside, cornerInside, outside, onBoundary }, Plane.WorldXY, 0.01);

		Assert.Equal(new[] { inside, cornerInside }, inArea);
		// onBoundary's midpoint, 0,3, lies on the edge within the 0.01 tolerance, and it still
		// lands in the outside list.
		Assert.Equal(new[] { outside, onBoundary }, outArea);
		// The last point differs from the first, so this boundary is not closed.
		Assert.Throws<ArgumentException>(() => Polyline(0, 0, 10, 0, 10, 10).Solve(new List<Curve> { inside }, Plane.WorldXY, 0.01));
	}

	[Fact]
	public void ColorDialog_OkKeepsEditedRowsForTheNextOpening()
	{
		var dialog = new ColorConfigViewModel();
		var changed = new List<string?>();
		// Only row 0 is watched.
		dialog.Rows[0].PropertyChanged += (_, e) => changed.Add(e.PropertyName);
		dialog.Rows[0].Color = "Red";
		dialog.Rows.Add(new ColorRow { Key = "railway", Color = "Brown" });
		// Setting Color raises one change on that row, and adding another row raises nothing on
		// it.
		Assert.Equal(new[] { "Color" }, changed);
		// OK copies the rows into the static list that later instances start from.
		dialog.OkCommand.Execute(null);

		var reopened = new ColorConfigViewModel();
		// These edits are never confirmed with OK, so they must not persist.
		reopened.Rows[0].Color = "Cancelled";
		reopened.Rows.RemoveAt(1);

		var rows = new ColorConfigViewModel().Rows.Select(row => (row.Key, row.Color)).ToList();
		// The third instance shows the rows saved by the first OK, with building Red and railway
		// added, not the edits made in the second instance.
		Assert.Equal(dialog.Rows.Select(row => (row.Key, row.Color)), rows);
		Assert.Equal(("railway", "Brown"), rows.Last());
	}
}

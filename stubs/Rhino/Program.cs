// Stand-in for the Rhino program: it loads OSMImporter, then runs each command name read from standard input.
using Rhino;

new OSMImporter.OSMImporterPlugIn();
while (Console.ReadLine()?.Trim() is { } name)
{
	if (name.Length > 0)
	{
		RhinoApp.RunScript(name, true);
	}
}

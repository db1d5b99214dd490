// Stand-in for the Rhino program: it loads OSMImporter, then runs each command name read from standard input.
using Rhino;

new OSMImporter.OSMImporterPlugIn();
// Like Rhino's command line, the next command, or the end, comes only when the last one's
// background work, such as a save dialog, is done.
while (WaitUntilIdle() && Console.ReadLine()?.Trim() is { } name)
{
	if (name.Length > 0)
	{
		RhinoApp.RunScript(name, true);
	}
}

static bool WaitUntilIdle()
{
	ThreadPool.GetMaxThreads(out var maxThreads, out _);
	while (true)
	{
		ThreadPool.GetAvailableThreads(out var availableThreads, out _);
		if (ThreadPool.PendingWorkItemCount == 0 && availableThreads == maxThreads)
		{
			return true;
		}
		Thread.Sleep(10);
	}
}

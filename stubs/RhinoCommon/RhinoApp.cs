// Stand-in for RhinoCommon's RhinoApp and RhinoDoc: commands run on one document, from the console.
using Rhino.Commands;
using Rhino.DocObjects.Tables;
using System;

namespace Rhino
{
	public class RhinoDoc
	{
		public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();

		public LayerTable Layers { get; } = new LayerTable();
	}

	public static class RhinoApp
	{
		/// <summary>There is no main window here.</summary>
		public static IntPtr MainWindowHandle() => IntPtr.Zero;

		public static bool RunScript(string script, bool echo)
		{
			if (!Command.Registered.TryGetValue(script, out var command))
			{
				Console.WriteLine($"Unknown command: {script}");
				return false;
			}
			try
			{
				var result = command.Run(RhinoDoc.ActiveDoc);
				if (echo)
				{
					Console.WriteLine($"{command.EnglishName}: {result}");
				}
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine($"{command.EnglishName} failed: {e.Message}");
				return false;
			}
		}
	}
}

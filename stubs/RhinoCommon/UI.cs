// Stand-in for RhinoCommon's Rhino.UI file dialogs: they ask for file names on the console.
using System;
using System.IO;
using System.Linq;

namespace Rhino.UI
{
	public class OpenFileDialog
	{
		public string Filter { get; set; }
		public bool MultiSelect { get; set; }
		public string[] FileNames { get; private set; } = new string[0];

		/// <summary>Reads file names separated by ';'. An empty line or the end of input cancels.</summary>
		public bool ShowOpenDialog()
		{
			Console.WriteLine($"Open {Filter}, names separated by ';':");
			var line = Console.ReadLine();
			if (string.IsNullOrEmpty(line))
			{
				return false;
			}
			var names = line.Split(';');
			FileNames = MultiSelect ? names : names.Take(1).ToArray();
			return true;
		}
	}

	public class SaveFileDialog
	{
		public string Filter { get; set; }
		public string FileName { get; set; }
		public string DefaultExt { get; set; }

		/// <summary>Reads a file name. An empty line keeps FileName, and the end of input cancels.</summary>
		public bool ShowSaveDialog()
		{
			Console.WriteLine($"Save {Filter} as [{FileName}]:");
			var line = Console.ReadLine();
			if (line == null)
			{
				return false;
			}
			if (line.Length > 0)
			{
				FileName = line;
			}
			if (!Path.HasExtension(FileName))
			{
				FileName += "." + DefaultExt;
			}
			return true;
		}
	}
}

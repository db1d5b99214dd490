using JALRINIX.OSM.IO;
using JALRINIX.OSM.Model;
using Rhino;
using Rhino.Commands;
using Rhino.UI;
using System.Linq;
namespace OSMImporter.Commands
{
	[System.Runtime.InteropServices.Guid("3E38C58A-5007-4402-BA09-B05F93200D94")]
	public class HDMergeOSMFileCommand : Command
	{
		public HDMergeOSMFileCommand()
		{
			// Rhino only creates one instance of each command class defined in a
			// plug-in, so it is safe to store a refence in a static property.
			Instance = this;
		}

		///<summary>The only instance of this command.</summary>
		public static HDMergeOSMFileCommand Instance { get; private set; }

		///<returns>The command name as it appears on the Rhino command line.</returns>
		public override string EnglishName => "hdMergeOSM";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			//ファイルをマージして保存するコマンド

			var FileNameFilter = "OpenStreetMap File (*.osm)";

			var dlg = new OpenFileDialog();
			dlg.Filter = FileNameFilter;
			dlg.MultiSelect = true;
			// ShowOpenDialog returns false when the user cancels, so nothing is merged.
			if (false == dlg.ShowOpenDialog())
			{
				return Result.Cancel;
			}

			// The merge runs asynchronously and the command returns Success at once, before the
			// save dialog appears.
			OsmDocument.MergeFileAsync(dlg.FileNames.ToList()).ContinueWith(osmfile_task =>
			{
				// Reading Result blocks until the merge finishes and rethrows any merge failure
				// inside this continuation.
				var merged_osm_file = osmfile_task.Result;

				// The save dialog is shown from the continuation, which is not tied to the thread
				// that started the command.
				var saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = FileNameFilter;
				saveFileDialog.FileName = "untitle";
				saveFileDialog.DefaultExt = "osm";

				// ダイアログを表示
				if (saveFileDialog.ShowSaveDialog())
				{
					// ファイルを保存
					OsmXmlWriter.Save(saveFileDialog.FileName, merged_osm_file);
				}
			});
			return Result.Success;
		}
	}
}

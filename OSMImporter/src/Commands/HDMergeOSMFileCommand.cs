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

			var FileNameFilter = "OpenStreetMap File (*.osm)|*.osm";

			var dlg = new OpenFileDialog();
			dlg.Filter = FileNameFilter;
			dlg.MultiSelect = true;
			// ShowOpenDialog returns false when the user cancels, so nothing is merged.
			if (false == dlg.ShowOpenDialog())
			{
				return Result.Cancel;
			}

			// The merge and the save dialog run on the command's own thread, so a merge failure
			// throws from the command before anything is saved.
			var merged_osm_file = OsmDocument.MergeFile(dlg.FileNames.ToList());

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
			return Result.Success;
		}
	}
}

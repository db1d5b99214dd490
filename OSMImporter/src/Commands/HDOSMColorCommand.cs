using OSMImporter.Dialog;
using Rhino;
using Rhino.Commands;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
namespace OSMImporter.Commands
{
	[Guid("60A9203E-0F60-4F6F-9D4D-ADE2B7A7AE05")]
	public class HDOSMColorCommand : Command
	{
		public HDOSMColorCommand()
		{
			// Rhino only creates one instance of each command class defined in a
			// plug-in, so it is safe to store a refence in a static property.
			Instance = this;
		}

		///<summary>The only instance of this command.</summary>
		public static HDOSMColorCommand Instance { get; private set; }

		///<returns>The command name as it appears on the Rhino command line.</returns>
		public override string EnglishName => "hdOSMColor";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			var ColorConfigDlg = new ColorConfigDlg();
			// Giving the WPF dialog the Rhino main window as owner keeps it in front of Rhino and
			// modal to it.
			var helper = new WindowInteropHelper(ColorConfigDlg);
			helper.Owner = RhinoApp.MainWindowHandle();
			// ShowDialog blocks until the dialog closes, so the command finishes only after that.
			ColorConfigDlg.ShowDialog();
			return Result.Success;
		}
	}
}

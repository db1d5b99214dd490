namespace OSMImporter
{
	///<summary>
	/// The plug-in class that Rhino creates when it loads OSMImporter; its base creates the commands.
	///</summary>
	public class OSMImporterPlugIn : Rhino.PlugIns.PlugIn
	{
		public OSMImporterPlugIn()
		{
			Instance = this;
		}

		///<summary>The only instance of this plug-in.</summary>
		public static OSMImporterPlugIn Instance { get; private set; }
	}
}

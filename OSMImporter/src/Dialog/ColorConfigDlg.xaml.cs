using System.Windows;

namespace OSMImporter.Dialog
{
	/// <summary>
	/// Colour settings of the OSM tag keys; the rows live in ColorConfigViewModel.
	/// </summary>
	public partial class ColorConfigDlg : Window
	{
		public ColorConfigDlg()
		{
			InitializeComponent();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}

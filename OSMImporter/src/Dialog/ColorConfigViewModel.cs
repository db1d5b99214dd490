using OSMImporter.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace OSMImporter.Dialog
{
	/// <summary>
	/// One row of the colour dialog: an OSM tag key and its colour as text.
	/// </summary>
	public class ColorRow : NotifyBase
	{
		private string key;
		private string color;

		public string Key { get => key; set => SetProperty(value, ref key); }
		public string Color { get => color; set => SetProperty(value, ref color); }
	}

	/// <summary>
	/// View model of ColorConfigDlg. OK keeps the edited rows for the next time the dialog opens.
	/// </summary>
	public class ColorConfigViewModel : NotifyBase
	{
		private static List<(string Key, string Color)> savedRows = new List<(string Key, string Color)>
		{
			("building", "Gray"),
			("highway", "Black"),
			("waterway", "Blue"),
			("landuse", "Green"),
		};

		public ColorConfigViewModel()
		{
			Rows = new ObservableCollection<ColorRow>(savedRows.Select(row => new ColorRow { Key = row.Key, Color = row.Color }));
			OkCommand = new RelayCommand(_ => savedRows = Rows.Select(row => (row.Key, row.Color)).ToList());
		}

		public ObservableCollection<ColorRow> Rows { get; }
		public RelayCommand OkCommand { get; }
	}
}

using System;
using System.IO;
using System.Windows.Forms;
using TelreRo.Common.DAL;
using TelreRo.HomeManager.Properties;

namespace TelreRo.HomeManager
{
	public static class EntryPoint
	{
		/// <summary>
		/// Opens the database file named on the command line, or the default one, and shows the main
		/// window; the settings are saved on exit.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(Start(args));
			Settings.Default.Save();
		}

		/// <summary>
		/// Opens the database and the main window with the saved filter restored and the list loaded.
		/// </summary>
		public static inventoryForm Start(string[] args)
		{
			string path = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TelreRo", "HomeManager", "HomeManager.fdb");
			InitializeDatabase(new FileInfo(path));
			if (Settings.Default.ClientGUID.Length == 0)
			{
				Settings.Default.ClientGUID = Guid.NewGuid().ToString();
			}
			ApplicationModel.InventoryForm = new inventoryForm();
			ApplicationModel.FilterType = Settings.Default.InventoryFilter;
			ApplicationModel.SelectedFilterValue = Settings.Default.InventoryFilterValue;
			return ApplicationModel.InventoryForm;
		}

		/// <summary>Opens the database file, creating it from the schema script when it does not exist.</summary>
		public static void InitializeDatabase(FileInfo file)
		{
			file.Directory.Create();
			using (StreamReader schema = new StreamReader(typeof(EntryPoint).Assembly.GetManifestResourceStream("Schema.sql")))
			{
				TelreRoDatabase.Open(file, schema.ReadToEnd());
			}
		}
	}
}

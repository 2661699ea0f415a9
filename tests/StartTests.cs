/*
 * Starts the application on a database path with a saved filter kind and value: a missing file is
 * created with its default lists, a saved filter lists only the items it selects, and a disposed
 * window stops following the application model.
 */
using System.IO;
using System.Windows.Forms;
using TelreRo.Common.DAL;
using TelreRo.HomeManager.BLL;
using TelreRo.HomeManager.Properties;
using Xunit;

namespace TelreRo.HomeManager.Tests
{
	/// <summary>The start opens or creates the database and the main window, filter restored.</summary>
	public class StartTests
	{
		[Fact]
		public void Start_OnMissingFile_CreatesDatabaseFromSchema_AndOpensMainWindow()
		{
			// A path with no file yet, so starting must create the database.
			string path = Ui.NewDatabasePath();
			Ui.Run(() =>
			{
				using (inventoryForm window = Ui.Start(path, "Location", 0))
				{
					Assert.True(File.Exists(path));
					Assert.Equal(path, ApplicationModel.DatabasePath);
					Assert.Same(window, ApplicationModel.InventoryForm);
					Assert.Equal("Location", Ui.Field<ComboBox>(window, "cboLookUpKind").Text);
					Assert.Equal(new[] { "In use", "In storage", "Lent out", "Sold" }, Ui.Texts(window.InventoryGeneral.cboStatus));
					Assert.Equal(new[] { "New", "Good", "Fair", "Poor" }, Ui.Texts(window.InventoryGeneral.cboCondition));
					Assert.Empty(window.InventoryList.InventorySummaryListView.Items);
					// Starting also gives the client a GUID in the settings.
					Assert.NotEqual(string.Empty, Settings.Default.ClientGUID);
				}
			});
		}

		[Fact]
		public void Start_RestoresSavedFilter_AndListsTheItemsItSelects()
		{
			string path = Ui.NewDatabasePath();
			EntryPoint.InitializeDatabase(new FileInfo(path));
			Locations locations = new Locations();
			locations.AddNew();
			locations.Description = "Attic";
			locations.AddNew();
			locations.Description = "Garage";
			locations.Save();
			// Save keeps the last added row current, so this is Garage's key.
			int garage = locations.LocationID;
			Assets assets = new Assets();
			foreach (string description in new[] { "Drill", "Saw", "Lamp" })
			{
				assets.AddNew();
				assets.Description = description;
				// Lamp gets another location's key, so the filter must leave it out.
				assets.Location_ID = description == "Lamp" ? garage - 1 : garage;
			}
			assets.Save();

			Ui.Run(() =>
			{
				// The filter value is Garage's key, so only Drill and Saw are listed, in insertion
				// order, with the first shown in the details.
				using (inventoryForm window = Ui.Start(path, "Location", garage))
				{
					ListView list = window.InventoryList.InventorySummaryListView;
					Assert.Equal(new[] { "Drill", "Saw" }, new[] { list.Items[0].SubItems[1].Text, list.Items[1].SubItems[1].Text });
					Assert.Equal(2, list.Items.Count);
					Assert.Equal("Garage", list.Items[0].SubItems[2].Text);
					Assert.Equal("Location", list.Columns[2].Text);
					Assert.Equal("Drill", window.InventoryGeneral.txtDescription.Text);
					Assert.Equal(TelreRoDatabase.DatabasePath, path);
				}
			});
		}

		[Fact]
		public void ClosedWindow_ItsListAndAttachmentsNoLongerFollowTheModel()
		{
			Ui.Run(() =>
			{
				// The window is disposed by hand, not by using, so the test can act on its
				// controls afterwards.
				inventoryForm window = Ui.Start(Ui.NewDatabasePath(), "Category", 0);
				ListView list = window.InventoryList.InventorySummaryListView;
				ToolStripButton saveAs = Ui.Field<ToolStripButton>(window.FileAttachmentControl, "toolStripButtonSave");
				window.Dispose();
				list.Items.Add("1");
				saveAs.Enabled = true;
				ApplicationModel.SelectedFilterValue = 1;
				// After a model change and an Idle event, the list keeps its one hand-added item
				// and the button stays enabled, showing neither reacts anymore.
				Application.RaiseIdle(System.EventArgs.Empty);
				Assert.Single(list.Items);
				Assert.True(saveAs.Enabled);
			});
		}
	}
}

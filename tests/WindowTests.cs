/*
 * Drives the main inventory window as a user would, with each test class deriving from
 * MainWindowTest so that every test starts on a new database file with the Category filter saved
 * in Settings. The test bodies run inside Ui.Run on the single UI thread. They set controls
 * reached through the window's private fields, click toolbar buttons and let Dialogs answer any
 * modal window. They then check the list, the item form, Settings and the database through the BLL
 * classes. Items can only be saved once a category and location exist and the list is filtered on
 * a category, so most tests call KitchenInTheHouse first.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TelreRo.Common.BLL;
using TelreRo.Common.DAL;
using TelreRo.HomeManager.BLL;
using TelreRo.HomeManager.Properties;
using Xunit;

namespace TelreRo.HomeManager.Tests
{
	/// <summary>Another database opened from the main window.</summary>
	public class OpenDatabaseTests : MainWindowTest
	{
		[Fact]
		public void OpenDatabase_FromToolbar_ReloadsListAndLookUps()
		{
			// Builds a second database holding one type, one location and one asset, then calls
			// InitializeDatabase on the current path again before the window acts; the asset takes
			// the IDs of the type and location saved just before it, so those two saves must come
			// first.
			string current = ApplicationModel.DatabasePath;
			string other = Ui.NewDatabasePath();
			EntryPoint.InitializeDatabase(new FileInfo(other));
			AssetTypes types = new AssetTypes();
			types.AddNew();
			types.Description = "Books";
			types.Save();
			Locations locations = new Locations();
			locations.AddNew();
			locations.Description = "Library";
			locations.Save();
			Assets asset = new Assets();
			asset.AddNew();
			asset.Description = "Atlas";
			asset.AssetType_ID = types.AssetTypeID;
			asset.Location_ID = locations.LocationID;
			asset.Save();
			EntryPoint.InitializeDatabase(new FileInfo(current));

			Ui.Run(() =>
			{
				// The filter value is the Books type's ID from the other file, and the current
				// list starts empty, so "Atlas" can only appear through the reload after opening.
				ApplicationModel.SelectedFilterValue = types.AssetTypeID;
				Assert.Empty(List.Items);
				// Starts the dialog in the empty dialog folder rather than TempFolder, where the
				// test database files live.
				Ui.Field<OpenFileDialog>(Window, "openDatabaseDialog").InitialDirectory = Ui.DialogFolder;
				// Dialogs types the other file's path into the name box and clicks Open while the
				// click's modal loop runs; disposing it stops the timer before the checks.
				using (new Dialogs(new[] { "Open" }, other))
				{
					Click("toolStripButtonOpen");
				}
				Assert.Equal(other, TelreRoDatabase.DatabasePath);
				Assert.Equal(new[] { "Atlas" }, ListedDescriptions());
				Assert.Equal("Books", Window.InventoryGeneral.cboCategory.Text);
				Assert.Equal("Library", Window.InventoryGeneral.cboLocation.Text);
			});
		}
	}

	/// <summary>The lookup lists, edited in the browser; the item form's combo boxes follow.</summary>
	public class LookUpTests : MainWindowTest
	{
		[Fact]
		public void Browser_AddsRenamesAndDeletesEachKind_AndTheItemFormFollows()
		{
			Ui.Run(() =>
			{
				ListBox entries = Ui.Field<ListBox>(Window, "listLookUps");
				TextBox text = Ui.Field<TextBox>(Window, "txtLookUp");
				// Each browser kind is paired with the item form combo box that must show the same
				// entries.
				var combos = new System.Collections.Generic.Dictionary<string, ComboBox>
				{
					{ "Category", Window.InventoryGeneral.cboCategory },
					{ "Location", Window.InventoryGeneral.cboLocation },
					{ "Status", Window.InventoryGeneral.cboStatus },
					{ "Condition", Window.InventoryGeneral.cboCondition }
				};
				foreach (var kind in combos)
				{
					// The kind is selected before counting so that "before" is that kind's entry
					// count; for a kind with 0 entries the add gives 1 and the delete brings it
					// back to 0.
					Ui.Field<ComboBox>(Window, "cboLookUpKind").SelectedItem = kind.Key;
					int before = entries.Items.Count;
					AddLookUp(kind.Key, "Shed");
					Assert.Equal(before + 1, entries.Items.Count);
					Assert.Contains("Shed", Ui.Texts(kind.Value));

					// Rename and delete act on the last entry, so the newly added "Shed" is
					// expected at the end of the list.
					entries.SelectedIndex = entries.Items.Count - 1;
					text.Text = "Barn";
					Ui.Field<Button>(Window, "btnRenameLookUp").PerformClick();
					Assert.Contains("Barn", Ui.Texts(kind.Value));
					Assert.DoesNotContain("Shed", Ui.Texts(kind.Value));

					entries.SelectedIndex = entries.Items.Count - 1;
					Ui.Field<Button>(Window, "btnDeleteLookUp").PerformClick();
					Assert.Equal(before, entries.Items.Count);
					Assert.DoesNotContain("Barn", Ui.Texts(kind.Value));
				}
			});
		}
	}

	/// <summary>The list filtered by category or location.</summary>
	public class FilterTests : MainWindowTest
	{
		[Fact]
		public void Filter_ListsOnlyTheChosenEntrysItems_ThirdColumnFollows_SavedInSettings()
		{
			Ui.Run(() =>
			{
				AddLookUp("Category", "Kitchen");
				AddLookUp("Category", "Garden");
				AddLookUp("Location", "House");
				AddLookUp("Location", "Shed");
				// Kettle is in Kitchen and House, Rake in Garden and Shed, Hose in Garden and
				// House; filtering on Garden lists Rake and Hose, and filtering on House lists
				// Kettle and Hose, in save order.
				foreach (string[] item in new[] { new[] { "Kitchen", "House", "Kettle" }, new[] { "Garden", "Shed", "Rake" }, new[] { "Garden", "House", "Hose" } })
				{
					Click("toolStripButtonNew");
					Window.InventoryGeneral.txtDescription.Text = item[2];
					Window.InventoryGeneral.cboCategory.SelectedIndex = Window.InventoryGeneral.cboCategory.FindStringExact(item[0]);
					Window.InventoryGeneral.cboLocation.SelectedIndex = Window.InventoryGeneral.cboLocation.FindStringExact(item[1]);
					Click("toolStripButtonSave");
				}

				Filter("Category", "Garden");
				Assert.Equal(new[] { "Rake", "Hose" }, ListedDescriptions());
				// The third column's header follows the filter kind, and its cells show the chosen
				// entry; for House, row 1 is Hose.
				Assert.Equal("Category", List.Columns[2].Text);
				Assert.Equal("Garden", List.Items[0].SubItems[2].Text);
				Assert.Equal("Category", Settings.Default.InventoryFilter);
				Assert.Equal(ApplicationModel.SelectedFilterValue, Settings.Default.InventoryFilterValue);
				Assert.Equal("Garden", ApplicationModel.SelectedFilterText);

				Filter("Location", "House");
				Assert.Equal(new[] { "Kettle", "Hose" }, ListedDescriptions());
				Assert.Equal("Location", List.Columns[2].Text);
				Assert.Equal("House", List.Items[1].SubItems[2].Text);
				Assert.Equal("Location", Settings.Default.InventoryFilter);
			});
		}
	}

	/// <summary>An item saved from the item form, selected again in the list.</summary>
	public class SaveAndSelectTests : MainWindowTest
	{
		[Fact]
		public void Save_WithoutCategoryOrLocation_ShowsItsMessage_AndSavesNothing()
		{
			Ui.Run(() =>
			{
				using (Dialogs dialogs = new Dialogs("OK"))
				{
					// The first save has no category and shows the category message; the second
					// has a category but no location. Both are answered with OK, and the asset
					// count of 0 shows that neither save was stored.
					SaveNewItem("Kettle");
					AddLookUp("Category", "Kitchen");
					Filter("Category", "Kitchen");
					SaveNewItem("Kettle");
					Assert.Equal(new[] { "Missing category: Please add a category before continuing.", "Missing location: Please add a location before continuing." }, dialogs.Shown);
				}
				Assert.Equal(0, AssetCount());
			});
		}

		[Fact]
		public void Save_AddsANewItemAndReselectsIt_ThenUpdatesItWithoutDuplicating()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				SaveNewItem("Kettle");
				// After a new item is saved it is listed, selected and the form switches to Edit,
				// so the next Save updates that row; the count of 1 shows no duplicate was added.
				Assert.Equal(new[] { "Kettle" }, ListedDescriptions());
				Assert.True(List.Items[0].Selected);
				Assert.Equal("Edit", Window.InventoryGeneral.formmode);

				Window.InventoryGeneral.txtDescription.Text = "Teapot";
				Click("toolStripButtonSave");
				Assert.Equal(new[] { "Teapot" }, ListedDescriptions());
				Assert.Equal(1, AssetCount());

				// New clears the description but keeps the filtered category in the combo box.
				Click("toolStripButtonNew");
				Assert.Equal("New", Window.InventoryGeneral.formmode);
				Assert.Equal("Kitchen", Window.InventoryGeneral.cboCategory.Text);
				Assert.Equal(string.Empty, Window.InventoryGeneral.txtDescription.Text);
			});
		}

		[Fact]
		public void Save_SixthItem_IsRefusedByTheTrialLimit()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				// Five saves pass; the sixth shows the "Trial version" message and the count stays
				// at 5.
				for (int i = 1; i <= 5; i++) SaveNewItem("Item " + i);
				using (Dialogs dialogs = new Dialogs("OK"))
				{
					SaveNewItem("Item 6");
					Assert.Equal(new[] { "Trial version" }, dialogs.Shown);
				}
				Assert.Equal(5, AssetCount());
			});
		}

		[Fact]
		public void SelectingASavedItem_FillsEveryField()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				Click("toolStripButtonNew");
				var form = Window.InventoryGeneral;
				form.txtDescription.Text = "Fridge";
				form.txtBrand.Text = "Cool";
				form.txtModel.Text = "F-100";
				form.txtSerial.Text = "SN42";
				form.txtPurchasedAt.Text = "Shop";
				// The expected texts "Lent out" and "Poor" are the entries at indexes 2 and 3 of a
				// new database's lists.
				form.cboStatus.SelectedIndex = 2;
				form.cboCondition.SelectedIndex = 3;
				form.dtPurchaseDate.Value = new DateTime(2020, 5, 17);
				// The amounts are formatted and parsed back under the same current culture, so the
				// decimal separator matches.
				form.currPurchasePrice.Text = (12.5m).ToString("0.00");
				form.currCurrentValue.Text = (10m).ToString("0.00");
				form.currReplacementValue.Text = (15.25m).ToString("0.00");
				Window.txtManufacturerPhone.Text = "555-0100";
				Window.txtManufacturerWebsite.Text = "example.org";
				Window.txtWarrantyInformation.Text = "Two years, parts and labour";
				Window.txtNotes.Text = "In the kitchen — left side";
				Window.txtWarrantyExpirationDate.Value = new DateTime(2027, 1, 31);
				Click("toolStripButtonSave");
				// New empties the form, which the empty brand confirms, so every value checked
				// below must come from reloading the saved record when the row is selected.
				Click("toolStripButtonNew");
				Assert.Equal(string.Empty, form.txtBrand.Text);

				List.SelectedItems.Clear();
				List.Items[0].Selected = true;
				Assert.Equal(new[] { "Fridge", "Cool", "F-100", "SN42", "Shop", "Lent out", "Poor", "Kitchen", "House" },
					new[] { form.txtDescription.Text, form.txtBrand.Text, form.txtModel.Text, form.txtSerial.Text, form.txtPurchasedAt.Text, form.cboStatus.Text, form.cboCondition.Text, form.cboCategory.Text, form.cboLocation.Text });
				// Only the date part is compared.
				Assert.Equal(new DateTime(2020, 5, 17), form.dtPurchaseDate.Value.Date);
				Assert.Equal(new[] { 12.5m, 10m, 15.25m }, new[] { decimal.Parse(form.currPurchasePrice.Text), decimal.Parse(form.currCurrentValue.Text), decimal.Parse(form.currReplacementValue.Text) });
				Assert.Equal(new[] { "555-0100", "example.org", "Two years, parts and labour", "In the kitchen — left side" },
					new[] { Window.txtManufacturerPhone.Text, Window.txtManufacturerWebsite.Text, Window.txtWarrantyInformation.Text, Window.txtNotes.Text });
				Assert.Equal(new DateTime(2027, 1, 31), Window.txtWarrantyExpirationDate.Value.Date);
				Assert.Equal("Edit", form.formmode);
			});
		}
	}

	/// <summary>Deleting items from the list, and copying the current item to a new one.</summary>
	public class ListMenuTests : MainWindowTest
	{
		[Fact]
		public void DeleteKey_AsksFirst_NoKeepsTheItem_YesDeletesIt()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				SaveNewItem("Kettle");
				SaveNewItem("Toaster");
				// Delete is raised through OnKeyDown as a key press would be; Toaster, the last
				// saved item, is still selected, so No keeps both items and Yes deletes Toaster,
				// leaving Kettle.
				KeyEventArgs delete = new KeyEventArgs(Keys.Delete);
				using (Dialogs dialogs = new Dialogs("No"))
				{
					Ui.Call(List, "OnKeyDown", delete);
					Assert.Equal(new[] { "Confirm delete: Are you sure you want to delete the selected inventory item(s)?" }, dialogs.Shown);
				}
				Assert.Equal(2, List.Items.Count);
				using (new Dialogs("Yes"))
				{
					Ui.Call(List, "OnKeyDown", delete);
				}
				Assert.Equal(new[] { "Kettle" }, ListedDescriptions());
				Assert.Equal(1, AssetCount());
			});
		}

		[Fact]
		public void CopyToNew_FromContextMenu_AddsACopyOfTheCurrentItem()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				SaveNewItem("Kettle");
				// The brand is saved before copying, so the copy carries "Hot". After the copy,
				// SelectedAssetID points to the new row, which is loaded to check its brand.
				Window.InventoryGeneral.txtBrand.Text = "Hot";
				Click("toolStripButtonSave");
				List.ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == "Copy to new...").PerformClick();
				Assert.Equal(new[] { "Kettle", "Kettle" }, ListedDescriptions());
				Assets copy = new Assets();
				copy.LoadByPrimaryKey(ApplicationModel.SelectedAssetID);
				Assert.Equal("Hot", copy.Brand);
				Assert.Equal(2, AssetCount());
			});
		}
	}
}

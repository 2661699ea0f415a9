/*
 * Drives the main window's controls through their drop, key, mouse and toolbar handlers on a real
 * database. Files dropped on the item list become items with shrunk pictures, attachments wait
 * unsaved until the window saves, and the picture control adds, navigates, opens and deletes
 * pictures. Refusals are checked through the messages the dialogs record, and stored results are
 * read back with the DAL entities.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyGeneration.dOOdads;
using TelreRo.HomeManager.BLL;
using TelreRo.HomeManager.UserControls;
using FileAttachments = TelreRo.HomeManager.BLL.FileAttachments;
using Xunit;

namespace TelreRo.HomeManager.Tests
{
	/// <summary>Image files dropped on the list become items with their pictures.</summary>
	public class DropTests : MainWindowTest
	{
		[Fact]
		public void DroppingFiles_AddsOneItemPerImage_PictureShrunkToAtMost600_OtherFilesSkipped()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				// Three images and one text file are dropped at once; the text file yields no
				// item.
				Ui.Call(List, "OnDragDrop", Ui.FileDrop(Ui.Picture("wide.jpg", 1200, 800), Ui.Picture("tall.png", 500, 900), Ui.Picture("small.bmp", 100, 50), Ui.TextFile("notes.txt", "x")));

				Assert.Equal(new[] { "wide.jpg", "tall.png", "small.bmp" }, ListedDescriptions());
				// Each item's text is its asset ID; the longest side is shrunk to 600 keeping the
				// ratio, so 1200x800 gives 600x400, 500x900 gives 500*600/900 = 333 by 600, and
				// 100x50 stays as it is.
				Assert.Equal(new[] { new Size(600, 400), new Size(333, 600), new Size(100, 50) }, List.Items.Cast<ListViewItem>().Select(item => PictureSize(int.Parse(item.Text))));
				// The last dropped item becomes the current one, filed under the location House,
				// with its single picture.
				Assert.Equal("small.bmp", Window.InventoryGeneral.txtDescription.Text);
				Assert.Equal("House", Window.InventoryGeneral.cboLocation.Text);
				Assert.Equal("1 of 1", Ui.Field<Label>(Window.inventoryPictureControl2, "labelPictureNavIndicator").Text);
				// No Processing form may be left open once the drop ends.
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is TelreRo.Common.Forms.Processing);
			});
		}

		[Fact]
		public void DroppingAnImageNamedFileThatIsNoImage_KeepsTheItemWithoutPicture_AndRaisesTheError()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				// The asset is made before the picture fails to load, so the ArgumentException
				// escapes while the item stays and no picture row is written.
				Assert.Throws<ArgumentException>(() => Ui.Call(List, "OnDragDrop", Ui.FileDrop(Ui.TextFile("broken.jpg", "not an image"))));
				Assert.Equal(1, AssetCount());
				Assert.False(new AssetPictures().LoadAll());
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is TelreRo.Common.Forms.Processing);
			});
		}

		private static Size PictureSize(int assetID)
		{
			using (Bitmap bitmap = new Bitmap(new MemoryStream(Ui.PicturesOf(assetID).PictureFile)))
			{
				return bitmap.Size;
			}
		}
	}

	/// <summary>The file attachments of the current item.</summary>
	public class AttachmentTests : MainWindowTest
	{
		private UserControls.FileAttachments Files
		{
			get { return Window.FileAttachmentControl; }
		}

		private ListView Attached
		{
			get { return Ui.Field<ListView>(Files, "listViewFileAttachments"); }
		}

		/// <summary>
		/// Clearing first leaves exactly one selected item, the one at index.
		/// </summary>
		private void SelectAttachment(int index)
		{
			Attached.SelectedItems.Clear();
			Attached.Items[index].Selected = true;
		}

		[Fact]
		public void Attachments_SavedWithTheItem_ListedAgain_SavedAsOpenedAndDeleted()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				SaveNewItem("Kettle");
				string manual = Ui.TextFile("manual.txt", "Descale monthly.");
				Ui.Call(Files, "OnDragDrop", Ui.FileDrop(Ui.Picture("photo.png", 40, 30), manual));
				// Dropped attachments wait unsaved, shown with placeholder numbers in the second
				// column.
				Assert.Equal(new[] { "NotSaved1", "NotSaved2" }, Attached.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));

				// The window's save stores the attachments; the second column then holds their
				// stored numbers and the third their file names.
				Click("toolStripButtonSave");
				Assert.Equal(new[] { "photo.png", "manual.txt" }, Attached.Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text));
				Assert.DoesNotContain(Attached.Items.Cast<ListViewItem>(), item => item.SubItems[1].Text.StartsWith("NotSaved"));
				FileAttachments stored = Stored();
				Assert.Equal(2, stored.RowCount);
				// Rows come back in the order they were dropped: the first holds the picture,
				// checked by its first two bytes, the second the manual byte for byte.
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, stored.FileData.Take(2));
				stored.MoveNext();
				Assert.Equal(File.ReadAllBytes(manual), stored.FileData);

				Ui.Call(Files, "OnDragDrop", Ui.FileDrop(Ui.TextFile("first.txt", "first"), Ui.TextFile("second.txt", "second")));
				string opened = Path.Combine(Path.GetTempPath(), "HMTEMP1", "tmp1", "first.txt");
				// Deleting first means the assertion reads a file written by this Enter press.
				File.Delete(opened);
				// Index 2 is first.txt, still unsaved, yet Enter opens it into the temporary
				// folder.
				SelectAttachment(2);
				Ui.Call(Attached, "OnKeyUp", new KeyEventArgs(Keys.Return));
				Assert.Equal("first", File.ReadAllText(opened));

				string copy = Path.Combine(Ui.TempFolder, Guid.NewGuid() + ".txt");
				SelectAttachment(1);
				Ui.Field<SaveFileDialog>(Files, "saveFileDialog1").InitialDirectory = Ui.DialogFolder;
				// The dialog is answered with Save and the copy path; index 1 is manual.txt.
				using (new Dialogs(new[] { "Save" }, copy))
				{
					Ui.Call(Files, "toolStripButtonSave_Click", null, EventArgs.Empty);
				}
				Assert.Equal(File.ReadAllBytes(manual), File.ReadAllBytes(copy));

				SelectAttachment(1);
				using (new Dialogs("Yes"))
				{
					Ui.Call(Attached, "OnKeyUp", new KeyEventArgs(Keys.Delete));
				}
				Assert.Equal(new[] { "photo.png", "first.txt", "second.txt" }, Attached.Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text));
				// The delete is only recorded: the stored rows stay at two, manual.txt included,
				// until the window saves, and that save leaves photo.png, first.txt and
				// second.txt.
				Assert.Equal(2, Stored().RowCount);
				Click("toolStripButtonSave");
				Assert.Equal(3, Stored().RowCount);
			});
		}

		[Fact]
		public void Attachments_RefusedWithAMessage_NoItem_UnsavedItem_FileInUse_BrokenImage()
		{
			Ui.Run(() =>
			{
				string manual = Ui.TextFile("refused.txt", "x");
				using (Dialogs dialogs = new Dialogs("OK"))
				{
					// No item is selected yet, which gives the first message.
					Ui.Call(Files, "OnDragDrop", Ui.FileDrop(manual));
					KitchenInTheHouse();
					SaveNewItem("Kettle");
					int kettle = Files.RecordNumber;
					// Record number 0 makes the control treat the item as unsaved for the second
					// refusal; the kettle's number is restored afterwards.
					Files.RecordNumber = 0;
					Files.Build();
					Ui.Call(Files, "OnDragDrop", Ui.FileDrop(manual));
					Files.RecordNumber = kettle;
					Files.Build();
					// Opening the file with FileShare.None keeps the control from reading it,
					// giving the in-use message.
					using (new FileStream(manual, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
					{
						Ui.Call(Files, "OnDragDrop", Ui.FileDrop(manual));
					}
					string broken = Ui.TextFile("broken.png", "not an image");
					Ui.Call(Files, "OnDragDrop", Ui.FileDrop(broken));
					Assert.Empty(Attached.Items);
					// In a mixed drop the readable file is attached and only the broken image is
					// refused, so five messages in all.
					Ui.Call(Files, "OnDragDrop", Ui.FileDrop(manual, broken));
					Assert.Equal(new[] { "refused.txt" }, Attached.Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text));
					Assert.Equal(5, dialogs.Shown.Count);
					Assert.Contains("must be selected", dialogs.Shown[0]);
					Assert.Contains("must be saved", dialogs.Shown[1]);
					Assert.Contains("in use by another process", dialogs.Shown[2]);
					Assert.Contains("appeared to be a type of image", dialogs.Shown[3]);
					Assert.Contains("appeared to be a type of image", dialogs.Shown[4]);
				}
			});
		}

		/// <summary>
		/// Loads the attachment rows whose Record_ID is the selected asset's ID.
		/// </summary>
		private FileAttachments Stored()
		{
			FileAttachments stored = new FileAttachments();
			stored.Where.Record_ID.Value = ApplicationModel.SelectedAssetID;
			stored.Where.Record_ID.Operator = WhereParameter.Operand.Equal;
			stored.Query.Load();
			return stored;
		}
	}

	/// <summary>A full disk, as saving an attachment meets it: the error the control turns into its message.</summary>
	public class FileManagerTests
	{
		[Fact]
		public void CreateFile_OnAFullDisk_ThrowsNotEnoughDiskSpace()
		{
			// On Linux, writing to /dev/full always fails for lack of space, so this test needs
			// that device.
			Assert.Throws<TelreRo.Common.NotEnoughDiskSpaceException>(() => TelreRo.Common.FileManager.CreateFile(new byte[64], "/dev/full"));
		}
	}

	/// <summary>The pictures of the current item.</summary>
	public class PictureTests : MainWindowTest
	{
		[Fact]
		public void Pictures_AddedByDropAndToolbar_NavigatedWithTheLabel_OpenedAndDeleted()
		{
			Ui.Run(() =>
			{
				KitchenInTheHouse();
				SaveNewItem("Kettle");
				InventoryPictureControl pictures = Window.inventoryPictureControl2;
				Label label = Ui.Field<Label>(pictures, "labelPictureNavIndicator");
				PictureBox box = Ui.Field<PictureBox>(pictures, "pictureBox2");
				ToolBar toolbar = Ui.Field<ToolBar>(pictures, "toolBarPicture");
				Action<string> press = button => Ui.Call(toolbar, "OnButtonClick", new ToolBarButtonClickEventArgs(Ui.Field<ToolBarButton>(pictures, button)));

				// Two images are added and the text file is skipped, so the label reads 2 of 2.
				Ui.Call(box, "OnDragDrop", Ui.FileDrop(Ui.Picture("a.png", 30, 20), Ui.Picture("b.png", 40, 20), Ui.TextFile("c.txt", "x")));
				Assert.Equal("2 of 2", label.Text);

				// Pressing New with unsaved details saves the item first, which the Brand read
				// from the database proves, then adds c.png as picture 3.
				Window.InventoryGeneral.txtBrand.Text = "Hot";
				Ui.Field<OpenFileDialog>(pictures, "openFileDialog1").InitialDirectory = Ui.DialogFolder;
				using (new Dialogs(new[] { "Open" }, Ui.Picture("c.png", 50, 20)))
				{
					press("toolBarButtonNew");
				}
				Assets saved = new Assets();
				saved.LoadByPrimaryKey(ApplicationModel.SelectedAssetID);
				Assert.Equal("Hot", saved.Brand);
				Assert.Equal("3 of 3", label.Text);
				Assert.Equal(50, box.Image.Width);

				press("toolBarButtonPreviousPicture");
				Assert.Equal("2 of 3", label.Text);
				Assert.Equal(40, box.Image.Width);
				press("toolBarButtonNextPicture");
				// A second Next at the last picture leaves it at 3 of 3.
				press("toolBarButtonNextPicture");
				Assert.Equal("3 of 3", label.Text);

				string opened = Path.GetTempPath() + "HomeManagerPicture.jpg";
				File.Delete(opened);
				// A left click writes the shown picture to a fixed temporary file, read back at
				// its full size.
				Ui.Call(box, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				using (Bitmap bitmap = new Bitmap(opened))
				{
					Assert.Equal(new Size(50, 20), bitmap.Size);
				}

				press("toolBarButtonDelete");
				// Deleting the last picture shows the one before it.
				Assert.Equal("2 of 2", label.Text);
				Assert.Equal(40, box.Image.Width);
				Assert.Equal(2, Ui.PicturesOf(ApplicationModel.SelectedAssetID).RowCount);

				Ui.Call(box, "OnDragDrop", Ui.FileDrop(Ui.Picture("wide.png", 1200, 100)));
				// A very wide picture must still fit within the control's width.
				Assert.InRange(box.Width, 1, pictures.Width);
			});
		}
	}
}

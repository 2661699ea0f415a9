using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using TelreRo.HomeManager.Properties;
using Xunit;

// The program keeps its state in statics and opens one database at a time: the tests run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelreRo.HomeManager.Tests
{
	/// <summary>Runs test code on one UI thread, as the program runs on its main thread.</summary>
	public static class Ui
	{
		private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		static Ui()
		{
			Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		public static void Run(Action action)
		{
			ExceptionDispatchInfo error = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim())
			{
				work.Add(() =>
				{
					try { action(); }
					catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
					finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null) error.Throw();
		}

		/// <summary>A private field of the program's code.</summary>
		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		/// <summary>Calls a non-public method, such as the On... method that raises a control's event.</summary>
		public static void Call(object target, string name, params object[] args)
		{
			try
			{
				target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		public static string[] Texts(ComboBox combo)
		{
			return combo.Items.Cast<object>().Select(item => item.ToString()).ToArray();
		}

		/// <summary>The stored pictures of an item.</summary>
		public static BLL.AssetPictures PicturesOf(int assetID)
		{
			BLL.AssetPictures pictures = new BLL.AssetPictures();
			pictures.Where.Asset_ID.Value = assetID;
			pictures.Query.Load();
			return pictures;
		}

		public static DragEventArgs FileDrop(params string[] files)
		{
			return new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
		}

		public static string NewDatabasePath()
		{
			return Path.Combine(TempFolder, Guid.NewGuid() + ".fdb");
		}

		public static readonly string TempFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "HomeManagerTests")).FullName;

		/// <summary>
		/// Where the tests start a file dialog: an empty folder. Mono's dialog reads the files it lists,
		/// and waits forever on a named pipe (as in /tmp) or an open database file.
		/// </summary>
		public static readonly string DialogFolder = Directory.CreateDirectory(Path.Combine(TempFolder, "dialog")).FullName;

		public static string Picture(string name, int width, int height)
		{
			string path = Path.Combine(TempFolder, name);
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.SteelBlue);
				bitmap.Save(path);
			}
			return path;
		}

		public static string TextFile(string name, string text)
		{
			string path = Path.Combine(TempFolder, name);
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// Starts the program as Main does on the database file, after clearing what an earlier start
		/// left in the model, with the given filter saved in Settings; the main window is shown.
		/// </summary>
		public static inventoryForm Start(string databasePath, string filter, int filterValue)
		{
			foreach (FieldInfo field in typeof(ApplicationModel).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			{
				field.SetValue(null, null);
			}
			Settings.Default.InventoryFilter = filter;
			Settings.Default.InventoryFilterValue = filterValue;
			inventoryForm window = EntryPoint.Start(new[] { databasePath });
			window.Show();
			Application.DoEvents();
			return window;
		}
	}

	/// <summary>
	/// While it lives, answers every modal window (message box, dialog) with the first of its buttons
	/// whose text it is given, after typing the file name into a file dialog; records what they said.
	/// </summary>
	public sealed class Dialogs : IDisposable
	{
		private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		public readonly List<string> Shown = new List<string>();

		public Dialogs(string[] buttons, string fileName = null)
		{
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
				{
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
					Shown.Add(form.Text + (text == null ? "" : ": " + text.GetValue(form)));
					List<Control> controls = All(form).ToList();
					ComboBox name = controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
					if (fileName != null && name != null) name.Text = fileName;
					controls.OfType<Button>().First(b => buttons.Contains(b.Text)).PerformClick();
				}
			};
			timer.Start();
		}

		public Dialogs(params string[] buttons) : this(buttons, null) { }

		private static IEnumerable<Control> All(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandchild in All(child)) yield return grandchild;
			}
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}

	/// <summary>Each test starts the program on a new database file and closes its window after.</summary>
	public abstract class MainWindowTest : IDisposable
	{
		protected inventoryForm Window;

		protected MainWindowTest()
		{
			Ui.Run(() => Window = Ui.Start(Ui.NewDatabasePath(), "Category", 0));
		}

		public void Dispose()
		{
			Ui.Run(() => Window.Dispose());
		}

		protected ListView List
		{
			get { return Window.InventoryList.InventorySummaryListView; }
		}

		/// <summary>Chooses a lookup list and one of its entries in the browser, as a user filters the list.</summary>
		protected void Filter(string kind, string entry)
		{
			Ui.Field<ComboBox>(Window, "cboLookUpKind").SelectedItem = kind;
			ListBox entries = Ui.Field<ListBox>(Window, "listLookUps");
			entries.SelectedIndex = entries.FindStringExact(entry);
		}

		/// <summary>Adds an entry to a lookup list through the browser.</summary>
		protected void AddLookUp(string kind, string entry)
		{
			Ui.Field<ComboBox>(Window, "cboLookUpKind").SelectedItem = kind;
			Ui.Field<TextBox>(Window, "txtLookUp").Text = entry;
			Ui.Field<Button>(Window, "btnAddLookUp").PerformClick();
		}

		/// <summary>A category and a location, the list filtered on the category: ready for items.</summary>
		protected void KitchenInTheHouse()
		{
			AddLookUp("Location", "House");
			AddLookUp("Category", "Kitchen");
			Filter("Category", "Kitchen");
		}

		protected void Click(string toolStripButton)
		{
			Ui.Field<ToolStripButton>(Window, toolStripButton).PerformClick();
		}

		/// <summary>New, a description, Save: an item in the chosen category and location.</summary>
		protected void SaveNewItem(string description)
		{
			Click("toolStripButtonNew");
			Window.InventoryGeneral.txtDescription.Text = description;
			Click("toolStripButtonSave");
		}

		protected string[] ListedDescriptions()
		{
			return List.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text).ToArray();
		}

		protected static int AssetCount()
		{
			BLL.Assets assets = new BLL.Assets();
			assets.LoadAll();
			return assets.RowCount;
		}
	}
}

/*
 * Builds the main window and ties its lookup browser to the model. Picking a kind in the browser's
 * combo sets the model's filter type and lists that kind's entries. Picking an entry sets the
 * model's filter text and value and copies the text into the edit box. Add and Rename send the
 * edit box's text, and Delete sends the selected entry, to the model's method for the chosen kind.
 * The browser reloads whenever the model reports any lookup change or a new connection string. The
 * toolbar opens another database file, clears the item form or saves the item through the model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelreRo.Common.BLL;
using TelreRo.HomeManager.UserControls;

namespace TelreRo.HomeManager
{
	/// <summary>
	/// The main window: a toolbar, the browser of the lookup lists (choosing a list and an entry
	/// filters the inventory list; the lists are edited here too), the inventory list and the item form.
	/// </summary>
	public class inventoryForm : Form
	{
		public InventoryGeneralControl InventoryGeneral;
		public TextBox txtManufacturerPhone;
		public TextBox txtManufacturerWebsite;
		public DateTimePicker txtWarrantyExpirationDate;
		public TextBox txtWarrantyInformation;
		public TextBox txtNotes;
		public FileAttachments FileAttachmentControl;
		public InventoryPictureControl inventoryPictureControl2;
		public InventorySummaryListViewControl InventoryList;

		private ToolStrip toolStripMain;
		private ToolStripButton toolStripButtonOpen;
		private ToolStripButton toolStripButtonNew;
		private ToolStripButton toolStripButtonSave;
		private OpenFileDialog openDatabaseDialog;
		private Panel panelBrowser;
		private ComboBox cboLookUpKind;
		private ListBox listLookUps;
		private Panel panelLookUpEdit;
		private TextBox txtLookUp;
		private Button btnAddLookUp;
		private Button btnRenameLookUp;
		private Button btnDeleteLookUp;
		private Panel panelItem;
		private TableLayoutPanel tableDetails;
		private Panel panelFiles;

		public inventoryForm()
		{
			InitializeComponent();
			ApplicationModel.FilterTypeChanged += new EventHandler(ApplicationModel_FilterTypeChanged);
			EventHandler reload = new EventHandler(LoadLookUps);
			ApplicationModel.CategoryAdded += reload;
			ApplicationModel.CategoryEdited += reload;
			ApplicationModel.CategoryDeleted += reload;
			ApplicationModel.LocationAdded += reload;
			ApplicationModel.LocationEdited += reload;
			ApplicationModel.LocationDeleted += reload;
			ApplicationModel.StatusAdded += reload;
			ApplicationModel.StatusEdited += reload;
			ApplicationModel.StatusDeleted += reload;
			ApplicationModel.ConditionAdded += reload;
			ApplicationModel.ConditionEdited += reload;
			ApplicationModel.ConditionDeleted += reload;
			// The one handler serves all thirteen events, since every change just reloads the list
			// shown.
			ApplicationModel.ConnectionStringChanged += reload;
		}

		/// <summary>Leaves the model's events, which would keep a closed window alive.</summary>
		protected override void Dispose(bool disposing)
		{
			ApplicationModel.FilterTypeChanged -= new EventHandler(ApplicationModel_FilterTypeChanged);
			// A new delegate on the same method and instance compares equal, so the handlers added
			// in the constructor come off.
			EventHandler reload = new EventHandler(LoadLookUps);
			ApplicationModel.CategoryAdded -= reload;
			ApplicationModel.CategoryEdited -= reload;
			ApplicationModel.CategoryDeleted -= reload;
			ApplicationModel.LocationAdded -= reload;
			ApplicationModel.LocationEdited -= reload;
			ApplicationModel.LocationDeleted -= reload;
			ApplicationModel.StatusAdded -= reload;
			ApplicationModel.StatusEdited -= reload;
			ApplicationModel.StatusDeleted -= reload;
			ApplicationModel.ConditionAdded -= reload;
			ApplicationModel.ConditionEdited -= reload;
			ApplicationModel.ConditionDeleted -= reload;
			ApplicationModel.ConnectionStringChanged -= reload;
			base.Dispose(disposing);
		}

		/// <summary>Shows the entries of the chosen lookup list.</summary>
		private void LoadLookUps(object sender, EventArgs e)
		{
			this.listLookUps.Items.Clear();
			// With no kind chosen yet, the combo's text matches no list and the box stays empty.
			this.listLookUps.Items.AddRange(InventoryGeneralControl.LookUpFields(this.cboLookUpKind.Text));
		}

		private void ApplicationModel_FilterTypeChanged(object sender, EventArgs e)
		{
			// Selecting the matching kind raises SelectedIndexChanged, which writes the type back
			// to the model and reloads the browser.
			this.cboLookUpKind.SelectedItem = ApplicationModel.FilterType;
		}

		private void cboLookUpKind_SelectedIndexChanged(object sender, EventArgs e)
		{
			ApplicationModel.FilterType = this.cboLookUpKind.Text;
			LoadLookUps(sender, e);
		}

		private void listLookUps_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A reload that clears the selection gives null here, and the filter and the edit box
			// keep their last values.
			LookUpField entry = this.listLookUps.SelectedItem as LookUpField;
			if (entry != null)
			{
				this.txtLookUp.Text = entry.Description;
				ApplicationModel.SelectedFilterText = entry.Description;
				ApplicationModel.SelectedFilterValue = entry.Value;
			}
		}

		private void btnAddLookUp_Click(object sender, EventArgs e)
		{
			// The new entry carries key 0 and the typed text; with no kind chosen, no case matches
			// and nothing is added.
			LookUpField entry = new LookUpField(0, this.txtLookUp.Text);
			switch (this.cboLookUpKind.Text)
			{
				case "Category": ApplicationModel.AddCategory(entry); break;
				case "Location": ApplicationModel.AddLocation(entry); break;
				case "Status": ApplicationModel.AddStatus(entry); break;
				case "Condition": ApplicationModel.AddCondition(entry); break;
			}
		}

		private void btnRenameLookUp_Click(object sender, EventArgs e)
		{
			LookUpField entry = this.listLookUps.SelectedItem as LookUpField;
			if (entry == null)
			{
				return;
			}
			// The renamed copy keeps the old key, so the model gets both the entry as listed and
			// its new text.
			LookUpField renamed = new LookUpField(entry.Value, this.txtLookUp.Text);
			switch (this.cboLookUpKind.Text)
			{
				case "Category": ApplicationModel.EditCategory(entry, renamed); break;
				case "Location": ApplicationModel.EditLocation(entry, renamed); break;
				case "Status": ApplicationModel.EditStatus(entry, renamed); break;
				case "Condition": ApplicationModel.EditCondition(entry, renamed); break;
			}
		}

		private void btnDeleteLookUp_Click(object sender, EventArgs e)
		{
			LookUpField entry = this.listLookUps.SelectedItem as LookUpField;
			if (entry == null)
			{
				return;
			}
			switch (this.cboLookUpKind.Text)
			{
				case "Category": ApplicationModel.DeleteCategory(entry); break;
				case "Location": ApplicationModel.DeleteLocation(entry); break;
				case "Status": ApplicationModel.DeleteStatus(entry); break;
				case "Condition": ApplicationModel.DeleteCondition(entry); break;
			}
		}

		private void toolStripButtonOpen_Click(object sender, EventArgs e)
		{
			// Cancelling the dialog leaves the model's database path unchanged.
			if (this.openDatabaseDialog.ShowDialog() == DialogResult.OK)
			{
				ApplicationModel.DatabasePath = this.openDatabaseDialog.FileName;
			}
		}

		private void toolStripButtonNew_Click(object sender, EventArgs e)
		{
			ApplicationModel.ClearForm();
		}

		private void toolStripButtonSave_Click(object sender, EventArgs e)
		{
			ApplicationModel.SaveInventoryItem();
		}

		/// <summary>
		/// Docked controls are laid out from the last added to the first. So the toolbar takes the
		/// top, the browser the left and the item panel the right, and then the inventory list
		/// fills the rest. The browser panel stacks its combo and edit panel the same way around
		/// its list.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolStripMain = new ToolStrip();
			this.toolStripButtonOpen = new ToolStripButton();
			this.toolStripButtonNew = new ToolStripButton();
			this.toolStripButtonSave = new ToolStripButton();
			this.openDatabaseDialog = new OpenFileDialog();
			this.panelBrowser = new Panel();
			this.cboLookUpKind = new ComboBox();
			this.listLookUps = new ListBox();
			this.panelLookUpEdit = new Panel();
			this.txtLookUp = new TextBox();
			this.btnAddLookUp = new Button();
			this.btnRenameLookUp = new Button();
			this.btnDeleteLookUp = new Button();
			this.panelItem = new Panel();
			this.InventoryGeneral = new InventoryGeneralControl();
			this.tableDetails = new TableLayoutPanel();
			this.txtManufacturerPhone = new TextBox();
			this.txtManufacturerWebsite = new TextBox();
			this.txtWarrantyExpirationDate = new DateTimePicker();
			this.txtWarrantyInformation = new TextBox();
			this.txtNotes = new TextBox();
			this.panelFiles = new Panel();
			this.FileAttachmentControl = new FileAttachments();
			this.inventoryPictureControl2 = new InventoryPictureControl();
			// Created last: when the database changes, the list reloads and selects an item after the
			// item form's lists and the picture control have followed the change.
			this.InventoryList = new InventorySummaryListViewControl();
			this.SuspendLayout();
			// 
			// toolStripMain
			// 
			this.toolStripMain.Items.AddRange(new ToolStripItem[] { this.toolStripButtonOpen, this.toolStripButtonNew, this.toolStripButtonSave });
			this.toolStripMain.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStripButtonOpen.Text = "Open database...";
			this.toolStripButtonOpen.Click += new EventHandler(this.toolStripButtonOpen_Click);
			this.toolStripButtonNew.Text = "New";
			this.toolStripButtonNew.Click += new EventHandler(this.toolStripButtonNew_Click);
			this.toolStripButtonSave.Text = "Save";
			this.toolStripButtonSave.Click += new EventHandler(this.toolStripButtonSave_Click);
			this.openDatabaseDialog.Filter = "Home Manager databases|*.fdb|All files|*.*";
			// 
			// panelBrowser: the lookup lists
			// 
			this.cboLookUpKind.Dock = DockStyle.Top;
			this.cboLookUpKind.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboLookUpKind.Items.AddRange(new object[] { "Category", "Location", "Status", "Condition" });
			this.cboLookUpKind.SelectedIndexChanged += new EventHandler(this.cboLookUpKind_SelectedIndexChanged);
			this.listLookUps.Dock = DockStyle.Fill;
			this.listLookUps.IntegralHeight = false;
			this.listLookUps.SelectedIndexChanged += new EventHandler(this.listLookUps_SelectedIndexChanged);
			this.txtLookUp.Dock = DockStyle.Top;
			this.btnAddLookUp.Text = "Add";
			this.btnAddLookUp.Location = new Point(0, 24);
			this.btnAddLookUp.Size = new Size(64, 24);
			this.btnAddLookUp.Click += new EventHandler(this.btnAddLookUp_Click);
			this.btnRenameLookUp.Text = "Rename";
			this.btnRenameLookUp.Location = new Point(68, 24);
			this.btnRenameLookUp.Size = new Size(64, 24);
			this.btnRenameLookUp.Click += new EventHandler(this.btnRenameLookUp_Click);
			this.btnDeleteLookUp.Text = "Delete";
			this.btnDeleteLookUp.Location = new Point(136, 24);
			this.btnDeleteLookUp.Size = new Size(64, 24);
			this.btnDeleteLookUp.Click += new EventHandler(this.btnDeleteLookUp_Click);
			this.panelLookUpEdit.Controls.AddRange(new Control[] { this.btnAddLookUp, this.btnRenameLookUp, this.btnDeleteLookUp, this.txtLookUp });
			this.panelLookUpEdit.Dock = DockStyle.Bottom;
			this.panelLookUpEdit.Height = 52;
			this.panelBrowser.Controls.AddRange(new Control[] { this.listLookUps, this.panelLookUpEdit, this.cboLookUpKind });
			this.panelBrowser.Dock = DockStyle.Left;
			this.panelBrowser.Width = 204;
			// 
			// InventoryList
			// 
			this.InventoryList.Dock = DockStyle.Fill;
			// 
			// panelItem: the item form, its details, attachments and pictures
			// 
			this.InventoryGeneral.Dock = DockStyle.Top;
			this.txtWarrantyExpirationDate.Format = DateTimePickerFormat.Short;
			this.txtWarrantyExpirationDate.ShowCheckBox = true;
			this.txtWarrantyInformation.Multiline = true;
			this.txtWarrantyInformation.Height = 40;
			this.txtNotes.Multiline = true;
			this.txtNotes.Height = 40;
			this.tableDetails.ColumnCount = 2;
			this.tableDetails.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
			this.tableDetails.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableDetails.Dock = DockStyle.Top;
			this.tableDetails.Height = 190;
			InventoryGeneralControl.AddRow(this.tableDetails, "Manufacturer phone", this.txtManufacturerPhone);
			InventoryGeneralControl.AddRow(this.tableDetails, "Manufacturer website", this.txtManufacturerWebsite);
			InventoryGeneralControl.AddRow(this.tableDetails, "Warranty expires", this.txtWarrantyExpirationDate);
			InventoryGeneralControl.AddRow(this.tableDetails, "Warranty information", this.txtWarrantyInformation);
			InventoryGeneralControl.AddRow(this.tableDetails, "Notes", this.txtNotes);
			this.FileAttachmentControl.Dock = DockStyle.Left;
			this.FileAttachmentControl.Width = 170;
			this.inventoryPictureControl2.Dock = DockStyle.Fill;
			this.panelFiles.Controls.AddRange(new Control[] { this.inventoryPictureControl2, this.FileAttachmentControl });
			this.panelFiles.Dock = DockStyle.Fill;
			this.panelItem.Controls.AddRange(new Control[] { this.panelFiles, this.tableDetails, this.InventoryGeneral });
			this.panelItem.Dock = DockStyle.Right;
			this.panelItem.Width = 420;
			// 
			// inventoryForm
			// 
			this.ClientSize = new Size(1000, 760);
			this.Controls.AddRange(new Control[] { this.InventoryList, this.panelItem, this.panelBrowser, this.toolStripMain });
			this.Name = "inventoryForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Home Manager";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

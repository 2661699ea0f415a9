/*
 * Holds the form fields of one inventory item and fills its four combo boxes from the database
 * tables behind them. At construction every combo is loaded at once, so the database has to be
 * open before the control is built. Afterwards each combo reloads alone when the model raises an
 * added, edited or deleted event for its list, and all four reload when the connection string
 * changes. Dispose removes the same handlers. LookUpFields and AddRow are static, so the main
 * window reuses them for its browser list and its details table.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TelreRo.Common.BLL;
using TelreRo.HomeManager.BLL;

namespace TelreRo.HomeManager.UserControls
{
	/// <summary>
	/// The general fields of an inventory item, with the lookup lists in combo boxes that reload when
	/// their list or the database changes. formmode is "New" for an item not saved yet, "Edit" otherwise.
	/// </summary>
	public class InventoryGeneralControl : UserControl
	{
		public string formmode = "New";

		public TextBox txtDescription;
		public TextBox txtBrand;
		public TextBox txtModel;
		public TextBox txtSerial;
		public ComboBox cboCategory;
		public ComboBox cboLocation;
		public ComboBox cboStatus;
		public ComboBox cboCondition;
		public DateTimePicker dtPurchaseDate;
		public TextBox txtPurchasedAt;
		public TextBox currPurchasePrice;
		public TextBox currCurrentValue;
		public TextBox currReplacementValue;
		private TableLayoutPanel tableFields;
		/// <summary>
		/// Kept in fields so that Dispose removes the same delegates the constructor added.
		/// </summary>
		private EventHandler categoryChanged, locationChanged, statusChanged, conditionChanged;

		public InventoryGeneralControl()
		{
			InitializeComponent();
			LoadAllLookUps(null, null);
			categoryChanged = delegate { LoadLookUps(cboCategory, "Category"); };
			locationChanged = delegate { LoadLookUps(cboLocation, "Location"); };
			statusChanged = delegate { LoadLookUps(cboStatus, "Status"); };
			conditionChanged = delegate { LoadLookUps(cboCondition, "Condition"); };
			ApplicationModel.CategoryAdded += categoryChanged;
			ApplicationModel.CategoryEdited += categoryChanged;
			ApplicationModel.CategoryDeleted += categoryChanged;
			ApplicationModel.LocationAdded += locationChanged;
			ApplicationModel.LocationEdited += locationChanged;
			ApplicationModel.LocationDeleted += locationChanged;
			ApplicationModel.StatusAdded += statusChanged;
			ApplicationModel.StatusEdited += statusChanged;
			ApplicationModel.StatusDeleted += statusChanged;
			ApplicationModel.ConditionAdded += conditionChanged;
			ApplicationModel.ConditionEdited += conditionChanged;
			ApplicationModel.ConditionDeleted += conditionChanged;
			ApplicationModel.ConnectionStringChanged += new EventHandler(LoadAllLookUps);
		}

		/// <summary>Leaves the model's events, which would keep a closed window's control alive.</summary>
		protected override void Dispose(bool disposing)
		{
			ApplicationModel.CategoryAdded -= categoryChanged;
			ApplicationModel.CategoryEdited -= categoryChanged;
			ApplicationModel.CategoryDeleted -= categoryChanged;
			ApplicationModel.LocationAdded -= locationChanged;
			ApplicationModel.LocationEdited -= locationChanged;
			ApplicationModel.LocationDeleted -= locationChanged;
			ApplicationModel.StatusAdded -= statusChanged;
			ApplicationModel.StatusEdited -= statusChanged;
			ApplicationModel.StatusDeleted -= statusChanged;
			ApplicationModel.ConditionAdded -= conditionChanged;
			ApplicationModel.ConditionEdited -= conditionChanged;
			ApplicationModel.ConditionDeleted -= conditionChanged;
			// A new delegate on the same method and instance compares equal to the one added, so
			// this removes it.
			ApplicationModel.ConnectionStringChanged -= new EventHandler(LoadAllLookUps);
			base.Dispose(disposing);
		}

		/// <summary>
		/// The entries of a lookup list, "Category", "Location", "Status" or "Condition", in key order.
		/// </summary>
		public static LookUpField[] LookUpFields(string kind)
		{
			ArrayList fields = new ArrayList();
			switch (kind)
			{
				case "Category":
					AssetTypes types = new AssetTypes();
					// The do-while reads the current row before moving, so it relies on LoadAll
					// leaving the first row current; when LoadAll returns false, nothing is added.
					if (types.LoadAll()) do fields.Add(new LookUpField(types.AssetTypeID, types.Description)); while (types.MoveNext());
					break;
				case "Location":
					Locations locations = new Locations();
					if (locations.LoadAll()) do fields.Add(new LookUpField(locations.LocationID, locations.Description)); while (locations.MoveNext());
					break;
				case "Status":
					StatusValues statuses = new StatusValues();
					if (statuses.LoadAll()) do fields.Add(new LookUpField(statuses.StatusID, statuses.StatusDescription)); while (statuses.MoveNext());
					break;
				case "Condition":
					Conditions conditions = new Conditions();
					if (conditions.LoadAll()) do fields.Add(new LookUpField(conditions.ConditionID, conditions.ConditionDescription)); while (conditions.MoveNext());
					break;
			}
			// A kind that is not one of the four matches no case and yields an empty array.
			return (LookUpField[])fields.ToArray(typeof(LookUpField));
		}

		/// <summary>Refills a combo box, keeping its entry selected, or the first when it had none.</summary>
		private static void LoadLookUps(ComboBox combo, string kind)
		{
			object selected = combo.SelectedItem;
			combo.Items.Clear();
			combo.Items.AddRange(LookUpFields(kind));
			// LookUpField equality is by key, so the old entry finds its fresh copy: with key 3
			// selected as "Kitchen" and renamed "Galley", the new key 3 entry is selected; a
			// deleted key leaves SelectedIndex at -1.
			combo.SelectedItem = selected;
			// Falling back to the first entry keeps a value in the combo whenever the list has
			// one; an empty list leaves nothing selected.
			if (combo.SelectedIndex < 0 && combo.Items.Count > 0)
			{
				combo.SelectedIndex = 0;
			}
		}

		private void LoadAllLookUps(object sender, EventArgs e)
		{
			LoadLookUps(cboCategory, "Category");
			LoadLookUps(cboLocation, "Location");
			LoadLookUps(cboStatus, "Status");
			LoadLookUps(cboCondition, "Condition");
		}

		/// <summary>Adds a row of a label and its field to a two-column table.</summary>
		public static void AddRow(TableLayoutPanel table, string label, Control field)
		{
			Label text = new Label();
			text.Text = label;
			text.AutoSize = true;
			text.Anchor = AnchorStyles.Left;
			field.Dock = DockStyle.Fill;
			// RowCount serves as the next free row: the first call on an empty table uses row 0
			// and raises the count to 1.
			table.Controls.Add(text, 0, table.RowCount);
			table.Controls.Add(field, 1, table.RowCount);
			table.RowCount++;
		}

		private void InitializeComponent()
		{
			this.tableFields = new TableLayoutPanel();
			this.txtDescription = new TextBox();
			this.txtBrand = new TextBox();
			this.txtModel = new TextBox();
			this.txtSerial = new TextBox();
			this.cboCategory = new ComboBox();
			this.cboLocation = new ComboBox();
			this.cboStatus = new ComboBox();
			this.cboCondition = new ComboBox();
			this.dtPurchaseDate = new DateTimePicker();
			this.txtPurchasedAt = new TextBox();
			this.currPurchasePrice = new TextBox();
			this.currCurrentValue = new TextBox();
			this.currReplacementValue = new TextBox();
			this.tableFields.SuspendLayout();
			this.SuspendLayout();
			this.cboCategory.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboLocation.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboStatus.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboCondition.DropDownStyle = ComboBoxStyle.DropDownList;
			this.dtPurchaseDate.Format = DateTimePickerFormat.Short;
			this.tableFields.ColumnCount = 2;
			this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
			this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableFields.Dock = DockStyle.Fill;
			AddRow(this.tableFields, "Description", this.txtDescription);
			AddRow(this.tableFields, "Brand", this.txtBrand);
			AddRow(this.tableFields, "Model", this.txtModel);
			AddRow(this.tableFields, "Serial number", this.txtSerial);
			AddRow(this.tableFields, "Category", this.cboCategory);
			AddRow(this.tableFields, "Location", this.cboLocation);
			AddRow(this.tableFields, "Status", this.cboStatus);
			AddRow(this.tableFields, "Condition", this.cboCondition);
			AddRow(this.tableFields, "Purchase date", this.dtPurchaseDate);
			AddRow(this.tableFields, "Purchased at", this.txtPurchasedAt);
			AddRow(this.tableFields, "Purchase price", this.currPurchasePrice);
			AddRow(this.tableFields, "Current value", this.currCurrentValue);
			AddRow(this.tableFields, "Replacement value", this.currReplacementValue);
			this.Controls.Add(this.tableFields);
			this.Name = "InventoryGeneralControl";
			this.Size = new System.Drawing.Size(340, 370);
			this.tableFields.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}

/*
 * Shows a filtered list of inventory assets and keeps it in step with a shared ApplicationModel.
 * The parameterless LoadListView reads the model's FilterType and SelectedFilterValue, queries
 * Assets with a matching where clause, and passes the result to LoadListView(Assets), which fills
 * the rows and selects the first one. Selecting a row writes its ID back to
 * ApplicationModel.SelectedAssetID. Model events for filter changes, asset add/edit/delete and
 * connection changes trigger reloads; add and edit also reselect the current asset. Deleting,
 * copying and file drops are passed on to the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Globalization;

using TelreRo.UI;
using TelreRo.UI.Controls;
using TelreRo.HomeManager.BLL;


namespace TelreRo.HomeManager.UserControls
    {
    public class InventorySummaryListViewControl : UserControl
        {
        #region Events
        public event MouseEventHandler ListMouseDown;
        public event EventHandler NewItem;
        #endregion Events

        #region Constructors
        /// <summary>
        /// InitializeComponent must run first because it creates listView1, which
        /// initializeListView then configures. The model subscriptions made here are removed again
        /// in Dispose.
        /// </summary>
        public InventorySummaryListViewControl()
            {
            InitializeComponent();
            initializeListView();
            ApplicationModel.SelectedFilterValueChanged += new EventHandler(ApplicationModel_SelectedFilterValueChanged);
            ApplicationModel.AssetDeleted += new EventHandler(ApplicationModel_AssetDeleted);
            ApplicationModel.AssetAdded += new EventHandler(ApplicationModel_AssetAdded);
            ApplicationModel.AssetEdited += new EventHandler(ApplicationModel_AssetEdited);
            ApplicationModel.ConnectionStringChanged += new EventHandler(ApplicationModel_ConnectionStringChanged);
            }
        #endregion Constructors

        #region Instance Members
        private string searchtext;
        #endregion Instance Members

        #region Properties
        public string SearchText
            {
            get { return this.searchtext; }
            set { this.searchtext = value; }
            }
        /// <summary>
        /// Exposes the inner list so callers can work with its items and selection directly.
        /// </summary>
        public KZListView InventorySummaryListView
            {
            get { return this.listView1; }
            }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Reloads from the model, then selects the row whose ID text equals selectedItemNumber,
        /// for example 42 when asset 42 was just added or edited. The IDs are parsed with the
        /// invariant culture, matching how LoadListView(Assets) formats them. The loop stops at the
        /// first match. If nothing matches, no row is selected.
        /// </summary>
        public void LoadListView(int selectedItemNumber)
            {
            LoadListView();
            // Clears the first-row selection that LoadListView(Assets) makes, so that only the
            // requested row ends up selected.
            listView1.SelectedItems.Clear();
            foreach (ListViewItem listitem in listView1.Items)
                {
                if (listitem != null)
                    {
                    if ((Convert.ToInt32(listitem.Text, CultureInfo.InvariantCulture) == selectedItemNumber) && (!listitem.Selected && !listitem.Focused))
                        {
                        this.listView1.Focus();
                        listitem.Selected = true;
                        break;
                        }
                    }
                }
            }
        /// <summary>
        /// Rebuilds every row from an already loaded Assets collection. Each row has the asset ID
        /// as its Text, the trimmed description, and a third cell with the category or location
        /// name, depending on FilterType. For any other FilterType the third cell is left out.
        /// </summary>
        public void LoadListView(TelreRo.HomeManager.BLL.Assets assets)
            {
            try
                {
                this.listView1.BeginUpdate();
                this.listView1.Items.Clear();
                // The do/while reads the current row before calling MoveNext, so the RowCount
                // check keeps it from reading when the result is empty.
                if (assets.RowCount > 0)
                    {
                    do
                        {
                        ListViewItem item = new ListViewItem(assets.AssetID.ToString(CultureInfo.InvariantCulture));
                        item.SubItems.Add(assets.Description.TrimEnd());
                        switch (ApplicationModel.FilterType)
                            {
                            case "Category":
                                item.SubItems.Add(assets.Category);
                                break;
                            case "Location":
                                item.SubItems.Add(assets.Location);
                                break;
                            default:
                                break;
                            }
                        this.listView1.Items.Add(item);
                        }
                        while (assets.MoveNext());
                    }
                // The third column's header is renamed to the active filter type, so the
                // "Location" header set in initializeListView changes to match.
                this.listView1.Columns[2].Text = ApplicationModel.FilterType;
                this.listView1.AlternateListViewColors();
                }
            finally
                {
                this.listView1.EndUpdate();
                if (this.listView1.Items.Count > 0)
                    {
                    this.listView1.Focus();
                    this.listView1.Items[0].Selected = true;
                    }
                else
                    {
                    ApplicationModel.ClearForm();
                    }
                }
            }
        /// <summary>
        /// Turns the model's current filter into an equality condition on AssetType_ID for
        /// "Category" or Location_ID for "Location". Any other filter type sets no condition before
        /// loading.
        /// </summary>
        private void LoadListView()
            {
            TelreRo.HomeManager.BLL.Assets assets = new TelreRo.HomeManager.BLL.Assets();
            switch (ApplicationModel.FilterType)
                {
                case "Category":
                    {
                    assets.Where.AssetType_ID.Value = ApplicationModel.SelectedFilterValue;
                    assets.Where.AssetType_ID.Operator = MyGeneration.dOOdads.WhereParameter.Operand.Equal;
                    break;
                    }
                case "Location":
                    {
                    assets.Where.Location_ID.Value = ApplicationModel.SelectedFilterValue;
                    assets.Where.Location_ID.Operator = MyGeneration.dOOdads.WhereParameter.Operand.Equal;
                    break;
                    }
                default:
                    {
                    break;
                    }
                }
            assets.Query.Load();
            this.LoadListView(assets);
            }
        /// <summary>
        /// Hidden column 0 holds the asset ID. With width 0 it takes no space, but its text is
        /// still what selection, deletion and drag code read. For a 328-pixel list, the description
        /// column is 164 wide and the third column is 124.
        /// </summary>
        private void initializeListView()
            {
            this.listView1.Clear();
            this.listView1.Columns.Add("ID", -1, HorizontalAlignment.Left);
            this.listView1.Columns.Add("Description", -1, HorizontalAlignment.Left);
            this.listView1.Columns.Add("Location", -1, HorizontalAlignment.Left);
            this.listView1.Columns[0].Width = 0;
            this.listView1.Columns[1].Width = this.listView1.Width / 2;
            this.listView1.Columns[2].Width = (this.listView1.Width / 2) - 40;
            this.listView1.KeyDown += new KeyEventHandler(listView1_KeyDown);
            this.listView1.MouseDown += new MouseEventHandler(listView1_MouseDown);
            }
        #endregion Methods

        #region Menu Items and Event Handlers
        /// <summary>
        /// The Delete key starts the same confirmed delete as the context menu, but only when at
        /// least one row is selected.
        /// </summary>
        private void listView1_KeyDown(object sender, KeyEventArgs e)
            {
            if (e.KeyCode == Keys.Delete && this.listView1.SelectedItems.Count > 0)
                {
                this.DeleteCurrentAsset();
                }
            }
        /// <summary>
        /// Forwards mouse presses on the list to ListMouseDown subscribers, passing this control as
        /// the sender.
        /// </summary>
        private void listView1_MouseDown(object sender, MouseEventArgs e)
            {
            if (ListMouseDown != null)
                {
                ListMouseDown(this, e);
                }
            }
        /// <summary>
        /// Publishes the first selected row's ID. When the selection becomes empty, the model's
        /// SelectedAssetID is left unchanged.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
            {
            if (listView1.SelectedItems.Count > 0)
                {
                ApplicationModel.SelectedAssetID = Convert.ToInt32(listView1.SelectedItems[0].Text);
                }
            }

        /// <summary>
        /// The model subscriptions are removed whether or not disposing is true, so the model stops
        /// calling into a disposed control. Removing a new delegate works because delegates with
        /// the same target and method compare equal.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                if (components != null)
                    {
                    components.Dispose();
                    }
                }
            ApplicationModel.SelectedFilterValueChanged -= new EventHandler(ApplicationModel_SelectedFilterValueChanged);
            ApplicationModel.AssetDeleted -= new EventHandler(ApplicationModel_AssetDeleted);
            ApplicationModel.AssetAdded -= new EventHandler(ApplicationModel_AssetAdded);
            ApplicationModel.AssetEdited -= new EventHandler(ApplicationModel_AssetEdited);
            ApplicationModel.ConnectionStringChanged -= new EventHandler(ApplicationModel_ConnectionStringChanged);
            base.Dispose(disposing);
            }
        /// <summary>
        /// Builds the Delete and Copy-to-new context menu, docks a details-view list inside a
        /// panel, and wires drag-drop and selection-change handlers.
        /// </summary>
        private void InitializeComponent()
            {
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemCopyToNew = new System.Windows.Forms.MenuItem();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.listView1 = new TelreRo.UI.Controls.KZListView();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDelete,
            this.menuItemCopyToNew});
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 0;
            this.menuItemDelete.Text = "Delete...";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItemCopyToNew
            // 
            this.menuItemCopyToNew.Index = 1;
            this.menuItemCopyToNew.Text = "Copy to new...";
            this.menuItemCopyToNew.Click += new System.EventHandler(this.menuItemCopyToNew_Click);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.listView1);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel1.Size = new System.Drawing.Size(328, 208);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // listView1
            // 
            this.listView1.AllowColumnReorder = true;
            this.listView1.AllowDrop = true;
            this.listView1.AutoArrange = false;
            this.listView1.BackColor = System.Drawing.Color.White;
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.ContextMenu = this.contextMenu1;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(328, 208);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
            this.listView1.DragOver += new System.Windows.Forms.DragEventHandler(this.listView1_DragOver);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // InventorySummaryListViewControl
            // 
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "InventorySummaryListViewControl";
            this.Size = new System.Drawing.Size(328, 208);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

            }
        private void menuItemNew_Click(object sender, EventArgs e)
            {
            if (this.NewItem != null)
                {
                this.NewItem(this, null);
                }
            }
        private void menuItemDelete_Click(object sender, EventArgs e)
            {
            DeleteCurrentAsset();
            }
        private ContextMenu contextMenu1;
        private MenuItem menuItemDelete;
        private MenuItem menuItemCopyToNew;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private TelreRo.UI.Controls.KZListView listView1;
        private System.ComponentModel.Container components;
        #endregion Menu Items and Event Handlers

        /// <summary>
        /// Asks for confirmation once, then asks the model to delete each selected asset by the ID
        /// in its hidden first column. If the user answers anything but Yes, nothing is deleted.
        /// </summary>
        private void DeleteCurrentAsset()
            {
            if (TelreRo.Common.Forms.MessageBoxYesNoQuestion.Show("Are you sure you want to delete the selected inventory item(s)?", "Confirm delete") == DialogResult.Yes)
                {
                foreach (ListViewItem item in listView1.SelectedItems)
                    {
                    ApplicationModel.DeleteAsset(Convert.ToInt32(item.Text));
                    }
                }
            if (listView1.Items.Count == 0)
                {
                listView1_SelectedIndexChanged(null, null);
                }
            }

        private void ApplicationModel_SelectedFilterValueChanged(object sender, EventArgs e)
            {
            this.LoadListView();
            }
        private void ApplicationModel_AssetDeleted(object sender, EventArgs e)
            {
            this.LoadListView();
            }
        /// <summary>
        /// After an add or edit, the list reloads and reselects the model's current asset, so the
        /// user stays on that item rather than jumping to the first row.
        /// </summary>
        private void ApplicationModel_AssetAdded(object sender, EventArgs e)
            {
            this.LoadListView(ApplicationModel.SelectedAssetID);
            }
        private void ApplicationModel_AssetEdited(object sender, EventArgs e)
            {
            this.LoadListView(ApplicationModel.SelectedAssetID);
            }
        /// <summary>
        /// The copy is done by ApplicationModel from its current asset, which is the last row this
        /// list published through SelectedIndexChanged.
        /// </summary>
        private void menuItemCopyToNew_Click(object sender, EventArgs e)
            {
            ApplicationModel.CopyCurrentAssetToNew();
            }

        /// <summary>
        /// Dropped files become new assets. Each lookup collection is fully loaded, and the ID from
        /// the row it is positioned on afterwards becomes the default location, type, condition and
        /// status. Drops that carry no file list are ignored.
        /// </summary>
        private void listView1_DragDrop(object sender, DragEventArgs e)
            {
            if (e.Data.GetDataPresent("FileDrop"))
                {
                string[] fileNames = (string[])e.Data.GetData("FileDrop");
                int LocationID;
                int AssetTypeID;
                int ConditionID;
                int StatusID;

                TelreRo.HomeManager.BLL.Locations dl = new TelreRo.HomeManager.BLL.Locations();
                dl.LoadAll();
                LocationID = dl.LocationID;

                TelreRo.HomeManager.BLL.AssetTypes dat = new TelreRo.HomeManager.BLL.AssetTypes();
                dat.LoadAll();
                AssetTypeID = dat.AssetTypeID;

                TelreRo.HomeManager.BLL.Conditions dCond = new TelreRo.HomeManager.BLL.Conditions();
                dCond.LoadAll(); 
                ConditionID = dCond.ConditionID;

                TelreRo.HomeManager.BLL.StatusValues dStat = new TelreRo.HomeManager.BLL.StatusValues();
                dStat.LoadAll();
                StatusID = dStat.StatusID;

                ApplicationModel.AddNewAsset(fileNames, LocationID, AssetTypeID, ConditionID, StatusID);
                }
            }

        /// <summary>
        /// Every drag over the list is offered the Copy effect, whatever data it carries.
        /// </summary>
        private void listView1_DragOver(object sender, DragEventArgs e)
            {
            e.Effect = DragDropEffects.Copy;
            }
        private bool mousedown;
        private void listView1_MouseMove(object sender, MouseEventArgs e)
            {
            if (!mousedown)
                return;
            listView1.DoDragDrop(this.GetItemText(), DragDropEffects.Move); //Start to drag & drop.
            }
        private void listView1_MouseDown_1(object sender, MouseEventArgs e)
            {
            mousedown = true;
            }
        private void listView1_MouseUp(object sender, MouseEventArgs e)
            {
            mousedown = false;
            }
        /// <summary>
        /// Joins the IDs of the selected rows with commas and drops the final comma, for example
        /// IDs 3 and 7 give "3,7". With no selection it returns an empty string.
        /// </summary>
        private string GetItemText()
            {
            string str = string.Empty;
            foreach (ListViewItem item in this.listView1.SelectedItems)
                {
                str += item.Text + ",";
                }
            if (str.Length > 0)
                {
                str = str.Substring(0, str.Length - 1);
                }
            return str;
            }

        /// <summary>
        /// Existing rows are cleared before reloading, so rows loaded from the previous data source
        /// are not left on screen.
        /// </summary>
        private void ApplicationModel_ConnectionStringChanged(object sender, EventArgs e)
            {
            this.listView1.Items.Clear();
            this.LoadListView();
            }
        }
    }

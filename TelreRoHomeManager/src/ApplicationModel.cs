/*
 * Keeps the inventory screen's shared state (filter type, filter value and text, selected asset,
 * and the open inventoryForm) in static fields, and moves data between that form and the dOOdads
 * entity classes. Lookup records (categories, locations, statuses, conditions) and assets are
 * added, edited or deleted through entity objects, and each change raises a static event so
 * listeners can refresh. Saving an asset reads every input control on InventoryForm, so
 * InventoryForm must be assigned before any asset method runs. Setting SelectedAssetID above zero
 * reloads the form from the database. ClearForm sets formmode to "New" and LoadSelectedAsset sets
 * it to "Edit", and SaveInventoryItem uses that mode to choose between insert and update.
 */
#region Using References
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.Mail;
using System.Windows.Forms;
using System.Security.Cryptography;

using MyGeneration.dOOdads;
using Microsoft.Win32;

using TelreRo.Common;
using TelreRo.Common.DAL;
using TelreRo.Common.BLL;

using TelreRo.HomeManager.Properties;
using TelreRo.HomeManager.BLL;
using TelreRo.HomeManager.DAL;
using TelreRo.Common.Forms;
#endregion

namespace TelreRo.HomeManager
{
    /// <summary>
    /// All members are static, so the filter, the selection and the form reference are shared by
    /// every caller in the process and live as long as it does.
    /// </summary>
    public class ApplicationModel
    {
        #region Event Handlers

        /// <summary>
        /// Occurs when the database path is changed.
        /// </summary>
        public static event EventHandler ConnectionStringChanged;

        /// <summary>
        /// Occurs when the filter type is changed.
        /// </summary>
        public static event EventHandler FilterTypeChanged;

        /// <summary>
        /// Occurs when the selected filter value is changed.
        /// </summary>
        public static event EventHandler SelectedFilterValueChanged;

        /// <summary>
        /// Occurs when the selected asset ID is changed.
        /// </summary>
        public static event EventHandler SelectedAssetIDChanged;

        /// <summary>
        /// Occurs when new asset is added.
        /// </summary>
        public static event EventHandler AssetAdded;

        /// <summary>
        /// Occurs when new category is added.
        /// </summary>
        public static event EventHandler CategoryAdded;

        /// <summary>
        /// Occurs when new location is added.
        /// </summary>
        public static event EventHandler LocationAdded;

        /// <summary>
        /// Occurs when new status is added.
        /// </summary>
        public static event EventHandler StatusAdded;

        /// <summary>
        /// Occurs when new condition is added.
        /// </summary>
        public static event EventHandler ConditionAdded;

        /// <summary>
        /// Occurs when new category is edited.
        /// </summary>
        public static event EventHandler CategoryEdited;

        /// <summary>
        /// Occurs when new location is edited.
        /// </summary>
        public static event EventHandler LocationEdited;

        /// <summary>
        /// Occurs when new status is edited.
        /// </summary>
        public static event EventHandler StatusEdited;

        /// <summary>
        /// Occurs when new condition is edited.
        /// </summary>
        public static event EventHandler ConditionEdited;

        /// <summary>
        /// Occurs when new asset is edited.
        /// </summary>
        public static event EventHandler AssetEdited;

        /// <summary>
        /// Occurs when category is deleted.
        /// </summary>
        public static event EventHandler CategoryDeleted;

        /// <summary>
        /// Occurs when location is deleted.
        /// </summary>
        public static event EventHandler LocationDeleted;

        /// <summary>
        /// Occurs when status is deleted.
        /// </summary>
        public static event EventHandler StatusDeleted;

        /// <summary>
        /// Occurs when condition is deleted.
        /// </summary>
        public static event EventHandler ConditionDeleted;

        /// <summary>
        /// Occurs when asset is deleted.
        /// </summary>
        public static event EventHandler AssetDeleted;

        #endregion

        #region ApplicationModel Internal Variables

        /// <summary>
        /// Holds the grouping the browser filters by; the shown code acts on "Category" and
        /// "Location", and any other value leaves the filter out of asset defaults.
        /// </summary>
        private static string filtertype;
        /// <summary>
        /// ID of the category or location currently chosen in the browser; it is read as an
        /// AssetType_ID or a Location_ID depending on filtertype.
        /// </summary>
        private static int selectedfiltervalue;
        /// <summary>
        /// Display text that goes with selectedfiltervalue; ClearForm uses the pair to preselect
        /// the matching combo entry.
        /// </summary>
        private static string selectedfiltertext;
        /// <summary>
        /// Written through the SelectedAssetID setter, except in the bulk picture import, which
        /// writes this field directly so that no event is raised and no reload happens.
        /// </summary>
        private static int selectedassetid;

        /// <summary>
        /// The one inventory form whose controls all asset load, save and clear methods read and
        /// write.
        /// </summary>
        private static inventoryForm inventoryform;

        #endregion

        #region Public Property Definitions

        /// <summary>
        /// Gets/Sets the currently open database. Every time the database is changed the ConnectionStringChanged event is raised.
        /// </summary>
        public static string DatabasePath
        {
            // Reads back whatever path the common data layer currently holds, so it reflects the
            // last InitializeDatabase call.
            get { return TelreRo.Common.DAL.TelreRoDatabase.DatabasePath; }
            set
            {
                // The database is initialized before the event fires, so handlers that requery
                // already see the new file. The event fires even when the path is unchanged.
                EntryPoint.InitializeDatabase(new FileInfo(value));
                if (ConnectionStringChanged != null)
                {
                    // The new path string is passed as the sender.
                    ConnectionStringChanged(value, null);
                }
            }
        }

        #endregion

        #region Database Tables

        public static void AddCategory(LookUpField luf)
        {
            // AddNew starts a new row; the ID only exists after Save, which is why luf.Value is
            // assigned after it.
            AssetTypes at = new AssetTypes();
            at.AddNew();
            at.Description = luf.Description;
            at.Save();
            // Writes the generated key back into the caller's LookUpField, so the event sender
            // already carries both the ID and the description.
            luf.Value = at.AssetTypeID;
            if (CategoryAdded != null)
            {
                CategoryAdded(luf, null);
            }
        }

        public static void AddLocation(LookUpField luf)
        {
            // Same insert-then-read-key order as AddCategory, applied to the Locations table.
            Locations l = new Locations();
            l.AddNew();
            l.Description = luf.Description;
            l.Save();
            luf.Value = l.LocationID;
            if (LocationAdded != null)
            {
                LocationAdded(luf, null);
            }
        }

        public static void AddStatus(LookUpField luf)
        {
            // Status rows store their text in StatusDescription rather than Description.
            StatusValues s = new StatusValues();
            s.AddNew();
            s.StatusDescription = luf.Description;
            s.Save();
            luf.Value = s.StatusID;
            if (StatusAdded != null)
            {
                StatusAdded(luf, null);
            }
        }
        public static void AddCondition(LookUpField luf)
        {
            // Condition rows store their text in ConditionDescription.
            Conditions c = new Conditions();
            c.AddNew();
            c.ConditionDescription = luf.Description;
            c.Save();
            luf.Value = c.ConditionID;
            if (ConditionAdded != null)
            {
                ConditionAdded(luf, null);
            }
        }

        public static void DeleteCategory(LookUpField luf)
        {
            // Finds the row by luf.Value, and the delete reaches the database only on Save. The
            // deleted LookUpField is passed as the event sender.
            AssetTypes at = new AssetTypes();
            at.LoadByPrimaryKey(luf.Value);
            at.MarkAsDeleted();
            at.Save();
            if (CategoryDeleted != null)
            {
                CategoryDeleted(luf, null);
            }
        }

        public static void DeleteLocation(LookUpField luf)
        {
            // Loads by luf.Value, marks the row deleted and saves, in the same three steps as
            // DeleteCategory.
            Locations l = new Locations();
            l.LoadByPrimaryKey(luf.Value);
            l.MarkAsDeleted();
            l.Save();
            if (LocationDeleted != null)
            {
                LocationDeleted(luf, null);
            }
        }

        public static void DeleteStatus(LookUpField luf)
        {
            // Same load, mark and save sequence for a status row.
            StatusValues s = new StatusValues();
            s.LoadByPrimaryKey(luf.Value);
            s.MarkAsDeleted();
            s.Save();
            if (StatusDeleted != null)
            {
                StatusDeleted(luf, null);
            }
        }

        public static void DeleteCondition(LookUpField luf)
        {
            // Same load, mark and save sequence for a condition row.
            Conditions c = new Conditions();
            c.LoadByPrimaryKey(luf.Value);
            c.MarkAsDeleted();
            c.Save();
            if (ConditionDeleted != null)
            {
                ConditionDeleted(luf, null);
            }
        }

        public static void EditCategory(LookUpField luf, LookUpField newluf)
        {
            // The row is found by the old field's Value, and only newluf.Description is copied;
            // newluf.Value is never read. The event sender is the original luf, not newluf.
            AssetTypes at = new AssetTypes();
            at.LoadByPrimaryKey(luf.Value);
            at.Description = newluf.Description;
            at.Save();
            if (CategoryEdited != null)
            {
                CategoryEdited(luf, null);
            }
        }

        public static void EditLocation(LookUpField luf, LookUpField newluf)
        {
            // The row is found by luf.Value and only the description changes, as in EditCategory.
            Locations l = new Locations();
            l.LoadByPrimaryKey(luf.Value);
            l.Description = newluf.Description;
            l.Save();
            if (LocationEdited != null)
            {
                LocationEdited(luf, null);
            }
        }

        public static void EditStatus(LookUpField luf, LookUpField newluf)
        {
            // Only StatusDescription is rewritten; the key comes from the original luf.
            StatusValues s = new StatusValues();
            s.LoadByPrimaryKey(luf.Value);
            s.StatusDescription = newluf.Description;
            s.Save();
            if (StatusEdited != null)
            {
                StatusEdited(luf, null);
            }
        }

        public static void EditCondition(LookUpField luf, LookUpField newluf)
        {
            // Only ConditionDescription is rewritten; the key comes from the original luf.
            Conditions c = new Conditions();
            c.LoadByPrimaryKey(luf.Value);
            c.ConditionDescription = newluf.Description;
            c.Save();
            if (ConditionEdited != null)
            {
                ConditionEdited(luf, null);
            }
        }
        #endregion

        #region Inventory Browser Control

        /// <summary>
        /// Persists the choice to user settings and raises FilterTypeChanged only when the value
        /// actually differs, so assigning the same type twice causes no refresh.
        /// </summary>
        public static string FilterType
        {
            get { return filtertype; }
            set
            {
                if (filtertype != value)
                {
                    filtertype = value;
                    Settings.Default.InventoryFilter = value;
                    if (FilterTypeChanged != null)
                    {
                        FilterTypeChanged(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike FilterType there is no equality check. Every assignment, even of the same ID,
        /// updates the setting and raises SelectedFilterValueChanged.
        /// </summary>
        public static int SelectedFilterValue
        {
            get { return selectedfiltervalue; }
            set
            {
                selectedfiltervalue = value;
                Settings.Default.InventoryFilterValue = value;
                if (SelectedFilterValueChanged != null)
                {
                    SelectedFilterValueChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Plain storage with no event or setting. Callers should set it together with
        /// SelectedFilterValue, because ClearForm builds a LookUpField from the two.
        /// </summary>
        public static string SelectedFilterText
        {
            get { return selectedfiltertext; }
            set { selectedfiltertext = value; }
        }

        #endregion

        #region Inventory Items Control

        /// <summary>
        /// Gets the value of the selected asset ID. Sets the value and raises the event SelectedAssetIDChanged.
        /// </summary>
        public static int SelectedAssetID
        {
            // The setter raises SelectedAssetIDChanged before LoadSelectedAsset runs, so handlers
            // see the new ID while the form still shows the old record.
            get { return selectedassetid; }
            set
            {
                selectedassetid = value;
                if (SelectedAssetIDChanged != null)
                {
                    SelectedAssetIDChanged(null, null);
                }
                // Zero or a negative ID only updates the field and raises the event; the form is
                // neither reloaded nor cleared.
                if (value > 0)
                {
                    LoadSelectedAsset();
                }
            }
        }

        public static void DeleteAsset(int assetID)
        {
            // Loads the row by key, marks it deleted and saves. The event sender is the boxed int
            // ID, not a LookUpField.
            Assets asset = new Assets();
            asset.LoadByPrimaryKey(assetID);
            asset.MarkAsDeleted();
            asset.Save();
            if (AssetDeleted != null)
            {
                AssetDeleted(assetID, null);
            }
        }

        #endregion

        /// <summary>
        /// Must be set before SaveInventoryItem, LoadSelectedAsset or either AddNewAsset path that
        /// reads controls, because those dereference it without a null check. ClearForm is the only
        /// method that guards against null.
        /// </summary>
        public static inventoryForm InventoryForm
        {
            get { return inventoryform; }
            set { inventoryform = value; }
        }

        public static void SaveInventoryItem()
        {
            // Only the category and location combos are checked here; LoadAssetProperties later
            // casts the status and condition selections as well.
            if (InventoryForm.InventoryGeneral.cboCategory.SelectedItem == null)
            {
                MessageBoxInformation.Show("Please add a category before continuing.", "Missing category");
                return;
            }
            if (InventoryForm.InventoryGeneral.cboLocation.SelectedItem == null)
            {
                MessageBoxInformation.Show("Please add a location before continuing.", "Missing location");
                return;
            }
            // Without a full license, any save is refused once the table holds five rows, and that
            // includes edits of existing rows. For example, with 5 assets stored, RowCount is 5,
            // so 5 >= 5 opens TrialForm and nothing is written. With 4 stored, the save goes
            // ahead.
            if (LicenseManager.CurrentLicense.Type != LicenseType.Full)
            {
                Assets asset = new Assets();
                // LoadAll pulls every asset row only so that RowCount can be read.
                asset.LoadAll();
                int count = asset.RowCount;
                if (count >= 5)
                {
                    TrialForm trial = new TrialForm();
                    trial.ShowDialog();
                    return;
                }
            }
            // formmode is "New" after ClearForm and "Edit" after LoadSelectedAsset. Any other
            // value, including null, falls to default and inserts.
            switch (InventoryForm.InventoryGeneral.formmode)
            {
                case "New":
                    AddNewAsset();
                    if (AssetAdded != null)
                    {
                        AssetAdded(null, null);
                    }
                    break;
                case "Edit":
                    // Updates the record named by SelectedAssetID, so that ID must still match
                    // what the form shows.
                    UpdateExistingAsset(SelectedAssetID);
                    if (AssetEdited != null)
                    {
                        AssetEdited(null, null);
                    }
                    break;
                default:
                    AddNewAsset();
                    if (AssetAdded != null)
                    {
                        AssetAdded(null, null);
                    }
                    break;
            }
        }

        public static void LoadSelectedAsset()
        {
            // Clearing first resets every field, so any value the asset lacks (for example an
            // unset purchase date) shows as the ClearForm default rather than the previous
            // record's value.
            ClearForm();
            Assets asset = new Assets();
            asset.LoadByPrimaryKey(SelectedAssetID);
            // Text fields are right-trimmed so trailing spaces stored in the column do not appear
            // in the form.
            InventoryForm.InventoryGeneral.txtDescription.Text = asset.Description.TrimEnd();
            InventoryForm.InventoryGeneral.txtBrand.Text = asset.Brand.TrimEnd();
            InventoryForm.InventoryGeneral.txtModel.Text = asset.ModelNumber.TrimEnd();
            InventoryForm.InventoryGeneral.txtSerial.Text = asset.SerialNumber.TrimEnd();
            InventoryForm.InventoryGeneral.txtPurchasedAt.Text = asset.PurchasedAt.TrimEnd();
            // When the stored ID is not in the combo, GetIndexByValue returns 0 and the first
            // entry is shown, just as if it had matched.
            InventoryForm.InventoryGeneral.cboCondition.SelectedIndex = GetIndexByValue(InventoryForm.InventoryGeneral.cboCondition, asset.Condition_ID);
            InventoryForm.InventoryGeneral.cboLocation.SelectedIndex = GetIndexByValue(InventoryForm.InventoryGeneral.cboLocation, asset.Location_ID);
            InventoryForm.InventoryGeneral.cboStatus.SelectedIndex = GetIndexByValue(InventoryForm.InventoryGeneral.cboStatus, asset.Status_ID);
            InventoryForm.InventoryGeneral.cboCategory.SelectedIndex = GetIndexByValue(InventoryForm.InventoryGeneral.cboCategory, asset.AssetType_ID);
            // The s_ string form is empty when the date column has no value, so the picker keeps
            // today's date from ClearForm instead of reading an unset date.
            if (asset.s_PurchaseDate.Length > 0)
            {
                InventoryForm.InventoryGeneral.dtPurchaseDate.Value = asset.PurchaseDate;
            }
            InventoryForm.InventoryGeneral.currCurrentValue.Text = asset.s_CurrentValue;
            InventoryForm.InventoryGeneral.currPurchasePrice.Text = asset.s_PurchasePrice;
            InventoryForm.InventoryGeneral.currReplacementValue.Text = asset.s_ReplacementValue;
            // Warranty details and notes are stored as bytes; the converter gives an empty string
            // when the bytes cannot be decoded.
            InventoryForm.txtWarrantyInformation.Text = ConvertByteArrayToString(asset.WarrantyDetails);
            InventoryForm.txtNotes.Text = ConvertByteArrayToString(asset.Notes);
            InventoryForm.txtManufacturerPhone.Text = asset.ManufacturerPhone;
            InventoryForm.txtManufacturerWebsite.Text = asset.ManufacturerWebsite;
            // Same empty-string test as the purchase date, applied to the warranty expiration.
            if (asset.s_WarrantyExpiration.Length > 0)
            {
                InventoryForm.txtWarrantyExpirationDate.Value = asset.WarrantyExpiration;
            }
            // The attachment and picture controls are pointed at this asset's ID before they are
            // built, so they load that asset's files.
            InventoryForm.FileAttachmentControl.RecordNumber = asset.AssetID;
            InventoryForm.FileAttachmentControl.RecordType = "InventoryFile";
            InventoryForm.FileAttachmentControl.Build();
            InventoryForm.inventoryPictureControl2.Build();
            // Puts the form in edit mode so the next SaveInventoryItem updates this record instead
            // of inserting one.
            InventoryForm.InventoryGeneral.formmode = "Edit";
            // Called last, after the form is filled, passing this client's GUID from user
            // settings.
            Utilities.ReleaseRecordLocks(Settings.Default.ClientGUID);
        }

        /// <summary>
        /// Copies every input control into the entity without saving; callers decide between AddNew
        /// and LoadByPrimaryKey beforehand and call Save afterwards.
        /// </summary>
        private static void LoadAssetProperties(ref Assets assets)
        {
            assets.Description = InventoryForm.InventoryGeneral.txtDescription.Text;
            assets.Brand = InventoryForm.InventoryGeneral.txtBrand.Text;
            assets.ModelNumber = InventoryForm.InventoryGeneral.txtModel.Text;
            // Each combo's SelectedItem is cast to ILookUpField and its Value becomes the foreign
            // key. A combo with no selection makes the cast result null, and reading Value then
            // throws.
            assets.Location_ID = ((ILookUpField)InventoryForm.InventoryGeneral.cboLocation.SelectedItem).Value;
            assets.AssetType_ID = ((ILookUpField)InventoryForm.InventoryGeneral.cboCategory.SelectedItem).Value;
            assets.Status_ID = ((ILookUpField)InventoryForm.InventoryGeneral.cboStatus.SelectedItem).Value;
            assets.Condition_ID = ((ILookUpField)InventoryForm.InventoryGeneral.cboCondition.SelectedItem).Value;
            // The purchase date is always written from the picker, so an untouched picker stores
            // today's date.
            assets.PurchaseDate = InventoryForm.InventoryGeneral.dtPurchaseDate.Value;
            assets.PurchasedAt = InventoryForm.InventoryGeneral.txtPurchasedAt.Text;
            assets.s_CurrentValue = InventoryForm.InventoryGeneral.currCurrentValue.Text;
            assets.s_PurchasePrice = InventoryForm.InventoryGeneral.currPurchasePrice.Text;
            assets.s_ReplacementValue = InventoryForm.InventoryGeneral.currReplacementValue.Text;
            assets.SerialNumber = InventoryForm.InventoryGeneral.txtSerial.Text;
            // Notes and warranty text are stored as UTF-16 bytes, the form
            // ConvertByteArrayToString reads back.
            assets.WarrantyDetails = ApplicationModel.ConvertStringToByteArray(InventoryForm.txtWarrantyInformation.Text);
            assets.ManufacturerPhone = InventoryForm.txtManufacturerPhone.Text;
            assets.ManufacturerWebsite = InventoryForm.txtManufacturerWebsite.Text;
            assets.Notes = ApplicationModel.ConvertStringToByteArray(InventoryForm.txtNotes.Text);
            assets.WarrantyExpiration = InventoryForm.txtWarrantyExpirationDate.Value;
        }

        /// <summary>
        /// Inserts a new row from the current form contents; CopyCurrentAssetToNew relies on this
        /// to duplicate whatever is on screen.
        /// </summary>
        private static void AddNewAsset()
        {
            Assets asset = new Assets();
            asset.AddNew();
            LoadAssetProperties(ref asset);
            // Save must come before the attachment step, because the attachments need the AssetID
            // generated by the insert.
            asset.Save();
            InventoryForm.FileAttachmentControl.RecordNumber = asset.AssetID;
            InventoryForm.FileAttachmentControl.RecordType = "InventoryFile";
            InventoryForm.FileAttachmentControl.Save();
            // Moves the browser filter to the new asset's category or location so the list shows
            // it; other filter types leave the filter unchanged. Each assignment raises
            // SelectedFilterValueChanged.
            switch (FilterType)
            {
                case "Category":
                    SelectedFilterValue = asset.AssetType_ID;
                    break;
                case "Location":
                    SelectedFilterValue = asset.Location_ID;
                    break;
            }
            // Going through the property raises SelectedAssetIDChanged and reloads the form from
            // the saved row, which also switches formmode to "Edit".
            SelectedAssetID = asset.AssetID;
        }

        /// <summary>
        /// Creates one asset per readable image file, each with one resized JPEG picture. A file
        /// that is missing or has another extension is skipped, but it still counts toward the
        /// progress bar.
        /// </summary>
        public static void AddNewAsset(string[] filename, int defaultlocationid, int defaultcategoryid, int defaultconditionid, int defaultstatusid)
        {
            Processing progress = new Processing();
            progress.Show();
            // DoEvents lets the progress window paint before the loop blocks the UI thread; it is
            // called again after each file.
            Application.DoEvents();
            progress.MaxIncrement = filename.Length;
            try
            {
                foreach (string file in filename)
                {
                    // Lowercasing the extension makes the match case-insensitive, so ".JPG" is
                    // accepted.
                    string extension = new FileInfo(file).Extension.ToLower();
                    if (new FileInfo(file).Exists)
                    {
                        if (extension == ".jpg" || extension == ".png" || extension == ".bmp" || extension == ".tif" || extension == ".jpeg" || extension == ".gif")
                        {
                            Assets asset = new Assets();
                            asset.AddNew();
                            // The file name with its extension becomes the description, for
                            // example "sofa.jpg".
                            asset.Description = new FileInfo(file).Name;
                            // The current filter value fills one foreign key and the matching
                            // default fills the other. With a Category filter of 3 and
                            // defaultlocationid 7, the asset gets AssetType_ID 3 and Location_ID
                            // 7. Under any other filter type neither key is set here.
                            switch (FilterType)
                            {
                                case "Category":
                                    asset.AssetType_ID = SelectedFilterValue;
                                    asset.Location_ID = defaultlocationid;
                                    break;
                                case "Location":
                                    asset.Location_ID = SelectedFilterValue;
                                    asset.AssetType_ID = defaultcategoryid;
                                    break;
                            }
                            asset.Condition_ID = defaultconditionid;
                            asset.Status_ID = defaultstatusid;
                            // Imported assets are dated today; no other field is copied from the
                            // form.
                            asset.PurchaseDate = DateTime.Today;
                            asset.Save();
                            // The field is written directly, so no event fires and the form is not
                            // reloaded for each imported file.
                            selectedassetid = asset.AssetID;
                            AssetPictures ap = new AssetPictures();
                            ap.AddNew();
                            ap.Asset_ID = asset.AssetID;
                            // True requests the resize to at most 600 pixels before JPEG encoding.
                            // An image that fails while being encoded is stored as a zero-length
                            // array.
                            ap.PictureFile = ReadBitmap2ByteArray(file, true);
                            ap.Save();
                            // AssetAdded is raised once per imported file, not once per batch.
                            if (AssetAdded != null)
                            {
                                AssetAdded(null, null);
                            }
                        }
                    }
                    progress.Increment(1);
                    Application.DoEvents();
                }
            }
            finally
            {
                // The finally block closes the progress window even if an entity save or a file
                // read throws partway through the batch.
                progress.Close();
            }
        }

        public static void CopyCurrentAssetToNew()
        {
            // Inserts the on-screen values as a new row. The record that was loaded is left
            // unchanged, and the form then reloads the new copy.
            AddNewAsset();
            if (AssetAdded != null)
            {
                AssetAdded(null, null);
            }
        }

        /// <summary>
        /// Same flow as the private AddNewAsset, except the existing row is loaded and overwritten
        /// instead of inserted.
        /// </summary>
        private static void UpdateExistingAsset(int assetID)
        {
            Assets asset = new Assets();
            asset.LoadByPrimaryKey(assetID);
            LoadAssetProperties(ref asset);
            asset.Save();
            // The attachment control is re-targeted at the saved asset before Save so its files
            // are stored under that ID.
            InventoryForm.FileAttachmentControl.RecordNumber = asset.AssetID;
            InventoryForm.FileAttachmentControl.RecordType = "InventoryFile";
            InventoryForm.FileAttachmentControl.Save();
            switch (FilterType)
            {
                case "Category":
                    SelectedFilterValue = asset.AssetType_ID;
                    break;
                case "Location":
                    SelectedFilterValue = asset.Location_ID;
                    break;
            }
            // Reassigning the ID raises the event and reloads the form from what was just saved.
            SelectedAssetID = asset.AssetID;
        }

        public static void ClearForm()
        {
            // Returns without doing anything when no form has been assigned, so it can be called
            // before the form exists.
            if (InventoryForm != null)
            {
                InventoryForm.InventoryGeneral.txtDescription.Text = string.Empty;
                InventoryForm.InventoryGeneral.txtBrand.Text = string.Empty;
                InventoryForm.InventoryGeneral.txtModel.Text = string.Empty;
                InventoryForm.InventoryGeneral.txtPurchasedAt.Text = string.Empty;
                InventoryForm.InventoryGeneral.dtPurchaseDate.Value = DateTime.Today;
                InventoryForm.InventoryGeneral.currCurrentValue.Text = string.Empty;
                InventoryForm.InventoryGeneral.currPurchasePrice.Text = string.Empty;
                InventoryForm.InventoryGeneral.currReplacementValue.Text = string.Empty;
                InventoryForm.InventoryGeneral.txtSerial.Text = string.Empty;
                InventoryForm.txtManufacturerPhone.Text = string.Empty;
                InventoryForm.txtManufacturerWebsite.Text = string.Empty;
                InventoryForm.txtNotes.Text = string.Empty;
                InventoryForm.txtWarrantyInformation.Text = string.Empty;
                InventoryForm.txtWarrantyExpirationDate.Value = DateTime.Today;
                // Unchecking the expiration picker marks the warranty date as unset in the cleared
                // form.
                InventoryForm.txtWarrantyExpirationDate.Checked = false;
                // The first status is preselected only when there is more than one; with a single
                // entry the combo's current selection is left alone.
                if (InventoryForm.InventoryGeneral.cboStatus.Items.Count > 1)
                {
                    InventoryForm.InventoryGeneral.cboStatus.SelectedIndex = 0;
                }
                // Preselects the category or location from the current filter so a new asset
                // starts in the group being browsed. The ComboBox locates the item by Equals, so
                // this selects an entry only if LookUpField equality matches the fresh instance.
                switch (FilterType)
                {
                    case "Category":
                        LookUpField luf = new LookUpField(SelectedFilterValue, SelectedFilterText);
                        InventoryForm.InventoryGeneral.cboCategory.SelectedItem = luf;
                        break;
                    case "Location":
                        LookUpField ldf = new LookUpField(SelectedFilterValue, SelectedFilterText);
                        InventoryForm.InventoryGeneral.cboLocation.SelectedItem = ldf;
                        break;
                }
                InventoryForm.FileAttachmentControl.Clear();
                // Switches to insert mode; the next SaveInventoryItem adds a row unless
                // LoadSelectedAsset runs first.
                InventoryForm.InventoryGeneral.formmode = "New";
                InventoryForm.inventoryPictureControl2.Clear();
            }
        }

        public static byte[] ConvertStringToByteArray(string stringToConvert)
        {
            // Encodes as UTF-16 little-endian with no byte order mark, two bytes per character for
            // common text: "abc" becomes 6 bytes. A null string throws.
            return (new UnicodeEncoding()).GetBytes(stringToConvert);
        }

        public static string ConvertByteArrayToString(byte[] byteArrayToConvert)
        {
            try
            {
                // Decodes with the same UTF-16 encoding used when saving. A null array, which is
                // what the entity can return for an empty column, throws, and the catch turns that
                // into an empty string.
                return (new UnicodeEncoding()).GetString(byteArrayToConvert);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Walks the combo items in display order and returns the position of the first one whose
        /// Value equals the given ID. Every item must implement ILookUpField or the loop throws.
        /// </summary>
        private static int GetIndexByValue(ComboBox dropdown, int value)
        {
            int index = 0;

            foreach (ILookUpField field in dropdown.Items)
            {
                if (field.Value == value)
                {
                    return index;
                }
                index++;
            }
            // A miss returns 0, the same as a match on the first item. For items with values 4, 9
            // and 2, value 2 gives 2, while value 5 gives 0 and selects the item with value 4.
            return 0;
        }

        /// <summary>
        /// Converts an image file to a JPEG byte array.
        /// </summary>
        /// <param name="fileName">Filename with extension and folder path information</param>
        /// <returns>Byte array of the image saved as JPEG.</returns>
        public static byte[] ReadBitmap2ByteArray(string fileName, bool reSize)
        {
            // This constructor is outside the try, so a missing or unreadable file throws to the
            // caller instead of producing an empty array.
            Bitmap bm = new Bitmap(fileName);
            // Keeps a reference to the loaded bitmap so it can still be disposed after bm is
            // replaced by a resized copy.
            Bitmap original = bm;
            try
            {
                if (reSize)
                {
                    // After a resize, bm refers to the thumbnail, so the finally block disposes
                    // both the thumbnail and the original.
                    bm = (Bitmap)resizeImage(bm);
                }
                // The image is always re-encoded as JPEG whatever its source format, so PNG
                // transparency and GIF animation are not kept.
                MemoryStream stream = new MemoryStream();
                bm.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
            catch
            {
                // Any failure while resizing or encoding gives a zero-length array instead of an
                // exception.
                return new MemoryStream().ToArray();
            }
            finally
            {
                bm.Dispose();
                original.Dispose();
            }
        }

        /// <summary>
        /// Limits the image to 600 pixels on its longer side. An image already within 600×600 is
        /// returned as the same object, not a copy.
        /// </summary>
        public static Image resizeImage(Bitmap image)
        {
            int maxHeight = 600;
            int maxWidth = 600;
            ImageResize rz = new ImageResize();
            rz.Image = image;
            rz.PreserveAspectRatio = true;
            if (image.Size.Width > maxWidth || image.Size.Height > maxHeight)
            {
                // The branch picks the side to constrain. A wide image such as 1200×800 gets
                // rz.Width = 600, while a tall or square one such as 800×1200 or 700×700 gets
                // rz.Height = 600. The other side is left for ImageResize to derive with the
                // aspect ratio preserved.
                if (image.Size.Width > image.Size.Height)
                {
                    if (image.Size.Width > maxWidth)
                    {
                        rz.Width = maxWidth;
                    }
                }
                else
                {
                    rz.Height = maxHeight;
                }
                // A new thumbnail is returned only on this path, and ReadBitmap2ByteArray then
                // disposes both it and the original.
                return rz.GetThumbnail();
            }
            else
            {
                return image;
            }
        }
    }
}

/*
 * A Windows Forms control that lists the file attachments of one record, chosen by RecordType and
 * RecordNumber, and lets the user add files by dialog or drag-and-drop, open them through
 * temporary files, save copies elsewhere and delete them. Build loads a metadata set (no file
 * bytes) for the record into the list and starts an empty data set. Each added file becomes a new
 * row in both sets: only the data set holds its bytes, while the metadata set drives the list.
 * Deletions mark rows in both sets and queue their keys, and nothing reaches the database until
 * Save writes the data set and deletes the queued saved IDs. An Application.Idle handler keeps the
 * buttons and menu items enabled to match the current selection.
 */
namespace TelreRo.HomeManager.UserControls
{
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using System.Data;
	using MyGeneration.dOOdads;
	using TelreRo.HomeManager.DAL;
	using TelreRo.HomeManager.BLL;
	using TelreRo.Common;
	using TelreRo.Common.Forms;

	public class FileAttachments : UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStripFileAttachment;
		private System.Windows.Forms.ToolStripButton newToolStripButton;
		private System.Windows.Forms.ToolStripButton openToolStripButton;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ListView listViewFileAttachments;
		private System.Windows.Forms.ColumnHeader columnHeaderID;
		private System.Windows.Forms.ColumnHeader columnHeaderFileName;
        private System.Windows.Forms.OpenFileDialog openFileDialogAttachment;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripAttachment;
		private System.Windows.Forms.ToolStripMenuItem addFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteFileToolStripMenuItem;
		private System.Windows.Forms.ImageList imageListIcons;
		private System.Windows.Forms.ColumnHeader columnHeaderIcon;
		private System.Windows.Forms.ToolStripButton toolStripButtonSave;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		/// <summary>
		/// Database rows for the record without FileData, plus rows added in this session. This set
		/// feeds the list and is what Files returns. It stays null until Build runs and becomes
		/// null again after Clear.
		/// </summary>
		private TelreRo.HomeManager.BLL.FileAttachments metaDataFiles;
		/// <summary>
		/// Holds only the rows added since the last Build, with their bytes. Save writes this set,
		/// and addFile refuses to add anything while it is null.
		/// </summary>
		private TelreRo.HomeManager.BLL.FileAttachments dataFiles;
		/// <summary>
		/// List keys of deleted items, either a saved ID such as "17" or an unsaved key such as
		/// "NotSaved2". Save deletes only the saved IDs.
		/// </summary>
		private ArrayList removedFiles = new ArrayList();

		private string recordtype = null;
		/// <summary>
		/// Starts at -1, so a caller must set it before Build to load the right record.
		/// </summary>
		private int recordnumber = -1;


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Idle is a static event, so removing the handler here stops it from keeping this
			// control alive and firing after disposal.
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelreRo.HomeManager.UserControls.FileAttachments));
			this.toolStripFileAttachment = new System.Windows.Forms.ToolStrip();
			this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.listViewFileAttachments = new System.Windows.Forms.ListView();
			this.columnHeaderIcon = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderFileName = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStripAttachment = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialogAttachment = new System.Windows.Forms.OpenFileDialog();
			this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.toolStripFileAttachment.SuspendLayout();
			this.contextMenuStripAttachment.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripFileAttachment
			// 
			this.toolStripFileAttachment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.toolStripFileAttachment.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripFileAttachment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.openToolStripButton,
            this.toolStripButtonSave,
            this.toolStripButtonDelete});
			this.toolStripFileAttachment.Location = new System.Drawing.Point(0, 0);
			this.toolStripFileAttachment.Name = "toolStripFileAttachment";
			this.toolStripFileAttachment.Size = new System.Drawing.Size(229, 25);
			this.toolStripFileAttachment.TabIndex = 0;
			this.toolStripFileAttachment.Text = "toolStrip1";
			// 
			// newToolStripButton
			// 
			this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newToolStripButton.Image = global::TelreRo.HomeManager.Properties.Resources.attach16;
			this.newToolStripButton.Name = "newToolStripButton";
			this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.newToolStripButton.Text = "&New";
			this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
			// 
			// openToolStripButton
			// 
			this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openToolStripButton.Image = global::TelreRo.HomeManager.Properties.Resources.openfolder16;
			this.openToolStripButton.Name = "openToolStripButton";
			this.openToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.openToolStripButton.Text = "&Open";
			this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDelete.Image = global::TelreRo.HomeManager.Properties.Resources.Delete16;
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonDelete.Text = "&Delete";
			this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
			// 
			// listViewFileAttachments
			// 
			this.listViewFileAttachments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIcon,
            this.columnHeaderID,
            this.columnHeaderFileName});
			this.listViewFileAttachments.ContextMenuStrip = this.contextMenuStripAttachment;
			this.listViewFileAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewFileAttachments.FullRowSelect = true;
			this.listViewFileAttachments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewFileAttachments.LargeImageList = this.imageListIcons;
			this.listViewFileAttachments.Location = new System.Drawing.Point(0, 25);
			this.listViewFileAttachments.Name = "listViewFileAttachments";
			this.listViewFileAttachments.Size = new System.Drawing.Size(229, 114);
			this.listViewFileAttachments.SmallImageList = this.imageListIcons;
			this.listViewFileAttachments.TabIndex = 1;
			this.listViewFileAttachments.UseCompatibleStateImageBehavior = false;
			this.listViewFileAttachments.View = System.Windows.Forms.View.Details;
			this.listViewFileAttachments.Resize += new System.EventHandler(this.listViewFileAttachments_Resize);
			this.listViewFileAttachments.DoubleClick += new System.EventHandler(this.listViewFileAttachments_DoubleClick);
			this.listViewFileAttachments.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewFileAttachments_KeyUp);
			// 
			// columnHeaderIcon
			// 
			this.columnHeaderIcon.Text = "";
			this.columnHeaderIcon.Width = 20;
			// 
			// columnHeaderID
			// 
			this.columnHeaderID.Text = "ID";
			this.columnHeaderID.Width = 0;
			// 
			// columnHeaderFileName
			// 
			this.columnHeaderFileName.Text = "File Name";
			this.columnHeaderFileName.Width = 160;
			// 
			// contextMenuStripAttachment
			// 
			this.contextMenuStripAttachment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.contextMenuStripAttachment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFileToolStripMenuItem,
            this.openFileToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.deleteFileToolStripMenuItem});
			this.contextMenuStripAttachment.Name = "contextMenuStripAttachment";
			this.contextMenuStripAttachment.Size = new System.Drawing.Size(134, 92);
			// 
			// addFileToolStripMenuItem
			// 
			this.addFileToolStripMenuItem.Image = global::TelreRo.HomeManager.Properties.Resources.attach16;
			this.addFileToolStripMenuItem.Name = "addFileToolStripMenuItem";
			this.addFileToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
			this.addFileToolStripMenuItem.Text = "Add file...";
			this.addFileToolStripMenuItem.Click += new System.EventHandler(this.addFileToolStripMenuItem_Click);
			// 
			// openFileToolStripMenuItem
			// 
			this.openFileToolStripMenuItem.Image = global::TelreRo.HomeManager.Properties.Resources.openfolder16;
			this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
			this.openFileToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
			this.openFileToolStripMenuItem.Text = "Open file...";
			this.openFileToolStripMenuItem.Click += new System.EventHandler(this.openFileToolStripMenuItem_Click);
			// 
			// deleteFileToolStripMenuItem
			// 
			this.deleteFileToolStripMenuItem.Image = global::TelreRo.HomeManager.Properties.Resources.Delete16;
			this.deleteFileToolStripMenuItem.Name = "deleteFileToolStripMenuItem";
			this.deleteFileToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
			this.deleteFileToolStripMenuItem.Text = "Delete file...";
			this.deleteFileToolStripMenuItem.Click += new System.EventHandler(this.deleteFileToolStripMenuItem_Click);
			// 
			// imageListIcons
			// 
			this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
			this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcons.Images.SetKeyName(0, "textdoc.ico");
			this.imageListIcons.Images.SetKeyName(1, "Access.ico");
			this.imageListIcons.Images.SetKeyName(2, "word2007.gif");
			this.imageListIcons.Images.SetKeyName(3, "16access2007.gif");
			this.imageListIcons.Images.SetKeyName(4, "16access.gif");
			this.imageListIcons.Images.SetKeyName(5, "16app.gif");
			this.imageListIcons.Images.SetKeyName(6, "16bitmap.gif");
			this.imageListIcons.Images.SetKeyName(7, "16excel2007.gif");
			this.imageListIcons.Images.SetKeyName(8, "16html.gif");
			this.imageListIcons.Images.SetKeyName(9, "16ini.gif");
			this.imageListIcons.Images.SetKeyName(10, "16mail.gif");
			this.imageListIcons.Images.SetKeyName(11, "16msi.gif");
			this.imageListIcons.Images.SetKeyName(12, "16pdf.gif");
			this.imageListIcons.Images.SetKeyName(13, "16poiwerpoint.gif");
			this.imageListIcons.Images.SetKeyName(14, "16text.gif");
			this.imageListIcons.Images.SetKeyName(15, "16tif.gif");
			this.imageListIcons.Images.SetKeyName(16, "16word2007.gif");
			this.imageListIcons.Images.SetKeyName(17, "access2007.gif");
			this.imageListIcons.Images.SetKeyName(18, "app.gif");
			this.imageListIcons.Images.SetKeyName(19, "app.ico");
			this.imageListIcons.Images.SetKeyName(20, "bitmap.gif");
			this.imageListIcons.Images.SetKeyName(21, "email.gif");
			this.imageListIcons.Images.SetKeyName(22, "excel200.gif");
			this.imageListIcons.Images.SetKeyName(23, "html.gif");
			this.imageListIcons.Images.SetKeyName(24, "ini.gif");
			this.imageListIcons.Images.SetKeyName(25, "inifile.ico");
			this.imageListIcons.Images.SetKeyName(26, "IPML.ICO");
			this.imageListIcons.Images.SetKeyName(27, "mail.ico");
			this.imageListIcons.Images.SetKeyName(28, "MSAccess.ico");
			this.imageListIcons.Images.SetKeyName(29, "MSExcel.ico");
			this.imageListIcons.Images.SetKeyName(30, "msi.gif");
			this.imageListIcons.Images.SetKeyName(31, "msi.ico");
			this.imageListIcons.Images.SetKeyName(32, "MSPowerpoint.ico");
			this.imageListIcons.Images.SetKeyName(33, "MSWord.ico");
			this.imageListIcons.Images.SetKeyName(34, "pdf.gif");
			this.imageListIcons.Images.SetKeyName(35, "pdf.ico");
			this.imageListIcons.Images.SetKeyName(36, "pdf.png");
			this.imageListIcons.Images.SetKeyName(37, "powerpoint2007.gif");
			this.imageListIcons.Images.SetKeyName(38, "rc_bitmap.ico");
			this.imageListIcons.Images.SetKeyName(39, "rc_html.ico");
			this.imageListIcons.Images.SetKeyName(40, "rc_tif.ico");
			this.imageListIcons.Images.SetKeyName(41, "Text Document_ico_4.ico");
			this.imageListIcons.Images.SetKeyName(42, "text.gif");
			this.imageListIcons.Images.SetKeyName(43, "tif.gif");
			// 
			// openFileDialogAttachment
			// 
			this.openFileDialogAttachment.Multiselect = true;
			// 
			// toolStripButtonSave
			// 
			this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSave.Image = global::TelreRo.HomeManager.Properties.Resources.filesave16;
			this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSave.Name = "toolStripButtonSave";
			this.toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSave.Text = "Save As...";
			this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Image = global::TelreRo.HomeManager.Properties.Resources.filesave16;
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.saveAsToolStripMenuItem.Text = "Save As...";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// FileAttachments
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.listViewFileAttachments);
			this.Controls.Add(this.toolStripFileAttachment);
			this.Name = "FileAttachments";
			this.Size = new System.Drawing.Size(229, 139);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.FileAttachments_DragOver);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FileAttachments_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FileAttachments_DragEnter);
			this.toolStripFileAttachment.ResumeLayout(false);
			this.toolStripFileAttachment.PerformLayout();
			this.contextMenuStripAttachment.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// FileAdded is raised with null EventArgs after each file that addFile attaches
		/// successfully. FileRemoved is raised once per confirmed delete, however many items were
		/// selected.
		/// </summary>
		public event EventHandler FileAdded;
		public event EventHandler FileRemoved;
		

		public FileAttachments()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);
			// These values are assigned through the type name, so every instance of the control
			// writes the same shared settings.
			TempFileManager.SubFolderName = "HMTEMP1";
			TempFileManager.TempFileIdentifier = "tmp1";
		}

		/// <summary>
		/// Maps the last three characters of the name, lowercased, to an imageListIcons position.
		/// For example, "report.PDF" gives "pdf" and 12, "page.html" gives "tml" and 8,
		/// "photo.jpeg" gives "peg" and 15, and "letter.docx" gives "ocx" and the default 5.
		/// Math.Max keeps Substring valid for names shorter than three characters, so "ab" is
		/// matched whole and falls to 5.
		/// </summary>
		private int imageIndex(string fileName)
		{
			switch (fileName.Substring(Math.Max(0, fileName.Length-3)).ToLower())
			{
				case "mdb":
					return 1;
				case "xls":
					return 7;
				case "txt":
					return 14;
				case "ini":
					return 9;
				case "doc":
					return 16;
				case "pdf":
					return 12;
				case "bmp":
					return 6;
				case "tml":
					return 8;
				case "htm":
					return 8;
				case "jpg":
					return 15;
				case "peg":
					return 15;
				default: return 5;  
			}
		}

		/// <summary>
		/// Rebuilds the list from the given set. A null set returns at once and leaves the current
		/// items in place. Each item has an empty main text, subitem 1 holding the key and subitem
		/// 2 the file name. The loop leaves the set's cursor moved.
		/// </summary>
		private void loadFiles(TelreRo.HomeManager.BLL.FileAttachments filesToLoad)
		{
				if (filesToLoad == null)
				{
					return;
				} 
				else
				{ 
					listViewFileAttachments.Items.Clear();
					if(filesToLoad.RowCount > 0)
					{
						filesToLoad.Rewind();
						do
						{
							ListViewItem myItem = new ListViewItem();
							// Rows not yet saved have no FileAttachmentID, so their key is
							// "NotSaved" plus TemporaryID, for example "NotSaved3". Deletion, data
							// lookup and Save all test for this prefix.
							if (filesToLoad.s_FileAttachmentID.Length < 1)
							{
								myItem.SubItems.Add("NotSaved" + filesToLoad.TemporaryID.ToString());
							} else
							{
								myItem.SubItems.Add(filesToLoad.s_FileAttachmentID);
							}
							myItem.SubItems.Add(filesToLoad.FileName);
							myItem.ImageIndex = imageIndex(filesToLoad.FileName);
							this.listViewFileAttachments.Items.Add(myItem);
						} while (filesToLoad.MoveNext());
					}
				}
		}

		private void addFile(string filePath)
		{
			System.IO.FileInfo fi;
 
			if (this.dataFiles == null)
			{
				MessageBoxInformation.Show("An inventory item must be selected before file attachments can be added.", "Cannot add file attachment");
				return;

			}
			// The default -1 passes this check. Only an explicit 0 is rejected.
			if (this.RecordNumber == 0)
			{
				MessageBoxInformation.Show("This record must be saved before file attachments can be added.", "Cannot add file attachment");
				return;
			}

			fi = new System.IO.FileInfo(filePath);
			// AddNew moves the cursor to the new row, so the following assignments apply to it.
			// Both sets receive a row in the same order, which getSelectedFileData relies on.
			dataFiles.AddNew();
			dataFiles.FileName = fi.Name;
			dataFiles.IsPicture = false;
			dataFiles.Record_ID = this.RecordNumber;
			dataFiles.RecordType = this.RecordType;

			metaDataFiles.AddNew();
			metaDataFiles.FileName = fi.Name;
			metaDataFiles.IsPicture = false;


			// ".TIFF" already contains ".TIF", but ".JPEG" does not contain ".JPG", so both are
			// tested. A picture is read through ReadBitmap2ByteArray, which can throw
			// InvalidImageException.
			bool isPicture = (fi.Extension.ToUpper().Contains(".JPG") ||
				fi.Extension.ToUpper().Contains(".JPEG") ||
				fi.Extension.ToUpper().Contains(".PNG") ||
				fi.Extension.ToUpper().Contains(".TIF") ||
				fi.Extension.ToUpper().Contains(".TIFF") ||
				fi.Extension.ToUpper().Contains(".GIF") ||
				fi.Extension.ToUpper().Contains(".BMP"));
			
			// Each catch marks both new rows deleted so the two sets stay in step, then returns
			// without refreshing the list or raising FileAdded.
			try
			{
				if (isPicture)
				{
					dataFiles.FileData = TelreRo.Common.Utilities.ReadBitmap2ByteArray(fi.FullName, isPicture);
				} else
				{
					dataFiles.FileData = TelreRo.Common.Utilities.ReadFile2ByteArray(fi.FullName);
				}
								
			}
            catch (InvalidImageException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to attach the file.  The file appeared to be a type of image, but the graphics processing could not complete.", "Cannot attach file");
				this.dataFiles.MarkAsDeleted();
				this.metaDataFiles.MarkAsDeleted();
				return;
			}
            catch (FileInUseException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to attach the file because is is in use by another process.  If the file is open in another window, please close the file and try again.", "Cannot attach file");
				this.dataFiles.MarkAsDeleted();
				this.metaDataFiles.MarkAsDeleted();
				return;
			} 
			catch (System.IO.IOException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to attach the file due to an IO Error attempting to read the file.  Please confirm that the file name is correct and that you have exclusive access to the file.", "Cannot attach file");
				this.dataFiles.MarkAsDeleted();
				this.metaDataFiles.MarkAsDeleted();
				return;
			}

			this.loadFiles(this.metaDataFiles);

			if (FileAdded != null) FileAdded(this, null);
		}

		/// <summary>
		/// Despite its name, this marks matching rows in both sets. Each row is compared by its
		/// "NotSaved" key and by its saved ID against the list key. A database row exists only in
		/// metaDataFiles, so only that copy is marked; its real deletion waits for Save through
		/// removedFiles.
		/// </summary>
		private void removeFileFromMetaData(string fileAttachmentID)
		{
			if (metaDataFiles.RowCount > 0)
			{
				//we need to restore the pointer to the master recordset
				this.metaDataFiles.Rewind();
				do 
				{
					if ("NotSaved" + metaDataFiles.TemporaryID.ToString() == fileAttachmentID || metaDataFiles.s_FileAttachmentID == fileAttachmentID)
					{
						metaDataFiles.MarkAsDeleted();
					}

				} while(metaDataFiles.MoveNext());
			}

			if (dataFiles.RowCount > 0)
			{
				//we need to restore the pointer to the master recordset
				this.dataFiles.Rewind();
				do 
				{
					if ("NotSaved" + dataFiles.TemporaryID.ToString() == fileAttachmentID || dataFiles.s_FileAttachmentID == fileAttachmentID)
					{
						dataFiles.MarkAsDeleted();
					}

				} while(dataFiles.MoveNext());


			}

		}

		/// <summary>
		/// For an unsaved item, its position in dataFiles comes from its list index minus the
		/// number of database rows, because the list shows database rows first and new rows in the
		/// same order in both sets. For example, with 3 saved and 2 new rows, metaDataFiles has 5
		/// and dataFiles has 2, so list index 4 gives 4-(5-2)=1, the second new row. A saved item
		/// is loaded by primary key each time, because metaDataFiles carries no bytes.
		/// </summary>
		private byte[] getSelectedFileData(ListViewItem lvi)
		{
			TelreRo.HomeManager.BLL.FileAttachments loadFileAttachment;

			if (lvi.SubItems[1].Text.Contains("NotSaved")) 
			{   //this means that it is newly attached and not in the database yet; the saved files come first in the list
				setFileIndexToSelectedFile(lvi.Index - (metaDataFiles.RowCount - dataFiles.RowCount));
				return dataFiles.FileData;
			} else
			{
				// The wait cursor is reset in the callers' finally blocks.
				Cursor.Current = Cursors.WaitCursor;
				loadFileAttachment = new TelreRo.HomeManager.BLL.FileAttachments();
				loadFileAttachment.LoadByPrimaryKey(Convert.ToInt32(lvi.SubItems[1].Text));
				return loadFileAttachment.FileData;
			}
		}

		/// <summary>
		/// Subitem 0 is the empty main text and subitem 1 the key, so the file name is at 2.
		/// </summary>
		private string getSelectedFileName(ListViewItem lvi)
		{
			return lvi.SubItems[2].Text;
		}

		/// <summary>
		/// Loads only the five listed columns, leaving out FileData, for rows matching
		/// RecordNumber, RecordType and IsPicture = 0. addFile stores every file with IsPicture
		/// false, images included, so they all reappear here after a reload.
		/// </summary>
		private void buildMetaDataFiles()
		{
			metaDataFiles = new TelreRo.HomeManager.BLL.FileAttachments();

			metaDataFiles.Query.AddResultColumn("FileAttachmentID");
			metaDataFiles.Query.AddResultColumn("FileName");
			metaDataFiles.Query.AddResultColumn("IsPicture");
			metaDataFiles.Query.AddResultColumn("Record_ID");
			metaDataFiles.Query.AddResultColumn("RecordType");
			
			metaDataFiles.Where.Record_ID.Value = RecordNumber;
			metaDataFiles.Where.Record_ID.Operator = WhereParameter.Operand.Equal;

			metaDataFiles.Where.RecordType.Conjuction = WhereParameter.Conj.And;
			metaDataFiles.Where.RecordType.Value = RecordType;
			metaDataFiles.Where.RecordType.Operator = WhereParameter.Operand.Equal;

			metaDataFiles.Where.IsPicture.Conjuction = WhereParameter.Conj.And;
			metaDataFiles.Where.IsPicture.Value = 0;
			metaDataFiles.Where.IsPicture.Operator = MyGeneration.dOOdads.WhereParameter.Operand.Equal;

			metaDataFiles.Query.Load();
		}
		

		private void buildDataFiles()
		{
			dataFiles = new TelreRo.HomeManager.BLL.FileAttachments();
		}

		/// <summary>
		/// Writes the first selected item to a path the user picks and reports failures in message
		/// boxes. The finally block resets any wait cursor that getSelectedFileData set.
		/// </summary>
		private void saveFileAs()
		{
			try
			{
				if (listViewFileAttachments.SelectedItems.Count < 1) return;
				string saveAsFileName = getSelectedFileName(listViewFileAttachments.SelectedItems[0]);

				this.saveFileDialog1.FileName = saveAsFileName;
				using (SaveFileDialog dialog = this.saveFileDialog1)
				{
					if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
					{
						string fileName = this.saveFileDialog1.FileName;
						
						// save the file
						byte[] fileData = getSelectedFileData(listViewFileAttachments.SelectedItems[0]);
						FileManager.CreateFile(fileData, fileName);

					}
				}
			}
			catch (System.IO.IOException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to save the file.  This file might be open in another window or locked by another process.", "Cannot save file");
			} 
			catch (System.UnauthorizedAccessException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to save the file.  The current user may not have access to create files on this location.", "Cannot save file");
			}
			catch (NotEnoughDiskSpaceException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to save the file.  The computer does not have enough disk space available. You will need to free up some disk space before this file can be saved.", "Cannot save file");
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Rewinds and calls MoveNext index times, so 0 means the first row. An empty set or a
		/// negative index leaves the cursor where it was.
		/// </summary>
		private void setFileIndexToSelectedFile(int index)
		{
			if (dataFiles.RowCount > 0 && index > -1)
			{
				//make sure we are at the appropriate row
				dataFiles.Rewind();
				for (int i = 0; i < index; i++) 
				{
					dataFiles.MoveNext();
				}
			}
		}

		/// <summary>
		/// Returns the metadata set, so callers see names, IDs and new rows but not the bytes of
		/// saved files.
		/// </summary>
		public TelreRo.HomeManager.BLL.FileAttachments Files
		{
			get 
			{ 
				return this.metaDataFiles;
			}
		}

		public string RecordType
		{
			get
			{
				return this.recordtype;
			}
			set
			{
				this.recordtype = value;
			}
		}

		public int RecordNumber
		{
			get
			{
				return this.recordnumber;
			}
			set
			{
				this.recordnumber = value;
			}
		}

		/// <summary>
		/// Call this after setting RecordType and RecordNumber, because the query reads them. It
		/// replaces both sets and drops any unsaved additions.
		/// </summary>
		public void Build()
		{
			this.buildMetaDataFiles();
			this.buildDataFiles();
			loadFiles(this.metaDataFiles);
		}

		public void Save()
		{
			this.Save(false);
		}

		/// <summary>
		/// Writes new rows first, then deletes each queued key that has a database ID. "NotSaved"
		/// keys are skipped because those rows never reached the database. Reloading rebuilds from
		/// the database so new files show their real IDs.
		/// </summary>
		public void Save(bool ReloadGrid)
		{
			//make sure the control is valid
			if (dataFiles != null && dataFiles.RowCount > 0)
			{
				dataFiles.Save();
			}
			foreach (string fid in removedFiles)
			{
				if (!fid.Contains("NotSaved"))
				{
					TelreRo.HomeManager.BLL.FileAttachments.DeleteFile(Convert.ToInt32(fid));
				}
			}

			if (ReloadGrid)
			{
				this.Build();
			}
		}

		/// <summary>
		/// After this call addFile rejects files until Build runs again.
		/// </summary>
		public void Clear()
		{
			listViewFileAttachments.Items.Clear();
			this.dataFiles = null;
			this.metaDataFiles = null;
		}



		/// <summary>
		/// Reads the dropped paths under "FileDrop" only when the source allows Copy. The result
		/// becomes true once any name is seen. The array is returned even when the result is false,
		/// and then it may be null.
		/// </summary>
		protected Boolean GetFileName(out string[] filename, DragEventArgs e)
		{
			Boolean result = false;
			int i = 0;

			string[] filenames = (string[])e.Data.GetData("FileDrop");
			if (((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) &&
				(filenames != null))
			{
				foreach (string fileName in filenames)
				{
					try
					{
						filenames[i] = fileName;
						i++;
						result = true;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
			}

			filename = filenames;
			return result;
		}



		/// <summary>
		/// Runs whenever the message queue empties. Open and delete accept any selection, but
		/// save-as needs exactly one item because saveFileAs uses a single item.
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			this.deleteFileToolStripMenuItem.Enabled = this.listViewFileAttachments.SelectedItems.Count > 0;
			this.toolStripButtonDelete.Enabled = this.listViewFileAttachments.SelectedItems.Count > 0;
			this.openFileToolStripMenuItem.Enabled = this.listViewFileAttachments.SelectedItems.Count > 0;
			this.openToolStripButton.Enabled = this.listViewFileAttachments.SelectedItems.Count > 0;
			this.saveAsToolStripMenuItem.Enabled = this.listViewFileAttachments.SelectedItems.Count == 1;
			this.toolStripButtonSave.Enabled = this.listViewFileAttachments.SelectedItems.Count == 1;
		}

		/// <summary>
		/// The dialog allows multiple files. Each file goes through addFile, then the list is
		/// refreshed once.
		/// </summary>
		private void newToolStripButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = this.openFileDialogAttachment)
			{
				if (this.openFileDialogAttachment.ShowDialog() == DialogResult.OK)
				{
					foreach (string fileName in this.openFileDialogAttachment.FileNames)
					{
						this.addFile(fileName);
					}
					loadFiles(metaDataFiles);
				}
			}
		}

		/// <summary>
		/// Also reached from the Delete key, which does not check the selection, so a confirmation
		/// with nothing selected still raises FileRemoved.
		/// </summary>
		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			if (MessageBoxYesNoQuestion.Show("Are you sure you want to delete the selected files?","Confirm delete") == DialogResult.Yes)
			{
				foreach (ListViewItem lvi in this.listViewFileAttachments.SelectedItems)
				{
					this.removeFileFromMetaData(lvi.SubItems[1].Text);
					removedFiles.Add(lvi.SubItems[1].Text);

				}
				if (FileRemoved != null) FileRemoved(this, null);
				loadFiles(metaDataFiles);
			}
		}

		private void openToolStripButton_Click(object sender, EventArgs e)
		{
			try 
			{

				// Each selected item is written to its own temporary file named after the
				// attachment and opened. An exception stops the remaining items.
				foreach (ListViewItem lvi in this.listViewFileAttachments.SelectedItems)
				{

					if (listViewFileAttachments.SelectedItems.Count < 1) return;
					string fileName = getSelectedFileName(lvi);
					byte[] fileData = getSelectedFileData(lvi);
		
					string tempFile = TempFileManager.CreateFile(fileData, fileName);
					Application.DoEvents();   //this line is here to ensure that the pdf reader finds the file (there seems to be a delay somewhere)
					Utilities.OpenFile(tempFile);
				}
			}
			catch (System.IO.IOException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to open the file.  This file might be open in another window or locked by another process.", "Cannot open file");
			} 
			catch (System.UnauthorizedAccessException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to open the file.  The current user may not have access to create temporary files on this computer.", "Cannot open file");
			}
			catch (NotEnoughDiskSpaceException)
			{
				TelreRo.Common.Forms.MessageBoxInformation.Show(Application.ProductName + " is unable to open the file.  The computer does not have enough temporary disk space available. You will need to free up some disk space before this file can be opened.", "Cannot open file");
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}


		/// <summary>
		/// The double-click, context-menu and key handlers reuse the toolbar handlers and pass
		/// nulls, which those handlers never read.
		/// </summary>
		private void listViewFileAttachments_DoubleClick(object sender, EventArgs e)
		{
			openToolStripButton_Click(null, null);
		}

		private void addFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			newToolStripButton_Click(null, null);
		}

		private void openFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openToolStripButton_Click(null, null);
		}

		private void deleteFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripButtonDelete_Click(null, null);
		}

		/// <summary>
		/// Drag over and drag enter accept every effect. GetFileName then requires that Copy be
		/// allowed.
		/// </summary>
		private void FileAttachments_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}

		private void FileAttachments_DragDrop(object sender, DragEventArgs e)
		{
			string[] fileNames;
			if (this.GetFileName(out fileNames, e))
			{
				foreach (string fileName in fileNames)
				{
					// Empty names are skipped. Unlike the dialog path, the list is refreshed after
					// each file.
					if (fileName.Length > 0)
					{
						addFile(fileName);
						loadFiles(metaDataFiles);
					}
				}
			}
		}

		private void FileAttachments_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}

		private void listViewFileAttachments_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				toolStripButtonDelete_Click(null,null);
			}
			if (e.KeyCode == Keys.Return)
			{
				this.openToolStripButton_Click(null, null);
			}
		}

		/// <summary>
		/// The file name column takes 95% of the list width. For example, a width of 229 gives
		/// 217.55, which rounds to 218. The ID column stays at width 0, hidden.
		/// </summary>
		private void listViewFileAttachments_Resize(object sender, EventArgs e)
		{
			columnHeaderFileName.Width = Convert.ToInt32(listViewFileAttachments.Width * .95);
		}

		/// <summary>
		/// The menu item and the toolbar button share saveFileAs, which is enabled only when
		/// exactly one item is selected.
		/// </summary>
		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.saveFileAs();
		}

		private void toolStripButtonSave_Click(object sender, EventArgs e)
		{
			this.saveFileAs();
		}
	}
}

/*
 * Shows, adds, deletes and pages through the stored pictures of the selected asset. One
 * AssetPictures object serves as both the loaded row set and the row cursor. Build loads the rows
 * for ApplicationModel.SelectedAssetID and shows the first one. Toolbar clicks and dropped image
 * files lead to AddPicture, deletepicture, moveprevious and movenext, which all keep the 1-based
 * currentpictureposition in step with the cursor. showPicture then decodes the current row's bytes
 * and sizes and centers the box. A connection-string change replaces the row set, and nothing
 * reloads until Build is called.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MyGeneration.dOOdads;
using TelreRo.HomeManager.BLL;
using TelreRo.HomeManager.DAL;
using TelreRo.Common;
using TelreRo.Common.Forms;
using System.Drawing.Imaging;

namespace TelreRo.HomeManager.UserControls
{
	public class InventoryPictureControl : UserControl
	{
		public InventoryPictureControl()
		{
			InitializeComponent();

			InitializePictureControl();

			// The designer enables dropping only on the control itself, so this lets files dropped
			// onto the picture reach pictureBox2_DragDrop.
			pictureBox2.AllowDrop = true;

			// Both subscriptions made here are removed again in Dispose.
			Application.Idle += new EventHandler(Application_Idle);

			ApplicationModel.ConnectionStringChanged += new EventHandler(ApplicationModel_ConnectionStringChanged);

		}

		void ApplicationModel_ConnectionStringChanged(object sender, EventArgs e)
		{
			// Rows loaded under the old connection are dropped, but currentpictureposition and the
			// label keep their values until Build runs.
			InitializePictureControl();
			Clear();
		}

		public void Clear()
		{
			pictureBox2.Image = null;
		}

		private void InitializePictureControl()
		{		
			pictures = new AssetPictures();
		}

		private void Application_Idle(object sender, EventArgs e)
		{
			// Only Add is gated, and it needs a selected asset (ID above zero).
			toolBarButtonNew.Enabled = ApplicationModel.SelectedAssetID > 0;

		}

		private void addpicture()
		{
			ApplicationModel.SaveInventoryItem();

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				AddPicture(openFileDialog1.FileName);
			} 
		}

		private void AddPicture(string filename)
		{
			try
			{
				// AddNew appends a row and moves the cursor onto it. If ReadBitmap2ByteArray
				// throws ArgumentException, the outer catch discards this unsaved row.
				pictures.AddNew();
				pictures.Asset_ID = ApplicationModel.SelectedAssetID;

				pictures.PictureFile = ApplicationModel.ReadBitmap2ByteArray(filename, true);
				
				try
				{
					pictures.Save();
				} 
				catch (FirebirdSql.Data.FirebirdClient.FbException) 
				{
					// After the message, execution still continues to the position update and
					// showPicture below.
					pictures.RejectChanges();
					MessageBoxInformation.Show("The picture could not be added.  Please check that an inventory item has been selected before adding pictures.", "Cannot add picture.");
				}



				// The new row is last, so its 1-based position equals RowCount; for example,
				// adding to 3 loaded pictures gives "4 of 4".
				currentpictureposition = pictures.RowCount;
					
				showPicture();
					
			} 
			catch (ArgumentException) 
			{
				pictures.RejectChanges();
				MessageBoxInformation.Show("The selected file does not appear to be a valid image.", "Please select a valid image.");
			}
		}

		private void showPicture()
		{
			try
			{
				if (pictures.RowCount > 0)
				{
					// The stream is left open because a Bitmap built from a stream reads from it
					// for the bitmap's lifetime.
					MemoryStream mStream = new System.IO.MemoryStream(pictures.PictureFile);
					Bitmap photo = new Bitmap(mStream);

					Image shown = pictureBox2.Image;
					pictureBox2.Image = photo;
					// The old image is disposed only after the box holds the new one, so the box
					// never points at a disposed image.
					if (shown != null) shown.Dispose();
					sizePictureBox();

					currentpictureid = pictures.PictureID;
				} 

				// Runs even with no rows, so an empty set still refreshes the label.
				SetNavLabel();
				
				
			} 
			catch (ArgumentException) 
			{
				MessageBoxInformation.Show("The selected file does not appear to be a valid image.", "Please select a valid image.");
			}
		}

		private void pictureBox2_MouseUp(object sender, MouseEventArgs e)
		{
			if (ApplicationModel.SelectedAssetID < 1)
			{
				return;
			}

			if (PictureCount > 0 && e.Button == MouseButtons.Left)
			{
				// Every click reuses this one temp path and re-encodes the picture as JPEG,
				// whatever its stored format.
				string TEMPFilepath = Path.GetTempPath() + "HomeManagerPicture.jpg";
				MemoryStream mStream = new System.IO.MemoryStream(pictures.PictureFile);
				Bitmap photo;

				try
				{
					photo = new Bitmap(mStream);
					photo.Save(TEMPFilepath, ImageFormat.Jpeg);
					photo.Dispose();
				} 
				catch (ArgumentException) 
				{
					MessageBoxInformation.Show(Application.ProductName + " is unable to open this image format.", "Unrecognized image format");
					return;
				}

				System.Windows.Forms.Application.DoEvents();

				System.Diagnostics.Process p = new System.Diagnostics.Process();
				// The shell opens the file with the program associated with it; if that launch
				// throws Win32Exception, Utilities.OpenFile is tried instead.
				p.StartInfo.UseShellExecute = true;
				p.StartInfo.FileName = TEMPFilepath;


				try
				{
					p.Start();
				} 
				catch (System.ComponentModel.Win32Exception)
				{
					Utilities.OpenFile(TEMPFilepath);
				}
				p.Dispose();

			}

			
			
		}

		private void sizePictureBox()
		{
			Image photo = pictureBox2.Image;
			if (photo != null)
			{
				float height = photo.Height;
				float width = photo.Width;

				// The limits come from the height less 40 and the full width, and each is lowered
				// to the photo's own size, so images are never enlarged. For an 800x600 photo in a
				// 248x200 control, the limits are 160 and 248. The else branch gives 248x186,
				// whose height is over 160, so the box becomes 213x160.
				float tempheight = this.Height - 40;
				float tempwidth = this.Width;

				if (photo.Height < tempheight)
				{
					tempheight = photo.Height;
				}
				if (photo.Width < this.Width)
				{
					tempwidth = photo.Width;
				}

				
				if (tempheight > tempwidth)
				{
					pictureBox2.Height = Convert.ToInt32(tempheight);
					pictureBox2.Width = Convert.ToInt32(width * (tempheight / height));
				} 
				else
				{
					pictureBox2.Width = Convert.ToInt32(tempwidth);
					pictureBox2.Height = Convert.ToInt32(height * (tempwidth / width));

					// A landscape-branch height can still exceed the limit (for example, 300x900
					// at width 248 gives 744), so the box is rescaled by height to 53x160.
					if (pictureBox2.Height > tempheight)
					{
						pictureBox2.Height = Convert.ToInt32(tempheight);
						pictureBox2.Width = Convert.ToInt32(width * (tempheight / height));
					}

				}
			}
			
			centerpicturebox();

		}

		private void centerpicturebox()
		{
			pictureBox2.Left = (this.Width - pictureBox2.Width) / 2;
			// Centers within the same area as sizing: the full width and the height less 40.
			pictureBox2.Top = ((this.Height - 40) - pictureBox2.Height) / 2;
		}

		private void InventoryPictureControl_Resize(object sender, EventArgs e)
		{
			sizePictureBox();
		}

		private void deletepicture()
		{
			// Build resets the position to 1, so the old position is saved and restored.
			// moveprevious then lands on the row before the deleted one; deleting the 3rd of 5
			// shows "2 of 4". Deleting the first row leaves the first row shown.
			int position = currentpictureposition;
			pictures.MarkAsDeleted();
			pictures.Save();
			Build();
			currentpictureposition = position;
			moveprevious();
		}

		public void Build()
		{
			currentpictureposition = 0;
			pictureBox2.Image = null;
			// Filters on the selected asset and reloads, which replaces any rows held before.
			pictures.Where.Asset_ID.Value = ApplicationModel.SelectedAssetID;
			pictures.Where.Asset_ID.Operator = WhereParameter.Operand.Equal;
			pictures.Query.Load();
			
			if (pictures.RowCount > 0)
			{
				showPicture();
				// Set after showPicture, so the label briefly reads "0 of N" until SetNavLabel
				// below corrects it.
				currentpictureposition = 1;
			} 
			
			SetNavLabel();
			
		}

		private void pictureBox2_DragDrop(object sender, DragEventArgs e)
		{
			Processing processingform = new Processing();

			try
			{
				string[] filename;
				if ( GetFileName(out filename, e) == true)
				{
					processingform.Show();
					System.Windows.Forms.Application.DoEvents();

					// The count includes entries that GetFileName blanked, so the bar still
					// reaches its maximum when some files are skipped.
					processingform.MaxIncrement = filename.Length;

					foreach(string fn in filename)
					{
						if (fn.Length > 0)
						{
							AddPicture(fn);
						}
						
						processingform.Increment(1);
						System.Windows.Forms.Application.DoEvents(); 
					}
				}

			} 
			finally 
			{ 
				// Closes the progress form even when AddPicture throws something other than
				// ArgumentException.
				processingform.Close();
			}

		}
	
		private void InventoryPictureControl_DragDrop(object sender, DragEventArgs e)
		{
			string[] filename;
			if ( GetFileName(out filename, e) == true)
			{
				foreach(string fn in filename)
				{
					if (fn.Length > 0)
					{
						AddPicture(fn);
					}
				}
			}

		}

		private void pictureBox2_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}

		private void InventoryPictureControl_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}

		/// <summary>
		/// Returns the dropped array with accepted image paths packed at the front and the rest
		/// blanked. [a.jpg, b.txt, c.png] becomes [a.jpg, c.png, ""] and returns true. If Copy is
		/// not allowed, the array is returned unchanged, possibly null, with false.
		/// </summary>
		protected bool GetFileName(out string[] filename,System.Windows.Forms.DragEventArgs e)
		{
			bool result = false;
			int CurrentLength = 0;

			string[] AllowableFiles = (string[])e.Data.GetData(DataFormats.FileDrop);

			if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy && AllowableFiles != null)
			{
					
				foreach(string file in AllowableFiles)
				{	
									
					// Lower-casing makes the extension check case-insensitive.
					string extension = Path.GetExtension(file).ToLower();
					if (extension == ".jpg" || extension == ".png" || extension == ".bmp" 
						|| extension == ".tif" || extension == ".jpeg" || extension == ".gif")
					{				
						try
						{	
							// Writing back into the same array is safe because CurrentLength never
							// passes the index being read.
							AllowableFiles[CurrentLength] = file;
							CurrentLength ++;
								
							result = true;
						}
						catch (Exception ex)
						{	
							MessageBox.Show(ex.Message);
						}
						
					}						
						
				}

				for (int i = CurrentLength; i < AllowableFiles.Length; i++)
				{
					AllowableFiles[i] = string.Empty;
				}
			}
			
			filename = AllowableFiles;
			return result;
			
		}

		private void moveprevious()
		{
			// The cursor only moves forward, so it rewinds and steps ahead. From position 4 it
			// rewinds to row 1 and calls MoveNext twice to reach 3.
			if (currentpictureposition > 1)
			{
				int wanted = currentpictureposition - 1;

				pictures.Rewind();
			
				currentpictureposition = 1;

				while (wanted > currentpictureposition)
				{
					pictures.MoveNext();
					currentpictureposition++;
				}

				showPicture();
			} 


		}

		private void movenext()
		{
			// Checking the position first keeps MoveNext from being called on the last row.
			if ( currentpictureposition < PictureCount && pictures.MoveNext())
			{
				currentpictureposition ++;
				showPicture();
			} 

		}

		#region Public Control Properties

		public int PictureCount
		{
			get { return pictures.RowCount; }
		}

		#endregion

		#region Helper Functions

		public void SetNavLabel() 
		{
			// Produces text such as "2 of 5"; it reads "0 of N" when nothing is shown.
			labelPictureNavIndicator.Text = currentpictureposition.ToString() + " of " + PictureCount.ToString();
		}

		private void toolBarPicture_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Actions are chosen by ToolTipText, so these strings must match the texts set in
			// InitializeComponent exactly.
			switch (e.Button.ToolTipText)
			{
				case "Add a new picture.":
					addpicture();
					break;
				case "Delete the selected picture.":
					deletepicture();
					break;
				case "Move to the previous picture.":		
					moveprevious();
					break;
				case "Move to the next picture.":
					movenext();
					break;
			}
		}

		#endregion

		private int currentpictureid;
		/// <summary>
		/// 1-based position of the shown row, or 0 when none is shown.
		/// </summary>
		private int currentpictureposition;
		
		/// <summary>
		/// Holds the loaded rows and the cursor that showPicture, deletepicture and PictureFile
		/// read from.
		/// </summary>
		private AssetPictures pictures;

		private OpenFileDialog openFileDialog1;
		private ToolTip toolTip1;

		private Panel panelToolbar;
		private ToolBarButton toolBarButtonNew;
		private ToolBarButton toolBarButtonDelete;
		private ImageList imageList1;
		private ToolBar toolBarPicture;
		private Panel panelLine;
		private ToolBarButton toolBarButtonPreviousPicture;
		private ToolBarButton toolBarButtonNextPicture;

		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private Panel panelPictureNavigation;
		private Label labelPictureNavIndicator;
		private System.ComponentModel.IContainer components;

		#region Control Disposition

		protected override void Dispose(bool disposing) 
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			// A newly built delegate still removes the handler because delegate equality compares
			// target and method.
			Application.Idle -= new EventHandler(Application_Idle);
			ApplicationModel.ConnectionStringChanged -= new EventHandler(ApplicationModel_ConnectionStringChanged);
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// The button ToolTipText values set below are the keys toolBarPicture_ButtonClick uses to
		/// choose an action.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InventoryPictureControl));
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelToolbar = new System.Windows.Forms.Panel();
			this.panelPictureNavigation = new System.Windows.Forms.Panel();
			this.labelPictureNavIndicator = new System.Windows.Forms.Label();
			this.toolBarPicture = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPreviousPicture = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonNextPicture = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelLine = new System.Windows.Forms.Panel();
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.panelToolbar.SuspendLayout();
			this.panelPictureNavigation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Image Files|*.jpg;*.tif;*.png;*.gif;*.bmp;*.jpeg";
			// 
			// panelToolbar
			// 
			this.panelToolbar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panelToolbar.Controls.Add(this.panelPictureNavigation);
			this.panelToolbar.Controls.Add(this.toolBarPicture);
			this.panelToolbar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelToolbar.Location = new System.Drawing.Point(0, 168);
			this.panelToolbar.Name = "panelToolbar";
			this.panelToolbar.Size = new System.Drawing.Size(248, 32);
			this.panelToolbar.TabIndex = 75;
			// 
			// panelPictureNavigation
			// 
			this.panelPictureNavigation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.panelPictureNavigation.BackColor = System.Drawing.Color.Transparent;
			this.panelPictureNavigation.Controls.Add(this.labelPictureNavIndicator);
			this.panelPictureNavigation.Location = new System.Drawing.Point(190, 2);
			this.panelPictureNavigation.Name = "panelPictureNavigation";
			this.panelPictureNavigation.Size = new System.Drawing.Size(56, 24);
			this.panelPictureNavigation.TabIndex = 30;
			// 
			// labelPictureNavIndicator
			// 
			this.labelPictureNavIndicator.BackColor = System.Drawing.Color.Transparent;
			this.labelPictureNavIndicator.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelPictureNavIndicator.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelPictureNavIndicator.Location = new System.Drawing.Point(0, 8);
			this.labelPictureNavIndicator.Name = "labelPictureNavIndicator";
			this.labelPictureNavIndicator.Size = new System.Drawing.Size(56, 16);
			this.labelPictureNavIndicator.TabIndex = 31;
			this.labelPictureNavIndicator.Text = "0 of 0";
			// 
			// toolBarPicture
			// 
			this.toolBarPicture.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarPicture.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonPreviousPicture,
            this.toolBarButtonNextPicture});
			this.toolBarPicture.Divider = false;
			this.toolBarPicture.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarPicture.DropDownArrows = true;
			this.toolBarPicture.ImageList = this.imageList1;
			this.toolBarPicture.Location = new System.Drawing.Point(0, 2);
			this.toolBarPicture.Name = "toolBarPicture";
			this.toolBarPicture.ShowToolTips = true;
			this.toolBarPicture.Size = new System.Drawing.Size(561, 32);
			this.toolBarPicture.TabIndex = 0;
			this.toolBarPicture.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBarPicture.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarPicture_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.ImageIndex = 2;
			this.toolBarButtonNew.Name = "toolBarButtonNew";
			this.toolBarButtonNew.Text = "Add";
			this.toolBarButtonNew.ToolTipText = "Add a new picture.";
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.ImageIndex = 1;
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			this.toolBarButtonDelete.Text = "Delete";
			this.toolBarButtonDelete.ToolTipText = "Delete the selected picture.";
			// 
			// toolBarButtonPreviousPicture
			// 
			this.toolBarButtonPreviousPicture.ImageIndex = 3;
			this.toolBarButtonPreviousPicture.Name = "toolBarButtonPreviousPicture";
			this.toolBarButtonPreviousPicture.ToolTipText = "Move to the previous picture.";
			// 
			// toolBarButtonNextPicture
			// 
			this.toolBarButtonNextPicture.ImageIndex = 4;
			this.toolBarButtonNextPicture.Name = "toolBarButtonNextPicture";
			this.toolBarButtonNextPicture.ToolTipText = "Move to the next picture.";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			// 
			// panelLine
			// 
			this.panelLine.BackColor = System.Drawing.SystemColors.GrayText;
			this.panelLine.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelLine.Location = new System.Drawing.Point(0, 167);
			this.panelLine.Name = "panelLine";
			this.panelLine.Size = new System.Drawing.Size(248, 1);
			this.panelLine.TabIndex = 76;
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.pictureBox2);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlLight;
			this.kryptonPanel1.Size = new System.Drawing.Size(248, 167);
			this.kryptonPanel1.TabIndex = 77;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox2.Location = new System.Drawing.Point(9, 57);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(230, 52);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 26;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.DragOver += new System.Windows.Forms.DragEventHandler(this.pictureBox2_DragOver);
			this.pictureBox2.DragDrop += new System.Windows.Forms.DragEventHandler(this.pictureBox2_DragDrop);
			this.pictureBox2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox2_MouseUp);
			// 
			// InventoryPictureControl
			// 
			this.AllowDrop = true;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.Controls.Add(this.kryptonPanel1);
			this.Controls.Add(this.panelLine);
			this.Controls.Add(this.panelToolbar);
			this.Name = "InventoryPictureControl";
			this.Size = new System.Drawing.Size(248, 200);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.InventoryPictureControl_DragOver);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.InventoryPictureControl_DragDrop);
			this.Resize += new System.EventHandler(this.InventoryPictureControl_Resize);
			this.panelToolbar.ResumeLayout(false);
			this.panelToolbar.PerformLayout();
			this.panelPictureNavigation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

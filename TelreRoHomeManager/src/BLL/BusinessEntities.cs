using TelreRo.HomeManager.DAL;

namespace TelreRo.HomeManager.BLL
{
	// The business entities: each is its generated DAL base, with the business logic added here.

	public class Assets : _tblAssets { }

	public class AssetTypes : _tblAssetTypes { }

	public class Locations : _tblLocations { }

	public class StatusValues : _tblStatusValues { }

	public class Conditions : _tblConditions { }

	public class AssetPictures : _tblAssetPictures { }

	public class tblConfig : _tblConfig { }

	public class tblServerProperties : _tblServerProperties { }

	public class FileAttachments : _tblFileAttachments
	{
		private int lastTemporaryID = 0;

		/// <summary>
		/// Numbers the rows added to this entity, 1 for the first: the attachment control adds to
		/// two entities in step, so a file's two new rows carry the same number.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
			this.TemporaryID = ++lastTemporaryID;
		}

		/// <summary>The number AddNew gave the current row; 0 for a row that was loaded.</summary>
		public int TemporaryID
		{
			get { return this.IsColumnNull("TemporaryID") ? 0 : base.Getint("TemporaryID"); }
			set { base.Setint("TemporaryID", value); }
		}

		public static void DeleteFile(int fileAttachmentID)
		{
			FileAttachments file = new FileAttachments();
			if (file.LoadByPrimaryKey(fileAttachmentID))
			{
				file.MarkAsDeleted();
				file.Save();
			}
		}
	}
}

/*
 * Round-trips each generated entity through insert, load by key, update and delete on a database
 * made for every test, then checks LoadAll, the where filter of Query.Load and how empty strings
 * are stored. Keys are read right after Save, which works because Save keeps the saved row
 * current, and every reload uses a new entity so values come from the database rather than from
 * the entity's own table.
 */
using System.IO;
using MyGeneration.dOOdads;
using TelreRo.HomeManager.BLL;
using Xunit;

namespace TelreRo.HomeManager.Tests
{
	/// <summary>The generated DAL entities over their procedures, on a new database file.</summary>
	public class DalTests
	{
		/// <summary>
		/// xUnit builds a new instance for each Fact, so every test starts on its own new database
		/// file.
		/// </summary>
		public DalTests()
		{
			EntryPoint.InitializeDatabase(new FileInfo(Ui.NewDatabasePath()));
		}

		[Fact]
		public void Config_InsertReturnsKey_LoadsUpdatesAndDeletes()
		{
			tblConfig config = new tblConfig();
			config.AddNew();
			config.ConfigName = "Currency";
			config.ConfigValue = "EUR";
			config.Save();
			// The assertion needs the insert to return the generated key into the row Save left
			// current.
			int id = config.ConfigID;
			Assert.True(id > 0);

			config = new tblConfig();
			Assert.True(config.LoadByPrimaryKey(id));
			// TrimEnd lets the comparison hold if the column pads the value with trailing spaces.
			Assert.Equal("EUR", config.ConfigValue.TrimEnd());
			config.ConfigValue = "USD";
			config.Save();
			Assert.Equal(id, config.ConfigID);

			config = new tblConfig();
			config.LoadByPrimaryKey(id);
			Assert.Equal("USD", config.ConfigValue.TrimEnd());
			config.MarkAsDeleted();
			config.Save();
			// The deleted row is gone, so Load finds no rows and LoadByPrimaryKey returns false.
			Assert.False(new tblConfig().LoadByPrimaryKey(id));
		}

		[Fact]
		public void ServerProperties_InsertReturnsKey_LoadsUpdatesAndDeletes()
		{
			tblServerProperties property = new tblServerProperties();
			property.AddNew();
			property.SpName = "Port";
			property.SpValue = "3050";
			property.Save();
			int id = property.ServerPropertyID;
			Assert.True(id > 0);

			property = new tblServerProperties();
			Assert.True(property.LoadByPrimaryKey(id));
			Assert.Equal("Port", property.SpName.TrimEnd());
			property.SpValue = "3051";
			property.Save();

			property = new tblServerProperties();
			property.LoadByPrimaryKey(id);
			Assert.Equal("3051", property.SpValue.TrimEnd());
			property.MarkAsDeleted();
			property.Save();
			Assert.False(new tblServerProperties().LoadByPrimaryKey(id));
		}

		[Fact]
		public void AssetPictures_PictureFileRoundTripsByteForByte_UpdateAndDelete()
		{
			Assets asset = new Assets();
			asset.AddNew();
			asset.Description = "Lamp";
			asset.Save();
			byte[] bytes = { 0, 1, 2, 127, 128, 254, 255, 0 };

			AssetPictures picture = new AssetPictures();
			picture.AddNew();
			picture.Asset_ID = asset.AssetID;
			picture.PictureFile = bytes;
			picture.Save();
			int id = picture.PictureID;
			Assert.True(id > 0);

			picture = new AssetPictures();
			Assert.True(picture.LoadByPrimaryKey(id));
			Assert.Equal(bytes, picture.PictureFile);
			picture.PicturePath = "lamp.jpg";
			picture.Save();

			picture = new AssetPictures();
			picture.LoadByPrimaryKey(id);
			Assert.Equal("lamp.jpg", picture.PicturePath.TrimEnd());
			Assert.Equal(asset.AssetID, picture.Asset_ID);
			picture.MarkAsDeleted();
			picture.Save();
			Assert.False(new AssetPictures().LoadByPrimaryKey(id));
		}

		[Fact]
		public void LoadAll_ReadsEveryRow_AndWhereFiltersThroughQueryLoad()
		{
			tblConfig config = new tblConfig();
			foreach (string name in new[] { "A", "B", "C" })
			{
				// Each AddNew appends a row and makes it current, so the name lands on the new
				// row; the one Save writes all three in a single transaction.
				config.AddNew();
				config.ConfigName = name;
			}
			config.Save();

			config = new tblConfig();
			Assert.True(config.LoadAll());
			// Exactly three, because the database is new for this test.
			Assert.Equal(3, config.RowCount);

			config = new tblConfig();
			config.Where.ConfigName.Value = "B";
			config.Where.ConfigName.Operator = WhereParameter.Operand.Equal;
			// Load builds "WHERE ConfigName = @W0" from the where parameter and returns true when
			// a row matched.
			Assert.True(config.Query.Load());
			Assert.Equal(1, config.RowCount);
			Assert.Equal("B", config.ConfigName.TrimEnd());
		}

		[Fact]
		public void StringProperties_EmptyStringStoresNull_AndReadsBackEmpty()
		{
			tblServerProperties property = new tblServerProperties();
			property.AddNew();
			property.s_SpName = "Host";
			property.s_SpValue = string.Empty;
			property.Save();
			Assert.Equal(property.ServerPropertyID.ToString(), property.s_ServerPropertyID);

			property = new tblServerProperties();
			property.Where.SpName.Value = "Host";
			property.Query.Load();
			// Setting s_SpValue to an empty string must store NULL, yet reading it back gives
			// empty rather than null.
			Assert.True(property.IsColumnNull("spValue"));
			Assert.Equal(string.Empty, property.s_SpValue);
			Assert.Equal("Host", property.s_SpName.TrimEnd());
		}
	}
}

/*
 * Maps inventory items onto a dOOdads entity for Firebird that reads through one source and writes
 * to another. Query reads from the vwAssets view, which adds the read-only Category and Location
 * columns, and MappingName names tblAssets. Inserts, updates and deletes go to tblAssets through
 * stored procedures whose positional placeholders are filled from row columns by CreateParameters.
 * The s_ properties show the nullable date and money columns as strings, with empty meaning null.
 * The Where property hands out a cached WhereClause, and each filter on it adds its WhereParameter
 * to Query the first time it is read.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace TelreRo.HomeManager.DAL
{
	/// <summary>
	/// Base entity for the inventory items. Query loads from the vwAssets view, which adds the
	/// category and location descriptions; saves go to tblAssets through PI_, PU_ and PD_.
	/// </summary>
	public abstract class _tblAssets : FirebirdSqlEntity
	{
		/// <summary>
		/// Built on the first read of Where and kept until FlushData clears it.
		/// </summary>
		private WhereClause _whereClause = null;

		public _tblAssets()
		{
			// Reads use the view so Category and Location come with each row; MappingName keeps
			// saves pointed at the table.
			this.QuerySource = "vwAssets";
			this.MappingName = "tblAssets";
			this.Dialect = 3;
		}

		public override void FlushData()
		{
			// Dropping the cached clause means the next Where access creates new WhereParameter
			// objects and adds them to Query again; a kept clause would return the old ones
			// without adding them.
			_whereClause = null;
			base.FlushData();
		}

		public bool LoadAll()
		{
			ListDictionary parameters = null;
			// The typed null selects the LoadFromSql overload that takes a ListDictionary and
			// passes the procedure no arguments.
			return base.LoadFromSql("PL_TBLASSETS", parameters);
		}

		public virtual bool LoadByPrimaryKey(int AssetID)
		{
			ListDictionary parameters = new ListDictionary();
			// The key is a new @AssetID parameter object and the value is the item's ID.
			parameters.Add(_tblAssets.Parameters.AssetID, AssetID);
			return base.LoadFromSql("PK_TBLASSETS", parameters);
		}

		#region Properties
		public virtual int AssetID
		{
			get { return base.Getint("AssetID"); }
			set { base.Setint("AssetID", value); }
		}

		public virtual string Description
		{
			get { return base.Getstring("Description"); }
			set { base.Setstring("Description", value); }
		}

		public virtual string Brand
		{
			get { return base.Getstring("Brand"); }
			set { base.Setstring("Brand", value); }
		}

		public virtual string ModelNumber
		{
			get { return base.Getstring("ModelNumber"); }
			set { base.Setstring("ModelNumber", value); }
		}

		public virtual string SerialNumber
		{
			get { return base.Getstring("SerialNumber"); }
			set { base.Setstring("SerialNumber", value); }
		}

		/// <summary>
		/// AssetType_ID, Location_ID, Status_ID and Condition_ID hold the IDs of rows in the lookup
		/// entities in this namespace.
		/// </summary>
		public virtual int AssetType_ID
		{
			get { return base.Getint("AssetType_ID"); }
			set { base.Setint("AssetType_ID", value); }
		}

		public virtual int Location_ID
		{
			get { return base.Getint("Location_ID"); }
			set { base.Setint("Location_ID", value); }
		}

		public virtual int Status_ID
		{
			get { return base.Getint("Status_ID"); }
			set { base.Setint("Status_ID", value); }
		}

		public virtual int Condition_ID
		{
			get { return base.Getint("Condition_ID"); }
			set { base.Setint("Condition_ID", value); }
		}

		public virtual DateTime PurchaseDate
		{
			get { return base.GetDateTime("PurchaseDate"); }
			set { base.SetDateTime("PurchaseDate", value); }
		}

		public virtual string PurchasedAt
		{
			get { return base.Getstring("PurchasedAt"); }
			set { base.Setstring("PurchasedAt", value); }
		}

		public virtual decimal PurchasePrice
		{
			get { return base.Getdecimal("PurchasePrice"); }
			set { base.Setdecimal("PurchasePrice", value); }
		}

		public virtual decimal CurrentValue
		{
			get { return base.Getdecimal("CurrentValue"); }
			set { base.Setdecimal("CurrentValue", value); }
		}

		public virtual decimal ReplacementValue
		{
			get { return base.Getdecimal("ReplacementValue"); }
			set { base.Setdecimal("ReplacementValue", value); }
		}

		public virtual DateTime WarrantyExpiration
		{
			get { return base.GetDateTime("WarrantyExpiration"); }
			set { base.SetDateTime("WarrantyExpiration", value); }
		}

		/// <summary>
		/// WarrantyDetails and Notes are byte arrays and are sent to the procedures as Binary
		/// parameters.
		/// </summary>
		public virtual System.Byte[] WarrantyDetails
		{
			get { return base.GetByteArray("WarrantyDetails"); }
			set { base.SetByteArray("WarrantyDetails", value); }
		}

		public virtual string ManufacturerPhone
		{
			get { return base.Getstring("ManufacturerPhone"); }
			set { base.Setstring("ManufacturerPhone", value); }
		}

		public virtual string ManufacturerWebsite
		{
			get { return base.Getstring("ManufacturerWebsite"); }
			set { base.Setstring("ManufacturerWebsite", value); }
		}

		public virtual System.Byte[] Notes
		{
			get { return base.GetByteArray("Notes"); }
			set { base.SetByteArray("Notes", value); }
		}

		// Read only: the view's descriptions of the item's category and location.
		public virtual string Category
		{
			// Nothing in CreateParameters binds Category or Location, so values in these columns
			// are never sent to the save procedures.
			get { return base.Getstring("Category"); }
		}

		public virtual string Location
		{
			get { return base.Getstring("Location"); }
		}
		#endregion

		#region String Properties
		public virtual string s_PurchaseDate
		{
			get
			{
				// A null column reads as an empty string instead of going through the typed date
				// getter.
				return this.IsColumnNull("PurchaseDate") ? string.Empty : base.GetDateTimeAsString("PurchaseDate");
			}
		}

		public virtual string s_PurchasePrice
		{
			get
			{
				return this.IsColumnNull("PurchasePrice") ? string.Empty : base.GetdecimalAsString("PurchasePrice");
			}
			set
			{
				// Only the exact empty string sets the column to null; any other value, whitespace
				// included, goes to SetdecimalAsString and is then assigned through PurchasePrice.
				// For example, assigning "" makes s_PurchasePrice read back "".
				if(string.Empty == value)
					this.SetColumnNull("PurchasePrice");
				else
					this.PurchasePrice = base.SetdecimalAsString("PurchasePrice", value);
			}
		}

		public virtual string s_CurrentValue
		{
			get
			{
				return this.IsColumnNull("CurrentValue") ? string.Empty : base.GetdecimalAsString("CurrentValue");
			}
			set
			{
				// Same rule as s_PurchasePrice: an empty string clears CurrentValue, and anything
				// else is converted and stored through the typed property.
				if(string.Empty == value)
					this.SetColumnNull("CurrentValue");
				else
					this.CurrentValue = base.SetdecimalAsString("CurrentValue", value);
			}
		}

		public virtual string s_ReplacementValue
		{
			get
			{
				return this.IsColumnNull("ReplacementValue") ? string.Empty : base.GetdecimalAsString("ReplacementValue");
			}
			set
			{
				// Same rule as s_PurchasePrice, applied to ReplacementValue.
				if(string.Empty == value)
					this.SetColumnNull("ReplacementValue");
				else
					this.ReplacementValue = base.SetdecimalAsString("ReplacementValue", value);
			}
		}

		public virtual string s_WarrantyExpiration
		{
			get
			{
				// Read-only like s_PurchaseDate: a null WarrantyExpiration reads as an empty
				// string.
				return this.IsColumnNull("WarrantyExpiration") ? string.Empty : base.GetDateTimeAsString("WarrantyExpiration");
			}
		}

		#endregion

		#region Where Clause
		public WhereClause Where
		{
			get
			{
				// Created lazily so that building the entity registers no filters on Query.
				if(_whereClause == null)
				{
					_whereClause = new WhereClause(this);
				}
				return _whereClause;
			}
		}

		/// <summary>
		/// Filters for the two columns exposed here; AssetType_ID and Location_ID are the only
		/// columns of this entity that can be filtered through Where.
		/// </summary>
		public class WhereClause
		{
			private WhereParameter _AssetType_ID_W = null;
			private WhereParameter _Location_ID_W = null;
			private BusinessEntity _entity = null;

			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}

			public WhereParameter AssetType_ID
			{
				get
				{
					// The first read creates the parameter and adds it to Query; later reads
					// return the same object, so the filter is added once per clause.
					if (_AssetType_ID_W == null)
					{
						// The column name plus a fresh @AssetType_ID parameter, which supplies the
						// Integer type for the comparison.
						_AssetType_ID_W = new WhereParameter("AssetType_ID", _tblAssets.Parameters.AssetType_ID);
						this._entity.Query.AddWhereParameter(_AssetType_ID_W);
					}
					return _AssetType_ID_W;
				}
			}

			public WhereParameter Location_ID
			{
				get
				{
					if (_Location_ID_W == null)
					{
						// Same first-read registration as AssetType_ID, for Location_ID.
						_Location_ID_W = new WhereParameter("Location_ID", _tblAssets.Parameters.Location_ID);
						this._entity.Query.AddWhereParameter(_Location_ID_W);
					}
					return _Location_ID_W;
				}
			}
		}
		#endregion

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The placeholders take the nineteen parameters CreateParameters adds, in the order it
			// adds them.
			cmd.CommandText = "EXECUTE PROCEDURE PI_TBLASSETS (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
			CreateParameters(cmd);
			// The new key comes back from the procedure into the row.
			cmd.Parameters[Parameters.AssetID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Update sends the same row columns, key included, in the same order as insert.
			cmd.CommandText = "EXECUTE PROCEDURE PU_TBLASSETS (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
			return CreateParameters(cmd);
		}

		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TBLASSETS (?)";
			// Delete sends only AssetID, read from the row.
			FbParameter p = cmd.Parameters.Add(Parameters.AssetID);
			p.SourceColumn = "AssetID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		/// <summary>
		/// Adds the row-bound parameters in the procedures' argument order.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// The key goes first; on insert its direction is changed afterwards so the procedure's
			// value comes back into this column.
			p = cmd.Parameters.Add(Parameters.AssetID);
			p.SourceColumn = "AssetID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Description);
			p.SourceColumn = "Description";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Brand);
			p.SourceColumn = "Brand";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.ModelNumber);
			p.SourceColumn = "ModelNumber";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.SerialNumber);
			p.SourceColumn = "SerialNumber";
			p.SourceVersion = DataRowVersion.Current;
			// The four ID columns follow the text columns, matching the procedures' argument
			// positions.
			p = cmd.Parameters.Add(Parameters.AssetType_ID);
			p.SourceColumn = "AssetType_ID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Location_ID);
			p.SourceColumn = "Location_ID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Status_ID);
			p.SourceColumn = "Status_ID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Condition_ID);
			p.SourceColumn = "Condition_ID";
			p.SourceVersion = DataRowVersion.Current;
			// PurchaseDate and WarrantyExpiration go as Date parameters, and the three money
			// columns as Decimal.
			p = cmd.Parameters.Add(Parameters.PurchaseDate);
			p.SourceColumn = "PurchaseDate";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.PurchasedAt);
			p.SourceColumn = "PurchasedAt";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.PurchasePrice);
			p.SourceColumn = "PurchasePrice";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.CurrentValue);
			p.SourceColumn = "CurrentValue";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.ReplacementValue);
			p.SourceColumn = "ReplacementValue";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.WarrantyExpiration);
			p.SourceColumn = "WarrantyExpiration";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.WarrantyDetails);
			p.SourceColumn = "WarrantyDetails";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.ManufacturerPhone);
			p.SourceColumn = "ManufacturerPhone";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.ManufacturerWebsite);
			p.SourceColumn = "ManufacturerWebsite";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Notes);
			p.SourceColumn = "Notes";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		protected class Parameters
		{
			/// <summary>
			/// Each getter returns a new FbParameter, so commands, load keys and where filters
			/// never share one; size 0 is passed for fixed-size types and for the binary columns.
			/// </summary>
			public static FbParameter AssetID
			{
				get { return new FbParameter("@AssetID", FbDbType.Integer, 0); }
			}

			public static FbParameter Description
			{
				// VarChar parameters in this class are given a size of 255.
				get { return new FbParameter("@Description", FbDbType.VarChar, 255); }
			}

			public static FbParameter Brand
			{
				get { return new FbParameter("@Brand", FbDbType.VarChar, 255); }
			}

			public static FbParameter ModelNumber
			{
				get { return new FbParameter("@ModelNumber", FbDbType.VarChar, 255); }
			}

			public static FbParameter SerialNumber
			{
				get { return new FbParameter("@SerialNumber", FbDbType.VarChar, 255); }
			}

			public static FbParameter AssetType_ID
			{
				get { return new FbParameter("@AssetType_ID", FbDbType.Integer, 0); }
			}

			public static FbParameter Location_ID
			{
				get { return new FbParameter("@Location_ID", FbDbType.Integer, 0); }
			}

			public static FbParameter Status_ID
			{
				get { return new FbParameter("@Status_ID", FbDbType.Integer, 0); }
			}

			public static FbParameter Condition_ID
			{
				get { return new FbParameter("@Condition_ID", FbDbType.Integer, 0); }
			}

			public static FbParameter PurchaseDate
			{
				get { return new FbParameter("@PurchaseDate", FbDbType.Date, 0); }
			}

			public static FbParameter PurchasedAt
			{
				get { return new FbParameter("@PurchasedAt", FbDbType.VarChar, 255); }
			}

			public static FbParameter PurchasePrice
			{
				get { return new FbParameter("@PurchasePrice", FbDbType.Decimal, 0); }
			}

			public static FbParameter CurrentValue
			{
				get { return new FbParameter("@CurrentValue", FbDbType.Decimal, 0); }
			}

			public static FbParameter ReplacementValue
			{
				get { return new FbParameter("@ReplacementValue", FbDbType.Decimal, 0); }
			}

			public static FbParameter WarrantyExpiration
			{
				get { return new FbParameter("@WarrantyExpiration", FbDbType.Date, 0); }
			}

			public static FbParameter WarrantyDetails
			{
				// WarrantyDetails and Notes go as Binary parameters, matching their byte array
				// properties.
				get { return new FbParameter("@WarrantyDetails", FbDbType.Binary, 0); }
			}

			public static FbParameter ManufacturerPhone
			{
				get { return new FbParameter("@ManufacturerPhone", FbDbType.VarChar, 255); }
			}

			public static FbParameter ManufacturerWebsite
			{
				get { return new FbParameter("@ManufacturerWebsite", FbDbType.VarChar, 255); }
			}

			public static FbParameter Notes
			{
				get { return new FbParameter("@Notes", FbDbType.Binary, 0); }
			}
		}
	}
}

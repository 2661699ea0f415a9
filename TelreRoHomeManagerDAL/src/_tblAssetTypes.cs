/*
 * Maps the tblAssetTypes table, an ID and a description, onto a dOOdads entity for Firebird. Loads
 * call stored procedures by name through LoadFromSql. Saves give the base class insert, update and
 * delete commands that run procedures with positional placeholders. Each parameter is bound to a
 * row column by SourceColumn. The nested Parameters class makes the FbParameter objects used both
 * as load keys and in those commands, so CreateParameters must add them in the order the
 * procedures take their arguments.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace TelreRo.HomeManager.DAL
{
	/// <summary>
	/// Base entity for tblAssetTypes, a lookup list of the inventory: loads through the PL_ and PK_
	/// procedures, saves through PI_, PU_ and PD_.
	/// </summary>
	public abstract class _tblAssetTypes : FirebirdSqlEntity
	{
		public _tblAssetTypes()
		{
			// QuerySource and MappingName name the same table here, unlike _tblAssets, which
			// points QuerySource at a view.
			this.QuerySource = "tblAssetTypes";
			this.MappingName = "tblAssetTypes";
			// Dialect 3 selects Firebird's current SQL dialect for this entity.
			this.Dialect = 3;
		}

		public bool LoadAll()
		{
			// The local is typed as ListDictionary so the call binds to the LoadFromSql overload
			// that takes one; being null, the procedure gets no arguments.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_TBLASSETTYPES", parameters);
		}

		public virtual bool LoadByPrimaryKey(int AssetTypeID)
		{
			ListDictionary parameters = new ListDictionary();
			// The key is a new @AssetTypeID parameter object and the value is the ID to look up.
			parameters.Add(_tblAssetTypes.Parameters.AssetTypeID, AssetTypeID);
			return base.LoadFromSql("PK_TBLASSETTYPES", parameters);
		}

		#region Properties
		public virtual int AssetTypeID
		{
			get { return base.Getint("AssetTypeID"); }
			set { base.Setint("AssetTypeID", value); }
		}

		public virtual string Description
		{
			get { return base.Getstring("Description"); }
			set { base.Setstring("Description", value); }
		}
		#endregion

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The placeholders are positional: the first takes AssetTypeID and the second
			// Description, in the order CreateParameters adds them.
			cmd.CommandText = "EXECUTE PROCEDURE PI_TBLASSETTYPES (?,?)";
			CreateParameters(cmd);
			// The new key comes back from the procedure into the row.
			cmd.Parameters[Parameters.AssetTypeID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_TBLASSETTYPES (?,?)";
			return CreateParameters(cmd);
		}

		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TBLASSETTYPES (?)";
			// Delete needs only the key, read from the row's AssetTypeID column.
			FbParameter p = cmd.Parameters.Add(Parameters.AssetTypeID);
			p.SourceColumn = "AssetTypeID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// SourceColumn ties each parameter to a row column, so its value comes from whichever
			// row the command runs for.
			p = cmd.Parameters.Add(Parameters.AssetTypeID);
			p.SourceColumn = "AssetTypeID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Description);
			p.SourceColumn = "Description";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		protected class Parameters
		{
			/// <summary>
			/// Each getter builds a new FbParameter, so no two commands or lookups share an
			/// instance; size 0 is passed for the fixed-size integer type.
			/// </summary>
			public static FbParameter AssetTypeID
			{
				get { return new FbParameter("@AssetTypeID", FbDbType.Integer, 0); }
			}

			public static FbParameter Description
			{
				// 255 is the size given for the VarChar Description.
				get { return new FbParameter("@Description", FbDbType.VarChar, 255); }
			}
		}
	}
}

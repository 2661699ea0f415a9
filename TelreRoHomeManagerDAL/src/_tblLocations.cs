/*
 * Maps the tblLocations table, an ID and a description, onto a dOOdads entity for Firebird. Loads
 * call the list and key procedures through LoadFromSql. Saves use insert, update and delete
 * commands that run procedures with positional placeholders bound to row columns. Parameters makes
 * a fresh FbParameter on each access, and CreateParameters adds them in the procedures' argument
 * order.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace TelreRo.HomeManager.DAL
{
	/// <summary>
	/// Base entity for tblLocations, a lookup list of the inventory: loads through the PL_ and PK_
	/// procedures, saves through PI_, PU_ and PD_.
	/// </summary>
	public abstract class _tblLocations : FirebirdSqlEntity
	{
		public _tblLocations()
		{
			// Query and saves both address tblLocations; only _tblAssets reads through a view.
			this.QuerySource = "tblLocations";
			this.MappingName = "tblLocations";
			// Dialect 3 selects Firebird's current SQL dialect.
			this.Dialect = 3;
		}

		public bool LoadAll()
		{
			// Typed as ListDictionary so the call picks the overload taking one; null leaves the
			// procedure without arguments.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_TBLLOCATIONS", parameters);
		}

		public virtual bool LoadByPrimaryKey(int LocationID)
		{
			ListDictionary parameters = new ListDictionary();
			// The key is a new @LocationID parameter object holding the ID to look up.
			parameters.Add(_tblLocations.Parameters.LocationID, LocationID);
			return base.LoadFromSql("PK_TBLLOCATIONS", parameters);
		}

		#region Properties
		public virtual int LocationID
		{
			get { return base.Getint("LocationID"); }
			set { base.Setint("LocationID", value); }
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
			// Placeholder one takes LocationID and placeholder two takes Description.
			cmd.CommandText = "EXECUTE PROCEDURE PI_TBLLOCATIONS (?,?)";
			CreateParameters(cmd);
			// The new key comes back from the procedure into the row.
			cmd.Parameters[Parameters.LocationID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_TBLLOCATIONS (?,?)";
			return CreateParameters(cmd);
		}

		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TBLLOCATIONS (?)";
			// Delete binds only LocationID from the row.
			FbParameter p = cmd.Parameters.Add(Parameters.LocationID);
			p.SourceColumn = "LocationID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// SourceColumn tells each parameter which row column to read, and the Add order
			// matches the placeholder order.
			p = cmd.Parameters.Add(Parameters.LocationID);
			p.SourceColumn = "LocationID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Description);
			p.SourceColumn = "Description";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		protected class Parameters
		{
			/// <summary>
			/// Built anew on every read, so each command or lookup gets its own instance.
			/// </summary>
			public static FbParameter LocationID
			{
				get { return new FbParameter("@LocationID", FbDbType.Integer, 0); }
			}

			public static FbParameter Description
			{
				// The VarChar Description is given a size of 255.
				get { return new FbParameter("@Description", FbDbType.VarChar, 255); }
			}
		}
	}
}

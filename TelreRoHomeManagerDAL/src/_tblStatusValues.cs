/*
 * Maps the tblStatusValues table, an ID and a status description, onto a dOOdads entity for
 * Firebird. Loads run the list or key procedure through LoadFromSql. Saves hand the base class
 * insert, update and delete commands that call procedures with positional placeholders, whose
 * values come from row columns. The Parameters class makes a new FbParameter per access, and
 * CreateParameters adds them in the order the procedures expect.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace TelreRo.HomeManager.DAL
{
	/// <summary>
	/// Base entity for tblStatusValues, a lookup list of the inventory: loads through the PL_ and PK_
	/// procedures, saves through PI_, PU_ and PD_.
	/// </summary>
	public abstract class _tblStatusValues : FirebirdSqlEntity
	{
		public _tblStatusValues()
		{
			// One table serves as both the query source and the mapping name for saves.
			this.QuerySource = "tblStatusValues";
			this.MappingName = "tblStatusValues";
			// Dialect 3 selects Firebird's current SQL dialect.
			this.Dialect = 3;
		}

		public bool LoadAll()
		{
			// The typed null makes the call bind to the ListDictionary overload and pass the
			// procedure no arguments.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_TBLSTATUSVALUES", parameters);
		}

		public virtual bool LoadByPrimaryKey(int StatusID)
		{
			ListDictionary parameters = new ListDictionary();
			// A new @StatusID parameter object is the key, with the ID to look up as its value.
			parameters.Add(_tblStatusValues.Parameters.StatusID, StatusID);
			return base.LoadFromSql("PK_TBLSTATUSVALUES", parameters);
		}

		#region Properties
		public virtual int StatusID
		{
			get { return base.Getint("StatusID"); }
			set { base.Setint("StatusID", value); }
		}

		public virtual string StatusDescription
		{
			get { return base.Getstring("StatusDescription"); }
			set { base.Setstring("StatusDescription", value); }
		}
		#endregion

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The first placeholder gets StatusID and the second StatusDescription.
			cmd.CommandText = "EXECUTE PROCEDURE PI_TBLSTATUSVALUES (?,?)";
			CreateParameters(cmd);
			// The new key comes back from the procedure into the row.
			cmd.Parameters[Parameters.StatusID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_TBLSTATUSVALUES (?,?)";
			return CreateParameters(cmd);
		}

		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TBLSTATUSVALUES (?)";
			// Delete sends only StatusID, taken from the row.
			FbParameter p = cmd.Parameters.Add(Parameters.StatusID);
			p.SourceColumn = "StatusID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// The Add order fixes which placeholder each parameter fills; SourceColumn fixes which
			// row column it reads.
			p = cmd.Parameters.Add(Parameters.StatusID);
			p.SourceColumn = "StatusID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.StatusDescription);
			p.SourceColumn = "StatusDescription";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		protected class Parameters
		{
			/// <summary>
			/// Each read returns a fresh parameter, so commands and lookups never share an
			/// instance.
			/// </summary>
			public static FbParameter StatusID
			{
				get { return new FbParameter("@StatusID", FbDbType.Integer, 0); }
			}

			public static FbParameter StatusDescription
			{
				// 255 is the size given for the VarChar status description.
				get { return new FbParameter("@StatusDescription", FbDbType.VarChar, 255); }
			}
		}
	}
}

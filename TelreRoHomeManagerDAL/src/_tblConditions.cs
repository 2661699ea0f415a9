/*
 * Maps the tblConditions table, an ID and a condition description, onto a dOOdads entity for
 * Firebird. Both loads call stored procedures by name through LoadFromSql. The base class is given
 * insert, update and delete commands that run procedures with positional placeholders, filled from
 * row columns. Parameters supplies a fresh FbParameter on each access, and CreateParameters adds
 * the pair in the order the procedures take them.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace TelreRo.HomeManager.DAL
{
	/// <summary>
	/// Base entity for tblConditions, a lookup list of the inventory: loads through the PL_ and PK_
	/// procedures, saves through PI_, PU_ and PD_.
	/// </summary>
	public abstract class _tblConditions : FirebirdSqlEntity
	{
		public _tblConditions()
		{
			// The same table serves both as the source for queries and as the mapping name for
			// saves.
			this.QuerySource = "tblConditions";
			this.MappingName = "tblConditions";
			// Dialect 3 selects Firebird's current SQL dialect.
			this.Dialect = 3;
		}

		public bool LoadAll()
		{
			// The typed null binds the call to the ListDictionary overload, so the list procedure
			// runs with no arguments.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_TBLCONDITIONS", parameters);
		}

		public virtual bool LoadByPrimaryKey(int ConditionID)
		{
			ListDictionary parameters = new ListDictionary();
			// A new @ConditionID parameter object is the key; the ID to look up is its value.
			parameters.Add(_tblConditions.Parameters.ConditionID, ConditionID);
			return base.LoadFromSql("PK_TBLCONDITIONS", parameters);
		}

		#region Properties
		public virtual int ConditionID
		{
			get { return base.Getint("ConditionID"); }
			set { base.Setint("ConditionID", value); }
		}

		public virtual string ConditionDescription
		{
			get { return base.Getstring("ConditionDescription"); }
			set { base.Setstring("ConditionDescription", value); }
		}
		#endregion

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The first placeholder takes ConditionID and the second ConditionDescription.
			cmd.CommandText = "EXECUTE PROCEDURE PI_TBLCONDITIONS (?,?)";
			CreateParameters(cmd);
			// The new key comes back from the procedure into the row.
			cmd.Parameters[Parameters.ConditionID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_TBLCONDITIONS (?,?)";
			return CreateParameters(cmd);
		}

		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TBLCONDITIONS (?)";
			// Delete passes only the key, read from the row's ConditionID column.
			FbParameter p = cmd.Parameters.Add(Parameters.ConditionID);
			p.SourceColumn = "ConditionID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// SourceColumn links each parameter to the row column it reads; the order of the Add
			// calls fixes the placeholder each one fills.
			p = cmd.Parameters.Add(Parameters.ConditionID);
			p.SourceColumn = "ConditionID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.ConditionDescription);
			p.SourceColumn = "ConditionDescription";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		protected class Parameters
		{
			/// <summary>
			/// A new instance on every read, so commands and lookups never share a parameter
			/// object.
			/// </summary>
			public static FbParameter ConditionID
			{
				get { return new FbParameter("@ConditionID", FbDbType.Integer, 0); }
			}

			public static FbParameter ConditionDescription
			{
				// 255 is the size given for the VarChar description.
				get { return new FbParameter("@ConditionDescription", FbDbType.VarChar, 255); }
			}
		}
	}
}

/*
 * Maps a config table of ID, name and value columns onto a Firebird-backed entity, so callers can
 * load, edit and save rows through typed properties. Reads go through LoadAll or LoadByPrimaryKey,
 * which name stored procedures. Writes go through the insert, update and delete commands built at
 * the bottom. Those commands bind each parameter to a row column by SourceColumn, so placeholder
 * order and column names must agree. Where and Aggregate filters are built up on the entity's
 * Query and cached until FlushData or an explicit reset clears them.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;

namespace TelreRo.HomeManager.DAL
{
	public abstract class _tblConfig : MyGeneration.dOOdads.FirebirdSqlEntity
	{
		// - Constructs and initializes a new instance of the MyGeneration.dOOdads.FirebirdSqlEntity class and sets the underlying to "tblConfig" table.
		public _tblConfig()
		{
			this.QuerySource = "tblConfig";
			this.MappingName = "tblConfig";
			Dialect = 3;
		}

		public override void AddNew()
		{
			base.AddNew();
		}

		// * Resets the where and aggregate clauses and flushes the underlying data.
		public override void FlushData()
		{
			// Dropping the cached clause objects means the next Where or Aggregate access builds
			// fresh ones instead of reusing parameters from the old data.
			_whereClause = null;
			_aggregateClause = null;
			base.FlushData();
		}

		///////////////////////////////////////////////////////////////////////////////
		// Public Methods:
		///////////////////////////////////////////////////////////////////////////////

		public bool LoadAll()
		{
			// A null dictionary passes no arguments to the listing procedure.
			ListDictionary parameters = null;

            return base.LoadFromSql("PL_TBLCONFIG", parameters);
		}

		public virtual bool LoadByPrimaryKey(int ConfigID)
		{
			ListDictionary parameters = new ListDictionary();
			// The key is a new FbParameter named "@ConfigID" and the value is the int, so
			// LoadByPrimaryKey(7) sends 7 as that parameter.
			parameters.Add(_tblConfig.Parameters.ConfigID, ConfigID);

			return base.LoadFromSql("PK_TBLCONFIG", parameters);
		}
		#region Parameters

		/// <summary>
		/// Each getter returns a new FbParameter on every access, so no two commands or filters
		/// share one parameter object. Char parameters are sized 50; the Integer one passes size 0.
		/// </summary>
		protected class Parameters 
		{
			
			public static FbParameter ConfigID
			{
				get
				{
					return new FbParameter("@ConfigID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ConfigName
			{
				get
				{
					return new FbParameter("@ConfigName", FbDbType.Char, 50);
				}
			}
			
			public static FbParameter ConfigValue
			{
				get
				{
					return new FbParameter("@ConfigValue", FbDbType.Char, 50);
				}
			}
			
		}
		#endregion
	
		#region ColumnNames

		public class ColumnNames
		{ 
			
			public const string ConfigID = "configID";
			public const string ConfigName = "configName";
			public const string ConfigValue = "configValue";

			/// <summary>
			/// The lookup table is built lazily on the first call and kept in the static field.
			/// Keys are the lowercase column names and matching is case-sensitive. So
			/// ToPropertyName("configName") gives "ConfigName", while "ConfigName" or an unknown
			/// name gives null.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ConfigID] = _tblConfig.PropertyNames.ConfigID;
					ht[ConfigName] = _tblConfig.PropertyNames.ConfigName;
					ht[ConfigValue] = _tblConfig.PropertyNames.ConfigValue;					
				}
				return (string)ht[columnName];
			}

			static private Hashtable ht = null; 			
		}
		#endregion		

		#region PropertyNames

		public  class PropertyNames
		{ 
			
			public const string ConfigID = "ConfigID";
			public const string ConfigName = "ConfigName";
			public const string ConfigValue = "ConfigValue";

			/// <summary>
			/// This is the inverse of ColumnNames.ToPropertyName, with its own lazily built static
			/// table. ToColumnName("ConfigValue") gives "configValue", and any name not listed
			/// gives null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ConfigID] = _tblConfig.ColumnNames.ConfigID;
					ht[ConfigName] = _tblConfig.ColumnNames.ConfigName;
					ht[ConfigValue] = _tblConfig.ColumnNames.ConfigValue;					
				}
				return (string)ht[propertyName];
			}

			static private Hashtable ht = null; 			
		}		
		#endregion
		
		#region StringPropertyNames

		public class StringPropertyNames
		{ 
			
			/// <summary>
			/// These names refer to the s_ string properties below, not to columns.
			/// </summary>
			public const string ConfigID = "s_ConfigID";
			public const string ConfigName = "s_ConfigName";
			public const string ConfigValue = "s_ConfigValue";
		}		
		#endregion

		#region Properties

		/// <summary>
		/// The typed accessors read and write the current row by its lowercase column name. That
		/// name must match ColumnNames and the SourceColumn values used in the commands.
		/// </summary>
		public virtual int ConfigID
		{
			get { return base.Getint("configID"); }
			set	{ base.Setint("configID", value); }
		}
		
		public virtual string ConfigName
		{
			get { return base.Getstring("configName"); }
			set	{ base.Setstring("configName", value); }
		}
		
		public virtual string ConfigValue
		{
			get { return base.Getstring("configValue"); }
			set	{ base.Setstring("configValue", value); }
		}
		
		#endregion

		#region String Properties

		public virtual string s_ConfigID
		{
			get
			{
				// A null column reads as the empty string, so callers cannot tell null from an
				// empty stored value here.
				return this.IsColumnNull(ColumnNames.ConfigID) ? string.Empty : base.GetintAsString(ColumnNames.ConfigID);
			}
			set
			{
				// Only an empty string clears the column. A null value fails this test and goes to
				// the parse branch. The value produced by SetintAsString is written back through
				// ConfigID, so s_ConfigID = "" stores DB null and reading it back gives "".
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ConfigID);
				else
					this.ConfigID = base.SetintAsString(ColumnNames.ConfigID, value);
			}
		}
		
		public virtual string s_ConfigName
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ConfigName) ? string.Empty : base.GetstringAsString(ColumnNames.ConfigName);
			}
			set
			{
				// As with s_ConfigID, an empty string becomes a database null rather than an empty
				// name.
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ConfigName);
				else
					this.ConfigName = base.SetstringAsString(ColumnNames.ConfigName, value);
			}
		}
		
		public virtual string s_ConfigValue
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ConfigValue) ? string.Empty : base.GetstringAsString(ColumnNames.ConfigValue);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ConfigValue);
				else
					this.ConfigValue = base.SetstringAsString(ColumnNames.ConfigValue, value);
			}
		}
		
		#endregion			

		#region Where Clause
		/// <summary>
		/// Each clause holds the entity it was made for and adds its parameters to that entity's
		/// Query.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(MyGeneration.dOOdads.BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			public TearOffWhereParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new TearOffWhereParameter(this);
					}

					return _tearOff;
				}
			}

			#region WhereParameter TearOff's
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(WhereClause clause)
				{
					this._clause = clause;
				}
				
	
				/// <summary>
				/// Every access creates and registers another parameter. Reading TearOff.ConfigID
				/// twice therefore adds two conditions on configID, which allows two separate tests
				/// on one column.
				/// </summary>
				public MyGeneration.dOOdads.WhereParameter ConfigID
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("configID", _tblConfig.Parameters.ConfigID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter ConfigName
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("configName", _tblConfig.Parameters.ConfigName);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter ConfigValue
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("configValue", _tblConfig.Parameters.ConfigValue);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				

				private WhereClause _clause;
			}
			#endregion
		
			public MyGeneration.dOOdads.WhereParameter ConfigID
			{
				get
				{
					// The cached form registers its parameter only on first access. Where.ConfigID
					// read twice yields one shared parameter and one condition.
					if(_ConfigID_W == null)
					{
						_ConfigID_W = TearOff.ConfigID;
					}

					return _ConfigID_W;
				}
			}
			
			public MyGeneration.dOOdads.WhereParameter ConfigName
			{
				get
				{
					if(_ConfigName_W == null)
					{
						_ConfigName_W = TearOff.ConfigName;
					}

					return _ConfigName_W;
				}
			}
			
			public MyGeneration.dOOdads.WhereParameter ConfigValue
			{
				get
				{
					if(_ConfigValue_W == null)
					{
						_ConfigValue_W = TearOff.ConfigValue;
					}

					return _ConfigValue_W;
				}
			}
			
	
			/// <summary>
			/// The caches are cleared together with the Query's where parameters. If only the Query
			/// were flushed, the cached properties would hand back parameters that are no longer
			/// registered.
			/// </summary>
			public void WhereClauseReset()
			{
				
				_ConfigID_W = null;
				_ConfigName_W = null;
				_ConfigValue_W = null;
				this._entity.Query.FlushWhereParameters();
			}
	
			#region Private Members
			
			private MyGeneration.dOOdads.WhereParameter _ConfigID_W = null;
			private MyGeneration.dOOdads.WhereParameter _ConfigName_W = null;
			private MyGeneration.dOOdads.WhereParameter _ConfigValue_W = null;

			private MyGeneration.dOOdads.BusinessEntity _entity = null;	
			private TearOffWhereParameter _tearOff;
			#endregion
		}
	
		public WhereClause Where
		{
			get
			{
				if(_whereClause == null)
				{
					_whereClause = new WhereClause(this);
				}
		
				return _whereClause;
			}
		}
		#endregion

		#region Aggregate Clause
		/// <summary>
		/// This mirrors WhereClause but registers AggregateParameter objects on the Query's
		/// aggregate list.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(MyGeneration.dOOdads.BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			public TearOffAggregateParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new TearOffAggregateParameter(this);
					}

					return _tearOff;
				}
			}

			#region AggregateParameter TearOff's
			public class TearOffAggregateParameter
			{
				public TearOffAggregateParameter(AggregateClause clause)
				{
					this._clause = clause;
				}
				
	
				/// <summary>
				/// Like the where tear-offs, each access adds another aggregate on the column.
				/// </summary>
				public MyGeneration.dOOdads.AggregateParameter ConfigID
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter parm = new MyGeneration.dOOdads.AggregateParameter("configID", _tblConfig.Parameters.ConfigID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}				
				public MyGeneration.dOOdads.AggregateParameter ConfigName
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter parm = new MyGeneration.dOOdads.AggregateParameter("configName", _tblConfig.Parameters.ConfigName);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}				
				public MyGeneration.dOOdads.AggregateParameter ConfigValue
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter parm = new MyGeneration.dOOdads.AggregateParameter("configValue", _tblConfig.Parameters.ConfigValue);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}				

				private AggregateClause _clause;
			}
			#endregion
		
			public MyGeneration.dOOdads.AggregateParameter ConfigID
			{
				get
				{
					if(_ConfigID_W == null)
					{
						_ConfigID_W = TearOff.ConfigID;
					}

					return _ConfigID_W;
				}
			}
			
			public MyGeneration.dOOdads.AggregateParameter ConfigName
			{
				get
				{
					if(_ConfigName_W == null)
					{
						_ConfigName_W = TearOff.ConfigName;
					}

					return _ConfigName_W;
				}
			}
			
			public MyGeneration.dOOdads.AggregateParameter ConfigValue
			{
				get
				{
					if(_ConfigValue_W == null)
					{
						_ConfigValue_W = TearOff.ConfigValue;
					}

					return _ConfigValue_W;
				}
			}
			
	
			/// <summary>
			/// Clearing the caches alongside FlushAggregateParameters keeps the next access
			/// registering a new parameter.
			/// </summary>
			public void AggregateClauseReset()
			{
				
				_ConfigID_W = null;
				_ConfigName_W = null;
				_ConfigValue_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
	
			#region Private Members
			
			private MyGeneration.dOOdads.AggregateParameter _ConfigID_W = null;
			private MyGeneration.dOOdads.AggregateParameter _ConfigName_W = null;
			private MyGeneration.dOOdads.AggregateParameter _ConfigValue_W = null;

			private MyGeneration.dOOdads.BusinessEntity _entity = null;	
			private TearOffAggregateParameter _tearOff;
			#endregion
		}
	
		public AggregateClause Aggregate
		{
			get
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new AggregateClause(this);
				}
		
				return _aggregateClause;
			}
		}
		#endregion
		
		private WhereClause _whereClause= null;
		private AggregateClause _aggregateClause= null;
		
		#region IDbCommand Abstracts
		
		/// <summary>
		/// The three positional placeholders are filled in the order CreateParameters adds them:
		/// ID, name, value. Reordering either side would bind values to the wrong argument.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_TBLCONFIG (?,?,?)";
			CreateParameters(cmd);
			// The parameter is looked up by the name "@ConfigID", built from a temporary
			// FbParameter. Making it InputOutput lets a value the procedure returns for the ID be
			// copied back into the row's configID column through its SourceColumn.
			FbParameter p; p = cmd.Parameters[Parameters.ConfigID.ParameterName]; p.Direction = ParameterDirection.InputOutput;

			return cmd;
		}
		
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_TBLCONFIG (?,?,?)";
			CreateParameters(cmd);
			// Update uses the same three-parameter layout and the same InputOutput ID as insert.
			FbParameter p; p = cmd.Parameters[Parameters.ConfigID.ParameterName]; p.Direction = ParameterDirection.InputOutput;

			return cmd;
		}
		
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TBLCONFIG (?)";
		
			FbParameter p;
			// Delete needs only the key, so it adds ConfigID directly instead of calling
			// CreateParameters, matching the single placeholder.
			p = cmd.Parameters.Add(Parameters.ConfigID);
			p.SourceColumn = ColumnNames.ConfigID;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
		
		/// <summary>
		/// Each parameter takes its value from the row's Current version of the named column. The
		/// command passed in is returned only as a convenience, since callers use their own
		/// reference.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			p = cmd.Parameters.Add(Parameters.ConfigID);
			p.SourceColumn = ColumnNames.ConfigID;
			p.SourceVersion = DataRowVersion.Current;			
			p = cmd.Parameters.Add(Parameters.ConfigName);
			p.SourceColumn = ColumnNames.ConfigName;
			p.SourceVersion = DataRowVersion.Current;			
			p = cmd.Parameters.Add(Parameters.ConfigValue);
			p.SourceColumn = ColumnNames.ConfigValue;
			p.SourceVersion = DataRowVersion.Current;
			return cmd;		
		}
		
		#endregion
	}
}

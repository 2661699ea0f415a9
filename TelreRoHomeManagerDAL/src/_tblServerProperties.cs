/*
 * Maps the tblServerProperties table and its three columns onto a dOOdads Firebird entity, with
 * rows loaded through the PL_ and PK_ procedures and saved through the insert, update and delete
 * commands built here. Column names start in lower case (serverPropertyID, spName, spValue) while
 * property names are capitalised. The accessors therefore pass the column form, and ColumnNames
 * and PropertyNames translate between the two. Where and Aggregate clause objects are created
 * lazily, register parameters with the entity's Query, and are discarded by FlushData.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace TelreRo.HomeManager.DAL
{
	/// <summary>
	/// Abstract, so callers use a subclass. It holds the accessors, save commands and query helpers
	/// for the table.
	/// </summary>
	public abstract class _tblServerProperties : FirebirdSqlEntity
	{
		/// <summary>
		/// Set on the first read of Where and reset to null by FlushData.
		/// </summary>
		private WhereClause _whereClause = null;
		/// <summary>
		/// Set on the first read of Aggregate and reset to null by FlushData.
		/// </summary>
		private AggregateClause _aggregateClause = null;

		/// <summary>
		/// Sets the query source and the mapping name to the table name and sets Dialect to 3,
		/// ahead of any load or save.
		/// </summary>
		public _tblServerProperties()
		{
			this.QuerySource = "tblServerProperties";
            this.MappingName = "tblServerProperties";
            this.Dialect = 3;
		}
		
		public override void AddNew()
		{
			base.AddNew();
		}
		
		/// <summary>
		/// Drops both clause objects before the base flush, so later Where or Aggregate access
		/// builds fresh ones.
		/// </summary>
		public override void FlushData()
		{
			_whereClause = null;
			_aggregateClause = null;
			base.FlushData();
		}

		#region LoadAll Methods
		/// <summary>
		/// Calls the load procedure with a null parameter list, so no arguments are sent. It
		/// returns LoadFromSql's result.
		/// </summary>
		public bool LoadAll()
		{
			System.Collections.Specialized.ListDictionary parameters = null;
			return base.LoadFromSql("PL_TBLSERVERPROPERTIES", parameters);
		}
		#endregion
		
		#region LoadByPrimaryKey Methods
		/// <summary>
		/// Puts the id, for example 3, into a one-entry ListDictionary keyed by a fresh
		/// ServerPropertyID parameter. That dictionary goes to LoadFromSql along with the key
		/// procedure name.
		/// </summary>
		public virtual bool LoadByPrimaryKey(int ServerPropertyID)
		{
            System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
			parameters.Add(_tblServerProperties.Parameters.ServerPropertyID, ServerPropertyID);
			
			return base.LoadFromSql("PK_TBLSERVERPROPERTIES", parameters);
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// The accessor name is "serverPropertyID" with a lower-case first letter. It must match
		/// ColumnNames.ServerPropertyID, not the property name.
		/// </summary>
		public virtual int ServerPropertyID
		{
			get
			{
				return base.Getint("serverPropertyID");
			}
			set
			{
				base.Setint("serverPropertyID", value);
			}
		}
		
		/// <summary>
		/// Reads and writes the spName column. Its parameter definition limits the value to 50
		/// characters.
		/// </summary>
		public virtual string SpName
		{
			get
			{
				return base.Getstring("spName");
			}
			set
			{
				base.Setstring("spName", value);
			}
		}
		
		/// <summary>
		/// Reads and writes the spValue column, which is also limited to 50 characters by its
		/// parameter definition.
		/// </summary>
		public virtual string SpValue
		{
			get
			{
				return base.Getstring("spValue");
			}
			set
			{
				base.Setstring("spValue", value);
			}
		}
		
	
		#endregion
		
		#region String Properties

		/// <summary>
		/// A null column reads as string.Empty, and assigning string.Empty nulls the column. Other
		/// text, such as "12", is converted by SetintAsString and stored through ServerPropertyID.
		/// </summary>
		public virtual string s_ServerPropertyID
		{
			get
			{
				return this.IsColumnNull("serverPropertyID") ? string.Empty : base.GetintAsString("serverPropertyID");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("serverPropertyID");
				else
					this.ServerPropertyID = base.SetintAsString("serverPropertyID", value);
			}
		}
		
		/// <summary>
		/// Same empty-means-null rule, so an empty name is stored as database null rather than as
		/// an empty string.
		/// </summary>
		public virtual string s_SpName
		{
			get
			{
				return this.IsColumnNull("spName") ? string.Empty : base.GetstringAsString("spName");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("spName");
				else
					this.SpName = base.SetstringAsString("spName", value);
			}
		}
		
		/// <summary>
		/// Same empty-means-null rule for spValue. Non-empty text passes through SetstringAsString
		/// and is stored through SpValue.
		/// </summary>
		public virtual string s_SpValue
		{
			get
			{
				return this.IsColumnNull("spValue") ? string.Empty : base.GetstringAsString("spValue");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("spValue");
				else
					this.SpValue = base.SetstringAsString("spValue", value);
			}
		}
		

		#endregion
		
		#region Where Clause
        /// <summary>
        /// Creates one WhereClause bound to this entity on first access and returns it until
        /// FlushData clears it.
        /// </summary>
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
		/// Creates one AggregateClause bound to this entity on first access and returns it until
		/// FlushData clears it.
		/// </summary>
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
		
		/// <summary>
		/// The three placeholders are filled in the order CreateParameters adds them:
		/// ServerPropertyID, SpName, SpValue. ServerPropertyID is then made InputOutput so a value
		/// returned by the procedure can reach the row's serverPropertyID column.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PI_TBLSERVERPROPERTIES (?,?,?)";		    
			CreateParameters(cmd);
			
			FbParameter p;
			// A throwaway ServerPropertyID parameter supplies the name "@ServerPropertyID" used to
			// find the instance already on the command.
			p = cmd.Parameters[_tblServerProperties.Parameters.ServerPropertyID.ParameterName];
            p.Direction = ParameterDirection.InputOutput;
			return cmd;
		}
	
		/// <summary>
		/// Uses the same three parameters and order as the insert. As in the insert,
		/// ServerPropertyID is set to InputOutput.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PU_TBLSERVERPROPERTIES (?,?,?)";
			CreateParameters(cmd);
			
			FbParameter p;
			p = cmd.Parameters[_tblServerProperties.Parameters.ServerPropertyID.ParameterName];
            p.Direction = ParameterDirection.InputOutput;
			return cmd;
		}
		
		/// <summary>
		/// Passes only the key, bound to the row's serverPropertyID column, into the single
		/// placeholder.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PD_TBLSERVERPROPERTIES (?)";			

			FbParameter p;
			p = cmd.Parameters.Add(_tblServerProperties.Parameters.ServerPropertyID);
			p.SourceColumn = "serverPropertyID";
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
		
        /// <summary>
        /// Adds the three parameters in placeholder order. Each is bound by SourceColumn to the
        /// lower-case column name and reads the Current row version.
        /// </summary>
        private IDbCommand CreateParameters(FbCommand cmd)
		{
            FbParameter p;
            p = cmd.Parameters.Add(_tblServerProperties.Parameters.ServerPropertyID);
			p.SourceColumn = "serverPropertyID";
			p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_tblServerProperties.Parameters.SpName);
			p.SourceColumn = "spName";
			p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_tblServerProperties.Parameters.SpValue);
			p.SourceColumn = "spValue";
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
        		
        /// <summary>
        /// Each getter returns a new FbParameter on every call, so no instance is shared between
        /// commands. The sizes are 0 for the integer key and 50 characters for each text column.
        /// </summary>
        protected class Parameters
		{
            public static FbParameter ServerPropertyID
			{
				get
				{
                    return new FbParameter("@ServerPropertyID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter SpName
			{
				get
				{
                    return new FbParameter("@SpName", FbDbType.Char, 50);
				}
			}
			
			public static FbParameter SpValue
			{
				get
				{
                    return new FbParameter("@SpValue", FbDbType.Char, 50);
				}
			}
			
		}
		#region ColumnNames
		/// <summary>
		/// Holds the lower-case column names. ToPropertyName maps each to its capitalised property
		/// name, for example "spName" to "SpName".
		/// </summary>
		public class ColumnNames
		{ 
            public const string ServerPropertyID = "serverPropertyID";
            public const string SpName = "spName";
            public const string SpValue = "spValue";

			/// <summary>
			/// Fills the lookup table on the first call. An unknown column name returns null,
			/// because the Hashtable indexer yields null for a missing key.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
                    ht[ServerPropertyID] = _tblServerProperties.PropertyNames.ServerPropertyID;
					ht[SpName] = _tblServerProperties.PropertyNames.SpName;
					ht[SpValue] = _tblServerProperties.PropertyNames.SpValue;
				}

				return (string)ht[columnName];
			}

			static private Hashtable ht = null;
		}
		#endregion
		
		#region PropertyNames
		/// <summary>
		/// Holds the capitalised property names. ToColumnName maps them back, for example "SpValue"
		/// to "spValue", and returns null for an unknown name.
		/// </summary>
		public class PropertyNames
		{ 
            public const string ServerPropertyID = "ServerPropertyID";
            public const string SpName = "SpName";
            public const string SpValue = "SpValue";

			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();

					ht[ServerPropertyID] = _tblServerProperties.ColumnNames.ServerPropertyID;
					ht[SpName] = _tblServerProperties.ColumnNames.SpName;
					ht[SpValue] = _tblServerProperties.ColumnNames.SpValue;
				}

				return (string)ht[propertyName];
			}

			static private Hashtable ht = null;
		}
		#endregion
		
		#region StringPropertyNames
		/// <summary>
		/// Names of the s_ string properties, one for each of the three columns.
		/// </summary>
		public class StringPropertyNames
		{ 
            public const string ServerPropertyID = "s_ServerPropertyID";
            public const string SpName = "s_SpName";
            public const string SpValue = "s_SpValue";
		}
		#endregion
		
		#region WhereClause

        /// <summary>
        /// The cached properties give one WhereParameter per column. TearOff creates and registers
        /// a new one on each access, allowing several conditions on one column.
        /// </summary>
        public class WhereClause
        {
            #region Private Members
            private WhereParameter _ServerPropertyID_W = null;
            private WhereParameter _SpName_W = null;
            private WhereParameter _SpValue_W = null;
            private BusinessEntity _entity = null;
            #endregion;

            #region Construction
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            #endregion

            #region TearOff's

            private TearOffWhereParameter _tearOff = null;
            public TearOffWhereParameter TearOff
            {
                get
                {
                    if (_tearOff == null)
                    {
                        _tearOff = new TearOffWhereParameter(this);
                    }

                    return _tearOff;
                }
            }

            public class TearOffWhereParameter
            {
                public TearOffWhereParameter(WhereClause clause)
                {
                    this._clause = clause;
                }

                private WhereClause _clause;

                /// <summary>
                /// Builds a parameter against the lower-case column name and adds it to the
                /// entity's Query as soon as the property is read.
                /// </summary>
                public WhereParameter ServerPropertyID
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("serverPropertyID", _tblServerProperties.Parameters.ServerPropertyID);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                public WhereParameter SpName
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("spName", _tblServerProperties.Parameters.SpName);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                public WhereParameter SpValue
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("spValue", _tblServerProperties.Parameters.SpValue);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }
	
            }

            #endregion		
        	
            #region WhereParameter TearOff's
            /// <summary>
            /// The first access registers a parameter through TearOff. Later reads return the
            /// cached instance without adding another.
            /// </summary>
            public WhereParameter ServerPropertyID
            {
                get
                {
                    if (_ServerPropertyID_W == null)
                    {
                        _ServerPropertyID_W = TearOff.ServerPropertyID;
                    }

                    return _ServerPropertyID_W;
                }
            }

            public WhereParameter SpName
            {
                get
                {
                    if (_SpName_W == null)
                    {
                        _SpName_W = TearOff.SpName;
                    }

                    return _SpName_W;
                }
            }

            public WhereParameter SpValue
            {
                get
                {
                    if (_SpValue_W == null)
                    {
                        _SpValue_W = TearOff.SpValue;
                    }

                    return _SpValue_W;
                }
            }

            #endregion
            
            #region Reset
            /// <summary>
            /// Clears the cached parameters together with the Query's where list, so the next
            /// access registers a new parameter instead of reusing one the query dropped.
            /// </summary>
            public void WhereClauseReset()
            {
				_ServerPropertyID_W = null;
				_SpName_W = null;
				_SpValue_W = null;
				this._entity.Query.FlushWhereParameters();
            }
            #endregion
        }

		#endregion
		
		#region AggregateClause

        /// <summary>
        /// Same layout as WhereClause, but it registers aggregate parameters with the entity's
        /// Query.
        /// </summary>
        public class AggregateClause
        {
            #region Private Members
            private AggregateParameter _ServerPropertyID_W = null;
            private AggregateParameter _SpName_W = null;
            private AggregateParameter _SpValue_W = null;
            private BusinessEntity _entity = null;
            #endregion;

            #region Construction
            public AggregateClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            #endregion

            #region TearOff's

            private TearOffAggregateParameter _tearOff = null;
            public TearOffAggregateParameter TearOff
            {
                get
                {
                    if (_tearOff == null)
                    {
                        _tearOff = new TearOffAggregateParameter(this);
                    }

                    return _tearOff;
                }
            }

            public class TearOffAggregateParameter
            {
                public TearOffAggregateParameter(AggregateClause clause)
                {
                    this._clause = clause;
                }

                private AggregateClause _clause;

                /// <summary>
                /// Each read creates an aggregate parameter for the column and adds it to the
                /// Query, so repeated reads add repeated entries.
                /// </summary>
                public AggregateParameter ServerPropertyID
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("serverPropertyID", _tblServerProperties.Parameters.ServerPropertyID);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                public AggregateParameter SpName
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("spName", _tblServerProperties.Parameters.SpName);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                public AggregateParameter SpValue
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("spValue", _tblServerProperties.Parameters.SpValue);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }
	
            }

            #endregion		
        	
            #region AggregateParameter TearOff's
            /// <summary>
            /// Registers through TearOff only on the first access. Afterwards it returns the same
            /// cached parameter.
            /// </summary>
            public AggregateParameter ServerPropertyID
            {
                get
                {
                    if (_ServerPropertyID_W == null)
                    {
                        _ServerPropertyID_W = TearOff.ServerPropertyID;
                    }

                    return _ServerPropertyID_W;
                }
            }

            public AggregateParameter SpName
            {
                get
                {
                    if (_SpName_W == null)
                    {
                        _SpName_W = TearOff.SpName;
                    }

                    return _SpName_W;
                }
            }

            public AggregateParameter SpValue
            {
                get
                {
                    if (_SpValue_W == null)
                    {
                        _SpValue_W = TearOff.SpValue;
                    }

                    return _SpValue_W;
                }
            }

            #endregion
            
            #region Reset
            /// <summary>
            /// Clears the cache and flushes the Query's aggregate list together, so the next access
            /// starts a new registration.
            /// </summary>
            public void AggregateClauseReset()
            {
				_ServerPropertyID_W = null;
				_SpName_W = null;
				_SpValue_W = null;
				this._entity.Query.FlushAggregateParameters();
            }
            #endregion
        }

		#endregion	
	}
}

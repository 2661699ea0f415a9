/*
 * Maps the tblAssetPictures table and its four columns onto a dOOdads Firebird entity. Rows are
 * loaded through the PL_TBLASSETPICTURES and PK_TBLASSETPICTURES procedures and saved through the
 * insert, update and delete commands built here. Typed properties read and write the current row
 * by column name, while the s_ variants convert through strings and treat an empty string as
 * database null. The Where and Aggregate clause objects are created lazily, hold the entity, and
 * register their parameters with its Query; FlushData drops both. The nested Parameters,
 * ColumnNames and PropertyNames classes supply the parameter definitions and name mappings that
 * the commands and clauses share.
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
	/// Abstract, so callers use a subclass. This class carries the column accessors, the save
	/// commands and the query helpers for the table.
	/// </summary>
	public abstract class _tblAssetPictures : FirebirdSqlEntity
	{
		/// <summary>
		/// Built on the first read of Where and set back to null by FlushData, so null means no
		/// clause object exists yet.
		/// </summary>
		private WhereClause _whereClause = null;
		/// <summary>
		/// Built on the first read of Aggregate and set back to null by FlushData, in the same way
		/// as the where clause.
		/// </summary>
		private AggregateClause _aggregateClause = null;

		/// <summary>
		/// Sets the query source and the mapping name to the table name and sets Dialect to 3. The
		/// loads and saves that follow go through the base class.
		/// </summary>
		public _tblAssetPictures()
		{
			this.QuerySource = "tblAssetPictures";
            this.MappingName = "tblAssetPictures";
            this.Dialect = 3;
		}
		
		public override void AddNew()
		{
			base.AddNew();
		}
		
		/// <summary>
		/// The cached clause objects are cleared before the base flush. A later Where or Aggregate
		/// access then builds new ones instead of returning parameters cached before the flush.
		/// </summary>
		public override void FlushData()
		{
			_whereClause = null;
			_aggregateClause = null;
			base.FlushData();
		}

		#region LoadAll Methods
		/// <summary>
		/// Passes a null parameter list, so the procedure is called with no arguments. The bool
		/// returned is whatever LoadFromSql reports.
		/// </summary>
		public bool LoadAll()
		{
			System.Collections.Specialized.ListDictionary parameters = null;
			return base.LoadFromSql("PL_TBLASSETPICTURES", parameters);
		}
		#endregion
		
		#region LoadByPrimaryKey Methods
		/// <summary>
		/// Builds a one-entry ListDictionary keyed by a fresh PictureID parameter definition and
		/// holding the given id, for example 7. It then hands the key procedure and that dictionary
		/// to LoadFromSql.
		/// </summary>
		public virtual bool LoadByPrimaryKey(int PictureID)
		{
            System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
			parameters.Add(_tblAssetPictures.Parameters.PictureID, PictureID);
			
			return base.LoadFromSql("PK_TBLASSETPICTURES", parameters);
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Reads and writes the PictureID column of the current row through the base typed
		/// accessors. The string passed must match ColumnNames.PictureID exactly.
		/// </summary>
		public virtual int PictureID
		{
			get
			{
				return base.Getint("PictureID");
			}
			set
			{
				base.Setint("PictureID", value);
			}
		}
		
		/// <summary>
		/// Asset_ID column of the current row, read and written as an int through the base
		/// accessors.
		/// </summary>
		public virtual int Asset_ID
		{
			get
			{
				return base.Getint("Asset_ID");
			}
			set
			{
				base.Setint("Asset_ID", value);
			}
		}
		
		/// <summary>
		/// PicturePath column as a string. Its parameter definition limits the value to 255
		/// characters when it is sent to a procedure.
		/// </summary>
		public virtual string PicturePath
		{
			get
			{
				return base.Getstring("PicturePath");
			}
			set
			{
				base.Setstring("PicturePath", value);
			}
		}
		
		/// <summary>
		/// Raw picture bytes, read and written as a byte array. Unlike the other columns it has no
		/// s_ string counterpart.
		/// </summary>
		public virtual System.Byte[] PictureFile
		{
			get
			{
				return base.GetByteArray("PictureFile");
			}
			set
			{
				base.SetByteArray("PictureFile", value);
			}
		}
		
	
		#endregion
		
		#region String Properties

		/// <summary>
		/// An empty string means database null both ways. A null column reads as string.Empty, and
		/// assigning string.Empty nulls the column. Any other text, such as "42", goes through
		/// SetintAsString, and its result is stored through PictureID.
		/// </summary>
		public virtual string s_PictureID
		{
			get
			{
				return this.IsColumnNull("PictureID") ? string.Empty : base.GetintAsString("PictureID");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("PictureID");
				else
					this.PictureID = base.SetintAsString("PictureID", value);
			}
		}
		
		/// <summary>
		/// Same empty-means-null rule for Asset_ID. Non-empty text is converted by SetintAsString
		/// and assigned through the typed Asset_ID property.
		/// </summary>
		public virtual string s_Asset_ID
		{
			get
			{
				return this.IsColumnNull("Asset_ID") ? string.Empty : base.GetintAsString("Asset_ID");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("Asset_ID");
				else
					this.Asset_ID = base.SetintAsString("Asset_ID", value);
			}
		}
		
		/// <summary>
		/// Same empty-means-null rule, so an empty path cannot be stored as an empty string.
		/// Non-empty text passes through SetstringAsString and is stored through PicturePath.
		/// </summary>
		public virtual string s_PicturePath
		{
			get
			{
				return this.IsColumnNull("PicturePath") ? string.Empty : base.GetstringAsString("PicturePath");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("PicturePath");
				else
					this.PicturePath = base.SetstringAsString("PicturePath", value);
			}
		}
		

		#endregion
		
		#region Where Clause
        /// <summary>
        /// Creates one WhereClause bound to this entity on first access. Every later access returns
        /// that same object until FlushData clears it.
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
		/// Creates one AggregateClause bound to this entity on first access and reuses it until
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
		/// CreateParameters fills the four positional placeholders in the order it adds the
		/// parameters: PictureID, Asset_ID, PicturePath, PictureFile. That order has to match the
		/// procedure's argument order. PictureID is then made InputOutput so a value the procedure
		/// returns can reach the row's PictureID column.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PI_TBLASSETPICTURES (?,?,?,?)";		    
			CreateParameters(cmd);
			
			FbParameter p;
			// A new PictureID parameter is created here only to read its name, "@PictureID", which
			// is used to look up the instance already added to the command.
			p = cmd.Parameters[_tblAssetPictures.Parameters.PictureID.ParameterName];
            p.Direction = ParameterDirection.InputOutput;
			return cmd;
		}
	
		/// <summary>
		/// Sends the same four parameters in the same order as the insert. Here PictureID is left
		/// as an input parameter.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PU_TBLASSETPICTURES (?,?,?,?)";
			CreateParameters(cmd);
			return cmd;
		}
		
		/// <summary>
		/// Sends only the key: the single placeholder is bound to the row's PictureID column.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PD_TBLASSETPICTURES (?)";			

			FbParameter p;
			p = cmd.Parameters.Add(_tblAssetPictures.Parameters.PictureID);
			p.SourceColumn = "PictureID";
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
		
        /// <summary>
        /// Adds one parameter per column. Each is bound by SourceColumn to the row column of the
        /// same name and reads the Current row version. The command passed in is returned unchanged
        /// apart from its parameters.
        /// </summary>
        private IDbCommand CreateParameters(FbCommand cmd)
		{
            FbParameter p;
            p = cmd.Parameters.Add(_tblAssetPictures.Parameters.PictureID);
			p.SourceColumn = "PictureID";
			p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_tblAssetPictures.Parameters.Asset_ID);
			p.SourceColumn = "Asset_ID";
			p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_tblAssetPictures.Parameters.PicturePath);
			p.SourceColumn = "PicturePath";
			p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_tblAssetPictures.Parameters.PictureFile);
			p.SourceColumn = "PictureFile";
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
        		
        /// <summary>
        /// Each getter builds a new FbParameter on every call, so commands, key loads and clause
        /// parameters never share an instance. The sizes are 0 for the integer and binary columns
        /// and 255 characters for PicturePath.
        /// </summary>
        protected class Parameters
		{
            public static FbParameter PictureID
			{
				get
				{
                    return new FbParameter("@PictureID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter Asset_ID
			{
				get
				{
                    return new FbParameter("@Asset_ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter PicturePath
			{
				get
				{
                    return new FbParameter("@PicturePath", FbDbType.Char, 255);
				}
			}
			
			public static FbParameter PictureFile
			{
				get
				{
                    return new FbParameter("@PictureFile", FbDbType.Binary, 0);
				}
			}
			
		}
		#region ColumnNames
		/// <summary>
		/// Column names and property names are identical in this table, so ToPropertyName maps each
		/// name to itself.
		/// </summary>
		public class ColumnNames
		{ 
            public const string PictureID = "PictureID";
            public const string Asset_ID = "Asset_ID";
            public const string PicturePath = "PicturePath";
            public const string PictureFile = "PictureFile";

			/// <summary>
			/// Builds the lookup table on the first call and reuses it afterwards. A name that is
			/// not in the table returns null, because the Hashtable indexer yields null for a
			/// missing key.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
                    ht[PictureID] = PictureID;
					ht[Asset_ID] = Asset_ID;
					ht[PicturePath] = PicturePath;
					ht[PictureFile] = PictureFile;
				}

				return (string)ht[columnName];
			}

			static private Hashtable ht = null;
		}
		#endregion
		
		#region PropertyNames
		/// <summary>
		/// Property-name constants. ToColumnName mirrors ColumnNames.ToPropertyName, mapping each
		/// name to itself and returning null for an unknown one.
		/// </summary>
		public class PropertyNames
		{ 
            public const string PictureID = "PictureID";
            public const string Asset_ID = "Asset_ID";
            public const string PicturePath = "PicturePath";
            public const string PictureFile = "PictureFile";

			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();

					ht[PictureID] = PictureID;
					ht[Asset_ID] = Asset_ID;
					ht[PicturePath] = PicturePath;
					ht[PictureFile] = PictureFile;
				}

				return (string)ht[propertyName];
			}

			static private Hashtable ht = null;
		}
		#endregion
		
		#region StringPropertyNames
		/// <summary>
		/// Names of the s_ string properties. PictureFile has no entry because it has no string
		/// form.
		/// </summary>
		public class StringPropertyNames
		{ 
            public const string PictureID = "s_PictureID";
            public const string Asset_ID = "s_Asset_ID";
            public const string PicturePath = "s_PicturePath";
		}
		#endregion
		
		#region WhereClause

        /// <summary>
        /// Offers two ways to add filters. The cached properties return the same WhereParameter for
        /// a column on every access. TearOff creates and registers a new one each time, so a column
        /// can appear in more than one condition.
        /// </summary>
        public class WhereClause
        {
            #region Private Members
            private WhereParameter _PictureID_W = null;
            private WhereParameter _Asset_ID_W = null;
            private WhereParameter _PicturePath_W = null;
            private WhereParameter _PictureFile_W = null;
            private BusinessEntity _entity = null;
            #endregion;

            #region Construction
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            #endregion

            #region TearOff's

            /// <summary>
            /// Created on the first TearOff access and reused afterwards. It holds the clause only
            /// to reach the entity's Query.
            /// </summary>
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
                /// Each access builds a parameter for the column and adds it to the entity's Query
                /// immediately. Merely reading the property therefore adds a condition.
                /// </summary>
                public WhereParameter PictureID
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("PictureID", _tblAssetPictures.Parameters.PictureID);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                public WhereParameter Asset_ID
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("Asset_ID", _tblAssetPictures.Parameters.Asset_ID);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                public WhereParameter PicturePath
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("PicturePath", _tblAssetPictures.Parameters.PicturePath);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                public WhereParameter PictureFile
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("PictureFile", _tblAssetPictures.Parameters.PictureFile);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }
	
            }

            #endregion		
        	
            #region WhereParameter TearOff's
            /// <summary>
            /// The first access takes a parameter from TearOff, which registers it with the Query.
            /// Later accesses return the cached instance without registering another.
            /// </summary>
            public WhereParameter PictureID
            {
                get
                {
                    if (_PictureID_W == null)
                    {
                        _PictureID_W = TearOff.PictureID;
                    }

                    return _PictureID_W;
                }
            }

            public WhereParameter Asset_ID
            {
                get
                {
                    if (_Asset_ID_W == null)
                    {
                        _Asset_ID_W = TearOff.Asset_ID;
                    }

                    return _Asset_ID_W;
                }
            }

            public WhereParameter PicturePath
            {
                get
                {
                    if (_PicturePath_W == null)
                    {
                        _PicturePath_W = TearOff.PicturePath;
                    }

                    return _PicturePath_W;
                }
            }

            public WhereParameter PictureFile
            {
                get
                {
                    if (_PictureFile_W == null)
                    {
                        _PictureFile_W = TearOff.PictureFile;
                    }

                    return _PictureFile_W;
                }
            }

            #endregion
            
            #region Reset
            /// <summary>
            /// Clears the cached parameters together with the Query's where list. The next property
            /// access then registers a new parameter instead of returning one the query no longer
            /// holds.
            /// </summary>
            public void WhereClauseReset()
            {
				_PictureID_W = null;
				_Asset_ID_W = null;
				_PicturePath_W = null;
				_PictureFile_W = null;
				this._entity.Query.FlushWhereParameters();
            }
            #endregion
        }

		#endregion
		
		#region AggregateClause

        /// <summary>
        /// Mirrors WhereClause for aggregate parameters. Cached properties reuse one parameter per
        /// column, while TearOff adds a new one on each access.
        /// </summary>
        public class AggregateClause
        {
            #region Private Members
            private AggregateParameter _PictureID_W = null;
            private AggregateParameter _Asset_ID_W = null;
            private AggregateParameter _PicturePath_W = null;
            private AggregateParameter _PictureFile_W = null;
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
                /// Each access creates an aggregate parameter and adds it to the entity's Query, so
                /// two reads add two entries.
                /// </summary>
                public AggregateParameter PictureID
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("PictureID", _tblAssetPictures.Parameters.PictureID);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                public AggregateParameter Asset_ID
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("Asset_ID", _tblAssetPictures.Parameters.Asset_ID);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                public AggregateParameter PicturePath
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("PicturePath", _tblAssetPictures.Parameters.PicturePath);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                public AggregateParameter PictureFile
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("PictureFile", _tblAssetPictures.Parameters.PictureFile);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }
	
            }

            #endregion		
        	
            #region AggregateParameter TearOff's
            /// <summary>
            /// The first access registers a parameter through TearOff. Later accesses return the
            /// cached instance, so the Query gains only one entry from these properties.
            /// </summary>
            public AggregateParameter PictureID
            {
                get
                {
                    if (_PictureID_W == null)
                    {
                        _PictureID_W = TearOff.PictureID;
                    }

                    return _PictureID_W;
                }
            }

            public AggregateParameter Asset_ID
            {
                get
                {
                    if (_Asset_ID_W == null)
                    {
                        _Asset_ID_W = TearOff.Asset_ID;
                    }

                    return _Asset_ID_W;
                }
            }

            public AggregateParameter PicturePath
            {
                get
                {
                    if (_PicturePath_W == null)
                    {
                        _PicturePath_W = TearOff.PicturePath;
                    }

                    return _PicturePath_W;
                }
            }

            public AggregateParameter PictureFile
            {
                get
                {
                    if (_PictureFile_W == null)
                    {
                        _PictureFile_W = TearOff.PictureFile;
                    }

                    return _PictureFile_W;
                }
            }

            #endregion
            
            #region Reset
            /// <summary>
            /// Clears the cached aggregate parameters and flushes the Query's aggregate list
            /// together, so the cache and the query stay in step.
            /// </summary>
            public void AggregateClauseReset()
            {
				_PictureID_W = null;
				_Asset_ID_W = null;
				_PicturePath_W = null;
				_PictureFile_W = null;
				this._entity.Query.FlushAggregateParameters();
            }
            #endregion
        }

		#endregion	
	}
}

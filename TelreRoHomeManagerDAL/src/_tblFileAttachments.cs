/*
 * Maps file attachments onto a dOOdads entity for Firebird. Each row names its owner with a
 * RecordType string and a Record_ID. There is no load-all procedure, so a single attachment is
 * read by key through a procedure, and sets are found by building filters through Where and
 * running Query. Saves go through insert, update and delete procedures whose positional
 * placeholders CreateParameters fills from row columns. The cached WhereClause adds each filter to
 * Query on its first read, and FlushData drops it so a later Where access starts over.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace TelreRo.HomeManager.DAL
{
	/// <summary>
	/// Base entity for files attached to a record (RecordType and Record_ID name the record). Loads
	/// through PK_ and Query, saves through PI_, PU_ and PD_.
	/// </summary>
	public abstract class _tblFileAttachments : FirebirdSqlEntity
	{
		/// <summary>
		/// Created on the first read of Where and cleared by FlushData.
		/// </summary>
		private WhereClause _whereClause = null;

		public _tblFileAttachments()
		{
			this.QuerySource = "tblFileAttachments";
			this.MappingName = "tblFileAttachments";
			this.Dialect = 3;
		}

		public override void FlushData()
		{
			// Without this reset, Where would keep returning filters that are not added to Query
			// again.
			_whereClause = null;
			base.FlushData();
		}

		public virtual bool LoadByPrimaryKey(int FileAttachmentID)
		{
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_tblFileAttachments.Parameters.FileAttachmentID, FileAttachmentID);
			// The key is a new @FileAttachmentID parameter object and the value is the
			// attachment's ID.
			return base.LoadFromSql("PK_TBLFILEATTACHMENTS", parameters);
		}

		#region Properties
		public virtual int Record_ID
		{
			get { return base.Getint("Record_ID"); }
			set { base.Setint("Record_ID", value); }
		}

		public virtual string RecordType
		{
			get { return base.Getstring("RecordType"); }
			set { base.Setstring("RecordType", value); }
		}

		public virtual string FileName
		{
			get { return base.Getstring("FileName"); }
			set { base.Setstring("FileName", value); }
		}

		/// <summary>
		/// Exposed as bool, but sent to the procedures and used in filters as a SmallInt parameter.
		/// </summary>
		public virtual bool IsPicture
		{
			get { return base.Getbool("IsPicture"); }
			set { base.Setbool("IsPicture", value); }
		}

		public virtual System.Byte[] FileData
		{
			get { return base.GetByteArray("FileData"); }
			set { base.SetByteArray("FileData", value); }
		}
		#endregion

		#region String Properties
		/// <summary>
		/// FileAttachmentID has no typed property in this class; it is readable only as this
		/// string, which is empty while the column is null.
		/// </summary>
		public virtual string s_FileAttachmentID
		{
			get
			{
				return this.IsColumnNull("FileAttachmentID") ? string.Empty : base.GetintAsString("FileAttachmentID");
			}
		}
		#endregion

		#region Where Clause
		public WhereClause Where
		{
			get
			{
				// Built lazily, so Query gets no filters until Where is first used.
				if(_whereClause == null)
				{
					_whereClause = new WhereClause(this);
				}
				return _whereClause;
			}
		}

		public class WhereClause
		{
			/// <summary>
			/// Record_ID, RecordType and IsPicture are the columns that can be filtered through
			/// Where.
			/// </summary>
			private WhereParameter _Record_ID_W = null;
			private WhereParameter _RecordType_W = null;
			private WhereParameter _IsPicture_W = null;
			private BusinessEntity _entity = null;

			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}

			public WhereParameter Record_ID
			{
				get
				{
					// The first read makes the parameter and adds it to Query; later reads return
					// it unchanged, so each filter is added at most once per clause.
					if (_Record_ID_W == null)
					{
						_Record_ID_W = new WhereParameter("Record_ID", _tblFileAttachments.Parameters.Record_ID);
						this._entity.Query.AddWhereParameter(_Record_ID_W);
					}
					return _Record_ID_W;
				}
			}

			public WhereParameter RecordType
			{
				get
				{
					if (_RecordType_W == null)
					{
						// The filter carries a fresh @RecordType parameter, sized 50, for the
						// comparison.
						_RecordType_W = new WhereParameter("RecordType", _tblFileAttachments.Parameters.RecordType);
						this._entity.Query.AddWhereParameter(_RecordType_W);
					}
					return _RecordType_W;
				}
			}

			public WhereParameter IsPicture
			{
				get
				{
					if (_IsPicture_W == null)
					{
						// Same first-read registration, with the SmallInt @IsPicture parameter.
						_IsPicture_W = new WhereParameter("IsPicture", _tblFileAttachments.Parameters.IsPicture);
						this._entity.Query.AddWhereParameter(_IsPicture_W);
					}
					return _IsPicture_W;
				}
			}
		}
		#endregion

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The six placeholders take the six parameters CreateParameters adds, in order.
			cmd.CommandText = "EXECUTE PROCEDURE PI_TBLFILEATTACHMENTS (?,?,?,?,?,?)";
			CreateParameters(cmd);
			// The new key comes back from the procedure into the row.
			cmd.Parameters[Parameters.FileAttachmentID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_TBLFILEATTACHMENTS (?,?,?,?,?,?)";
			return CreateParameters(cmd);
		}

		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TBLFILEATTACHMENTS (?)";
			// Delete passes only the key from the row.
			FbParameter p = cmd.Parameters.Add(Parameters.FileAttachmentID);
			p.SourceColumn = "FileAttachmentID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		/// <summary>
		/// Adds the row-bound parameters in the procedures' argument order.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// The key comes first, as the procedures expect; on insert its direction is changed
			// after this method returns.
			p = cmd.Parameters.Add(Parameters.FileAttachmentID);
			p.SourceColumn = "FileAttachmentID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.Record_ID);
			p.SourceColumn = "Record_ID";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.RecordType);
			p.SourceColumn = "RecordType";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.FileName);
			p.SourceColumn = "FileName";
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.IsPicture);
			p.SourceColumn = "IsPicture";
			p.SourceVersion = DataRowVersion.Current;
			// The file contents go last as a Binary parameter.
			p = cmd.Parameters.Add(Parameters.FileData);
			p.SourceColumn = "FileData";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		protected class Parameters
		{
			/// <summary>
			/// A new parameter object on each read, so no two commands, keys or filters share one.
			/// </summary>
			public static FbParameter FileAttachmentID
			{
				get { return new FbParameter("@FileAttachmentID", FbDbType.Integer, 0); }
			}

			public static FbParameter Record_ID
			{
				get { return new FbParameter("@Record_ID", FbDbType.Integer, 0); }
			}

			public static FbParameter RecordType
			{
				// RecordType is given a size of 50, while FileName gets 255.
				get { return new FbParameter("@RecordType", FbDbType.VarChar, 50); }
			}

			public static FbParameter FileName
			{
				get { return new FbParameter("@FileName", FbDbType.VarChar, 255); }
			}

			public static FbParameter IsPicture
			{
				get { return new FbParameter("@IsPicture", FbDbType.SmallInt, 0); }
			}

			public static FbParameter FileData
			{
				get { return new FbParameter("@FileData", FbDbType.Binary, 0); }
			}
		}
	}
}

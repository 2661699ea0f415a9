// Stand-in for MyGeneration.dOOdads, the ORM base classes the DAL is generated on: no package registry
// serves that library. Written from the project's own calls to it, with only those members; it does the
// real work over FirebirdSql.Data.FirebirdClient. An entity holds its rows in a DataTable with a current
// row; saves go through the entity's own insert, update and delete commands.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text;
using FirebirdSql.Data.FirebirdClient;

namespace MyGeneration.dOOdads
{
    public abstract class BusinessEntity
    {
        private DataTable table = new DataTable();
        private int rowIndex = -1;
        private DynamicQuery query;

        public string QuerySource { get; set; }
        public string MappingName { get; set; }

        public DynamicQuery Query
        {
            get { return query ?? (query = new DynamicQuery(this)); }
        }

        /// <summary>Rows not marked as deleted.</summary>
        public int RowCount
        {
            get { return table.Select(null, null, DataViewRowState.CurrentRows).Length; }
        }

        /// <summary>
        /// Adds an empty row and makes it current. An entity that holds no columns yet takes them from
        /// its table first.
        /// </summary>
        public virtual void AddNew()
        {
            if (table.Columns.Count == 0)
            {
                table = Fill("SELECT * FROM " + MappingName + " WHERE 1 = 0", new ArrayList());
            }
            table.Rows.Add(table.NewRow());
            rowIndex = table.Rows.Count - 1;
        }

        /// <summary>Drops the rows and the query's parameters.</summary>
        public virtual void FlushData()
        {
            table = new DataTable();
            rowIndex = -1;
            query = null;
        }

        public void Rewind()
        {
            rowIndex = -1;
            MoveNext();
        }

        /// <summary>Moves to the next row not marked as deleted; false, and no move, at the end.</summary>
        public bool MoveNext()
        {
            for (int i = rowIndex + 1; i < table.Rows.Count; i++)
            {
                if (table.Rows[i].RowState != DataRowState.Deleted)
                {
                    rowIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Marks the current row deleted; a row never saved leaves the table at once.</summary>
        public void MarkAsDeleted()
        {
            bool added = Row.RowState == DataRowState.Added;
            Row.Delete();
            if (added)
            {
                rowIndex--;
            }
        }

        /// <summary>Undoes every change since the last load or save and moves to the last row.</summary>
        public void RejectChanges()
        {
            table.RejectChanges();
            rowIndex = table.Rows.Count - 1;
        }

        /// <summary>Sends added, changed and deleted rows to the database; the current row stays current.</summary>
        public virtual void Save()
        {
            DataRow current = rowIndex >= 0 && rowIndex < table.Rows.Count ? table.Rows[rowIndex] : null;
            Update(table);
            rowIndex = table.Rows.IndexOf(current);
            if (rowIndex < 0)
            {
                Rewind();
            }
        }

        public bool IsColumnNull(string columnName)
        {
            return !table.Columns.Contains(columnName) || Row[columnName] == DBNull.Value;
        }

        public void SetColumnNull(string columnName)
        {
            Row[columnName] = DBNull.Value;
        }

        protected abstract IDbCommand GetInsertCommand();
        protected abstract IDbCommand GetUpdateCommand();
        protected abstract IDbCommand GetDeleteCommand();

        /// <summary>Runs a query with its parameters and returns what it read.</summary>
        protected abstract DataTable Fill(string sql, IList parameters);

        /// <summary>Writes the table's changes through the Get*Command commands.</summary>
        protected abstract void Update(DataTable changes);

        /// <summary>Replaces the rows with what the query reads and moves to the first; true when it read any.</summary>
        internal protected bool Load(string sql, IList parameters)
        {
            DataTable loaded = Fill(sql, parameters);
            FlushData();
            table = loaded;
            Rewind();
            return RowCount > 0;
        }

        private DataRow Row
        {
            get { return table.Rows[rowIndex]; }
        }

        /// <summary>A null column reads as the type's default, and a string as empty.</summary>
        private T Get<T>(string columnName)
        {
            object value = Row[columnName];
            return value == DBNull.Value ? default(T) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture);
        }

        /// <summary>Sets a column of the current row; a column the table lacks is added.</summary>
        private void Set(string columnName, object value)
        {
            if (!table.Columns.Contains(columnName))
            {
                table.Columns.Add(columnName, value.GetType());
            }
            Row[columnName] = value ?? DBNull.Value;
        }

        private string GetAsString(string columnName)
        {
            return Convert.ToString(Row[columnName], CultureInfo.CurrentCulture);
        }

        private static T Parse<T>(string value)
        {
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture);
        }

        protected int Getint(string columnName) { return Get<int>(columnName); }
        protected void Setint(string columnName, int value) { Set(columnName, value); }
        protected string GetintAsString(string columnName) { return GetAsString(columnName); }
        protected int SetintAsString(string columnName, string value) { return Parse<int>(value); }

        protected string Getstring(string columnName) { return Get<string>(columnName) ?? string.Empty; }
        protected void Setstring(string columnName, string value) { Set(columnName, value); }
        protected string GetstringAsString(string columnName) { return GetAsString(columnName); }
        protected string SetstringAsString(string columnName, string value) { return value; }

        protected decimal Getdecimal(string columnName) { return Get<decimal>(columnName); }
        protected void Setdecimal(string columnName, decimal value) { Set(columnName, value); }
        protected string GetdecimalAsString(string columnName) { return GetAsString(columnName); }
        protected decimal SetdecimalAsString(string columnName, string value) { return Parse<decimal>(value); }

        protected DateTime GetDateTime(string columnName) { return Get<DateTime>(columnName); }
        protected void SetDateTime(string columnName, DateTime value) { Set(columnName, value); }
        protected string GetDateTimeAsString(string columnName) { return GetAsString(columnName); }

        protected bool Getbool(string columnName) { return Get<bool>(columnName); }
        protected void Setbool(string columnName, bool value) { Set(columnName, value); }

        protected byte[] GetByteArray(string columnName) { return Get<byte[]>(columnName); }
        protected void SetByteArray(string columnName, byte[] value) { Set(columnName, value); }
    }

    public abstract class FirebirdSqlEntity : BusinessEntity
    {
        /// <summary>The database every entity opens.</summary>
        public static string ConnectionString { get; set; }

        public int Dialect { get; set; }

        /// <summary>Loads from a selectable stored procedure, the dictionary's keys being its parameters.</summary>
        protected bool LoadFromSql(string procedure, ListDictionary parameters)
        {
            ArrayList list = new ArrayList();
            StringBuilder sql = new StringBuilder("SELECT * FROM " + procedure);
            if (parameters != null)
            {
                foreach (DictionaryEntry entry in parameters)
                {
                    FbParameter parameter = (FbParameter)entry.Key;
                    parameter.Value = entry.Value;
                    sql.Append(list.Count == 0 ? "(" : ", ").Append(parameter.ParameterName);
                    list.Add(parameter);
                }
            }
            return Load(list.Count == 0 ? sql.ToString() : sql.Append(")").ToString(), list);
        }

        protected override DataTable Fill(string sql, IList parameters)
        {
            DataTable table = new DataTable(MappingName);
            using (FbConnection connection = Connect())
            using (FbCommand command = new FbCommand(sql, connection))
            using (FbDataAdapter adapter = new FbDataAdapter(command))
            {
                foreach (FbParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                adapter.Fill(table);
            }
            return table;
        }

        protected override void Update(DataTable changes)
        {
            using (FbConnection connection = Connect())
            {
                connection.Open();
                using (FbTransaction transaction = connection.BeginTransaction())
                using (FbDataAdapter adapter = new FbDataAdapter())
                {
                    adapter.InsertCommand = Bind(GetInsertCommand(), connection, transaction);
                    adapter.UpdateCommand = Bind(GetUpdateCommand(), connection, transaction);
                    adapter.DeleteCommand = Bind(GetDeleteCommand(), connection, transaction);
                    adapter.Update(changes);
                    transaction.Commit();
                }
            }
        }

        private FbConnection Connect()
        {
            FbConnectionStringBuilder builder = new FbConnectionStringBuilder(ConnectionString);
            builder.Dialect = Dialect;
            return new FbConnection(builder.ToString());
        }

        private static FbCommand Bind(IDbCommand command, FbConnection connection, FbTransaction transaction)
        {
            FbCommand fbCommand = (FbCommand)command;
            fbCommand.Connection = connection;
            fbCommand.Transaction = transaction;
            return fbCommand;
        }
    }

    /// <summary>The query behind an entity's Query: a SELECT on its QuerySource.</summary>
    public class DynamicQuery
    {
        private readonly BusinessEntity entity;
        private readonly ArrayList whereParameters = new ArrayList();
        private readonly ArrayList aggregateParameters = new ArrayList();
        private readonly ArrayList resultColumns = new ArrayList();

        public DynamicQuery(BusinessEntity entity)
        {
            this.entity = entity;
        }

        public void AddWhereParameter(WhereParameter parameter) { whereParameters.Add(parameter); }
        public void FlushWhereParameters() { whereParameters.Clear(); }

        // Kept for the generated Aggregate clauses; no caller gives one a function, so none reaches the SELECT.
        public void AddAggregateParameter(AggregateParameter parameter) { aggregateParameters.Add(parameter); }
        public void FlushAggregateParameters() { aggregateParameters.Clear(); }

        public void AddResultColumn(string columnName) { resultColumns.Add(columnName); }

        /// <summary>
        /// Loads the result columns (all when none was added) of the rows that match every where
        /// parameter, each value sent as a parameter of its column's type.
        /// </summary>
        public bool Load()
        {
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append(resultColumns.Count == 0 ? "*" : string.Join(", ", (string[])resultColumns.ToArray(typeof(string))));
            sql.Append(" FROM ").Append(entity.QuerySource);
            ArrayList parameters = new ArrayList();
            foreach (WhereParameter where in whereParameters)
            {
                IDataParameter parameter = where.Parameter;
                parameter.ParameterName = "@W" + parameters.Count;
                parameter.Value = where.Value;
                sql.Append(parameters.Count == 0 ? " WHERE " : " AND ");
                sql.Append(where.Column).Append(" = ").Append(parameter.ParameterName);
                parameters.Add(parameter);
            }
            return entity.Load(sql.ToString(), parameters);
        }
    }

    public class WhereParameter
    {
        public enum Operand { Equal }
        public enum Conj { And }

        public WhereParameter(string column, IDataParameter parameter)
        {
            Column = column;
            Parameter = parameter;
        }

        internal string Column { get; private set; }
        internal IDataParameter Parameter { get; private set; }

        public object Value { get; set; }
        public Operand Operator { get; set; }
        public Conj Conjuction { get; set; }
    }

    public class AggregateParameter
    {
        public AggregateParameter(string column, IDataParameter parameter)
        {
        }
    }
}

using System.IO;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using MyGeneration.dOOdads;

namespace TelreRo.Common.DAL
{
    /// <summary>
    /// The database file the program works on: an embedded Firebird database, created from the schema
    /// script when the file does not exist yet.
    /// </summary>
    public static class TelreRoDatabase
    {
        public static string DatabasePath { get; private set; }

        public static string ConnectionString
        {
            get { return FirebirdSqlEntity.ConnectionString; }
        }

        /// <summary>Points every entity at the file, creating it from the schema script when it is missing.</summary>
        public static void Open(FileInfo file, string schemaScript)
        {
            string connectionString = new FbConnectionStringBuilder
            {
                ServerType = FbServerType.Embedded,
                ClientLibrary = "libfbclient.so.2",
                Database = file.FullName,
                UserID = "SYSDBA",
                Charset = "UTF8",
                Pooling = false
            }.ToString();
            if (!file.Exists)
            {
                FbConnection.CreateDatabase(connectionString, 8192, true, false);
                FbScript script = new FbScript(schemaScript);
                script.Parse();
                using (FbConnection connection = new FbConnection(connectionString))
                {
                    FbBatchExecution batch = new FbBatchExecution(connection);
                    batch.AppendSqlStatements(script);
                    batch.Execute();
                }
            }
            FirebirdSqlEntity.ConnectionString = connectionString;
            DatabasePath = file.FullName;
        }
    }
}

// Stand-in for SQL Server: an ADO.NET provider ("TSqlOnPostgres") whose commands take the module's T-SQL,
// rewrite it to PostgreSQL (TSqlTranslator) and run it through Npgsql. Result column names come back in
// upper case, as the module's unquoted SQL names them (PostgreSQL folds them to lower case).
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace TSqlOnPostgres
{
    public sealed class TSqlOnPostgresFactory : DbProviderFactory
    {
        public static readonly TSqlOnPostgresFactory Instance = new TSqlOnPostgresFactory();

        public override DbConnection CreateConnection() { return new TSqlConnection(); }
        public override DbCommand CreateCommand() { return new TSqlCommand(); }
        /// <summary>
        /// Gives an Npgsql parameter where SQL Server's provider gives a SqlParameter, so it has no
        /// SqlDbType.
        /// </summary>
        public override DbParameter CreateParameter() { return new NpgsqlParameter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new NpgsqlConnectionStringBuilder(); }
        public override DbDataAdapter CreateDataAdapter() { return new TSqlDataAdapter(); }
    }

    public sealed class TSqlDataAdapter : DbDataAdapter
    {
    }

    public sealed class TSqlConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

        public TSqlConnection() { }
        public TSqlConnection(string sConnectionString) { Inner.ConnectionString = sConnectionString; }

        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbProviderFactory DbProviderFactory { get { return TSqlOnPostgresFactory.Instance; } }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new TSqlTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand() { return new TSqlCommand { Connection = this }; }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class TSqlTransaction : DbTransaction
    {
        private readonly TSqlConnection oConnection;
        internal readonly NpgsqlTransaction Inner;

        internal TSqlTransaction(TSqlConnection oConn, NpgsqlTransaction oInner) { oConnection = oConn; Inner = oInner; }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return oConnection; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class TSqlCommand : DbCommand
    {
        private readonly NpgsqlCommand Inner = new NpgsqlCommand();
        private TSqlConnection oConnection;
        private TSqlTransaction oTransaction;
        private string sCommandText = string.Empty;

        // The T-SQL as the caller wrote it; it is rewritten when the command runs.
        public override string CommandText { get { return sCommandText; } set { sCommandText = value ?? string.Empty; } }
        public override int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return Inner.UpdatedRowSource; } set { Inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return Inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return oConnection; }
            set { oConnection = (TSqlConnection)value; Inner.Connection = oConnection == null ? null : oConnection.Inner; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return oTransaction; }
            set { oTransaction = (TSqlTransaction)value; Inner.Transaction = oTransaction == null ? null : oTransaction.Inner; }
        }

        private void Prepare_Text()
        {
            // Only CommandType.Text is translated, and a stored procedure name goes to PostgreSQL
            // as written. The translation is redone from the caller's text on every execute, so
            // CommandText itself never shows the PostgreSQL form.
            Inner.CommandText = CommandType == CommandType.Text ? TSqlTranslator.Translate(sCommandText) : sCommandText;
        }

        public override void Cancel() { Inner.Cancel(); }
        public override void Prepare() { Prepare_Text(); Inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return Inner.CreateParameter(); }

        public override int ExecuteNonQuery() { Prepare_Text(); return Inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { Prepare_Text(); return Inner.ExecuteScalar(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Prepare_Text();
            return new TSqlDataReader(Inner.ExecuteReader(behavior));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    // Passes everything to Npgsql's reader; only the column names change, to upper case.
    public sealed class TSqlDataReader : DbDataReader
    {
        private readonly DbDataReader Inner;

        internal TSqlDataReader(DbDataReader oInner) { Inner = oInner; }

        /// <summary>
        /// SQL Server gives a column's name as the query spelled it; this gives it in upper case,
        /// so a lower-case or quoted alias also comes back upper case.
        /// </summary>
        public override string GetName(int ordinal) { return Inner.GetName(ordinal).ToUpperInvariant(); }

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < Inner.FieldCount; i++)
                if (string.Equals(Inner.GetName(i), name, StringComparison.OrdinalIgnoreCase)) return i;
            return Inner.GetOrdinal(name);
        }

        /// <summary>
        /// Column names in the schema are upper-cased the same way as GetName, so tables built from
        /// the schema agree with the names GetName reports.
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            DataTable oSchema = Inner.GetSchemaTable();
            if (oSchema != null && oSchema.Columns.Contains("ColumnName"))
                foreach (DataRow oRow in oSchema.Rows)
                    if (oRow["ColumnName"] is string) oRow["ColumnName"] = ((string)oRow["ColumnName"]).ToUpperInvariant();
            return oSchema;
        }

        public override object this[int ordinal] { get { return Inner[ordinal]; } }
        public override object this[string name] { get { return Inner[GetOrdinal(name)]; } }
        public override int Depth { get { return Inner.Depth; } }
        public override int FieldCount { get { return Inner.FieldCount; } }
        public override bool HasRows { get { return Inner.HasRows; } }
        public override bool IsClosed { get { return Inner.IsClosed; } }
        public override int RecordsAffected { get { return Inner.RecordsAffected; } }
        public override bool GetBoolean(int ordinal) { return Inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return Inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return Inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return Inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return Inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return Inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return Inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return Inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return Inner.GetDouble(ordinal); }
        public override System.Collections.IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override Type GetFieldType(int ordinal) { return Inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return Inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return Inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return Inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return Inner.GetInt64(ordinal); }
        public override string GetString(int ordinal) { return Inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return Inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return Inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return Inner.IsDBNull(ordinal); }
        public override bool NextResult() { return Inner.NextResult(); }
        public override bool Read() { return Inner.Read(); }
        public override void Close() { Inner.Close(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}

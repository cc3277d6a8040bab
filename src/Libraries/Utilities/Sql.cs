// The maker's Utilities library: the parameterized commands its classes run on oTools.Native.
using System;
using System.Data;
using System.Data.Common;

namespace Utilities
{
    /// <summary>
    /// The commands are built here, and each caller's values travel as parameters; only fixed SQL
    /// fragments are joined into the text.
    /// </summary>
    internal static class Sql
    {
        // The values become @p0, @p1, ... in the order given.
        internal static DbCommand Cmd(Shared.Tools oTools, DbTransaction oTrans, string sSql, object[] arrValues)
        {
            DbCommand oCmd = oTools.Native.CreateCommand();
            oCmd.Transaction = oTrans;
            oCmd.CommandText = sSql;
            // Parameter names follow array position, so Fill(oTools, t, "... @p0 ... @p1", 5, 7)
            // binds @p0 to 5 and @p1 to 7, and an empty array gives a command with no parameters.
            for (int i = 0; i < arrValues.Length; i++)
            {
                DbParameter oPar = oCmd.CreateParameter();
                oPar.ParameterName = "@p" + i;
                // A null element is sent as DBNull.Value, so it reaches the database as SQL NULL.
                oPar.Value = arrValues[i] ?? DBNull.Value;
                oCmd.Parameters.Add(oPar);
            }
            return oCmd;
        }

        internal static DataSet Fill(Shared.Tools oTools, string sTable, string sSql, params object[] arrValues)
        {
            DataSet oDs = new DataSet();
            DataTable oDt = new DataTable(sTable);
            // The command and reader are disposed once Load has read every row; the result is a
            // new DataSet with one table named sTable, which has zero rows when nothing matches.
            using (DbCommand oCmd = Cmd(oTools, null, sSql, arrValues))
            using (DbDataReader oReader = oCmd.ExecuteReader())
                oDt.Load(oReader);
            oDs.Tables.Add(oDt);
            return oDs;
        }

        /// <summary>
        /// Runs inside oTrans when one is given (null means no transaction) and returns the row
        /// count from ExecuteNonQuery.
        /// </summary>
        internal static int Exec(Shared.Tools oTools, DbTransaction oTrans, string sSql, params object[] arrValues)
        {
            using (DbCommand oCmd = Cmd(oTools, oTrans, sSql, arrValues))
                return oCmd.ExecuteNonQuery();
        }
    }
}

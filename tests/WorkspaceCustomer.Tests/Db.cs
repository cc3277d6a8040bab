/*
 * Gives the tests database access: NewTools makes a Tools for a login name, Run executes
 * statements through it, and Query reads back one result set.
 */
using System.Data;
using Shared;

namespace WorkspaceCustomer.Tests
{
    // The real Shared.Tools on the test database wsc_test that scripts/check.sh makes anew from db/schema.sql and db/schema-libraries.sql.
    internal static class Db
    {
        public static Tools NewTools(string sLogin = "tester")
        {
            Tools oTools = new Tools();
            oTools.LoginName = sLogin;
            return oTools;
        }

        public static void Run(Tools oTools, params string[] sarrSql)
        {
            string sErr = string.Empty;
            string[] sarrCounts = null;
            // Any result other than 1 becomes an exception carrying the error text, so a failed
            // seed stops the test at once.
            if (oTools.ExecuteSQL(oTools.Native, sarrSql, ref sarrCounts, ref sErr) != 1) throw new System.Exception(sErr);
        }

        public static DataTable Query(Tools oTools, string sSql)
        {
            string sErr = string.Empty;
            DataSet oDs = null;
            // The statement is passed as a single array element with a "*," prefix, and the first
            // table of the returned set is handed back.
            if (oTools.GetData(oTools.Native, new[] { "*," + sSql }, ref oDs, ref sErr) != 1) throw new System.Exception(sErr);
            return oDs.Tables[0];
        }
    }
}

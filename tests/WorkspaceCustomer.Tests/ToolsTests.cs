/*
 * Tests two Tools calls against a database: GetData runs several queries into one DataSet, and
 * ExecuteSQL runs statements as one unit. Each test first clears or seeds DOC_LCS_HISTORY rows
 * under its own IDOC_ID through Db, so the two tests touch separate rows.
 */
using System.Data;
using Shared;
using Xunit;

namespace WorkspaceCustomer.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void GetData_RunsTheModulesTSqlAndNamesEachTable()
        {
            Tools oTools = Db.NewTools();
            Db.Run(oTools, "DELETE FROM DOC_LCS_HISTORY WHERE IDOC_ID=9001",
                "INSERT INTO DOC_LCS_HISTORY (IDOC_ID, INT_USER_REV_NO, USER_REV_SERIES_ID) VALUES (9001, 1, 11)",
                "INSERT INTO DOC_LCS_HISTORY (IDOC_ID, INT_USER_REV_NO, USER_REV_SERIES_ID) VALUES (9001, 2, 12)");
            DataSet oDs = null;
            string sErr = string.Empty;
            // The text before the first comma names each result table, and "*" leaves the
            // DataSet's default name "Table".
            int iRet = oTools.GetData(oTools.Native, new[] {
                "*,select TOP 1 USER_REV_SERIES_ID  FROM DOC_LCS_HISTORY WHERE IDOC_ID=9001 ORDER BY INT_USER_REV_NO DESC",
                "HIST,SELECT ISNULL(MAX(INT_USER_REV_NO),0) AS LAST_NO FROM DOC_LCS_HISTORY WHERE IDOC_ID=9001" }, ref oDs, ref sErr);

            Assert.Equal(1, iRet);
            // TOP 1 with DESC picks revision 2, so its series 12.
            Assert.Equal("12", oDs.Tables["Table"].Rows[0]["USER_REV_SERIES_ID"].ToString());
            Assert.Single(oDs.Tables["Table"].Rows);
            Assert.Equal("2", oDs.Tables["HIST"].Rows[0]["LAST_NO"].ToString());
        }

        [Fact]
        public void ExecuteSQL_RollsBackEveryStatementWhenOneFails()
        {
            Tools oTools = Db.NewTools();
            Db.Run(oTools, "DELETE FROM DOC_LCS_HISTORY WHERE IDOC_ID=9002");
            string sErr = string.Empty;
            string[] sarrCounts = null;
            // The second statement fails on a missing table, and the count at the end shows the
            // first insert was undone as well.
            int iRet = oTools.ExecuteSQL(oTools.Native, new[] {
                "INSERT INTO DOC_LCS_HISTORY (IDOC_ID, INT_USER_REV_NO) VALUES (9002, 1)",
                "INSERT INTO NO_SUCH_TABLE VALUES (1)" }, ref sarrCounts, ref sErr);

            Assert.Equal(-1, iRet);
            Assert.NotEmpty(sErr);
            Assert.Equal(0, Db.Query(oTools, "SELECT * FROM DOC_LCS_HISTORY WHERE IDOC_ID=9002").Rows.Count);
        }
    }
}

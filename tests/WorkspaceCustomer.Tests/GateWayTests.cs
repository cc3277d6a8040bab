/*
 * Tests cTransmittal.UpdateCustomerWorkSpace, which takes customer answers as rows of an
 * INPUT_MAIN table whose schema comes from GetSchemaUpdateCustomerWorkSpace. NewRow fills only the
 * columns the test needs and leaves the rest null. The test checks that one row updates DOC_INFO
 * while keeping the columns the row leaves null. It then checks that a batch containing an unknown
 * object fails and writes none of its rows.
 */
using System.Data;
using Nucleus_GateWay;
using Shared;
using Xunit;

namespace WorkspaceCustomer.Tests
{
    public class GateWayTests
    {
        private static DataRow NewRow(DataSet oDs, int iObjectId, string sAppStat)
        {
            DataRow oRow = oDs.Tables["INPUT_MAIN"].NewRow();
            oRow["PROCESS_ID"] = 1;
            oRow["OBJECT_ID"] = iObjectId;
            oRow["OBJECT_TYPE"] = 0;
            oRow["APP_STAT_CODE"] = sAppStat;
            // The received date is a slash-separated string, and the test expects it to be stored
            // as a date and time to the minute.
            oRow["RECIVE_BACK_ON"] = "2026/12/20 10:30";
            oDs.Tables["INPUT_MAIN"].Rows.Add(oRow);
            return oRow;
        }

        [Fact]
        public void UpdateCustomerWorkSpace_KeepsWhatTheRowLeavesNullAndRollsBackAllOnAMissingObject()
        {
            Tools oTools = Db.NewTools();
            Db.Run(oTools, "DELETE FROM DOC_INFO WHERE IDOC_ID=9101",
                "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, CLIENT_REF, APP_STAT_CODE) VALUES (9101, 'D-9101', 'REF-1', '3')");
            cTransmittal oCT = new cTransmittal(ref oTools);
            DataSet oDs = null;
            string sErr = string.Empty;
            oCT.GetSchemaUpdateCustomerWorkSpace(ref oDs, ref sErr);
            NewRow(oDs, 9101, "1");

            Assert.Equal(NucleusEnumerators.ReturnCode_Nucleus.Success, oCT.UpdateCustomerWorkSpace(ref oDs, ref sErr));
            DataRow oDoc = Db.Query(oTools, "SELECT APP_STAT_CODE, CLIENT_REF, RECIVE_BACK_ON FROM DOC_INFO WHERE IDOC_ID=9101").Rows[0];
            Assert.Equal("1", oDoc["APP_STAT_CODE"]);
            // CLIENT_REF is null in the row, so the seeded REF-1 stays.
            Assert.Equal("REF-1", oDoc["CLIENT_REF"]);
            Assert.Equal(new System.DateTime(2026, 12, 20, 10, 30, 0), oDoc["RECIVE_BACK_ON"]);

            // The first row now asks for code 2, and the new second row points at 9199, which has
            // no DOC_INFO row. The call fails, and 9101 still reads 1, so the first row's change
            // was not kept either.
            oDs.Tables["INPUT_MAIN"].Rows[0]["APP_STAT_CODE"] = "2";
            NewRow(oDs, 9199, "2");
            Assert.Equal(NucleusEnumerators.ReturnCode_Nucleus.Failure, oCT.UpdateCustomerWorkSpace(ref oDs, ref sErr));
            Assert.Contains("9199", sErr);
            Assert.Equal("1", Db.Query(oTools, "SELECT APP_STAT_CODE FROM DOC_INFO WHERE IDOC_ID=9101").Rows[0]["APP_STAT_CODE"]);
        }
    }
}

using System;
using System.Data;
using System.Windows.Forms;
using Shared;
using Xunit;

namespace WorkspaceCustomer.Tests
{
    public class MultipleCustomerWSTests
    {
        // Documents 9401-9403 of order 94, released on 2026-12-01, with the order's approval status code 1.
        private static Tools Seed()
        {
            Tools oTools = Db.NewTools();
            Db.Run(oTools, "DELETE FROM DOC_INFO WHERE IDOC_ID BETWEEN 9401 AND 9403", "DELETE FROM FILE_INDEX WHERE FILE_ID=9400",
                "DELETE FROM ORDER_APP_STATUS_CODES WHERE ORDER_ID=94",
                "INSERT INTO ORDER_APP_STATUS_CODES (ORDER_ID, APP_STAT_CODE, DESCRIPTION, PERCENTAGE_APPROVAL, CLIENT_CODE, REVISION_REQUIRED)" +
                " VALUES (94, '1', 'Approved', 100, 'A', 0)",
                "INSERT INTO FILE_INDEX (FILE_ID, ORIGINAL_F_NAME) VALUES (9400, 'D-9400.pdf')",
                "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, ORDER_ID, FILE_ID, RELEASED_ON) VALUES" +
                " (9401, 'D-9401', 94, 9400, '2026-12-01'), (9402, 'D-9402', 94, 9400, '2026-12-01'), (9403, 'D-9403', 94, 9400, '2026-12-01')");
            return oTools;
        }

        private static DataSet NoRouting()
        {
            DataSet oDs = new DataSet();
            DataTable oDt = oDs.Tables.Add();
            foreach (string sName in new[] { "IDOC_ID", "TASK_ID", "ROUTING_ID", "ROUTING_SUB_ID" }) oDt.Columns.Add(sName, typeof(int));
            return oDs;
        }

        [Fact]
        public void TheCheckedDocumentsTakeTheAppliedCodeAndTheOthersShowTheirPrompt()
        {
            Tools oTools = Seed();
            frmMultipleCustumerWS frm = new frmMultipleCustumerWS(NoRouting(), ref oTools)
            {
                CalledForDocument = 1, OrderID = 94, DocumentID = "9401,9402,9403", ICalledFrom = 0
            };
            DataTable oDtRows = null;
            using (Ui oUi = new Ui())
            {
                oUi.On<frmApprovalStatusCodes>(f =>
                {
                    Ui.Field<DataGridView>(f, "dgvCodes").Rows[0].Selected = true;
                    Ui.Field<Button>(f, "btnOk").PerformClick();
                });
                // Bulk Update asks for the answer once, in frmCustomerWS, and copies it to the checked rows.
                oUi.On<frmCustomerWS>(f =>
                {
                    Ui.Field<Button>(f, "btnApprovalStatusCode").PerformClick();
                    Ui.Field<TextBox>(f, "txtCR").Text = "REF-94";
                    Ui.Field<DateTimePicker>(f, "dtpRBOn").Value = new DateTime(2026, 12, 20);
                    Ui.Field<Button>(f, "btnSave").PerformClick();
                });
                oUi.On<frmMultipleCustumerWS>(f =>
                {
                    oDtRows = Ui.Field<DataSet>(f, "oDsSelected").Tables[0];
                    Ui.Field<CheckBox>(f, "chkSelectAll").Checked = true;
                    oDtRows.Select("IDOC_ID=9403")[0]["ICHK"] = 0;
                    Ui.Field<ToolStripButton>(f, "tsbtnBulkUpdate").PerformClick();
                    // Mono leaves the owner of a dialog disabled when the dialog hides itself instead of closing.
                    f.Enabled = true;
                    Ui.Field<Button>(f, "btnSave").PerformClick();
                    Ui.Field<Button>(f, "btnExit").PerformClick();
                });
                frm.ShowDialog();
                Assert.Contains(WMsg.MsgManager.GetMessage("M_3675"), oUi.Messages);
            }

            Assert.Equal("Please select Approval Status Code(Internal)", oDtRows.Select("IDOC_ID=9403")[0]["STATUS"]);
            Assert.Equal("Updated Successfully.", oDtRows.Select("IDOC_ID=9401")[0]["STATUS"]);
            DataTable oDocs = Db.Query(oTools, "SELECT IDOC_ID, APP_STAT_CODE, CLIENT_REF FROM DOC_INFO WHERE IDOC_ID BETWEEN 9401 AND 9403 ORDER BY IDOC_ID");
            Assert.Equal(new object[] { "1", "1", DBNull.Value }, new[] { oDocs.Rows[0][1], oDocs.Rows[1][1], oDocs.Rows[2][1] });
            Assert.Equal("REF-94", oDocs.Rows[1]["CLIENT_REF"]);
        }
    }
}

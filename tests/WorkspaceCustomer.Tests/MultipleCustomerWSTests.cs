/*
 * Drives frmMultipleCustumerWS, the grid that applies one customer answer to many documents or
 * tasks, against seeded rows of order 94. Seed resets three documents that share file 9400 and one
 * approval status code, and NoRouting gives the form an empty table with four integer id columns.
 * SaveThroughBulkUpdate registers Ui handlers for the dialogs in the order they open: the grid
 * form ticks rows and clicks Bulk Update, frmCustomerWS opens and its code button brings up
 * frmApprovalStatusCodes, then the grid form runs oBeforeSave, Save and Exit. Tests then read back
 * the grid's STATUS column, the messages shown, and rows in DOC_INFO, WBS_DETAILS or
 * DOC_ASSOCIATIONS.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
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
            // The three documents share FILE_ID 9400 and start with no approval code, so a saved
            // code shows as a change from null.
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
            // Columns only, with no rows, so the form gets the table shape with no routing entries
            // in it.
            foreach (string sName in new[] { "IDOC_ID", "TASK_ID", "ROUTING_ID", "ROUTING_SUB_ID" }) oDt.Columns.Add(sName, typeof(int));
            return oDs;
        }

        // Opens the form, checks the rows that bChecked picks, answers Bulk Update with the first approval status code,
        // runs oBeforeSave, saves and exits; returns the grid's rows and the messages shown.
        private static DataTable SaveThroughBulkUpdate(frmMultipleCustumerWS frm, Func<DataRow, bool> bChecked, out List<string> lstMessages,
            Action<frmMultipleCustumerWS, Ui> oBeforeSave = null)
        {
            // Set inside the grid form's handler, so it stays null if that form never opens.
            DataTable oDtRows = null;
            using (Ui oUi = new Ui())
            {
                oUi.On<frmApprovalStatusCodes>(f =>
                {
                    // Picks the first listed code; for order 94 that is 1, the only code seeded.
                    Ui.Field<DataGridView>(f, "dgvCodes").Rows[0].Selected = true;
                    Ui.Field<Button>(f, "btnOk").PerformClick();
                });
                // Bulk Update asks for the answer once, in frmCustomerWS, and copies it to the checked rows.
                oUi.On<frmCustomerWS>(f =>
                {
                    // This button opens frmApprovalStatusCodes, which the handler registered above
                    // answers.
                    Ui.Field<Button>(f, "btnApprovalStatusCode").PerformClick();
                    Ui.Field<TextBox>(f, "txtCR").Text = "REF-9";
                    Ui.Field<DateTimePicker>(f, "dtpRBOn").Value = new DateTime(2026, 12, 20);
                    Ui.Field<Button>(f, "btnSave").PerformClick();
                });
                oUi.On<frmMultipleCustumerWS>(f =>
                {
                    // The first table of oDsSelected holds the grid's data, and its ICHK column
                    // holds each row's tick.
                    oDtRows = Ui.Field<DataSet>(f, "oDsSelected").Tables[0];
                    // Select All ticks every row first; the loop then clears the rows that
                    // bChecked rejects, so the ticked set is exactly what the predicate picks.
                    Ui.Field<CheckBox>(f, "chkSelectAll").Checked = true;
                    foreach (DataRow oRow in oDtRows.Rows) if (!bChecked(oRow)) oRow["ICHK"] = 0;
                    Ui.Field<ToolStripButton>(f, "tsbtnBulkUpdate").PerformClick();
                    // Mono leaves the owner of a dialog disabled when the dialog hides itself instead of closing.
                    f.Enabled = true;
                    // Runs after Bulk Update has copied the answer into the rows and before Save,
                    // so steps passed in here can see and change the pending rows.
                    oBeforeSave?.Invoke(f, oUi);
                    Ui.Field<Button>(f, "btnSave").PerformClick();
                    Ui.Field<Button>(f, "btnExit").PerformClick();
                });
                // Blocks until Exit closes the form; the handlers above run as each form opens.
                frm.ShowDialog();
                // Read before the Ui is disposed at the end of the using block.
                lstMessages = oUi.Messages;
            }
            return oDtRows;
        }

        [Fact]
        public void TheCheckedDocumentsTakeTheAppliedCodeAndTheOthersShowTheirPrompt()
        {
            Tools oTools = Seed();
            frmMultipleCustumerWS frm = new frmMultipleCustumerWS(NoRouting(), ref oTools)
            {
                CalledForDocument = 1, OrderID = 94, DocumentID = "9401,9402,9403", ICalledFrom = 0
            };
            List<string> lstMessages;
            // Leaves 9403 unticked.
            DataTable oDtRows = SaveThroughBulkUpdate(frm, r => (int)r["IDOC_ID"] != 9403, out lstMessages);

            Assert.Contains(WMsg.MsgManager.GetMessage("M_3675"), lstMessages);
            // The unticked row gets a prompt in STATUS instead of being saved.
            Assert.Equal("Please select Approval Status Code(Internal)", oDtRows.Select("IDOC_ID=9403")[0]["STATUS"]);
            Assert.Equal("Updated Successfully.", oDtRows.Select("IDOC_ID=9401")[0]["STATUS"]);
            DataTable oDocs = Db.Query(oTools, "SELECT IDOC_ID, APP_STAT_CODE, CLIENT_REF FROM DOC_INFO WHERE IDOC_ID BETWEEN 9401 AND 9403 ORDER BY IDOC_ID");
            // Codes in ascending IDOC_ID order: the two ticked documents get 1, and 9403 stays
            // null.
            Assert.Equal(new object[] { "1", "1", DBNull.Value }, new[] { oDocs.Rows[0][1], oDocs.Rows[1][1], oDocs.Rows[2][1] });
            // The bulk answer's REF-9 also reaches the ticked documents; 9402 is the second row.
            Assert.Equal("REF-9", oDocs.Rows[1]["CLIENT_REF"]);
        }

        // The user ticks two rows with the mouse: both stay ticked and the bulk buttons are enabled.
        [Fact]
        public void RowsTickedByHandStayTickedAndEnableBulkUpdate()
        {
            Tools oTools = Seed();
            frmMultipleCustumerWS frm = new frmMultipleCustumerWS(NoRouting(), ref oTools)
            {
                CalledForDocument = 1, OrderID = 94, DocumentID = "9401,9402,9403", ICalledFrom = 0
            };
            object[] aTicks = null;
            bool bBulk = false;
            using (Ui oUi = new Ui())
            {
                oUi.On<frmMultipleCustumerWS>(f =>
                {
                    // The grid is the Grid field inside gcMultipleSelect. Ui.Click clicks a cell
                    // given a row index and a column name.
                    DataGridView oGrid = Ui.Field<DataGridView>(Ui.Field<Control>(f, "gcMultipleSelect"), "Grid");
                    Ui.Click(oGrid, 0, "gclSlect");
                    Ui.Click(oGrid, 1, "gclSlect");
                    DataTable oDtRows = Ui.Field<DataSet>(f, "oDsSelected").Tables[0];
                    aTicks = new[] { oDtRows.Rows[0]["ICHK"], oDtRows.Rows[1]["ICHK"], oDtRows.Rows[2]["ICHK"] };
                    bBulk = Ui.Field<ToolStripButton>(f, "tsbtnBulkUpdate").Enabled;
                    f.Close();
                });
                frm.ShowDialog();
            }

            // Ticks are read from the data table, so the two clicks must have been written through
            // to ICHK; the third row was never clicked and stays 0.
            Assert.Equal(new object[] { 1, 1, 0 }, aTicks);
            // Bulk Update is enabled once rows are ticked by hand.
            Assert.True(bBulk);
        }

        // A row's Next LCS is picked from the list of statuses; its Next Revision No drop-down then lists that status's series, and
        // the revision picked there is saved with the status.
        [Fact]
        public void ARowsNextLcsAndTheRevisionPickedFromItsSeriesAreSaved()
        {
            Tools oTools = Seed();
            // Status T94 uses series 94, whose rows are external 0 at internal 1 and external 1 at
            // internal 2.
            Db.Run(oTools, "DELETE FROM LIFECYCLE_STATUS_MASTER WHERE STATUS_CODE='T94'", "DELETE FROM REV_SERIES_DTL_MSTR WHERE REV_SERIES_ID=94",
                "INSERT INTO LIFECYCLE_STATUS_MASTER (STATUS_CODE, STATUS_DESC, SEQ_NO, USE_EXT_REV_SERIES, REV_SERIES_ID) VALUES ('T94', 'Issued T94', 94, 0, 94)",
                "INSERT INTO REV_SERIES_DTL_MSTR (REV_SERIES_ID, INTERNAL_REV_NO, EXTERNAL_REV_NO) VALUES (94, 1, '0'), (94, 2, '1')");
            frmMultipleCustumerWS frm = new frmMultipleCustumerWS(NoRouting(), ref oTools)
            {
                CalledForDocument = 1, OrderID = 94, DocumentID = "9401,9402", ICalledFrom = 0
            };
            List<string> lstMessages;
            object[] aListed = null;
            SaveThroughBulkUpdate(frm, r => (int)r["IDOC_ID"] == 9401, out lstMessages, (f, oUi) =>
            {
                // The Next LCS button opens a plain form with one ListBox of statuses and an OK
                // button; the handler selects T94 by its STATUS_CODE.
                oUi.On<Form>(l =>
                {
                    ListBox oList = l.Controls.OfType<ListBox>().Single();
                    oList.SelectedIndex = oList.Items.Cast<DataRowView>().ToList().FindIndex(r => r["STATUS_CODE"].ToString() == "T94");
                    l.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                });
                DataGridView oGrid = Ui.Field<DataGridView>(Ui.Field<Control>(f, "gcMultipleSelect"), "Grid");
                // Row 0 is 9401, the only ticked row. Its Next LCS button is clicked before the
                // revision cell, so that cell's list can come from T94's series.
                Ui.Click(oGrid, 0, "gcNextLCSDes_btn0");
                Ui.Click(oGrid, 0, "gcNextLCSUserRevNo");
                ComboBox oCombo = (ComboBox)oGrid.EditingControl;
                // The combo's items are captured while the cell is in edit mode, before any pick
                // is made.
                aListed = oCombo.Items.Cast<object>().ToArray();
                oCombo.DroppedDown = false;
                // Index 1 is external revision 1, which is internal number 2.
                oCombo.SelectedIndex = 1;
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted. The
                // protected method that raises it is invoked by reflection so the pick acts like a
                // user's.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oCombo, new object[] { EventArgs.Empty });
            });

            Assert.Equal(new object[] { "0", "1" }, aListed);
            DataRow oDoc = Db.Query(oTools, "SELECT NEXT_LCS_CODE, NEXT_USER_REV_NO_VALUE, NEXT_USER_REV_NO_INDEX FROM DOC_INFO WHERE IDOC_ID=9401").Rows[0];
            // NEXT_USER_REV_NO_INDEX holds 2, the internal number of the picked value 1.
            Assert.Equal(new object[] { "T94", "1", 2 }, oDoc.ItemArray);
        }

        // Document 9402 was released after the date the answer came back: its row shows why and the document keeps its code.
        // Saved again with only 9402, the form does not report a save: 9401's flag from the first save is gone.
        [Fact]
        public void ARowReceivedBackBeforeItsReleaseIsNotSaved()
        {
            Tools oTools = Seed();
            // Moving 9402's RELEASED_ON past the answer's received date makes that row fail the
            // date check.
            Db.Run(oTools, "UPDATE DOC_INFO SET RELEASED_ON='2026-12-24' WHERE IDOC_ID=9402");
            frmMultipleCustumerWS frm = new frmMultipleCustumerWS(NoRouting(), ref oTools)
            {
                CalledForDocument = 1, OrderID = 94, DocumentID = "9401,9402", ICalledFrom = 0
            };
            List<string> lstMessages;
            object[] aStatus = null;
            SaveThroughBulkUpdate(frm, r => true, out lstMessages, (f, oUi) =>
            {
                // A first Save inside the hook; SaveThroughBulkUpdate saves again after the hook
                // returns.
                Ui.Field<Button>(f, "btnSave").PerformClick();
                DataTable oDtRows = Ui.Field<DataSet>(f, "oDsSelected").Tables[0];
                aStatus = new[] { oDtRows.Select("IDOC_ID=9401")[0]["STATUS"], oDtRows.Select("IDOC_ID=9402")[0]["STATUS"] };
                // Unticking 9401 leaves only 9402, which fails again on the second Save.
                oDtRows.Select("IDOC_ID=9401")[0]["ICHK"] = 0;
            });

            // 9402's STATUS carries M_7737, the same message CWTools gives when the received date
            // is before the release.
            Assert.Equal(new object[] { "Updated Successfully.", WMsg.MsgManager.GetMessage("M_7737") }, aStatus);
            DataTable oDocs = Db.Query(oTools, "SELECT APP_STAT_CODE FROM DOC_INFO WHERE IDOC_ID IN (9401, 9402) ORDER BY IDOC_ID");
            Assert.Equal(new object[] { "1", DBNull.Value }, new[] { oDocs.Rows[0][0], oDocs.Rows[1][0] });
            string[] aResults = { WMsg.MsgManager.GetMessage("M_3675"), WMsg.MsgManager.GetMessage("M_4384") };
            // Of these two messages, the first Save shows M_3675 and the second M_4384, in that
            // order.
            Assert.Equal(aResults, lstMessages.Where(m => aResults.Contains(m)));
        }

        // Tasks 9501 (document 9401) and 9502 (documents 9402, 9403) of order 94, opened in the form.
        private static frmMultipleCustumerWS SeedTasks(ref Tools oTools)
        {
            // Reuses Seed's documents, then links them to tasks through WBS_OBJECTS.
            oTools = Seed();
            // GENO_KEY 95 ties all three documents to one DP_LEVEL_DOC row; series 95, with
            // revision A at internal 0, is also seeded.
            Db.Run(oTools, "DELETE FROM WBS_DETAILS WHERE TASK_ID IN (9501, 9502)", "DELETE FROM WBS_HEADER WHERE WBS_ID=95",
                "DELETE FROM WBS_OBJECTS WHERE TASK_ID IN (9501, 9502)", "DELETE FROM DP_LEVEL_DOC WHERE GENO_KEY=95",
                "DELETE FROM REV_SERIES_DTL_MSTR WHERE REV_SERIES_ID=95", "DELETE FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID BETWEEN 9401 AND 9403",
                "INSERT INTO WBS_HEADER (WBS_ID, ORDER_ID) VALUES (95, 94)",
                "INSERT INTO WBS_DETAILS (TASK_ID, WBS_ID, TASK_NAME, RELEASED_ON) VALUES (9501, 95, 'T-9501', '2026-12-01'), (9502, 95, 'T-9502', '2026-12-01')",
                "INSERT INTO WBS_OBJECTS (TASK_ID, OBJECT_ID, OBJECT_TYPE, LINK_TYPE) VALUES (9501, 9401, 0, 0), (9502, 9402, 0, 0), (9502, 9403, 0, 0)",
                "INSERT INTO DP_LEVEL_DOC (GENO_KEY) VALUES (95)", "UPDATE DOC_INFO SET GENO_KEY=95 WHERE IDOC_ID BETWEEN 9401 AND 9403",
                "INSERT INTO REV_SERIES_DTL_MSTR (REV_SERIES_ID, INTERNAL_REV_NO, EXTERNAL_REV_NO) VALUES (95, 0, 'A')");
            // Opened for tasks: CalledForTask and TaskID are set instead of the document
            // properties.
            return new frmMultipleCustumerWS(NoRouting(), ref oTools) { CalledForTask = 1, OrderID = 94, TaskID = "9501,9502", ICalledFrom = 0 };
        }

        [Fact]
        public void TheCheckedTasksTakeTheAppliedCodeInOneBatch()
        {
            Tools oTools = null;
            frmMultipleCustumerWS frm = SeedTasks(ref oTools);
            List<string> lstMessages;
            // Both task rows are ticked.
            DataTable oDtRows = SaveThroughBulkUpdate(frm, r => true, out lstMessages);

            Assert.Contains(WMsg.MsgManager.GetMessage("M_3675"), lstMessages);
            Assert.Equal(new object[] { "Updated Successfully.", "Updated Successfully." }, new[] { oDtRows.Rows[0]["STATUS"], oDtRows.Rows[1]["STATUS"] });
            DataTable oTasks = Db.Query(oTools, "SELECT APP_STATUS_CODE, CLIENT_REF FROM WBS_DETAILS WHERE TASK_ID IN (9501, 9502) ORDER BY TASK_ID");
            // Each task's WBS_DETAILS row gets code 1 and REF-9.
            Assert.Equal(new object[] { "1", "REF-9", "1", "REF-9" }, new[] { oTasks.Rows[0][0], oTasks.Rows[0][1], oTasks.Rows[1][0], oTasks.Rows[1][1] });
        }

        // A file named after the second document of task 9502 becomes that task's comment, on each of its documents.
        [Fact]
        public void AFileMatchedByDocumentNumberIsTheCommentOfItsTask()
        {
            Tools oTools = null;
            frmMultipleCustumerWS frm = SeedTasks(ref oTools);
            // A fixed folder under the temp path; the file is rewritten on each run.
            string sFolder = Path.Combine(Path.GetTempPath(), "wsc-match");
            Directory.CreateDirectory(sFolder);
            string sFile = Path.Combine(sFolder, "D-9403.pdf");
            File.WriteAllText(sFile, "comments");
            List<string> lstMessages;
            SaveThroughBulkUpdate(frm, r => true, out lstMessages, (f, oUi) =>
            {
                // Answers the folder picker that the menu item opens with sFolder.
                oUi.OnFolder(sFolder);
                Ui.Field<ToolStripMenuItem>(f, "tsmIMatchDocNo").PerformClick();
            });

            Assert.Contains(WMsg.MsgManager.GetMessage("M_3675"), lstMessages);
            DataTable oAssoc = Db.Query(oTools, "SELECT MAIN_DOC_ID, FILE_NAME FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID BETWEEN 9401 AND 9403 ORDER BY MAIN_DOC_ID");
            // Both documents of task 9502 get the file, because the comment belongs to the task;
            // 9401, of task 9501, gets none. When the count is not 2 the test compares an empty
            // array, so a wrong count fails without an index error.
            Assert.Equal(new object[] { 9402, sFile, 9403, sFile }, oAssoc.Rows.Count == 2
                ? new[] { oAssoc.Rows[0][0], oAssoc.Rows[0][1], oAssoc.Rows[1][0], oAssoc.Rows[1][1] } : new object[0]);
        }

        // A file with the base name of the document's file becomes its numbered client comment.
        [Fact]
        public void AFileMatchedByFileNameIsTheNumberedCommentOfItsDocument()
        {
            Tools oTools = Seed();
            Db.Run(oTools, "DELETE FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID BETWEEN 9401 AND 9403");
            frmMultipleCustumerWS frm = new frmMultipleCustumerWS(NoRouting(), ref oTools)
            {
                CalledForDocument = 1, OrderID = 94, DocumentID = "9401,9402,9403", ICalledFrom = 0
            };
            string sFolder = Path.Combine(Path.GetTempPath(), "wsc-match-file");
            Directory.CreateDirectory(sFolder);
            // Same base name as FILE_INDEX's D-9400.pdf, but with a different extension.
            string sFile = Path.Combine(sFolder, "D-9400.txt");
            File.WriteAllText(sFile, "comments");
            List<string> lstMessages;
            // Only 9401 is ticked, so it alone should be matched, even though all three documents
            // share the file.
            SaveThroughBulkUpdate(frm, r => (int)r["IDOC_ID"] == 9401, out lstMessages, (f, oUi) =>
            {
                oUi.OnFolder(sFolder);
                Ui.Field<ToolStripMenuItem>(f, "tsmIMatchFileName").PerformClick();
            });

            Assert.Contains(WMsg.MsgManager.GetMessage("M_3675"), lstMessages);
            DataTable oAssoc = Db.Query(oTools, "SELECT MAIN_DOC_ID, FILE_NAME, ASSO_DOC_NO FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID BETWEEN 9401 AND 9403");
            // ASSO_DOC_NO is the document number followed by -CC- and a running number, 1 for the
            // first comment.
            Assert.Equal(new object[] { 9401, sFile, "D-9401-CC-1" }, oAssoc.Rows.Count == 1 ? oAssoc.Rows[0].ItemArray : new object[0]);
        }

        // A rule "File Name Begins with 'Document Number'" picks each document's file, not one that only contains the number;
        // document 9402 runs in a workflow at a stage of the login.
        [Fact]
        public void FilesMatchedByARuleAreTheCommentsOfTheirDocuments()
        {
            Tools oTools = Seed();
            // The WF rows put 9402 in a run whose routing history sends it to stage 94, where
            // login tester is listed.
            Db.Run(oTools, "DELETE FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID BETWEEN 9401 AND 9403", "DELETE FROM WF_RUN_STAGE_RES_LIST WHERE RUN_ID=94",
                "DELETE FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID=94", "DELETE FROM WF_RUN WHERE RUN_ID=94", "DELETE FROM WF_TEAM_STAGE_DET WHERE STAGE_ID=94",
                "INSERT INTO WF_TEAM_STAGE_DET (STAGE_ID, WF_TEAM_ID, STAGE_TYPE) VALUES (94, 94, 3)",
                "INSERT INTO WF_RUN (RUN_ID, WF_TEAM_ID, OBJECT_ID, OBJECT_TYPE, STATUS) VALUES (94, 94, 9402, 'DOC', 0)",
                "INSERT INTO WF_RUN_ROUTING_HISTORY (RUN_ID, SENT_TO_STAGE_ID, STATUS) VALUES (94, 94, 0)",
                "INSERT INTO WF_RUN_STAGE_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME) VALUES (94, 94, 'tester')");
            frmMultipleCustumerWS frm = new frmMultipleCustumerWS(NoRouting(), ref oTools)
            {
                CalledForDocument = 1, OrderID = 94, DocumentID = "9401,9402,9403", ICalledFrom = 0
            };
            string sFolder = Path.Combine(Path.GetTempPath(), "wsc-match-rule");
            Directory.CreateDirectory(sFolder);
            // X-D-9403.pdf contains D-9403 but does not begin with it, so 9403 is expected to get
            // no file.
            foreach (string sName in new[] { "D-9401.pdf", "D-9402.txt", "X-D-9403.pdf" }) File.WriteAllText(Path.Combine(sFolder, sName), "comments");
            List<string> lstMessages;
            DataTable oDtRows = SaveThroughBulkUpdate(frm, r => true, out lstMessages, (f, oUi) =>
            {
                oUi.On<frmCreateRuleWC>(r =>
                {
                    // The filter control's row as the user fills it: File Name, Begins with, Document Number, Add.
                    Control oRule = Ui.Field<Control>(r, "fltrRule");
                    Ui.Field<ComboBox>(oRule, "cmbField").Items.Add("File Name");
                    Ui.Field<ComboBox>(oRule, "cmbField").SelectedIndex = 0;
                    Ui.Field<ComboBox>(oRule, "cmbClause").Items.Add("Begins with");
                    Ui.Field<ComboBox>(oRule, "cmbClause").SelectedIndex = 0;
                    // The value typed is the text Document Number; the test expects the rule to
                    // compare each file against each document's own number.
                    Ui.Field<Control>(oRule, "valueEditor").Text = "Document Number";
                    Ui.Field<Button>(oRule, "btnAdd").PerformClick();
                    Ui.Field<Button>(r, "btnOk").PerformClick();
                });
                oUi.OnFolder(sFolder);
                Ui.Field<ToolStripMenuItem>(f, "tsmIRule").PerformClick();
                // Re-enabled after the rule dialog, as is done after Bulk Update.
                f.Enabled = true;
            });

            DataTable oAssoc = Db.Query(oTools, "SELECT MAIN_DOC_ID, FILE_NAME FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID BETWEEN 9401 AND 9403 ORDER BY MAIN_DOC_ID");
            Assert.Equal(new object[] { 9401, Path.Combine(sFolder, "D-9401.pdf"), 9402, Path.Combine(sFolder, "D-9402.txt") }, oAssoc.Rows.Count == 2
                ? new[] { oAssoc.Rows[0][0], oAssoc.Rows[0][1], oAssoc.Rows[1][0], oAssoc.Rows[1][1] } : new object[0]);
            // 9402, the document in the workflow, still saves successfully.
            Assert.Equal("Updated Successfully.", oDtRows.Select("IDOC_ID=9402")[0]["STATUS"]);
        }
    }
}

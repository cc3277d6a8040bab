/*
 * Checks that frmCustomerWS, opened through CWTools for a single document or task, writes the
 * customer's answer to DOC_INFO or WBS_DETAILS. Seed resets document 9301 of order 93 and gives
 * the order two approval status codes. ShowDocumentWorkspace and ShowTaskWorkspace return only
 * after the form closes, so each test first registers a Ui handler that fills the form when it
 * appears. Answer is that handler: it enters the code, client reference and received date, then
 * presses Save and Exit in that order. A Host implementing IShowObj is placed on Tools and records
 * the send-on requests that a save makes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Shared;
using Xunit;

namespace WorkspaceCustomer.Tests
{
    public class CustomerWSTests
    {
        // Document 9301 of order 93, released on 2026-12-01, with the order's approval status codes 1 and 3.
        private static Tools Seed()
        {
            Tools oTools = Db.NewTools();
            // The document starts with code 3, so a saved 1 shows as a change. The answers below
            // use received dates later than RELEASED_ON.
            Db.Run(oTools, "DELETE FROM DOC_INFO WHERE IDOC_ID=9301", "DELETE FROM ORDER_APP_STATUS_CODES WHERE ORDER_ID=93",
                "INSERT INTO ORDER_APP_STATUS_CODES (ORDER_ID, APP_STAT_CODE, DESCRIPTION, PERCENTAGE_APPROVAL, CLIENT_CODE, REVISION_REQUIRED)" +
                " VALUES (93, '1', 'Approved', 100, 'A', 0), (93, '3', 'Rejected', 0, 'C', 1)",
                "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, ORDER_ID, RELEASED_ON, APP_STAT_CODE) VALUES (9301, 'D-9301', 93, '2026-12-01', '3')");
            return oTools;
        }

        private static void Answer(frmCustomerWS frm, string sCode, string sClientRef, DateTime dtReceived)
        {
            Ui.Field<TextBox>(frm, "txtApprovalStatusCode").Text = sCode;
            Ui.Field<TextBox>(frm, "txtCR").Text = sClientRef;
            Ui.Field<DateTimePicker>(frm, "dtpRBOn").Value = dtReceived;
            // Save writes the answer, and Exit then closes the form so the Show call can return.
            Ui.Field<Button>(frm, "btnSave").PerformClick();
            Ui.Field<Button>(frm, "btnExit").PerformClick();
        }

        [Fact]
        public void TheDocumentsWorkspaceSavesTheCustomersAnswer()
        {
            Tools oTools = Seed();
            CWTools oCW = new CWTools(ref oTools);
            string sErr = null;
            using (Ui oUi = new Ui())
            {
                // The handler must be registered before the call that opens the form, because that
                // call does not return until the form closes.
                oUi.On<frmCustomerWS>(frm => Answer(frm, "1", "REF-93", new DateTime(2026, 12, 20)));
                Assert.Equal(1, oCW.ShowDocumentWorkspace(9301, true, ref sErr));
            }

            DataRow oDoc = Db.Query(oTools, "SELECT APP_STAT_CODE, CLIENT_REF, RECIVE_BACK_ON FROM DOC_INFO WHERE IDOC_ID=9301").Rows[0];
            Assert.Equal("1", oDoc["APP_STAT_CODE"]);
            Assert.Equal("REF-93", oDoc["CLIENT_REF"]);
            // Only the date part is compared, since the stored value can carry a time.
            Assert.Equal(new DateTime(2026, 12, 20), ((DateTime)oDoc["RECIVE_BACK_ON"]).Date);

            // Opened with the routing rows, the workspace tells its caller that the answer was saved.
            using (Ui oUi = new Ui())
            {
                oUi.On<frmCustomerWS>(frm => Answer(frm, "1", "REF-93-2", new DateTime(2026, 12, 21)));
                // This overload also takes a DataSet of routing rows. An empty one is enough for
                // it to report 1 after the save.
                Assert.Equal(1, oCW.ShowDocumentWorkspace(9301, new DataSet(), true, ref sErr));
            }
        }

        // The host's part: notes each send-on the module asks for.
        private sealed class Host : Shared.Document.IShowObj
        {
            /// <summary>
            /// Each entry is the document id, followed by " asked" when bPrompt is true.
            /// </summary>
            public readonly List<string> SentOn = new List<string>();

            public int Get_Documents(ref DataSet oDs, ref string sErr, bool bMultiSelect)
            {
                // Not used by these tests. It returns 0 and leaves oDs untouched.
                return 0;
            }

            public int PromptAndSentDocTask(int iDocumentID, bool bPrompt, ref string sMessage)
            {
                SentOn.Add(iDocumentID + (bPrompt ? " asked" : ""));
                // Returns 1 to report success back to the caller.
                return 1;
            }
        }

        [Fact]
        public void TheDocumentsCommentFileIsSavedAndTheHostAsksToSendItOn()
        {
            Tools oTools = Seed();
            // Removes associations left by earlier runs, so the single row read at the end belongs
            // to this run.
            Db.Run(oTools, "DELETE FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID=9301");
            string sFile = Path.Combine(Path.GetTempPath(), "CC-9301.txt");
            File.WriteAllText(sFile, "Comments on D-9301");
            Host oHost = new Host();
            // The host is set on Tools before CWTools is built on the same Tools object.
            oTools.oIShowObj = oHost;
            CWTools oCW = new CWTools(ref oTools);
            string sErr = null;
            using (Ui oUi = new Ui())
            {
                oUi.On<frmCustomerWS>(frm =>
                {
                    // The comment field holds the path of an existing file, which the save is
                    // expected to store as an association of the document.
                    Ui.Field<TextBox>(frm, "txtClientComments").Text = sFile;
                    Answer(frm, "1", "REF-93", new DateTime(2026, 12, 20));
                });
                Assert.Equal(1, oCW.ShowDocumentWorkspace(9301, true, ref sErr));
            }

            // Exactly one send-on request, for 9301, with prompting asked for.
            Assert.Equal(new[] { "9301 asked" }, oHost.SentOn);
            Assert.Equal(sFile, Db.Query(oTools, "SELECT FILE_NAME FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID=9301").Rows[0]["FILE_NAME"]);
        }

        [Fact]
        public void TheTasksWorkspaceSavesTheCustomersAnswer()
        {
            Tools oTools = Seed();
            // Task 9302 of order 93, released on 2026-12-01, with document 9301.
            Db.Run(oTools, "DELETE FROM WBS_DETAILS WHERE TASK_ID=9302", "DELETE FROM WBS_HEADER WHERE WBS_ID=93", "DELETE FROM WBS_OBJECTS WHERE TASK_ID=9302",
                "INSERT INTO WBS_HEADER (WBS_ID, ORDER_ID) VALUES (93, 93)",
                "INSERT INTO WBS_DETAILS (TASK_ID, WBS_ID, TASK_NAME, RELEASED_ON) VALUES (9302, 93, 'T-9302', '2026-12-01')",
                "INSERT INTO WBS_OBJECTS (TASK_ID, OBJECT_ID, OBJECT_TYPE, LINK_TYPE) VALUES (9302, 9301, 0, 0)");
            CWTools oCW = new CWTools(ref oTools);
            string sErr = null;
            using (Ui oUi = new Ui())
            {
                oUi.On<frmCustomerWS>(frm => Answer(frm, "1", "REF-9302", new DateTime(2026, 12, 21)));
                Assert.Equal(1, oCW.ShowTaskWorkspace(9302, true, true, ref sErr));
            }

            // A task's answer goes to WBS_DETAILS, whose code column is APP_STATUS_CODE rather
            // than DOC_INFO's APP_STAT_CODE.
            DataRow oTask = Db.Query(oTools, "SELECT APP_STATUS_CODE, CLIENT_REF, RECIVE_BACK_ON FROM WBS_DETAILS WHERE TASK_ID=9302").Rows[0];
            Assert.Equal("1", oTask["APP_STATUS_CODE"]);
            Assert.Equal("REF-9302", oTask["CLIENT_REF"]);
            Assert.Equal(new DateTime(2026, 12, 21), ((DateTime)oTask["RECIVE_BACK_ON"]).Date);
        }
    }
}

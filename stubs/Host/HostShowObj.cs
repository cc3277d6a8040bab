// Stands in for the host program's document picker and send-on (Shared.Document.IShowObj), which the host hands the module
// in Tools.oIShowObj. Get_Documents lets the user pick documents of DOC_INFO in a plain list; PromptAndSentDocTask asks
// whether to send the document, or the task it goes through, on in its running workflow and says what it did: sending on
// is the host's workflow engine's, so it moves nothing itself.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Shared;
using Shared.Document;

internal sealed class HostShowObj : IShowObj
{
    private readonly Tools oTools;

    public HostShowObj(Tools roTools)
    {
        oTools = roTools;
    }

    // oDs gets one table of the picked documents (none when cancelled) with the columns the module reads; ITEM_ID is the
    // document's IDOC_ID. Returns 1 when documents were picked, 0 when none, -1 on error (sErr).
    public int Get_Documents(ref DataSet oDs, ref string sErr, bool bMultiSelect)
    {
        DataSet oDsAll = null;
        string[] sarrSQL = { "DOCUMENTS,SELECT DI.IDOC_ID, DI.DOC_NO, DI.IDOC_ID AS ITEM_ID, DI.SHEET_NO, DI.VERSION_NO, DI.INT_REV_NO," +
            " FI.ORIGINAL_F_NAME, DI.FILE_ID, DI.DOC_DESCRIPTION FROM DOC_INFO DI LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID ORDER BY DI.DOC_NO" };
        if (oTools.GetData(oTools.Native, sarrSQL, ref oDsAll, ref sErr) != 1) return -1;
        DataTable oDtAll = oDsAll.Tables[0];
        DataTable oDtPicked = oDtAll.Clone();
        using (Form frm = new Form { Text = "Select document", Size = new System.Drawing.Size(640, 360), StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
        {
            DataGridView dgv = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = bMultiSelect };
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel oButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            oButtons.Controls.Add(btnCancel);
            oButtons.Controls.Add(btnOk);
            frm.Controls.Add(dgv);
            frm.Controls.Add(oButtons);
            frm.AcceptButton = btnOk;
            frm.CancelButton = btnCancel;
            dgv.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) frm.DialogResult = DialogResult.OK; };
            frm.Load += (s, e) =>
            {
                dgv.DataSource = oDtAll;
                foreach (string sName in new[] { "IDOC_ID", "ITEM_ID", "VERSION_NO", "FILE_ID" }) dgv.Columns[sName].Visible = false;
                dgv.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            };
            if (frm.ShowDialog() == DialogResult.OK)
                foreach (DataGridViewRow oRow in dgv.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index))
                    oDtPicked.ImportRow(((DataRowView)oRow.DataBoundItem).Row);
        }
        oDs = new DataSet();
        oDs.Tables.Add(oDtPicked);
        return oDtPicked.Rows.Count > 0 ? 1 : 0;
    }

    // The document is sent on in its own running workflow, else in that of a task it goes through. Asks first when bPrompt.
    // sMessage says what was done. Returns 1 when it is to be sent on, 0 when not, -1 on error.
    public int PromptAndSentDocTask(int iDocumentID, bool bPrompt, ref string sMessage)
    {
        try
        {
            string sDocNo = null, sObject = null;
            using (DbCommand oCmd = oTools.Native.CreateCommand())
            {
                oCmd.CommandText = "SELECT DI.DOC_NO, WD.TASK_NAME, WR.OBJECT_TYPE FROM DOC_INFO DI" +
                    " LEFT JOIN WBS_OBJECTS WO ON WO.OBJECT_ID = DI.IDOC_ID AND WO.OBJECT_TYPE = 0 AND WO.LINK_TYPE = 0" +
                    " LEFT JOIN WBS_DETAILS WD ON WD.TASK_ID = WO.TASK_ID" +
                    " LEFT JOIN WF_RUN WR ON WR.STATUS = 0 AND ((WR.OBJECT_TYPE = 'DOC' AND WR.OBJECT_ID = DI.IDOC_ID) OR (WR.OBJECT_TYPE = 'TSK' AND WR.OBJECT_ID = WO.TASK_ID))" +
                    " WHERE DI.IDOC_ID = @p0 ORDER BY WR.OBJECT_TYPE";
                DbParameter oPar = oCmd.CreateParameter();
                oPar.ParameterName = "@p0";
                oPar.Value = iDocumentID;
                oCmd.Parameters.Add(oPar);
                using (DbDataReader oReader = oCmd.ExecuteReader())
                    while (oReader.Read())
                    {
                        sDocNo = oReader["DOC_NO"].ToString();
                        // 'DOC' sorts before 'TSK': the document's own workflow comes first.
                        if (sObject == null && oReader["OBJECT_TYPE"] != DBNull.Value) sObject = oReader["OBJECT_TYPE"].ToString() == "DOC" ? "document " + sDocNo : "task " + oReader["TASK_NAME"];
                    }
            }
            if (sDocNo == null) throw new ApplicationException("Document " + iDocumentID + " not found.");
            if (sObject == null)
            {
                sMessage = "Document " + sDocNo + " is in no running workflow: there is nothing to send on.";
                return 0;
            }
            if (bPrompt && MessageBox.Show("Send " + sObject + " on to the next stage of its workflow?", oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                sMessage = "You chose not to send " + sObject + " on.";
                return 0;
            }
            sMessage = "Sending " + sObject + " on is left to the host's workflow; this stand-in moved nothing.";
            return 1;
        }
        catch (Exception ex)
        {
            sMessage = ex.Message;
            return -1;
        }
    }
}

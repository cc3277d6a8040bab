// The maker's Search library: the common look-ups (life-cycle statuses, approval requests, association purposes), with a pick list when asked.
using System;
using System.Data;
using System.Windows.Forms;

namespace Search
{
    public class CommomSearch
    {
        private Shared.Tools oTools;

        public CommomSearch(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        // The statuses after (iDirection > 0), before (< 0) or around (0) the life-cycle status of document iDocId
        // (-1: none, so all of them), nearest first; iOrderId > 0 keeps those listed for the order in ORDER_LCS, when it lists any
        // (-1, -2: any order). bAll returns them all; else the user picks one from a list and the result holds only that row (none
        // when cancelled). Returns 1, or -1 (rsErr).
        public int Get_LifeCycleStatus(int iDocId, int iDirection, int iOrderId, ref DataSet roDs, ref string rsErr, bool bAll)
        {
            try
            {
                int iSeq = iDirection < 0 ? int.MaxValue : int.MinValue;
                if (iDocId > 0)
                {
                    DataTable oCur = Query("SELECT COALESCE(L.SEQ_NO, 0) AS SEQ_NO FROM DOC_INFO D INNER JOIN LIFECYCLE_STATUS_MASTER L ON L.STATUS_CODE = D.LCS_CODE WHERE D.IDOC_ID = @p0", iDocId);
                    if (oCur.Rows.Count > 0) iSeq = Convert.ToInt32(oCur.Rows[0]["SEQ_NO"]);
                }
                DataTable oDt = Query("SELECT L.STATUS_CODE, L.STATUS_DESC, COALESCE(L.USE_EXT_REV_SERIES, 0) AS USE_EXT_REV_SERIES, COALESCE(L.REV_SERIES_ID, -1) AS REV_SERIES_ID, COALESCE(L.SEQ_NO, 0) AS SEQ_NO" +
                    " FROM LIFECYCLE_STATUS_MASTER L" +
                    " WHERE (@p0 <= 0 OR NOT EXISTS (SELECT 1 FROM ORDER_LCS O WHERE O.ORDER_ID = @p0) OR EXISTS (SELECT 1 FROM ORDER_LCS O WHERE O.ORDER_ID = @p0 AND O.STATUS_CODE = L.STATUS_CODE))" +
                    " AND (@p1 = 0 OR (@p1 > 0 AND COALESCE(L.SEQ_NO, 0) > @p2) OR (@p1 < 0 AND COALESCE(L.SEQ_NO, 0) < @p2))" +
                    " ORDER BY COALESCE(L.SEQ_NO, 0) * @p3, L.STATUS_CODE", iOrderId, Math.Sign(iDirection), iSeq, iDirection < 0 ? -1 : 1);
                roDs = Result(oDt, !bAll, "Life-cycle status", "STATUS_DESC");
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // Lets the user pick an approval request; the result holds the picked row (none when cancelled). Returns 1, or -1 (rsErr).
        public int Get_ApprovalRequest(ref DataSet roDs, ref string rsErr)
        {
            try
            {
                roDs = Result(Query("SELECT APR_REQ_CODE, APR_REQ_DESC FROM DOC_APR_REQ_CODES_MSTR ORDER BY APR_REQ_CODE"), true, "Approval request", "APR_REQ_DESC");
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // Lets the user pick an association purpose; the result holds the picked row (none when cancelled). Returns 1, or -1 (rsErr).
        public int Get_AssocPurpose(ref DataSet roDs, ref string rsErr)
        {
            try
            {
                roDs = Result(Query("SELECT ASSOC_PURPOSE FROM ASSOC_PURPOSE_MSTR ORDER BY ASSOC_PURPOSE"), true, "Association purpose", "ASSOC_PURPOSE");
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        private DataTable Query(string sSql, params object[] aValues)
        {
            return Utilities.Sql.Fill(oTools, "Table", sSql, aValues).Tables[0];
        }

        // The rows as they are, or only the one the user picks from a list of sColumn.
        private static DataSet Result(DataTable oDt, bool bPick, string sTitle, string sColumn)
        {
            if (!bPick) return oDt.DataSet;
            DataSet oDs = new DataSet();
            DataTable oPicked = oDt.Clone();
            using (Form oForm = new Form())
            using (ListBox oList = new ListBox())
            using (Button oOk = new Button())
            using (Button oCancel = new Button())
            {
                oForm.Text = sTitle;
                oForm.StartPosition = FormStartPosition.CenterParent;
                oForm.Size = new System.Drawing.Size(400, 320);
                oForm.MinimizeBox = oForm.MaximizeBox = oForm.ShowInTaskbar = false;
                oOk.Text = "OK";
                oOk.DialogResult = DialogResult.OK;
                oOk.Dock = DockStyle.Bottom;
                oCancel.Text = "Cancel";
                oCancel.DialogResult = DialogResult.Cancel;
                oCancel.Dock = DockStyle.Bottom;
                oList.Dock = DockStyle.Fill;
                oList.DisplayMember = sColumn;
                oList.DataSource = oDt;
                oList.DoubleClick += (s, e) => { if (oList.SelectedIndex >= 0) oForm.DialogResult = DialogResult.OK; };
                oForm.Controls.AddRange(new Control[] { oList, oOk, oCancel });
                oForm.AcceptButton = oOk;
                oForm.CancelButton = oCancel;
                if (oForm.ShowDialog() == DialogResult.OK && oList.SelectedItem is DataRowView)
                    oPicked.ImportRow(((DataRowView)oList.SelectedItem).Row);
            }
            oDs.Tables.Add(oPicked);
            return oDs;
        }
    }
}

// The approval status code picker that CWTools, frmCustomerWS and frmMultipleCustumerWS open: the order's codes,
// else those of the document's genealogy level.
using System;
using System.Data;
using System.Windows.Forms;
using WMsg;

namespace WorkspaceCustomer
{
    /// <summary>
    /// Set OrderId, iDocId or GenoKey before showing the form, plus bForMultySearch and
    /// sSelectedAppCodes for a multi-pick; after OK, read the public result fields.
    /// </summary>
    public class frmApprovalStatusCodes : Form
    {
        private Shared.Tools oTools;
        private DataGridView dgvCodes = new DataGridView();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();
        private DataTable oDtCodes;

        /// <summary>
        /// The -1 default matches no order rows, so the lookup falls through to the genealogy
        /// level.
        /// </summary>
        public int OrderId = -1;
        public int iDocId = -1;
        /// <summary>
        /// A GenoKey above 0 is used directly; otherwise the level is found from iDocId.
        /// </summary>
        public int GenoKey = -1;
        // Several codes may be picked; they come back in oDsSelAppStatCode. sSelectedAppCodes (comma separated) are picked at the start.
        public bool bForMultySearch = false;
        public string sSelectedAppCodes = string.Empty;
        public string sSelectedAppCodesDesc = string.Empty;

        // Set when a code was picked.
        public bool? Assigned = null;
        public string StatusCode = string.Empty;
        public string StatusDescription = string.Empty;
        public string sAppStatusClientCode = string.Empty;
        public int iAppStatusPercentage = 0;
        public int iRevisionRequired = 0;
        // DESCRIPTION, APP_STAT_CODE, REV_REQ, APPR_PERCENT, CLIENT_CODE of each picked code.
        public DataSet oDsSelAppStatCode = null;

        public frmApprovalStatusCodes(ref Shared.Tools roTools)
        {
            oTools = roTools;
            Text = "Approval status codes";
            Size = new System.Drawing.Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            dgvCodes.Dock = DockStyle.Fill;
            dgvCodes.ReadOnly = true;
            dgvCodes.AllowUserToAddRows = false;
            dgvCodes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // A double-click goes through OK, including its check that a row is selected.
            dgvCodes.DoubleClick += (s, e) => btnOk.PerformClick();
            btnOk.Text = "OK";
            btnOk.Dock = DockStyle.Bottom;
            btnOk.Click += btnOk_Click;
            btnCancel.Text = "Cancel";
            btnCancel.Dock = DockStyle.Bottom;
            // Cancel closes the form through DialogResult alone, and Assigned stays null.
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { dgvCodes, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Load += frmApprovalStatusCodes_Load;
        }

        private void frmApprovalStatusCodes_Load(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            // Any load failure, including finding no codes at all, shows the message and closes
            // the form before the grid gets any data.
            if (LoadCodes(ref sErr) != 1)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
                return;
            }
            // The grid allows a single selection unless bForMultySearch is set; ClearSelection
            // drops the grid's default first-row selection, so nothing is picked until the user or
            // the preselection picks it.
            dgvCodes.MultiSelect = bForMultySearch;
            dgvCodes.DataSource = oDtCodes;
            dgvCodes.ClearSelection();
            // Stripping spaces and wrapping in commas makes matches whole codes: "A1, A2" becomes
            // ",A1,A2,", which contains ",A1," but not ",A,". The preselection applies only in
            // multi-pick mode.
            string sSelected = "," + (sSelectedAppCodes ?? string.Empty).Replace(" ", "") + ",";
            foreach (DataGridViewRow oRow in dgvCodes.Rows)
                if (bForMultySearch && sSelected.Contains("," + oRow.Cells["APP_STAT_CODE"].Value + ",")) oRow.Selected = true;
        }

        // The order's codes, else those of the genealogy level (GenoKey, else the document's).
        internal int LoadCodes(ref string rsErr)
        {
            DataSet oDs = null;
            Utilities.OrderTools oOrderTools = new Utilities.OrderTools(ref oTools);
            // On failure, rsErr has already been filled by Get_ApprovalCodes.
            if (oOrderTools.Get_ApprovalCodes(OrderId, ref oDs, ref rsErr) != 1) return -1;
            if (oDs.Tables[0].Rows.Count == 0)
            {
                int iRet = GenoKey > 0 ? oOrderTools.Get_ApprovalCodesFromGenealogy(GenoKey, ref oDs, 1, ref rsErr)
                                       : oOrderTools.Get_ApprovalCodesFromGenealogy(iDocId, ref oDs, ref rsErr);
                if (iRet != 1) return -1;
                // When both the order and the genealogy level give no rows, the result is -1 with
                // message M_17337.
                if (oDs.Tables[0].Rows.Count == 0)
                {
                    rsErr = MsgManager.GetMessage("M_17337");
                    return -1;
                }
            }
            // Pick later indexes into this table by row position.
            oDtCodes = oDs.Tables[0];
            return 1;
        }

        // Takes the picked rows (indexes into the codes) as the result.
        internal void Pick(params int[] arrRows)
        {
            // Each call builds a fresh result; Columns.Add(name) makes string columns, so REV_REQ
            // and APPR_PERCENT hold the numbers as text.
            oDsSelAppStatCode = new DataSet();
            DataTable oDt = oDsSelAppStatCode.Tables.Add();
            foreach (string sName in new[] { "DESCRIPTION", "APP_STAT_CODE", "REV_REQ", "APPR_PERCENT", "CLIENT_CODE" }) oDt.Columns.Add(sName);
            // Rows are added in the order given, and the single-code fields are overwritten on
            // each pass, so Pick(0, 2) leaves StatusCode from row 2.
            foreach (int i in arrRows)
            {
                DataRow oCode = oDtCodes.Rows[i];
                StatusCode = oCode["APP_STAT_CODE"].ToString();
                StatusDescription = oCode["DESCRIPTION"].ToString();
                sAppStatusClientCode = oCode["CLIENT_CODE"].ToString();
                // A DBNull value becomes 0; Convert.ToInt32 rounds a decimal to the nearest even
                // integer, so 62.5 becomes 62.
                iAppStatusPercentage = oCode["PERCENTAGE_APPROVAL"] == DBNull.Value ? 0 : Convert.ToInt32(oCode["PERCENTAGE_APPROVAL"]);
                iRevisionRequired = oCode["REVISION_REQUIRED"] == DBNull.Value ? 0 : Convert.ToInt32(oCode["REVISION_REQUIRED"]);
                oDt.Rows.Add(StatusDescription, StatusCode, iRevisionRequired, iAppStatusPercentage, sAppStatusClientCode);
            }
            // AcceptChanges marks the added rows Unchanged, so a row-state check treats them as
            // loaded rather than added.
            oDsSelAppStatCode.AcceptChanges();
            // Assigned is only ever true or null, so an empty pick never reads as false.
            Assigned = arrRows.Length > 0 ? true : (bool?)null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // OK with nothing selected keeps the dialog open.
            if (dgvCodes.SelectedRows.Count == 0)
            {
                MessageBox.Show(MsgManager.GetMessage("M_17339"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            int[] arrRows = new int[dgvCodes.SelectedRows.Count];
            // The indexes are sorted, so the result follows grid order rather than click order:
            // selecting row 3, then row 1 gives Pick(1, 3).
            for (int i = 0; i < arrRows.Length; i++) arrRows[i] = dgvCodes.SelectedRows[arrRows.Length - 1 - i].Index;
            Array.Sort(arrRows);
            Pick(arrRows);
            // Setting DialogResult closes the form when it is shown as a dialog.
            DialogResult = DialogResult.OK;
        }
    }
}

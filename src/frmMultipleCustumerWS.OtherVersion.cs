/*
 * A Windows Forms dialog applies customer approval details (approval status code, approval request
 * code, client reference, receive-back date, revision-required flag and next lifecycle status) to
 * several documents or tasks at once. The caller sets the write-only properties before the form
 * loads, and the load handler uses them to pick a document or task query. It then extends the
 * result table with working columns, fills default values and routing ids, and binds table 0 to
 * the grid. The button handlers fill the shared entry fields from picker dialogs, then hand off to
 * the apply and save routines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared;
using DevExpress.XtraGrid.Columns;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Load binds this grid to the default view of oDsSelected's first table and makes
        /// gvMultipleSelectionWS its main view.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcMultipleSelect;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMultipleSelectionWS;
        private DevExpress.XtraGrid.Columns.GridColumn gclSlect;
        private DevExpress.XtraGrid.Columns.GridColumn gclTaskName;
        private DevExpress.XtraGrid.Columns.GridColumn gclDocNumber;
        private DevExpress.XtraGrid.Columns.GridColumn gclDocDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gclASCInt;
        private DevExpress.XtraGrid.Columns.GridColumn gclASCClnt;
        private DevExpress.XtraGrid.Columns.GridColumn gclASDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gclRevReq;
        private DevExpress.XtraGrid.Columns.GridColumn gclClntRef;
        private DevExpress.XtraGrid.Columns.GridColumn gclRecBackOn;
        private DevExpress.XtraGrid.Columns.GridColumn gclARCDesc;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnSave;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rchkSlect;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.TextBox txtApprovalStatusDescr;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtApprovalStatusCodeClient;
        private System.Windows.Forms.Button btnApprReq;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnApprovalStatusCode;
        private System.Windows.Forms.Label lblARC;
        private System.Windows.Forms.TextBox txtApprovalStatusCode;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkRevisionRquired;
        private System.Windows.Forms.TextBox txtCR;
        private System.Windows.Forms.DateTimePicker dtpRBOn;
        private System.Windows.Forms.TextBox txtARC;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraGrid.Columns.GridColumn gclStatus;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btnClcomments;
        private System.Windows.Forms.TextBox txtClientComments;
        private System.Windows.Forms.OpenFileDialog ofAd;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraGrid.Columns.GridColumn gclClientComments;
        private System.Windows.Forms.Button btnSelectPurpose;
        private System.Windows.Forms.TextBox txtAssocPurpose;
        private System.Windows.Forms.Label lblAssocPurpose;
        private DevExpress.XtraGrid.Columns.GridColumn gclcommentpurpose;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ComboBox cmbNxtRevNo;
        private System.Windows.Forms.Button btnNxtLCS;
        private System.Windows.Forms.Label lblNextRevisionNo;
        private System.Windows.Forms.TextBox txtNextLCS;
        private System.Windows.Forms.Label lblNextLCS;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextLCS;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextLCSDes;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextRevId;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextLCSUserRevNo;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextIntRevNo;
        private DevExpress.XtraGrid.Columns.GridColumn gcOverRidden;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.CheckBox chkSelectAll;
        private System.Windows.Forms.ToolStripDropDownButton tsbBtnSelect;
        private System.Windows.Forms.ToolStripMenuItem tsmIMatchFileName;
        private System.Windows.Forms.ToolStripMenuItem tsmIMatchDocNo;
        private System.Windows.Forms.ToolStripMenuItem tsmIMatchClientDocNo;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repBTNSelectFile;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repBTNAppStatusInternal;
        private System.Windows.Forms.LinkLabel lLblMore;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private DevExpress.XtraGrid.Columns.GridColumn gclARCCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repBtnARC;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repBtnNextLCS;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repCmbNextLCSRev;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repTXTClientRef;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repBtnClientPurpose;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repDTPReceiveBack;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repChkRevReq;
        private DevExpress.XtraGrid.Columns.GridColumn gcRevReqTemp;
        private DevExpress.XtraGrid.Columns.GridColumn gcClientDocNo;
        private System.Windows.Forms.ToolStripButton tsbtnBulkUpdate;
        private System.Windows.Forms.ToolStripMenuItem tsmIRule;
        private System.Windows.Forms.ToolStripMenuItem tsmIHelp;
        private DevExpress.XtraGrid.Columns.GridColumn gcExtRev;
        private DevExpress.XtraGrid.Columns.GridColumn gcRevSeriesID;
        private DevExpress.XtraGrid.Columns.GridColumn gcCC_IDCO_ID;
        private DevExpress.XtraGrid.Columns.GridColumn gclSheetNumber;

        /// <summary>
        /// The fields below are the dialog's working state; the property setters and the picker
        /// handlers write them, and the load handler reads the call-mode flags and ids.
        /// </summary>
        int iFrom = -1;
        DataTable oDtSelected = new DataTable();
        DataTable oDtDocDetails = new DataTable();
        /// <summary>
        /// Holds the approval percentage from the last approval status code picked in the status
        /// dialog.
        /// </summary>
        int iAppStatusPercentage = 0;
        /// <summary>
        /// Set to 1 by the caller for the document path; Load checks it before iCalledForTask, so
        /// it wins when both are 1.
        /// </summary>
        int iCalledForDocument = 0;
        /// <summary>
        /// Set to 1 by the caller for the task path, which runs two queries instead of one.
        /// </summary>
        int iCalledForTask = 0;
        /// <summary>
        /// The value -2 has a special meaning here: Load switches to the approval-map query, and
        /// the status picker is given the first document id.
        /// </summary>
        int iOrderID = 0;

        /// <summary>
        /// Comma-separated document ids; ToIdList reduces them to integers before they go into the
        /// SQL IN list.
        /// </summary>
        string sDocumentID = string.Empty;
        /// <summary>
        /// Comma-separated task ids, filtered through ToIdList the same way before use in the task
        /// queries.
        /// </summary>
        string sTaskID = string.Empty;

        private Tools oTools;

        /// <summary>
        /// Routing rows passed in by the caller, keyed by IDOC_ID or TASK_ID and carrying
        /// ROUTING_ID and ROUTING_SUB_ID; Load reads its first table.
        /// </summary>
        private DataSet oDsRoutData = new DataSet();

        /// <summary>
        /// On the task path, any value other than 0 makes Load copy routing ids into the rows; the
        /// default of -1 counts as non-zero.
        /// </summary>
        int iCalledFrom = -1;
        int iNextLCSInternalRevNo = -1;

        bool bHideRevisionRequired = false;

        DataSet oDsLcsRevSeries = null;

        #region Public Properities

        /// <summary>
        /// Write-only; the value 1 makes Load query DOC_INFO rows for DocumentID.
        /// </summary>
        public int CalledForDocument
        {
            set
            {
                iCalledForDocument = value;
            }
        }

        /// <summary>
        /// Write-only; the value 1 makes Load query task rows and their linked documents for
        /// TaskID, unless CalledForDocument is also 1.
        /// </summary>
        public int CalledForTask
        {
            set
            {
                iCalledForTask = value;
            }
        }

        /// <summary>
        /// Docs/Tasks Order Id
        /// </summary>
        public int OrderID
        {
            // Stored for Load and for the status picker, which receives it as its OrderId.
            set
            {
                iOrderID = value;
            }
        }

        /// <summary>
        /// Expected as a comma-separated id list such as "12,40"; entries that are not integers are
        /// dropped when the query is built.
        /// </summary>
        public string DocumentID
        {
            set
            {
                sDocumentID = value;
            }
        }

        /// <summary>
        /// Same format as DocumentID, but holding task ids.
        /// </summary>
        public string TaskID
        {
            set
            {
                sTaskID = value;
            }
        }

        /// <summary>
        /// Only the task path of Load reads this; any value other than 0 attaches routing data
        /// there.
        /// </summary>
        public int ICalledFrom
        {
            get
            {
                return iCalledFrom;
            }
            set
            {
                iCalledFrom = value;
            }
        }

        bool bSelectedSamePrjt = false;

        /// <summary>
        /// Stores a flag the caller sets about whether the selection comes from a single project.
        /// </summary>
        public bool SelectedSameProject
        {
            set
            {
                bSelectedSamePrjt = value;
            }
        }
        #endregion

        /// <summary>
        /// Holds the query results; table 0 feeds the grid, and on the task path table 1 holds the
        /// documents linked to the tasks.
        /// </summary>
        DataSet oDsSelected = new DataSet();
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        public frmMultipleCustumerWS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Tools instance gives database access, error logging and the application name that
        /// every handler here uses.
        /// </summary>
        public frmMultipleCustumerWS(ref Tools roTools)
        {
            InitializeComponent();

            this.oTools = roTools;
        }

        /// <summary>
        /// This overload also supplies the routing data that Load reads when it copies ROUTING_ID
        /// and ROUTING_SUB_ID into the rows.
        /// </summary>
        public frmMultipleCustumerWS(DataSet oDsRout, ref Tools roTools)
        {
            InitializeComponent();

            this.oTools = roTools;
            oDsRoutData = oDsRout;
        }

        #endregion

        /// <summary>
        /// Builds a comma list of the entries in sIds that parse as integers, after trimming each
        /// one. For example, " 12, x ,7,," becomes "12,7". A null or empty input returns an empty
        /// string.
        /// </summary>
        private static string ToIdList(string sIds)
        {
            if (string.IsNullOrEmpty(sIds))
                return string.Empty;

            List<string> lstIds = new List<string>();
            foreach (string sPart in sIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int iId;
                if (int.TryParse(sPart.Trim(), out iId))
                    lstIds.Add(iId.ToString());
            }

            return string.Join(",", lstIds.ToArray());
        }
        
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds the grid data. It reads the configuration row, then runs the document or task
        /// query, adds and defaults working columns, copies routing ids and decides whether
        /// next-lifecycle editing is allowed. It binds the grid and restores the cached layout
        /// last. Any exception is shown in a warning box and logged, and a failure in the log call
        /// is swallowed.
        /// </summary>
        private void frmMultipleCustumerWS_Load(object sender, EventArgs e)
        {
            #region Variables

            int iReturn = -1;
            string sErrorMsg = "";
            string[] sQuery = new string[1];
            DataSet oDsRevReq = new DataSet();

            DataSet oDsTemp = new DataSet();
            
            System.Text.StringBuilder sb;

            DataRow[] oDr = null;
            // The revision-required column stays hidden whatever the later steps find.
            gclRevReq.Visible = false;

            #endregion

            try
            {
                this.CenterToParent();
                progressBar1.Visible = false;

                // Reads HIDE_REVISION_REQUIRED from CONFIG_DOC; a failed call throws and stops the
                // load before any grid data is fetched.
                sQuery[0] = "* , " +
                "Select HIDE_REVISION_REQUIRED from CONFIG_DOC ";

                iReturn = oTools.GetData(oTools.Native, sQuery, ref oDsTemp, ref sErrorMsg);

                if (iReturn != (int)Errors.Passed)
                    throw new ApplicationException(sErrorMsg);

                if (oDsTemp != null && oDsTemp.Tables.Count > 0 && oDsTemp.Tables[0].Rows.Count > 0)
                { 
                }

                // Document path: a single query selects the chosen DOC_INFO rows with their file
                // name, next lifecycle fields and approval descriptions.
                if (iCalledForDocument == 1)
                {
                    // When the order id is not -2, the approval description, percentage and client
                    // code come from ORDER_APP_STATUS_CODES, matched on order id and status code.
                    // When it is -2, they come from DP_LEVEL_DOC_APPR_MAP, matched on GENO_KEY and
                    // status code. RESPONSE_VALUE is aliased to PERCENTAGE_APPROVAL so both
                    // branches give the grid the same column names.
                    if (iOrderID != -2)
                        sQuery[0] = "*, SELECT DOC_INFO.APP_STAT_CODE AS APP_STATUS_CODE,FILE_INDEX.ORIGINAL_F_NAME,DOC_INFO.CLIENT_DOC_NO,DOC_INFO.DOC_NO, "
                                  + " DOC_INFO.NEXT_LCS_CODE,DOC_INFO.NEXT_LCS_REV_SER_ID,DOC_INFO.NEXT_USER_REV_NO_VALUE,DOC_INFO.NEXT_USER_REV_NO_INDEX, DOC_INFO.NEXT_REV_OVERRIDDEN, LCS.STATUS_DESC,"
                                  + "DOC_INFO.LCS_CODE,DOC_INFO.USER_REV_NO_VALUE, DOC_INFO.CLIENT_REF, DOC_INFO.RECIVE_BACK_ON,DOC_INFO.DOC_NO,DOC_INFO.DOC_DESCRIPTION, "
                                  + " ORDER_APP_STATUS_CODES.DESCRIPTION, ORDER_APP_STATUS_CODES.PERCENTAGE_APPROVAL, ORDER_APP_STATUS_CODES.CLIENT_CODE, "
                                  + " DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC, ORDER_APP_STATUS_CODES.REVISION_REQUIRED,DOC_INFO.REV_REQ, "
                                  + " DOC_INFO.REV_REQ as REV_REQ_STATUS,DOC_INFO.IDOC_ID,DOC_INFO.SHEET_NO, DOC_INFO.REV_NO_VALUE, DOC_INFO.APR_REQ_CODE FROM DOC_INFO "
                                  + " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DOC_INFO.FILE_ID "
                                  + " LEFT OUTER JOIN "
                                  + " ORDER_APP_STATUS_CODES ON DOC_INFO.ORDER_ID = ORDER_APP_STATUS_CODES.ORDER_ID "
                                  + " AND DOC_INFO.APP_STAT_CODE = ORDER_APP_STATUS_CODES.APP_STAT_CODE "
                                  + " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON "
                                  + " DOC_INFO.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE "
                                  + " LEFT OUTER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE=DOC_INFO.NEXT_LCS_CODE "
                                  + " WHERE DOC_INFO.IDOC_ID IN (" + ToIdList(sDocumentID) + ")";
                    else
                        sQuery[0] = "*, SELECT DOC_INFO.APP_STAT_CODE AS APP_STATUS_CODE,FILE_INDEX.ORIGINAL_F_NAME,DOC_INFO.CLIENT_DOC_NO, "
                                  + " DOC_INFO.NEXT_LCS_CODE,DOC_INFO.NEXT_LCS_REV_SER_ID,DOC_INFO.NEXT_USER_REV_NO_VALUE,DOC_INFO.NEXT_USER_REV_NO_INDEX, DOC_INFO.NEXT_REV_OVERRIDDEN,LCS.STATUS_DESC,"
                                  + "DOC_INFO.LCS_CODE,DOC_INFO.USER_REV_NO_VALUE, DOC_INFO.CLIENT_REF,DOC_INFO.IDOC_ID, DOC_INFO.RECIVE_BACK_ON,DOC_INFO.DOC_NO,DOC_INFO.DOC_DESCRIPTION, "
                                  + " DM.DESCRIPTION, DM.RESPONSE_VALUE AS PERCENTAGE_APPROVAL, DM.CLIENT_CODE,DOC_INFO.SHEET_NO, DOC_INFO.REV_NO_VALUE, "
                                  + " DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC, DM.REVISION_REQUIRED,DOC_INFO.REV_REQ, "
                                  + " DOC_INFO.REV_REQ as REV_REQ_STATUS, "
                                  + " DOC_INFO.APR_REQ_CODE "
                                  + " FROM DOC_INFO "
                                  + " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DOC_INFO.FILE_ID "
                                  + " LEFT OUTER JOIN "
                                  + " DP_LEVEL_DOC_APPR_MAP DM ON DOC_INFO.GENO_KEY = DM.GENO_KEY "
                                  + " AND DOC_INFO.APP_STAT_CODE = DM.APP_STAT_CODE "
                                  + " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON "
                                  + " DOC_INFO.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE "
                                  + " LEFT OUTER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE=DOC_INFO.NEXT_LCS_CODE "
                                  + " WHERE DOC_INFO.IDOC_ID IN (" + ToIdList(sDocumentID) + ")";
                }
                else if (iCalledForTask == 1)
                {
                    // Task path: the first query returns the task rows shown in the grid. It fills
                    // the next-lifecycle columns with blank or fixed values so that the columns
                    // the grid binds to still exist.
                    sQuery = new string[2];
                    sQuery[0] = "*, SELECT WBS_DETAILS.APR_REQ_CODE,WBS_DETAILS.TASK_NAME,WBS_DETAILS.TASK_ID,WBS_DETAILS.DOC_NO,"
                              + " WBS_DETAILS.APP_STATUS_CODE,WBS_DETAILS.CLIENT_DOC_NO, "
                              + " CLIENT_REF, RECIVE_BACK_ON, DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC,WBS_DETAILS.SHEET_NO, "
                              + " ORDER_APP_STATUS_CODES.DESCRIPTION, ORDER_APP_STATUS_CODES.PERCENTAGE_APPROVAL,WBS_DETAILS.REV_REQ, ORDER_APP_STATUS_CODES.REVISION_REQUIRED, "
                              + " WBS_DETAILS.REV_REQ as REV_REQ_STATUS, ORDER_APP_STATUS_CODES.CLIENT_CODE "
                              + " ,'' NEXT_LCS_CODE,'' STATUS_DESC,'' NEXT_LCS_REV_SER_ID,'' NEXT_USER_REV_NO_VALUE,-1 NEXT_USER_REV_NO_INDEX,0 NEXT_REV_OVERRIDDEN"
                              + " FROM WBS_DETAILS"
                              + " INNER JOIN WBS_HEADER ON WBS_HEADER.WBS_ID=WBS_DETAILS.WBS_ID"
                              + " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON WBS_DETAILS.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE "
                              + " LEFT OUTER JOIN ORDER_APP_STATUS_CODES ON WBS_DETAILS.APP_STATUS_CODE = ORDER_APP_STATUS_CODES.APP_STAT_CODE "
                              + " AND WBS_HEADER.ORDER_ID= ORDER_APP_STATUS_CODES.ORDER_ID "
                              + " WHERE WBS_DETAILS.TASK_ID IN(" + ToIdList(sTaskID) + ")";

                    // The second query lists the documents linked to each task through
                    // WBS_OBJECTS, filtered on link type 0 and object type 0. Load later reads
                    // these rows from table 1 to compare their lifecycle codes.
                    sb = new System.Text.StringBuilder();
                    sb.Append("*, SELECT WD.TASK_NAME,WD.TASK_ID,DI.IDOC_ID,DI.LCS_CODE,DI.USER_REV_NO_VALUE,FI.ORIGINAL_F_NAME,DI.CLIENT_DOC_NO,DI.DOC_NO,");
                    sb.Append(" DI.NEXT_LCS_CODE,DI.NEXT_LCS_REV_SER_ID,DI.NEXT_USER_REV_NO_VALUE,DI.SHEET_NO,DI.REV_NO_VALUE,");
                    sb.Append(" DI.NEXT_REV_OVERRIDDEN,DI.NEXT_USER_REV_NO_INDEX");
                    sb.Append(" FROM WBS_DETAILS WD");
                    sb.Append(" INNER JOIN WBS_OBJECTS WO ON WO.task_id=WD.TASK_ID AND WO.LINK_TYPE=0 AND WO.OBJECT_TYPE=0 ");
                    sb.Append(" INNER JOIN DOC_INFO DI ON DI.IDOC_ID=WO.OBJECT_ID");
                    sb.Append(" INNER JOIN FILE_INDEX FI  ON FI.FILE_ID=DI.FILE_ID");
                    sb.Append(" WHERE WD.TASK_ID IN(" + ToIdList(sTaskID) + ")");

                    sQuery[1] = sb.ToString();
                }

                // Both query strings go to GetData in one call, with results landing in
                // oDsSelected; any result other than Passed throws the reported message.
                iReturn = oTools.GetData(oTools.Native, sQuery, ref oDsSelected, ref sErrorMsg);

                if (iReturn != (int)Errors.Passed)
                    throw new System.Exception(sErrorMsg);

                // With no rows, the load ends here: the grid stays unbound and neither routing nor
                // layout is applied.
                if (oDsSelected == null || oDsSelected.Tables.Count == 0 || oDsSelected.Tables[0].Rows.Count == 0)
                    return;

                // These columns come from no query; they are added here to hold the per-row
                // entries the user makes in the grid.
                oDsSelected.Tables[0].Columns.Add("FILE_PATH", typeof(string));
                oDsSelected.Tables[0].Columns.Add("COMMENTS_PURPOSE", typeof(string));
                oDsSelected.Tables[0].Columns.Add("IS_APPLIED", typeof(int));

                DataColumn oDC = new DataColumn();
                // REV_REQ_STATUS_TEMP has a default value of 1, set before the column is added to
                // the table.
                oDC.ColumnName = "REV_REQ_STATUS_TEMP";
                oDC.DefaultValue = 1;
                oDC.DataType = typeof(int);

                oDsSelected.Tables[0].Columns.Add(oDC);

                oDsSelected.Tables[0].Columns.Add("APP_STATUS_PERCENT", typeof(int));
                oDsSelected.Tables[0].Columns.Add("USE_EXT_REV_SERIES", typeof(int));
                oDsSelected.Tables[0].Columns.Add("REV_SERIES_ID", typeof(int));

                string sToday = string.Empty;
                // Today's date string from Tools is the fallback receive-back date for rows that
                // have none.
                iReturn = oTools.GetDate(ref sToday, ref sErrorMsg);

                #region update records DEFAULT VALUES

                // Each row starts as not applied, and an empty RECIVE_BACK_ON takes today's date,
                // so every row shows a date.
                for (int i = 0; i < oDsSelected.Tables[0].Rows.Count; i++)
                {
                    oDsSelected.Tables[0].Rows[i]["IS_APPLIED"] = 0;

                    if (oDsSelected.Tables[0].Rows[i]["RECIVE_BACK_ON"].ToString().Length == 0)
                        oDsSelected.Tables[0].Rows[i]["RECIVE_BACK_ON"] = sToday;
                }

                #endregion

                #region Routing Stuff
                // Document path routing: each row takes the ROUTING_ID and ROUTING_SUB_ID of the
                // first routing row with the same IDOC_ID. Rows with no match keep these columns
                // empty.
                if (iCalledForDocument == 1)
                {
                    /* While Calling From Docs*/
                    oDsSelected.Tables[0].Columns.Add("ROUTING_ID", typeof(int));
                    oDsSelected.Tables[0].Columns.Add("ROUTING_SUB_ID", typeof(int));

                    for (int i = 0; i < oDsSelected.Tables[0].Rows.Count; i++)
                    {
                        // int.Parse throws on a blank or non-numeric IDOC_ID, and the outer catch
                        // then ends the load with a warning.
                        oDr = oDsRoutData.Tables[0].Select("IDOC_ID=" + int.Parse(oDsSelected.Tables[0].Rows[i]["IDOC_ID"].ToString()));

                        if (oDr.Length > 0)
                        {
                            oDsSelected.Tables[0].Rows[i]["ROUTING_ID"] = oDr[0]["ROUTING_ID"].ToString();
                            oDsSelected.Tables[0].Rows[i]["ROUTING_SUB_ID"] = oDr[0]["ROUTING_SUB_ID"].ToString();
                        }
                    }

                    // AcceptChanges commits the routing values as the rows' original state, so
                    // they do not show as pending changes in the DataSet.
                    oDsSelected.AcceptChanges();
                }
                else if (iCalledFrom != 0)
                {
                    /* While Calling From TASKS*/
                    oDsSelected.Tables[0].Columns.Add("ROUTING_ID", typeof(int));
                    oDsSelected.Tables[0].Columns.Add("ROUTING_SUB_ID", typeof(int));

                    for (int i = 0; i < oDsSelected.Tables[0].Rows.Count; i++)
                    {
                        // Same lookup as the document path, but matching each task row to the
                        // routing data by TASK_ID.
                        oDr = oDsRoutData.Tables[0].Select("TASK_ID=" + int.Parse(oDsSelected.Tables[0].Rows[i]["TASK_ID"].ToString()));

                        if (oDr.Length > 0)
                        {
                            oDsSelected.Tables[0].Rows[i]["ROUTING_ID"] = oDr[0]["ROUTING_ID"].ToString();
                            oDsSelected.Tables[0].Rows[i]["ROUTING_SUB_ID"] = oDr[0]["ROUTING_SUB_ID"].ToString();
                        }
                    }

                    oDsSelected.AcceptChanges();
                }
                #endregion

                // Every row starts unchecked (ICHK 0), with an empty STATUS and IS_SUCCESS 0.
                // These values are set after AcceptChanges, so the rows are marked modified again.
                oDsSelected.Tables[0].Columns.Add("ICHK", typeof(int));
                oDsSelected.Tables[0].Columns.Add("STATUS", typeof(string));
                oDsSelected.Tables[0].Columns.Add("IS_SUCCESS", typeof(int));

                for (int i = 0; i < oDsSelected.Tables[0].Rows.Count; i++)
                {
                    oDsSelected.Tables[0].Rows[i]["ICHK"] = 0;
                    oDsSelected.Tables[0].Rows[i]["STATUS"] = "";
                    oDsSelected.Tables[0].Rows[i]["IS_SUCCESS"] = 0;
                }
                #region update records DEFAULT VALUES ENDS

                DataTable dt = null;

                // Next-lifecycle editing is allowed only when every selected document shares one
                // LCS_CODE and USER_REV_NO_VALUE pair. The distinct view finds this out: three
                // documents at ("A","1"), ("A","1") and ("B","0") give two rows, so the controls
                // are disabled.
                if (iCalledForDocument == 1)
                {
                    DataView dv = new DataView(oDsSelected.Tables[0]);
                    dt = dv.ToTable(true, new String[] { "LCS_CODE", "USER_REV_NO_VALUE" });

                }
                else if (iCalledForTask == 1)
                {
                    // Task mode compares the linked documents in table 1, not the task rows. If
                    // that table is missing, dt stays null, which also disables the controls.
                    if (oDsSelected.Tables.Count > 1)
                    {
                        DataView dv = new DataView(oDsSelected.Tables[1]);
                        dt = dv.ToTable(true, new String[] { "LCS_CODE", "USER_REV_NO_VALUE" });
                    }
                }

                // With exactly one distinct pair, the next-LCS picker is enabled and the warning
                // label is hidden.
                if (dt != null && dt.Rows.Count == 1)
                {
                    lblMessage.Visible = false;
                    btnNxtLCS.Enabled = true;
                }
                else
                {
                    // Otherwise the warning label is shown, and the next-LCS button, revision
                    // combo and text box are locked.
                    lblMessage.Visible = true;
                    btnNxtLCS.Enabled = false;
                    cmbNxtRevNo.Enabled = false;
                    txtNextLCS.ReadOnly = true;
                    
                }

                // ITEM_ID is added only when the query did not return it, so code that binds or
                // reads that column finds it in both modes.
                if (!oDsSelected.Tables[0].Columns.Contains("ITEM_ID"))
                {
                    oDsSelected.Tables[0].Columns.Add("ITEM_ID", typeof(int));
                }
                gcMultipleSelect.DataSource = oDsSelected.Tables[0].DefaultView;
                gcMultipleSelect.MainView = gvMultipleSelectionWS;
                #region Shared.CWE
                Shared.CWEIManager oCWEIManager;
                object oCWEInstance;
                string sErrMsg;

                oCWEIManager = null;
                oCWEInstance = null;

                // The manager is given the Tools instance, the executing module's name, this
                // form's name and the form itself.
                oCWEIManager = new Shared.CWEIManager(ref oTools);
                oCWEInstance = this;
                sErrMsg = string.Empty;

                if (oCWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oCWEInstance, ref sErrMsg) == (int)Errors.Passed)
                {
                }
                #endregion Shared.CWE

                #endregion update records DEFAULT VALUES ENDS

                // The saved grid layout is restored only after the grid is bound to its data.
                LoadGridLayotfromCache();

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
        }        

        /// <summary>
        /// Opens the approval status picker without an order id. When it returns an assignment,
        /// this copies the code, client code, description and percentage into the entry fields.
        /// </summary>
        private void btnApprovalStatusCode_Click(object sender, EventArgs e)
        {
            #region foFill Approval Status Codes

            int iRevisionRequired = 0;

            try
            {
                frmApprovalStatusCodes ofrmASC = new frmApprovalStatusCodes(ref oTools);

                ofrmASC.ShowDialog();

                if (ofrmASC.Assigned != null)
                {
                    txtApprovalStatusCode.Text = ofrmASC.StatusCode;
                    txtApprovalStatusCodeClient.Text = ofrmASC.sAppStatusClientCode;
                    txtApprovalStatusDescr.Text = ofrmASC.StatusDescription.ToString();
                    iAppStatusPercentage = ofrmASC.iAppStatusPercentage;
                    iRevisionRequired = ofrmASC.iRevisionRequired;

                    // A status that requires revision forces the checkbox on and locks it; any
                    // other status clears it and lets the user change it.
                    if (iRevisionRequired == 1)
                        this.chkRevisionRquired.Checked = true;
                    else
                        this.chkRevisionRquired.Checked = false;

                    if (iRevisionRequired == 1)
                        this.chkRevisionRquired.Enabled = false;
                    else
                        this.chkRevisionRquired.Enabled = true;
                }
                // The picker is disposed only on this normal path; an exception skips straight to
                // the catch.
                ofrmASC.Dispose();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    oTools.ErrorLog(ex.ToString(),
                                    ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            #endregion foFill Approval Status Codes
        }

        /// <summary>
        /// Looks up approval request codes and copies the first result's description into txtARC
        /// and its code into txtARC.Tag. An empty result leaves both unchanged.
        /// </summary>
        private void btnApprReq_Click(object sender, EventArgs e)
        {
            int iReturn = -1;
            string strErrorMessage = string.Empty;
            DataSet dsSearchResults = null;

            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);

            try
            {
                iReturn = oSearch.Get_ApprovalRequest(ref dsSearchResults, ref strErrorMessage);

                if (iReturn != (int)Errors.Passed)
                    throw new System.Exception(strErrorMessage);

                if (dsSearchResults == null || dsSearchResults.Tables.Count == 0 || dsSearchResults.Tables[0].Rows.Count == 0)
                    return;

                this.txtARC.Text = dsSearchResults.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                this.txtARC.Tag = dsSearchResults.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    oTools.ErrorLog(ex.ToString(),
                                    ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }

            }
            finally
            {
                oSearch = null;
            }
        }

        /// <summary>
        /// Wraps ApplyToSlectedFiles in a wait cursor. The cursor is reset on both the normal and
        /// the exception path, so a failure does not leave it busy.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ApplyToSlectedFiles();
                Cursor.Current = Cursors.Default;
            }
            catch (System.Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(),
                                    ex.Message, "btnApply_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same status picker flow as btnApprovalStatusCode_Click, but the picker also gets the
        /// order id. When the order id is -2, it gets the first document id as well.
        /// </summary>
        private void btnApprovalStatusCode_Click_1(object sender, EventArgs e)
        {
            int iRevisionRequired = 0;

            try
            {
                frmApprovalStatusCodes ofrmASC = new frmApprovalStatusCodes(ref oTools);
                ofrmASC.OrderId = iOrderID;

                if (iOrderID == -2)
                {
                    // The first id is converted as split, without trimming. For example, "15,22"
                    // gives 15; a non-numeric first entry throws, and the catch below reports it.
                    string[] sDocIds = sDocumentID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    if (sDocIds.Length > 0)
                        ofrmASC.iDocId = Convert.ToInt32(sDocIds[0]);
                }

                ofrmASC.ShowDialog();

                if (ofrmASC.Assigned != null)
                {
                    txtApprovalStatusCode.Text = ofrmASC.StatusCode;
                    txtApprovalStatusCodeClient.Text = ofrmASC.sAppStatusClientCode;
                    txtApprovalStatusDescr.Text = ofrmASC.StatusDescription.ToString();
                    iAppStatusPercentage = ofrmASC.iAppStatusPercentage;
                    iRevisionRequired = ofrmASC.iRevisionRequired;

                    // Same rule as before: when the chosen status requires revision, the checkbox
                    // is forced on and locked.
                    if (iRevisionRequired == 1)
                        this.chkRevisionRquired.Checked = true;
                    else
                        this.chkRevisionRquired.Checked = false;

                    if (iRevisionRequired == 1)
                        this.chkRevisionRquired.Enabled = false;
                    else
                        this.chkRevisionRquired.Enabled = true;
                }
                ofrmASC.Dispose();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    oTools.ErrorLog(ex.ToString(),
                                    ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
        }

        /// <summary>
        /// Same lookup as btnApprReq_Click: the first approval request row fills txtARC's text, and
        /// its code goes into txtARC's Tag.
        /// </summary>
        private void btnApprReq_Click_1(object sender, EventArgs e)
        {
            int iReturn = -1;
            string strErrorMessage = string.Empty;
            DataSet dsSearchResults = null;

            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);

            try
            {
                iReturn = oSearch.Get_ApprovalRequest(ref dsSearchResults, ref strErrorMessage);

                if (iReturn != (int)Errors.Passed)
                    throw new System.Exception(strErrorMessage);

                if (dsSearchResults == null || dsSearchResults.Tables.Count == 0 || dsSearchResults.Tables[0].Rows.Count == 0)
                    return;

                this.txtARC.Text = dsSearchResults.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                this.txtARC.Tag = dsSearchResults.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    oTools.ErrorLog(ex.ToString(),
                                    ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }
            }
            finally
            {
                // The finally block clears the locals and drops the search object whether or not
                // the lookup succeeded.
                iReturn = -1;
                strErrorMessage = string.Empty;
                dsSearchResults = null;
                oSearch = null;
            }
        }

        /// <summary>
        /// Passes "Save" to SaveASCToSelectedDoc; any exception is shown to the user and logged
        /// under the btnSave_Click name.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveASCToSelectedDoc("Save");
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(),
                                    ex.Message, "btnSave_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }
            }
        }
    }
}

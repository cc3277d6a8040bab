/*
 * Loads a set of documents or workflow tasks into one editable grid, and lets the user pick
 * response values in header controls that are then applied through ApplyToSlectedFiles or saved
 * through SaveASCToSelectedDoc. Callers create the form with the shared tools object, plus the
 * routing DataSet for the routing variant. They must then set the write-only properties (document
 * or task flag, order id, id lists, caller context) before the form loads, because the Load
 * handler reads them. Load builds SQL from the sanitised id lists and fills oDsSelected. It adds
 * working columns, copies routing ids across, decides whether next-lifecycle editing is allowed
 * and binds the grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Text;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;



namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared helper received by reference in the constructors. It runs every query, supplies
        /// today's date, the application name for message boxes and the error log.
        /// </summary>
        private Shared.Tools oTools;
        private int iFrom = -1;
        #region Windows Controls

        private System.Windows.Forms.GroupBox groupBox1;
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
        #endregion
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
        private RepositoryItemButtonEdit repBTNSelectFile;
        private RepositoryItemButtonEdit repBTNAppStatusInternal;
        private System.Windows.Forms.LinkLabel lLblMore;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private DevExpress.XtraGrid.Columns.GridColumn gclARCCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repBtnARC;
        private RepositoryItemButtonEdit repBtnNextLCS;
        private RepositoryItemComboBox repCmbNextLCSRev;
        private RepositoryItemTextEdit repTXTClientRef;
        private RepositoryItemButtonEdit repBtnClientPurpose;
        private RepositoryItemDateEdit repDTPReceiveBack;
        private RepositoryItemCheckEdit repChkRevReq;
        private DevExpress.XtraGrid.Columns.GridColumn gcRevReqTemp;
        private DevExpress.XtraGrid.Columns.GridColumn gcClientDocNo;
        private System.Windows.Forms.ToolStripButton tsbtnBulkUpdate;
        private System.Windows.Forms.ToolStripMenuItem tsmIRule;
        private ToolStripMenuItem tsmIHelp;
        private DevExpress.XtraGrid.Columns.GridColumn gcExtRev;
        private DevExpress.XtraGrid.Columns.GridColumn gcRevSeriesID;
        private DevExpress.XtraGrid.Columns.GridColumn gcCC_IDCO_ID;
        private DevExpress.XtraGrid.Columns.GridColumn gclSheetNumber;

        /// <summary>
        /// Load checks this flag and iCalledForTask only against 1; if both are 1, the document
        /// branch wins because it is tested first.
        /// </summary>
        int iCalledForDocument = 0;
        int iCalledForTask = 0;
        /// <summary>
        /// The value -2 switches Load to the query that joins DP_LEVEL_DOC_APPR_MAP by GENO_KEY,
        /// and makes btnApprovalStatusCode_Click_1 pass the first document id to the status dialog.
        /// </summary>
        int iOrderID = 0;
        /// <summary>
        /// Comma separated id lists that Load passes through SanitizeIdList into the IN clauses of
        /// its queries.
        /// </summary>
        string sDocumentID = string.Empty;
        string sTaskID = string.Empty;

        /// <summary>
        /// Set from the approval status dialog's iAppStatusPercentage whenever a status is picked.
        /// </summary>
        int iAppStatusPercentage = 0;
        DataTable oDtSelected = new DataTable();
        DataTable oDtDocDetails = new DataTable();

        private bool bHideRevisionRequired = false;
        private DataSet oDsLcsRevSeries = null;

        
        /// <summary>
        /// Routing rows looked up in Load by IDOC_ID for documents or TASK_ID for tasks; only
        /// Tables[0] is read, and its ROUTING_ID and ROUTING_SUB_ID are copied into the grid rows.
        /// </summary>
        DataSet oDsRoutData = new DataSet();

        /// <summary>
        /// 0 -> Document in Client DM. 1 -> Tasks in Pending Files.2 -> Document from Pending Files.-1 -> Default
        /// </summary>
        private int iCalledFrom = -1;
        private int iNextLCSInternalRevNo = -1;
        private bool bSelectedSamePrjt = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initialises the controls only; oTools stays null and oDsRoutData stays an empty DataSet
        /// with no tables.
        /// </summary>
        public frmMultipleCustumerWS()
        {
            InitializeComponent();
        }
        public frmMultipleCustumerWS(ref Shared.Tools roTools)
        {
            InitializeComponent();

            this.oTools = roTools;
        }

        /// <summary>
        /// Stores the caller's DataSet reference itself, so Load reads the caller's routing rows
        /// directly.
        /// </summary>
        public frmMultipleCustumerWS(DataSet oDsRout, ref Shared.Tools roTools)
        {
            InitializeComponent();

            this.oTools = roTools;
            oDsRoutData = oDsRout;
        }

        /// <summary>
        /// This property and the other write-only setters below only store values; they take effect
        /// when the Load handler runs, so they must be set before the form is shown.
        /// </summary>
        public int CalledForDocument
        {
            set
            {
                iCalledForDocument = value;
            }
        }

        public int CalledForTask
        {
            set
            {
                iCalledForTask = value;
            }
        }

        public int OrderID
        {
            set
            {
                iOrderID = value;
            }
        }

        public string DocumentID
        {
            set
            {
                sDocumentID = value;
            }
        }

        public string TaskID
        {
            set
            {
                sTaskID = value;
            }
        }

        /// <summary>
        /// 0 -> Document in Client DM. 1 -> Tasks in Pending Files.2 -> Document from Pending Files.-1 -> Default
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

        public bool SelectedSameProject
        {
            set
            {
                bSelectedSamePrjt = value;
            }            
        }

        /// <summary>
        /// Keeps only the numeric entries of a comma separated id list.
        /// </summary>
        private static string SanitizeIdList(string sIds)
        {
            // Null or empty input returns an empty string straight away.
            if (string.IsNullOrEmpty(sIds))
                return string.Empty;

            List<string> oIds = new List<string>();
            // Each entry is trimmed and parsed as a long, and only entries that parse are kept.
            // The kept value is rewritten from the parsed number, so for "12, 007,abc,,9" the
            // result is "12,7,9": the spaces and the leading zeros go, and "abc" and the empty
            // entry are dropped.
            foreach (string sId in sIds.Split(','))
            {
                long lId;
                if (long.TryParse(sId.Trim(), out lId))
                    oIds.Add(lId.ToString());
            }
            // If no entry parses, the joined result is an empty string.
            return string.Join(",", oIds.ToArray());
        }

        #region Event Handlers
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void frmMultipleCustumerWS_Load(object sender, System.EventArgs e)
        {
            // Hides the revision required grid column before any data is loaded.
            gclRevReq.Visible = false;
            int iRetVal = -1;
            string sErrorMessage = "";
            // Single-element query array for the configuration lookup; the task branch replaces it
            // with a two-element array so that GetData returns two tables.
            string[] sQry = new string[1];
            DataRow[] dr = { };

            StringBuilder sb;

            try
            {
                //Center the form
                CenterToParent();

                progressBar1.Visible = false;

                DataSet dsHiderev = new DataSet();
                sQry[0] = "* , Select HIDE_REVISION_REQUIRED from CONFIG_DOC ";

                // Reads HIDE_REVISION_REQUIRED from CONFIG_DOC; any return value other than 1 is
                // raised as an exception and reported by the catch at the end of this handler.
                iRetVal = oTools.GetData(oTools.Native, sQry, ref dsHiderev, ref sErrorMessage);
                if (iRetVal != 1)
                {
                    throw new ApplicationException((sErrorMessage));
                }

                #region Documents
                // Document mode selects one row per document from DOC_INFO with its file name,
                // next lifecycle fields, client reference, receive-back date and approval texts.
                // The two queries differ in where the approval status description, percentage,
                // client code and revision flag come from.
                if (iCalledForDocument == 1)
                {
                    //Get Data of the documents
                    if (iOrderID != -2)
                        sQry[0] = "*, SELECT DOC_INFO.APP_STAT_CODE AS APP_STATUS_CODE,FILE_INDEX.ORIGINAL_F_NAME,DOC_INFO.CLIENT_DOC_NO,DOC_INFO.DOC_NO,"
                                  + "  DOC_INFO.NEXT_LCS_CODE,DOC_INFO.NEXT_LCS_REV_SER_ID,DOC_INFO.NEXT_USER_REV_NO_VALUE,DOC_INFO.NEXT_USER_REV_NO_INDEX,"
                                  + " DOC_INFO.NEXT_REV_OVERRIDDEN, LCS.STATUS_DESC,DOC_INFO.LCS_CODE,DOC_INFO.USER_REV_NO_VALUE, DOC_INFO.CLIENT_REF,"
                                  + " DOC_INFO.RECIVE_BACK_ON,DOC_INFO.DOC_NO,DOC_INFO.DOC_DESCRIPTION, "
                                  + " ORDER_APP_STATUS_CODES.DESCRIPTION, ORDER_APP_STATUS_CODES.PERCENTAGE_APPROVAL, ORDER_APP_STATUS_CODES.CLIENT_CODE, "
                                  + " DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC, ORDER_APP_STATUS_CODES.REVISION_REQUIRED,DOC_INFO.REV_REQ, "
                                  + " DOC_INFO.REV_REQ as REV_REQ_STATUS,DOC_INFO.IDOC_ID,DOC_INFO.SHEET_NO, DOC_INFO.REV_NO_VALUE, DOC_INFO.APR_REQ_CODE"
                                  + " FROM DOC_INFO "
                                  + " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DOC_INFO.FILE_ID "
                                  + " LEFT OUTER JOIN "
                                  + " ORDER_APP_STATUS_CODES ON DOC_INFO.ORDER_ID = ORDER_APP_STATUS_CODES.ORDER_ID "
                                  + " AND DOC_INFO.APP_STAT_CODE = ORDER_APP_STATUS_CODES.APP_STAT_CODE "
                                  + " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON "
                                  + " DOC_INFO.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE"
                                  + "  LEFT OUTER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE=DOC_INFO.NEXT_LCS_CODE "
                                  + " WHERE DOC_INFO.IDOC_ID IN (" + SanitizeIdList(sDocumentID) + ")";
                    else
                        sQry[0] = "*, SELECT DOC_INFO.APP_STAT_CODE AS APP_STATUS_CODE,FILE_INDEX.ORIGINAL_F_NAME,DOC_INFO.CLIENT_DOC_NO, "
                                    + " DOC_INFO.NEXT_LCS_CODE,DOC_INFO.NEXT_LCS_REV_SER_ID,DOC_INFO.NEXT_USER_REV_NO_VALUE,DOC_INFO.NEXT_USER_REV_NO_INDEX,"
                                    + " DOC_INFO.NEXT_REV_OVERRIDDEN,LCS.STATUS_DESC,DOC_INFO.LCS_CODE,DOC_INFO.USER_REV_NO_VALUE, DOC_INFO.CLIENT_REF,DOC_INFO.IDOC_ID,"
                                    + " DOC_INFO.RECIVE_BACK_ON,DOC_INFO.DOC_NO,DOC_INFO.DOC_DESCRIPTION, "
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
                                    + " DOC_INFO.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE"
                                    + "  LEFT OUTER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE=DOC_INFO.NEXT_LCS_CODE "
                                    + " WHERE DOC_INFO.IDOC_ID IN (" + SanitizeIdList(sDocumentID) + ")";
                }
                #endregion
                #region Task
                else if (iCalledForTask == 1)
                {
                    // Task mode runs two queries. Table 0 holds one row per task, and table 1
                    // holds every document linked to those tasks.
                    sQry = new string[2];
                    // Task rows carry literal placeholders for the next lifecycle columns (empty
                    // strings, -1 index, 0 overridden), so the grid finds the same column names as
                    // in document mode.
                    sQry[0] =   "*, SELECT WBS_DETAILS.APR_REQ_CODE,WBS_DETAILS.TASK_NAME,WBS_DETAILS.TASK_ID,WBS_DETAILS.DOC_NO, WBS_DETAILS.APP_STATUS_CODE,WBS_DETAILS.CLIENT_DOC_NO,"
                              + "  CLIENT_REF, RECIVE_BACK_ON, DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC,WBS_DETAILS.SHEET_NO, "
                              + " ORDER_APP_STATUS_CODES.DESCRIPTION, ORDER_APP_STATUS_CODES.PERCENTAGE_APPROVAL,WBS_DETAILS.REV_REQ, ORDER_APP_STATUS_CODES.REVISION_REQUIRED, "
                              + " WBS_DETAILS.REV_REQ as REV_REQ_STATUS, ORDER_APP_STATUS_CODES.CLIENT_CODE  ,'' NEXT_LCS_CODE,'' STATUS_DESC,'' NEXT_LCS_REV_SER_ID,"
                              + "'' NEXT_USER_REV_NO_VALUE,-1 NEXT_USER_REV_NO_INDEX,0 NEXT_REV_OVERRIDDEN FROM WBS_DETAILS"
                              + " INNER JOIN WBS_HEADER ON WBS_HEADER.WBS_ID=WBS_DETAILS.WBS_ID"
                              + " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON WBS_DETAILS.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE "
                              + " LEFT OUTER JOIN ORDER_APP_STATUS_CODES ON WBS_DETAILS.APP_STATUS_CODE = ORDER_APP_STATUS_CODES.APP_STAT_CODE "
                              + " AND WBS_HEADER.ORDER_ID= ORDER_APP_STATUS_CODES.ORDER_ID "
                              + " WHERE WBS_DETAILS.TASK_ID IN(" + SanitizeIdList(sTaskID) + ")";

                    sb = new StringBuilder();
                    // Joins tasks to their documents through WBS_OBJECTS rows with LINK_TYPE 0 and
                    // OBJECT_TYPE 0. It fetches the documents' current and next lifecycle values,
                    // which later decide whether the next lifecycle controls are enabled.
                    sb.Append("*, SELECT WD.TASK_NAME,WD.TASK_ID,DI.IDOC_ID,DI.LCS_CODE,DI.USER_REV_NO_VALUE,FI.ORIGINAL_F_NAME,DI.CLIENT_DOC_NO,DI.DOC_NO,");
                    sb.Append(" DI.NEXT_LCS_CODE,DI.NEXT_LCS_REV_SER_ID,DI.NEXT_USER_REV_NO_VALUE,DI.SHEET_NO,DI.REV_NO_VALUE,");
                    sb.Append(" DI.NEXT_REV_OVERRIDDEN,DI.NEXT_USER_REV_NO_INDEX");
                    sb.Append(" FROM WBS_DETAILS WD");
                    sb.Append(" INNER JOIN WBS_OBJECTS WO ON WO.task_id=WD.TASK_ID AND WO.LINK_TYPE=0 AND WO.OBJECT_TYPE=0 ");
                    sb.Append(" INNER JOIN DOC_INFO DI ON DI.IDOC_ID=WO.OBJECT_ID");
                    sb.Append(" INNER JOIN FILE_INDEX FI  ON FI.FILE_ID=DI.FILE_ID");
                    sb.Append(" WHERE WD.TASK_ID IN(" + SanitizeIdList(sTaskID) + ")");

                    sQry[1] = sb.ToString();
                }
                #endregion

                // Results land in oDsSelected; table 0 becomes the grid source, and in task mode
                // table 1 holds the linked documents.
                iRetVal = oTools.GetData(oTools.Native, sQry, ref oDsSelected, ref sErrorMessage);
                if (iRetVal != 1)
                    throw new Exception(sErrorMessage);

                // Everything below, including the grid binding and the layout and language setup,
                // runs only when the first table has at least one row; an empty result leaves the
                // grid unbound.
                if (oDsSelected != null && oDsSelected.Tables.Count != 0 && oDsSelected.Tables[0].Rows.Count != 0)
                {
                    // Working columns that the query does not return: FILE_PATH, COMMENTS_PURPOSE
                    // and IS_APPLIED are added here, along with the revision and series columns
                    // below.
                    oDsSelected.Tables[0].Columns.Add("FILE_PATH", typeof(string));
                    oDsSelected.Tables[0].Columns.Add("COMMENTS_PURPOSE", typeof(string));
                    oDsSelected.Tables[0].Columns.Add("IS_APPLIED", typeof(int));

                    // REV_REQ_STATUS_TEMP is added with a DefaultValue of 1, so every existing row
                    // reads 1 in this column without an explicit assignment.
                    DataColumn oDcRevReqtemp = new DataColumn();                    
                    oDcRevReqtemp.ColumnName = "REV_REQ_STATUS_TEMP";
                    oDcRevReqtemp.DefaultValue = 1; 
                    oDcRevReqtemp.DataType=typeof(int);
                    oDsSelected.Tables[0].Columns.Add(oDcRevReqtemp);
                    oDsSelected.Tables[0].Columns.Add("APP_STATUS_PERCENT", typeof(int));
                    oDsSelected.Tables[0].Columns.Add("USE_EXT_REV_SERIES", typeof(int));
                    oDsSelected.Tables[0].Columns.Add("REV_SERIES_ID", typeof(int)); 
                    string sToday = string.Empty;
                    // Fetches today's date as a string from the tools object; it is used as the
                    // default receive-back date.
                    iRetVal = oTools.GetDate(ref sToday, ref sErrorMessage);
                    // Marks every row as not applied, and gives rows with no receive-back date
                    // today's date. A DBNull date converts to an empty string, so it counts as
                    // missing.
                    for (int iCntr = 0; iCntr < oDsSelected.Tables[0].Rows.Count; iCntr++)
                    {
                        oDsSelected.Tables[0].Rows[iCntr]["IS_APPLIED"] = 0;
                        if (oDsSelected.Tables[0].Rows[iCntr]["RECIVE_BACK_ON"].ToString().Length == 0)
                            oDsSelected.Tables[0].Rows[iCntr]["RECIVE_BACK_ON"] = sToday;
                    }

                    // Routing columns are added only in document mode, or in task mode when the
                    // caller context is not 0 (0 meaning the Client DM document view).
                    if (iCalledForDocument == 1)
                    {
                        oDsSelected.Tables[0].Columns.Add("ROUTING_ID", typeof(int));
                        oDsSelected.Tables[0].Columns.Add("ROUTING_SUB_ID", typeof(int));

                        for (int iCnt = 0; iCnt < oDsSelected.Tables[0].Rows.Count; iCnt++)
                        {
                            // Matches the routing table by IDOC_ID. int.Parse throws on a null or
                            // non-numeric id, and that exception ends the whole load through the
                            // outer catch.
                            dr = oDsRoutData.Tables[0].Select("IDOC_ID=" + int.Parse(oDsSelected.Tables[0].Rows[iCnt]["IDOC_ID"].ToString()));
                            // Rows with no routing match keep DBNull in both routing columns; when
                            // several routing rows match, only the first is used.
                            if (dr.Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[iCnt]["ROUTING_ID"] = dr[0]["ROUTING_ID"].ToString();
                                oDsSelected.Tables[0].Rows[iCnt]["ROUTING_SUB_ID"] = dr[0]["ROUTING_SUB_ID"].ToString();
                            }
                        }
                        // Commits the filled values so every row is in the Unchanged state before
                        // user edits begin.
                        oDsSelected.AcceptChanges();
                    }
                    else if (iCalledFrom != 0)
                    {
                        oDsSelected.Tables[0].Columns.Add("ROUTING_ID", typeof(int));
                        oDsSelected.Tables[0].Columns.Add("ROUTING_SUB_ID", typeof(int));

                        for (int iCnt = 0; iCnt < oDsSelected.Tables[0].Rows.Count; iCnt++)
                        {
                            // Same lookup as for documents, keyed on TASK_ID instead.
                            dr = oDsRoutData.Tables[0].Select("TASK_ID=" + int.Parse(oDsSelected.Tables[0].Rows[iCnt]["TASK_ID"].ToString()));
                            if (dr.Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[iCnt]["ROUTING_ID"] = dr[0]["ROUTING_ID"].ToString();
                                oDsSelected.Tables[0].Rows[iCnt]["ROUTING_SUB_ID"] = dr[0]["ROUTING_SUB_ID"].ToString();
                            }
                        }
                        oDsSelected.AcceptChanges();
                    }
                                        
                    // ICHK, STATUS and IS_SUCCESS start at 0, an empty string and 0 for every row.
                    oDsSelected.Tables[0].Columns.Add("ICHK", typeof(int));
                    oDsSelected.Tables[0].Columns.Add("STATUS", typeof(string));
                    oDsSelected.Tables[0].Columns.Add("IS_SUCCESS", typeof(int));

                    for (int iCntr = 0; iCntr < oDsSelected.Tables[0].Rows.Count; iCntr++)
                    {
                        oDsSelected.Tables[0].Rows[iCntr]["ICHK"] = 0;
                        oDsSelected.Tables[0].Rows[iCntr]["STATUS"] = "";
                        oDsSelected.Tables[0].Rows[iCntr]["IS_SUCCESS"] = 0;
                    }

                    DataTable oDtLCSRevInfo = null;

                    // Distinct pairs of current lifecycle code and user revision: from table 0 in
                    // document mode, or from the linked documents in table 1 in task mode.
                    if (iCalledForDocument == 1)
                        oDtLCSRevInfo = new DataView(oDsSelected.Tables[0]).ToTable(true, "LCS_CODE", "USER_REV_NO_VALUE");
                    else if (iCalledForTask == 1)
                    {
                        if (oDsSelected.Tables.Count > 1)
                            oDtLCSRevInfo = new DataView(oDsSelected.Tables[1]).ToTable(true, "LCS_CODE", "USER_REV_NO_VALUE");
                    }

                    // The next lifecycle picker is enabled only when exactly one distinct pair
                    // exists. For example, documents at (A,1), (A,1) and (B,2) give two pairs, so
                    // the message is shown and the next lifecycle button, revision combo and text
                    // box are locked. Tasks with no linked-document table also end up locked,
                    // because the pair table stays null.
                    if (oDtLCSRevInfo != null && oDtLCSRevInfo.Rows.Count == 1)
                    {
                        lblMessage.Visible = false;
                        btnNxtLCS.Enabled = true;
                    }
                    else
                    {
                        lblMessage.Visible = true;
                        btnNxtLCS.Enabled = false;
                        cmbNxtRevNo.Enabled = false;
                        txtNextLCS.ReadOnly = true;
                    }

                    // Ensures an ITEM_ID column exists even though neither query selects it.
                    if (!(oDsSelected.Tables[0].Columns.Contains("ITEM_ID")))
                    {
                        oDsSelected.Tables[0].Columns.Add("ITEM_ID", typeof(int));
                    }
                    
                    // Binds to the table's DefaultView, so grid edits write straight into
                    // oDsSelected.Tables[0].
                    gcMultipleSelect.DataSource = oDsSelected.Tables[0].DefaultView;
                    gcMultipleSelect.MainView = gvMultipleSelectionWS;

                    //Language Settings
                    Shared.CWEIManager oCWEIManager = null;
                    object oOwner = null;
                    string sErrMessage = string.Empty;

                    oCWEIManager = new Shared.CWEIManager(ref this.oTools);
                    oOwner = this;
                    // Passes this form's module name and form name to the language manager with
                    // the form as owner; any error text comes back in sErrMessage and is not
                    // checked here.
                    oCWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oOwner, ref sErrMessage);
                    // Restores the saved grid layout after the columns and data are in place.
                    LoadGridLayotfromCache();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }//end of function 

        /// <summary>
        /// Opens the approval status picker modally. A non-null Assigned means a status was chosen;
        /// otherwise the header fields stay as they are.
        /// </summary>
        private void btnApprovalStatusCode_Click(object sender, System.EventArgs e)
        {
            int iRevisionRequired = 0;
            try
            {
                frmApprovalStatusCodes oAST = new frmApprovalStatusCodes(ref oTools);
                oAST.ShowDialog();
                if (oAST.Assigned != null)
                {
                    txtApprovalStatusCode.Text = oAST.StatusCode;
                    txtApprovalStatusCodeClient.Text = oAST.sAppStatusClientCode;
                    txtApprovalStatusDescr.Text = oAST.StatusDescription.ToString();
                    iAppStatusPercentage = oAST.iAppStatusPercentage;
                    iRevisionRequired = oAST.iRevisionRequired;

                    // A status that requires revision forces the revision checkbox on and locks
                    // it; any other status clears the checkbox and leaves it editable.
                    if (iRevisionRequired == 1)
                    {
                        chkRevisionRquired.Checked = true;
                        chkRevisionRquired.Enabled = false;
                    }
                    else
                    {
                        chkRevisionRquired.Checked = false;
                        chkRevisionRquired.Enabled = true;
                    }
                }//if (oAST.Assigned != null)
                oAST.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }// end of function

        /// <summary>
        /// Takes the approval request code from the search helper's first result row.
        /// </summary>
        private void btnApprReq_Click(object sender, System.EventArgs e)
        {
            int iRetVal = -1;
            string sErrorMessage = string.Empty;
            DataSet oRetDs = null;
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);

            try
            {
                iRetVal = oSearch.Get_ApprovalRequest(ref oRetDs, ref sErrorMessage);
                if (iRetVal != 1)
                    throw new Exception(sErrorMessage);

                // An empty result leaves the previous selection untouched.
                if (oRetDs != null && oRetDs.Tables.Count != 0 && oRetDs.Tables[0].Rows.Count != 0)
                {
                    txtARC.Text = oRetDs.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                    // The description goes to the text box for display, and the code is kept in
                    // Tag for later use.
                    txtARC.Tag = oRetDs.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                oSearch = null;
            }
        }// end of function

        /// <summary>
        /// Applying runs under a wait cursor. On an exception the cursor is reset, the message is
        /// shown, and the error is logged with this handler's name.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ApplyToSlectedFiles();
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnApply_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        /// <summary>
        /// Same flow as btnApprovalStatusCode_Click, but it first passes the order id to the
        /// dialog.
        /// </summary>
        private void btnApprovalStatusCode_Click_1(object sender, EventArgs e)
        {
            int iRevisionRequired = 0;
            try
            {
                frmApprovalStatusCodes oAST = new frmApprovalStatusCodes(ref oTools);
                oAST.OrderId = iOrderID;
                // With order id -2, the dialog also gets the first document id taken from the raw
                // DocumentID list. Convert.ToInt32 throws a FormatException on a non-numeric first
                // entry, which the catch then reports.
                if (iOrderID == -2)
                {
                    String[] strDocids=sDocumentID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strDocids.Length > 0)
                    {
                        oAST.iDocId = Convert.ToInt32(strDocids[0]);
                    }
                }
                oAST.ShowDialog();
                if (oAST.Assigned != null)
                {
                    txtApprovalStatusCode.Text = oAST.StatusCode;
                    txtApprovalStatusCodeClient.Text = oAST.sAppStatusClientCode;
                    txtApprovalStatusDescr.Text = oAST.StatusDescription.ToString();
                    iAppStatusPercentage = oAST.iAppStatusPercentage;
                    iRevisionRequired = oAST.iRevisionRequired;

                    if (iRevisionRequired == 1)
                    {
                        chkRevisionRquired.Checked = true;
                        chkRevisionRquired.Enabled = false;
                    }
                    else
                    {
                        chkRevisionRquired.Checked = false;
                        chkRevisionRquired.Enabled = true;
                    }
                }//if (oAST.Assigned != null)
                oAST.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }// end of function

        /// <summary>
        /// Same as btnApprReq_Click; the finally block also resets the local variables.
        /// </summary>
        private void btnApprReq_Click_1(object sender, EventArgs e)
        {
            int iRetVal = -1;
            string sErrorMessage = string.Empty;
            DataSet oRetDs = null;
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);

            try
            {
                iRetVal = oSearch.Get_ApprovalRequest(ref oRetDs, ref sErrorMessage);
                if (iRetVal != 1)
                    throw new Exception(sErrorMessage);

                if (oRetDs != null && oRetDs.Tables.Count != 0 && oRetDs.Tables[0].Rows.Count != 0)
                {
                    txtARC.Text = oRetDs.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                    txtARC.Tag = oRetDs.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                iRetVal = -1;
                sErrorMessage = string.Empty;
                oRetDs = null;
                oSearch = null;
            }
        }//  end of function

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the literal "Save" as the mode argument. Errors are shown and logged.
                SaveASCToSelectedDoc("Save");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnSave_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }
        #endregion
        
        /// <summary>
        /// Result set filled by the Load handler and bound to the grid; it starts as an empty
        /// DataSet so that it can be passed by reference to GetData.
        /// </summary>
        DataSet oDsSelected = new DataSet();
        
        
    }//end of class frmMultipleCustumerWS
}//end of namespace

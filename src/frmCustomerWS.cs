/*
 * Edits the customer workspace fields of a document, a task or a set of rows passed in by the
 * caller: approval status code, approval request reason, client reference, receive-back date, next
 * lifecycle status (LCS) with its revision number, and an optional client comment file or existing
 * documents. The caller sets the write-only flags, then shows the form. Each time the form becomes
 * visible, LoadAppStatusCode locks the controls, fetches the approval codes, fills and re-enables
 * fields through Display_Task_Doc_Details, then applies comment permissions. Save checks the
 * receive-back date, then either writes the database through the gateway (UpdateDetails or
 * UpdateforCompletedTasks) or only writes values back into the caller's DataSet in the bulk modes.
 * Closing is turned into hiding, so the caller can still read bCancelled, OperationStatus and the
 * edited DataSet afterwards.
 */
#region NameSpaces
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Shared;
using Search;
using WMsg;
using Workflow;
using Utilities;
using Nucleus_GateWay;
#endregion

namespace WorkspaceCustomer
{
    /// <summary>
    /// This is the Form which is shown portal user when he responds to Customer workspace tasks.
    /// </summary>
    public class frmCustomerWS : System.Windows.Forms.Form
    {
        #region Class Variable Declarations and Constructor                                   
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DateTimePicker dtpRBOn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtARC;
        private System.Windows.Forms.TextBox txtCR;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblARC;
        private System.Windows.Forms.Label label1;
        private Button btnApprReq;
        private CheckBox chkRevisionRquired;
        /// <summary>
        /// Shared tool object received by reference in three of the constructors. Every query,
        /// message lookup, status-bar text and error log in the form goes through it. The
        /// parameterless constructor does not set it.
        /// </summary>
        private Tools oTools;
        private Button btnApprovalStatusCode;
        private TextBox txtApprovalStatusCode;
        private TextBox txtApprovalStatusCodeClient;
        private Label label3;
        private TextBox txtApprovalStatusDescr;
        private Label label4;
        private Label lblClientcomments;
        private Button btnClClear;
        private Button btnClcomments;
        private TextBox txtClientComments;
        private OpenFileDialog ofAd;
        private Button btnSelectPurpose;
        private TextBox txtAssocPurpose;
        private Label lblAssocPurpose;
        /// <summary>
        /// Documents picked through the search when the "existing document" comment source is
        /// chosen. It is bound to grdFiles, its first DOC_NO is shown in txtClientComments, and
        /// AddingExistingClientComment attaches every row. Picking a comment file from disk, or
        /// clearing, sets it back to null.
        /// </summary>
        public DataSet oDsDocsAdvSearch = new DataSet();
        /// <summary>
        /// The caller's DataSet, kept by reference, so every value written here is visible to the
        /// caller after the form hides. In the single-row bulk mode only Tables[0].Rows[0] is
        /// written. UpdateDocDetails writes every row of Tables[0].
        /// </summary>
        private DataSet oDsInput;
        private Utilities.WBSPublicTools oWBSPublicTools = null;
        /// <summary>
        /// Internal revision number matching the next user revision. -1 means "not resolved". It is
        /// filled from NEXT_USER_REV_NO_INDEX, from the combo's SelectedValue on validation, or
        /// from CWTools.INextIntRevNo. A negative value makes the save paths flag the revision as
        /// overridden.
        /// </summary>
        private int iNextLCSInternalRevNo = -1;
        /// <summary>
        /// Set to 1 whenever ValidatLcs yields a negative internal number. Nothing in the form
        /// resets it to 0, so once set it stays set for every later save made through this
        /// instance.
        /// </summary>
        private int iNextRevOverRidden = 0;
        private ComboBox cmbNxtRevNo;
        private Button btnNxtLCS;
        private Label lblNextRevisionNo;
        private TextBox txtNextLCS;
        private Label lblNextLCS;
        private Button btnDelete;
        private RadioButton rbFromWrench;
        private RadioButton rbFromDisk;
        private DevExpress.XtraGrid.GridControl grdFiles;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gcDocNo;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private DevExpress.XtraGrid.Columns.GridColumn gcDocDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gcSheetNo;
        private Button btnClearApprovalStatusCode;

        public frmCustomerWS(ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }

        /// <summary>
        /// Constructor for the bulk modes. oDsInput is the caller's own table, which Save,
        /// UpdateDocDetails and the pick handlers write into instead of saving to the database.
        /// </summary>
        public frmCustomerWS(ref Tools roTools, ref DataSet roDs)
        {
            InitializeComponent();
            oTools = roTools;
            oDsInput = roDs;
        }

        /// <summary>
        /// Keeps the routing details so AddClientCommentfiles can pass them to
        /// AddCommentsfromCustomerWorkspce when a comment file is added.
        /// </summary>
        public frmCustomerWS(ref DataSet oDsRoutingDetails, ref Tools roTools)
        {
            InitializeComponent();

            oTools = roTools;
            oDsPassedDetails = oDsRoutingDetails;
        }

        public frmCustomerWS()
        {
            InitializeComponent();
        }
        #endregion

        #region Class Properties
        /// <summary>
        /// Becomes true when LoadAppStatusCode finds no approval codes. From then on,
        /// frmCustomerWS_VisibleChanged hides the form as soon as it is shown again, and
        /// LoadAppStatusCode returns at once.
        /// </summary>
        public bool BExit
        {
            set { bExit = value; }
            get { return bExit; }
        }

        /// <summary>
        /// True only after UpdateDetails returned 1 from a Save. The other save paths never set it.
        /// </summary>
        public bool OperationStatus
        {
            get { return bOperationStatus; }
        }
        /// <summary>
        /// 1 selects document mode, in which DocumentID identifies the object. Save,
        /// Display_Task_Doc_Details, AddClientCommentfiles and UpdateDetails test it before
        /// CalledForTask.
        /// </summary>
        public int CalledForDocument
        {
            set { iCalledForDocument = value; }
        }
        /// <summary>
        /// 1 selects task mode, in which TaskID identifies the object. EnableCommentsfileOptions
        /// tests this flag first and treats every other case as a document.
        /// </summary>
        public int CalledForTask
        {
            set { iCalledForTask = value; }
        }

        public bool AllowMultipleselection { set { bAllowMultipleselection = value; } }
        /// <summary>
        /// -2 means approval codes come from the document's genealogy (DocumentID, or GenoKey in
        /// bulk mode) rather than from the order's code list. It also switches the
        /// Display_Task_Doc_Details query to the genealogy mapping table.
        /// </summary>
        public int OrderID
        {
            set { iOrderID = value; }
        }
        public int DocumentID
        {
            set { iDocumentID = value; }
        }
        public int TaskID
        {
            set { iTaskID = value; }
        }

        /// <summary>
        /// When true, Display_Task_Doc_Details enables every editing control, including the
        /// approval status picker, without any further permission query.
        /// </summary>
        public bool CanUpdateStatus
        {
            set { bCanUpdateStatus = value; }
        }

        public int IsExternalStage
        {
            set { iExterStage = value; }
        }

        /// <summary>
        /// 1 makes Save call UpdateforCompletedTasks, which writes status, reference, date and
        /// request code, but not the next-LCS fields.
        /// </summary>
        public int CanUpdateClientRef
        {
            set { iCanUpdateClientRef = value; }
        }

        /// <summary>
        /// Fallback permission used in Display_Task_Doc_Details and EnableCommentsfileOptions when
        /// the user has neither full update rights nor comment access.
        /// </summary>
        public int CanUpdateClientDetails
        {
            set { iCanUpdateClientDetails = value; }
        }

        /// <summary>
        /// 1 means the form edits many rows at once. Approval codes are loaded by order or by
        /// GenoKey, every editing control is enabled, comment access is not queried, and Save
        /// passes to UpdateDocDetails, which writes only into oDsInput.
        /// </summary>
        public int CallForBulkUpdate
        {
            set { iCalledForBulkUpdate = value; }
        }

        /// <summary>
        /// Genealogy key used with OrderID -2 in bulk mode to fetch approval codes. It is also
        /// handed to the approval status code picker.
        /// </summary>
        public int GenoKey
        {
            set { iGenoKey = value; }
        }

        /// <summary>
        /// 1 is a single-row pass-through. VisibleChanged skips LoadAppStatusCode, each pick
        /// handler mirrors its value into oDsInput row 0, and Save writes the remaining fields
        /// there and closes without touching the database.
        /// </summary>
        public int CalledFromBulkUpdation
        {
            set { iCalledFromBulkUpdation = value; }
        }

        /// <summary>
        /// When 1, btnNxtLCS_Click does not pass CalledFromBulkUpdation on to CWTools.
        /// </summary>
        public int CalledFromBulkUpdationWithSingleTask
        {
            set { iCalledFromBulkUpdationWithSingleTask = value; }
        }

        /// <summary>
        /// Passed on unchanged to CWTools.SelectedSamePrjt before the LCS list is shown.
        /// </summary>
        public bool SelectedSameProject
        {
            set { bSelectedSamePrjt = value; }
        }
        #endregion

        #region Class Variable  

        private System.ComponentModel.Container components = null;
        private bool bAllowMultipleselection = true;
        private int iCalledForDocument = 0;
        private int iCalledForTask = 0;
        private int iCalledForBulkUpdate = 0;
        private int iOrderID = 0;
        private int iDocumentID = 0;
        private int iGenoKey = 0;
        /// <summary>
        /// Set to 1 once LoadAppStatusCode has loaded the codes and filled the fields.
        /// cboASC_SelectedValueChanged does nothing until then.
        /// </summary>
        private int iFormLoadCompleted = 0;
        private int iTaskID = 0;
        private int iExterStage = 0;
        private int iCanUpdateClientRef = 0;
        /// <summary>
        /// Approval percentage of the chosen status code. It is read from PERCENTAGE_APPROVAL (or
        /// RESPONSE_VALUE in genealogy mode) or taken from the picker, and sent as WORK_PERCENT by
        /// UpdateDetails.
        /// </summary>
        private int iAppStatusPercentage = 0;
        private DataSet oDsPassedDetails = null;
        /// <summary>
        /// Approval codes fetched by LoadAppStatusCode. APP_STAT_CODE is made its primary key so
        /// Rows.Find can look a code up.
        /// </summary>
        private DataSet oDsCodes = null;
        private bool bCanUpdateStatus = false;
        private int iCanUpdateClientDetails = 0;

        /// <summary>
        /// Revision series rows (INTERNAL_REV_NO, EXTERNAL_REV_NO) of the chosen next LCS. They are
        /// the combo's data source and the table ValidatLcs checks the typed revision against. They
        /// come from CollectRevisionSeries on load or from CWTools after a new LCS is picked.
        /// </summary>
        DataSet oDsLcsRevSeries = null;

        bool bOperationStatus = false;
        private bool bExit = false;

        int iCalledFromBulkUpdation = 0;
        int iCalledFromBulkUpdationWithSingleTask = 0;
        private bool bSelectedSamePrjt = false;
        /// <summary>
        /// True when CONFIG_DOC.HIDE_REVISION_REQUIRED is 1. It is read once in frmCustomerWS_Load.
        /// </summary>
        bool bHideRevisionRequired = false;

        #endregion

        #region Class Methods and Windows Code

        /// <summary>
        /// Shows the description in the text box and keeps the code in Tag.
        /// Display_Task_Doc_Details and the picker handler instead put the code itself in Text,
        /// which is what UpdateDetails sends.
        /// </summary>
        public void FillApprovalStatusCode(string sCode, string sDescription)
        {
            txtApprovalStatusCode.Text = sDescription;
            txtApprovalStatusCode.Tag = sCode;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Set by CloseForm, either from the Exit button or when loading fails with BExit. The
        /// caller reads it after the form hides, to tell a cancel from a save.
        /// </summary>
        public bool bCancelled = false;


        /// <summary>
        /// Designer-built layout and event wiring. txtClientComments is read-only and accepts
        /// drops, so a comment file can only be set through the browse button, the document search
        /// or a drag. The grid shows DOC_NO, DOC_DESCRIPTION and SHEET_NO of oDsDocsAdvSearch, all
        /// read-only. FormClosing, Load and VisibleChanged are attached to the form here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCustomerWS));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnClearApprovalStatusCode = new System.Windows.Forms.Button();
            this.rbFromWrench = new System.Windows.Forms.RadioButton();
            this.rbFromDisk = new System.Windows.Forms.RadioButton();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cmbNxtRevNo = new System.Windows.Forms.ComboBox();
            this.btnNxtLCS = new System.Windows.Forms.Button();
            this.lblNextRevisionNo = new System.Windows.Forms.Label();
            this.txtNextLCS = new System.Windows.Forms.TextBox();
            this.lblNextLCS = new System.Windows.Forms.Label();
            this.btnSelectPurpose = new System.Windows.Forms.Button();
            this.lblClientcomments = new System.Windows.Forms.Label();
            this.txtAssocPurpose = new System.Windows.Forms.TextBox();
            this.btnClcomments = new System.Windows.Forms.Button();
            this.lblAssocPurpose = new System.Windows.Forms.Label();
            this.txtClientComments = new System.Windows.Forms.TextBox();
            this.txtApprovalStatusDescr = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtApprovalStatusCodeClient = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnApprovalStatusCode = new System.Windows.Forms.Button();
            this.txtApprovalStatusCode = new System.Windows.Forms.TextBox();
            this.chkRevisionRquired = new System.Windows.Forms.CheckBox();
            this.dtpRBOn = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.txtARC = new System.Windows.Forms.TextBox();
            this.txtCR = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lblARC = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnApprReq = new System.Windows.Forms.Button();
            this.btnClClear = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grdFiles = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDocDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSheetNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.ofAd = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnClearApprovalStatusCode);
            this.groupBox2.Controls.Add(this.rbFromWrench);
            this.groupBox2.Controls.Add(this.rbFromDisk);
            this.groupBox2.Controls.Add(this.btnDelete);
            this.groupBox2.Controls.Add(this.cmbNxtRevNo);
            this.groupBox2.Controls.Add(this.btnNxtLCS);
            this.groupBox2.Controls.Add(this.lblNextRevisionNo);
            this.groupBox2.Controls.Add(this.txtNextLCS);
            this.groupBox2.Controls.Add(this.lblNextLCS);
            this.groupBox2.Controls.Add(this.btnSelectPurpose);
            this.groupBox2.Controls.Add(this.lblClientcomments);
            this.groupBox2.Controls.Add(this.txtAssocPurpose);
            this.groupBox2.Controls.Add(this.btnClcomments);
            this.groupBox2.Controls.Add(this.lblAssocPurpose);
            this.groupBox2.Controls.Add(this.txtClientComments);
            this.groupBox2.Controls.Add(this.txtApprovalStatusDescr);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtApprovalStatusCodeClient);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.btnApprovalStatusCode);
            this.groupBox2.Controls.Add(this.txtApprovalStatusCode);
            this.groupBox2.Controls.Add(this.chkRevisionRquired);
            this.groupBox2.Controls.Add(this.dtpRBOn);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtARC);
            this.groupBox2.Controls.Add(this.txtCR);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.lblARC);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btnApprReq);
            this.groupBox2.Controls.Add(this.btnClClear);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // rbFromWrench
            // 
            resources.ApplyResources(this.rbFromWrench, "rbFromWrench");
            this.rbFromWrench.Name = "rbFromWrench";
            this.rbFromWrench.TabStop = true;
            this.rbFromWrench.UseVisualStyleBackColor = true;
            this.rbFromWrench.CheckedChanged += new System.EventHandler(this.rbFromWrench_CheckedChanged);
            // 
            // rbFromDisk
            // 
            resources.ApplyResources(this.rbFromDisk, "rbFromDisk");
            this.rbFromDisk.Name = "rbFromDisk";
            this.rbFromDisk.TabStop = true;
            this.rbFromDisk.UseVisualStyleBackColor = true;
            this.rbFromDisk.CheckedChanged += new System.EventHandler(this.rbFromDisk_CheckedChanged);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cmbNxtRevNo
            // 
            this.cmbNxtRevNo.BackColor = System.Drawing.SystemColors.Window;
            this.cmbNxtRevNo.FormattingEnabled = true;
            resources.ApplyResources(this.cmbNxtRevNo, "cmbNxtRevNo");
            this.cmbNxtRevNo.Name = "cmbNxtRevNo";
            this.cmbNxtRevNo.Validated += new System.EventHandler(this.cmbNxtRevNo_Validated);
            // 
            // btnNxtLCS
            // 
            resources.ApplyResources(this.btnNxtLCS, "btnNxtLCS");
            this.btnNxtLCS.Name = "btnNxtLCS";
            this.btnNxtLCS.UseVisualStyleBackColor = true;
            this.btnNxtLCS.Click += new System.EventHandler(this.btnNxtLCS_Click);
            // 
            // lblNextRevisionNo
            // 
            resources.ApplyResources(this.lblNextRevisionNo, "lblNextRevisionNo");
            this.lblNextRevisionNo.Name = "lblNextRevisionNo";
            // 
            // txtNextLCS
            // 
            this.txtNextLCS.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.txtNextLCS, "txtNextLCS");
            this.txtNextLCS.Name = "txtNextLCS";
            // 
            // lblNextLCS
            // 
            resources.ApplyResources(this.lblNextLCS, "lblNextLCS");
            this.lblNextLCS.Name = "lblNextLCS";
            // 
            // btnSelectPurpose
            // 
            resources.ApplyResources(this.btnSelectPurpose, "btnSelectPurpose");
            this.btnSelectPurpose.Name = "btnSelectPurpose";
            this.btnSelectPurpose.UseVisualStyleBackColor = true;
            this.btnSelectPurpose.Click += new System.EventHandler(this.btnSelectPurpose_Click);
            // 
            // lblClientcomments
            // 
            resources.ApplyResources(this.lblClientcomments, "lblClientcomments");
            this.lblClientcomments.Name = "lblClientcomments";
            // 
            // txtAssocPurpose
            // 
            resources.ApplyResources(this.txtAssocPurpose, "txtAssocPurpose");
            this.txtAssocPurpose.Name = "txtAssocPurpose";
            this.txtAssocPurpose.TextChanged += new System.EventHandler(this.txtAssocPurpose_TextChanged);
            // 
            // btnClcomments
            // 
            resources.ApplyResources(this.btnClcomments, "btnClcomments");
            this.btnClcomments.Name = "btnClcomments";
            this.btnClcomments.Click += new System.EventHandler(this.btnClcomments_Click);
            // 
            // lblAssocPurpose
            // 
            resources.ApplyResources(this.lblAssocPurpose, "lblAssocPurpose");
            this.lblAssocPurpose.Name = "lblAssocPurpose";
            this.lblAssocPurpose.Click += new System.EventHandler(this.lblAssocPurpose_Click);
            // 
            // txtClientComments
            // 
            this.txtClientComments.AllowDrop = true;
            resources.ApplyResources(this.txtClientComments, "txtClientComments");
            this.txtClientComments.Name = "txtClientComments";
            this.txtClientComments.ReadOnly = true;
            this.txtClientComments.TextChanged += new System.EventHandler(this.txtClientComments_TextChanged);
            this.txtClientComments.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtClientComments_DragDrop);
            this.txtClientComments.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtClientComments_DragEnter);
            // 
            // txtApprovalStatusDescr
            // 
            resources.ApplyResources(this.txtApprovalStatusDescr, "txtApprovalStatusDescr");
            this.txtApprovalStatusDescr.Name = "txtApprovalStatusDescr";
            this.txtApprovalStatusDescr.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtApprovalStatusCodeClient
            // 
            resources.ApplyResources(this.txtApprovalStatusCodeClient, "txtApprovalStatusCodeClient");
            this.txtApprovalStatusCodeClient.Name = "txtApprovalStatusCodeClient";
            this.txtApprovalStatusCodeClient.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnApprovalStatusCode
            // 
            resources.ApplyResources(this.btnApprovalStatusCode, "btnApprovalStatusCode");
            this.btnApprovalStatusCode.Name = "btnApprovalStatusCode";
            this.btnApprovalStatusCode.Click += new System.EventHandler(this.btnApprovalStatusCode_Click);
            // 
            // txtApprovalStatusCode
            // 
            resources.ApplyResources(this.txtApprovalStatusCode, "txtApprovalStatusCode");
            this.txtApprovalStatusCode.Name = "txtApprovalStatusCode";
            this.txtApprovalStatusCode.ReadOnly = true;
            // 
            // chkRevisionRquired
            // 
            resources.ApplyResources(this.chkRevisionRquired, "chkRevisionRquired");
            this.chkRevisionRquired.Name = "chkRevisionRquired";
            // 
            // dtpRBOn
            // 
            resources.ApplyResources(this.dtpRBOn, "dtpRBOn");
            this.dtpRBOn.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpRBOn.Name = "dtpRBOn";
            this.dtpRBOn.ValueChanged += new System.EventHandler(this.dtpRBOn_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtARC
            // 
            resources.ApplyResources(this.txtARC, "txtARC");
            this.txtARC.Name = "txtARC";
            this.txtARC.ReadOnly = true;
            // 
            // txtCR
            // 
            resources.ApplyResources(this.txtCR, "txtCR");
            this.txtCR.Name = "txtCR";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblARC
            // 
            resources.ApplyResources(this.lblARC, "lblARC");
            this.lblARC.Name = "lblARC";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnApprReq
            // 
            resources.ApplyResources(this.btnApprReq, "btnApprReq");
            this.btnApprReq.Name = "btnApprReq";
            this.btnApprReq.Click += new System.EventHandler(this.btnApprReq_Click);
            // 
            // btnClClear
            // 
            resources.ApplyResources(this.btnClClear, "btnClClear");
            this.btnClClear.Name = "btnClClear";
            this.btnClClear.Click += new System.EventHandler(this.btnClClear_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grdFiles);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // grdFiles
            // 
            resources.ApplyResources(this.grdFiles, "grdFiles");
            this.grdFiles.MainView = this.gridView1;
            this.grdFiles.Name = "grdFiles";
            this.grdFiles.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcDocNo,
            this.gcDocDesc,
            this.gcSheetNo});
            this.gridView1.GridControl = this.grdFiles;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gcDocNo
            // 
            resources.ApplyResources(this.gcDocNo, "gcDocNo");
            this.gcDocNo.FieldName = "DOC_NO";
            this.gcDocNo.Name = "gcDocNo";
            this.gcDocNo.OptionsColumn.AllowEdit = false;
            this.gcDocNo.OptionsColumn.ReadOnly = true;
            // 
            // gcDocDesc
            // 
            resources.ApplyResources(this.gcDocDesc, "gcDocDesc");
            this.gcDocDesc.FieldName = "DOC_DESCRIPTION";
            this.gcDocDesc.Name = "gcDocDesc";
            this.gcDocDesc.OptionsColumn.AllowEdit = false;
            this.gcDocDesc.OptionsColumn.ReadOnly = true;
            // 
            // gcSheetNo
            // 
            resources.ApplyResources(this.gcSheetNo, "gcSheetNo");
            this.gcSheetNo.FieldName = "SHEET_NO";
            this.gcSheetNo.Name = "gcSheetNo";
            this.gcSheetNo.OptionsColumn.AllowEdit = false;
            this.gcSheetNo.OptionsColumn.ReadOnly = true;
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnClearApprovalStatusCode
            // 
            resources.ApplyResources(this.btnClearApprovalStatusCode, "btnClearApprovalStatusCode");
            this.btnClearApprovalStatusCode.Name = "btnClearApprovalStatusCode";
            this.btnClearApprovalStatusCode.UseVisualStyleBackColor = true;
            this.btnClearApprovalStatusCode.Click += new System.EventHandler(this.btnClearApprovalStatusCode_Click);
            // 
            // frmCustomerWS
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCustomerWS";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCustomerWS_FormClosing);
            this.Load += new System.EventHandler(this.frmCustomerWS_Load);
            this.VisibleChanged += new System.EventHandler(this.frmCustomerWS_VisibleChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Runs on every show and hide. Loading happens on each show, so approval codes and stored
        /// values are fetched again whenever the caller reuses this instance.
        /// </summary>
        private void frmCustomerWS_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // After a failed load has set bExit, any later attempt to show the form hides it
                // again at once, so the user never sees a form that has no codes.
                if (bExit)
                {
                    if (Visible)
                        Visible = false;
                    return;
                }

                // Loads only when becoming visible, not when hiding. It is skipped in the
                // single-row bulk mode, where the caller's row already carries the values, so the
                // controls keep their designer state there.
                if (this.Visible && iCalledFromBulkUpdation == 0) LoadAppStatusCode();
            }
            catch { }
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            try
            {
                CloseForm();
            }
            catch { }
        }

        /// <summary>       
        /// It hides the form and sets the global cancel variable to true.
        /// So that the calling form will get to know that it had been cancelled or closed.
        /// </summary>
        private void CloseForm()
        {
            try
            {
                bCancelled = true;
                this.Hide();
            }
            catch { }
        }

        /// <summary>
        /// Cancels every close request, including the Close() calls in Save and UpdateDocDetails,
        /// and hides instead. The instance, its flags and oDsInput therefore stay readable by the
        /// caller. Disposal is left to whoever created the form.
        /// </summary>
        private void frmCustomerWS_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Entry point for saving. The single-row bulk mode only copies values into oDsInput.
        /// Otherwise the receive-back date is checked first, and only then is one of three update
        /// paths chosen.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            int iRet = -1;
            string[] sSQL = new string[1];
            string sErr = string.Empty;
            string sDate = string.Empty;
            DataSet oDsDocDetails = new DataSet();
            DataSet oDsTransmittal = new DataSet();            

            try
            {
                // Single-row bulk: no database call is made. Every value goes into oDsInput row 0
                // for the caller to save.
                if (iCalledFromBulkUpdation == 1)
                {
                    string sNextLCS = string.Empty;
                    string sNextLcsRevSerId = string.Empty;
                    if (oDsInput != null && oDsInput.Tables.Count > 0)
                    {
                        oDsInput.Tables[0].Rows[0]["CLIENT_REF"] = oTools.CompileSQL(txtCR.Text.ToString());

                        // DateTime.ToString never returns an empty string, so RECIVE_BACK_ON is
                        // always written here.
                        if (dtpRBOn.Value.ToString().Length > 0)
                        {
                            // The fixed pattern and the en-US culture keep the separators and
                            // digits the same whatever the user's regional settings are, so the
                            // stored text always has the form year/month/day hours:minutes in
                            // 24-hour time.
                            oDsInput.Tables[0].Rows[0]["RECIVE_BACK_ON"] = dtpRBOn.Value.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                        }

                        oDsInput.Tables[0].Rows[0]["COMMENTS_PURPOSE"] = oTools.CompileSQL(txtAssocPurpose.Text.ToString());
                        // Next LCS code and revision-series id live in control Tags. They are set
                        // by btnNxtLCS_Click or Display_Task_Doc_Details and cleared by
                        // btnDelete_Click.
                        if (txtNextLCS.Tag != null && txtNextLCS.Tag.ToString() != "")
                            sNextLCS = txtNextLCS.Tag.ToString();
                        if (lblNextRevisionNo.Tag != null && lblNextRevisionNo.Tag.ToString() != "")
                            sNextLcsRevSerId = oTools.CompileSQL(lblNextRevisionNo.Tag.ToString());
                        // The revision is checked only when both an LCS and a revision text exist.
                        // Otherwise iNextLCSInternalRevNo keeps its last value.
                        if (sNextLCS.Length > 0 && oTools.CompileSQL(cmbNxtRevNo.Text.ToString()).Length > 0)
                        {
                            if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0 && oDsLcsRevSeries.Tables[0].Rows.Count > 0)
                            {
                                CWTools oCWTools = new CWTools(ref oTools);
                                // ValidatLcs compares the typed revision with the series rows. A
                                // negative INextIntRevNo means the typed value did not resolve to
                                // a series entry: the row is flagged as overridden and its series
                                // id is set to "0".
                                oCWTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sNextLCS, cmbNxtRevNo.Text.ToString(), sNextLcsRevSerId);
                                iNextLCSInternalRevNo = oCWTools.INextIntRevNo;
                                if (iNextLCSInternalRevNo < 0)
                                {
                                    iNextRevOverRidden = 1;
                                    sNextLcsRevSerId = "0";
                                }
                            }
                        }

                        oDsInput.Tables[0].Rows[0]["NEXT_USER_REV_NO_VALUE"] = oTools.CompileSQL(cmbNxtRevNo.Text.ToString());
                        oDsInput.Tables[0].Rows[0]["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                        oDsInput.Tables[0].Rows[0]["NEXT_REV_OVERRIDDEN"] = iNextRevOverRidden;
                        oDsInput.Tables[0].Rows[0]["NEXT_LCS_CODE"] = sNextLCS;
                        oDsInput.Tables[0].Rows[0]["NEXT_LCS_REV_SER_ID"] = sNextLcsRevSerId;
                        
                    }
                    
                    // Goes through frmCustomerWS_FormClosing, so the form is only hidden.
                    Close();
                    return;
                }

                cWorkFlow oWF = new cWorkFlow(ref oTools);
                DocumentTools oDocTools = new DocumentTools(ref oTools);
                WBSPublicTools oWB = new WBSPublicTools(ref oTools);
                // The date is formatted the same way as in the bulk branch. Only the task check
                // below reads this string.
                sDate = dtpRBOn.Value.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));

                // Document mode: the receive-back date may not fall before the document's release
                // date. Both sides are cut to midnight by rebuilding "short date 00:00:00"
                // strings, so only calendar days count. A release at 15:00 and a receive-back at
                // 09:00 on the same day pass.
                if (iCalledForDocument == 1)
                {
                    iRet = -1;
                    // A return value other than 1, or a missing RELEASED_ON, skips the check and
                    // lets the save go on.
                    iRet = oDocTools.Get_DocumentDetails(iDocumentID, ref oDsDocDetails, ref sErr, false);
                    if (iRet == 1)
                    {
                        if (oDsDocDetails != null && oDsDocDetails.Tables.Count > 0 && oDsDocDetails.Tables[0].Rows.Count > 0)
                        {
                            if (oDsDocDetails.Tables[0].Rows[0]["RELEASED_ON"].ToString().Length > 0)
                            {
                                if (Convert.ToDateTime(dtpRBOn.Value.ToShortDateString() + " 00:00:00") < Convert.ToDateTime(Convert.ToDateTime(oDsDocDetails.Tables[0].Rows[0]["RELEASED_ON"].ToString()).ToShortDateString() + " 00:00:00"))
                                {
                                    MessageBox.Show(MsgManager.GetMessage("M_7737"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }
                    }
                }
                else if (iCalledForTask == 1)
                {
                    // Task mode: every transmittal document of the task is checked. The first one
                    // released after the chosen day stops the save.
                    iRet = oDocTools.GetTransmittalDocuments("TSK", iTaskID, ref oDsTransmittal, ref sErr);
                    if (iRet == 1 && oDsTransmittal != null && oDsTransmittal.Tables.Count > 0 && oDsTransmittal.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow oRow in oDsTransmittal.Tables[0].Rows)
                        {
                            if (oRow["RELEASED_ON"] != null && oRow["RELEASED_ON"].ToString() != string.Empty && sDate != string.Empty && sDate != null)
                            {
                                if (Convert.ToDateTime(Convert.ToDateTime(sDate).ToShortDateString() + " 00:00:00") < Convert.ToDateTime(Convert.ToDateTime(oRow["RELEASED_ON"].ToString()).ToShortDateString() + " 00:00:00"))
                                {
                                    MessageBox.Show(MsgManager.GetMessage("M_3110"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Neither mode: the receive-back date only has to be no later than today,
                    // again compared by calendar day.
                    if (Convert.ToDateTime(dtpRBOn.Value.ToShortDateString() + " 00:00:00") > Convert.ToDateTime(DateTime.Now.ToShortDateString() + " 00:00:00"))
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_3111"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // CanUpdateClientRef wins over the other flags. Otherwise the single-object update
                // runs unless bulk mode is set, in which case only oDsInput is changed. Only the
                // single-object update reports success through OperationStatus.
                if (iCanUpdateClientRef == 1)
                    UpdateforCompletedTasks();
                else if (iCalledForBulkUpdate != 1)
                {
                    if (UpdateDetails() == 1)
                    {
                        bOperationStatus = true;
                    }
                }
                else
                    UpdateDocDetails();
            }
            catch (Exception ex)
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
        /// Asks the user for an approval request reason and takes the first returned row. An empty
        /// result leaves the fields as they were. The description is shown and the code is kept in
        /// Tag, where UpdateDetails, UpdateforCompletedTasks and UpdateDocDetails read it.
        /// </summary>
        private void btnApprReq_Click(object sender, System.EventArgs e)
        {
            int iRet = -1;
            string sErr = "";
            DataSet oDsApprReqReasonMstr = null;

            Search.CommomSearch oCS = new Search.CommomSearch(ref oTools);

            try
            {
                iRet = oCS.Get_ApprovalRequest(ref oDsApprReqReasonMstr, ref sErr);
                // A lookup failure becomes an exception, so the catch below shows and logs sErr.
                if (iRet != 1) throw (new Exception(sErr));
                if (oDsApprReqReasonMstr == null || oDsApprReqReasonMstr.Tables.Count == 0 || oDsApprReqReasonMstr.Tables[0].Rows.Count == 0) return;
                txtARC.Text = oDsApprReqReasonMstr.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                txtARC.Tag = oDsApprReqReasonMstr.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                // In the single-row bulk mode the choice is copied straight into oDsInput row 0,
                // because Save does not copy these two columns there.
                if (this.iCalledFromBulkUpdation == 1)
                {
                    if (oDsInput != null && oDsInput.Tables.Count > 0)
                    {
                        oDsInput.Tables[0].Rows[0]["APR_REQ_DESC"] = oDsApprReqReasonMstr.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                        oDsInput.Tables[0].Rows[0]["APR_REQ_CODE"] = oDsApprReqReasonMstr.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                    }
                }
            }
            catch (Exception ex)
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
        /// Looks up the displayed code in oDsCodes by its primary key and reads REVISION_REQUIRED
        /// into a local value. For an unknown code Find returns null, and indexing it throws, which
        /// the catch reports.
        /// </summary>
        private void cboASC_SelectedValueChanged(object sender, System.EventArgs e)
        {
            int iChk = 0;

            try
            {
                if (iFormLoadCompleted == 0) return;
                iChk = Convert.ToInt32(oDsCodes.Tables[0].Rows.Find(txtApprovalStatusCode.Text)["REVISION_REQUIRED"]);
            }
            catch (Exception ex)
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
        /// Locks every editing control, then loads the approval codes. An empty code list sets
        /// BExit and closes the form. After that, Display_Task_Doc_Details fills the fields and
        /// re-enables them according to the user's rights, and EnableCommentsfileOptions finally
        /// adjusts the comment controls. The order matters: each later step overrides the Enabled
        /// states set by the earlier ones.
        /// </summary>
        private void LoadAppStatusCode()
        {
            int iRet = -1;
            string sErr = "";

            try
            {
                try
                {
                    // After a failed load the form is not reloaded. The finally block still clears
                    // the status text and cursor.
                    if (BExit)
                        return;

                    oTools.Msg("Initialising...");
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    

                    // Everything starts locked. The calls below unlock only what the current
                    // permission allows, so a failure part-way leaves the form read-only.
                    btnApprovalStatusCode.Enabled = false;
                    btnApprReq.Enabled = false ;                    
                    dtpRBOn.Enabled = false;
                    txtCR.ReadOnly = true;
                    chkRevisionRquired.Enabled = false;
                    btnSave.Enabled = false;
                    btnClcomments.Enabled = false;
                    btnClClear.Enabled = false;
                    btnSelectPurpose.Enabled = false;
                    txtAssocPurpose.Enabled = false;
                    btnNxtLCS.Enabled = false;
                    txtNextLCS.Enabled = false;

                    Utilities.OrderTools oOT = new Utilities.OrderTools(ref oTools);

                    // Non-bulk mode. With OrderID -2 the codes come from the document's genealogy,
                    // otherwise from the order.
                    if (iCalledForBulkUpdate != 1)
                    {
                        if (iOrderID != -2)
                        {
                            iRet = oOT.Get_ApprovalCodes(iOrderID, ref oDsCodes, ref sErr);
                            if (oDsCodes == null || oDsCodes.Tables.Count == 0 || oDsCodes.Tables[0].Rows.Count == 0)
                            {
                                // BExit is set before throwing so the catch block closes the form
                                // and later shows are suppressed.
                                BExit = true;
                                throw (new Exception(oTools.GetMessage(MsgManager.GetMessage("M_17337"), 2500010, true)));
                            }
                        }
                        else
                        {
                            iRet = oOT.Get_ApprovalCodesFromGenealogy(iDocumentID, ref oDsCodes, ref sErr);
                            if (oDsCodes == null || oDsCodes.Tables.Count == 0 || oDsCodes.Tables[0].Rows.Count == 0)
                            {
                                BExit = true;
                                throw (new Exception(oTools.GetMessage(MsgManager.GetMessage("M_17258"), 2500010, true)));
                            }
                        }
                    }
                    else
                    {
                        //For Bulk Update
                        if (iOrderID != -2)
                        {
                            iRet = oOT.Get_ApprovalCodes(iOrderID, ref oDsCodes, ref sErr);
                            if (oDsCodes == null || oDsCodes.Tables.Count == 0 || oDsCodes.Tables[0].Rows.Count == 0)
                            {
                                BExit = true;
                                throw (new Exception(oTools.GetMessage(MsgManager.GetMessage("M_17337"), 2500010, true)));
                            }
                        }
                        else
                        {
                            // Bulk genealogy lookup uses GenoKey instead of the document id,
                            // through the overload that takes an extra argument.
                            iRet = oOT.Get_ApprovalCodesFromGenealogy(iGenoKey, ref oDsCodes, 1, ref sErr);
                            if (oDsCodes == null || oDsCodes.Tables.Count == 0 || oDsCodes.Tables[0].Rows.Count == 0)
                            {
                                BExit = true;
                                throw (new Exception(oTools.GetMessage(MsgManager.GetMessage("M_17258"), 2500010, true)));
                            }
                        }

                        // btnApprReq is enabled only when CalledFromBulkUpdation is 1.
                        if (iCalledFromBulkUpdation == 1)
                        {
                            btnApprReq.Enabled = true;                            
                        }
                       

                        // In bulk mode editing is unlocked without any permission query.
                        // Display_Task_Doc_Details and the comment-access check may still change
                        // these states.
                        btnApprovalStatusCode.Enabled = true;
                        dtpRBOn.Enabled = true;
                        txtCR.ReadOnly = false;
                        btnSave.Enabled = true;
                        btnClcomments.Enabled = true;
                        btnClClear.Enabled = true;
                        btnSelectPurpose.Enabled = true;
                        txtAssocPurpose.Enabled = true;
                        btnNxtLCS.Enabled = true;
                    }
                    // Sets the primary key needed by Rows.Find. If the fetched codes contain the
                    // same APP_STAT_CODE twice, DataTable throws here and the catch shows the
                    // message.
                    oDsCodes.Tables[0].PrimaryKey = new DataColumn[] { oDsCodes.Tables[0].Columns["APP_STAT_CODE"] };
                    
                    // The result code is tested only after the empty-data check, so an empty
                    // result reports the no-codes message instead of this one.
                    if (iRet != 1) throw (new Exception(oTools.GetMessage(MsgManager.GetMessage("M_17338"), 2500011, true)));

                    Display_Task_Doc_Details();

                    // From here on cboASC_SelectedValueChanged is allowed to act.
                    iFormLoadCompleted = 1;

                    //Calling the below function to enable the comment files options
                    if (iCalledForBulkUpdate != 1)
                    {
                        // Not run in bulk mode, where comment controls stay as the bulk branch set
                        // them. A failure is shown only when a message came back.
                        iRet = EnableCommentsfileOptions(ref sErr);
                        if (iRet != 1 && sErr != string.Empty)
                        {
                            MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                }
                catch (Exception ex)
                {
                    if (ex.Message != string.Empty)
                        MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    try
                    {
                        oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                    }
                    catch { }

                    // CloseForm marks the form as cancelled and hides it, so the caller sees a
                    // cancel.
                    if (BExit)
                        CloseForm();
                }
            }
            finally
            {
                // Runs on every path, including the early return, so the status text and wait
                // cursor never stay behind.
                oTools.Msg();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reads the stored workspace values of the document or task and puts them into the
        /// controls. It then decides which controls the user may edit: full rights, active
        /// external-stage membership (documents only), or the client-details fallback. Neither mode
        /// leaves sSQL[0] unset.
        /// </summary>
        private void Display_Task_Doc_Details()
        {
            int iRet = -1;
            int iCanUpdate = 0;
            string sErr = "";

            string[] sSQL = new string[1];

            DataSet oDS = new DataSet();

            try
            {
                if (iCalledForDocument == 1)
                {
                    // Order codes come from ORDER_APP_STATUS_CODES. In genealogy mode (OrderID -2)
                    // DP_LEVEL_DOC_APPR_MAP is joined instead, with RESPONSE_VALUE renamed to
                    // PERCENTAGE_APPROVAL so both queries return the same column names. The
                    // queries start with "*," like every GetData query in this form.
                    if (iOrderID != -2)
                        sSQL[0] = "*, SELECT DOC_INFO.APP_STAT_CODE AS APP_STATUS_CODE, DOC_INFO.CLIENT_REF, DOC_INFO.RECIVE_BACK_ON,  DOC_INFO.NEXT_LCS_CODE,DOC_INFO.NEXT_LCS_REV_SER_ID,DOC_INFO.NEXT_USER_REV_NO_VALUE,DOC_INFO.NEXT_USER_REV_NO_INDEX,LCS.STATUS_DESC, ORDER_APP_STATUS_CODES.DESCRIPTION, ORDER_APP_STATUS_CODES.PERCENTAGE_APPROVAL, ORDER_APP_STATUS_CODES.CLIENT_CODE, DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC, ORDER_APP_STATUS_CODES.REVISION_REQUIRED, DOC_INFO.REV_REQ, DOC_INFO.APR_REQ_CODE FROM DOC_INFO LEFT OUTER JOIN ORDER_APP_STATUS_CODES ON DOC_INFO.ORDER_ID = ORDER_APP_STATUS_CODES.ORDER_ID " +
                                           " AND DOC_INFO.APP_STAT_CODE = ORDER_APP_STATUS_CODES.APP_STAT_CODE " +
                                           " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON " +
                                           " DOC_INFO.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE " +
                                           " LEFT OUTER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE=DOC_INFO.NEXT_LCS_CODE " +
                                           " WHERE DOC_INFO.IDOC_ID = " + iDocumentID;
                    else
                        sSQL[0] = "*, SELECT DOC_INFO.APP_STAT_CODE AS APP_STATUS_CODE, DOC_INFO.CLIENT_REF, DOC_INFO.RECIVE_BACK_ON,  DOC_INFO.NEXT_LCS_CODE,DOC_INFO.NEXT_LCS_REV_SER_ID,DOC_INFO.NEXT_USER_REV_NO_VALUE,DOC_INFO.NEXT_USER_REV_NO_INDEX,LCS.STATUS_DESC,DM.DESCRIPTION, DM.RESPONSE_VALUE AS PERCENTAGE_APPROVAL, DM.CLIENT_CODE, DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC, DM.REVISION_REQUIRED, DOC_INFO.REV_REQ, DOC_INFO.APR_REQ_CODE FROM DOC_INFO LEFT OUTER JOIN DP_LEVEL_DOC_APPR_MAP DM ON DOC_INFO.GENO_KEY = DM.GENO_KEY " +
                                           " AND DOC_INFO.APP_STAT_CODE = DM.APP_STAT_CODE " +
                                           " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON " +
                                           " DOC_INFO.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE" +
                                           " LEFT OUTER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE=DOC_INFO.NEXT_LCS_CODE " +
                                           " WHERE DOC_INFO.IDOC_ID = " + iDocumentID;
                }
                else if (iCalledForTask == 1)
                {
                    // Task values come from WBS_DETAILS, while the next-LCS columns come from the
                    // document linked with OBJECT_TYPE 0 and LINK_TYPE 0. A task with several such
                    // documents returns several rows, and only the first is used below.
                    sSQL[0] = "*, SELECT WBS_DETAILS.APR_REQ_CODE, WBS_DETAILS.APP_STATUS_CODE, " +
                                            " DOC_INFO.NEXT_LCS_CODE,DOC_INFO.NEXT_LCS_REV_SER_ID,DOC_INFO.NEXT_USER_REV_NO_VALUE,DOC_INFO.NEXT_USER_REV_NO_INDEX," +
                                            " WBS_DETAILS.CLIENT_REF,LCS.STATUS_DESC, WBS_DETAILS.RECIVE_BACK_ON, DOC_APR_REQ_CODES_MSTR.APR_REQ_DESC, " +
                                            " ORDER_APP_STATUS_CODES.DESCRIPTION, ORDER_APP_STATUS_CODES.PERCENTAGE_APPROVAL, " +
                                            " ORDER_APP_STATUS_CODES.REVISION_REQUIRED, WBS_DETAILS.REV_REQ, ORDER_APP_STATUS_CODES.CLIENT_CODE " +
                                            " FROM WBS_DETAILS INNER JOIN WBS_HEADER ON WBS_HEADER.WBS_ID=WBS_DETAILS.WBS_ID " +
                                            " LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR ON WBS_DETAILS.APR_REQ_CODE = DOC_APR_REQ_CODES_MSTR.APR_REQ_CODE " +
                                            " LEFT OUTER JOIN ORDER_APP_STATUS_CODES ON WBS_DETAILS.APP_STATUS_CODE = ORDER_APP_STATUS_CODES.APP_STAT_CODE " +
                                            " AND WBS_HEADER.ORDER_ID= ORDER_APP_STATUS_CODES.ORDER_ID " +
                                            " LEFT OUTER JOIN WBS_OBJECTS WO ON WO.TASK_ID=WBS_DETAILS.TASK_ID AND WO.OBJECT_TYPE=0 AND WO.LINK_TYPE=0 " +
                                            " LEFT OUTER JOIN DOC_INFO  ON DOC_INFO.IDOC_ID=WO.OBJECT_ID " +
                                            " LEFT OUTER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE=DOC_INFO.NEXT_LCS_CODE " +
                                            " WHERE WBS_DETAILS.TASK_ID=" + iTaskID;

                }

                iRet = oTools.GetData(oTools.Native, sSQL, ref oDS, ref sErr);
                if (iRet != 1) throw (new Exception(sErr));
                // No stored row means the controls stay as LoadAppStatusCode locked them.
                if (oDS == null || oDS.Tables.Count == 0 || oDS.Tables[0].Rows.Count == 0) return;
                txtARC.Tag = oDS.Tables[0].Rows[0]["APR_REQ_CODE"].ToString() ;
                txtARC.Text = oDS.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                txtApprovalStatusCode.Text = oDS.Tables[0].Rows[0]["APP_STATUS_CODE"].ToString();
                txtCR.Text = oDS.Tables[0].Rows[0]["CLIENT_REF"].ToString();
                txtApprovalStatusDescr.Text = oDS.Tables[0].Rows[0]["DESCRIPTION"].ToString();
                txtApprovalStatusCodeClient.Text = oDS.Tables[0].Rows[0]["CLIENT_CODE"].ToString();

                // The LCS fields are filled only when a next LCS code is stored. Otherwise the
                // revision combo stays empty and unbound.
                if (oDS.Tables[0].Rows[0]["NEXT_LCS_CODE"].ToString().Length > 0)
                {
                    txtNextLCS.Text = oDS.Tables[0].Rows[0]["STATUS_DESC"].ToString();
                    txtNextLCS.Tag = oDS.Tables[0].Rows[0]["NEXT_LCS_CODE"].ToString();
                    int iVal = 0;
                    // The stored internal number is taken only when it parses. An empty column
                    // leaves iNextLCSInternalRevNo at -1.
                    if (Int32.TryParse(oDS.Tables[0].Rows[0]["NEXT_USER_REV_NO_INDEX"].ToString(), out iVal))
                        iNextLCSInternalRevNo = iVal;
                    // The series id is kept in lblNextRevisionNo.Tag for the save paths, and its
                    // rows are loaded so the combo offers the series' external numbers.
                    if (Int32.TryParse(oDS.Tables[0].Rows[0]["NEXT_LCS_REV_SER_ID"].ToString(), out iVal))
                    {
                        lblNextRevisionNo.Tag = iVal;
                        CollectRevisionSeries(ref oDsLcsRevSeries, iVal);

                        if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables[0].Rows.Count > 0)
                        {
                            cmbNxtRevNo.DataSource = oDsLcsRevSeries.Tables[0].DefaultView;
                            cmbNxtRevNo.DisplayMember = "EXTERNAL_REV_NO";
                            cmbNxtRevNo.ValueMember = "INTERNAL_REV_NO";
                        }
                    }
                    // Set after binding, so the stored value is displayed even when it is not one
                    // of the series entries.
                    cmbNxtRevNo.Text = oDS.Tables[0].Rows[0]["NEXT_USER_REV_NO_VALUE"].ToString();
                }

                // Convert.ToInt32 throws on text that is not a whole number, for example "50.5".
                // The catch below then reports it, and later steps stay unapplied.
                if (oDS.Tables[0].Rows[0]["PERCENTAGE_APPROVAL"].ToString() != "")
                    iAppStatusPercentage = Convert.ToInt32(oDS.Tables[0].Rows[0]["PERCENTAGE_APPROVAL"].ToString());

                if (oDS.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString() != "")
                    dtpRBOn.Value = Convert.ToDateTime(oDS.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString());

                // Full rights: every editing control, including the approval status picker, is
                // enabled.
                if (bCanUpdateStatus)
                {
                    btnApprovalStatusCode.Enabled = true;
                    dtpRBOn.Enabled = true;
                    txtCR.ReadOnly = false;
                    btnSave.Enabled = true;
                    btnNxtLCS.Enabled = true;
                    btnClcomments.Enabled = true;
                    btnClClear.Enabled = true;
                    btnSelectPurpose.Enabled = true;
                    txtAssocPurpose.Enabled = true;
                }
                else if (txtApprovalStatusCode.Text != "" && this.iCalledForDocument == 1)// To check updation access of client on customer workspace with set document overriden approval status code
                {
                    // A document that already has a status code is editable only when
                    // CanUpdateCustomerWorkspace finds the user on an active stage. Even then the
                    // status picker stays disabled.
                    iRet = CanUpdateCustomerWorkspace(ref iCanUpdate, ref sErr);
                    if (iRet != 1) throw (new Exception(sErr));
                    if (iCanUpdate == 1)
                    {
                        //When the external work stage is hold or started, then allow the edit on CW
                        dtpRBOn.Enabled = true;
                        txtCR.ReadOnly = false;
                        btnSave.Enabled = true;
                        btnNxtLCS.Enabled = true;
                        btnClcomments.Enabled = true;
                        btnClClear.Enabled = true;
                        btnSelectPurpose.Enabled = true;
                        txtAssocPurpose.Enabled = true;
                    }
                }
                else if (this.iCanUpdateClientDetails == 1)
                {
                    if (txtApprovalStatusCode.Text == string.Empty)
                    {
                        //In Customer workspace when the status code is empty then client cannot update the data.
                        groupBox2.Enabled = false;
                    }
                    else
                    {
                        dtpRBOn.Enabled = true;
                        txtCR.ReadOnly = false;
                        btnSave.Enabled = true;
                        btnClcomments.Enabled = true;
                        btnNxtLCS.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
        }

        /// <summary>
        /// Decides who may attach comment files. Tasks are checked through the workflow's user
        /// accessibility, documents through CheckClientCommentAccess. Returns 1 on success and -1
        /// with sErr on failure, without touching the controls in the failure case.
        /// </summary>
        private int EnableCommentsfileOptions(ref string sErr)
        {
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            int iCanComment = 0, iHasAccess = 0, iIsAppToAll = 0, iIsApp = 0,
            iIsReqToAll = 0, iIsReq = 0, iIsOther = 0, iStageType = 0, iStageID = 0, iStatus = -1;
            string sStageIn = string.Empty;
            int iRet = -1;
            DocumentTools oDocTools = new DocumentTools(ref oTools);
            try
            {
                if (iCalledForTask == 1)
                {
                    iRet = oWF.GetUserAccessibility(iTaskID, "TSK", ref iCanComment, ref iHasAccess,
                         ref iIsAppToAll, ref iIsApp, ref iIsReqToAll, ref iIsReq,
                         ref iIsOther, ref iStageType, ref iStageID, ref iStatus, ref sStageIn);
                }
                else
                {
                    iRet = oDocTools.CheckClientCommentAccess(iDocumentID, "DOC", ref iHasAccess, ref sStageIn);
                }

                // On failure the message is the one the call placed in sStageIn.
                if (iRet != 1)
                {
                    sErr = sStageIn;
                    return -1;
                }

                // Access granted. Only documents get their comment controls enabled here. For
                // tasks, whatever Display_Task_Doc_Details set is kept.
                if (iHasAccess == 1)
                {
                    if (iCalledForTask != 1)
                    {
                        btnClcomments.Enabled = true;
                        btnClClear.Enabled = true;
                        btnSelectPurpose.Enabled = true;
                        txtAssocPurpose.Enabled = true;
                        btnSave.Enabled = true;
                        btnNxtLCS.Enabled = true;
                    }
                }
                else
                {
                    // No access. The client-details fallback still allows picking a comment file,
                    // a purpose and an LCS, but not clearing. Without it, all of these are
                    // disabled.
                    if (iCanUpdateClientDetails == 1)
                    {
                        btnClcomments.Enabled = true;
                        btnClClear.Enabled = false;
                        btnSelectPurpose.Enabled = true;
                        txtAssocPurpose.Enabled = true;
                        btnNxtLCS.Enabled = true;
                    }
                    else
                    {
                        btnClcomments.Enabled = false;
                        btnClClear.Enabled = false;
                        btnSelectPurpose.Enabled = false;
                        txtAssocPurpose.Enabled = false;
                        btnNxtLCS.Enabled = false;
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return -1;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Attaches the file named in txtClientComments as a client comment, together with the
        /// client reference and purpose. Returns 1 on success, and also when neither document nor
        /// task mode is set, in which case nothing is added. Returns -1 with sErr otherwise.
        /// </summary>
        private int AddClientCommentfiles(ref string sErr)
        {
            string sCommentFile = string.Empty;
            string sPurpose = string.Empty;
            DocumentTools oDocTools = new DocumentTools(ref oTools);
            int iRet = -1;
            System.Data.DataSet oDSDoc = new DataSet();
            string sMessage = string.Empty;
            string[] sSQL = new string[2];
            System.Data.DataSet oDsReturnValues = new System.Data.DataSet();
            string sClientRef = string.Empty;
            try
            {
                sCommentFile = txtClientComments.Text.Trim();
                sClientRef = txtCR.Text.Trim();
                sPurpose = oTools.CompileSQL(txtAssocPurpose.Text.Trim());

                // The text box holds a full path. A file that has gone from disk stops the process
                // before the gateway call.
                if (!File.Exists(sCommentFile))
                {
                    sErr = MsgManager.GetMessage("M_3602");
                    return -1;
                }

                if (iCalledForDocument == 1)
                {
                    iRet = oDocTools.AddCommentsfromCustomerWorkspce(iDocumentID, sClientRef,"DOC", sCommentFile, sPurpose, oDsPassedDetails, ref sMessage);
                    if (iRet != 1)
                    {
                        sErr = sMessage;
                        return -1;
                    }
                }
                else if (iCalledForTask == 1)
                {
                    iRet = oDocTools.AddCommentsfromCustomerWorkspce(iTaskID,sClientRef, "TASK", sCommentFile, sPurpose, oDsPassedDetails, ref sMessage);
                    if (iRet != 1)
                    {
                        sErr = sMessage;
                        return -1;
                    }
                }
                else
                {
                    return 1;
                }



                return 1;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return -1;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Sets iCanUpdate to 1 only when the document's workflow is still running and the
        /// logged-in user appears on a stage of type 3 of that run. Returns 1 whenever the queries
        /// succeed, whatever the answer, and -1 only after an exception. The caller's initial value
        /// stands when no workflow run exists.
        /// </summary>
        private int CanUpdateCustomerWorkspace(ref int iCanUpdate, ref string sErr)
        {

            string[] sSQL = new string[1];
            DataSet oDS = new DataSet();
            int iRet = -1;
            int iWfTeamId = 0;
            try
            {
                sSQL[0] = "*,SELECT RUN_ID,STATUS,WF_TEAM_ID FROM WF_RUN WHERE OBJECT_ID = " + iDocumentID + " and OBJECT_TYPE = 'DOC'";
                iRet = oTools.GetData(oTools.Native, sSQL, ref oDS, ref sErr);
                if (iRet != 1) throw (new Exception(sErr));
                if (oDS != null && oDS.Tables.Count > 0 && oDS.Tables[0].Rows.Count > 0)
                {
                    // Only the first WF_RUN row is looked at. A STATUS of "1" ends the check with
                    // iCanUpdate 0.
                    if (oDS.Tables[0].Rows[0]["STATUS"].ToString().Equals("1") == true)
                    {
                        //The workflow is ended, in this case client has no scope of updation as even the external stage has finished
                        //so the user need not be even asked the question
                        iCanUpdate = 0;
                        return 1;
                    }
                    // A null WF_TEAM_ID leaves the team id at 0, so the second query then only
                    // matches runs of team 0.
                    if (oDS.Tables[0].Rows[0]["WF_TEAM_ID"] != DBNull.Value)
                        iWfTeamId = Convert.ToInt32(oDS.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());

                    // Looks for a resource entry of the current login on any stage of type 3 in an
                    // open run (STATUS 0) of this document and team. The login name passes through
                    // CompileSQL before it goes into the query text.
                    sSQL[0] = "*,SELECT A.RUN_ID FROM WF_RUN_STAGE_RES_LIST A "
                            + " INNER JOIN WF_TEAM_STAGE_DET C ON A.STAGE_ID=C.STAGE_ID"
                            + " INNER JOIN WF_RUN B ON A.RUN_ID=B.RUN_ID AND B.WF_TEAM_ID=C.WF_TEAM_ID"
                            + " WHERE B.WF_TEAM_ID=" + iWfTeamId + " AND B.STATUS=0  AND B.OBJECT_TYPE='DOC' "
                            + " AND B.OBJECT_ID=" + iDocumentID + " AND C.STAGE_TYPE=3 AND LOGIN_NAME ='" + oTools.CompileSQL(oTools.LoginName) + "'";
                    iRet = oTools.GetData(oTools.Native, sSQL, ref oDS, ref sErr);
                    if (iRet != 1) throw (new Exception(sErr));
                    if (oDS != null && oDS.Tables.Count > 0 && oDS.Tables[0].Rows.Count > 0)
                    {
                        iCanUpdate = 1;
                        return 1;
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }

                return -1;
            }
        }

        /// <summary>
        /// Writes the edited workspace of one document or task through the gateway, then adds the
        /// comment file or existing documents, sends notifications, and runs the revision and
        /// associated-document follow-ups. Returns 1 only when every step finishes, and then hides
        /// the form. Any message still in sMessage at the end is shown by the finally block.
        /// </summary>
        private int UpdateDetails()
        {
            int iRet = -1;
            int iRetVal = -1;
            int iClnt = 0;
            string sMessage = "";
            string sApprovalRequestCode = "";
            string sAppStatusCode = "";
            string[] sSQL = new string[1];
            Workflow.cWorkFlow oWF;
            DocumentTools oDocTools;
            WBSPublicTools oWB;
            CWTools oCWTools = null;

            DataSet oDSDoc = null;

            DataSet oDS = new DataSet();
            DocumentTools oDT = new DocumentTools(ref oTools);
            DataSet oDsRevSeries = new DataSet();
            int iRevSeriesId = 0;
            int iRevReqStatus = -1;
            DataSet oDsTaskDocs = new DataSet();
            string sDocId = string.Empty;
            string sNextLCS = string.Empty;
            string sNextLcsRevSerId = string.Empty;
            bool bCommentAdded = false;
            int iSendNotification = 1;
            bool bWorkspaceUpdated = false;
            try
            {
                oWF = new cWorkFlow(ref oTools);
                oDocTools = new DocumentTools(ref oTools);
                oWB = new WBSPublicTools(ref oTools);

                // The approval status code is required. The exception text is shown by the catch
                // and finally blocks, and -1 is returned.
                if (txtApprovalStatusCode.Text.ToString().Equals(""))
                {
                    iRet = 0;
                    throw (new Exception(oTools.GetMessage(MsgManager.GetMessage("M_17339"), (int)Enumerators.MessageCode.CW_NotFound, true)));
                }
                else
                {
                    if (txtARC.Tag != null && txtARC.Tag.ToString() != "")
                        sApprovalRequestCode = txtARC.Tag.ToString();
                    sAppStatusCode = txtApprovalStatusCode.Text.ToString();
                }

                if (txtNextLCS.Tag != null && txtNextLCS.Tag.ToString() != "")
                    sNextLCS = txtNextLCS.Tag.ToString();
                if (lblNextRevisionNo.Tag != null && lblNextRevisionNo.Tag.ToString() != "")
                    sNextLcsRevSerId = oTools.CompileSQL(lblNextRevisionNo.Tag.ToString());
                // First check of the typed revision. Only this pass sets the override flag when
                // the revision does not resolve.
                if (sNextLCS.Length > 0 && oTools.CompileSQL(cmbNxtRevNo.Text.ToString()).Length > 0)
                {
                    if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0 && oDsLcsRevSeries.Tables[0].Rows.Count > 0)
                    {
                        oCWTools = new CWTools(ref oTools);
                        oCWTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sNextLCS, cmbNxtRevNo.Text.ToString(), sNextLcsRevSerId);
                        iNextLCSInternalRevNo = oCWTools.INextIntRevNo;
                        if (iNextLCSInternalRevNo < 0)
                            iNextRevOverRidden = 1;
                    }
                }

                // Task mode: if any linked document is obsolete, the method stops before anything
                // is written. It returns -1 and the finally block shows the message.
                if (iCalledForTask == 1)
                {
                    //To check whether the task has any documents which are obsolete... 
                    iRet = oWB.Get_TaskDocuments(iTaskID, 0, ref oDsTaskDocs, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));
                    if (oDsTaskDocs != null && oDsTaskDocs.Tables.Count > 0 && oDsTaskDocs.Tables[0].Rows.Count > 0)
                    {
                        if (oDsTaskDocs != null && oDsTaskDocs.Tables.Count > 0 && oDsTaskDocs.Tables[0].Rows.Count > 0)
                        {
                            iRet = oDocTools.CheckObsoleteDocuments(oDsTaskDocs, ref sMessage);
                            if (iRet == 1 && sMessage.Length > 0)
                            {
                                sMessage = MsgManager.GetMessage("M_6851");
                                return -1;
                            }
                        }
                    }
                }

                // Computes iNextLCSInternalRevNo again from the same inputs just before it is
                // written.
                if (sNextLCS.Length > 0 && oTools.CompileSQL(cmbNxtRevNo.Text.ToString()).Length > 0)
                {
                    if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0 && oDsLcsRevSeries.Tables[0].Rows.Count > 0)
                    {
                        oCWTools = new CWTools(ref oTools);
                        oCWTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sNextLCS, cmbNxtRevNo.Text.ToString(), sNextLcsRevSerId);
                        iNextLCSInternalRevNo = oCWTools.INextIntRevNo;
                    }
                }

                iRet = -1;
                cTransmittal oCT = new cTransmittal(ref oTools);
                DataSet oDsSchema = new DataSet();
                DataRow oRow = null;
                string sError = string.Empty;
                // The gateway supplies an empty input schema. Exactly one INPUT_MAIN row is added,
                // with OBJECT_TYPE 0 for a document and 1 for a task.
                if (oCT.GetSchemaUpdateCustomerWorkSpace(ref oDsSchema, ref sError) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                {
                    iRet = -1;
                    throw new Exception(sError);
                }
                oRow = oDsSchema.Tables["INPUT_MAIN"].NewRow();
                oRow["PROCESS_ID"] = 1;
                if (iCalledForDocument == 1)
                {
                    oRow["OBJECT_ID"] = iDocumentID;
                    oRow["OBJECT_TYPE"] = 0;
                }
                else
                {
                    oRow["OBJECT_ID"] = iTaskID;
                    oRow["OBJECT_TYPE"] = 1;
                }
                // An unresolved revision sends series id "0" and the override flag. Because the
                // field starts at -1, this also happens when no next LCS was chosen at all.
                if (iNextLCSInternalRevNo == -1)
                {
                    sNextLcsRevSerId = "0";
                    oRow["NEXT_REV_OVERRIDDEN"] = 1;
                }
                oRow["APP_STAT_CODE"] = sAppStatusCode;
                oRow["CLIENT_REF"] = txtCR.Text.ToString();
                oRow["RECIVE_BACK_ON"] = dtpRBOn.Value.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                oRow["APR_REQ_CODE"] = sApprovalRequestCode;
                oRow["NEXT_LCS_CODE"] = sNextLCS;
                oRow["NEXT_LCS_REV_SER_ID"] = sNextLcsRevSerId;
                oRow["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                oRow["NEXT_USER_REV_NO_VALUE"] = cmbNxtRevNo.Text.ToString();
                oRow["WORK_PERCENT"] = iAppStatusPercentage;

                oDsSchema.Tables["INPUT_MAIN"].Rows.Add(oRow);
                oDsSchema.AcceptChanges();

                // From here on the workspace is committed. Every later return, even -1, leaves
                // that update in place.
                if (oCT.UpdateCustomerWorkSpace(ref oDsSchema, ref sError) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                {
                    iRet = -1;
                    throw new Exception(sError);
                }
                bWorkspaceUpdated = true;

                // A comment file from disk is added only when a path was entered. The
                // existing-document route below is used only when that radio button is selected.
                if (txtClientComments.Text != string.Empty && rbFromDisk.Checked)
                {
                    iRet = AddClientCommentfiles(ref sMessage);
                    if (iRet != 1 && sMessage != string.Empty)
                    {
                        // For this one failure the user is asked whether to go on. Yes continues
                        // but suppresses the notification (iSendNotification -1). No returns -1
                        // with the message cleared, so nothing more is shown.
                        if (sMessage.Contains(MsgManager.GetMessage("M_17190")))
                        {
                            if (bWorkspaceUpdated)
                                sMessage = "Customer workspace updated with warnings.\n\r" + MsgManager.GetMessage("M_17197") + sMessage + MsgManager.GetMessage("M_9181");
                            else
                                sMessage = MsgManager.GetMessage("M_17197") + sMessage + MsgManager.GetMessage("M_9181");
                            if (MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                iSendNotification = -1;
                            }
                            else
                            {
                                sMessage = "";
                                iRet = 1;
                                return -1;
                            }
                        }
                        else
                        {
                            if (bWorkspaceUpdated)
                                MessageBox.Show("Customer workspace updated with warnings.\n\r" + sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else
                                MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            sMessage = string.Empty;
                        }
                    }
                    if (iRet == 1)
                        bCommentAdded = true;
                }
                else if (rbFromWrench.Checked)
                {
                    // Attaches the documents picked in the search. A failure there ends the save
                    // with -1 after its own message.
                    if (AddingExistingClientComment() < 0)
                        return -1;
                }

                // Re-reads REV_REQ and the status code after the update, so the follow-ups below
                // see the stored values, not the form's.
                if (iCalledForDocument == 1)
                {
                    System.Text.StringBuilder sbApp = new StringBuilder();
                    sbApp.Append("*, SELECT DOC_INFO.REV_REQ, DOC_INFO.APP_STAT_CODE");
                    sbApp.Append(" FROM DOC_INFO");
                    sbApp.Append(" WHERE DOC_INFO.IDOC_ID=" + iDocumentID);
                    sSQL[0] = sbApp.ToString();
                    iRet = oTools.GetData(oTools.Native, sSQL, ref oDS, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));
                }
                else if (iCalledForTask == 1)
                {
                    sSQL[0] = "*, SELECT WBS_DETAILS.REV_REQ, WBS_DETAILS.APP_STATUS_CODE, WBS_HEADER.ORDER_ID, " +
                        " WBS_DETAILS.FORECAST_START_DATE, WBS_DETAILS.FORECAST_FINISH_DATE FROM WBS_DETAILS INNER JOIN " +
                        " WBS_HEADER ON WBS_DETAILS.WBS_ID = WBS_HEADER.WBS_ID " +
                        " WHERE WBS_DETAILS.TASK_ID=" + iTaskID;
                    iRet = oTools.GetData(oTools.Native, sSQL, ref oDS, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));
                }


                oWF = new Workflow.cWorkFlow(ref oTools);

                // The notification call takes a one-column table of object ids. Here it holds the
                // single task or document.
                DataTable oDTAssocTasks = new DataTable();
                oDTAssocTasks.Columns.Add("OBJECT_ID", typeof(Int32));
                DataRow oDrAssocTasks = oDTAssocTasks.NewRow();
                if (iCalledForTask == 1)
                    oDrAssocTasks["OBJECT_ID"] = iTaskID;
                else
                    oDrAssocTasks["OBJECT_ID"] = iDocumentID;
                oDTAssocTasks.Rows.Add(oDrAssocTasks);
                oDTAssocTasks.AcceptChanges();

                // The notification is sent only when no comment file was added and the user did
                // not answer Yes above. The first argument is 4 for tasks and 1 for documents.
                if (!bCommentAdded && iSendNotification == 1)
                {
                    if (iCalledForTask == 1)
                        iRet = oWF.SendClientCommNotification(4, true, oDTAssocTasks, ref sMessage);
                    else
                        iRet = oWF.SendClientCommNotification(1, true, oDTAssocTasks, ref sMessage);
                }
                // Document follow-ups run in their own try. A failure is logged, its message is
                // shown by the finally block, and -1 is returned, although the workspace update
                // has already been written.
                if (iCalledForDocument == 1)
                {
                    try
                    {
                        int iIsRev = 0;
                        DataSet oDsReturnValues = new DataSet();
                        bool bIsDocClientCommentWF = false;

                        if (oDS != null && oDS.Tables.Count > 0 && oDS.Tables[0].Rows.Count > 0)
                        {
                            int.TryParse(oDS.Tables[0].Rows[0]["REV_REQ"].ToString(), out iIsRev);
                        }

                        WBSPublicTools wBSPublicTools = new WBSPublicTools(ref oTools);

                        if (oDS != null && oDS.Tables.Count > 0 && oDS.Tables[0].Rows.Count > 0)
                        {
                            // Reads the stage type of the stage the document's open routing
                            // (STATUS 0) was sent to. The revision handling below applies only
                            // when that type is not 3.
                            sSQL[0] = "*,SELECT WTSD.STAGE_TYPE FROM WF_RUN WR "
                                + " INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID=WR.RUN_ID AND RH.STATUS=0 "
                                + " INNER JOIN WF_TEAM_STAGE_DET WTSD ON WTSD.WF_TEAM_ID=WR.WF_TEAM_ID "
                                + " AND WTSD.STAGE_ID=RH.SENT_TO_STAGE_ID "
                                + " WHERE WR.OBJECT_TYPE='DOC' AND WR.OBJECT_ID=" + iDocumentID;

                            iRet = oTools.GetData(oTools.Native, sSQL, ref oDsReturnValues, ref sMessage);
                            if (iRet == 1)
                            {
                                if (oDsReturnValues != null && oDsReturnValues.Tables.Count > 0 && oDsReturnValues.Tables[0].Rows.Count > 0)
                                {
                                    int iStageType = 0;
                                    int.TryParse(oDsReturnValues.Tables[0].Rows[0]["STAGE_TYPE"].ToString(), out iStageType);
                                    if (iStageType != 3)
                                    {
                                        bIsDocClientCommentWF = true;
                                    }
                                }
                            }

                            if (bIsDocClientCommentWF)
                            {
                                if (oDS.Tables[0].Rows[0]["APP_STAT_CODE"].ToString() != string.Empty)
                                {
                                    int iFromIntRevNumber = 0;
                                    // Revision required: when the document is in DOC_STATUS 0, the
                                    // previous entry of its revision series is looked up, the
                                    // revision mail is sent and a PDF request is raised.
                                    if (iIsRev == 1 && iClnt != 1)
                                    {
                                        DataSet oDsDocsRevision = new DataSet();
                                        sSQL[0] = "*,SELECT DOC_STATUS,REV_NO_VALUE,INT_REV_NO,REV_SERIES_ID,REV_NO_INDEX FROM DOC_INFO WHERE IDOC_ID=" + iDocumentID;
                                        iRet = oTools.GetData(oTools.Native, sSQL, ref oDsDocsRevision, ref sMessage);
                                        if (iRet != 1) throw (new Exception(sMessage));

                                        if (System.Convert.ToInt32(oDsDocsRevision.Tables[0].Rows[0]["DOC_STATUS"].ToString()) == 0) // Sent As Revision
                                        {
                                            Utilities.DocumentTools.GetRevisionDetails typGetRevision = new Utilities.DocumentTools.GetRevisionDetails();
                                            typGetRevision.iDocId = iDocumentID;
                                            int.TryParse(oDsDocsRevision.Tables[0].Rows[0]["INT_REV_NO"].ToString(), out iFromIntRevNumber);
                                            typGetRevision.iInternalRevNo = iFromIntRevNumber;
                                            // The target index is one below the current
                                            // REV_NO_INDEX. An index of 3 makes the lookup select
                                            // the series row with INTERNAL_REV_NO 2.
                                            int.TryParse(oDsDocsRevision.Tables[0].Rows[0]["REV_NO_INDEX"].ToString(), out iFromIntRevNumber);
                                            iFromIntRevNumber = iFromIntRevNumber - 1;
                                            int.TryParse(oDsDocsRevision.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                                            iRet = oDT.GetRevisionSeriesDetailsForDocument(iRevSeriesId, ref oDsRevSeries, ref sMessage);
                                            if (iRet != 1)
                                                throw new Exception(sMessage);

                                            // With no matching series row, the new user and
                                            // internal numbers stay unset in typGetRevision.
                                            DataRow[] oResultRow = oDsRevSeries.Tables[0].Select("INTERNAL_REV_NO=" + iFromIntRevNumber);

                                            if (oResultRow.Length > 0)
                                            {
                                                typGetRevision.sNewUserRevNumber = oResultRow[0]["EXTERNAL_REV_NO"].ToString();
                                                typGetRevision.iNewInternalRevNumber = iFromIntRevNumber;
                                            }
                                            typGetRevision.sUserRevNumber = oDsDocsRevision.Tables[0].Rows[0]["REV_NO_VALUE"].ToString();
                                            typGetRevision.sMessage = "Overridden by " + oTools.LoginName;
                                            oDT = new Utilities.DocumentTools(ref oTools);
                                            if (iRet == 1)
                                            {
                                                oDT.SendMailForDocumentModification(iDocumentID, DocumentTools.DocumentModificationType.Revised, false, ref sMessage);
                                            }

                                            oDT.RaisePdfRequestForClone(iRevReqStatus, ref sMessage);
                                        }
                                    }
                                    else if (iIsRev == 0 && iClnt == 1)
                                    {
                                        DataSet oDsDocsRevision = new DataSet();
                                        sSQL[0] = "*,SELECT DOC_STATUS,REV_NO_VALUE,INT_REV_NO,REV_SERIES_ID,REV_NO_INDEX FROM DOC_INFO WHERE IDOC_ID=" + iDocumentID;
                                        iRet = oTools.GetData(oTools.Native, sSQL, ref oDsDocsRevision, ref sMessage);
                                        if (iRet != 1) throw (new Exception(sMessage));
                                        if (System.Convert.ToInt32(oDsDocsRevision.Tables[0].Rows[0]["DOC_STATUS"].ToString()) == 1) // Revised
                                        {
                                            Utilities.DocumentTools.GetRevisionDetails typGetRevision = new Utilities.DocumentTools.GetRevisionDetails();
                                            typGetRevision.iDocId = iDocumentID;
                                            int.TryParse(oDsDocsRevision.Tables[0].Rows[0]["INT_REV_NO"].ToString(), out iFromIntRevNumber);
                                            typGetRevision.iInternalRevNo = iFromIntRevNumber;
                                            int.TryParse(oDsDocsRevision.Tables[0].Rows[0]["REV_NO_INDEX"].ToString(), out iFromIntRevNumber);
                                            iFromIntRevNumber = iFromIntRevNumber + 1;
                                            int.TryParse(oDsDocsRevision.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                                            iRet = oDT.GetRevisionSeriesDetailsForDocument(iRevSeriesId, ref oDsRevSeries, ref sMessage);
                                            if (iRet != 1)
                                                throw new Exception(sMessage);

                                            DataRow[] oResultRow = oDsRevSeries.Tables[0].Select("INTERNAL_REV_NO=" + iFromIntRevNumber);

                                            if (oResultRow.Length > 0)
                                            {
                                                typGetRevision.sNewUserRevNumber = oResultRow[0]["EXTERNAL_REV_NO"].ToString();
                                                typGetRevision.iNewInternalRevNumber = iFromIntRevNumber;
                                            }
                                            typGetRevision.sUserRevNumber = oDsDocsRevision.Tables[0].Rows[0]["REV_NO_VALUE"].ToString();
                                            typGetRevision.sMessage = "Overridden by " + oTools.LoginName;
                                            oDT = new Utilities.DocumentTools(ref oTools);
                                            if (iRet == 1)
                                            {
                                                oDT.SendMailForDocumentModification(iDocumentID, DocumentTools.DocumentModificationType.Revised, false, ref sMessage);
                                            }
                                            oDT.RaisePdfRequestForClone(iRevReqStatus, ref sMessage);
                                        }
                                    }
                                }
                            }
                        }
                        // Reloads the document details and marks a client comment when a file was
                        // added, so UpdateAssoDocNumber can renumber its associated documents.
                        iRet = oDocTools.Get_DocumentDetails(iDocumentID, ref oDSDoc, ref sMessage, true);
                        if (iRet != 1) throw (new Exception(sMessage));

                        if (bCommentAdded)
                            oDocTools.iClientcomment = 1;

                        iRet = oDocTools.UpdateAssoDocNumber(oDSDoc, ref sMessage);
                        if (iRet != 1) throw (new Exception(sMessage));
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                        }
                        catch { }
                        sMessage = ex.Message;
                        return -1;
                    }
                }

                // Task follow-ups: the task's documents and their details are collected into
                // oDSDoc and their associated numbers updated. Their ids are joined for the run
                // query below.
                if (iCalledForTask == 1)
                {
                    int iChkRev = 0;
                    if (oDS != null && oDS.Tables.Count > 0 && oDS.Tables[0].Rows.Count > 0)
                    {
                        int.TryParse(oDS.Tables[0].Rows[0]["REV_REQ"].ToString(), out iChkRev);
                    }

                    iRet = oWB.Get_TaskDocuments(iTaskID, 0, ref oDSDoc, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));

                    iRet = oWB.Get_TaskDocumentDetails(iTaskID, 0, ref oDSDoc, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));

                    if (bCommentAdded)
                        oDocTools.iClientcomment = 1;

                    iRet = oDocTools.UpdateAssoDocNumber(oDSDoc, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));

                    DataSet oDsDocument = new DataSet();

                    iRet = oDocTools.GetTransmittalDocuments("TSK", iTaskID, ref oDsDocument, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));

                    // Builds a comma list of document ids. Rows with ids 12 and 15 give "12,15".
                    // Blank ids are skipped, and errors here are ignored.
                    try
                    {
                        if (oDSDoc != null && oDSDoc.Tables.Count > 0 && oDSDoc.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow oDocRow in oDSDoc.Tables[0].Rows)
                            {
                                if (oDocRow["IDOC_ID"].ToString() != string.Empty)
                                {
                                    if (sDocId.Length > 0) sDocId += ",";
                                    sDocId += oDocRow["IDOC_ID"].ToString();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Once a comment file has been added, the related workflow tasks are offered for
                // sending.
                if (bCommentAdded)
                {
                    if (iCalledForDocument == 1)
                    {
                        if (iDocumentID > 0)
                        {
                            oWBSPublicTools = new WBSPublicTools(ref oTools);
                            // Document mode: one prompt-and-send call for this document.
                            oTools.oIShowObj.PromptAndSentDocTask(iDocumentID, true, ref sMessage);
                        }
                    }
                    if (iCalledForTask == 1 && sDocId.Trim().Length > 0)
                    {
                        int iDocID = 0;
                        oWBSPublicTools = new WBSPublicTools(ref oTools);
                        decimal dActualValue = 0;
                        int iStatus = -1;
                        string[] sSQLTaskRuns = new string[1];
                        DataSet oDsTaskRuns = new DataSet();
                        DataRow[] oDr = null;

                        if (oDSDoc != null && oDSDoc.Tables.Count > 0 && oDSDoc.Tables[0].Rows.Count > 0)
                        {
                            // Lists task workflow runs that contain the collected documents. Each
                            // row starts with STATUS 0, which the loop below uses as a "not yet
                            // sent" marker.
                            sSQLTaskRuns[0] = "*,SELECT DI.IDOC_ID,WR.OBJECT_ID,WR.OBJECT_TYPE,0 AS STATUS " +
                                    " FROM   WF_RUN WR  " +
                                    " INNER JOIN WBS_OBJECTS WO ON WO.TASK_ID=WR.OBJECT_ID AND WO.LINK_TYPE=0 AND WO.OBJECT_TYPE=0 " +
                                    " left JOIN DOC_INFO DI ON DI.IDOC_ID=WO.OBJECT_ID " +
                                    " where WR.OBJECT_TYPE='TSK' and  DI.IDOC_ID in(" + sDocId + ")";
                            iRet = oTools.GetData(oTools.Native, sSQLTaskRuns, ref oDsTaskRuns, ref sMessage);
                            if (oDsTaskRuns != null && oDsTaskRuns.Tables.Count > 0 && oDsTaskRuns.Tables[0].Rows.Count > 0)
                            {
                                cWorkFlow oPromptTask = new cWorkFlow(ref oTools);
                                // The user is asked once for all task documents. iStatus becomes 1
                                // only when rows exist and the user agrees, so oDr is always
                                // assigned before it is read below.
                                if (oPromptTask.Prompt("TSK", Enumerators.ObjectSendType.Actual) == 1)
                                {
                                    iStatus = 1;
                                }
                                else
                                {
                                    iStatus = 0;
                                }
                            }
                            // The actual percentage is recorded for every document. When the user
                            // agreed, each task run is sent once only: after the first document of
                            // a run is sent, every row with the same OBJECT_ID is set to STATUS 1.
                            // With two documents on one task, the second is skipped.
                            for (int i = 0; i < oDSDoc.Tables[0].Rows.Count; i++)
                            {
                                int.TryParse(oDSDoc.Tables[0].Rows[i]["IDOC_ID"].ToString(), out iDocID);
                                iRet = oWBSPublicTools.CaptureActualPercentage(iDocID, 1, ref sSQLTaskRuns, ref dActualValue, ref sMessage);
                                if (iStatus == 1)
                                {
                                    if (oDsTaskRuns != null && oDsTaskRuns.Tables.Count > 0 && oDsTaskRuns.Tables[0].Rows.Count > 0)
                                    {
                                        oDr = oDsTaskRuns.Tables[0].Select("IDOC_ID=" + iDocID);
                                    }
                                    if (oDr.Length > 0 && oTools.ConvertToInt(oDr[0]["STATUS"].ToString()) != 1)
                                    {
                                        oTools.oIShowObj.PromptAndSentDocTask(iDocID, false, ref sMessage);

                                        oDr = oDsTaskRuns.Tables[0].Select("OBJECT_ID=" + oDr[0]["OBJECT_ID"].ToString());
                                        if (oDr.Length > 0)
                                        {
                                            for (int j = 0; j < oDr.Length; j++)
                                            {
                                                oDr[j]["STATUS"] = 1;
                                            }
                                            oDsTaskRuns.Tables[0].AcceptChanges();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Success: the form hides and the caller reads OperationStatus.
                iRetVal = 1;
                this.Hide();
            }

            catch (Exception ex)
            {
                sMessage = ex.Message;

                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                // Shows whatever message is left, including the obsolete-document notice and
                // errors from the follow-ups. Messages cleared on purpose are not shown.
                if (sMessage.Length > 0)
                {
                    MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                oCWTools = null;
            }
            return iRetVal;
        }

        /// <summary>
        /// Variant used when only client reference details may change. In task mode it writes
        /// status, reference, receive-back date and request code through the gateway, without LCS
        /// data or percentage. It then adds any comment file, sets UpdateAssoDocNumber to the
        /// reference-only mode, makes sure one client-comment notification goes out, and hides the
        /// form. Document mode writes nothing.
        /// </summary>
        private void UpdateforCompletedTasks()
        {
            int iRet = -1;
            string sMessage = string.Empty;
            string[] sSQL = new string[1];
            string sApprovalRequestCode = "";
            string sAppStatusCode = "";
            DocumentTools oDocTools;
            WBSPublicTools oWB;
            DataSet oDS = new DataSet();
            DataSet oDSScratch = null;
            int iClnt = 0;
            Workflow.cWorkFlow oWF = null;
            bool bNotificationSent = false;
            bool bWorkspaceUpdated = false;
            try
            {
                oDocTools = new DocumentTools(ref oTools);
                oWB = new WBSPublicTools(ref oTools);

                if (txtARC.Tag != null && txtARC.Tag.ToString() != "")
                    sApprovalRequestCode = txtARC.Tag.ToString();
                sAppStatusCode = oTools.CompileSQL(txtApprovalStatusCode.Text.ToString());

                if (iCalledForTask == 1)
                {
                    sSQL[0] = "*, SELECT WBS_DETAILS.REV_REQ, WBS_DETAILS.APP_STATUS_CODE, WBS_HEADER.ORDER_ID, " +
                        " WBS_DETAILS.SCH_START_DATE, WBS_DETAILS.SCH_FINISH_DATE FROM WBS_DETAILS INNER JOIN " +
                        " WBS_HEADER ON WBS_DETAILS.WBS_ID = WBS_HEADER.WBS_ID " +
                        " WHERE WBS_DETAILS.TASK_ID=" + iTaskID;
                    iRet = oTools.GetData(oTools.Native, sSQL, ref oDS, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));

                    Nucleus_GateWay.cTransmittal oCT = new Nucleus_GateWay.cTransmittal(ref oTools);
                    DataSet oDsSchema = new DataSet();
                    DataRow oRow = null;
                    string sError = string.Empty;
                    if (oCT.GetSchemaUpdateCustomerWorkSpace(ref oDsSchema, ref sError) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                    {
                        throw new Exception(sError);
                    }
                    oRow = oDsSchema.Tables["INPUT_MAIN"].NewRow();
                    oRow["PROCESS_ID"] = 1;
                    oRow["OBJECT_ID"] = iTaskID;
                    oRow["OBJECT_TYPE"] = 1;
                    oRow["APP_STAT_CODE"] = sAppStatusCode;
                    oRow["CLIENT_REF"] = txtCR.Text.ToString();
                    oRow["RECIVE_BACK_ON"] = dtpRBOn.Value.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                    oRow["APR_REQ_CODE"] = sApprovalRequestCode;


                    oDsSchema.Tables["INPUT_MAIN"].Rows.Add(oRow);
                    oDsSchema.AcceptChanges();

                    if (oCT.UpdateCustomerWorkSpace(ref oDsSchema, ref sError) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                    {
                        throw new Exception(sError);
                    }
                    // The gateway update has committed. Later failures are reported but do not
                    // undo it.
                    bWorkspaceUpdated = true;

                    if (txtClientComments.Text != string.Empty && rbFromDisk.Checked)
                    {
                        iRet = AddClientCommentfiles(ref sMessage);
                        if (iRet != 1 && sMessage != string.Empty)
                        {
                            if (bWorkspaceUpdated)
                                MessageBox.Show("Customer workspace updated with warnings. \n\r" + sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else
                                MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        // A successful notification after the file is added marks
                        // bNotificationSent, so the general notification below is not sent a
                        // second time.
                        if (iCalledForTask == 1)
                        {
                            if (oWF == null)
                                oWF = new cWorkFlow(ref oTools);
                            DataTable oDTAssocTasks = new DataTable();
                            oDTAssocTasks.Columns.Add("OBJECT_ID", typeof(Int32));
                            DataRow oDrAssocTasks = oDTAssocTasks.NewRow();
                            oDrAssocTasks["OBJECT_ID"] = iTaskID;
                            oDTAssocTasks.Rows.Add(oDrAssocTasks);
                            oDTAssocTasks.AcceptChanges();
                            iRet = oWF.SendClientCommNotification(4, true, oDTAssocTasks, ref sMessage);
                            if (iRet == 1)
                                bNotificationSent = true;
                            oDTAssocTasks = null;
                        }
                    }

                    iRet = oWB.Get_TaskDocuments(iTaskID, 0, ref oDSScratch, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));
                    // The flag has to be set before UpdateAssoDocNumber runs, which then treats
                    // the change as a client-reference-only update.
                    oDocTools.iUpdateClientRefOnly = 1; //The client has updated the Client ref as part of the Customer WS tasks updation

                    iRet = oWB.Get_TaskDocumentDetails(iTaskID, 0, ref oDSScratch, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));

                    iRet = oDocTools.UpdateAssoDocNumber(oDSScratch, ref sMessage);
                    if (iRet != 1) throw (new Exception(sMessage));
                    // Marks the run as successful. The finally block shows sMessage only when
                    // iClnt is not 1, so a successful run stays silent.
                    iClnt = 1;

                    // Runs when the file notification was not sent or failed, so the task gets at
                    // most one notification from this method.
                    if (!bNotificationSent)
                    {
                        if (oWF == null)
                            oWF = new cWorkFlow(ref oTools);
                        DataTable oDTAssocTasks = new DataTable();
                        oDTAssocTasks.Columns.Add("OBJECT_ID", typeof(Int32));
                        DataRow oDrAssocTasks = oDTAssocTasks.NewRow();
                        oDrAssocTasks["OBJECT_ID"] = iTaskID;
                        oDTAssocTasks.Rows.Add(oDrAssocTasks);
                        oDTAssocTasks.AcceptChanges();
                        iRet = oWF.SendClientCommNotification(4, true, oDTAssocTasks, ref sMessage);
                        oDTAssocTasks = null;
                    }

                    this.Hide();
                }
            }

            catch (Exception ex)
            {
                iClnt = 0;
                sMessage = ex.Message;

                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                oWF = null;
                if (iClnt != 1)
                    MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Bulk save without database access. The form's values are copied into every row of
        /// oDsInput, and the form closes. Empty fields are skipped, so rows keep their own values
        /// wherever the user entered nothing, and every row is marked VALUE_CHANGED 1.
        /// </summary>
        private void UpdateDocDetails()
        {
            CWTools oCWTools = null;
            try
            {
                if (oDsInput != null && oDsInput.Tables.Count > 0 && oDsInput.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow oDtR in oDsInput.Tables[0].Rows)
                    {
                        if (txtApprovalStatusCode.Text != string.Empty)
                        {
                            oDtR["APP_STAT_CODE"] = txtApprovalStatusCode.Text.ToString();
                        }
                        if (txtApprovalStatusCodeClient.Text != string.Empty)
                        {
                            oDtR["CLIENT_CODE"] = txtApprovalStatusCodeClient.Text.ToString();
                        }
                        if (txtApprovalStatusDescr.Text != string.Empty)
                        {
                            oDtR["DESCRIPTION"] = txtApprovalStatusDescr.Text.ToString();
                        }

                        if (txtCR.Text != string.Empty)
                        {
                            oDtR["CLIENT_REF"] = txtCR.Text.ToString();
                        }

                        if (txtClientComments.Text != string.Empty)
                        {
                            oDtR["CLIENT_COMMENTS"] = txtClientComments.Text.ToString();
                        }

                        if (txtAssocPurpose.Text != string.Empty)
                        {
                            oDtR["CLIENT_PURPOSE"] = txtAssocPurpose.Text.ToString();
                        }

                        if (iCalledForBulkUpdate == 1)
                        {
                            // A custom format of a single space means the date was never picked,
                            // because dtpRBOn_ValueChanged replaces that format on the first
                            // change. Such rows get DBNull instead of the picker's default value.
                            if (dtpRBOn.CustomFormat == " ")
                            {
                                oDtR["RECIVE_BACK_ON"] = DBNull.Value;
                            }
                            else
                            {
                                // The culture-fixed pattern gives day/abbreviated month/year and a
                                // 12-hour time with AM/PM.
                                oDtR["RECIVE_BACK_ON"] = Convert.ToDateTime(dtpRBOn.Value.ToString()).ToString("dd/MMM/yyyy hh:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                            }
                        }
                        else
                        {
                            oDtR["RECIVE_BACK_ON"] = Convert.ToDateTime(dtpRBOn.Value.ToString()).ToString("dd/MMM/yyyy hh:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                        }

                        if (txtARC.Text != string.Empty)
                        {
                            oDtR["APR_REQ_DESC"] = txtARC.Text.ToString();
                        }
                        if (txtARC.Tag != null && txtARC.Tag.ToString() != string.Empty)
                        {
                            oDtR["APR_REQ_CODE"] = txtARC.Tag;
                        }


                        string sNextLCS = string.Empty,
                               sNextLcsRevSerId = string.Empty;

                        if (txtNextLCS.Tag != null && txtNextLCS.Tag.ToString() != "")
                            sNextLCS = txtNextLCS.Tag.ToString();

                        if (lblNextRevisionNo.Tag != null && lblNextRevisionNo.Tag.ToString() != "")
                            sNextLcsRevSerId = oTools.CompileSQL(lblNextRevisionNo.Tag.ToString());

                        // LCS values are written only when an LCS is chosen. The revision is
                        // checked against the series once for each row, with the same inputs every
                        // time.
                        if (sNextLCS.Length > 0)
                        {
                            oDtR["NEXT_LCS_CODE"] = oTools.CompileSQL(sNextLCS);
                            if (sNextLcsRevSerId.Length > 0)
                                oDtR["NEXT_LCS_REV_SER_ID"] = sNextLcsRevSerId;
                            if (cmbNxtRevNo.Text.ToString().Length > 0)
                            {
                                oDtR["NEXT_USER_REV_NO_VALUE"] = oTools.CompileSQL(cmbNxtRevNo.Text.ToString());
                            
                                if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0 && oDsLcsRevSeries.Tables[0].Rows.Count > 0)
                                {
                                    oCWTools = new CWTools(ref oTools);
                                    oCWTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sNextLCS, cmbNxtRevNo.Text.ToString(), sNextLcsRevSerId);
                                    iNextLCSInternalRevNo = oCWTools.INextIntRevNo;
                                    if (iNextLCSInternalRevNo < 0)
                                        iNextRevOverRidden = 1;
                                }
                                oDtR["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                                oDtR["NEXT_REV_OVERRIDDEN"] = iNextRevOverRidden;
                            }
                        }

                        oDtR["VALUE_CHANGED"] = 1;
                    }
                }

                // oDsInput and its changes belong to the caller. A null oDsInput makes this line
                // throw, which the catch reports with the generic message. Close only hides the
                // form.
                oDsInput.AcceptChanges();

                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(MsgManager.GetMessage("M_4337"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                oCWTools = null;
            }
        }

        /// <summary>
        /// Opens the approval status picker, scoped by order, document and genealogy key. A
        /// selection (Assigned not null) replaces code, client code, description and percentage.
        /// The picker is disposed only after a normal return.
        /// </summary>
        private void btnApprovalStatusCode_Click(object sender, System.EventArgs e)
        {
            int iChk = 0;

            try
            {
                frmApprovalStatusCodes frmApp = new frmApprovalStatusCodes(ref oTools);
                frmApp.OrderId = iOrderID;
                frmApp.iDocId = iDocumentID;
                frmApp.GenoKey = iGenoKey;
                frmApp.ShowDialog();


                if (frmApp.Assigned != null)
                {
                    txtApprovalStatusCode.Text = frmApp.StatusCode;
                    txtApprovalStatusCodeClient.Text = frmApp.sAppStatusClientCode;
                    txtApprovalStatusDescr.Text = frmApp.StatusDescription.ToString();
                    // Both revision-required status columns below are written as 0. The picker's
                    // own REVISION_REQUIRED value is copied separately.
                    iChk = 0;

                    iAppStatusPercentage = frmApp.iAppStatusPercentage;

                    // In the single-row bulk mode the choice goes straight into oDsInput row 0,
                    // because Save does not copy these columns.
                    if (this.iCalledFromBulkUpdation == 1)
                    {
                        if (oDsInput != null && oDsInput.Tables.Count > 0)
                        {
                            oDsInput.Tables[0].Rows[0]["APP_STATUS_CODE"] = frmApp.StatusCode;
                            oDsInput.Tables[0].Rows[0]["CLIENT_CODE"] = frmApp.sAppStatusClientCode;
                            oDsInput.Tables[0].Rows[0]["DESCRIPTION"] = frmApp.StatusDescription;
                            oDsInput.Tables[0].Rows[0]["REV_REQ_STATUS_TEMP"] = iChk;
                            oDsInput.Tables[0].Rows[0]["REV_REQ_STATUS"] = iChk;

                            oDsInput.Tables[0].Rows[0]["APP_STATUS_PERCENT"] = frmApp.iAppStatusPercentage;

                            oDsInput.Tables[0].Rows[0]["REVISION_REQUIRED"] = frmApp.iRevisionRequired;
                        }
                    }
                }
                frmApp.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Runs once when the form is first shown, before VisibleChanged loads data. It reads the
        /// configuration flag, sets how the date picker displays for the current mode and, in
        /// multi-row bulk mode, shows only the values the rows have in common.
        /// </summary>
        private void frmCustomerWS_Load(object sender, EventArgs e)
        {
            // Setting the radio fires its CheckedChanged handler, which enables drops on the
            // comment box.
            rbFromDisk.Checked = true;

            DataSet oDS_CW = new DataSet();
            string[] sSQL_CW = new string[2];
            string sErr_CW = string.Empty;

            // This query runs before the try block, so a failure propagates out of the Load
            // handler. Only the first column of the first row is read.
            sSQL_CW[0] = "* , Select HIDE_REVISION_REQUIRED from CONFIG_DOC ";

            int iRet_CW = -1;

            iRet_CW = oTools.GetData(oTools.Native, sSQL_CW, ref oDS_CW, ref sErr_CW);
            if (iRet_CW != 1)
            {
                throw new ApplicationException(sErr_CW);
            }
            if (oDS_CW != null && oDS_CW.Tables.Count > 0 && oDS_CW.Tables[0].Rows.Count > 0)
            {
                bHideRevisionRequired = Convert.ToInt32(oDS_CW.Tables[0].Rows[0][0].ToString()) == 1 ? true : false;
            }

            // In the bulk modes the date starts blank (a custom format of one space) until the
            // user picks a value. The extra ValueChanged subscription means dtpRBOn_ValueChanged
            // runs twice per change, and both runs assign the same format.
            if (iCalledFromBulkUpdation == 1)
            {
                dtpRBOn.Format = DateTimePickerFormat.Custom;
                dtpRBOn.CustomFormat = " ";
                dtpRBOn.ValueChanged += new EventHandler(dtpRBOn_ValueChanged);
            }
            else
            {
                dtpRBOn.Format = DateTimePickerFormat.Custom;
                if (iCalledForBulkUpdate == 1)
                {
                    dtpRBOn.CustomFormat = " ";
                    dtpRBOn.ValueChanged += new EventHandler(dtpRBOn_ValueChanged);
                }
                else
                    dtpRBOn.CustomFormat = oTools.sLocalDateFormat;
            }

            DataRow[] oResultRow = null;
            try
            {
                // Multi-row bulk: a column's value from row 0 is shown only when no row differs
                // from it. The filter selects rows whose value, with nulls treated as '', differs.
                // Values "A","A","A" show "A". "A","B" leave the field blank, so saving without
                // typing keeps each row's own value.
                if (iCalledForBulkUpdate == 1 && iCalledFromBulkUpdation == 0)
                {
                    if (oDsInput != null && oDsInput.Tables.Count > 0 && oDsInput.Tables[0].Rows.Count > 0)
                    {
                        if (oDsInput.Tables[0].Rows[0]["APP_STAT_CODE"].ToString() != string.Empty)
                        {
                            oResultRow = oDsInput.Tables[0].Select("ISNULL(APP_STAT_CODE,'') <>'" + oTools.CompileSQL(oDsInput.Tables[0].Rows[0]["APP_STAT_CODE"].ToString()) + "'");
                            if (oResultRow.Length == 0)
                            {
                                txtApprovalStatusCode.Text = oDsInput.Tables[0].Rows[0]["APP_STAT_CODE"].ToString();
                            }
                        }
                        if (oDsInput.Tables[0].Rows[0]["CLIENT_CODE"].ToString() != string.Empty)
                        {
                            oResultRow = oDsInput.Tables[0].Select("ISNULL(CLIENT_CODE,'') <>'" + oTools.CompileSQL(oDsInput.Tables[0].Rows[0]["CLIENT_CODE"].ToString()) + "'");
                            if (oResultRow.Length == 0)
                            {
                                txtApprovalStatusCodeClient.Text = oDsInput.Tables[0].Rows[0]["CLIENT_CODE"].ToString();
                            }
                        }

                        if (oDsInput.Tables[0].Rows[0]["DESCRIPTION"].ToString() != string.Empty)
                        {
                            oResultRow = oDsInput.Tables[0].Select("ISNULL(DESCRIPTION,'') <>'" + oTools.CompileSQL(oDsInput.Tables[0].Rows[0]["DESCRIPTION"].ToString()) + "'");
                            if (oResultRow.Length == 0)
                            {
                                txtApprovalStatusDescr.Text = oDsInput.Tables[0].Rows[0]["DESCRIPTION"].ToString();
                            }
                        }

                        if (oDsInput.Tables[0].Rows[0]["CLIENT_REF"].ToString() != string.Empty)
                        {
                            oResultRow = oDsInput.Tables[0].Select("ISNULL(CLIENT_REF,'') <>'" + oTools.CompileSQL(oDsInput.Tables[0].Rows[0]["CLIENT_REF"].ToString()) + "'");
                            if (oResultRow.Length == 0)
                            {
                                txtCR.Text = oDsInput.Tables[0].Rows[0]["CLIENT_REF"].ToString();
                            }
                        }

                        if (oDsInput.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString() != string.Empty)
                        {
                            // Dates are compared through DateTime.ToString in the current culture,
                            // so the filter matches only if the column's text uses the same
                            // culture.
                            oResultRow = oDsInput.Tables[0].Select("ISNULL(RECIVE_BACK_ON,'') <>'" + Convert.ToDateTime(oDsInput.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString()) + "'");
                            if (oResultRow.Length == 0)
                            {
                                dtpRBOn.Text = oDsInput.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString();
                            }
                        }

                        if (oDsInput.Tables[0].Rows[0]["APR_REQ_DESC"].ToString() != string.Empty)
                        {
                            oResultRow = oDsInput.Tables[0].Select("ISNULL(APR_REQ_DESC,'') <>'" + oTools.CompileSQL(oDsInput.Tables[0].Rows[0]["APR_REQ_DESC"].ToString()) + "'");
                            if (oResultRow.Length == 0)
                            {
                                txtARC.Text = oDsInput.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                                txtARC.Tag = oDsInput.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                            }
                        }

                        if (oDsInput.Tables[0].Rows[0]["REV_REQ"].ToString() != string.Empty)
                        {
                            oResultRow = oDsInput.Tables[0].Select("ISNULL(REV_REQ,0) <>" + Convert.ToInt32(oDsInput.Tables[0].Rows[0]["REV_REQ"].ToString()) + "");
                        }
                    }
                }

                if (rbFromDisk.Checked) txtClientComments.AllowDrop = true;
                else txtClientComments.AllowDrop = false;

                Shared.CWEIManager oCWEIMng = null;
                object oSender = null;
                oCWEIMng = new Shared.CWEIManager(ref oTools);
                oSender = this;
                string sErr = string.Empty;
                // Registers this form with CWEIManager under the executing module's name and the
                // form name. Any failure in this block is silently ignored.
                oCWEIMng.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oSender, ref sErr);
            }
            catch { }
        }

        /// <summary>
        /// Clears the chosen comment source. For a disk file, the text and, in single-row bulk
        /// mode, FILE_PATH are cleared. For existing documents, the search results and grid are
        /// cleared, and ITEM_ID and FILE_PATH are cleared whenever oDsInput has both columns.
        /// </summary>
        private void btnClClear_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (rbFromDisk.Checked)
                {
                    txtClientComments.Text = string.Empty;
                    if (iCalledFromBulkUpdation == 1 && oDsInput != null && oDsInput.Tables.Count > 0)
                        oDsInput.Tables[0].Rows[0]["FILE_PATH"] = string.Empty;
                }
                else if (rbFromWrench.Checked)
                {
                    oDsDocsAdvSearch = null;
                    grdFiles.DataSource = null;
                    txtClientComments.Text = string.Empty;
                    if (oDsInput != null && oDsInput.Tables.Count > 0)
                    {
                        if (oDsInput.Tables[0].Columns.Contains("ITEM_ID"))
                        {
                            if (oDsInput.Tables[0].Columns.Contains("FILE_PATH"))
                            {
                                oDsInput.Tables[0].Rows[0]["ITEM_ID"] = System.DBNull.Value;
                                oDsInput.Tables[0].Rows[0]["FILE_PATH"] = string.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally { }
        }

        /// <summary>
        /// Chooses the comment source. From disk, one file is picked and checked against the
        /// restricted file types. From existing documents, the document search fills
        /// oDsDocsAdvSearch and the grid. The two sources exclude each other: a picked file clears
        /// the search results.
        /// </summary>
        private void btnClcomments_Click(object sender, System.EventArgs e)
        {
            string sCommentFileName = string.Empty ;
            try
            {
                if (rbFromDisk.Checked)
                {
                    ofAd.RestoreDirectory = true;
                    ofAd.CheckFileExists = true;
                    ofAd.CheckPathExists = true;
                    ofAd.Multiselect = false;
                    if (ofAd.ShowDialog() != DialogResult.Cancel)
                    {
                        int iInValid = -1;

                        DataRow oRow = null;
                        string sErr = string.Empty;
                        DataSet oDS = new DataSet();
                        // GetRestrictedFileTypes takes a FILE_TYPES table of path and upper-cased
                        // extension. "report.pdf" becomes ".PDF". A result of -1 rejects the file
                        // and leaves the previous choice in place.
                        oDS.Tables.Add("FILE_TYPES");
                        oDS.Tables[0].Columns.Add(new DataColumn("PATH", typeof(string)));
                        oDS.Tables[0].Columns.Add(new DataColumn("FILE_TYPE", typeof(string)));
                        oDS.Tables[0].Columns.Add(new DataColumn("ERROR", typeof(string)));
                        oDS.Tables[0].Columns.Add(new DataColumn("ERROR_INDEX", typeof(int)));
                        oDS.AcceptChanges();
                        oRow = null;
                        oRow = oDS.Tables[0].NewRow();
                        oRow["PATH"] = ofAd.FileName;
                        oRow["FILE_TYPE"] = Path.GetExtension(ofAd.FileName).ToUpper();
                        oDS.Tables["FILE_TYPES"].Rows.Add(oRow);
                        oDS.Tables["FILE_TYPES"].AcceptChanges();
                        iInValid = oTools.GetRestrictedFileTypes(oDS, ref sErr, false);

                        if (iInValid == -1)
                            return;

                        oDsDocsAdvSearch = null;
                        grdFiles.DataSource = null;
                        txtClientComments.Text = ofAd.FileName;
                    }
                    if (iCalledFromBulkUpdation == 1)
                    {
                        if (oDsInput != null && oDsInput.Tables.Count > 0)
                        {
                            oDsInput.Tables[0].Rows[0]["FILE_PATH"] = ofAd.FileName.ToString();
                        }
                    }
                }
                else if (rbFromWrench.Checked)
                {
                    // A new search always starts from an empty set, so earlier picks do not add
                    // up.
                    oDsDocsAdvSearch = null; //for every-time getting fresh-dataset

                    try
                    {
                        oTools.oIShowObj.Get_Documents(ref oDsDocsAdvSearch, ref sCommentFileName, false);

                        if (oDsDocsAdvSearch != null && oDsDocsAdvSearch.Tables.Count > 0 && oDsDocsAdvSearch.Tables[0].Rows.Count > 0)
                        {
                            // Every picked document is attached on save, but only the first one's
                            // DOC_NO is shown in the text box. In single-row bulk mode, that first
                            // document's ITEM_ID and DOC_NO are kept in oDsInput.
                            grdFiles.DataSource =oDsDocsAdvSearch.Tables[0].DefaultView; 
                            txtClientComments.Text = oDsDocsAdvSearch.Tables[0].Rows[0]["DOC_NO"].ToString();
                            if (iCalledFromBulkUpdation == 1)
                            {
                                if (oDsInput != null && oDsInput.Tables.Count > 0)
                                {
                                    if (oDsInput.Tables[0].Columns.Contains("ITEM_ID") && oDsDocsAdvSearch.Tables[0].Columns.Contains("ITEM_ID"))
                                    {
                                        if (oDsInput.Tables[0].Columns.Contains("FILE_PATH") && oDsDocsAdvSearch.Tables[0].Columns.Contains("DOC_NO"))
                                        {
                                            oDsInput.Tables[0].Rows[0]["ITEM_ID"] = Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[0]["ITEM_ID"].ToString());
                                            oDsInput.Tables[0].Rows[0]["FILE_PATH"] = oDsDocsAdvSearch.Tables[0].Rows[0]["DOC_NO"].ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally { }
        }

        /// <summary>
        /// Attaches the documents chosen in the search as associated documents, with ASSO_TYPE 11.
        /// Returns 1 on success, and also when nothing was chosen or no task documents were found.
        /// Returns -1 after showing sErr on failure, which is empty for exceptions not raised from
        /// a gateway message.
        /// </summary>
        private int AddingExistingClientComment()
        {
            int iRet = -1;
            int iDocId = 0;
            string sSheetNo = "0";
            int iVersionNo = 0;
            int iIntRevNo = 0;
            int iAssoDocId = 0;
            int iAssoType = 0;
            int iAccessType = 0;
            int iFileId = 0;
            int iRunID = 0;
            int iRoutingId = 0;
            int iRoutingSubId = 0;
            int iReferenced = 0;

            string sDocDest = string.Empty;
            string sOriFileName = string.Empty;

            string sAssoPurpose = string.Empty;

            DataTable dt = new DataTable();
            string sDocNo = string.Empty;
            DataSet oDsScratch = new DataSet();

            int iProcessId = 1;
            Nucleus_GateWay.cDocument oDoc = new Nucleus_GateWay.cDocument(ref oTools);
            DataSet oDsRecord = null;
            string sErr = string.Empty;
            DataRow oRow = null;
            DataRow oRowDet = null;
            try
            {
                if (iCalledForDocument == 1)
                {
                    if (oDsDocsAdvSearch != null && oDsDocsAdvSearch.Tables.Count > 0 && oDsDocsAdvSearch.Tables[0].Rows.Count > 0)
                    {
                        // Document mode: one INPUT_MAIN row describes the target document at its
                        // current internal revision. One attachment row per chosen document shares
                        // its PROCESS_ID, and everything is sent in a single AddAssoDocument call.
                        if (oDoc.GetSchemaAddAssoDocument(ref oDsRecord, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                        {
                            throw new Exception(sErr);
                        }

                        iDocId = iDocumentID;
                        DataSet oDs = new DataSet();
                        string sMessageLocal = string.Empty;
                        List<NucleusEnumerators.Document.DocumentProperties> oReq = new List<NucleusEnumerators.Document.DocumentProperties>();
                        NucleusEnumerators.ReturnCode_Nucleus RetCode = NucleusEnumerators.ReturnCode_Nucleus.Failure;
                        oReq.Add(NucleusEnumerators.Document.DocumentProperties.DOC_NUMBER);
                        if (oDoc.GetDocumentDetails(iDocumentID, -1, oReq, ref oDs, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                        {
                            throw new Exception(sErr);
                        }
                        // The target's INT_REV_NO is read from the details requested through
                        // GetDocumentDetails and used as MAIN_DOC_REV_NO.
                        iIntRevNo = Convert.ToInt32(oDs.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                        iVersionNo = iIntRevNo;

                        oRow = oDsRecord.Tables["INPUT_MAIN"].NewRow();
                        oRow["PROCESS_ID"] = iProcessId;
                        oRow["MAIN_DOC_ID"] = iDocId;
                        oRow["MAIN_DOC_REV_NO"] = iVersionNo;
                        oDsRecord.Tables["INPUT_MAIN"].Rows.Add(oRow);
                        oDsRecord.AcceptChanges();

                        for (int i = 0; i < oDsDocsAdvSearch.Tables[0].Rows.Count; i++)
                        {
                            iAssoDocId = Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["IDOC_ID"].ToString());
                            iAssoType = 11;

                            sSheetNo = oDsDocsAdvSearch.Tables[0].Rows[i]["SHEET_NO"] == DBNull.Value ? "0" : oDsDocsAdvSearch.Tables[0].Rows[i]["SHEET_NO"].ToString();
                            iVersionNo = oDsDocsAdvSearch.Tables[0].Rows[i]["VERSION_NO"] == DBNull.Value ? 0 : Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["VERSION_NO"].ToString());
                            iIntRevNo = oDsDocsAdvSearch.Tables[0].Rows[i]["INT_REV_NO"] == DBNull.Value ? 0 : Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["INT_REV_NO"].ToString());
                            sOriFileName = oDsDocsAdvSearch.Tables[0].Rows[i]["ORIGINAL_F_NAME"].ToString();

                            iFileId = Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["FILE_ID"].ToString());

                            oRowDet = oDsRecord.Tables["INPUT_DOC_ATTACHMENTS"].NewRow();
                            oRowDet["PROCESS_ID"] = iProcessId;
                            oRowDet["ASSO_TYPE"] = iAssoType;
                            oRowDet["FILE_NAME"] = sOriFileName;
                            oRowDet["FILE_TYPE"] = string.Empty;
                            oRowDet["FILE_ID"] = iFileId;
                            oRowDet["DESCRIPTION"] = oDsDocsAdvSearch.Tables[0].Rows[i]["DOC_DESCRIPTION"].ToString();
                            // Purpose, run id and routing ids stay at their initial empty or zero
                            // values for these attachments.
                            oRowDet["ASSO_PURPOSE"] = sAssoPurpose;
                            oRowDet["RUN_ID"] = iRunID;
                            oRowDet["ROUTING_ID"] = iRoutingId;
                            oRowDet["ROUTING_SUB_ID"] = iRoutingSubId;
                            oDsRecord.Tables["INPUT_DOC_ATTACHMENTS"].Rows.Add(oRowDet);
                            oDsRecord.AcceptChanges();
                        }

                        if (oDoc.AddAssoDocument(ref oDsRecord, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                        {
                            throw new Exception(sErr);
                        }

                    }
                }
                else if (iCalledForTask == 1)
                {
                    string[] sSQL1 = new string[1];
                    string sMsg = string.Empty;
                    DataSet oDsTaskDocs = new DataSet();
                    // Task mode: the query finds every document linked to the task that has a task
                    // workflow run. Each of them receives all chosen documents.
                    sSQL1[0] = "*,SELECT DF.INT_REV_NO,DF.VERSION_NO,DF.IDOC_ID,WF.RUN_ID, DF.GENO_KEY " +
                    "  FROM DOC_INFO DF " +
                    " INNER JOIN WBS_OBJECTS WO ON WO.OBJECT_ID = DF.IDOC_ID AND WO.OBJECT_TYPE=0" +
                    " INNER JOIN WBS_DETAILS WD ON WD.TASK_ID = WO.TASK_ID " +
                    " INNER JOIN WF_RUN WF ON WF.OBJECT_ID = WD.TASK_ID " +
                    " WHERE WO.TASK_ID =" + iTaskID + "AND WF.OBJECT_TYPE = 'TSK'" + "AND WO.LINK_TYPE =0";
                    iRet = oTools.GetData(oTools.Native, sSQL1, ref oDsTaskDocs, ref sMsg);
                    if (oDsTaskDocs != null && oDsTaskDocs.Tables.Count > 0 && oDsTaskDocs.Tables[0].Rows.Count > 0)
                    {
                        if (oDsDocsAdvSearch != null && oDsDocsAdvSearch.Tables.Count > 0 && oDsDocsAdvSearch.Tables[0].Rows.Count > 0)
                        {
                            if (oDoc.GetSchemaAddAssoDocument(ref oDsRecord, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                            {
                                throw new Exception(sErr);
                            }
                            // Each task document gets its own INPUT_MAIN row with a new
                            // PROCESS_ID, and its attachment rows reuse that id, which pairs them.
                            // Two task documents and three chosen documents give main rows 1 and 2
                            // and six attachment rows, all sent in one call.
                            for (int iDocumentCount = 0; iDocumentCount < oDsTaskDocs.Tables[0].Rows.Count; iDocumentCount++)
                            {
                                oRow = oDsRecord.Tables["INPUT_MAIN"].NewRow();
                                oRow["PROCESS_ID"] = iProcessId;
                                oRow["MAIN_DOC_ID"] = Convert.ToInt32(oDsTaskDocs.Tables[0].Rows[iDocumentCount]["IDOC_ID"].ToString());
                                oRow["MAIN_DOC_REV_NO"] = oDsTaskDocs.Tables[0].Rows[iDocumentCount]["INT_REV_NO"] == DBNull.Value ? 0 : Convert.ToInt32(oDsTaskDocs.Tables[0].Rows[iDocumentCount]["INT_REV_NO"].ToString());
                                oDsRecord.Tables["INPUT_MAIN"].Rows.Add(oRow);
                                oDsRecord.AcceptChanges();

                                for (int i = 0; i < oDsDocsAdvSearch.Tables[0].Rows.Count; i++)
                                {
                                    iAssoDocId = Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["IDOC_ID"].ToString());
                                    iAssoType = 11;

                                    sSheetNo = oDsDocsAdvSearch.Tables[0].Rows[i]["SHEET_NO"] == DBNull.Value ? "0" : oDsDocsAdvSearch.Tables[0].Rows[i]["SHEET_NO"].ToString();
                                    iVersionNo = oDsDocsAdvSearch.Tables[0].Rows[i]["VERSION_NO"] == DBNull.Value ? 0 : Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["VERSION_NO"].ToString());
                                    iIntRevNo = oDsDocsAdvSearch.Tables[0].Rows[i]["INT_REV_NO"] == DBNull.Value ? 0 : Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["INT_REV_NO"].ToString());
                                    sOriFileName = oDsDocsAdvSearch.Tables[0].Rows[i]["ORIGINAL_F_NAME"].ToString();

                                    iFileId = Convert.ToInt32(oDsDocsAdvSearch.Tables[0].Rows[i]["FILE_ID"].ToString());

                                    oRowDet = oDsRecord.Tables["INPUT_DOC_ATTACHMENTS"].NewRow();
                                    oRowDet["PROCESS_ID"] = iProcessId;
                                    oRowDet["ASSO_TYPE"] = iAssoType;
                                    oRowDet["FILE_NAME"] = sOriFileName;
                                    oRowDet["FILE_TYPE"] = string.Empty;
                                    oRowDet["FILE_ID"] = iFileId;
                                    oRowDet["DESCRIPTION"] = oDsDocsAdvSearch.Tables[0].Rows[i]["DOC_DESCRIPTION"].ToString();
                                    oRowDet["ASSO_PURPOSE"] = sAssoPurpose;
                                    oRowDet["RUN_ID"] = iRunID;
                                    oRowDet["ROUTING_ID"] = iRoutingId;
                                    oRowDet["ROUTING_SUB_ID"] = iRoutingSubId;
                                    oDsRecord.Tables["INPUT_DOC_ATTACHMENTS"].Rows.Add(oRowDet);
                                    oDsRecord.AcceptChanges();
                                }

                                iProcessId++;

                            }
                            if (oDoc.AddAssoDocument(ref oDsRecord, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.Normal)
                            {
                                throw new Exception(sErr);
                            }

                        }
                    }
                }
                return 1;
            }
            catch (Exception)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return -1;
            }
        }

        /// <summary>
        /// Lets the user pick an association purpose and takes the first returned row. The text box
        /// then becomes read-only, so the value can only change through another pick. In single-row
        /// bulk mode it is also stored as COMMENTS_PURPOSE.
        /// </summary>
        private void btnSelectPurpose_Click(object sender, System.EventArgs e)
        {
            DataSet oDS = new DataSet();
            string sMessage = string.Empty;
            Search.CommomSearch oCS = new Search.CommomSearch(ref oTools);

            try
            {
                if (oCS.Get_AssocPurpose(ref oDS, ref sMessage) > 0)
                {
                    if (oDS != null && oDS.Tables.Count > 0 && oDS.Tables[0].Rows.Count > 0)
                    {
                        txtAssocPurpose.Text = oDS.Tables[0].Rows[0]["ASSOC_PURPOSE"].ToString();
                        txtAssocPurpose.ReadOnly = true;

                        if (iCalledFromBulkUpdation == 1)
                        {
                            if (oDsInput != null && oDsInput.Tables.Count > 0)
                            {
                                oDsInput.Tables[0].Rows[0]["COMMENTS_PURPOSE"] = oDS.Tables[0].Rows[0]["ASSOC_PURPOSE"].ToString();                           
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally { }
        }

        private void txtAssocPurpose_TextChanged(object sender, EventArgs e)
        {

        }

        private void lblAssocPurpose_Click(object sender, EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Lets the user choose the next LCS and its suggested revision through CWTools. The result
        /// is stored in txtNextLCS (description and code in Tag), lblNextRevisionNo.Tag (series
        /// id), oDsLcsRevSeries and the combo, which the save paths read.
        /// </summary>
        private void btnNxtLCS_Click(object sender, EventArgs e)
        {
            int iUserRevSeriesId = -1;
            CWTools oCWTools = null;
            string sNextLCS = string.Empty;
            string sNextLCSDesc = string.Empty;
            string sError = string.Empty;
            string sNextUsrRevNo = string.Empty;
            string[] sSQL = new string[1];
            DataSet oDs = new DataSet();
            string sMessage = "";
            try
            {
                oTools.Msg("Loading...");
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                oCWTools = new CWTools(ref oTools);
                oCWTools.IDocid = iDocumentID;
                oCWTools.ITaskId = iTaskID;
                oCWTools.ICalledForMultiple = iCalledForBulkUpdate;
                // CalledFromBulkUpdation reaches CWTools only when the single-task variant is not
                // set.
                if (iCalledFromBulkUpdationWithSingleTask != 1)
                oCWTools.CalledFromBulkUpdation = iCalledFromBulkUpdation;
                if (iCalledForDocument == 1)
                    oCWTools.OObjects = Enumerators.Objects.DOC;
                else if (iCalledForTask == 1)
                    oCWTools.OObjects = Enumerators.Objects.TSK;

                
                // The series of the document's latest LCS history entry, by highest
                // INT_USER_REV_NO, is given to CWTools as a starting point. When the query returns
                // nothing or fails, no id is passed.
                sSQL[0] = "*,SELECT TOP 1 USER_REV_SERIES_ID from DOC_LCS_HISTORY where IDOC_ID = " + iDocumentID + " ORDER BY INT_USER_REV_NO DESC";
                oTools.GetData(oTools.Native, sSQL, ref oDs, ref sMessage);
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(oDs.Tables[0].Rows[0]["USER_REV_SERIES_ID"].ToString(), out iUserRevSeriesId);
                    oCWTools.INextLcsRevId = iUserRevSeriesId;
                }
                oCWTools.SelectedSamePrjt = bSelectedSamePrjt;
                // A result below 1 shows the returned error and leaves the current LCS choice
                // unchanged.
                if (oCWTools.ShowLCSList(iOrderID, ref sNextLCS, ref sNextLCSDesc, ref sNextUsrRevNo, ref sError) < 1)
                {
                    ShowMessege(sError, MessageBoxIcon.Information);
                }
                else
                {
                    if (sNextLCSDesc.Length > 0)
                    {
                        txtNextLCS.Text = sNextLCSDesc.ToString();
                        txtNextLCS.Tag = sNextLCS.ToString();
                        lblNextRevisionNo.Tag = oCWTools.INextRevId;
                        oDsLcsRevSeries = oCWTools.ODsRevSeries;
                        if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0)
                        {
                            cmbNxtRevNo.DataSource = oDsLcsRevSeries.Tables[0].DefaultView;
                            cmbNxtRevNo.DisplayMember = "EXTERNAL_REV_NO";
                            cmbNxtRevNo.ValueMember = "INTERNAL_REV_NO";
                        }
                        cmbNxtRevNo.Text = sNextUsrRevNo.ToString();
                        // With no suggested revision the combo is unbound again, so no stale
                        // series entry remains selectable.
                        if (sNextUsrRevNo.ToString() == "")
                        {
                            cmbNxtRevNo.DataSource = null;
                        }
                    }
                }

                // Row 0 receives the returned values even when the list returned none, which then
                // blanks them.
                if (iCalledFromBulkUpdation == 1)
                {
                    if (oDsInput != null && oDsInput.Tables.Count > 0)
                    {
                        oDsInput.Tables[0].Rows[0]["STATUS_DESC"] = sNextLCSDesc.ToString();
                        oDsInput.Tables[0].Rows[0]["NEXT_LCS_CODE"] = sNextLCS.ToString();
                        oDsInput.Tables[0].Rows[0]["NEXT_LCS_REV_SER_ID"] = oCWTools.INextRevId;
                    }
                }

                oTools.Msg("");
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                oTools.Msg("");
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                ShowMessege(ex.Message, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnNxtLCS_Click", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
        }

        /// <summary>
        /// Turns the revision picked in the combo into its internal number (the INTERNAL_REV_NO
        /// value member). Int32.TryParse writes 0 when the text does not parse. When SelectedValue
        /// is null, for example with typed text or no data source, ToString throws and the field
        /// keeps its value.
        /// </summary>
        private void cmbNxtRevNo_Validated(object sender, EventArgs e)
        {
            try
            {
                if (cmbNxtRevNo.Text.Trim().Length > 0)
                {
                    Int32.TryParse(cmbNxtRevNo.SelectedValue.ToString(), out iNextLCSInternalRevNo);
                }
            }
            catch { }
        }

        private void ShowMessege(string sErr, MessageBoxIcon oIcon)
        {
            MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, oIcon);
        }

        /// <summary>
        /// Loads the series rows, ordered by internal number, into the DataSet passed in. Ids of 0
        /// or below query nothing and leave the DataSet as it was. A failed query is shown as a
        /// message, not thrown.
        /// </summary>
        private void CollectRevisionSeries(ref DataSet oDsRevSeries, int iRevisionId)
        {
            string sErr = string.Empty;
            string[] sSQL = new string[1];
            System.Text.StringBuilder sbSQL = new StringBuilder();
            try
            {
                if (iRevisionId > 0)
                {
                    sbSQL.Append("*, SELECT REV_SERIES_ID,INTERNAL_REV_NO,EXTERNAL_REV_NO,EXTERNAL_REV_NO_MINOR");
                    sbSQL.Append(" FROM REV_SERIES_DTL_MSTR " + " WHERE REV_SERIES_ID=" + iRevisionId);
                    sbSQL.Append(" ORDER BY INTERNAL_REV_NO ");
                    sSQL[0] = sbSQL.ToString();
                    if (oTools.GetData(oTools.Native, sSQL, ref oDsRevSeries, ref sErr) < 1)
                        throw (new ApplicationException("Failed to collect revision details.\n" + sErr));
                }
            }
            catch (Exception ex)
            {
                ShowMessege(ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                sErr = string.Empty;
                sSQL = null;
                sbSQL = null;
            }
        }

        /// <summary>
        /// Replaces the blank single-space format with the local date format on the first change.
        /// UpdateDocDetails uses this switch to tell a picked date from an untouched one.
        /// </summary>
        private void dtpRBOn_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                dtpRBOn.Format = DateTimePickerFormat.Custom;
                dtpRBOn.CustomFormat = oTools.sLocalDateFormat;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "dtpRBOn_ValueChanged", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
        }

        /// <summary>
        /// Clears the next-LCS choice. With both Tags null, the save paths send an empty LCS code
        /// and series id. The combo keeps its data source.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //Resets LCS
                txtNextLCS.Text = string.Empty;
                txtNextLCS.Tag = null;
                lblNextRevisionNo.Tag = null;
                cmbNxtRevNo.Text = string.Empty;

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnDelete_Click", this.Name, "WorkspaceCustomer");
                }
                catch { }
            

            }
        }

        private void txtClientComments_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shares its logic with rbFromWrench_CheckedChanged. Both read rbFromWrench, so whichever
        /// fires first leaves the same state. Switching to existing documents clears the text,
        /// while switching back to disk keeps it.
        /// </summary>
        private void rbFromDisk_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbFromWrench.Checked)
                {
                    txtClientComments.AllowDrop = false;
                    txtClientComments.Text = "";
                }
                else
                {
                    txtClientComments.AllowDrop = true;
                }
            }
            catch { }
        }

        private void rbFromWrench_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbFromWrench.Checked)
                {
                    txtClientComments.AllowDrop = false;
                    txtClientComments.Text = "";
                }
                else
                {
                    txtClientComments.AllowDrop = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Takes only the first dropped file as the comment file. In single-row bulk mode the path
        /// is also stored in FILE_PATH.
        /// </summary>
        private void txtClientComments_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string[] FileList = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (FileList != null && FileList.Length != 0)
                {
                    txtClientComments.Text = FileList[0];
                    if (iCalledFromBulkUpdation == 1)
                    {
                        if (oDsInput != null && oDsInput.Tables.Count > 0)
                        {
                            oDsInput.Tables[0].Rows[0]["FILE_PATH"] = FileList[0].ToString();
                        }
                    }
                }
            }
           
            catch { }
        }

        /// <summary>
        /// Accepts only file-list drags, as a copy. Any other data shows the no-drop cursor.
        /// </summary>
        private void txtClientComments_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch { }
        }

        /// <summary>
        /// Clears the approval status code and description on screen. In oDsInput it clears them in
        /// every row marked SELECTED=1. When oDsInput is null or has no SELECTED column, the
        /// exception is ignored after the text boxes are already cleared.
        /// </summary>
        private void btnClearApprovalStatusCode_Click(object sender, EventArgs e)
        {
            try
            {
                txtApprovalStatusCode.Text = string.Empty;
                txtApprovalStatusCode.Tag = null;
                txtApprovalStatusDescr.Text = string.Empty;
                txtApprovalStatusDescr.Tag = null;

                DataRow[] dr = oDsInput.Tables[0].Select("SELECTED=1");
                if (dr != null && dr.Length > 0)
                {
                    for (int i = 0; i < dr.Length; i++)
                    {
                        dr[i]["APP_STAT_CODE"] = string.Empty;
                        dr[i]["DESCRIPTION"] = string.Empty;
                    }
                }
                oDsInput.Tables[0].AcceptChanges();
            }
            catch { }
        }
    }
}

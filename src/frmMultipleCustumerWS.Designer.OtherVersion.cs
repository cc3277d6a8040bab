/*
 * Builds the layout of a fixed-size dialog that lists items in a DevExpress grid and offers a side
 * panel for entering values to apply to them. InitializeComponent creates every control and then
 * suspends layout and begins initialization on the grid and its editors. It then binds each grid
 * column to a data field by FieldName and attaches editors and event handlers. Text, sizes and
 * positions come from the form's resource file through ApplyResources. It ends with EndInit and
 * ResumeLayout, in reverse order of the suspends, so the settings take effect together.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
namespace WorkspaceCustomer
{

    public partial class frmMultipleCustumerWS : System.Windows.Forms.Form
    {
        //Required by the Windows Form Designer
        private System.ComponentModel.Container components = null;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMultipleCustumerWS));

            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.gcMultipleSelect = new DevExpress.XtraGrid.GridControl();
            this.gvMultipleSelectionWS = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gclSlect = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rchkSlect = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gclTaskName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclDocNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclDocDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclASCInt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repBTNAppStatusInternal = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gclASCClnt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclASDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclRevReq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repChkRevReq = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gclClntRef = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repTXTClientRef = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gclRecBackOn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repDTPReceiveBack = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.gclARCDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repBtnARC = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gclStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclClientComments = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repBTNSelectFile = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gclcommentpurpose = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repBtnClientPurpose = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcNextLCS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcNextLCSDes = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repBtnNextLCS = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcNextRevId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcNextLCSUserRevNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repCmbNextLCSRev = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcNextIntRevNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcOverRidden = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclARCCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcRevReqTemp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcClientDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcExtRev = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcRevSeriesID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCC_IDCO_ID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclSheetNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.cmbNxtRevNo = new System.Windows.Forms.ComboBox();
            this.btnNxtLCS = new System.Windows.Forms.Button();
            this.lLblMore = new System.Windows.Forms.LinkLabel();
            this.lblNextRevisionNo = new System.Windows.Forms.Label();
            this.txtNextLCS = new System.Windows.Forms.TextBox();
            this.lblNextLCS = new System.Windows.Forms.Label();
            this.btnSelectPurpose = new System.Windows.Forms.Button();
            this.txtAssocPurpose = new System.Windows.Forms.TextBox();
            this.lblAssocPurpose = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnClcomments = new System.Windows.Forms.Button();
            this.txtClientComments = new System.Windows.Forms.TextBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.txtApprovalStatusDescr = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtApprovalStatusCodeClient = new System.Windows.Forms.TextBox();
            this.btnApprReq = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnApprovalStatusCode = new System.Windows.Forms.Button();
            this.lblARC = new System.Windows.Forms.Label();
            this.txtApprovalStatusCode = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkRevisionRquired = new System.Windows.Forms.CheckBox();
            this.txtCR = new System.Windows.Forms.TextBox();
            this.dtpRBOn = new System.Windows.Forms.DateTimePicker();
            this.txtARC = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ofAd = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnBulkUpdate = new System.Windows.Forms.ToolStripButton();
            this.tsbBtnSelect = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmIMatchFileName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIMatchDocNo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIMatchClientDocNo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIRule = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcMultipleSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMultipleSelectionWS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rchkSlect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBTNAppStatusInternal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repChkRevReq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTXTClientRef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDTPReceiveBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDTPReceiveBack.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBtnARC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBTNSelectFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBtnClientPurpose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBtnNextLCS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCmbNextLCSRev)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkSelectAll);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Controls.Add(this.gcMultipleSelect);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkSelectAll
            // 
            resources.ApplyResources(this.chkSelectAll, "chkSelectAll");
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.UseVisualStyleBackColor = true;
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // gcMultipleSelect
            // 
            resources.ApplyResources(this.gcMultipleSelect, "gcMultipleSelect");
            this.gcMultipleSelect.MainView = this.gvMultipleSelectionWS;
            this.gcMultipleSelect.Name = "gcMultipleSelect";
            this.gcMultipleSelect.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rchkSlect,
            this.repBTNSelectFile,
            this.repBTNAppStatusInternal,
            this.repBtnARC,
            this.repBtnNextLCS,
            this.repCmbNextLCSRev,
            this.repTXTClientRef,
            this.repBtnClientPurpose,
            this.repDTPReceiveBack,
            this.repChkRevReq});
            this.gcMultipleSelect.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMultipleSelectionWS});
            this.gcMultipleSelect.Click += new System.EventHandler(this.gcMultipleSelect_Click);
            // 
            // gvMultipleSelectionWS
            // 
            this.gvMultipleSelectionWS.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gclSlect,
            this.gclTaskName,
            this.gclDocNumber,
            this.gclDocDesc,
            this.gclASCInt,
            this.gclASCClnt,
            this.gclASDesc,
            this.gclRevReq,
            this.gclClntRef,
            this.gclRecBackOn,
            this.gclARCDesc,
            this.gclStatus,
            this.gclClientComments,
            this.gclcommentpurpose,
            this.gcNextLCS,
            this.gcNextLCSDes,
            this.gcNextRevId,
            this.gcNextLCSUserRevNo,
            this.gcNextIntRevNo,
            this.gcOverRidden,
            this.gclARCCode,
            this.gcRevReqTemp,
            this.gcClientDocNo,
            this.gcExtRev,
            this.gcRevSeriesID,
            this.gcCC_IDCO_ID,
            this.gclSheetNumber});
            this.gvMultipleSelectionWS.GridControl = this.gcMultipleSelect;
            this.gvMultipleSelectionWS.Name = "gvMultipleSelectionWS";
            this.gvMultipleSelectionWS.OptionsView.ColumnAutoWidth = false;
            this.gvMultipleSelectionWS.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gvMultipleSelectionWS.OptionsView.ShowGroupPanel = false;
            this.gvMultipleSelectionWS.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gvMultipleSelectionWS_RowClick);
            this.gvMultipleSelectionWS.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.gvMultipleSelectionWS_ShowGridMenu);
            this.gvMultipleSelectionWS.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvMultipleSelectionWS_FocusedRowChanged);
            // 
            // gclSlect
            // 
            resources.ApplyResources(this.gclSlect, "gclSlect");
            this.gclSlect.ColumnEdit = this.rchkSlect;
            this.gclSlect.FieldName = "ICHK";
            this.gclSlect.MinWidth = 25;
            this.gclSlect.Name = "gclSlect";
            this.gclSlect.OptionsColumn.AllowMove = false;
            this.gclSlect.OptionsColumn.AllowShowHide = false;
            this.gclSlect.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclSlect.OptionsColumn.ShowInCustomizationForm = false;
            this.gclSlect.OptionsFilter.AllowAutoFilter = false;
            this.gclSlect.OptionsFilter.AllowFilter = false;
            this.gclSlect.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // rchkSlect
            // 
            resources.ApplyResources(this.rchkSlect, "rchkSlect");
            this.rchkSlect.Name = "rchkSlect";
            this.rchkSlect.ValueChecked = 1;
            this.rchkSlect.ValueUnchecked = 0;
            this.rchkSlect.CheckStateChanged += new System.EventHandler(this.rchkSlect_CheckStateChanged);
            // 
            // gclTaskName
            // 
            resources.ApplyResources(this.gclTaskName, "gclTaskName");
            this.gclTaskName.FieldName = "TASK_NAME";
            this.gclTaskName.MinWidth = 100;
            this.gclTaskName.Name = "gclTaskName";
            this.gclTaskName.OptionsColumn.AllowEdit = false;
            this.gclTaskName.OptionsColumn.AllowFocus = false;
            this.gclTaskName.OptionsColumn.AllowMove = false;
            this.gclTaskName.OptionsColumn.AllowShowHide = false;
            this.gclTaskName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclTaskName.OptionsColumn.ShowInCustomizationForm = false;
            this.gclTaskName.OptionsFilter.AllowAutoFilter = false;
            this.gclTaskName.OptionsFilter.AllowFilter = false;
            this.gclTaskName.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gclDocNumber
            // 
            resources.ApplyResources(this.gclDocNumber, "gclDocNumber");
            this.gclDocNumber.FieldName = "DOC_NO";
            this.gclDocNumber.MinWidth = 120;
            this.gclDocNumber.Name = "gclDocNumber";
            this.gclDocNumber.OptionsColumn.AllowEdit = false;
            this.gclDocNumber.OptionsColumn.AllowFocus = false;
            this.gclDocNumber.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclDocNumber.OptionsFilter.AllowAutoFilter = false;
            this.gclDocNumber.OptionsFilter.AllowFilter = false;
            this.gclDocNumber.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gclDocDesc
            // 
            resources.ApplyResources(this.gclDocDesc, "gclDocDesc");
            this.gclDocDesc.FieldName = "DOC_DESCRIPTION";
            this.gclDocDesc.MinWidth = 120;
            this.gclDocDesc.Name = "gclDocDesc";
            this.gclDocDesc.OptionsColumn.AllowEdit = false;
            this.gclDocDesc.OptionsColumn.AllowFocus = false;
            this.gclDocDesc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclDocDesc.OptionsColumn.ShowInCustomizationForm = false;
            this.gclDocDesc.OptionsFilter.AllowAutoFilter = false;
            this.gclDocDesc.OptionsFilter.AllowFilter = false;
            this.gclDocDesc.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gclASCInt
            // 
            resources.ApplyResources(this.gclASCInt, "gclASCInt");
            this.gclASCInt.ColumnEdit = this.repBTNAppStatusInternal;
            this.gclASCInt.FieldName = "APP_STATUS_CODE";
            this.gclASCInt.MinWidth = 160;
            this.gclASCInt.Name = "gclASCInt";
            this.gclASCInt.OptionsColumn.ReadOnly = true;
            this.gclASCInt.OptionsFilter.AllowFilter = false;
            this.gclASCInt.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repBTNAppStatusInternal
            // 
            resources.ApplyResources(this.repBTNAppStatusInternal, "repBTNAppStatusInternal");
            this.repBTNAppStatusInternal.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repBTNAppStatusInternal.Name = "repBTNAppStatusInternal";
            this.repBTNAppStatusInternal.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repBTNAppStatusInternal_ButtonClick);
            // 
            // gclASCClnt
            // 
            resources.ApplyResources(this.gclASCClnt, "gclASCClnt");
            this.gclASCClnt.FieldName = "CLIENT_CODE";
            this.gclASCClnt.MinWidth = 200;
            this.gclASCClnt.Name = "gclASCClnt";
            this.gclASCClnt.OptionsColumn.AllowEdit = false;
            this.gclASCClnt.OptionsColumn.AllowFocus = false;
            this.gclASCClnt.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclASCClnt.OptionsFilter.AllowAutoFilter = false;
            this.gclASCClnt.OptionsFilter.AllowFilter = false;
            this.gclASCClnt.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gclASDesc
            // 
            resources.ApplyResources(this.gclASDesc, "gclASDesc");
            this.gclASDesc.FieldName = "DESCRIPTION";
            this.gclASDesc.MinWidth = 160;
            this.gclASDesc.Name = "gclASDesc";
            this.gclASDesc.OptionsColumn.AllowEdit = false;
            this.gclASDesc.OptionsColumn.AllowFocus = false;
            this.gclASDesc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclASDesc.OptionsColumn.ShowInCustomizationForm = false;
            this.gclASDesc.OptionsFilter.AllowAutoFilter = false;
            this.gclASDesc.OptionsFilter.AllowFilter = false;
            this.gclASDesc.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gclRevReq
            // 
            resources.ApplyResources(this.gclRevReq, "gclRevReq");
            this.gclRevReq.ColumnEdit = this.repChkRevReq;
            this.gclRevReq.FieldName = "REV_REQ_STATUS";
            this.gclRevReq.MinWidth = 110;
            this.gclRevReq.Name = "gclRevReq";
            this.gclRevReq.OptionsColumn.ShowInCustomizationForm = false;
            this.gclRevReq.OptionsFilter.AllowAutoFilter = false;
            this.gclRevReq.OptionsFilter.AllowFilter = false;
            this.gclRevReq.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.gclRevReq.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repChkRevReq
            // 
            resources.ApplyResources(this.repChkRevReq, "repChkRevReq");
            this.repChkRevReq.Name = "repChkRevReq";
            this.repChkRevReq.ValueChecked = 1;
            this.repChkRevReq.ValueUnchecked = 0;
            this.repChkRevReq.CheckStateChanged += new System.EventHandler(this.repChkRevReq_CheckStateChanged);
            this.repChkRevReq.Click += new System.EventHandler(this.repChkRevReq_Click);
            this.repChkRevReq.Enter += new System.EventHandler(this.repChkRevReq_Enter);
            this.repChkRevReq.MouseEnter += new System.EventHandler(this.repChkRevReq_MouseEnter);
            // 
            // gclClntRef
            // 
            resources.ApplyResources(this.gclClntRef, "gclClntRef");
            this.gclClntRef.ColumnEdit = this.repTXTClientRef;
            this.gclClntRef.FieldName = "CLIENT_REF";
            this.gclClntRef.MinWidth = 120;
            this.gclClntRef.Name = "gclClntRef";
            this.gclClntRef.OptionsFilter.AllowFilter = false;
            this.gclClntRef.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repTXTClientRef
            // 
            resources.ApplyResources(this.repTXTClientRef, "repTXTClientRef");
            this.repTXTClientRef.Name = "repTXTClientRef";
            // 
            // gclRecBackOn
            // 
            resources.ApplyResources(this.gclRecBackOn, "gclRecBackOn");
            this.gclRecBackOn.ColumnEdit = this.repDTPReceiveBack;
            this.gclRecBackOn.FieldName = "RECIVE_BACK_ON";
            this.gclRecBackOn.MinWidth = 120;
            this.gclRecBackOn.Name = "gclRecBackOn";
            this.gclRecBackOn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclRecBackOn.OptionsFilter.AllowAutoFilter = false;
            this.gclRecBackOn.OptionsFilter.AllowFilter = false;
            this.gclRecBackOn.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.gclRecBackOn.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repDTPReceiveBack
            // 
            this.repDTPReceiveBack.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.repDTPReceiveBack, "repDTPReceiveBack");
            this.repDTPReceiveBack.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repDTPReceiveBack.Buttons"))))});
            this.repDTPReceiveBack.DisplayFormat.FormatString = "dd-MM-yyyy HH:mm";
            this.repDTPReceiveBack.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.repDTPReceiveBack.EditFormat.FormatString = "dd-MM-yyyy HH:mm";
            this.repDTPReceiveBack.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.repDTPReceiveBack.Mask.EditMask = resources.GetString("repDTPReceiveBack.Mask.EditMask");
            this.repDTPReceiveBack.Name = "repDTPReceiveBack";
            this.repDTPReceiveBack.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repDTPReceiveBack.DateTimeChanged += new System.EventHandler(this.repDTPReceiveBack_DateTimeChanged);
            this.repDTPReceiveBack.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repDTPReceiveBack_EditValueChanging);
            // 
            // gclARCDesc
            // 
            resources.ApplyResources(this.gclARCDesc, "gclARCDesc");
            this.gclARCDesc.ColumnEdit = this.repBtnARC;
            this.gclARCDesc.FieldName = "APR_REQ_DESC";
            this.gclARCDesc.MinWidth = 120;
            this.gclARCDesc.Name = "gclARCDesc";
            this.gclARCDesc.OptionsColumn.ReadOnly = true;
            this.gclARCDesc.OptionsFilter.AllowFilter = false;
            this.gclARCDesc.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repBtnARC
            // 
            resources.ApplyResources(this.repBtnARC, "repBtnARC");
            this.repBtnARC.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repBtnARC.Name = "repBtnARC";
            this.repBtnARC.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repBtnARC_ButtonClick);
            // 
            // gclStatus
            // 
            resources.ApplyResources(this.gclStatus, "gclStatus");
            this.gclStatus.FieldName = "STATUS";
            this.gclStatus.MinWidth = 100;
            this.gclStatus.Name = "gclStatus";
            this.gclStatus.OptionsColumn.AllowEdit = false;
            this.gclStatus.OptionsColumn.AllowFocus = false;
            this.gclStatus.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gclStatus.OptionsFilter.AllowAutoFilter = false;
            this.gclStatus.OptionsFilter.AllowFilter = false;
            this.gclStatus.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gclClientComments
            // 
            resources.ApplyResources(this.gclClientComments, "gclClientComments");
            this.gclClientComments.ColumnEdit = this.repBTNSelectFile;
            this.gclClientComments.FieldName = "FILE_PATH";
            this.gclClientComments.Name = "gclClientComments";
            this.gclClientComments.OptionsColumn.ReadOnly = true;
            this.gclClientComments.OptionsFilter.AllowFilter = false;
            this.gclClientComments.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repBTNSelectFile
            // 
            resources.ApplyResources(this.repBTNSelectFile, "repBTNSelectFile");
            this.repBTNSelectFile.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repBTNSelectFile.Buttons"))))});
            this.repBTNSelectFile.Name = "repBTNSelectFile";
            this.repBTNSelectFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repBTNSelectFile_ButtonClick);
            // 
            // gclcommentpurpose
            // 
            resources.ApplyResources(this.gclcommentpurpose, "gclcommentpurpose");
            this.gclcommentpurpose.ColumnEdit = this.repBtnClientPurpose;
            this.gclcommentpurpose.FieldName = "COMMENTS_PURPOSE";
            this.gclcommentpurpose.Name = "gclcommentpurpose";
            this.gclcommentpurpose.OptionsFilter.AllowFilter = false;
            this.gclcommentpurpose.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repBtnClientPurpose
            // 
            resources.ApplyResources(this.repBtnClientPurpose, "repBtnClientPurpose");
            this.repBtnClientPurpose.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repBtnClientPurpose.Name = "repBtnClientPurpose";
            this.repBtnClientPurpose.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repBtnClientPurpose_ButtonClick);
            // 
            // gcNextLCS
            // 
            resources.ApplyResources(this.gcNextLCS, "gcNextLCS");
            this.gcNextLCS.FieldName = "NEXT_LCS";
            this.gcNextLCS.Name = "gcNextLCS";
            this.gcNextLCS.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gcNextLCSDes
            // 
            resources.ApplyResources(this.gcNextLCSDes, "gcNextLCSDes");
            this.gcNextLCSDes.ColumnEdit = this.repBtnNextLCS;
            this.gcNextLCSDes.FieldName = "STATUS_DESC";
            this.gcNextLCSDes.Name = "gcNextLCSDes";
            this.gcNextLCSDes.OptionsColumn.ReadOnly = true;
            this.gcNextLCSDes.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repBtnNextLCS
            // 
            resources.ApplyResources(this.repBtnNextLCS, "repBtnNextLCS");
            this.repBtnNextLCS.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repBtnNextLCS.Name = "repBtnNextLCS";
            this.repBtnNextLCS.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repBtnNextLCS_ButtonClick);
            // 
            // gcNextRevId
            // 
            this.gcNextRevId.FieldName = "NEXT_LCS_REV_SER_ID";
            this.gcNextRevId.Name = "gcNextRevId";
            this.gcNextRevId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gcNextLCSUserRevNo
            // 
            resources.ApplyResources(this.gcNextLCSUserRevNo, "gcNextLCSUserRevNo");
            this.gcNextLCSUserRevNo.ColumnEdit = this.repCmbNextLCSRev;
            this.gcNextLCSUserRevNo.FieldName = "NEXT_LCS_USER_REV_NO";
            this.gcNextLCSUserRevNo.Name = "gcNextLCSUserRevNo";
            this.gcNextLCSUserRevNo.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repCmbNextLCSRev
            // 
            resources.ApplyResources(this.repCmbNextLCSRev, "repCmbNextLCSRev");
            this.repCmbNextLCSRev.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repCmbNextLCSRev.Buttons"))))});
            this.repCmbNextLCSRev.Name = "repCmbNextLCSRev";
            this.repCmbNextLCSRev.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repCmbNextLCSRev.SelectedValueChanged += new System.EventHandler(this.repCmbNextLCSRev_SelectedValueChanged);
            // 
            // gcNextIntRevNo
            // 
            this.gcNextIntRevNo.FieldName = "NEXT_LCS_INT_REV_NO";
            this.gcNextIntRevNo.Name = "gcNextIntRevNo";
            this.gcNextIntRevNo.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gcOverRidden
            // 
            this.gcOverRidden.FieldName = "NEXT_REV_OVERRIDDEN";
            this.gcOverRidden.Name = "gcOverRidden";
            this.gcOverRidden.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gclARCCode
            // 
            resources.ApplyResources(this.gclARCCode, "gclARCCode");
            this.gclARCCode.FieldName = "APR_REQ_CODE";
            this.gclARCCode.Name = "gclARCCode";
            this.gclARCCode.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gcRevReqTemp
            // 
            resources.ApplyResources(this.gcRevReqTemp, "gcRevReqTemp");
            this.gcRevReqTemp.FieldName = "REV_REQ_STATUS_TEMP";
            this.gcRevReqTemp.Name = "gcRevReqTemp";
            this.gcRevReqTemp.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gcClientDocNo
            // 
            resources.ApplyResources(this.gcClientDocNo, "gcClientDocNo");
            this.gcClientDocNo.FieldName = "CLIENT_DOC_NO";
            this.gcClientDocNo.Name = "gcClientDocNo";
            this.gcClientDocNo.OptionsColumn.AllowEdit = false;
            // 
            // gcExtRev
            // 
            this.gcExtRev.FieldName = "USE_EXT_REV_SERIES";
            this.gcExtRev.Name = "gcExtRev";
            this.gcExtRev.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gcRevSeriesID
            // 
            this.gcRevSeriesID.FieldName = "REV_SERIES_ID";
            this.gcRevSeriesID.Name = "gcRevSeriesID";
            this.gcRevSeriesID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gcCC_IDCO_ID
            // 
            resources.ApplyResources(this.gcCC_IDCO_ID, "gcCC_IDCO_ID");
            this.gcCC_IDCO_ID.FieldName = "ITEM_ID";
            this.gcCC_IDCO_ID.Name = "gcCC_IDCO_ID";
            this.gcCC_IDCO_ID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gclSheetNumber
            // 
            resources.ApplyResources(this.gclSheetNumber, "gclSheetNumber");
            this.gclSheetNumber.FieldName = "SHEET_NO";
            this.gclSheetNumber.Name = "gclSheetNumber";
            this.gclSheetNumber.OptionsColumn.AllowEdit = false;
            this.gclSheetNumber.OptionsColumn.ReadOnly = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblMessage);
            this.groupBox2.Controls.Add(this.cmbNxtRevNo);
            this.groupBox2.Controls.Add(this.btnNxtLCS);
            this.groupBox2.Controls.Add(this.lLblMore);
            this.groupBox2.Controls.Add(this.lblNextRevisionNo);
            this.groupBox2.Controls.Add(this.txtNextLCS);
            this.groupBox2.Controls.Add(this.lblNextLCS);
            this.groupBox2.Controls.Add(this.btnSelectPurpose);
            this.groupBox2.Controls.Add(this.txtAssocPurpose);
            this.groupBox2.Controls.Add(this.lblAssocPurpose);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.btnClcomments);
            this.groupBox2.Controls.Add(this.txtClientComments);
            this.groupBox2.Controls.Add(this.btnApply);
            this.groupBox2.Controls.Add(this.txtApprovalStatusDescr);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtApprovalStatusCodeClient);
            this.groupBox2.Controls.Add(this.btnApprReq);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btnApprovalStatusCode);
            this.groupBox2.Controls.Add(this.lblARC);
            this.groupBox2.Controls.Add(this.txtApprovalStatusCode);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.chkRevisionRquired);
            this.groupBox2.Controls.Add(this.txtCR);
            this.groupBox2.Controls.Add(this.dtpRBOn);
            this.groupBox2.Controls.Add(this.txtARC);
            this.groupBox2.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // cmbNxtRevNo
            // 
            this.cmbNxtRevNo.BackColor = System.Drawing.SystemColors.Control;
            this.cmbNxtRevNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNxtRevNo.FormattingEnabled = true;
            resources.ApplyResources(this.cmbNxtRevNo, "cmbNxtRevNo");
            this.cmbNxtRevNo.Name = "cmbNxtRevNo";
            // 
            // btnNxtLCS
            // 
            resources.ApplyResources(this.btnNxtLCS, "btnNxtLCS");
            this.btnNxtLCS.Name = "btnNxtLCS";
            this.btnNxtLCS.UseVisualStyleBackColor = true;
            this.btnNxtLCS.Click += new System.EventHandler(this.btnNxtLCS_Click);
            // 
            // lLblMore
            // 
            resources.ApplyResources(this.lLblMore, "lLblMore");
            this.lLblMore.Name = "lLblMore";
            this.lLblMore.TabStop = true;
            this.lLblMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lLblMore_LinkClicked);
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
            // txtAssocPurpose
            // 
            resources.ApplyResources(this.txtAssocPurpose, "txtAssocPurpose");
            this.txtAssocPurpose.Name = "txtAssocPurpose";
            // 
            // lblAssocPurpose
            // 
            resources.ApplyResources(this.lblAssocPurpose, "lblAssocPurpose");
            this.lblAssocPurpose.Name = "lblAssocPurpose";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.Click += new System.EventHandler(this.label6_Click);
            // 
            // btnClcomments
            // 
            resources.ApplyResources(this.btnClcomments, "btnClcomments");
            this.btnClcomments.Name = "btnClcomments";
            this.btnClcomments.Click += new System.EventHandler(this.btnClcomments_Click);
            // 
            // txtClientComments
            // 
            resources.ApplyResources(this.txtClientComments, "txtClientComments");
            this.txtClientComments.Name = "txtClientComments";
            this.txtClientComments.ReadOnly = true;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // txtApprovalStatusDescr
            // 
            resources.ApplyResources(this.txtApprovalStatusDescr, "txtApprovalStatusDescr");
            this.txtApprovalStatusDescr.Name = "txtApprovalStatusDescr";
            this.txtApprovalStatusDescr.ReadOnly = true;
            this.txtApprovalStatusDescr.TextChanged += new System.EventHandler(this.txtApprovalStatusDescr_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // txtApprovalStatusCodeClient
            // 
            resources.ApplyResources(this.txtApprovalStatusCodeClient, "txtApprovalStatusCodeClient");
            this.txtApprovalStatusCodeClient.Name = "txtApprovalStatusCodeClient";
            this.txtApprovalStatusCodeClient.ReadOnly = true;
            this.txtApprovalStatusCodeClient.TextChanged += new System.EventHandler(this.txtApprovalStatusCodeClient_TextChanged);
            // 
            // btnApprReq
            // 
            resources.ApplyResources(this.btnApprReq, "btnApprReq");
            this.btnApprReq.Name = "btnApprReq";
            this.btnApprReq.Click += new System.EventHandler(this.btnApprReq_Click_1);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnApprovalStatusCode
            // 
            resources.ApplyResources(this.btnApprovalStatusCode, "btnApprovalStatusCode");
            this.btnApprovalStatusCode.Name = "btnApprovalStatusCode";
            this.btnApprovalStatusCode.Click += new System.EventHandler(this.btnApprovalStatusCode_Click_1);
            // 
            // lblARC
            // 
            resources.ApplyResources(this.lblARC, "lblARC");
            this.lblARC.Name = "lblARC";
            // 
            // txtApprovalStatusCode
            // 
            resources.ApplyResources(this.txtApprovalStatusCode, "txtApprovalStatusCode");
            this.txtApprovalStatusCode.Name = "txtApprovalStatusCode";
            this.txtApprovalStatusCode.ReadOnly = true;
            this.txtApprovalStatusCode.TextChanged += new System.EventHandler(this.txtApprovalStatusCode_TextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.Click += new System.EventHandler(this.label5_Click);
            // 
            // chkRevisionRquired
            // 
            resources.ApplyResources(this.chkRevisionRquired, "chkRevisionRquired");
            this.chkRevisionRquired.Name = "chkRevisionRquired";
            // 
            // txtCR
            // 
            resources.ApplyResources(this.txtCR, "txtCR");
            this.txtCR.Name = "txtCR";
            this.txtCR.TextChanged += new System.EventHandler(this.txtCR_TextChanged);
            // 
            // dtpRBOn
            // 
            resources.ApplyResources(this.dtpRBOn, "dtpRBOn");
            this.dtpRBOn.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpRBOn.Name = "dtpRBOn";
            // 
            // txtARC
            // 
            resources.ApplyResources(this.txtARC, "txtARC");
            this.txtARC.Name = "txtARC";
            this.txtARC.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnBulkUpdate,
            this.tsbBtnSelect});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbtnBulkUpdate
            // 
            resources.ApplyResources(this.tsbtnBulkUpdate, "tsbtnBulkUpdate");
            this.tsbtnBulkUpdate.Name = "tsbtnBulkUpdate";
            this.tsbtnBulkUpdate.Click += new System.EventHandler(this.tsbtnBulkUpdate_Click);
            // 
            // tsbBtnSelect
            // 
            this.tsbBtnSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmIMatchFileName,
            this.tsmIMatchDocNo,
            this.tsmIMatchClientDocNo,
            this.tsmIRule,
            this.tsmIHelp});
            resources.ApplyResources(this.tsbBtnSelect, "tsbBtnSelect");
            this.tsbBtnSelect.Name = "tsbBtnSelect";
            // 
            // tsmIMatchFileName
            // 
            this.tsmIMatchFileName.Name = "tsmIMatchFileName";
            resources.ApplyResources(this.tsmIMatchFileName, "tsmIMatchFileName");
            this.tsmIMatchFileName.Click += new System.EventHandler(this.tsmIMatchFileName_Click);
            // 
            // tsmIMatchDocNo
            // 
            this.tsmIMatchDocNo.Name = "tsmIMatchDocNo";
            resources.ApplyResources(this.tsmIMatchDocNo, "tsmIMatchDocNo");
            this.tsmIMatchDocNo.Click += new System.EventHandler(this.tsmIMatchDocNo_Click);
            // 
            // tsmIMatchClientDocNo
            // 
            this.tsmIMatchClientDocNo.Name = "tsmIMatchClientDocNo";
            resources.ApplyResources(this.tsmIMatchClientDocNo, "tsmIMatchClientDocNo");
            this.tsmIMatchClientDocNo.Click += new System.EventHandler(this.tsmIMatchClientDocNo_Click);
            // 
            // tsmIRule
            // 
            this.tsmIRule.Name = "tsmIRule";
            resources.ApplyResources(this.tsmIRule, "tsmIRule");
            this.tsmIRule.Click += new System.EventHandler(this.tsmIRule_Click);
            // 
            // tsmIHelp
            // 
            resources.ApplyResources(this.tsmIHelp, "tsmIHelp");
            this.tsmIHelp.Name = "tsmIHelp";
            this.tsmIHelp.Click += new System.EventHandler(this.tsmIHelp_Click);
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.btnSave);
            this.splitContainerMain.Panel1.Controls.Add(this.groupBox1);
            this.splitContainerMain.Panel1.Controls.Add(this.btnOK);
            this.splitContainerMain.Panel1.Controls.Add(this.btnExit);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.groupBox2);
            this.splitContainerMain.Panel2Collapsed = true;
            // 
            // frmMultipleCustumerWS
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMultipleCustumerWS";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMultipleCustumerWS_FormClosing);
            this.Load += new System.EventHandler(this.frmMultipleCustumerWS_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcMultipleSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMultipleSelectionWS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rchkSlect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBTNAppStatusInternal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repChkRevReq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTXTClientRef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDTPReceiveBack.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDTPReceiveBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBtnARC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBTNSelectFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBtnClientPurpose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBtnNextLCS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCmbNextLCSRev)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnSave;
        /// <summary>
        /// Placed in Panel2 of splitContainerMain, which starts collapsed, so this panel stays
        /// hidden until code expands it.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// MainView is gvMultipleSelectionWS, and it owns all ten repository editors used by the
        /// columns.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcMultipleSelect;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMultipleSelectionWS;
        /// <summary>
        /// Bound to ICHK through rchkSlect; it cannot be moved, hidden, sorted or filtered.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gclSlect;
        /// <summary>
        /// DropDownList style, so the user can only pick an existing entry.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbNxtRevNo;
        private System.Windows.Forms.Button btnNxtLCS;
        private System.Windows.Forms.LinkLabel lLblMore;
        private System.Windows.Forms.Label lblNextRevisionNo;
        private System.Windows.Forms.TextBox txtNextLCS;
        private System.Windows.Forms.Label lblNextLCS;
        private System.Windows.Forms.Button btnSelectPurpose;
        private System.Windows.Forms.TextBox txtAssocPurpose;
        private System.Windows.Forms.Label lblAssocPurpose;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnClcomments;
        /// <summary>
        /// Read-only; its text is set by code, not typed.
        /// </summary>
        private System.Windows.Forms.TextBox txtClientComments;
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
        /// <summary>
        /// Created here with no properties set, so every option must be set before it is shown.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog ofAd;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.CheckBox chkSelectAll;
        /// <summary>
        /// Writes 1 when checked and 0 when unchecked into the ICHK field, so that field must
        /// accept these integers.
        /// </summary>
        private RepositoryItemCheckEdit rchkSlect;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbtnBulkUpdate;
        private System.Windows.Forms.ToolStripDropDownButton tsbBtnSelect;
        private System.Windows.Forms.ToolStripMenuItem tsmIMatchFileName;
        private System.Windows.Forms.ToolStripMenuItem tsmIMatchDocNo;
        private System.Windows.Forms.ToolStripMenuItem tsmIMatchClientDocNo;
        private System.Windows.Forms.ToolStripMenuItem tsmIRule;
        private System.Windows.Forms.ToolStripMenuItem tsmIHelp;
        private DevExpress.XtraGrid.Columns.GridColumn gclTaskName;
        private DevExpress.XtraGrid.Columns.GridColumn gclDocNumber;
        private DevExpress.XtraGrid.Columns.GridColumn gclDocDesc;
        /// <summary>
        /// Read-only column; its value changes only through the button of repBTNAppStatusInternal.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gclASCInt;
        private DevExpress.XtraGrid.Columns.GridColumn gclASCClnt;
        private DevExpress.XtraGrid.Columns.GridColumn gclASDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gclRevReq;
        private DevExpress.XtraGrid.Columns.GridColumn gclClntRef;
        private DevExpress.XtraGrid.Columns.GridColumn gclRecBackOn;
        private DevExpress.XtraGrid.Columns.GridColumn gclARCDesc;
        private DevExpress.XtraGrid.Columns.GridColumn gclStatus;
        private DevExpress.XtraGrid.Columns.GridColumn gclClientComments;
        private DevExpress.XtraGrid.Columns.GridColumn gclcommentpurpose;
        /// <summary>
        /// Panel1 holds the grid group and the OK, Exit and Save buttons.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private RepositoryItemButtonEdit repBTNAppStatusInternal;
        private RepositoryItemButtonEdit repBtnARC;
        /// <summary>
        /// Has two buttons, the second of a predefined kind read from resources, and both raise the
        /// same ButtonClick handler.
        /// </summary>
        private RepositoryItemButtonEdit repBTNSelectFile;
        private RepositoryItemButtonEdit repBtnClientPurpose;
        /// <summary>
        /// Shows and edits RECIVE_BACK_ON as dd-MM-yyyy HH:mm and does not accept a null entry.
        /// </summary>
        private RepositoryItemDateEdit repDTPReceiveBack;
        /// <summary>
        /// Like gcNextIntRevNo, gcNextRevId, gcExtRev and gcRevSeriesID, it gets no resource
        /// settings and is excluded from the customization form.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gcOverRidden;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextIntRevNo;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextLCSDes;
        private RepositoryItemButtonEdit repBtnNextLCS;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextLCS;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextRevId;
        private DevExpress.XtraGrid.Columns.GridColumn gcNextLCSUserRevNo;
        private DevExpress.XtraGrid.Columns.GridColumn gclARCCode;
        /// <summary>
        /// HideTextEditor means the rev number can only be chosen from the list, never typed.
        /// </summary>
        private RepositoryItemComboBox repCmbNextLCSRev;
        private DevExpress.XtraGrid.Columns.GridColumn gcRevReqTemp;
        /// <summary>
        /// Stores 1 or 0 in REV_REQ_STATUS, and four of its events are handled.
        /// </summary>
        private RepositoryItemCheckEdit repChkRevReq;
        private DevExpress.XtraGrid.Columns.GridColumn gcClientDocNo;
        private DevExpress.XtraGrid.Columns.GridColumn gcExtRev;
        private System.Windows.Forms.Label lblMessage;
        private DevExpress.XtraGrid.Columns.GridColumn gcRevSeriesID;
        /// <summary>
        /// Bound to the ITEM_ID field.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gcCC_IDCO_ID;
        private DevExpress.XtraGrid.Columns.GridColumn gclSheetNumber;
        /// <summary>
        /// Plain text editor for the editable CLIENT_REF column.
        /// </summary>
        private RepositoryItemTextEdit repTXTClientRef;
    }

}

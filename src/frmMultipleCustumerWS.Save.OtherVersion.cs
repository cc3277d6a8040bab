/*
 * Saves the approval status code, receive-back date, client reference and client comments entered
 * in the multi-row customer workspace grid (oDsSelected), for documents or for tasks, and then
 * sends the follow-up mail and notification. In task mode the checked rows are validated, their
 * linked documents are read with one two-statement batch and handed to AddTskDocClientComment;
 * otherwise each grid row is validated, its comment file or associated document is attached, and a
 * workspace update is posted for it through cTransmittal. Each row's outcome is written to its
 * STATUS column, and rows that finish are flagged in IS_SUCCESS, which drives the
 * document-modification mail and the client-comment notification. A progress bar advances per
 * saved row and is hidden on every exit. When the notification succeeds, the form re-initialises
 * itself, clears the attached file paths and item ids, and closes if the caller passed the OK
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Shared;
using DevExpress.XtraEditors;
using System.Globalization;
using Nucleus_GateWay;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Utilities;
using System.Data.SqlClient;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {
        #region Private Methods
        /// <summary>
        /// Runs the whole save for the grid. sEvent is only compared, case-insensitively, with "OK"
        /// at the end to decide whether the form closes after a successful save. The method reads
        /// the form fields oDsSelected, iCalledForTask, iCalledForDocument, ICalledFrom and
        /// oDsRoutData, and writes iAppStatusPercentage plus the grid's STATUS, IS_SUCCESS and
        /// association columns.
        /// </summary>
        private void SaveASCToSelectedDoc(string sEvent)
        {
            #region Variables
            // iRetVal holds the return code of the latest call, with 1 meaning success; it is
            // shared across rows and steps, which is why it is reset to -1 before the mail and
            // notification stage.
            int iRetVal = -1, iRevReq = 0;
            // These flags are out values of GetUserAccessibility on the document upload path; of
            // them only iClientupdate is read afterwards, to require read-write rights on client
            // comments.
            int iIsReceview = 0, iAuthorUpdate = 0;
            int iIsOCR = 0, iIsRevReqReason = 0;
            int iCheckOCR = 0, iClientupdate = 0;
            int iIsRevisionReq = 0, iOCRSTatus = 0;
            int iApprovalStat = -1, iIsRecDateEditable = 0;
            // Progress position and per-row increment, both on a 0 to 100 scale; both are
            // recomputed from the number of checked rows before the bar is first shown.
            int iProgressValue = 5, iProgressStep = 1;
            // Inputs for the association rows built when a grid row carries an ITEM_ID; they are
            // reset to zero for every such row, and RUN_ID, ROUTING_ID and ROUTING_SUB_ID keep
            // that zero.
            int iItemID = 0, iDocId = 0, iRevNo = 0, intRev_No = 0, iAssoType = 0;
            int iFileId = 0, iRunId = 0, iRoutingId = 0, iRoutingSubId = 0;
            string sErrorMsg = string.Empty;
            string sAppReqCode = string.Empty;
            string strAppStatusCode = string.Empty;
            string strClientRef = string.Empty;
            string strCommentsPurpose = string.Empty;
            string sSheetNo = string.Empty;
            string strFileName = string.Empty;
            string strtrClientReposPath = string.Empty;
            // Two-statement batch for oTools.GetData in task mode: the first statement yields the
            // task documents, the second the minimum internal revision per revision series.
            string[] sSQL = new string[2];
            string[] strWBSArr = new string[2];
            DataRow[] drSelected = null;
            DataSet oSelDS = null;
            DataSet oDSCW = null;
            DataTable dtSourceData = null;
            DataRow drRow = null;
            #endregion
            #region Class objects
            // Each helper is built on the form's shared oTools, passed by reference. oDocTools and
            // oDocClientTools are two separate DocumentTools instances, so the iClientcomment flag
            // set later applies to oDocTools only.
            Nucleus_GateWay.cWorkBreakdownStructure oWBS = new Nucleus_GateWay.cWorkBreakdownStructure(ref oTools);
            Workflow.cWorkFlow oWorkFlow = new Workflow.cWorkFlow(ref oTools);
            Utilities.DocumentTools oDocTools = new Utilities.DocumentTools(ref oTools);
            Utilities.WBSPublicTools oWBSPublicTools = new Utilities.WBSPublicTools(ref oTools);
            CWTools oCW = new CWTools(ref oTools);
            DocumentTools oDocClientTools = new DocumentTools(ref oTools);
            #endregion
            try
            {
                #region Initialisation
                // Nothing to save when the grid data set is missing or has no rows; the finally
                // block still runs and hides the progress bar.
                if (oDsSelected == null || oDsSelected.Tables.Count == 0 || oDsSelected.Tables[0].Rows.Count == 0)
                    return;
                //To track progress of attachments uploads
                if (oDsSelected.Tables[0].Select("ICHK=1").Length > 0)
                    iProgressStep = 100 / oDsSelected.Tables[0].Select("ICHK=1").Length + 1;
                // The step is (100 / checked rows) + 1 by operator precedence: 3 checked rows give
                // 33 + 1 = 34, 150 rows give 0 + 1 = 1, and a single checked row gives 100 + 1 =
                // 101.
                if (iProgressStep == 0)
                    iProgressStep = 1;
                iProgressValue = iProgressStep;
                // A value above 100 is pulled back to 80 because the bar is driven on a 0 to 100
                // scale; with one checked row the bar therefore opens at 80 instead of 101.
                if (iProgressValue > 100)
                {
                    iProgressValue = 80;
                }
                progressBar1.Value = iProgressValue;
                progressBar1.Visible = true;
                progressBar1.BringToFront();

                #endregion

                // All saving runs only when at least one row is checked (ICHK = 1); with no
                // checked row, message M_2824 is shown and nothing is written.
                if (oDsSelected.Tables[0].Select("ICHK = 1").Length > 0)
                {
                    //For DocModification mail
                    if (!oDsSelected.Tables[0].Columns.Contains("DOC_ID_ASSO")) { oDsSelected.Tables[0].Columns.Add("DOC_ID_ASSO"); }
                    // DOC_ID_ASSO, DOC_NO_ASSO and PARENT_DOC_NO are filled per row after a
                    // successful document or task update and are read by the document-modification
                    // mail step after the loop; when the grid lacks them they are added here as
                    // untyped columns.
                    if (!oDsSelected.Tables[0].Columns.Contains("DOC_NO_ASSO")) { oDsSelected.Tables[0].Columns.Add("DOC_NO_ASSO"); }
                    if (!oDsSelected.Tables[0].Columns.Contains("PARENT_DOC_NO")) { oDsSelected.Tables[0].Columns.Add("PARENT_DOC_NO"); }

                    // oWorkSpaceDS and oRow are reused for every row's workspace update.
                    // oDsTaskData is declared at this level because the mail step after the loop
                    // reads it in task mode.
                    Nucleus_GateWay.cTransmittal oTransmittal = new Nucleus_GateWay.cTransmittal(ref oTools);
                    System.Data.DataSet oWorkSpaceDS = new DataSet();
                    System.Data.DataRow oRow = null;

                    string strErrMsg = string.Empty;

                    DataSet oDsTaskData = new DataSet();

                    // Task mode saves all checked tasks in one batch instead of row by row:
                    // invalid rows are only marked in STATUS, the ids of valid tasks feed one
                    // query, and AddTskDocClientComment does the saving with the query result.
                    if (iCalledForTask == 1)
                    {
                        //For task level
                        string taskIds = string.Empty;
                        // Seeding the list with -99 keeps the IN clause syntactically valid even
                        // when every row fails validation; each valid task id is appended as
                        // ",id", so tasks 12 and 40 give "-99,12,40".
                        taskIds = "-99";
                        drSelected = oDsSelected.Tables[0].Select("ICHK=1 ");

                        if (drSelected.Length == 0) MessageBox.Show(WMsg.MsgManager.GetMessage("M_4558"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        #region Status column
                        //Added column for status                       
                        if (oDsSelected.Tables[0].Columns.Contains("IS_SUCCESS")) oDsSelected.Tables[0].Columns.Remove("IS_SUCCESS");
                        // IS_SUCCESS is dropped and re-added as an int column so no flag from an
                        // earlier save survives; the mail and notification steps after the loop
                        // select on IS_SUCCESS = 1.
                        oDsSelected.Tables[0].Columns.Add("IS_SUCCESS", typeof(int));
                        //For DocModification mail
                        if (!oDsSelected.Tables[0].Columns.Contains("DOC_ID_ASSO")) oDsSelected.Tables[0].Columns.Add("DOC_ID_ASSO", typeof(int));

                        // Validation order per checked row: approval status code, receive-back
                        // date, client reference up to 128 characters, comments purpose up to 63
                        // characters. The first failure is written to STATUS and that task is left
                        // out of the query; only rows passing all four add their TASK_ID.
                        for (int rw = 0; rw < drSelected.Length; rw++)
                        {
                            if (drSelected[rw]["APP_STATUS_CODE"].ToString() == string.Empty)
                            {
                                drSelected[rw]["STATUS"] = "Please select Approval Status Code(Internal)";
                            }
                            else if (drSelected[rw]["RECIVE_BACK_ON"].ToString() == "")
                            {
                                drSelected[rw]["STATUS"] = "Receive Back Date should not Empty.";
                            }
                            else if (drSelected[rw]["CLIENT_REF"].ToString().Length > 128)
                            {
                                drSelected[rw]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                iRetVal = -1;
                            }
                            else if (drSelected[rw]["COMMENTS_PURPOSE"].ToString().Length > 63)
                            {
                                drSelected[rw]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                iRetVal = -1;
                            }
                            else //Add taskids for tasklevel status update
                                taskIds += "," + drSelected[rw]["TASK_ID"].ToString();
                        }
                        if (taskIds.Trim().Length <= 0) { oDsSelected.AcceptChanges(); return; }
                        // Reads every document linked to the valid tasks (OBJECT_TYPE 0, LINK_TYPE
                        // 0) with its order number and the task's release date. When the
                        // document's level has no default comment key (null or 0), the document's
                        // own GENO_KEY and revision series and its level's ADD_AS_RELEASED and
                        // GENO_CORRES are used; otherwise these come from the level row DP1 that
                        // the default key points to. DOC_ID_ASSO, DOC_NO_ASSO and IS_SUCCESS start
                        // as 0 or empty, and the mail step reads them from this table.
                        sSQL[0] = string.Format(@"*,SELECT DOC_INFO.IDOC_ID, DOC_INFO.INT_REV_NO,DOC_INFO.REV_SERIES_ID, DOC_INFO.GENO_KEY, DOC_INFO.APP_STAT_CODE,WO.TASK_ID
                                                ,CASE WHEN ISNULL(DP_LEVEL_DOC.DEF_GENO_KEY_COMMENT,0)=0 THEN DOC_INFO.GENO_KEY ELSE DP_LEVEL_DOC.DEF_GENO_KEY_COMMENT END DEF_GENO_KEY_COMMENT
                                                ,CASE WHEN ISNULL(DP_LEVEL_DOC.DEF_GENO_KEY_COMMENT,0)=0 THEN DP_LEVEL_DOC.ADD_AS_RELEASED ELSE DP1.ADD_AS_RELEASED END ADD_AS_RELEASED
                                                ,CASE WHEN ISNULL(DP_LEVEL_DOC.DEF_GENO_KEY_COMMENT,0)=0 THEN DOC_INFO.REV_SERIES_ID ELSE DP1.REVISION_SERIES_ID END DEF_REV_SERIES_ID
                                                ,CASE WHEN ISNULL(DP_LEVEL_DOC.DEF_GENO_KEY_COMMENT,0)=0 THEN DP_LEVEL_DOC.GENO_CORRES ELSE DP1.GENO_CORRES END GENO_CORRES
                                                ,DOC_INFO.SHEET_NO,DOC_INFO.NO_OF_SHEETS,DOC_INFO.SHEET_SIZE,DOC_INFO.ORDER_ID,DOC_INFO.VERSION_NO, 0 as WRENCH_DOC_ID
                                                ,OM.ORDER_NO ,WD.RELEASED_ON, 0 as DOC_ID_ASSO,'' as DOC_NO_ASSO,DOC_INFO.DOC_NO AS PARENT_DOC_NO,0 as IS_SUCCESS
                                                FROM DOC_INFO 
                                                INNER JOIN WBS_OBJECTS WO ON DOC_INFO.IDOC_ID = WO.OBJECT_ID AND WO.OBJECT_TYPE=0 
                                                INNER JOIN DP_LEVEL_DOC ON DP_LEVEL_DOC.GENO_KEY = DOC_INFO.GENO_KEY
                                                INNER JOIN WBS_DETAILS WD ON WD.TASK_ID=WO.TASK_ID 
                                                LEFT JOIN ORDER_MASTER OM ON OM.ORDER_ID=DOC_INFO.ORDER_ID 
                                                LEFT JOIN DP_LEVEL_DOC DP1 ON DP1.GENO_KEY = DP_LEVEL_DOC.DEF_GENO_KEY_COMMENT
                                                WHERE  OBJECT_TYPE =0 AND LINK_TYPE = 0 AND WO.TASK_ID IN({0})"
                                                    , taskIds);

                        //Get Min Int rev_no
                        sSQL[1] = string.Format(@"*, SELECT REV_SERIES_ID, MIN(INTERNAL_REV_NO) AS INTERNAL_REV_NO 
	                                                FROM REV_SERIES_DTL_MSTR
	                                                GROUP BY REV_SERIES_ID");
                        // Both statements run in one GetData call against oTools.Native; Tables[0]
                        // is read as the document list and Tables[1] as the revision minima. A
                        // failed call throws, which the outer catch shows and logs, ending the
                        // whole save.
                        iRetVal = oTools.GetData(oTools.Native, sSQL, ref oDsTaskData, ref sErrorMsg);
                        if (iRetVal != 1) throw new Exception(sErrorMsg);

                        // Stops without saving when no data set comes back, when the revision
                        // series table is empty, or when there are at most two tables and the
                        // document table is empty; no task documents means nothing to comment on.
                        if (oDsTaskData == null || (oDsTaskData.Tables.Count <= 2 && oDsTaskData.Tables[0].Rows.Count == 0) || oDsTaskData.Tables[1].Rows.Count == 0)
                            return;

                        //Running the progress bar
                        iProgressValue = iProgressValue + iProgressStep;
                        // One step of progress for the query; the same cap at 80 keeps the value
                        // within the bar's range.
                        if (iProgressValue > 100)
                        {
                            iProgressValue = 80;
                        }
                        progressBar1.Value = iProgressValue;

                        // AddTskDocClientComment receives the query results together with the
                        // current progress position and step. Any result other than 1 ends the
                        // save here, before the mail and notifications, with the finally block
                        // hiding the bar.
                        iRetVal = AddTskDocClientComment(oDsTaskData, iProgressValue, iProgressStep);
                        if (iRetVal != 1) return;
                        // Commits the STATUS messages written during task validation so the grid
                        // no longer shows them as pending changes.
                        oDsSelected.AcceptChanges();
                        #endregion
                    }
                    else
                    {
                        // Document mode walks every grid row, not only the checked ones, so
                        // unchecked rows also receive a STATUS message.
                        for (int iRow = 0; iRow < oDsSelected.Tables[0].Rows.Count; iRow++)
                        {
                            // iAppStatusPercentage is a form field; a blank or non-numeric
                            // APP_STATUS_PERCENT leaves it at 0, and the value becomes
                            // WORK_PERCENT of this row's workspace update.
                            int.TryParse(oDsSelected.Tables[0].Rows[iRow]["APP_STATUS_PERCENT"].ToString(), out iAppStatusPercentage);
                            // This placeholder stays visible when a later step fails without
                            // writing a message, for example when AddAssoDocument fails and
                            // returns an empty error text.
                            oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Processing...";

                            // A missing status code and a missing receive-back date are reported
                            // for every row, checked or not, before the row's check box is even
                            // looked at.
                            if (oDsSelected.Tables[0].Rows[iRow]["APP_STATUS_CODE"].ToString() == string.Empty)
                            {
                                oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Please select Approval Status Code(Internal)";
                            }
                            else if (oDsSelected.Tables[0].Rows[iRow]["RECIVE_BACK_ON"].ToString() == "")
                            {
                                oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Receive Back Date should not Empty.";
                            }
                            else if (int.Parse(oDsSelected.Tables[0].Rows[iRow]["ICHK"].ToString()) == 1 && oDsSelected.Tables[0].Rows[iRow]["RECIVE_BACK_ON"].ToString() != "")
                            {
                                //To track progress of attachments uploads
                                if (iProgressValue > 100)
                                {
                                    iProgressValue = 80;
                                }

                                // The bar shows the position reached before this row; it advances
                                // only after a successful workspace update further down.
                                progressBar1.Value = iProgressValue;
                                progressBar1.Visible = true;
                                strClientRef = oDsSelected.Tables[0].Rows[iRow]["CLIENT_REF"].ToString();
                                strCommentsPurpose = oDsSelected.Tables[0].Rows[iRow]["COMMENTS_PURPOSE"].ToString();
                                // Document rows: the receive-back date is validated for the
                                // document first, then the reference and purpose lengths, then
                                // either the ITEM_ID association or the FILE_PATH upload, and only
                                // then the status update.
                                if (iCalledForDocument == 1)
                                {
                                    // The raw grid text of RECIVE_BACK_ON is passed here, whereas
                                    // the workspace update later sends it reformatted. A failed
                                    // check writes the returned message to STATUS and moves on to
                                    // the next row.
                                    iRetVal = oCW.Validate_ClientCommentDate(Enumerators.ObjectType.Document, int.Parse(oDsSelected.Tables[0].Rows[iRow]["IDOC_ID"].ToString()), oDsSelected.Tables[0].Rows[iRow]["RECIVE_BACK_ON"].ToString(), ref sErrorMsg);
                                    if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }
                                    if (strClientRef.Length > 128)
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                        iRetVal = -1; continue;
                                    }
                                    if (strCommentsPurpose.Length > 63)
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                        iRetVal = -1; continue;
                                    }
                                    // A non-null ITEM_ID means an existing document was picked as
                                    // the client comment: it is linked to the row's document as an
                                    // association instead of uploading a file, and FILE_PATH is
                                    // not looked at for this row.
                                    if (oDsSelected.Tables[0].Rows[iRow]["ITEM_ID"] != DBNull.Value)
                                    {
                                        #region "Client Comments association"

                                        // Reset for every association so values from the previous
                                        // row never leak into this one.
                                        iItemID = 0;
                                        sSheetNo = "0";
                                        iRevNo = 0;
                                        intRev_No = 0;
                                        iAssoType = 0;
                                        iDocId = 0;
                                        iFileId = 0;
                                        iRunId = 0;
                                        iRoutingId = 0;
                                        iRoutingSubId = 0;
                                        int iDocRevNo = 0;
                                        strFileName = string.Empty;
                                        string sAssoPurpose = string.Empty;
                                        System.Data.DataSet oAddAssoDS = null;
                                        int iProcessId = 1;
                                        Nucleus_GateWay.cDocument oCDoc = new Nucleus_GateWay.cDocument(ref oTools);

                                        //Schema update to add association
                                        if (oCDoc.GetSchemaAddAssoDocument(ref oAddAssoDS, ref strErrMsg) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                                        {
                                            // A schema failure is not handled per row: it throws
                                            // out of the loop, so the remaining rows are not
                                            // processed and no mail or notification is sent.
                                            throw new Exception(strErrMsg);
                                        }

                                        // The main document of the association is the row's own
                                        // IDOC_ID.
                                        iDocId = int.Parse(oDsSelected.Tables[0].Rows[iRow]["IDOC_ID"].ToString());

                                        DataSet oDsDocInfo;
                                        oDsDocInfo = new DataSet();
                                        List<Shared.NucleusEnumerators.Document.DocumentProperties> lstDocProperties = new List<Shared.NucleusEnumerators.Document.DocumentProperties>();
                                        lstDocProperties.Add(Shared.NucleusEnumerators.Document.DocumentProperties.All);

                                        //get revisionno
                                        if (oCDoc.GetDocumentDetails(iDocId, -1, lstDocProperties, ref oDsDocInfo, ref strErrMsg) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                                        {
                                            throw new Exception(strErrMsg);
                                        }

                                        // The main document's current internal revision, read from
                                        // the first row of the details table, goes into
                                        // MAIN_DOC_REV_NO; Convert.ToInt32 throws if that value is
                                        // blank, which ends the save.
                                        iDocRevNo = System.Convert.ToInt32(oDsDocInfo.Tables[0].Rows[0]["INT_REV_NO"].ToString());

                                        //Create asso row
                                        DataRow oAddAssoMainRow = null;
                                        // INPUT_MAIN holds one row for the main document; the
                                        // attachment row below carries the same PROCESS_ID of 1,
                                        // so both rows go to AddAssoDocument in one data set.
                                        oAddAssoMainRow = oAddAssoDS.Tables["INPUT_MAIN"].NewRow();
                                        oAddAssoMainRow["PROCESS_ID"] = iProcessId;
                                        oAddAssoMainRow["MAIN_DOC_ID"] = iDocId;
                                        oAddAssoMainRow["MAIN_DOC_REV_NO"] = iDocRevNo;
                                        oAddAssoDS.Tables["INPUT_MAIN"].Rows.Add(oAddAssoMainRow);
                                        oAddAssoDS.AcceptChanges();

                                        // ITEM_ID is the document being attached; its details
                                        // supply the file name, file id and description of the
                                        // attachment row.
                                        iItemID = System.Convert.ToInt32(oDsSelected.Tables[0].Rows[iRow]["ITEM_ID"].ToString());

                                        //get docinfo details
                                        oDsDocInfo = new DataSet();
                                        lstDocProperties = new List<Shared.NucleusEnumerators.Document.DocumentProperties>();
                                        lstDocProperties.Add(Shared.NucleusEnumerators.Document.DocumentProperties.All);
                                        if (oCDoc.GetDocumentDetails(iItemID, -1, lstDocProperties, ref oDsDocInfo, ref strErrMsg) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                                        {
                                            throw new Exception(strErrMsg);
                                        }

                                        //Create doc attachments row
                                        iAssoType = (int)Shared.NucleusEnumerators.DocumentAssociationType.DOCCOMMENTFROMCUSTOMERWORKSPACE;
                                        // Sheet number, version and internal revision of the
                                        // attached document fall back to "0" or 0 when the column
                                        // is null.
                                        sSheetNo = oDsDocInfo.Tables[0].Rows[0]["SHEET_NO"] == DBNull.Value ? "0" : oDsDocInfo.Tables[0].Rows[0]["SHEET_NO"].ToString();
                                        iRevNo = oDsDocInfo.Tables[0].Rows[0]["VERSION_NO"] == DBNull.Value ? 0 : Convert.ToInt32(oDsDocInfo.Tables[0].Rows[0]["VERSION_NO"].ToString());
                                        intRev_No = oDsDocInfo.Tables[0].Rows[0]["INT_REV_NO"] == DBNull.Value ? 0 : Convert.ToInt32(oDsDocInfo.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                                        strFileName = oDsDocInfo.Tables[0].Rows[0]["ORIGINAL_F_NAME"].ToString();
                                        // FILE_ID must hold a number: a null value turns into an
                                        // empty string and Convert.ToInt32 throws on it, ending
                                        // the whole save through the outer catch.
                                        iFileId = Convert.ToInt32(oDsDocInfo.Tables[0].Rows[0]["FILE_ID"].ToString());
                                        DataRow oAddAssoRow = null;
                                        oAddAssoRow = oAddAssoDS.Tables["INPUT_DOC_ATTACHMENTS"].NewRow();
                                        oAddAssoRow["PROCESS_ID"] = iProcessId;
                                        // The association type marks the link as
                                        // DOCCOMMENTFROMCUSTOMERWORKSPACE, tying the attached
                                        // document to the main one as its client comment.
                                        oAddAssoRow["ASSO_TYPE"] = iAssoType;
                                        oAddAssoRow["FILE_NAME"] = strFileName;

                                        oAddAssoRow["FILE_TYPE"] = string.Empty;
                                        oAddAssoRow["FILE_ID"] = iFileId;

                                        oAddAssoRow["DESCRIPTION"] = oDsDocInfo.Tables[0].Rows[0]["DOC_DESCRIPTION"].ToString();
                                        // ASSO_PURPOSE and FILE_TYPE are sent empty, and RUN_ID,
                                        // ROUTING_ID and ROUTING_SUB_ID as 0, for this
                                        // association.
                                        oAddAssoRow["ASSO_PURPOSE"] = sAssoPurpose;
                                        oAddAssoRow["RUN_ID"] = iRunId;
                                        oAddAssoRow["ROUTING_ID"] = iRoutingId;
                                        oAddAssoRow["ROUTING_SUB_ID"] = iRoutingSubId;
                                        oAddAssoDS.Tables["INPUT_DOC_ATTACHMENTS"].Rows.Add(oAddAssoRow);
                                        oAddAssoDS.AcceptChanges();

                                        // Unlike the schema and detail reads, a failed association
                                        // only marks the row (when a message came back) and skips
                                        // the workspace update for it; the loop carries on with
                                        // the next row.
                                        if (oCDoc.AddAssoDocument(ref oAddAssoDS, ref strErrMsg) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                                        {
                                            if (strErrMsg.Length > 0) oDsSelected.Tables[0].Rows[iRow]["STATUS"] = strErrMsg;
                                            continue;
                                        }

                                        #endregion
                                    }
                                    else
                                    {
                                        // Without an ITEM_ID, a comment file is uploaded only when
                                        // FILE_PATH is filled; a row with neither still gets its
                                        // status code saved below.
                                        if (oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"].ToString() != string.Empty)
                                        {
                                            // The path goes through oTools.CompileSQL before both
                                            // the existence check and the upload; a missing file
                                            // writes the returned message to STATUS and skips the
                                            // row.
                                            iRetVal = CheckfileExits(oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"].ToString()), ref sErrorMsg);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                            // Reads the current user's rights on this document
                                            // through the out parameters. If the call itself does
                                            // not return 1, the rights check below is skipped and
                                            // the upload goes ahead.
                                            iRetVal = oWorkFlow.GetUserAccessibility(int.Parse(oDsSelected.Tables[0].Rows[iRow]["IDOC_ID"].ToString()), "DOC", ref iCheckOCR, ref iClientupdate, ref iIsReceview, ref iAuthorUpdate, ref iIsOCR, ref iIsRevReqReason, ref iIsRevisionReq, ref iOCRSTatus, ref iIsRecDateEditable, ref iApprovalStat, ref sErrorMsg);
                                            if (iRetVal == 1)
                                            {
                                                // Uploading a client comment needs read-write
                                                // client-update access; any other level rejects the
                                                // row before anything is written.
                                                if (iClientupdate != (int)Shared.NucleusEnumerators.AccessControlClient.ReadWrite)
                                                {
                                                    oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "This user have no rights to update client comments and client comment purpose."; iRetVal = -1; continue;
                                                }
                                            }
                                            // Adds the file and its purpose as a client comment on
                                            // the document (type "DOC"), together with the form's
                                            // routing data oDsRoutData; its return code replaces
                                            // whatever the rights call left in iRetVal.
                                            iRetVal = oDocClientTools.AddCommentsfromCustomerWorkspce(int.Parse(oDsSelected.Tables[0].Rows[iRow]["IDOC_ID"].ToString()), strClientRef, "DOC", oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"].ToString()), oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["COMMENTS_PURPOSE"].ToString()), oDsRoutData, ref sErrorMsg);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }
                                        }
                                    }
                                }

                                else if (iCalledForTask == 1)
                                {
                                    // Task rows follow the same order as document rows, but the
                                    // date is checked in the yyyy/MM/dd HH:mm format against the
                                    // task, and the update is blocked when any document linked to
                                    // the task is reported obsolete.
                                    iRetVal = oCW.Validate_ClientCommentDate(Enumerators.ObjectType.Task, int.Parse(oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString()), Convert.ToDateTime(oDsSelected.Tables[0].Rows[iRow]["RECIVE_BACK_ON"].ToString()).ToString("yyyy/MM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US")), ref sErrorMsg);
                                    if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }


                                    if (strClientRef.Length > 128)
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                        iRetVal = -1;
                                        continue;
                                    }
                                    if (strCommentsPurpose.Length > 63)
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                        iRetVal = -1;
                                        continue;
                                    }

                                    // Task documents are read here only to look for obsolete ones;
                                    // a task with no documents goes straight on to the file
                                    // upload.
                                    if (oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString().Length > 0)
                                    {
                                        //For DocModification mail
                                        iRetVal = oWBSPublicTools.Get_TaskDocuments(int.Parse(oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString()), 0, ref oSelDS, ref sErrorMsg);
                                        if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                        if (oSelDS != null && oSelDS.Tables.Count > 0 && oSelDS.Tables[0].Rows.Count > 0)
                                        {
                                            //Check approval status on doc
                                            sErrorMsg = string.Empty;
                                            // Obsolete documents are taken to be present when the
                                            // call returns 1 and leaves a message, so sErrorMsg is
                                            // cleared just before to keep an older message from
                                            // being read as a hit.
                                            iRetVal = oDocTools.CheckObsoleteDocuments(oSelDS, ref sErrorMsg);
                                            if (iRetVal == 1 && sErrorMsg.Length > 0)
                                            {
                                                oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Selected document(s) obsolete. Cannot update the approval status code.";
                                                iRetVal = -1;
                                                continue;
                                            }
                                        }
                                    }
                                    // Same upload as for documents, but keyed by TASK_ID with type
                                    // "TASK" and without the client-update rights check.
                                    if (oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"].ToString() != string.Empty)
                                    {
                                        iRetVal = CheckfileExits(oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"].ToString()), ref sErrorMsg);
                                        if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                        iRetVal = oDocClientTools.AddCommentsfromCustomerWorkspce(int.Parse(oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString()), strClientRef, "TASK", oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"].ToString()), oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["COMMENTS_PURPOSE"].ToString()), oDsRoutData, ref sErrorMsg);
                                        if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }
                                    }
                                }

                                // Status and requested approval codes go through oTools.CompileSQL
                                // before being placed in the workspace row, while CLIENT_REF and
                                // the next-lifecycle fields are sent as raw grid text.
                                strAppStatusCode = oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["APP_STATUS_CODE"].ToString());
                                sAppReqCode = oTools.CompileSQL(oDsSelected.Tables[0].Rows[iRow]["APR_REQ_CODE"].ToString());

                                // When ICalledFrom is non-zero, the routing entry (ROUTING_ID,
                                // ROUTING_SUB_ID) must still exist. When it is 0 no check is made
                                // and iRetVal from this row's earlier steps decides, which on the
                                // document path is always 1 at this point, since every failing
                                // step there ends with continue.
                                if (ICalledFrom != 0) iRetVal = oWorkFlow.CheckEntryStillThere(int.Parse(oDsSelected.Tables[0].Rows[iRow]["ROUTING_ID"].ToString()), int.Parse(oDsSelected.Tables[0].Rows[iRow]["ROUTING_SUB_ID"].ToString()), ref sErrorMsg);
                                if (iRetVal != 1)
                                {
                                    oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg;
                                    iRetVal = -1;
                                }
                                else
                                {
                                    oRow = null;
                                    strErrMsg = string.Empty;
                                    // The update schema is requested again for every row into
                                    // oWorkSpaceDS; a schema failure throws and ends the whole
                                    // save.
                                    if (oTransmittal.GetSchemaUpdateCustomerWorkSpace(ref oWorkSpaceDS, ref strErrMsg) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                                    {
                                        throw new Exception(strErrMsg);
                                    }

                                    oRow = oWorkSpaceDS.Tables["INPUT_MAIN"].NewRow();
                                    oRow["PROCESS_ID"] = 1;
                                    // OBJECT_TYPE 0 sends the row's document id and OBJECT_TYPE 1
                                    // its task id; any mode other than document is treated as task
                                    // here.
                                    if (iCalledForDocument == 1)
                                    {
                                        oRow["OBJECT_ID"] = int.Parse(oDsSelected.Tables[0].Rows[iRow]["IDOC_ID"].ToString());
                                        oRow["OBJECT_TYPE"] = 0;
                                    }
                                    else
                                    {
                                        oRow["OBJECT_ID"] = int.Parse(oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString());
                                        oRow["OBJECT_TYPE"] = 1;
                                    }

                                    oRow["APP_STAT_CODE"] = strAppStatusCode;
                                    oRow["CLIENT_REF"] = oDsSelected.Tables[0].Rows[iRow]["CLIENT_REF"].ToString();
                                    // Convert.ToDateTime parses the grid text with the current
                                    // culture; the value is then written as yyyy/MM/dd HH:mm with
                                    // en-US formatting, so the date separator in the stored string
                                    // is "/" whatever the user's locale.
                                    oRow["RECIVE_BACK_ON"] = Convert.ToDateTime(oDsSelected.Tables[0].Rows[iRow]["RECIVE_BACK_ON"].ToString()).ToString("yyyy/MM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US"));
                                    oRow["APR_REQ_CODE"] = sAppReqCode;
                                    oRow["NEXT_LCS_CODE"] = oDsSelected.Tables[0].Rows[iRow]["NEXT_LCS_CODE"].ToString();
                                    oRow["NEXT_LCS_REV_SER_ID"] = oDsSelected.Tables[0].Rows[iRow]["NEXT_LCS_REV_SER_ID"].ToString();
                                    // NEXT_USER_REV_NO_INDEX is set only when the grid holds a
                                    // non-empty value; otherwise the schema row keeps its default
                                    // for that column.
                                    if (oDsSelected.Tables[0].Rows[iRow]["NEXT_USER_REV_NO_INDEX"] != DBNull.Value && oDsSelected.Tables[0].Rows[iRow]["NEXT_USER_REV_NO_INDEX"].ToString().Length > 0)
                                        oRow["NEXT_USER_REV_NO_INDEX"] = Convert.ToInt32(oDsSelected.Tables[0].Rows[iRow]["NEXT_USER_REV_NO_INDEX"].ToString());
                                    oRow["NEXT_USER_REV_NO_VALUE"] = oDsSelected.Tables[0].Rows[iRow]["NEXT_USER_REV_NO_VALUE"].ToString();
                                    // REV_REQ is always 0, because iRevReq is not changed anywhere
                                    // in this method.
                                    oRow["REV_REQ"] = iRevReq;
                                    oRow["WORK_PERCENT"] = iAppStatusPercentage;

                                    oWorkSpaceDS.Tables["INPUT_MAIN"].Rows.Add(oRow);
                                    oWorkSpaceDS.AcceptChanges();

                                    // A failed workspace update marks the row with the returned
                                    // message; the row is not flagged in IS_SUCCESS and the bar
                                    // does not advance for it.
                                    if (oTransmittal.UpdateCustomerWorkSpace(ref oWorkSpaceDS, ref strErrMsg) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["STATUS"] = strErrMsg;
                                        iRetVal = -1;
                                    }
                                    else
                                    {
                                        // After a document update, the document's association
                                        // numbers are refreshed and copied back to the grid row
                                        // for the modification mail, and only then is the row
                                        // flagged as saved.
                                        if (iCalledForDocument == 1)
                                        {
                                            Utilities.WBSPublicTools oWBSTools = new Utilities.WBSPublicTools(ref oTools);

                                            //For DocModification mail                                            
                                            iRetVal = oDocTools.Get_DocumentDetails(int.Parse(oDsSelected.Tables[0].Rows[iRow]["IDOC_ID"].ToString()), ref oSelDS, ref sErrorMsg, false);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                            //For DocModification mail
                                            oDocTools.iClientcomment = 2;
                                            // iClientcomment is set to 2 on oDocTools before
                                            // UpdateAssoDocNumber in both the document and the
                                            // task branch. The association columns are then read
                                            // from the first row of oSelDS, so the details call
                                            // must return at least one row.
                                            iRetVal = oDocTools.UpdateAssoDocNumber(oSelDS, ref sErrorMsg);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                            //For DocModification mail
                                            oDsSelected.Tables[0].Rows[iRow]["DOC_ID_ASSO"] = oSelDS.Tables[0].Rows[0]["DOC_ID_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[iRow]["DOC_NO_ASSO"] = oSelDS.Tables[0].Rows[0]["DOC_NO_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[iRow]["PARENT_DOC_NO"] = oSelDS.Tables[0].Rows[0]["DOC_NO"].ToString();
                                            // Committing here means that if the row is left by a
                                            // continue further on, its association columns are
                                            // already filled, but without IS_SUCCESS it is left
                                            // out of the mail.
                                            oDsSelected.AcceptChanges();
                                            if (strClientRef.Length > 128)
                                            {
                                                oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                                iRetVal = -1;
                                                continue;
                                            }
                                            if (strCommentsPurpose.Length > 63)
                                            {
                                                oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                                iRetVal = -1;
                                                continue;
                                            }

                                            // The flag is set only when the grid table has an
                                            // IS_SUCCESS column; flagged rows are the ones the
                                            // mail and notification steps pick up.
                                            if (oDsSelected.Tables[0].Rows[iRow].Table.Columns.Contains("IS_SUCCESS")) oDsSelected.Tables[0].Rows[iRow]["IS_SUCCESS"] = 1;
                                        }
                                        // For a task, the documents are read, then their details
                                        // for the association numbers, then the task's transmittal
                                        // documents ("TSK") into oDSCW; any failing call marks the
                                        // row and skips it before it is flagged.
                                        if (iCalledForTask == 1)
                                        {
                                            //For DocModification mail
                                            iRetVal = oWBSPublicTools.Get_TaskDocuments(int.Parse(oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString()), 0, ref oSelDS, ref sErrorMsg);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                            if (strClientRef.Length > 128)
                                            {
                                                oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                                iRetVal = -1;
                                                continue;
                                            }
                                            if (strCommentsPurpose.Length > 63)
                                            {
                                                oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                                iRetVal = -1;
                                                continue;
                                            }
                                            iRetVal = oWBSPublicTools.Get_TaskDocumentDetails(int.Parse(oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString()), 0, ref oSelDS, ref sErrorMsg);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                            //For DocModification mail
                                            oDocTools.iClientcomment = 2;
                                            iRetVal = oDocTools.UpdateAssoDocNumber(oSelDS, ref sErrorMsg);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                            //For DocModification mail
                                            oDsSelected.Tables[0].Rows[iRow]["DOC_ID_ASSO"] = oSelDS.Tables[0].Rows[0]["DOC_ID_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[iRow]["DOC_NO_ASSO"] = oSelDS.Tables[0].Rows[0]["DOC_NO_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[iRow]["PARENT_DOC_NO"] = oSelDS.Tables[0].Rows[0]["DOC_NO"].ToString();
                                            oDsSelected.AcceptChanges();

                                            //For DocModification mail
                                            oDSCW = new DataSet();
                                            iRetVal = oDocTools.GetTransmittalDocuments("TSK", int.Parse(oDsSelected.Tables[0].Rows[iRow]["TASK_ID"].ToString()), ref oDSCW, ref sErrorMsg);
                                            if (iRetVal != 1) { oDsSelected.Tables[0].Rows[iRow]["STATUS"] = sErrorMsg; iRetVal = -1; continue; }

                                            if (oDsSelected.Tables[0].Rows[iRow].Table.Columns.Contains("IS_SUCCESS")) oDsSelected.Tables[0].Rows[iRow]["IS_SUCCESS"] = 1;
                                        }
                                        // sErrorMsg is shared across rows and calls, so "Updated
                                        // Successfully." and iRetVal 1 are written only when no
                                        // step left a message in it; otherwise the row keeps its
                                        // earlier status text.
                                        if (sErrorMsg == string.Empty)
                                        {
                                            oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Updated Successfully.";
                                            iRetVal = 1;
                                        }

                                        //Running the progress bar
                                        iProgressValue = iProgressValue + iProgressStep;
                                        // The position wraps back to one step instead of being
                                        // capped: with a step of 34 it goes 34, 68, 102, then back
                                        // to 34; the next checked row applies its own cap of 80 if
                                        // needed.
                                        if (iProgressValue > 100) iProgressValue = iProgressStep;
                                    }
                                }
                            }
                            else
                            {
                                if (oDsSelected.Tables[0].Rows[iRow]["RECIVE_BACK_ON"].ToString() == "")
                                    oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Receive Back Date should not Empty.";
                                else
                                {
                                    if (iCalledForDocument == 1)
                                        oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Please select the document";
                                    else if (iCalledForTask == 1)
                                        oDsSelected.Tables[0].Rows[iRow]["STATUS"] = "Please select the task";
                                }
                            }
                        }
                    }

                    //Progress bar disappears
                    progressBar1.Value = 85;
                    // Completes the bar and hides it before any mail or notification message box
                    // appears.
                    progressBar1.Value = 100;
                    progressBar1.Hide();
                    //For DocModification mail
                    iRetVal = -1;
                    // iRetVal was reset to -1 just above, so the final success message depends
                    // only on the mail and notification calls below and not on the per-row
                    // results.
                    string[] strGenokeyLists = new string[1];
                    DataTable dtDocModRows = null;
                    DataSet oNewDocModDS = new DataSet();
                    string strErrorMsg = string.Empty;
                    DataSet oGenoDS = new DataSet();

                    // Rows flagged as saved whose association id is non-empty are the candidates
                    // for the modification mail; with none, the mail is skipped entirely.
                    drSelected = oDsSelected.Tables[0].Select("IS_SUCCESS =1 AND ISNULL(DOC_ID_ASSO,'') <> ''");
                    Utilities.DocumentTools oDocTool = new Utilities.DocumentTools(ref oTools);
                    try
                    {
                        if (drSelected != null && drSelected.Length > 0)
                        {
                            dtDocModRows = new DataTable();
                            if (iCalledForTask == 1)
                            {
                                if (oDsTaskData != null && oDsTaskData.Tables.Count > 0 && oDsTaskData.Tables[0].Rows.Count > 0)
                                {
                                    // In task mode the mail rows come from the query table
                                    // oDsTaskData instead, where DOC_ID_ASSO is numeric, so the
                                    // filter compares with 0 rather than an empty string.
                                    drSelected = oDsTaskData.Tables[0].Select("IS_SUCCESS =1 AND ISNULL(DOC_ID_ASSO,0) <> 0");
                                    if (drSelected.Length > 0)
                                    {
                                        // CopyToDataTable makes a detached table with the same
                                        // columns, which is put in a new data set for
                                        // SendMailForDocModification.
                                        dtDocModRows = drSelected.CopyToDataTable();
                                        oNewDocModDS.Tables.Add(dtDocModRows);
                                    }
                                }
                            }
                            else if (iCalledForDocument == 1)
                            {
                                dtDocModRows = drSelected.CopyToDataTable();
                                oNewDocModDS.Tables.Add(dtDocModRows);
                            }
                            if (oNewDocModDS != null && oNewDocModDS.Tables.Count > 0 && oNewDocModDS.Tables[0].Rows.Count > 0)
                            {
                                // Sends the modification mail typed as a client comment updated
                                // from the customer workspace; a failure is thrown to the catch
                                // just below.
                                iRetVal = oDocTool.SendMailForDocModification(oNewDocModDS, Utilities.DocumentTools.DocumentModificationType.DocCommentUpdatedfromCW, true, ref sErrorMsg);
                                if (iRetVal != 1) throw new Exception(sErrorMsg);
                            }
                        }
                    }
                    catch (Exception ErrorExp)
                    {
                        // A mail failure is shown and logged but does not stop the notification
                        // step that follows; errors from the logging itself are swallowed so they
                        // cannot replace the original message.
                        MessageBox.Show(ErrorExp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        try
                        {
                            oTools.ErrorLog(ErrorExp.ToString(), ErrorExp.Message, "", this.Name, "WorkspaceCustomer");
                        }
                        catch { }
                    }
                    finally
                    {
                        oNewDocModDS = null;
                        oGenoDS = null;
                        oDocTool = null;
                    }

                    dtSourceData = null;
                    drRow = null;
                    // Every row flagged IS_SUCCESS adds its task id or document id to a one-column
                    // OBJECT_ID table for the client-comment notification.
                    DataRow[] oDRS = oDsSelected.Tables[0].Select("IS_SUCCESS =1");
                    if (oDRS != null && oDRS.Length > 0)
                    {
                        dtSourceData = new DataTable();
                        dtSourceData.Columns.Add("OBJECT_ID", typeof(int));
                        for (int i = 0; i < oDRS.Length; i++)
                        {
                            drRow = dtSourceData.NewRow();
                            // If neither mode flag is 1, the row is added with a null OBJECT_ID
                            // and no notification call is made.
                            if (iCalledForTask == 1)
                                drRow["OBJECT_ID"] = int.Parse(oDRS[i]["TASK_ID"].ToString());
                            else if (iCalledForDocument == 1)
                                drRow["OBJECT_ID"] = int.Parse(oDRS[i]["IDOC_ID"].ToString());
                            dtSourceData.Rows.Add(drRow);
                        }
                        dtSourceData.AcceptChanges();
                        // The notification type follows the mode, TASKCOMMENT for tasks and
                        // DOCCOMMENT for documents; its return code decides which message is shown
                        // next.
                        if (iCalledForTask == 1)
                            iRetVal = oWorkFlow.SendClientCommNotification((int)Shared.NucleusEnumerators.ClientCommentType.TASKCOMMENT, true, dtSourceData, ref sErrorMsg);
                        else if (iCalledForDocument == 1)
                            iRetVal = oWorkFlow.SendClientCommNotification((int)Shared.NucleusEnumerators.ClientCommentType.DOCCOMMENT, true, dtSourceData, ref sErrorMsg);
                    }
                    #region Initial workspace and UI entity's status and others
                    // Success requires a return of 1 from the last call above; with no saved rows
                    // iRetVal is still -1, so M_4384 is shown and the form stays open with its
                    // inputs.
                    if (iRetVal == 1)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_3675"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Shared.CWEIManager oCWEIManager = null;
                        object oCWEInstance = null;
                        oCWEIManager = new Shared.CWEIManager(ref oTools);
                        oCWEInstance = this;
                        // The form re-initialises itself through CWEIManager, passing itself as
                        // the instance together with its assembly and class names; the return
                        // value is only stored in iRetVal.
                        iRetVal = oCWEIManager.Initialise("WorkspaceCustomer.dll", "frmMultipleCustumerWS", ref oCWEInstance, ref sErrorMsg);
                        txtClientComments.Text = string.Empty;
                        // Clearing FILE_PATH and ITEM_ID on every row keeps a second save from
                        // uploading the same file or linking the same document again, since both
                        // steps run only when these values are set.
                        for (int i = 0; i < oDsSelected.Tables[0].Rows.Count; i++)
                        {
                            oDsSelected.Tables[0].Rows[i]["FILE_PATH"] = string.Empty;
                            if (oDsSelected.Tables[0].Columns.Contains("ITEM_ID")) oDsSelected.Tables[0].Rows[i]["ITEM_ID"] = DBNull.Value;
                        }

                        oDsSelected.Tables[0].AcceptChanges();

                        // Only the OK event closes the form; any other event leaves it open with
                        // the cleared inputs and committed statuses.
                        if (sEvent.ToUpper().Equals("OK"))
                        {
                            this.Close();
                        }
                    }
                    else
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_4384"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    #endregion Initial workspace and UI entity's status and others
                }
                else
                {
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_2824"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ErrorExp)
            {
                // Any thrown error (schema, detail read, query or parse failure) ends the whole
                // batch here; nothing in this method undoes updates already made for earlier rows,
                // and no mail or notification is sent.
                progressBar1.Hide();
                MessageBox.Show(ErrorExp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ErrorExp.ToString(), ErrorExp.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                // Runs on every exit, including the early returns, so the progress bar does not
                // stay on screen; the helper references are released here.
                progressBar1.Hide();
                oWorkFlow = null;
                oDocTools = null;
                oWBSPublicTools = null;
                oDocClientTools = null;
            }
        }
        #endregion
    }
}

/*
 * Saves client approval status codes, client references, receive-back dates and comment files
 * entered against the rows of oDsSelected, either for tasks in one batch or row by row for
 * documents. SaveASCToSelectedDoc checks the checked rows and writes each row's outcome to its
 * STATUS column. In task mode it loads the documents of the listed tasks with one query and hands
 * them to AddTskDocClientComment. Otherwise each row gets a linked comment document or an attached
 * file, a customer workspace update and refreshed association numbers. Rows that succeed get
 * IS_SUCCESS = 1, which drives the mail about comment documents and the approval notifications.
 * The form state it reads (oDsSelected, iCalledForTask, iCalledForDocument, ICalledFrom,
 * oDsRoutData, iAppStatusPercentage) is shared with the rest of the form, and the form is reset
 * only after the notification call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Shared;
using Shared.Document;
using static Shared.Enumerators;
using static Shared.NucleusEnumerators.Document;
using static Shared.NucleusEnumerators;
using Utilities;
using Nucleus_GateWay;
using Nucleus_GateWay.WBS;
using Search;
using Workflow;
using WMsg;
using System.Linq;

using System.Globalization;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {
        /// <summary>
        /// Runs the whole save for the checked rows of oDsSelected; sEvent only decides whether the
        /// form closes at the end. A problem with one row is written to that row's STATUS and the
        /// loop moves on. A failed data query, schema lookup or detail lookup throws instead, which
        /// ends the whole batch in the outer catch, where the message is shown and logged.
        /// </summary>
        private void SaveASCToSelectedDoc(string sEvent)
        {
            int returnValue = -1;
            // GetUserAccessibility fills these flags; only nUAC_Comment is read, and it must equal
            // UACState.Allowed before a comment file is attached to a document.
            int nUAC_Modify_Wipp = 0;
            int nUAC_Modify_Planned = 0;
            int nUAC_Reject = 0;
            int nUAC_Comment = 0;
            int nUAC_Authorize = 0;
            int nUAC_InitRxA = 0;
            int nUAC_AcceptAll = 0;
            int nUAC_Notify = 0;
            int nUAC_Approve = 0;
            int nDoWork = -1;
            int iLocUserID = 0;
            // Current position of progressBar1; each processed row or task batch adds
            // incrementRange to it.
            int iPercentageAddind = 5;
            // Step size per checked row, derived from the checked-row count once the selection is
            // known.
            int incrementRange = 1;    
            string sSql = string.Empty;
            string sGetDocumentFilterSQL = string.Empty;
            string sDocumentIDList = string.Empty;
            string sMessage = string.Empty;
            string sAppStatusCode = string.Empty;
            string sClientComment = string.Empty;
            string sClientComPurpose = string.Empty;
            string sClientReference = string.Empty;
            string sApprovalRequestCode = string.Empty;
            string[] sQry = new string[2];
            string[] aSqlParams = new string[2];
            DataRow[] foundRows = null;
            // Receives the two result tables of the task query; in task mode its first table is
            // also where the mailed rows come from.
            DataSet dsCustWs = null;
            DataSet dsSatgesOfWork = null;
            // Built after the save as a one-column list of object IDs for
            // SendClientCommNotification.
            DataTable dtNotifyObjects = null;
            DataRow drCustomerWSUpdate = null;
            // All helpers share the form's oTools. oDocumentTools and objCommonTools are separate
            // DocumentTools instances, and only oDocumentTools gets iClientcomment set before
            // UpdateAssoDocNumber.
            cWorkBreakdownStructure oWorkStructure = new cWorkBreakdownStructure(ref oTools);
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            DocumentTools oDocumentTools = new DocumentTools(ref oTools);
            WBSPublicTools oPublicTools = new WBSPublicTools(ref oTools);
            CWTools cwTools = new CWTools(ref oTools);
            DocumentTools objCommonTools = new DocumentTools(ref oTools);

            try
            {
                // With no selection table or no rows, the method returns without any message and
                // without showing the progress bar.
                if (!(oDsSelected != null && oDsSelected.Tables.Count > 0 && oDsSelected.Tables[0].Rows.Count > 0))
                    return;
                // Integer division of 100 by the checked-row count, plus one. For example, 3
                // checked rows give 33 + 1 = 34, 150 rows give 0 + 1 = 1, and a single row gives
                // 101.
                if (oDsSelected.Tables[0].Select("ICHK=1").Length > 0)
                    incrementRange = 100/ oDsSelected.Tables[0].Select("ICHK=1").Length + 1;

                if (incrementRange == 0) incrementRange = 1;
                iPercentageAddind = incrementRange;
                // A single checked row yields 101, so the first position is capped at 80 to keep
                // the bar within 100.
                if (iPercentageAddind > 100)
                {
                    iPercentageAddind = 80;
                }

                progressBar1.Value = iPercentageAddind;
                progressBar1.Visible = true;
                progressBar1.BringToFront();

                // Update the client comments for the documents in Document File Version checked

                if (oDsSelected.Tables[0].Select("ICHK = 1").Length > 0)
                {

                    // The association and parent-number columns are added when missing. The
                    // per-row assignments of DOC_ID_ASSO, DOC_NO_ASSO and PARENT_DOC_NO, and the
                    // mail filter on DOC_ID_ASSO, then find them in place.
                    if (!oDsSelected.Tables[0].Columns.Contains("DOC_ID_ASSO"))
                    {
                        oDsSelected.Tables[0].Columns.Add("DOC_ID_ASSO");
                    }

                    if (!oDsSelected.Tables[0].Columns.Contains("DOC_NO_ASSO"))
                    {
                        oDsSelected.Tables[0].Columns.Add("DOC_NO_ASSO");
                    }

                    if (!oDsSelected.Tables[0].Columns.Contains("PARENT_DOC_NO"))
                    {
                        oDsSelected.Tables[0].Columns.Add("PARENT_DOC_NO");
                    }

                    // Created once and reused for every row. oTransmittal performs each workspace
                    // update, and ds receives each row's task documents or document details in
                    // turn.
                    cTransmittal oTransmittal = new cTransmittal(ref oTools);
                    DataSet ds = new DataSet();
                    DataRow row = null;
                    string sReturnMessage = string.Empty;
                    DataSet dsCustWsUpdate = new DataSet();

                    // Task mode checks the checked rows here, fetches the documents of the tasks
                    // that pass with one query, and passes them to AddTskDocClientComment instead of using
                    // the per-row loop below.
                    if (iCalledForTask == 1)
                    {
                        string sTaskIDList = string.Empty;
                        // Seeded with "-99", so the list is never blank; it keeps that value when
                        // every checked row fails a check.
                        sTaskIDList = "-99";
                        foundRows = oDsSelected.Tables[0].Select("ICHK=1 ");
                        if (foundRows.Length == 0)
                            MessageBox.Show(MsgManager.GetMessage("M_4558"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        // IS_SUCCESS is dropped and re-added as an int column, so flags from an
                        // earlier save are cleared before this run sets them again.
                        if (oDsSelected.Tables[0].Columns.Contains("IS_SUCCESS"))
                            oDsSelected.Tables[0].Columns.Remove("IS_SUCCESS");

                        oDsSelected.Tables[0].Columns.Add("IS_SUCCESS", typeof(int));

                        if (!oDsSelected.Tables[0].Columns.Contains("DOC_ID_ASSO"))
                            oDsSelected.Tables[0].Columns.Add("DOC_ID_ASSO", typeof(int));

                        // The checks run in order and only the first failure writes STATUS:
                        // missing status code, missing receive-back date, client reference over
                        // 128 characters, then comments purpose over 63 characters.
                        for (int i = 0; i < foundRows.Length; i++)
                        {
                            if (foundRows[i]["APP_STATUS_CODE"].ToString() == string.Empty)
                            {
                                foundRows[i]["STATUS"] = "Please select Approval Status Code(Internal)";
                            }
                            else if (foundRows[i]["RECIVE_BACK_ON"].ToString() == "")
                            {
                                foundRows[i]["STATUS"] = "Receive Back Date should not Empty.";
                            }
                            else if (foundRows[i]["CLIENT_REF"].ToString().Length > 128)
                            {
                                foundRows[i]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                returnValue = -1;
                            }
                            else if (foundRows[i]["COMMENTS_PURPOSE"].ToString().Length > 63)
                            {
                                foundRows[i]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                returnValue = -1;
                            }
                            else
                                sTaskIDList += "," + foundRows[i]["TASK_ID"].ToString();
                        }

                        if (!(sTaskIDList.Trim().Length > 0))
                        {
                            oDsSelected.AcceptChanges();
                            return;
                        }

                        // First query: one row per document linked to the listed tasks (object
                        // type 0, link type 0). When the document's level has no default comment
                        // key (null or 0), the comment key, revision series, ADD_AS_RELEASED and
                        // GENO_CORRES come from the document and its own level. Otherwise they
                        // come from DP1, the level row of that default key. DOC_ID_ASSO,
                        // DOC_NO_ASSO and IS_SUCCESS are seeded as 0 or empty so that later steps
                        // and the mail filter can read them.
                        sQry[0] = string.Format(@"*,SELECT DOC_INFO.IDOC_ID, DOC_INFO.INT_REV_NO,
                                                DOC_INFO.REV_SERIES_ID, DOC_INFO.GENO_KEY, DOC_INFO.APP_STAT_CODE,WO.TASK_ID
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
                                                WHERE  OBJECT_TYPE =0 AND LINK_TYPE = 0 AND WO.TASK_ID IN({0})",
                                                sTaskIDList);

                        // Second query: the lowest internal revision number of each revision
                        // series, one row per series.
                        sQry[1] = @"*, SELECT REV_SERIES_ID, MIN(INTERNAL_REV_NO) AS INTERNAL_REV_NO 
	                                                FROM REV_SERIES_DTL_MSTR
	                                                GROUP BY REV_SERIES_ID";

                        // Both queries go in one call, and the code reads Tables[0] as the task
                        // documents and Tables[1] as the revision minima. A non-success result
                        // throws with the returned message.
                        returnValue = oTools.GetData(oTools.Native, sQry, ref dsCustWs, ref sMessage);
                        if (returnValue != (int)ReturnCode.Success)
                            throw new Exception(sMessage);

                        // Ends quietly unless the result exists, has either more than two tables
                        // or at least one document row, and its revision table has rows. Nothing
                        // is mailed or notified in that case.
                        if (!(dsCustWs != null && (dsCustWs.Tables.Count > 2 || dsCustWs.Tables[0].Rows.Count > 0) && dsCustWs.Tables[1].Rows.Count > 0))
                            return;

                        // Task mode advances the bar one step here. AddTskDocClientComment
                        // receives the current position and the step size for its own progress.
                        iPercentageAddind += incrementRange;
                        if (iPercentageAddind > 100)
                        {
                            iPercentageAddind = 80;
                        }

                        progressBar1.Value = iPercentageAddind;

                        // A non-success result ends the method at once, skipping the commit of row
                        // changes, the mail, the notifications and the success message; the
                        // finally block still hides the bar.
                        if (AddTskDocClientComment(dsCustWs, iPercentageAddind, incrementRange) != (int)ReturnCode.Success)
                            return;

                        // Commits the values written to oDsSelected during the checks so the table
                        // has no pending changes.
                        oDsSelected.AcceptChanges();
                    }
                    else
                    {                        
                        // IS_SUCCESS is dropped and re-added here too, so flags from an earlier
                        // save are cleared before this run sets them again.
                        if (oDsSelected.Tables[0].Columns.Contains("IS_SUCCESS"))
                            oDsSelected.Tables[0].Columns.Remove("IS_SUCCESS");
                        oDsSelected.Tables[0].Columns.Add("IS_SUCCESS", typeof(int));

                        // The per-row mode walks every row, checked or not, so each row ends with
                        // a STATUS text. Only checked rows that have a status code and a
                        // receive-back date are saved.
                        for (int l = 0; l < oDsSelected.Tables[0].Rows.Count; l++)
                        {
                            // Stored in the iAppStatusPercentage field and later sent as
                            // WORK_PERCENT; a blank or non-numeric value makes TryParse yield 0.
                            int.TryParse(oDsSelected.Tables[0].Rows[l]["APP_STATUS_PERCENT"].ToString(), out iAppStatusPercentage);
                            
                            // Stays as the row's status until a later step replaces it.
                            oDsSelected.Tables[0].Rows[l]["STATUS"] = "Processing...";

                            if (oDsSelected.Tables[0].Rows[l]["APP_STATUS_CODE"].ToString() == string.Empty)
                            {
                                oDsSelected.Tables[0].Rows[l]["STATUS"] = "Please select Approval Status Code(Internal)";
                            }
                            else if (oDsSelected.Tables[0].Rows[l]["RECIVE_BACK_ON"].ToString() == "")
                            {
                                oDsSelected.Tables[0].Rows[l]["STATUS"] = "Receive Back Date should not Empty.";
                            }                            
                            else if ((int.Parse(oDsSelected.Tables[0].Rows[l]["ICHK"].ToString()) == 1) && (oDsSelected.Tables[0].Rows[l]["RECIVE_BACK_ON"].ToString() != ""))
                            {

                                // Capped before each row's update so the value written to the bar
                                // stays within 100.
                                if (iPercentageAddind > 100)
                                {
                                    iPercentageAddind = 80;
                                }

                                progressBar1.Value = iPercentageAddind;
                                progressBar1.Visible = true;

                                // Read once per row and length-checked in each branch before
                                // anything is written for the row.
                                sClientReference = oDsSelected.Tables[0].Rows[l]["CLIENT_REF"].ToString();
                                sClientComPurpose = oDsSelected.Tables[0].Rows[l]["COMMENTS_PURPOSE"].ToString();

                                // Document branch: the receive-back date is validated for the
                                // document, then the row either links an existing document
                                // (ITEM_ID) or attaches a file (FILE_PATH) as the client comment.
                                if (iCalledForDocument == 1)
                                {
                                    // The date is passed as the row's own text, unlike the task
                                    // branch, which reformats it first.
                                    returnValue = cwTools.Validate_ClientCommentDate(ObjectType.Document, int.Parse(oDsSelected.Tables[0].Rows[l]["IDOC_ID"].ToString()), oDsSelected.Tables[0].Rows[l]["RECIVE_BACK_ON"].ToString(), ref sMessage);
                                    if (!(returnValue == (int)ReturnCode.Success))
                                    {
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                        returnValue = -1;
                                        continue;
                                    }

                                    if (sClientReference.Length > 128)
                                    {
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                        returnValue = -1;
                                        continue;
                                    }

                                    if (sClientComPurpose.Length > 63)
                                    {
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                        returnValue = -1;
                                        continue;
                                    }

                                    // A non-null ITEM_ID names an existing document to attach as
                                    // the comment. Its file is linked to the selected document
                                    // through AddAssoDocument, and FILE_PATH is not looked at in
                                    // this case.
                                    if (oDsSelected.Tables[0].Rows[l]["ITEM_ID"]!=DBNull.Value)
                                    {
                                        int nDocId = 0;
                                        string sSheetNo = "0";
                                        int newVersion = 0, newIntRev = 0;
                                        int DOCId = 0, processId = 0, iMainDocRevNo = 0, runId = 0, routingId = 0, routingSubId = 0;

                                        string sSourceOrigFileFullPath = string.Empty, sDestAddAssoPath = string.Empty;
                                        int iSourceOrigFileId = -1;
                                        string fileType = string.Empty, sAssoPurpose = string.Empty;
                                        int AssociationType = 0;
                                        DataTable newTable = new DataTable();
                                        DataSet parentDS = new DataSet();

                                        int iAssociationProcessId = 1;
                                        cDocument DocumentObj = new cDocument(ref oTools);

                                        DataSet dsFrom_AddAssoc = null;
                                        DataRow drAssoc = null, drAssocAttachment = null;

                                        // Supplies the empty input tables INPUT_MAIN and
                                        // INPUT_DOC_ATTACHMENTS. A failure here, or in either
                                        // detail lookup below, throws and aborts the whole batch,
                                        // not just this row.
                                        if (DocumentObj.GetSchemaAddAssoDocument(ref dsFrom_AddAssoc, ref sReturnMessage) != ReturnCode_Nucleus.Success)
                                        {
                                            throw new Exception(sReturnMessage);
                                        }

                                        DOCId = Int32.Parse(oDsSelected.Tables[0].Rows[l]["IDOC_ID"].ToString());
                                        DataSet dsMainDocDetails = new DataSet();
                                        string sDocumentTitle = string.Empty;
                                        List<DocumentProperties> v_document_properties_list = new List<DocumentProperties>();
                                        ReturnCode_Nucleus rtnValue = ReturnCode_Nucleus.UnexpectedError;
                                        v_document_properties_list.Add(DocumentProperties.INTERNAL_REV_NO);
                                        // Only the internal revision of the selected document is
                                        // requested; it becomes MAIN_DOC_REV_NO of the
                                        // association.
                                        if (DocumentObj.GetDocumentDetails(DOCId, -1, v_document_properties_list, ref dsMainDocDetails, ref sReturnMessage) != ReturnCode_Nucleus.Success)
                                        {
                                            throw new Exception(sReturnMessage);
                                        }
                                        iMainDocRevNo = Convert.ToInt32(dsMainDocDetails.Tables[0].Rows[0]["INT_REV_NO"].ToString());

                                        // Both the INPUT_MAIN row and the attachment row carry
                                        // process ID 1 (iAssociationProcessId has the same value).
                                        drAssoc = dsFrom_AddAssoc.Tables["INPUT_MAIN"].NewRow();
                                        drAssoc["PROCESS_ID"] = 1;
                                        drAssoc["MAIN_DOC_ID"] = DOCId;
                                        drAssoc["MAIN_DOC_REV_NO"] = iMainDocRevNo;

                                        dsFrom_AddAssoc.Tables["INPUT_MAIN"].Rows.Add(drAssoc);
                                        // AcceptChanges marks the new main row Unchanged before
                                        // the attachment row is built.
                                        dsFrom_AddAssoc.AcceptChanges();

                                        // The comment document's details supply the attachment's
                                        // file ID, original file name and description.
                                        nDocId = Convert.ToInt32(oDsSelected.Tables[0].Rows[l]["ITEM_ID"].ToString());
                                        DataSet dsDocDetails = new DataSet();
                                        List<DocumentProperties> v_comment_doc_properties_list = new List<DocumentProperties>();
                                        v_comment_doc_properties_list.Add(DocumentProperties.INTERNAL_REV_NO);
                                        if (DocumentObj.GetDocumentDetails(nDocId, -1, v_comment_doc_properties_list, ref dsDocDetails, ref sReturnMessage) != ReturnCode_Nucleus.Success)
                                        {
                                            throw new Exception(sReturnMessage);
                                        }

                                        // The link uses the Comments_on_Submissions association
                                        // type, with the share type that oTools returns as the
                                        // default for that type.
                                        AssociationType = (int)Utilities.DocumentGridII.cDocumentGrid.AssociationTypes.Comments_on_Submissions;
                                        // Sheet number, version and internal revision fall back to
                                        // "0" or 0 when the column is DBNull.
                                        sSheetNo = (dsDocDetails.Tables[0].Rows[0]["SHEET_NO"] == DBNull.Value) ? "0" : dsDocDetails.Tables[0].Rows[0]["SHEET_NO"].ToString();
                                        newVersion = (dsDocDetails.Tables[0].Rows[0]["VERSION_NO"] == DBNull.Value) ? 0 : Convert.ToInt32(dsDocDetails.Tables[0].Rows[0]["VERSION_NO"].ToString());
                                        newIntRev = (dsDocDetails.Tables[0].Rows[0]["INT_REV_NO"] == DBNull.Value) ? 0 : Convert.ToInt32(dsDocDetails.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                                        int iOriginalFileId = 0;

                                        string originalFileName = dsDocDetails.Tables[0].Rows[0]["ORIGINAL_F_NAME"].ToString();

                                        iSourceOrigFileId = Convert.ToInt32(dsDocDetails.Tables[0].Rows[0]["FILE_ID"].ToString());
                                        drAssocAttachment = dsFrom_AddAssoc.Tables["INPUT_DOC_ATTACHMENTS"].NewRow();
                                        drAssocAttachment["PROCESS_ID"] = iAssociationProcessId;
                                        drAssocAttachment["ASSO_TYPE"] = AssociationType;
                                        drAssocAttachment["SHARE_TYPE"] = oTools.GetDefaultCommentShareType(AssociationType);
                                        drAssocAttachment["FILE_NAME"] = originalFileName;

                                        // FILE_TYPE and ASSO_PURPOSE go in as empty strings, and
                                        // the run and routing IDs go in as 0.
                                        sAssoPurpose = string.Empty;

                                        drAssocAttachment["FILE_TYPE"] = fileType;
                                        drAssocAttachment["FILE_ID"] = iSourceOrigFileId;
                                        drAssocAttachment["DESCRIPTION"] = dsDocDetails.Tables[0].Rows[0]["DOC_DESCRIPTION"].ToString();
                                        drAssocAttachment["ASSO_PURPOSE"] = sAssoPurpose;
                                        drAssocAttachment["RUN_ID"] = runId;
                                        drAssocAttachment["ROUTING_ID"] = routingId;
                                        drAssocAttachment["ROUTING_SUB_ID"] = routingSubId;

                                        dsFrom_AddAssoc.Tables["INPUT_DOC_ATTACHMENTS"].Rows.Add(drAssocAttachment);
                                        dsFrom_AddAssoc.AcceptChanges();

                                        // On failure, STATUS takes the returned message only when
                                        // there is one; otherwise the row keeps "Processing...".
                                        // Either way the row is skipped before the workspace
                                        // update.
                                        if (DocumentObj.AddAssoDocument(ref dsFrom_AddAssoc, ref sReturnMessage) != ReturnCode_Nucleus.Success)
                                        {
                                            if (sReturnMessage.Length > 0)
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sReturnMessage;
                                            continue;
                                        }

                                    }
                                    else
                                    {
                                        // Without ITEM_ID, a comment file is attached only when
                                        // FILE_PATH is filled. With neither value, the row goes
                                        // straight to the status update.
                                        if (oDsSelected.Tables[0].Rows[l]["FILE_PATH"].ToString() != string.Empty)
                                        {
                                            // The path goes through CompileSQL both for the
                                            // existence check and for
                                            // AddCommentsfromCustomerWorkspce.
                                            returnValue = CheckfileExits(oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["FILE_PATH"].ToString()), ref sMessage);
                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }

                                            // The rights lookup fills nUAC_Comment. The check
                                            // below applies only when the lookup itself returns
                                            // Success.
                                            returnValue = oWorkFlow.GetUserAccessibility(Int32.Parse(oDsSelected.Tables[0].Rows[l]["IDOC_ID"].ToString()),
                                                "DOC", ref iLocUserID, ref nUAC_Modify_Planned, ref nUAC_Modify_Wipp,
                                                ref nUAC_Reject, ref nUAC_Comment, ref nUAC_Authorize, ref nUAC_InitRxA,
                                                ref nUAC_AcceptAll, ref nUAC_Notify, ref nUAC_Approve, ref sMessage);
                                            if (returnValue == (int)ReturnCode.Success)
                                            {
                                                if (!(nUAC_Comment == (int)UACState.Allowed))
                                                {
                                                    oDsSelected.Tables[0].Rows[l]["STATUS"] = "This user have no rights to update client comments and client comment purpose.";
                                                    returnValue = -1;
                                                    continue;
                                                }
                                            }

                                            // Attaches the file as a comment on the document,
                                            // together with the client reference and the comments
                                            // purpose, and passes oDsRoutData along.
                                            returnValue = objCommonTools.AddCommentsfromCustomerWorkspce(int.Parse(oDsSelected.Tables[0].Rows[l]["IDOC_ID"].ToString()), sClientReference, "DOC",
                                                                                        oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["FILE_PATH"].ToString()), oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["COMMENTS_PURPOSE"].ToString()),
                                                                                         oDsRoutData, ref sMessage);
                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }
                                        }                                      
                                    }
                                }
                                else if (iCalledForTask == 1)
                                {
                                    // The receive-back value is parsed with the machine culture
                                    // and written as yyyy/MM/dd HH:mm using en-US, so the
                                    // separators stay / and : on any machine. For example, half
                                    // past two in the afternoon becomes 14:30.
                                    returnValue = cwTools.Validate_ClientCommentDate(ObjectType.Task, int.Parse(oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString()), Convert.ToDateTime(oDsSelected.Tables[0].Rows[l]["RECIVE_BACK_ON"].ToString()).ToString("yyyy/MM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US")), ref sMessage);
                                    if (!(returnValue == (int)ReturnCode.Success))
                                    {
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                        returnValue = -1;
                                        continue;
                                    }

                                    if (sClientReference.Length > 128)
                                    {
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                        returnValue = -1;
                                        continue;
                                    }

                                    if (sClientComPurpose.Length > 63)
                                    {
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                        returnValue = -1;
                                        continue;
                                    }

                                    if (oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString().Length > 0)
                                    {
                                        // Loads the task's documents into the shared ds so
                                        // CheckObsoleteDocuments can inspect them.
                                        returnValue = oPublicTools.Get_TaskDocuments(Int32.Parse(oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString()), 0, ref ds, ref sMessage);
                                        if (!(returnValue == (int)ReturnCode.Success))
                                        {
                                            oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                            returnValue = -1;
                                            continue;
                                        }

                                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                                        {
                                            sMessage = string.Empty;
                                            // A Success result that comes with a non-empty message
                                            // is treated as obsolete documents. The row is skipped
                                            // and no status code is saved for it.
                                            returnValue = oDocumentTools.CheckObsoleteDocuments(ds, ref sMessage);
                                            if (returnValue == (int)ReturnCode.Success && sMessage.Length > 0)
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = "Selected document(s) obsolete. Cannot update the approval status code.";
                                                returnValue = -1;
                                                continue;
                                            }
                                        }
                                    }

                                    // Same file check and comment upload as for documents, but
                                    // keyed by TASK_ID with the object kind "TASK" and without the
                                    // rights check.
                                    if (oDsSelected.Tables[0].Rows[l]["FILE_PATH"].ToString() != string.Empty)
                                    {
                                        returnValue = CheckfileExits(oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["FILE_PATH"].ToString()), ref sMessage);
                                        if (!(returnValue == (int)ReturnCode.Success))
                                        {
                                            oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                            returnValue = -1;
                                            continue;
                                        }
                                        returnValue = objCommonTools.AddCommentsfromCustomerWorkspce(int.Parse(oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString()), sClientReference, "TASK",
                                                                                        oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["FILE_PATH"].ToString()), oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["COMMENTS_PURPOSE"].ToString()),
                                                                                         oDsRoutData, ref sMessage);
                                        if (!(returnValue == (int)ReturnCode.Success))
                                        {
                                            oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                            returnValue = -1;
                                            continue;
                                        }
                                    }
                                }

                                // The status code and the request code go through CompileSQL,
                                // while CLIENT_REF is later stored as typed.
                                sAppStatusCode = oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["APP_STATUS_CODE"].ToString());
                                sApprovalRequestCode = oTools.CompileSQL(oDsSelected.Tables[0].Rows[l]["APR_REQ_CODE"].ToString());

                                // When ICalledFrom is not 0, the row is saved only if the entry
                                // for its ROUTING_ID and ROUTING_SUB_ID still exists. With
                                // ICalledFrom 0, the result of the row's earlier steps decides the
                                // branch.
                                if (ICalledFrom != 0)
                                    returnValue = oWorkFlow.CheckEntryStillThere(int.Parse(oDsSelected.Tables[0].Rows[l]["ROUTING_ID"].ToString()),
                                                                           int.Parse(oDsSelected.Tables[0].Rows[l]["ROUTING_SUB_ID"].ToString()), ref sMessage);

                                if (!(returnValue == (int)ReturnCode.Success))
                                {
                                    oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                    returnValue = -1;
                                }
                                else
                                {

                                    drCustomerWSUpdate = null;
                                    sReturnMessage = string.Empty;

                                    // A schema is requested for each row before that row's single
                                    // INPUT_MAIN record is added; a failure throws and ends the
                                    // batch.
                                    if (oTransmittal.GetSchemaUpdateCustomerWorkSpace(ref dsCustWsUpdate, ref sReturnMessage) != ReturnCode_Nucleus.Success)
                                    {
                                        throw new Exception(sReturnMessage);
                                    }

                                    drCustomerWSUpdate = dsCustWsUpdate.Tables["INPUT_MAIN"].NewRow();
                                    drCustomerWSUpdate["PROCESS_ID"] = 1;

                                    // OBJECT_TYPE 0 marks a document keyed by IDOC_ID, and 1 marks
                                    // a task keyed by TASK_ID.
                                    if(iCalledForDocument ==1)
                                    {
                                        drCustomerWSUpdate["OBJECT_ID"] = int.Parse(oDsSelected.Tables[0].Rows[l]["IDOC_ID"].ToString());
                                        drCustomerWSUpdate["OBJECT_TYPE"] = 0;
                                    }
                                    else
                                    {
                                        drCustomerWSUpdate["OBJECT_ID"] = int.Parse(oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString());
                                        drCustomerWSUpdate["OBJECT_TYPE"] = 1;
                                    }
                                    drCustomerWSUpdate["APP_STAT_CODE"] = sAppStatusCode;
                                    drCustomerWSUpdate["CLIENT_REF"] = oDsSelected.Tables[0].Rows[l]["CLIENT_REF"].ToString();
                                    // Uses the same en-US yyyy/MM/dd HH:mm text as the task date
                                    // check. A RECIVE_BACK_ON value that Convert.ToDateTime cannot
                                    // parse throws into the outer catch.
                                    drCustomerWSUpdate["RECIVE_BACK_ON"] = Convert.ToDateTime(oDsSelected.Tables[0].Rows[l]["RECIVE_BACK_ON"].ToString()).ToString("yyyy/MM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US")); 
                                    drCustomerWSUpdate["APR_REQ_CODE"] = sApprovalRequestCode;
                                    drCustomerWSUpdate["NEXT_LCS_CODE"] = oDsSelected.Tables[0].Rows[l]["NEXT_LCS_CODE"].ToString();
                                    drCustomerWSUpdate["NEXT_LCS_REV_SER_ID"] = oDsSelected.Tables[0].Rows[l]["NEXT_LCS_REV_SER_ID"].ToString();

                                    // Set only for a non-null, non-empty value; otherwise the
                                    // schema's default stays in place.
                                    if (oDsSelected.Tables[0].Rows[l]["NEXT_USER_REV_NO_INDEX"] != DBNull.Value && oDsSelected.Tables[0].Rows[l]["NEXT_USER_REV_NO_INDEX"].ToString().Length > 0)
                                        drCustomerWSUpdate["NEXT_USER_REV_NO_INDEX"] = Convert.ToInt32(oDsSelected.Tables[0].Rows[l]["NEXT_USER_REV_NO_INDEX"].ToString());

                                    drCustomerWSUpdate["NEXT_USER_REV_NO_VALUE"] = oDsSelected.Tables[0].Rows[l]["NEXT_USER_REV_NO_VALUE"].ToString();
                                    // REV_REQ is always sent as 0. WORK_PERCENT is the percentage
                                    // parsed from APP_STATUS_PERCENT at the start of this row.
                                    drCustomerWSUpdate["REV_REQ"] = 0;
                                    drCustomerWSUpdate["WORK_PERCENT"] = iAppStatusPercentage;
                                    dsCustWsUpdate.Tables["INPUT_MAIN"].Rows.Add(drCustomerWSUpdate);
                                    dsCustWsUpdate.AcceptChanges();
                                    // A failed update records the returned message on the row. The
                                    // association refresh, the success flag and the progress step
                                    // are then skipped.
                                    if (oTransmittal.UpdateCustomerWorkSpace(ref dsCustWsUpdate, ref sReturnMessage) != ReturnCode_Nucleus.Success)
                                    {
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = sReturnMessage;
                                        returnValue = -1;
                                    }
                                    else
                                    {                                        
                                        // After a successful document update, the document's
                                        // details are reloaded and UpdateAssoDocNumber fills in
                                        // the association number. The first result row's
                                        // DOC_ID_ASSO, DOC_NO_ASSO and DOC_NO are copied onto the
                                        // selected row for the mail step.
                                        if (iCalledForDocument == 1)
                                        {
                                            WBSPublicTools wBSPublicTools = new WBSPublicTools(ref oTools);
                                            returnValue = oDocumentTools.Get_DocumentDetails(int.Parse(oDsSelected.Tables[0].Rows[l]["IDOC_ID"].ToString()), ref ds, ref sMessage);

                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }

                                            // iClientcomment is set on oDocumentTools right before
                                            // each UpdateAssoDocNumber call.
                                            oDocumentTools.iClientcomment = (int)ObjectType.Cust_Comment_Doc;
                                            returnValue = oDocumentTools.UpdateAssoDocNumber(ds, ref sMessage);
                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }

                                            oDsSelected.Tables[0].Rows[l]["DOC_ID_ASSO"] = ds.Tables[0].Rows[0]["DOC_ID_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[l]["DOC_NO_ASSO"] = ds.Tables[0].Rows[0]["DOC_NO_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[l]["PARENT_DOC_NO"] = ds.Tables[0].Rows[0]["DOC_NO"].ToString();
                                            // Commits the copied values; the accept covers the
                                            // whole oDsSelected set, including the STATUS texts of
                                            // earlier rows.
                                            oDsSelected.AcceptChanges();

                                            if (sClientReference.Length > 128)
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                                returnValue = -1;
                                                continue;
                                            }

                                            if (sClientComPurpose.Length > 63)
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                                returnValue = -1;
                                                continue;
                                            }

                                            // The flag is written only if oDsSelected already has
                                            // an IS_SUCCESS column; the mail and notification
                                            // filters read it.
                                            if (oDsSelected.Tables[0].Rows[l].Table.Columns.Contains("IS_SUCCESS"))
                                                oDsSelected.Tables[0].Rows[l]["IS_SUCCESS"] = 1;
                                        }

                                        // When iCalledForTask is 1, the task's documents and their
                                        // details are reloaded, association numbers are updated,
                                        // the first row is copied back and the task's transmittal
                                        // documents are fetched. Any failure leaves the row
                                        // without IS_SUCCESS.
                                        if (iCalledForTask == 1)
                                        {
                                            returnValue = oPublicTools.Get_TaskDocuments(Int32.Parse(oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString()), 0, ref ds, ref sMessage);

                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }

                                            if (sClientReference.Length > 128)
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Reference.";
                                                returnValue = -1;
                                                continue;
                                            }

                                            if (sClientComPurpose.Length > 63)
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = "You have exceeded the maximum number of charachters allowed for Client Comments Purpose.";
                                                returnValue = -1;
                                                continue;
                                            }

                                            returnValue = oPublicTools.Get_TaskDocumentDetails(Int32.Parse(oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString()), 0, ref ds, ref sMessage);
                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }

                                            oDocumentTools.iClientcomment = (int)ObjectType.Cust_Comment_Doc;
                                            returnValue = oDocumentTools.UpdateAssoDocNumber(ds, ref sMessage);
                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }

                                            oDsSelected.Tables[0].Rows[l]["DOC_ID_ASSO"] = ds.Tables[0].Rows[0]["DOC_ID_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[l]["DOC_NO_ASSO"] = ds.Tables[0].Rows[0]["DOC_NO_ASSO"].ToString();
                                            oDsSelected.Tables[0].Rows[l]["PARENT_DOC_NO"] = ds.Tables[0].Rows[0]["DOC_NO"].ToString();
                                            oDsSelected.AcceptChanges();

                                            DataSet dstransmittalInfo = new DataSet();


                                            returnValue = oDocumentTools.GetTransmittalDocuments("TSK", Int32.Parse(oDsSelected.Tables[0].Rows[l]["TASK_ID"].ToString()), 
                                                ref dstransmittalInfo, ref sMessage);

                                            if (!(returnValue == (int)ReturnCode.Success))
                                            {
                                                oDsSelected.Tables[0].Rows[l]["STATUS"] = sMessage;
                                                returnValue = -1;
                                                continue;
                                            }

                                            if (oDsSelected.Tables[0].Rows[l].Table.Columns.Contains("IS_SUCCESS"))
                                                oDsSelected.Tables[0].Rows[l]["IS_SUCCESS"] = 1;
                                        }

                                        // sMessage holds the last helper message. A row whose
                                        // helpers succeeded but left text there keeps its earlier
                                        // STATUS instead of "Updated Successfully.".
                                        if (sMessage == string.Empty)
                                        {
                                            oDsSelected.Tables[0].Rows[l]["STATUS"] = "Updated Successfully.";
                                            returnValue = (int)ReturnCode.Success;
                                        }

                                        // Advances only after a successful update and wraps to one
                                        // step once past 100. With a step of 34 the position goes
                                        // 34, 68, then 102 wraps back to 34.
                                        iPercentageAddind += incrementRange;
                                        if (iPercentageAddind > 100)
                                            iPercentageAddind = incrementRange;
                                    }
                                }
                            }
                            else
                            {
                                // Reached when the row has a status code and a date but its ICHK
                                // is not 1. The row then gets a prompt to select its document or
                                // task.
                                if (oDsSelected.Tables[0].Rows[l]["RECIVE_BACK_ON"].ToString() == "")
                                    oDsSelected.Tables[0].Rows[l]["STATUS"] = "Receive Back Date should not Empty.";
                                else
                                {
                                    if (iCalledForDocument == 1)
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = "Please select the document";
                                    else if (iCalledForTask == 1)
                                        oDsSelected.Tables[0].Rows[l]["STATUS"] = "Please select the task";
                                }
                            }
                        }

                    }

                    // Row processing is finished, so the bar is filled and hidden. returnValue is
                    // reset so that the final message depends only on the calls below.
                    progressBar1.Value = 85;
                    progressBar1.Value = 100;
                    progressBar1.Hide();
                    returnValue = -1;
                    string[] mailSQLParams = new string[1];

                    DataTable CustomerWSMail = null;

                    DataRow[] dr_records = null;
                    DataSet mailDS = new DataSet();
                    string sMailMessage = string.Empty;
                    DataSet doc_asso_attachments = new DataSet();

                    // Only success comments added documents need to send mails
                    dr_records = oDsSelected.Tables[0].Select("IS_SUCCESS =1 AND ISNULL(DOC_ID_ASSO,'') <> ''");
                    DocumentTools oMailDocumentTools = new DocumentTools(ref oTools);
                    // Mail errors are caught here: the message is shown and logged, and the
                    // notification step still runs.
                    try
                    {
                        // Mail is prepared only when at least one selected row is flagged
                        // IS_SUCCESS and has a DOC_ID_ASSO. The filter reads IS_SUCCESS, so that
                        // column must exist in the table.
                        if (dr_records != null && dr_records.Length >0)
                        {
                            CustomerWSMail = new DataTable();

                            // In task mode the selected rows only gate this step. The mailed rows
                            // are the per-document rows of dsCustWs that are flagged IS_SUCCESS
                            // with a non-zero DOC_ID_ASSO.
                            if (iCalledForTask == 1)
                            {
                                if (dsCustWs != null && dsCustWs.Tables.Count > 0 && dsCustWs.Tables[0].Rows.Count > 0)
                                {
                                    dr_records = dsCustWs.Tables[0].Select("IS_SUCCESS =1 AND ISNULL(DOC_ID_ASSO,0) <> 0");
                                    if (dr_records.Length > 0)
                                    {
                                        // CopyToDataTable keeps the source columns, so the mail
                                        // table carries the query's document and association
                                        // fields.
                                        CustomerWSMail = dr_records.CopyToDataTable();
                                        mailDS.Tables.Add(CustomerWSMail);
                                    }
                                }
                            }
                            else if (iCalledForDocument == 1)
                            {
                                // In document mode, the flagged selection rows themselves, with
                                // the association numbers copied onto them, form the mail table.
                                CustomerWSMail = dr_records.CopyToDataTable();
                                mailDS.Tables.Add(CustomerWSMail);
                            }

                            // Send the mail concernd users about the client comments documents
                            if (mailDS != null && mailDS.Tables.Count > 0 && mailDS.Tables[0].Rows.Count > 0)
                            {
                                // Sends a Modify notice about the comment documents. A failure
                                // throws into the catch just below, not the outer one.
                                returnValue = oMailDocumentTools.SendMailForDocModification(mailDS, DocumentTools.DocumentModificationType.Modify, true, ref sMessage);
                                if (!(returnValue == (int)ReturnCode.Success))
                                {
                                    throw new Exception(sMessage);
                                }
                            }

                        }




                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        try
                        {
                            // Any failure while logging is swallowed, so it cannot hide the
                            // message already shown.
                            oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "WorkspaceCustomer");
                        }
                        catch { }
                    }
                    finally
                    {
                        mailDS = null;
                        doc_asso_attachments = null;
                        oMailDocumentTools = null;
                    }

                    // Send approval notifications
                    dtNotifyObjects = null;
                    drCustomerWSUpdate = null;
                    // Every flagged row is notified, whether or not it has an association number.
                    dr_records = oDsSelected.Tables[0].Select("IS_SUCCESS =1");

                    if (dr_records != null && dr_records.Length > 0)
                    {
                        dtNotifyObjects = new DataTable();
                        // One OBJECT_ID column holds TASK_ID in task mode and IDOC_ID in document
                        // mode. If neither flag is set, the rows are added with a null OBJECT_ID.
                        dtNotifyObjects.Columns.Add("OBJECT_ID", typeof(int));


                        for (int i = 0; i < dr_records.Length; i++)
                        {
                            drCustomerWSUpdate = dtNotifyObjects.NewRow();

                            if (iCalledForTask == 1)
                                drCustomerWSUpdate["OBJECT_ID"] = int.Parse(dr_records[i]["TASK_ID"].ToString());
                            else if (iCalledForDocument == 1)
                                drCustomerWSUpdate["OBJECT_ID"] = int.Parse(dr_records[i]["IDOC_ID"].ToString());

                            dtNotifyObjects.Rows.Add(drCustomerWSUpdate);
                        }


                        dtNotifyObjects.AcceptChanges();
                        // The notification result becomes returnValue and decides which final
                        // message appears.
                        if (iCalledForTask == 1)
                            returnValue = oWorkFlow.SendClientCommNotification((int)ObjectType.Task, true, dtNotifyObjects, ref sMessage);
                        else if (iCalledForDocument == 1)
                            returnValue = oWorkFlow.SendClientCommNotification((int)ObjectType.Document, true, dtNotifyObjects, ref sMessage);
                    }



                    // Success is reached only when at least one row has IS_SUCCESS = 1 and
                    // SendClientCommNotification returned Success; otherwise message M_4384 is
                    // shown.
                    if (returnValue == (int)ReturnCode.Success)
                    {


                        MessageBox.Show(MsgManager.GetMessage("M_3675"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);                        

                        CWEIManager oCWEIManager = null;
                        object oOwner = null;
                        // CWEIManager is initialised with this form as its argument; its return
                        // value does not change what follows.
                        oCWEIManager = new CWEIManager(ref oTools);
                        oOwner = this;
                        oCWEIManager.Initialise("WorkspaceCustomer.dll",
                            "frmMultipleCustumerWS", ref oOwner, ref sMessage);

                        #region recently_added
                        // The client comments box is cleared only after a successful save.
                        txtClientComments.Text = string.Empty;
                        #endregion
                        // FILE_PATH and ITEM_ID are cleared on every row, so a repeated save does
                        // not attach the same file or document again.
                        for (int i = 0; i < oDsSelected.Tables[0].Rows.Count; i++)
                        {
                            oDsSelected.Tables[0].Rows[i]["FILE_PATH"] = string.Empty;
                            if (oDsSelected.Tables[0].Columns.Contains("ITEM_ID"))
                                oDsSelected.Tables[0].Rows[i]["ITEM_ID"] = DBNull.Value;
                        }
                        oDsSelected.Tables[0].AcceptChanges();
                        // ToUpper makes the comparison case-insensitive. Any other event leaves
                        // the form open with the cleared rows.
                        if (sEvent.ToUpper().Equals("OK"))
                        {
                            Close();
                        }
                    }
                    else
                        MessageBox.Show(MsgManager.GetMessage("M_4384"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);                        
                }

                else
                {
                    // Shown when no row is checked.
                    MessageBox.Show(MsgManager.GetMessage("M_2824"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);                    
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown during the save ends the batch here: the bar is hidden, and
                // the message is shown and logged.
                progressBar1.Hide();
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                // Hides the bar on every exit, including the early returns in task mode.
                progressBar1.Hide();
                oWorkFlow = null;
                oDocumentTools = null;
                oPublicTools = null;
                objCommonTools = null;
            }
        }
            /// <summary>
        /// Task mode of SaveASCToSelectedDoc: dsCustWs.Tables[0] holds the documents of the listed
        /// tasks. Each checked task row that passed the checks gets its comment file on its
        /// documents and its customer workspace update; its documents then take their latest
        /// comment association, and the row and its documents are flagged IS_SUCCESS. A problem
        /// with one task is written to its STATUS. The bar goes on from iPercentageAddind by
        /// incrementRange per task.
        /// </summary>
        private int AddTskDocClientComment(DataSet dsCustWs, int iPercentageAddind, int incrementRange)
        {
            string sMessage = string.Empty;
            DataSet dsCustWsUpdate = null;
            CWTools cwTools = new CWTools(ref oTools);
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            DocumentTools oDocumentTools = new DocumentTools(ref oTools);
            DocumentTools objCommonTools = new DocumentTools(ref oTools);
            cTransmittal oTransmittal = new cTransmittal(ref oTools);
            try
            {
                foreach (DataRow drTask in oDsSelected.Tables[0].Select("ICHK=1"))
                {
                    string sClientReference = drTask["CLIENT_REF"].ToString();
                    // A row that failed a check of SaveASCToSelectedDoc already shows it in STATUS.
                    if (drTask["APP_STATUS_CODE"].ToString() == string.Empty || drTask["RECIVE_BACK_ON"].ToString() == ""
                        || sClientReference.Length > 128 || drTask["COMMENTS_PURPOSE"].ToString().Length > 63)
                        continue;

                    int iTaskId = int.Parse(drTask["TASK_ID"].ToString());
                    int.TryParse(drTask["APP_STATUS_PERCENT"].ToString(), out iAppStatusPercentage);
                    DataSet dsTaskDocs = new DataSet();
                    dsTaskDocs.Tables.Add(dsCustWs.Tables[0].Clone());
                    DataRow[] drDocs = dsCustWs.Tables[0].Select("TASK_ID=" + iTaskId);
                    foreach (DataRow drDoc in drDocs)
                        dsTaskDocs.Tables[0].ImportRow(drDoc);

                    string sReceiveBackOn = Convert.ToDateTime(drTask["RECIVE_BACK_ON"].ToString()).ToString("yyyy/MM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US"));
                    sMessage = string.Empty;
                    if (cwTools.Validate_ClientCommentDate(ObjectType.Task, iTaskId, sReceiveBackOn, ref sMessage) != (int)ReturnCode.Success)
                    {
                        drTask["STATUS"] = sMessage;
                        continue;
                    }

                    if (oDocumentTools.CheckObsoleteDocuments(dsTaskDocs, ref sMessage) == (int)ReturnCode.Success && sMessage.Length > 0)
                    {
                        drTask["STATUS"] = "Selected document(s) obsolete. Cannot update the approval status code.";
                        continue;
                    }

                    if (drTask["FILE_PATH"].ToString() != string.Empty)
                    {
                        if (CheckfileExits(oTools.CompileSQL(drTask["FILE_PATH"].ToString()), ref sMessage) != (int)ReturnCode.Success
                            || objCommonTools.AddCommentsfromCustomerWorkspce(iTaskId, sClientReference, "TASK", oTools.CompileSQL(drTask["FILE_PATH"].ToString()),
                                   oTools.CompileSQL(drTask["COMMENTS_PURPOSE"].ToString()), oDsRoutData, ref sMessage) != (int)ReturnCode.Success)
                        {
                            drTask["STATUS"] = sMessage;
                            continue;
                        }
                    }

                    if (ICalledFrom != 0 && oWorkFlow.CheckEntryStillThere(int.Parse(drTask["ROUTING_ID"].ToString()),
                                                                           int.Parse(drTask["ROUTING_SUB_ID"].ToString()), ref sMessage) != (int)ReturnCode.Success)
                    {
                        drTask["STATUS"] = sMessage;
                        continue;
                    }

                    if (oTransmittal.GetSchemaUpdateCustomerWorkSpace(ref dsCustWsUpdate, ref sMessage) != ReturnCode_Nucleus.Success)
                        throw new Exception(sMessage);

                    DataRow drCustomerWSUpdate = dsCustWsUpdate.Tables["INPUT_MAIN"].NewRow();
                    drCustomerWSUpdate["PROCESS_ID"] = 1;
                    drCustomerWSUpdate["OBJECT_ID"] = iTaskId;
                    drCustomerWSUpdate["OBJECT_TYPE"] = 1;
                    drCustomerWSUpdate["APP_STAT_CODE"] = oTools.CompileSQL(drTask["APP_STATUS_CODE"].ToString());
                    drCustomerWSUpdate["CLIENT_REF"] = sClientReference;
                    drCustomerWSUpdate["RECIVE_BACK_ON"] = sReceiveBackOn;
                    drCustomerWSUpdate["APR_REQ_CODE"] = oTools.CompileSQL(drTask["APR_REQ_CODE"].ToString());
                    drCustomerWSUpdate["REV_REQ"] = 0;
                    drCustomerWSUpdate["WORK_PERCENT"] = iAppStatusPercentage;
                    dsCustWsUpdate.Tables["INPUT_MAIN"].Rows.Add(drCustomerWSUpdate);
                    dsCustWsUpdate.AcceptChanges();
                    if (oTransmittal.UpdateCustomerWorkSpace(ref dsCustWsUpdate, ref sMessage) != ReturnCode_Nucleus.Success)
                    {
                        drTask["STATUS"] = sMessage;
                        continue;
                    }

                    oDocumentTools.iClientcomment = (int)ObjectType.Cust_Comment_Doc;
                    if (oDocumentTools.UpdateAssoDocNumber(dsTaskDocs, ref sMessage) != (int)ReturnCode.Success)
                    {
                        drTask["STATUS"] = sMessage;
                        continue;
                    }

                    // The documents' association numbers go back to dsCustWs, which the mail reads.
                    for (int i = 0; i < drDocs.Length; i++)
                    {
                        drDocs[i]["DOC_ID_ASSO"] = dsTaskDocs.Tables[0].Rows[i]["DOC_ID_ASSO"];
                        drDocs[i]["DOC_NO_ASSO"] = dsTaskDocs.Tables[0].Rows[i]["DOC_NO_ASSO"];
                        drDocs[i]["IS_SUCCESS"] = 1;
                        if (dsTaskDocs.Tables[0].Rows[i]["DOC_ID_ASSO"].ToString() != "0")
                            drTask["DOC_ID_ASSO"] = dsTaskDocs.Tables[0].Rows[i]["DOC_ID_ASSO"];
                    }

                    drTask["IS_SUCCESS"] = 1;
                    drTask["STATUS"] = "Updated Successfully.";

                    iPercentageAddind += incrementRange;
                    if (iPercentageAddind > 100)
                        iPercentageAddind = incrementRange;
                    progressBar1.Value = iPercentageAddind;
                }
                return (int)ReturnCode.Success;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "WorkspaceCustomer");
                }
                catch { }
                return -1;
            }
        }
    }
}

/*
 * Records customer review returns for a grid of selected documents or tasks held in oDsSelected,
 * either one focused row at a time or for all ticked rows at once. Each grid button handler opens
 * a picker dialog or search, then writes the chosen values into the first selected row of the
 * focused grid view and refreshes the grid. Bulk update gives frmCustomerWS a one-row, same-schema
 * copy of oDsSelected by ref, then copies every non-empty value it returns onto each row whose
 * ICHK is "1". The rule menu lists the files of a chosen folder and fills FILE_PATH for ticked
 * rows by filtering that list with a per-row expression. All handlers share oDsSelected, oTools,
 * the comma-separated sDocumentID, iOrderID and the iCalledForDocument/iCalledForTask flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.IO;
using WorkFlow.Shared;
using Shared;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : System.Windows.Forms.Form
    {
        #region Event Handler

        /// <summary>
        /// Collects one set of review values through frmCustomerWS and applies them to every ticked
        /// row of oDsSelected. Fields left blank in the dialog leave each row's existing value
        /// unchanged.
        /// </summary>
        private void tsbtnBulkUpdate_Click(object sender, EventArgs e)
        {
            string[] sSplitedDocId = null;
            DataSet oDsBulkUpdate = new DataSet();
            DataRow dr = null;
            frmCustomerWS ofrmCustomerWS = null;
            int iSelectedTaskId = 0;

            try
            {
                // Clone copies only the schema, not the rows, so the dialog gets a table with the
                // same columns and exactly one blank row to fill. Because the dataset is passed by
                // ref, whatever the dialog writes into that row is read back below.
                oDsBulkUpdate = oDsSelected.Clone();
                dr = oDsBulkUpdate.Tables[0].NewRow();
                oDsBulkUpdate.Tables[0].Rows.Add(dr);

                //Below variables are used to retain the document id & task id for bulk update
                sSplitedDocId = sDocumentID.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                // The flags set next put frmCustomerWS into single-entry bulk mode. Its results
                // are read from oDsBulkUpdate.Tables[0].Rows[0] after the modal dialog closes.
                ofrmCustomerWS = new frmCustomerWS(ref oTools, ref oDsBulkUpdate);
                ofrmCustomerWS.CallForBulkUpdate = 1;
                ofrmCustomerWS.OrderID = iOrderID;
                ofrmCustomerWS.CalledForDocument = iCalledForDocument;
                ofrmCustomerWS.CalledForTask = iCalledForTask;
                ofrmCustomerWS.CalledFromBulkUpdation = 1;
                ofrmCustomerWS.SelectedSameProject = bSelectedSamePrjt;

                //For bulk update, Document id passed to function
                if (sSplitedDocId.Length > 0)
                {
                    // Only the first id is passed, so "12,15,20" gives DocumentID 12.
                    // RemoveEmptyEntries drops the blank left by a trailing comma such as "12,".
                    // Non-numeric text makes Convert.ToInt32 throw, and the catch then skips the
                    // whole update.
                    ofrmCustomerWS.DocumentID = Convert.ToInt32(sSplitedDocId[0]);
                }
                //If multiple document selected then task won't be consider
                if (oDsSelected != null && oDsSelected.Tables.Count > 0 && oDsSelected.Tables[0].Rows.Count == 1)
                {
                    // A task is passed only when oDsSelected holds exactly one row. If TASK_ID is
                    // empty or not numeric, TryParse leaves iSelectedTaskId at 0.
                    int.TryParse(oDsSelected.Tables[0].Rows[0]["TASK_ID"].ToString(), out iSelectedTaskId);
                    ofrmCustomerWS.CalledFromBulkUpdationWithSingleTask = 1;
                    ofrmCustomerWS.TaskID = iSelectedTaskId;
                }
                ofrmCustomerWS.AllowMultipleselection = false;
                // Code below runs only after the dialog closes. The row added above keeps
                // Rows.Count at 1 unless the dialog replaced or emptied the set, so the copy step
                // runs with whatever values the dialog left.
                ofrmCustomerWS.ShowDialog();

                if (oDsBulkUpdate != null && oDsBulkUpdate.Tables.Count > 0 && oDsBulkUpdate.Tables[0].Rows.Count > 0)
                {
                    // Every row is visited, but only rows whose ICHK text is exactly "1" are
                    // changed.
                    for (int iRowIndex = 0; iRowIndex < oDsSelected.Tables[0].Rows.Count; iRowIndex++)
                    {
                        if (oDsSelected.Tables[0].Rows[iRowIndex]["ICHK"].ToString() == "1")
                        {
                            // Each column is copied only when its bulk value has text, because
                            // DBNull and empty both give "" here. For example, a blank
                            // APP_STATUS_CODE with COMMENTS_PURPOSE set to "X" changes only the
                            // purpose on ticked rows. Values are written as strings and the target
                            // column converts them.
                            if (oDsBulkUpdate.Tables[0].Rows[0]["APP_STATUS_CODE"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["APP_STATUS_CODE"] = oDsBulkUpdate.Tables[0].Rows[0]["APP_STATUS_CODE"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["CLIENT_CODE"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["CLIENT_CODE"] = oDsBulkUpdate.Tables[0].Rows[0]["CLIENT_CODE"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["DESCRIPTION"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["DESCRIPTION"] = oDsBulkUpdate.Tables[0].Rows[0]["DESCRIPTION"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["CLIENT_REF"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["CLIENT_REF"] = oDsBulkUpdate.Tables[0].Rows[0]["CLIENT_REF"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["RECIVE_BACK_ON"] = oDsBulkUpdate.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["APR_REQ_DESC"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["APR_REQ_DESC"] = oDsBulkUpdate.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["FILE_PATH"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["FILE_PATH"] = oDsBulkUpdate.Tables[0].Rows[0]["FILE_PATH"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["COMMENTS_PURPOSE"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["COMMENTS_PURPOSE"] = oDsBulkUpdate.Tables[0].Rows[0]["COMMENTS_PURPOSE"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["NEXT_LCS_CODE"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["NEXT_LCS_CODE"] = oDsBulkUpdate.Tables[0].Rows[0]["NEXT_LCS_CODE"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["STATUS_DESC"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["STATUS_DESC"] = oDsBulkUpdate.Tables[0].Rows[0]["STATUS_DESC"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["NEXT_LCS_REV_SER_ID"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["NEXT_LCS_REV_SER_ID"] = oDsBulkUpdate.Tables[0].Rows[0]["NEXT_LCS_REV_SER_ID"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["NEXT_USER_REV_NO_VALUE"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["NEXT_USER_REV_NO_VALUE"] = oDsBulkUpdate.Tables[0].Rows[0]["NEXT_USER_REV_NO_VALUE"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["NEXT_USER_REV_NO_INDEX"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["NEXT_USER_REV_NO_INDEX"] = oDsBulkUpdate.Tables[0].Rows[0]["NEXT_USER_REV_NO_INDEX"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["NEXT_REV_OVERRIDDEN"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["NEXT_REV_OVERRIDDEN"] = oDsBulkUpdate.Tables[0].Rows[0]["NEXT_REV_OVERRIDDEN"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["APR_REQ_CODE"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["APR_REQ_CODE"] = oDsBulkUpdate.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["REV_REQ_STATUS_TEMP"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["REV_REQ_STATUS_TEMP"] = oDsBulkUpdate.Tables[0].Rows[0]["REV_REQ_STATUS_TEMP"].ToString();
                            if (oDsBulkUpdate.Tables[0].Rows[0]["APP_STATUS_PERCENT"].ToString().Length > 0) oDsSelected.Tables[0].Rows[iRowIndex]["APP_STATUS_PERCENT"] = oDsBulkUpdate.Tables[0].Rows[0]["APP_STATUS_PERCENT"].ToString();
                            // ITEM_ID is optional in both schemas, so it is checked on the source
                            // and the target before copying.
                            if (oDsBulkUpdate.Tables[0].Columns.Contains("ITEM_ID") && oDsBulkUpdate.Tables[0].Rows[0]["ITEM_ID"].ToString().Length > 0)
                            {
                                if (oDsSelected.Tables[0].Columns.Contains("ITEM_ID")) oDsSelected.Tables[0].Rows[iRowIndex]["ITEM_ID"] = oDsBulkUpdate.Tables[0].Rows[0]["ITEM_ID"].ToString();
                            }
                        }
                    }
                    // AcceptChanges marks every row Unchanged, so later code cannot find these
                    // edits through RowState.
                    oDsSelected.AcceptChanges();
                    // Pushes any open cell editor value into the grid and redraws it so the copied
                    // values show.
                    gvMultipleSelectionWS.PostEditor();
                    gvMultipleSelectionWS.RefreshEditor(true);
                }
                ofrmCustomerWS.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure while logging is swallowed, so the handler never lets an exception
                // reach the UI.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repChkRevReq_CheckStateChanged", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                sSplitedDocId = null;
                if (ofrmCustomerWS != null) ofrmCustomerWS.Dispose();
                ofrmCustomerWS = null;
                oDsBulkUpdate = null;
                dr = null;
            }
        }

        /// <summary>
        /// Sets or clears the returned file for the first selected row. Button 0 asks for the
        /// source and button 1 clears the current choice.
        /// </summary>
        private void repBTNSelectFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            int[] ai = null;
            try
            {
                if (e.Button.Index == 0)
                {
                    // The dialog reports its choice through From: 1 leads to a local file picker,
                    // 2 to an existing document, and any other value changes nothing.
                    frmAddExistingClientComment frmAddExistingClientComment = new frmAddExistingClientComment(ref oTools);
                    frmAddExistingClientComment.StartPosition = FormStartPosition.CenterScreen;
                    frmAddExistingClientComment.ShowDialog();
                    iFrom = frmAddExistingClientComment.From;
                    frmAddExistingClientComment.Dispose();

                    if (iFrom == 1)
                    {
                        // ai[0] is the first selected row. If nothing is selected, indexing ai
                        // throws, and the outer catch logs the error.
                        ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                        ofAd.RestoreDirectory = true;
                        ofAd.CheckFileExists = true;
                        ofAd.CheckPathExists = true;
                        ofAd.Multiselect = false;
                        // Any result other than Cancel is treated as a confirmed file choice.
                        if (ofAd.ShowDialog() != DialogResult.Cancel)
                        {
                            (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["FILE_PATH"] = ofAd.FileName.ToString();
                            (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["ITEM_ID"] = System.DBNull.Value;
                            // A local file and a stored document are exclusive: choosing a file
                            // sets FILE_PATH and nulls ITEM_ID. The existing-document branch does
                            // the reverse, storing ITEM_ID and showing DOC_NO in FILE_PATH.
                            gcMultipleSelect.RefreshDataSource();
                            gcMultipleSelect.Refresh();
                        }
                        gvMultipleSelectionWS.PostEditor();
                        gvMultipleSelectionWS.RefreshEditor(true);
                    }
                    else if (iFrom == 2) //Existing Client Comment Document
                    {
                        DataSet oDsGetDocument = new DataSet();
                        string sError = string.Empty;
                        try
                        {
                            ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                            // Only the first returned document is used. Exceptions in this branch
                            // are shown and logged by the inner catch.
                            oTools.oIShowObj.Get_Documents(ref oDsGetDocument, ref sError, false);
                            if (oDsGetDocument != null && oDsGetDocument.Tables.Count > 0 && oDsGetDocument.Tables[0].Rows.Count > 0)
                            {
                                int iSelectedItemID = -1;
                                string sSelectedDocNo = string.Empty;

                                // If ITEM_ID is not numeric, TryParse sets iSelectedItemID to 0,
                                // not -1, and that 0 is stored.
                                int.TryParse(oDsGetDocument.Tables[0].Rows[0]["ITEM_ID"].ToString(), out iSelectedItemID);
                                sSelectedDocNo = oDsGetDocument.Tables[0].Rows[0]["DOC_NO"].ToString();
                                (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["ITEM_ID"] = iSelectedItemID;
                                (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["FILE_PATH"] = sSelectedDocNo;
                                gcMultipleSelect.RefreshDataSource();
                                gcMultipleSelect.Refresh();
                                gvMultipleSelectionWS.PostEditor();
                                gvMultipleSelectionWS.RefreshEditor(true);

                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            try { oTools.ErrorLog(ex.ToString(), ex.Message, "repBTNSelectFile_ButtonClick", this.Name, "WorkspaceCustomer"); }
                            catch { }
                        }
                    }
                }
                else if (e.Button.Index == 1)
                {
                    // Clearing resets both ITEM_ID and FILE_PATH so neither source stays linked to
                    // the row.
                    ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["ITEM_ID"] = System.DBNull.Value;
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["FILE_PATH"] = string.Empty;
                    gcMultipleSelect.RefreshDataSource();
                    gcMultipleSelect.Refresh();
                    gvMultipleSelectionWS.PostEditor();
                    gvMultipleSelectionWS.RefreshEditor(true);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repBTNSelectFile_ButtonClick", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                ai = null;
            }
        }

        /// <summary>
        /// Lets the user pick an approval status and writes its code, client code, description,
        /// percentage and revision-required flag into the first selected row.
        /// </summary>
        private void repBTNAppStatusInternal_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            int iRevisionRequired = 0;
            int[] ai = null;
            string[] sSplitedDocId = null;
            frmApprovalStatusCodes frmApprovalStatusCodes = new frmApprovalStatusCodes(ref oTools);
            try
            {
                ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                frmApprovalStatusCodes.OrderId = iOrderID;
                //For bulk update, Document id passed to function
                if (iOrderID == -2)
                {
                    sSplitedDocId = sDocumentID.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                    if (sSplitedDocId.Length > 0)
                    {
                        frmApprovalStatusCodes.iDocId = Convert.ToInt32(sSplitedDocId[0]);
                    }
                }
                frmApprovalStatusCodes.ShowDialog();
                
                // Assigned has a value only when a status was picked. Closing the dialog any other
                // way leaves the row untouched.
                if (frmApprovalStatusCodes.Assigned.HasValue)
                {
                    // REV_REQ_STATUS_TEMP records whether the picked status requires a revision.
                    // It is one of the columns the bulk update copies to ticked rows.
                    iRevisionRequired = frmApprovalStatusCodes.iRevisionRequired;
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["APP_STATUS_CODE"] = frmApprovalStatusCodes.StatusCode;
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["CLIENT_CODE"] = frmApprovalStatusCodes.sAppStatusClientCode;
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["DESCRIPTION"] = frmApprovalStatusCodes.StatusDescription.ToString();
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["APP_STATUS_PERCENT"] = frmApprovalStatusCodes.iAppStatusPercentage;
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["REV_REQ_STATUS_TEMP"] = iRevisionRequired;
                    gcMultipleSelect.RefreshDataSource();
                    gcMultipleSelect.Refresh();
                    gvMultipleSelectionWS.PostEditor();
                    gvMultipleSelectionWS.RefreshEditor(true);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repBTNAppStatusInternal_ButtonClick", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                sSplitedDocId = null;
                ai = null;
                frmApprovalStatusCodes.Dispose();
                frmApprovalStatusCodes = null;
            }
        }

        /// <summary>
        /// Fetches an approval request through the common search and stores its description and
        /// code on the first selected row.
        /// </summary>
        private void repBtnARC_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            int iReturn = -1;
            int[] ai = null;
            string sError = string.Empty;
            DataSet oDsApprovalReq = null;
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
            try
            {
                ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                // Any return other than 1 is turned into an exception carrying sError, which is
                // shown as a warning and logged.
                iReturn = oSearch.Get_ApprovalRequest(ref oDsApprovalReq, ref sError);
                if (iReturn != 1) throw new Exception(sError);
                // An empty result leaves the row as it was. The finally block still runs on this
                // early return.
                if (oDsApprovalReq == null || oDsApprovalReq.Tables.Count == 0 || oDsApprovalReq.Tables[0].Rows.Count == 0) return;

                (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["APR_REQ_DESC"] = oDsApprovalReq.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["APR_REQ_CODE"] = oDsApprovalReq.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                gcMultipleSelect.RefreshDataSource();
                gcMultipleSelect.Refresh();
                gvMultipleSelectionWS.PostEditor();
                gvMultipleSelectionWS.RefreshEditor(true);
                
            }
            catch (Exception ex)
            {
                // This handler shows the error to the user as well as logging it.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                ai = null;
                sError = string.Empty;
                oDsApprovalReq = null;
                oSearch = null;
            }
        }

        /// <summary>
        /// Lets the user pick the next lifecycle state for the first selected row, then fills in
        /// its revision series, revision number and the combo list of allowed revisions.
        /// </summary>
        private void repBtnNextLCS_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            int iNextRevId = -1;
            int iDocId = 0;
            int iRevSeriesId = -1;
            int iRevOverridden = 0;
            int[] ai = null;
            string sLcsCode = string.Empty;
            string sLcsCodeDesc = string.Empty;
            string sDataErrMsg = string.Empty;
            string sErrMsg = string.Empty;
            string[] sQuery = new string[1];
            string sAssociatedRev = string.Empty;
            DataSet dsRev = new DataSet();
            CWTools oCWTools=null;
            try
            {
                ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                //Show popup to select LCS
                oTools.Msg("Loading...");
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                oCWTools=new CWTools(ref oTools);
                // With no rows there is no document to base the list on. The exception is only
                // logged.
                if(!(oDsSelected!=null && oDsSelected.Tables.Count>0 && oDsSelected.Tables[0].Rows.Count>0))
                {
                    throw new ApplicationException("There is no document exist for this operation.");
                }

                // The document id comes from row 0 of table 0 for document mode, or row 0 of table
                // 1 for task mode. The list therefore follows the first document even when several
                // are selected. If neither flag is set, iDocId stays 0.
                if (iCalledForDocument == 1)
                    int.TryParse(oDsSelected.Tables[0].Rows[0]["IDOC_ID"].ToString(), out iDocId);
                else if (iCalledForTask == 1 && oDsSelected.Tables.Count > 1 && oDsSelected.Tables[1].Rows.Count > 0)
                    int.TryParse(oDsSelected.Tables[1].Rows[0]["IDOC_ID"].ToString(), out iDocId);

                oCWTools.IDocid = iDocId;
                oCWTools.OObjects = Shared.Enumerators.Objects.Document;
                oCWTools.CalledFromBulkUpdation = 1;

                // Looks up REV_SERIES_ID on the DOC_REVISION_SERIES row with the highest PK_REV_ID
                // for this document. If no row matches, INextLcsRevId is not set.
                sQuery[0] = "*,select REV_SERIES_ID from DOC_REVISION_SERIES  where PK_REV_ID = (select MAX(PK_REV_ID) FROM DOC_REVISION_SERIES WHERE IDOC_ID = " + iDocId + ")";
                oTools.GetData(oTools.Native, sQuery, ref dsRev, ref sDataErrMsg);
                if (dsRev != null && dsRev.Tables.Count > 0 && dsRev.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(dsRev.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                    oCWTools.INextLcsRevId = iRevSeriesId;
                }
                // A result below 1 means failure and sErrMsg is shown. On success, the row is
                // changed only when a description came back.
                if (oCWTools.ShowLCSList(iOrderID, ref sLcsCode, ref sLcsCodeDesc, ref sAssociatedRev, ref sErrMsg) < 1)
                {
                    ShowMessege(sErrMsg, MessageBoxIcon.Information);
                }
                else if (sLcsCodeDesc.Length > 0)
                {
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["STATUS_DESC"] = sLcsCodeDesc.ToString();
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["NEXT_LCS_CODE"] = sLcsCode.ToString();
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["NEXT_USER_REV_NO_VALUE"] = sAssociatedRev.ToString();
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["USE_EXT_REV_SERIES"] = oCWTools.UseExtRevisionSer;
                    (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["REV_SERIES_ID"] = oCWTools.RevisionId;
                    gcMultipleSelect.RefreshDataSource();
                    gcMultipleSelect.Refresh();
                    // The revision combo is emptied so it lists only revisions of the newly picked
                    // state.
                    repCmbNextLCSRev.Items.Clear();
                    #region Revision Series
                    if (sLcsCode.Length > 0)
                    {
                        // GetRevisionSeries may replace sAssociatedRev through the ref. Its
                        // INextRevId becomes the row's NEXT_LCS_REV_SER_ID.
                        oCWTools.GetRevisionSeries(oCWTools.UseExtRevisionSer, sLcsCode, oCWTools.RevisionId, ref sAssociatedRev);
                        iNextRevId = oCWTools.INextRevId;
                        (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["NEXT_LCS_REV_SER_ID"] = iNextRevId;

                        // oDsLcsRevSeries is a form field, so the series list stays available
                        // after this handler ends.
                        oDsLcsRevSeries = oCWTools.ODsRevSeries;

                        if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0)
                        {
                            // The combo gets one item per series row, showing EXTERNAL_REV_NO.
                            foreach (DataRow item in oDsLcsRevSeries.Tables[0].Rows)
                            {
                                repCmbNextLCSRev.Items.Add(item["EXTERNAL_REV_NO"].ToString());
                            }
                           //Validate the revision associated by workflow engin for the current rev series
                            oCWTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sLcsCode, sAssociatedRev.ToString(), iNextRevId.ToString());

                            // iNextLCSInternalRevNo is also a form field and keeps the last value
                            // chosen.
                            iNextLCSInternalRevNo = oCWTools.INextIntRevNo;

                            // A negative index marks the revision as overridden. For example, -1
                            // stores index -1 with NEXT_REV_OVERRIDDEN 1, while 3 stores index 3
                            // with NEXT_REV_OVERRIDDEN 0.
                            if (iNextLCSInternalRevNo < 0) iRevOverridden = 1;

                            (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                            (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["NEXT_REV_OVERRIDDEN"] = iRevOverridden;

                        }
                        // With no associated revision, the combo is emptied again so it offers no
                        // choices.
                        if (sAssociatedRev.ToString() == "")
                        {
                           
                            repCmbNextLCSRev.Items.Clear();
                        }
                    }
                    #endregion Revision Series              
                }
                //Update the changes in grid control
                gvMultipleSelectionWS.PostEditor();
                // The loading message and default cursor are restored here, on the normal path
                // after the grid refresh.
                gvMultipleSelectionWS.RefreshEditor(true);
                oTools.Msg("");
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repBtnNextLCS_ButtonClick", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                ai = null;
                sLcsCode = string.Empty;
                sLcsCodeDesc = string.Empty;
                sAssociatedRev = string.Empty;
                sDataErrMsg = string.Empty;
                sErrMsg = string.Empty;
                sQuery = new string[1];
                dsRev = new DataSet();
                oCWTools = null;
            }
        }

        /// <summary>
        /// Stores the first comment purpose returned by the search on the first selected row.
        /// </summary>
        private void repBtnClientPurpose_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            string sError = string.Empty;
            DataSet poDs = new DataSet();
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
            try
            {
                // Only a positive return counts as success. Otherwise nothing changes and no
                // message is shown.
                if (oSearch.Get_AssocPurpose(ref poDs, ref sError) > 0)
                {
                    if (poDs != null && poDs.Tables.Count > 0 && poDs.Tables[0].Rows.Count > 0)
                    {
                        // The selection is read only after a purpose is found, so an empty result
                        // never touches the grid.
                        int[] ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                        (gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["COMMENTS_PURPOSE"] = poDs.Tables[0].Rows[0]["ASSOC_PURPOSE"].ToString();
                        gcMultipleSelect.RefreshDataSource();
                        gcMultipleSelect.Refresh();
                    }
                    gvMultipleSelectionWS.PostEditor();
                    gvMultipleSelectionWS.RefreshEditor(true);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repBtnClientPurpose_ButtonClick", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                poDs = null;
                sError = string.Empty;
                oSearch = null;
            }
        }

        private void repChkRevReq_Enter(object sender, EventArgs e)
        {

        }

        private void repChkRevReq_MouseEnter(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// REVISION_REQUIRED is read from the first selected row each time the check box is
        /// clicked. A value that fails to parse counts as 0, leaving the column editable.
        /// </summary>
        private void repChkRevReq_Click(object sender, EventArgs e)//Prevent User to uncheck revision required.
        {
            int iRevReq = 0;
            int[] ai = null;
            try
            {
                ai = (gcMultipleSelect.FocusedView as GridView).GetSelectedRows();
                int.TryParse((gcMultipleSelect.FocusedView as GridView).GetDataRow(ai[0])["REVISION_REQUIRED"].ToString(), out iRevReq);
                // ReadOnly applies to the whole gclRevReq column, not one row, so it reflects
                // whichever row was clicked last.
                if (iRevReq == 1)
                    gclRevReq.OptionsColumn.ReadOnly = true;
                else
                    gclRevReq.OptionsColumn.ReadOnly = false;
            }
            catch (Exception exe)
            {
                try
                {
                    oTools.ErrorLog(exe.ToString(), exe.Message, "repChkRevReq_Click", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                ai = null;
            }

        }

        /// <summary>
        /// Builds a filter from a user rule and, for each ticked row, fills FILE_PATH with the
        /// first matching file from a chosen folder.
        /// </summary>
        private void tsmIRule_Click(object sender, EventArgs e)
        {
            int iChecked = -1;
            string sFileNameWithoutExt = string.Empty;
            string sDataQuery = string.Empty;
            string sSplittedDataQuery = string.Empty;
            string sKeyWord = string.Empty;
            string[] sQuery = new string[1];
            List<string> orow = new List<string>();
            DataRow[] filteredRowCollection = null;
            DataRow newRow;
            DataSet poDs = new DataSet();
            frmCreateRuleWC frmCreateRule = new frmCreateRuleWC(ref oTools);
            try
            {
                // The four match menu items act as one choice: all are unticked and only the rule
                // item is ticked.
                tsmIMatchClientDocNo.Checked = false;
                tsmIMatchDocNo.Checked = false;
                tsmIMatchFileName.Checked = false;
                tsmIRule.Checked = true;
                frmCreateRule.ShowDialog();
                sDataQuery = frmCreateRule.Query;

                // These replacements turn the rule text into a DataTable.Select expression: the
                // connectors become the AND/OR keywords and "[FILE NAME]" becomes the FILE_NAME
                // column of the table built below.
                if (sDataQuery.Contains("And"))
                {
                    sDataQuery = sDataQuery.Replace("And", "AND");
                }

                if (sDataQuery.Contains("Or"))
                {
                    sDataQuery = sDataQuery.Replace("Or", "OR");
                }

                if (sDataQuery.Contains("[FILE NAME]")) sDataQuery = sDataQuery.Replace("[FILE NAME]", "FILE_NAME");
                // An in-memory table with one row per file: the name without its extension, and
                // the full path.
                poDs.Tables.Add();
                poDs.Tables[0].Columns.Add("FILE_NAME", typeof(string));
                poDs.Tables[0].Columns.Add("FILE_PATH", typeof(string));
                poDs.AcceptChanges();

                // An empty query skips the folder prompt and changes nothing.
                if (sDataQuery.Length > 0)
                {
                    FolderBrowserDialog oFolderBrowserDialog = new FolderBrowserDialog();
                    if (oFolderBrowserDialog.ShowDialog() != DialogResult.Cancel)
                    {
                        string sFolderPath = oFolderBrowserDialog.SelectedPath;
                        // GetFiles lists only the top level of the folder; subfolders are not
                        // searched.
                        foreach (string sFile in Directory.GetFiles(sFolderPath))
                        {
                            sFileNameWithoutExt = Path.GetFileNameWithoutExtension(sFile);
                            newRow = poDs.Tables[0].NewRow();
                            newRow["FILE_NAME"] = sFileNameWithoutExt;
                            newRow["FILE_PATH"] = Path.GetFullPath(sFile);
                            poDs.Tables[0].Rows.Add(newRow);
                        }

                        if (iCalledForDocument == 1)
                        {
                            for (int iRowIndex = 0; iRowIndex < oDsSelected.Tables[0].Rows.Count; iRowIndex++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Rows[iRowIndex]["ICHK"].ToString(), out iChecked);
                                if (iChecked == 1)
                                {
                                    sSplittedDataQuery = sDataQuery;

                                    // "Client Document Number" is replaced before "Document
                                    // Number" because the second is part of the first. In the
                                    // other order, "Client Document Number" would become "Client
                                    // D-100" for a row with DOC_NO D-100. As an example, FILE_NAME
                                    // LIKE '%Document Number%' becomes FILE_NAME LIKE '%D-100%'.
                                    if (sSplittedDataQuery.Contains("Client Document Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Client Document Number", oDsSelected.Tables[0].Rows[iRowIndex]["CLIENT_DOC_NO"].ToString().Replace("'", "''"));
                                    if (sSplittedDataQuery.Contains("Document Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Document Number", oDsSelected.Tables[0].Rows[iRowIndex]["DOC_NO"].ToString().Replace("'", "''"));
                                    if (sSplittedDataQuery.Contains("Sheet Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Sheet Number", oDsSelected.Tables[0].Rows[iRowIndex]["SHEET_NO"].ToString().Replace("'", "''"));
                                    if (sSplittedDataQuery.Contains("Revision Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Revision Number", oDsSelected.Tables[0].Rows[iRowIndex]["REV_NO_VALUE"].ToString().Replace("'", "''"));

                                    // The first matching file wins, and with no match the row
                                    // keeps its FILE_PATH. The values' quotes are doubled, so an
                                    // apostrophe stays inside its string; a malformed expression
                                    // makes Select throw, which is logged and stops the remaining rows.
                                    filteredRowCollection = poDs.Tables[0].Select(sSplittedDataQuery);

                                    if (filteredRowCollection.Length > 0)
                                    {
                                        oDsSelected.Tables[0].Rows[iRowIndex]["FILE_PATH"] = filteredRowCollection[0]["FILE_PATH"].ToString();
                                    }
                                }
                            }
                        }
                        else if (iCalledForTask == 1)
                        {
                            // In task mode the placeholder values come from table 1, and ICHK and
                            // FILE_PATH are those of the table 0 row of the same TASK_ID.
                            for (int iRowIndex = 0; iRowIndex < oDsSelected.Tables[1].Rows.Count; iRowIndex++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[iRowIndex]["TASK_ID"])[0]["ICHK"].ToString(), out iChecked);
                                if (iChecked == 1)
                                {
                                    sSplittedDataQuery = sDataQuery;

                                    if (sSplittedDataQuery.Contains("Client Document Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Client Document Number", oDsSelected.Tables[1].Rows[iRowIndex]["CLIENT_DOC_NO"].ToString().Replace("'", "''"));
                                    if (sSplittedDataQuery.Contains("Document Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Document Number", oDsSelected.Tables[1].Rows[iRowIndex]["DOC_NO"].ToString().Replace("'", "''"));
                                    if (sSplittedDataQuery.Contains("Sheet Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Sheet Number", oDsSelected.Tables[1].Rows[iRowIndex]["SHEET_NO"].ToString().Replace("'", "''"));
                                    if (sSplittedDataQuery.Contains("Revision Number")) sSplittedDataQuery = sSplittedDataQuery.Replace("Revision Number", oDsSelected.Tables[1].Rows[iRowIndex]["REV_NO_VALUE"].ToString().Replace("'", "''"));

                                    filteredRowCollection = poDs.Tables[0].Select(sSplittedDataQuery);

                                    if (filteredRowCollection.Length > 0)
                                    {
                                        oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[iRowIndex]["TASK_ID"])[0]["FILE_PATH"] = filteredRowCollection[0]["FILE_PATH"].ToString();
                                    }
                                }
                            }
                        }
                        // Marks the new paths as Unchanged. This handler does not refresh the
                        // grid.
                        oDsSelected.AcceptChanges();
                    }
                    oFolderBrowserDialog.Dispose();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "tsmIRule_Click", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                sFileNameWithoutExt = string.Empty;
                sDataQuery = string.Empty;
                sSplittedDataQuery = string.Empty;
                sKeyWord = string.Empty;
                sQuery = null;
                orow = null;
                filteredRowCollection = null;
                newRow = null;
                poDs = null;
                frmCreateRule.Dispose();
                frmCreateRule = null;
            }
        }
        #endregion Event Handler
    }
}

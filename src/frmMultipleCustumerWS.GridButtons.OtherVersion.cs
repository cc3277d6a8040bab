/*
 * Holds the click handlers for the buttons of a multi-selection grid form. Most handlers open a
 * picker dialog or call a search or tool helper, write the chosen values into the DataRow behind
 * the first selected grid row, then refresh gcMultipleSelect and post and refresh the
 * gvMultipleSelectionWS editor. Bulk update works on a one-row schema copy of oDsSelected and
 * spreads each non-empty field of that row to every row whose ICHK is "1". The rule menu item
 * turns a rule dialog's query into a DataTable filter, lists a folder's files and matches one file
 * to each checked row. All handlers share oDsSelected, oTools and the iCalledForDocument and
 * iCalledForTask flags, and they send exceptions to oTools.ErrorLog inside a nested try, so a
 * failed log call is also swallowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;


using System.Runtime;
using System.IO;

using Microsoft.Win32;

using WSearch = Search;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {
        /// <summary>
        /// Opens frmCustomerWS in bulk mode on a blank one-row copy of the selection, then copies
        /// whatever the user filled into that row onto every checked row of oDsSelected's first
        /// table.
        /// </summary>
        private void tsbtnBulkUpdate_Click(object sender, EventArgs e)
        {
            string[] sDocId = null;
            DataSet oDsData = new DataSet();
            DataRow dr = null;
            frmCustomerWS oCustumor = null;
            int iTaskId = 0;
            try
            {
                // DataSet.Clone copies tables, columns and constraints but no rows, so oDsData
                // starts with the same schema as oDsSelected and empty tables.
                oDsData = oDsSelected.Clone();
                // A single blank row is created and added before the form opens, so the form gets
                // a table with exactly one row, and Rows[0] is read back as the source of the new
                // values once the dialog closes.
                dr = oDsData.Tables[0].NewRow();
                oDsData.Tables[0].Rows.Add(dr);
                // sDocumentID is a comma-separated id list, and RemoveEmptyEntries drops blank
                // pieces, so "12,,15," gives ["12","15"]. Only the first id is passed to the form,
                // and a non-numeric first id makes Convert.ToInt32 throw into the catch below.
                sDocId = sDocumentID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // oDsData is passed by ref, so the code below reads whatever DataSet the reference
                // holds once the form has run.
                oCustumor = new frmCustomerWS(ref oTools, ref oDsData);
                // All the mode flags are set before ShowDialog, so the form already has them when
                // it is shown.
                oCustumor.CallForBulkUpdate=1;
                oCustumor.OrderID = iOrderID;
                oCustumor.CalledForDocument = iCalledForDocument;
                oCustumor.CalledForTask = iCalledForTask;
                oCustumor.CalledFromBulkUpdation =1;
                oCustumor.SelectedSameProject = bSelectedSamePrjt;
                if (sDocId.Length>0)
                {
                   oCustumor.DocumentID=Convert.ToInt32(sDocId[0]);
                }

                // A task id is handed over only when oDsSelected's first table holds exactly one
                // row. If that TASK_ID text is not numeric, TryParse sets iTaskId to 0.
                if (oDsSelected != null && oDsSelected.Tables.Count > 0 && oDsSelected.Tables[0].Rows.Count == 1)
                {
                    int.TryParse(oDsSelected.Tables[0].Rows[0]["TASK_ID"].ToString(), out iTaskId);
                    oCustumor.CalledFromBulkUpdationWithSingleTask = 1;
                    oCustumor.TaskID = iTaskId;
                }
                oCustumor.AllowMultipleselection = false;
                // The dialog is modal and its result is not checked. The copy below depends only
                // on what the form left in the blank row.
                oCustumor.ShowDialog();

                // This guard is needed because the form received oDsData by ref and the DataSet it
                // holds may have changed.
                if (oDsData != null && oDsData.Tables.Count > 0 && oDsData.Tables[0].Rows.Count > 0)
                {
                    // Every row of the first table is visited, but only rows whose ICHK column
                    // reads exactly "1" receive the new values.
                    for (int i = 0; i < oDsSelected.Tables[0].Rows.Count; i++)
                    {
                        // A DBNull value converts to "" with ToString, so a field the user left
                        // empty never overwrites the target. For example, if CLIENT_CODE is "C1"
                        // and DESCRIPTION is null, each checked row gets CLIENT_CODE "C1" and
                        // keeps its own DESCRIPTION.
                        if (oDsSelected.Tables[0].Rows[i]["ICHK"].ToString() == "1")
                        {
                            // The same pattern repeats for each column that follows: read from the
                            // single source row, test for a non-empty string, then write the
                            // string into the checked row. These columns are indexed directly, so
                            // both tables must contain them.
                            if (oDsData.Tables[0].Rows[0]["APP_STATUS_CODE"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["APP_STATUS_CODE"] = oDsData.Tables[0].Rows[0]["APP_STATUS_CODE"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["CLIENT_CODE"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["CLIENT_CODE"] = oDsData.Tables[0].Rows[0]["CLIENT_CODE"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["DESCRIPTION"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["DESCRIPTION"] = oDsData.Tables[0].Rows[0]["DESCRIPTION"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["CLIENT_REF"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["CLIENT_REF"] = oDsData.Tables[0].Rows[0]["CLIENT_REF"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["RECIVE_BACK_ON"] = oDsData.Tables[0].Rows[0]["RECIVE_BACK_ON"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["APR_REQ_DESC"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["APR_REQ_DESC"] = oDsData.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["FILE_PATH"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["FILE_PATH"] = oDsData.Tables[0].Rows[0]["FILE_PATH"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["COMMENTS_PURPOSE"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["COMMENTS_PURPOSE"] = oDsData.Tables[0].Rows[0]["COMMENTS_PURPOSE"].ToString();
                            }
                            //For to change the next LCS  for the docs
                            if (oDsData.Tables[0].Rows[0]["NEXT_LCS_CODE"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["NEXT_LCS_CODE"] = oDsData.Tables[0].Rows[0]["NEXT_LCS_CODE"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["STATUS_DESC"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["STATUS_DESC"] = oDsData.Tables[0].Rows[0]["STATUS_DESC"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["NEXT_LCS_REV_SER_ID"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["NEXT_LCS_REV_SER_ID"] = oDsData.Tables[0].Rows[0]["NEXT_LCS_REV_SER_ID"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["NEXT_USER_REV_NO_VALUE"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["NEXT_USER_REV_NO_VALUE"] = oDsData.Tables[0].Rows[0]["NEXT_USER_REV_NO_VALUE"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["NEXT_USER_REV_NO_INDEX"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["NEXT_USER_REV_NO_INDEX"] = oDsData.Tables[0].Rows[0]["NEXT_USER_REV_NO_INDEX"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["NEXT_REV_OVERRIDDEN"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["NEXT_REV_OVERRIDDEN"] = oDsData.Tables[0].Rows[0]["NEXT_REV_OVERRIDDEN"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["APR_REQ_CODE"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["APR_REQ_CODE"] = oDsData.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                            }
                            if (oDsData.Tables[0].Rows[0]["REV_REQ_STATUS_TEMP"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["REV_REQ_STATUS_TEMP"] = oDsData.Tables[0].Rows[0]["REV_REQ_STATUS_TEMP"].ToString();
                            }
                            //CR app status percentage
                            if (oDsData.Tables[0].Rows[0]["APP_STATUS_PERCENT"].ToString().Length > 0)
                            {
                                oDsSelected.Tables[0].Rows[i]["APP_STATUS_PERCENT"] = oDsData.Tables[0].Rows[0]["APP_STATUS_PERCENT"].ToString();
                            }
                            
                            // Unlike the columns above, ITEM_ID is copied only when both tables
                            // actually contain that column. Its value must also be non-empty.
                            if (oDsData.Tables[0].Columns.Contains("ITEM_ID"))
                            {
                                if (oDsData.Tables[0].Rows[0]["ITEM_ID"].ToString().Length > 0)
                                {
                                    if (oDsSelected.Tables[0].Columns.Contains("ITEM_ID")) oDsSelected.Tables[0].Rows[i]["ITEM_ID"] = oDsData.Tables[0].Rows[0]["ITEM_ID"].ToString();
                                }
                            }
                            
                        }
                    }
                    // AcceptChanges marks every row as Unchanged. After this, the bulk edits no
                    // longer appear as Modified row states to later change tracking.
                    oDsSelected.AcceptChanges();
                    // PostEditor commits any value still open in the grid's in-place editor, and
                    // RefreshEditor(true) reloads the editor from the updated data.
                    gvMultipleSelectionWS.PostEditor();
                    gvMultipleSelectionWS.RefreshEditor(true);
                }

                // The customer form is disposed here only on the normal path. The finally block
                // below only clears the references.
                oCustumor.Dispose();
            }
            catch (Exception ex)
            {
                try
                {
                    // The nested try keeps a failure inside ErrorLog from escaping the click
                    // handler.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repChkRevReq_CheckStateChanged", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }
            }
            finally 
            {
                sDocId = null;
                oCustumor = null;
                oDsData = null;
                dr = null;
            }
        }

        /// <summary>
        /// Handles the file cell's buttons. Button 0 sets a file link on the first selected row,
        /// and button 1 clears it. In both cases the target is the DataRow that GetDataRow returns
        /// for the first selected row handle.
        /// </summary>
        private void repBTNSelectFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int[] iRows = null;
            try 
            {
                // Button 0 first asks, through frmAddExistingClientComment, where the link should
                // come from. The dialog's From value picks the branch: 1 opens a file dialog and 2
                // looks up a document.
                if (e.Button.Index == 0)// for selecting the file
                {
                    frmAddExistingClientComment oFrmAddExistingClient = new frmAddExistingClientComment(ref oTools);
                    oFrmAddExistingClient.StartPosition = FormStartPosition.CenterScreen;
                    oFrmAddExistingClient.ShowDialog();
                    // From is copied into the form field iFrom before the dialog is disposed. The
                    // value therefore stays readable after the dialog is gone.
                    iFrom = oFrmAddExistingClient.From;
                    oFrmAddExistingClient.Dispose();
                    // The file dialog ofAd is reset on each use to a single existing file in an
                    // existing path, and it restores the previous directory.
                    if (iFrom == 1)
                    {
                        // GetSelectedRows returns row handles, and only the first one is used.
                        // With no selection, iRows[0] throws and the outer catch logs the error.
                        iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                        ofAd.RestoreDirectory = true;
                        ofAd.CheckFileExists = true;
                        ofAd.CheckPathExists = true;
                        ofAd.Multiselect = false;
                        // Any result other than Cancel counts as acceptance. The full file name
                        // goes into FILE_PATH and ITEM_ID is set to DBNull, so the row holds a
                        // local path and no linked item.
                        if (ofAd.ShowDialog() != DialogResult.Cancel)
                        {
                            (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["FILE_PATH"] = ofAd.FileName.ToString();
                            (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["ITEM_ID"] = System.DBNull.Value;
                            gcMultipleSelect.RefreshDataSource();
                            gcMultipleSelect.Refresh();
                        }
                        // The editor is posted and refreshed even when the file dialog was
                        // cancelled.
                        gvMultipleSelectionWS.PostEditor();
                        gvMultipleSelectionWS.RefreshEditor(true);
                    }
                        // Extention to be added against select file option
                    else if (iFrom == 2)
                    {
                        // This branch has its own try, so a failure here is both shown to the user
                        // in a warning box and logged. The outer handler only logs.
                        DataSet oDsCItemDoc = new DataSet();
                        string sErr = string.Empty;
                        try
                        {
                            iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                            // Get_Documents fills oDsCItemDoc through ref and reports errors
                            // through sErr. sErr is not checked here; only the returned rows
                            // matter.
                            oTools.oIShowObj.Get_Documents(ref oDsCItemDoc, ref sErr, false);

                            // Only the first returned document is used, and nothing changes if no
                            // rows come back.
                            if (oDsCItemDoc != null && oDsCItemDoc.Tables.Count > 0 && oDsCItemDoc.Tables[0].Rows.Count > 0)
                            {
                                // iCItemId starts at -1, but TryParse writes 0 when ITEM_ID is not
                                // numeric. A non-numeric id is therefore stored as 0.
                                int iCItemId = -1;
                                string sDocNumber = string.Empty;
                                // In this branch FILE_PATH receives the document's DOC_NO instead
                                // of a disk path, and ITEM_ID carries the linked item. ITEM_ID
                                // therefore shows which kind of value FILE_PATH holds.
                                int.TryParse(oDsCItemDoc.Tables[0].Rows[0]["ITEM_ID"].ToString(), out iCItemId);
                                sDocNumber = oDsCItemDoc.Tables[0].Rows[0]["DOC_NO"].ToString();

                                (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["ITEM_ID"] = iCItemId;
                                (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["FILE_PATH"] = sDocNumber;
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
                    // Button 1 clears both link fields on the first selected row. ITEM_ID becomes
                    // DBNull and FILE_PATH becomes an empty string, which bulk update then treats
                    // as "no value to copy".
                    iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["ITEM_ID"] = System.DBNull.Value;
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["FILE_PATH"] = string.Empty;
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
                catch
                {
                }

            }
            finally 
            {
                iRows = null;
            }
        }

        /// <summary>
        /// Lets the user pick an approval status code and writes the chosen code, client code,
        /// description, percentage and revision-required flag into the first selected row.
        /// </summary>
        private void repBTNAppStatusInternal_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int iRevisionRequired = 0;
            int[] iRows = null;
            string[] sDocId = null;
            // The dialog is created outside the try so that the finally block can dispose it on
            // every path through the handler.
            frmApprovalStatusCodes oApprovalCodes = new frmApprovalStatusCodes(ref oTools);
            try
            {
                iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                oApprovalCodes.OrderId = iOrderID;
                // When iOrderID equals -2, the first id from the comma-separated sDocumentID is
                // also passed as iDocId. Any other order id sends only OrderId.
                if (iOrderID == -2)
                {
                    sDocId= sDocumentID.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (sDocId.Length > 0)
                        oApprovalCodes.iDocId = Convert.ToInt32(sDocId[0]);
                }
                oApprovalCodes.ShowDialog();
                // The row is changed only if the dialog leaves Assigned non-null. Otherwise the
                // grid stays as it was.
                if (oApprovalCodes.Assigned != null)
                {
                    // These five columns are among those that tsbtnBulkUpdate_Click copies onto
                    // the checked rows. The revision-required value is stored in
                    // REV_REQ_STATUS_TEMP.
                    iRevisionRequired = oApprovalCodes.iRevisionRequired;
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["APP_STATUS_CODE"] = oApprovalCodes.StatusCode;
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["CLIENT_CODE"] = oApprovalCodes.sAppStatusClientCode;
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["DESCRIPTION"] = oApprovalCodes.StatusDescription.ToString();
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["APP_STATUS_PERCENT"] = oApprovalCodes.iAppStatusPercentage;
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["REV_REQ_STATUS_TEMP"] = iRevisionRequired;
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
                catch
                {
                }
            }
            finally
            {
                sDocId = null;
                iRows = null;
                // Disposing in finally releases the dialog even when a grid write throws.
                oApprovalCodes.Dispose();
                oApprovalCodes = null;
            }
        }

        /// <summary>
        /// Fetches an approval request through CommomSearch and stores its description and code on
        /// the first selected row.
        /// </summary>
        private void repBtnARC_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int iAPRRes = -1;
            int[] iRows = null;
            string sErrMsg = string.Empty;
            DataSet oDsData = null;
            WSearch.CommomSearch oSearch = new WSearch.CommomSearch(ref oTools);
            try
            {

                iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                // A return value of exactly 1 means success. Any other value turns sErrMsg into an
                // exception, which the catch shows to the user and then logs.
                iAPRRes = oSearch.Get_ApprovalRequest(ref oDsData, ref sErrMsg);
                if (iAPRRes != 1)
                    throw new System.Exception(sErrMsg);
                else
                {
                    // An empty result leaves the row untouched. The early return still runs the
                    // finally block.
                    if (oDsData == null || oDsData.Tables.Count == 0 || oDsData.Tables[0].Rows.Count == 0)
                        return;

                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["APR_REQ_DESC"] = oDsData.Tables[0].Rows[0]["APR_REQ_DESC"].ToString();
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["APR_REQ_CODE"] = oDsData.Tables[0].Rows[0]["APR_REQ_CODE"].ToString();
                    gcMultipleSelect.RefreshDataSource();
                    gcMultipleSelect.Refresh();
                    gvMultipleSelectionWS.PostEditor();
                    gvMultipleSelectionWS.RefreshEditor(true);
                }// Set the Approval Request

            }
            catch (Exception ex)
            {
                // This handler warns the user as well as logging. Most other handlers in this
                // class only log.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }
            }
            finally
            {
                iRows = null;
                sErrMsg = string.Empty;
                oDsData = null;
                oSearch = null;
            }
        }

        /// <summary>
        /// Lets the user choose the next lifecycle state for the first selected row, then stores
        /// the state, its external revision, the revision series ids and an override flag. It also
        /// refills repCmbNextLCSRev with the external revision numbers of the chosen series.
        /// </summary>
        private void repBtnNextLCS_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {

            int iRevSeriesId = -1;
            int iDocId = 0;
            int iRevOverridden = 0;
            int iNextRevId = -1;
            int[] iRows = null;
            string sLCSId = string.Empty;
            string sLCSDesc = string.Empty;
            string sLCSExRev = string.Empty;
            string sLCSErr = string.Empty;
            string[] strQuery = new string[1];
            string sErr = string.Empty;
            DataSet oDsRev = new DataSet();
            CWTools oCWTools = null;
            try
            {
                // The selection is read before any work, so every later write goes to the row that
                // was selected at click time.
                iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                // A status message and the wait cursor are shown during the query and the dialog
                // below, and the status is reset near the end of the try block.
                oTools.Msg("Loading...");
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                oCWTools = new CWTools(ref oTools);
                // The ApplicationException goes to the catch below, where it is logged and not
                // shown to the user.
                if (oDsSelected == null || oDsSelected.Tables.Count <= 0 || oDsSelected.Tables[0].Rows.Count <= 0)
                    throw new ApplicationException("There is no document exist for this operation.");

                // In document mode the id comes from the first row of table 0. In task mode it
                // comes from the first row of table 1, and only when that table exists and has
                // rows. In any other case iDocId stays 0.
                if (iCalledForDocument == 1)
                {
                    int.TryParse(oDsSelected.Tables[0].Rows[0]["IDOC_ID"].ToString(), out iDocId);
                }
                else if (iCalledForTask == 1 && oDsSelected.Tables.Count >1 && oDsSelected.Tables[1].Rows.Count > 0)
                {
                    int.TryParse(oDsSelected.Tables[1].Rows[0]["IDOC_ID"].ToString(), out iDocId);
                }
                // CWTools must be configured with the document, object type and bulk flag before
                // ShowLCSList and GetRevisionSeries are called.
                oCWTools.IDocid = iDocId;
                oCWTools.OObjects = Shared.Enumerators.Objects.DocumentMaster;
                oCWTools.CalledFromBulkUpdation = 1;
                // The subquery selects the REV_SERIES_ID of the row with the highest PK_REV_ID for
                // this IDOC_ID. Because iDocId is an int, it is inserted as plain digits; for
                // example, 42 ends the query with "WHERE IDOC_ID = 42)".
                strQuery[0] = "*,select REV_SERIES_ID from DOC_REVISION_SERIES  where PK_REV_ID = (select MAX(PK_REV_ID) FROM DOC_REVISION_SERIES WHERE IDOC_ID = " + iDocId + ")";
                // sErr is not checked here. If no row comes back, iRevSeriesId stays -1 and
                // INextLcsRevId is left unset.
                oTools.GetData(oTools.Native, strQuery, ref oDsRev, ref sErr);
                if (oDsRev != null && oDsRev.Tables.Count > 0 && oDsRev.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(oDsRev.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                    oCWTools.INextLcsRevId = iRevSeriesId;
                }

                // ShowLCSList returns the chosen state's id, description and external revision
                // through its ref arguments. A result below 1 shows sLCSErr and skips every grid
                // write.
                if (oCWTools.ShowLCSList(iOrderID, ref sLCSId, ref sLCSDesc, ref sLCSExRev, ref sLCSErr) < 1)
                {
                    ShowMessege(sLCSErr, MessageBoxIcon.Asterisk);
                }
                else if (sLCSDesc.Length > 0)
                {
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["STATUS_DESC"] = sLCSDesc.ToString();
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["NEXT_LCS_CODE"] = sLCSId.ToString();
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["NEXT_USER_REV_NO_VALUE"] = sLCSExRev.ToString();
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["USE_EXT_REV_SERIES"] = oCWTools.UseExtRevisionSer;
                    (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["REV_SERIES_ID"] = oCWTools.RevisionId;
                    // The description, code, external revision, series flag and series id written
                    // just before this line are shown at once. The revision-series work below only
                    // adds to them.
                    gcMultipleSelect.RefreshDataSource();
                    gcMultipleSelect.Refresh();
                    // The combo is emptied before it is refilled, so entries from a previous row
                    // or state never remain.
                    repCmbNextLCSRev.Items.Clear();
                    if (sLCSId.Length > 0)
                    {
                        // sLCSExRev is passed by ref, so the value that GetRevisionSeries leaves
                        // there feeds ValidatLcs and the emptiness check further down.
                        oCWTools.GetRevisionSeries(oCWTools.UseExtRevisionSer, sLCSId, oCWTools.RevisionId, ref sLCSExRev);
                        iNextRevId = oCWTools.INextRevId;
                        (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["NEXT_LCS_REV_SER_ID"] = iNextRevId;
                        // The revision series DataSet is kept in the form field oDsLcsRevSeries
                        // rather than a local, so it stays available after this handler returns.
                        oDsLcsRevSeries = oCWTools.ODsRevSeries;

                        if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0)
                        {
                            foreach (DataRow row in oDsLcsRevSeries.Tables[0].Rows)
                            {
                                // Each series row adds its EXTERNAL_REV_NO text as one combo item,
                                // in table order.
                                repCmbNextLCSRev.Items.Add(row["EXTERNAL_REV_NO"].ToString());
                            }

                            // ValidatLcs checks the chosen state and external revision against the
                            // series table, and INextIntRevNo then holds the resulting internal
                            // revision number. That number is also kept in a form field.
                            oCWTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sLCSId, sLCSExRev.ToString(), iNextRevId.ToString());
                            iNextLCSInternalRevNo = oCWTools.INextIntRevNo;
                            // A negative internal revision number marks the revision as
                            // overridden. For example, INextIntRevNo -1 stores NEXT_REV_OVERRIDDEN
                            // 1, while 0 or above stores 0.
                            if (iNextLCSInternalRevNo < 0)
                                iRevOverridden = 1;
                            (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                            (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["NEXT_REV_OVERRIDDEN"] = iRevOverridden;
                        }
                        // When the final external revision is empty, the combo is cleared again,
                        // even if the loop above had filled it.
                        if (sLCSExRev.ToString() == "")
                        {
                            repCmbNextLCSRev.Items.Clear();
                        }
                    }
                }
                // The editor is posted even when ShowLCSList failed or returned no description, so
                // any value still in an open editor is committed.
                gvMultipleSelectionWS.PostEditor();
                gvMultipleSelectionWS.RefreshEditor(true);
                oTools.Msg("");
                System.Windows.Forms.Cursor.Current = Cursors.Default;

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repBtnNextLCS_ButtonClick", this.Name, "WorkspaceCustomer");

                }
                catch
                {
                }
            }
            finally
            {
                iRows = null;
                sLCSId = string.Empty;
                sLCSDesc = string.Empty;
                sLCSExRev = string.Empty;
                sLCSErr = string.Empty;
                strQuery = new string[1];
                sErr = string.Empty;
                oDsRev = new DataSet();
                oCWTools = null;
            }
        }

        /// <summary>
        /// Looks up an associated purpose and stores it in the first selected row's
        /// COMMENTS_PURPOSE.
        /// </summary>
        private void repBtnClientPurpose_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string sErr = string.Empty;
            DataSet oDs = new DataSet();
            // The search helper is created outside the try and released only by nulling it in
            // finally.
            WSearch.CommomSearch oSearch = new WSearch.CommomSearch(ref oTools);
            try
            {
                // Only a positive return counts as success. On failure sErr is neither shown nor
                // logged.
                if (oSearch.Get_AssocPurpose(ref oDs, ref sErr) > 0)
                {
                    // Only the ASSOC_PURPOSE of the first returned row is used.
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // The selection is read only after a successful lookup, so a lookup with
                        // no rows never touches the grid.
                        int[] iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                        (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["COMMENTS_PURPOSE"] = oDs.Tables[0].Rows[0]["ASSOC_PURPOSE"].ToString();
                        gcMultipleSelect.RefreshDataSource();
                        gcMultipleSelect.Refresh();
                    }
                    // The editor is posted whenever the lookup succeeds, even when it returned no
                    // rows.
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
                catch
                {
                }
            }
            finally
            {
                oDs = null;
                sErr = string.Empty;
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
        /// Locks or unlocks the revision-required column, based on the REVISION_REQUIRED value of
        /// the first selected row.
        /// </summary>
        private void repChkRevReq_Click(object sender, EventArgs e)
        {
            int iReivionReq = 0;
            int[] iRows = null;
            try
            {
                iRows = (gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                // TryParse gives 0 for an empty, null or non-numeric value, so only a stored 1
                // leads to the read-only branch.
                int.TryParse((gcMultipleSelect.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iRows[0])["REVISION_REQUIRED"].ToString(), out iReivionReq);
                // ReadOnly is a column option, so it applies to every row until the next click
                // sets it again. For example, clicking a row with REVISION_REQUIRED "1" locks the
                // column for all rows.
                if (iReivionReq == 1)
                    gclRevReq.OptionsColumn.ReadOnly = true;
                else
                    gclRevReq.OptionsColumn.ReadOnly = false;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repChkRevReq_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }
            }
            finally
            {
                iRows = null;
            }
        }

        /// <summary>
        /// When RUles Clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmIRule_Click(object sender, EventArgs e)
        {
            // Fills FILE_PATH of each checked row with a file from a user-chosen folder whose name
            // matches a rule. The rule text becomes a DataTable.Select filter, with the row's own
            // values put in place of field names.
            int iChecked = -1;
            string sFileName = string.Empty;
            string sQuery = string.Empty;
            string sFilter = string.Empty;
            string sPath = string.Empty;
            string[] strQuery = new string[1];
            List<string> lstFiles = new List<string>();
            DataRow[] drFiles=null;
            DataRow dataRow;
            DataSet oDsFiles = new DataSet();
            frmCreateRuleWC frm = new frmCreateRuleWC(ref oTools);

            try
            {
                // The three match menu items are unchecked and the rule item is checked, so the
                // menu shows the rule as the only active match mode.
                tsmIMatchClientDocNo.Checked = false;
                tsmIMatchDocNo.Checked = false;
                tsmIMatchFileName.Checked = false;
                tsmIRule.Checked = true;
                // Query is read back however the dialog closed. An empty query skips the folder
                // step entirely.
                frm.ShowDialog();
                //for the file name query
                sQuery = frm.Query;
                 // Every "And" and "Or" in the query is rewritten in upper case by an ordinal,
                 // case-sensitive Replace.
                 if (sQuery.Contains("And"))
                {
                    sQuery = sQuery.Replace("And", "AND");
                }
                if (sQuery.Contains("Or"))
                {
                    sQuery = sQuery.Replace("Or", "OR");
                }

                // THIS IS TO REMOVE THE SQUARE BRACKETS
                if (sQuery.Contains("[FILE NAME]"))
                    sQuery = sQuery.Replace("[FILE NAME]", "FILE_NAME");

                // here comes the code open the folder and read the data.
                oDsFiles.Tables.Add();
                // The file table holds each file's name without its extension and its full path.
                // The filter matches on FILE_NAME, and the path is what gets copied to the row.
                oDsFiles.Tables[0].Columns.Add("FILE_NAME", typeof(string));
                oDsFiles.Tables[0].Columns.Add("FILE_PATH", typeof(string));
                // AcceptChanges here only commits the new empty schema, since the table has no
                // rows yet.
                oDsFiles.AcceptChanges();

                // The FolderBrowserDialog is created only when there is a query, and it is
                // disposed inside the same block.
                if (sQuery.Length > 0)
                {
                    FolderBrowserDialog oFolderBrowserDialog = new FolderBrowserDialog();

                    if (oFolderBrowserDialog.ShowDialog() != DialogResult.Cancel)
                    {
                        sPath = oFolderBrowserDialog.SelectedPath;

                        // Directory.GetFiles with only a path lists the files directly in that
                        // folder and does not look into subfolders.
                        string[] files = Directory.GetFiles(sPath);

                        for (int i = 0; i < files.Length; i++)
                        {
                            var sFile = files[i];
                            // For example, a file named "A-100.pdf" gets FILE_NAME "A-100" and the
                            // full path of the same file.
                            sFileName = System.IO.Path.GetFileNameWithoutExtension(sFile);
                            dataRow = oDsFiles.Tables[0].NewRow();
                            dataRow["FILE_NAME"] = sFileName;
                            dataRow["FILE_PATH"] = System.IO.Path.GetFullPath(sFile);
                            oDsFiles.Tables[0].Rows.Add(dataRow);

                        }
                        // In document mode the checked rows and their values are both in table 0.
                        // In task mode the values come from table 1, and the check flag and
                        // FILE_PATH go to the table 0 row with the same TASK_ID.
                        if (iCalledForDocument == 1)
                        {

                            for (int j = 0; j < oDsSelected.Tables[0].Rows.Count; j++)
                            {
                                // If ICHK is not numeric, TryParse sets iChecked to 0, so that row
                                // is skipped.
                                int.TryParse(oDsSelected.Tables[0].Rows[j]["ICHK"].ToString(), out iChecked);
                                if (iChecked == 1)
                                {

                                    // Each row starts again from the original query. "Client
                                    // Document Number" must be replaced before "Document Number",
                                    // because the second text is part of the first, and the
                                    // reverse order would leave "Client " in front of the value.
                                    // Single quotes are doubled to keep the filter literal valid;
                                    // for example, DOC_NO "AB'1" becomes 'AB''1'.
                                    sFilter = sQuery;
                                    if (sFilter.Contains("Client Document Number"))
                                        sFilter = sFilter.Replace("Client Document Number", oDsSelected.Tables[0].Rows[j]["CLIENT_DOC_NO"].ToString().Replace("'", "''"));

                                    if (sFilter.Contains("Document Number"))
                                        sFilter = sFilter.Replace("Document Number", oDsSelected.Tables[0].Rows[j]["DOC_NO"].ToString().Replace("'", "''"));

                                    if (sFilter.Contains("Sheet Number"))
                                        sFilter = sFilter.Replace("Sheet Number", oDsSelected.Tables[0].Rows[j]["SHEET_NO"].ToString().Replace("'", "''"));

                                    if (sFilter.Contains("Revision Number"))
                                        sFilter = sFilter.Replace("Revision Number", oDsSelected.Tables[0].Rows[j]["REV_NO_VALUE"].ToString().Replace("'", "''"));


                                    // Only the first matching file is used. A row with no match
                                    // keeps its current FILE_PATH.
                                    drFiles = oDsFiles.Tables[0].Select(sFilter);

                                    // The matched full path overwrites FILE_PATH on the same table
                                    // 0 row that supplied the values.
                                    if (drFiles.Length > 0)
                                    {
                                        oDsSelected.Tables[0].Rows[j]["FILE_PATH"] = drFiles[0]["FILE_PATH"].ToString();
                                    }
                                }
                            }
                        }
                        else if (iCalledForTask == 1)
                        {
                            // Task mode walks table 1 and uses the CLIENT_DOC_NO, DOC_NO, SHEET_NO
                            // and REV_NO_VALUE values of each of its rows.
                            for (int j = 0; j < oDsSelected.Tables[1].Rows.Count; j++)
                            {
                                // The first table 0 row whose TASK_ID equals this table 1 row's
                                // TASK_ID supplies the ICHK flag.
                                int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[j]["TASK_ID"])[0]["ICHK"].ToString(), out iChecked);
                                if (iChecked == 1)
                                {
                                    sFilter = sQuery;
                                    if (sFilter.Contains("Client Document Number"))
                                        sFilter = sFilter.Replace("Client Document Number", oDsSelected.Tables[1].Rows[j]["CLIENT_DOC_NO"].ToString().Replace("'", "''"));

                                    if (sFilter.Contains("Document Number"))
                                        sFilter = sFilter.Replace("Document Number", oDsSelected.Tables[1].Rows[j]["DOC_NO"].ToString().Replace("'", "''"));

                                    if (sFilter.Contains("Sheet Number"))
                                        sFilter = sFilter.Replace("Sheet Number", oDsSelected.Tables[1].Rows[j]["SHEET_NO"].ToString().Replace("'", "''"));

                                    if (sFilter.Contains("Revision Number"))
                                        sFilter = sFilter.Replace("Revision Number", oDsSelected.Tables[1].Rows[j]["REV_NO_VALUE"].ToString().Replace("'", "''"));


                                    drFiles = oDsFiles.Tables[0].Select(sFilter);

                                    if (drFiles.Length > 0)
                                    {
                                        // The matched path is written to the table 0 row found by
                                        // TASK_ID, not to the table 1 row that supplied the filter
                                        // values.
                                        oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[j]["TASK_ID"])[0]["FILE_PATH"] = drFiles[0]["FILE_PATH"].ToString();
                                    }
                                }
                            }

                        }
                        // AcceptChanges runs once after both modes, so the new file paths are not
                        // tracked as Modified rows.
                        oDsSelected.AcceptChanges();
                    }
                    // The folder dialog is disposed whether the user picked a folder or cancelled.
                    oFolderBrowserDialog.Dispose();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "tsmIRule_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                {
                }

            }
            finally
            {
                sFileName = string.Empty;
                sQuery = string.Empty;
                sFilter = string.Empty;
                sPath = string.Empty;
                strQuery = null;
                lstFiles = null;
                drFiles = null;
                dataRow = null;
                oDsFiles = null;
                // The rule dialog is disposed in finally, so it is released even when the filter
                // or a file lookup throws.
                frm.Dispose();
                frm = null;

            }
        }

    }

}

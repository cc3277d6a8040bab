/*
 * Applies approval-status settings to the checked rows of oDsSelected and lets the user attach
 * files to those rows. ApplyToSlectedFiles reads the approval, approval-requirement, next
 * lifecycle state and next-revision controls, resolves the typed revision label against
 * oDsLcsRevSeries, and writes the values into each row of table 0 whose ICHK is 1. btnNxtLCS_Click
 * fills the state that step reads (txtNextLCS text and tag, lblNextRevisionNo tag, oDsLcsRevSeries
 * and the revision combo), so it has to run first for the next-state columns to be written. Three
 * menu handlers match files in a chosen folder against checked rows and store the path in
 * FILE_PATH; in task mode, table 1 holds the documents and table 0 holds the task rows that carry
 * ICHK and FILE_PATH. The grid and checkbox handlers keep ICHK, the select-all box and the toolbar
 * buttons in step, and most errors are logged through oTools.ErrorLog and then swallowed.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Globalization;
using Common = Shared;
using DEV = DevExpress.XtraTreeList;
using NG = Nucleus_GateWay;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {
        #region "Public Methods. "

        #region "Apply To Selected Files. "

        /// <summary>
        /// Copies the form's approval fields into every row of oDsSelected.Tables[0] whose ICHK is
        /// 1, marks each such row IS_APPLIED, then commits with AcceptChanges so the rows carry no
        /// pending changes. Nothing is returned; any exception, including the missing-status check
        /// below, is shown as a warning and logged.
        /// </summary>
        private void ApplyToSlectedFiles() 
        {
            // Mirrors chkRevisionRquired as 1 or 0 for the REV_REQ column.
            int iRevReq = 0;
            // Stays -1 unless the loop finds at least one checked row; the warning after the loop
            // depends on it.
            int iRowssSelected = -1;
            // Becomes 1 when a revision label is given but cannot be found in the loaded revision
            // series, telling later steps that the user's label overrides the series.
            int iRevOverridden = 0;
            string sApprovalStatusCode = string.Empty;
            string sApprovalReqCode = string.Empty;
            string sNextLCSCode = string.Empty;
            string sNxtLcsRevId = string.Empty;
            string sNxtRevNo = string.Empty;
            DataRow[] drRevSeries = null;
            try
            {
                // iNextLCSInternalRevNo is a form field, reset here so a number from an earlier
                // apply is not reused; it stays -1 when no label is given or the label is not
                // found.
                iNextLCSInternalRevNo = -1;
                // An approval status code is required; throwing sends the text built by
                // oTools.GetMessage to the catch block, which shows it, and no row is changed.
                if (txtApprovalStatusCode.Text.ToString().Equals(string.Empty)) throw new ApplicationException(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17339").ToString(), (int)Shared.Enumerators.MessageCode.CW_NotFound, true));
                iRevReq = chkRevisionRquired.Checked ? 1 : 0;
                // The Tag properties hold codes while Text holds the descriptions shown to the
                // user; each code is passed through oTools.CompileSQL only when the tag is present
                // and non-empty, so an unset tag leaves the variable empty.
                if ((txtARC.Tag != null) && (txtARC.Tag.ToString()!=string.Empty)) sApprovalReqCode = oTools.CompileSQL(txtARC.Tag.ToString());
                sApprovalStatusCode = oTools.CompileSQL(txtApprovalStatusCode.Text.ToString());
                if ((txtNextLCS.Tag != null) && (txtNextLCS.Tag.ToString()!=string.Empty)) sNextLCSCode = oTools.CompileSQL(txtNextLCS.Tag.ToString());
                // lblNextRevisionNo.Tag is set by btnNxtLCS_Click from oCWTools.INextRevId.
                if ((lblNextRevisionNo.Tag != null)&& (lblNextRevisionNo.Tag.ToString()!=string.Empty)) sNxtLcsRevId = oTools.CompileSQL(lblNextRevisionNo.Tag.ToString());
                sNxtRevNo = cmbNxtRevNo.Text.ToString();
                // Resolves the chosen label to an internal revision number. For example, label "B"
                // matching a series row whose INTERNAL_REV_NO is 2 gives iNextLCSInternalRevNo 2
                // and iRevOverridden 0; a label that is absent, or no series loaded at all, gives
                // -1 and 1.
                if (sNxtRevNo.Length > 0)
                {
                    if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0 && oDsLcsRevSeries.Tables[0].Rows.Count > 0)
                    {
                        // Matches on the same EXTERNAL_REV_NO column the combo displays; only the
                        // first matching row is used.
                        drRevSeries = oDsLcsRevSeries.Tables[0].Select("EXTERNAL_REV_NO='" + oTools.CompileSQL(sNxtRevNo) + "'");
                        if (drRevSeries != null && drRevSeries.Length > 0)
                        {
                            // If INTERNAL_REV_NO does not parse, TryParse sets the field to 0, not
                            // -1.
                            int.TryParse(drRevSeries[0]["INTERNAL_REV_NO"].ToString(), out iNextLCSInternalRevNo);
                        }
                        else
                        {
                            iRevOverridden = 1;
                        }
                    }
                    else
                    {
                        iRevOverridden = 1;
                    }
                }

                // int.Parse throws on an empty or non-numeric ICHK; the catch then reports it, and
                // rows already updated earlier in the loop keep their new values without
                // AcceptChanges being called.
                for (int iRows = 0; iRows < oDsSelected.Tables[0].Rows.Count; iRows++)
                {
                    if (int.Parse(oDsSelected.Tables[0].Rows[iRows]["ICHK"].ToString()) == 1)
                    {
                        oDsSelected.Tables[0].Rows[iRows]["IS_APPLIED"] = 1;
                        oDsSelected.Tables[0].Rows[iRows]["APP_STATUS_CODE"] = sApprovalStatusCode;
                        oDsSelected.Tables[0].Rows[iRows]["CLIENT_CODE"] = oTools.CompileSQL(txtApprovalStatusCodeClient.Text);
                        oDsSelected.Tables[0].Rows[iRows]["DESCRIPTION"] = oTools.CompileSQL(txtApprovalStatusDescr.Text);
                        oDsSelected.Tables[0].Rows[iRows]["CLIENT_REF"] = txtCR.Text;
                        // A fixed pattern (four-digit year, slash separators, 24-hour time) with
                        // the en-US culture makes the stored text independent of the user's
                        // regional settings.
                        oDsSelected.Tables[0].Rows[iRows]["RECIVE_BACK_ON"] = dtpRBOn.Value.ToString("yyyy/MM/dd HH:mm",
                            CultureInfo.CreateSpecificCulture("en-US"));

                        // The approval requirement is written only when its description is
                        // non-blank; otherwise the row keeps whatever APR_REQ_DESC and
                        // APR_REQ_CODE it already had.
                        if (txtARC.Text.ToString().Trim().Length > 0)
                        {
                            oDsSelected.Tables[0].Rows[iRows]["APR_REQ_DESC"] = oTools.CompileSQL(txtARC.Text);
                            oDsSelected.Tables[0].Rows[iRows]["APR_REQ_CODE"] = sApprovalReqCode;
                        }
                        oDsSelected.Tables[0].Rows[iRows]["REV_REQ"] = iRevReq;
                        // FILE_PATH takes the path chosen with btnClcomments_Click, even when it
                        // is empty, so applying after a folder match replaces each matched path in
                        // the checked rows.
                        oDsSelected.Tables[0].Rows[iRows]["FILE_PATH"] = oTools.CompileSQL(txtClientComments.Text.Trim());
                        oDsSelected.Tables[0].Rows[iRows]["COMMENTS_PURPOSE"] = oTools.CompileSQL(txtAssocPurpose.Text.Trim());
                        // The next-state columns are written only when a next lifecycle state was
                        // picked through btnNxtLCS_Click; without it they stay untouched.
                        if ( sNextLCSCode.Length > 0) 
                        {
           		            oDsSelected.Tables[0].Rows[iRows]["NEXT_LCS_CODE"] = sNextLCSCode;
                            oDsSelected.Tables[0].Rows[iRows]["STATUS_DESC"] = oTools.CompileSQL(txtNextLCS.Text.Trim());
                            oDsSelected.Tables[0].Rows[iRows]["NEXT_LCS_REV_SER_ID"] = sNxtLcsRevId;
                            oDsSelected.Tables[0].Rows[iRows]["NEXT_USER_REV_NO_VALUE"] = oTools.CompileSQL(sNxtRevNo);
                            oDsSelected.Tables[0].Rows[iRows]["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                            oDsSelected.Tables[0].Rows[iRows]["NEXT_REV_OVERRIDDEN"] = iRevOverridden; 
                        }

                        iRowssSelected = 1;
                    }

                } //End For of Datagrid

                // Warns when no row was checked; AcceptChanges still runs afterwards.
                if (iRowssSelected != 1) 
                {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_3297").ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                oDsSelected.AcceptChanges();  
            }
            catch (Exception oExp)
            {
                // Shows the exception message first, then logs it; a failure while logging is
                // ignored so the handler cannot throw.
                MessageBox.Show(oExp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sApprovalStatusCode = string.Empty;
                sApprovalReqCode = string.Empty;
                sNextLCSCode = string.Empty;
                sNxtLcsRevId = string.Empty;
                sNxtRevNo = string.Empty;
                drRevSeries = null;
            }
        }

        #endregion "Apply To Selected Files. "

        #region Check For File Exixts

        /// <summary>
        /// Returns the Success code when sFilePath names an existing file, otherwise Failure with a
        /// message in sErr. File.Exists returns false rather than throwing for null, empty,
        /// directory or inaccessible paths, so the catch only covers other errors.
        /// </summary>
        private int CheckfileExits(string sFilePath, ref string sErr)
        {
            string sQuery = string.Empty;
            string[] sSynSeparate = new string[2];
            DataSet ds = new DataSet();
            DataSet ds1 = new DataSet();

            try
            {
                if (File.Exists(sFilePath)== false)
                {
                    sErr = WMsg.MsgManager.GetMessage("M_3602").ToString();
                    return (int)Shared.Enumerators.ReturnCode.Failure;
                }
                return (int)Shared.Enumerators.ReturnCode.Success;
            }
            catch (Exception oExp)
            {
                sErr = oExp.Message;
                return (int)Shared.Enumerators.ReturnCode.Failure;
            }
            finally
            {
                sQuery = string.Empty;
                sSynSeparate = null;
                ds = null;
                ds1 = null;
            }
        }


        #endregion

        #region Show Message

        /// <summary>
        /// Shows sErr with the application name as caption and the given icon; a failure to show it
        /// is logged instead of being raised.
        /// </summary>
        private void ShowMessege(string sErr, MessageBoxIcon oIcon)
        {
            try
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, oIcon);
            }
            catch (Exception oExp)
            {
                try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "ShowMessege", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        #endregion

        #endregion "Public Methods. "

        #region "Events. "

        #region "Controles's Events. "

        #region "1st Panel controls's Events. "

        #region "Click"

        /// <summary>
        /// Lets the user pick one existing file and puts its path in txtClientComments, from where
        /// ApplyToSlectedFiles copies it to FILE_PATH. Cancel leaves the text as it was.
        /// </summary>
        private void btnClcomments_Click(object sender, EventArgs e)
        {
            try
            {
                #region openfile
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                ofAd.RestoreDirectory = true;
                ofAd.CheckFileExists = true;
                ofAd.CheckPathExists = true;
                ofAd.Multiselect = false;

                if (ofAd.ShowDialog() != DialogResult.Cancel)
                {
                    txtClientComments.Text = ofAd.FileName;
                }
                #endregion
            }
            catch (Exception oExp)
            {
                try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally 
            {
            
            }
        }

        private void btnSelectPurpose_Click(object sender, EventArgs e)
        {
            /***********************************************************************  
            NAME            :   btnSelectPurpose_Click

            DESCRIPTION     :   When user clicks on the SelectPurpose Button, the 
                                search form is shown so the user can select the 
                                Purpose rather than typing it into the textbox of 
                                Purpose. The selected Purpose is then filled into 
                                the textbox, which becomes read only.

            RETURN          :   Nothing     
 
            ARGUMENTS       :   object sender, System.EventArgs e
 
            ***********************************************************************/
            string sErr = string.Empty;
            DataSet oDataSet = new DataSet();
            // The search object is given the form's oTools by reference and returns its result in
            // oDataSet.
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);

            try
            {
                // A return above 0 is taken as success; only the first returned row's
                // ASSOC_PURPOSE is used, and when nothing comes back the textbox stays editable
                // and unchanged.
                if (oSearch.Get_AssocPurpose(ref oDataSet, ref sErr) > 0)
                {
                    if (oDataSet != null)
                    {
                        if (oDataSet.Tables.Count > 0)
                        {
                            if (oDataSet.Tables[0].Rows.Count > 0)
                            {
                                txtAssocPurpose.Text = oDataSet.Tables[0].Rows[0]["ASSOC_PURPOSE"].ToString();
                                txtAssocPurpose.ReadOnly = true;
                            }
                        }
                    }
                }
            }
            catch (Exception oExp)
            {
                try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sErr = string.Empty;
                oDataSet = null;
                oSearch = null;
            }
        }

        /// <summary>
        /// Delegates to SaveASCToSelectedDoc with "OK"; an exception is only logged, with no
        /// message shown.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                SaveASCToSelectedDoc("OK");
            }
            catch (Exception oExp)
            {
                try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "btnOK_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        #endregion

        #region NxtLCS

        /// <summary>
        /// Finds the document to work on, looks up its latest revision series, opens the lifecycle
        /// list through CWTools, and stores the picked state, revision id and series in the
        /// controls and in oDsLcsRevSeries that ApplyToSlectedFiles later reads.
        /// </summary>
        private void btnNxtLCS_Click(object sender, EventArgs e)
        {
            int iRevSeriesId = -1;
            int iDocID = 0;
            string sLCSStatusCode = string.Empty;
            string sLCSStatusDesc = string.Empty;
            string sRevLabel = string.Empty;
            string sErr = string.Empty;
            string[] sQuery = new string[1];
            DataSet ds = new DataSet();
            CWTools oCWTools = null;
            try
            {
                oTools.Msg("Loading...");
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                oCWTools = new CWTools(ref oTools);
                // Throwing here skips the lookup; the catch resets the status text and cursor and
                // shows the message.
                if (oDsSelected == null || oDsSelected.Tables.Count <= 0 || oDsSelected.Tables[0].Rows.Count <= 0) throw new ApplicationException("There is no document exist for this operation.");
                // Document mode reads IDOC_ID from the first row of table 0, task mode from the
                // first row of table 1; if neither applies iDocID stays 0. Only that one document
                // drives the list offered for all rows.
                if (iCalledForDocument == 1)
                    int.TryParse(oDsSelected.Tables[0].Rows[0]["IDOC_ID"].ToString(), out iDocID);
                else if (iCalledForTask == 1 && oDsSelected.Tables.Count > 1 && oDsSelected.Tables[1].Rows.Count > 0)
                    int.TryParse(oDsSelected.Tables[1].Rows[0]["IDOC_ID"].ToString(), out iDocID);

                oCWTools.IDocid = iDocID;
                oCWTools.OObjects = Shared.Enumerators.Objects.None;

                // Picks REV_SERIES_ID from the document's row with the highest PK_REV_ID; iDocID
                // is an int, so only digits are concatenated into the text.
                sQuery[0] = "*,select REV_SERIES_ID from DOC_REVISION_SERIES  where PK_REV_ID = (select MAX(PK_REV_ID) FROM DOC_REVISION_SERIES WHERE IDOC_ID = " + iDocID + ")";

                // The return value and sErr are not checked; an empty or failed result simply
                // leaves INextLcsRevId unset.
                oTools.GetData(oTools.Native, sQuery, ref ds, ref sErr);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(ds.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                    oCWTools.INextLcsRevId = iRevSeriesId;
                }

                // A result below 1 shows sErr as information and leaves every control as it was.
                if (oCWTools.ShowLCSList(iOrderID, ref sLCSStatusCode, ref sLCSStatusDesc, ref sRevLabel, ref sErr) < 1)
                {
                    ShowMessege(sErr, MessageBoxIcon.Information);
                }
                else
                {
                    // The controls change only when a description came back, so an empty pick
                    // keeps the previous next state.
                    if (sLCSStatusDesc.Length > 0)
                    {
                        txtNextLCS.Text = sLCSStatusDesc.ToString();
                        txtNextLCS.Tag = sLCSStatusCode.ToString();
                        lblNextRevisionNo.Tag = oCWTools.INextRevId;
                        oDsLcsRevSeries = oCWTools.ODsRevSeries;
                        if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0)
                        {
                            // Binding to the series' DefaultView with EXTERNAL_REV_NO as display
                            // member gives the combo the same labels that ApplyToSlectedFiles
                            // searches.
                            cmbNxtRevNo.DataSource = oDsLcsRevSeries.Tables[0].DefaultView;
                            cmbNxtRevNo.DisplayMember = "EXTERNAL_REV_NO";
                        }
                        // The returned label becomes the combo text; when it is empty the binding
                        // is dropped, so ApplyToSlectedFiles sees no label and skips revision
                        // resolution.
                        cmbNxtRevNo.Text = sRevLabel.ToString();
                        if (sRevLabel.ToString() == "")
                        {
                            cmbNxtRevNo.DataSource = null;
                        }

                    }
                }
                // The status text and cursor are reset here and again in the catch, since the
                // finally block does not do it.
                oTools.Msg("");
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception oExp)
            {
                oTools.Msg("");
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                ShowMessege(oExp.Message, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "btnNxtLCS_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sLCSStatusCode = string.Empty;
                sLCSStatusDesc = string.Empty;
                sRevLabel = string.Empty;
                sErr = string.Empty;
                sQuery = null;
                oCWTools = null;
                ds = null;
            }

        }

        #endregion

        #region SelectAll

        /// <summary>
        /// Sets ICHK of every row in table 0 to match the box and enables or disables both toolbar
        /// buttons with it; with no rows, neither the data nor the buttons change. AcceptChanges
        /// runs after each row, committing as it goes.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (oDsSelected != null && oDsSelected.Tables.Count > 0 && oDsSelected.Tables[0].Rows.Count > 0)
                {
                    for (int iRows = 0; iRows < oDsSelected.Tables[0].Rows.Count; iRows++)
                    {
                        if (chkSelectAll.Checked)
                        {
                            oDsSelected.Tables[0].Rows[iRows]["ICHK"] = 1;
                            tsbBtnSelect.Enabled = true;
                            tsbtnBulkUpdate.Enabled = true;
                        }
                        else
                        {
                            oDsSelected.Tables[0].Rows[iRows]["ICHK"] = 0;
                            tsbBtnSelect.Enabled = false;
                            tsbtnBulkUpdate.Enabled = false;
                        }
                        
                        oDsSelected.AcceptChanges();
                    }
                }
            }
            catch (Exception oexp)
            {
                try { oTools.ErrorLog(oexp.ToString(), oexp.Message, "chkSelectAll_CheckedChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        #endregion SelectAll

        #region Select Menu item.

        /// <summary>
        /// Matches files in the chosen folder (top level only, as Directory.GetFiles lists no
        /// subfolders) to checked rows by file name without extension against ORIGINAL_F_NAME
        /// without extension, both upper-cased. For example "PLAN-01.pdf" matches a row whose
        /// ORIGINAL_F_NAME is "plan-01.dwg". When several files match one row, the last one
        /// enumerated wins.
        /// </summary>
        private void tsmIMatchFileName_Click(object sender, EventArgs e)
        {
            int iChk = -1;
            string sFileName = string.Empty;
            string sExistFilename = string.Empty;
            DataRow[] drTask = null;

            try
            {
                // The four match menu items act as one choice: only the one clicked is left
                // checked.
                tsmIMatchClientDocNo.Checked = false;
                tsmIMatchDocNo.Checked = false;
                tsmIMatchFileName.Checked = true;
                tsmIRule.Checked = false;
                FolderBrowserDialog oFolderBrowserDialog = new FolderBrowserDialog();
                if (oFolderBrowserDialog.ShowDialog() != DialogResult.Cancel)
                {
                    string sFolderName = oFolderBrowserDialog.SelectedPath;
                    foreach (string sFile in Directory.GetFiles(sFolderName))
                    {
                        sFileName = string.Empty; sExistFilename = string.Empty;
                        sFileName = System.IO.Path.GetFileNameWithoutExtension(sFile).ToUpper();

                        if (iCalledForDocument == 1)
                        {
                            for (int iRow = 0; iRow < oDsSelected.Tables[0].Rows.Count; iRow++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Rows[iRow]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    sExistFilename = Path.GetFileNameWithoutExtension(oDsSelected.Tables[0].Rows[iRow]["ORIGINAL_F_NAME"].ToString()).ToUpper();
                                    if (sFileName.Equals(sExistFilename))
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"] = sFile.ToString();  
                                    }
                                }
                            }

                        }
                        else if (iCalledForTask == 1)
                        {
                             for (int iRow = 0; iRow < oDsSelected.Tables[1].Rows.Count; iRow++)
                            {
                            // Each table 1 row's TASK_ID is looked up in table 0 to read its ICHK;
                            // if no task row matches, indexing [0] throws and the catch ends the
                            // whole pass, leaving earlier paths set but not committed.
                            int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[iRow]["TASK_ID"])[0]["ICHK"].ToString(), out iChk);
                             if (iChk == 1)
                             {
                                    sExistFilename = Path.GetFileNameWithoutExtension(oDsSelected.Tables[1].Rows[iRow]["ORIGINAL_F_NAME"].ToString()).ToUpper();
                                    if (sFileName.Equals(sExistFilename))
                                    {
                                        // The path goes on the task row in table 0, so documents
                                        // sharing one task all write to the same row and the last
                                        // match stays.
                                        drTask = oDsSelected.Tables[0].Select("TASK_ID=" + Convert.ToInt32(oDsSelected.Tables[1].Rows[iRow]["TASK_ID"].ToString())); 
                                        drTask[0]["FILE_PATH"] = sFile.ToString();                                      
                                    }
                                }
                            }
                        }
                    }
                    // Commits the new paths only after every file has been checked.
                    oDsSelected.AcceptChanges();
                }
           }
           catch (Exception oExp)
           {
               drTask = null;
               try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "chkSelectAll_CheckedChanged", this.Name, "WorkspaceCustomer"); }
               catch { }
          }
          finally
          {
              sFileName = string.Empty; 
              sExistFilename = string.Empty;
              drTask = null;
          }
        }
    
        /// <summary>
        /// Same folder matching as tsmIMatchFileName_Click, but compares the file name without
        /// extension with DOC_NO, both upper-cased; for example "DOC-100.pdf" matches DOC_NO
        /// "doc-100".
        /// </summary>
        private void tsmIMatchDocNo_Click(object sender, EventArgs e)
        {
            int iChk = -1; 
            int iTaskID = -1;
            string sFileName = string.Empty;
            string sFolderName = string.Empty;
            DataRow[] drTask = null;
            FolderBrowserDialog oFolderBrowserDialog = new FolderBrowserDialog();
            try
            {
                tsmIMatchClientDocNo.Checked = false; 
                tsmIMatchDocNo.Checked = true; 
                tsmIMatchFileName.Checked = false;
                tsmIRule.Checked = false;

                if (oFolderBrowserDialog.ShowDialog() != DialogResult.Cancel)
                {
                    sFolderName = oFolderBrowserDialog.SelectedPath;
                    foreach (string sFile in Directory.GetFiles(sFolderName))
                    {
                        sFileName = Path.GetFileNameWithoutExtension(sFile).ToUpper();

                        if (iCalledForDocument == 1)
                        {
                            for (int iRow = 0; iRow < oDsSelected.Tables[0].Rows.Count; iRow++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Rows[iRow]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    if (sFileName.Equals(oDsSelected.Tables[0].Rows[iRow]["DOC_NO"].ToString().ToUpper()))
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"] = sFile.ToString();
                                    }
                                }
                            }

                        }
                        else if (iCalledForTask == 1)
                        {
                            for (int iRow = 0; iRow < oDsSelected.Tables[1].Rows.Count; iRow++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[iRow]["TASK_ID"])[0]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    if (sFileName.Equals(oDsSelected.Tables[1].Rows[iRow]["DOC_NO"].ToString().ToUpper()))
                                    {
                                        // An unparseable TASK_ID leaves -1, which matches no task
                                        // row, and the length check below then skips the write.
                                        int.TryParse(oDsSelected.Tables[1].Rows[iRow]["TASK_ID"].ToString(), out iTaskID);
                                        drTask = oDsSelected.Tables[0].Select("TASK_ID=" + iTaskID); 
                                        if (drTask != null && drTask.Length > 0)
                                        drTask[0]["FILE_PATH"] = sFile.ToString();                                      
                                    }
                                }
                            }
                        }
                    }
                    oDsSelected.AcceptChanges();
                }
           }
           catch (Exception oExp)
           {
               try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "tsmIMatchDocNo_Click", this.Name, "WorkspaceCustomer"); }
               catch { }
           }
           finally
           {
               sFolderName = string.Empty; 
               sFileName = string.Empty;
               drTask = null;
               oFolderBrowserDialog = null;
           }
        }

        /// <summary>
        /// Same folder matching again, comparing the file name without extension with
        /// CLIENT_DOC_NO, both upper-cased.
        /// </summary>
        private void tsmIMatchClientDocNo_Click(object sender, EventArgs e)
        {
            int iChk = -1;
            int iTaskID = -1;
            string sFileName = string.Empty;
            string sFolderName = string.Empty;
            DataRow[] drTask = null;
            FolderBrowserDialog oFolderBrowserDialog = new FolderBrowserDialog();
            try
            {
                tsmIMatchClientDocNo.Checked = true; 
                tsmIMatchDocNo.Checked = false; 
                tsmIMatchFileName.Checked = false;
                tsmIRule.Checked = false;
               
                if (oFolderBrowserDialog.ShowDialog() != DialogResult.Cancel)
                {
                    sFolderName = oFolderBrowserDialog.SelectedPath;
                    foreach (string sFile in Directory.GetFiles(sFolderName))
                    {
                        sFileName = Path.GetFileNameWithoutExtension(sFile).ToUpper();

                        if (iCalledForDocument == 1)
                        {
                            for (int iRow = 0; iRow < oDsSelected.Tables[0].Rows.Count; iRow++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Rows[iRow]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    if (sFileName.Equals(oDsSelected.Tables[0].Rows[iRow]["CLIENT_DOC_NO"].ToString().ToUpper()))
                                    {
                                        oDsSelected.Tables[0].Rows[iRow]["FILE_PATH"] = sFile.ToString();
                                    }
                                }
                            }

                        }
                        else if (iCalledForTask == 1)
                        {
                            for (int iRow = 0; iRow < oDsSelected.Tables[1].Rows.Count; iRow++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[iRow]["TASK_ID"])[0]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    if (sFileName.Equals(oDsSelected.Tables[1].Rows[iRow]["CLIENT_DOC_NO"].ToString().ToUpper()))
                                    {
                                        // As in the document-number match, a missing task row is
                                        // skipped by the length check, but the ICHK lookup above
                                        // still throws when no task row matches.
                                        int.TryParse(oDsSelected.Tables[1].Rows[iRow]["TASK_ID"].ToString(), out iTaskID);
                                        drTask = oDsSelected.Tables[0].Select("TASK_ID=" + iTaskID); 
                                        if (drTask != null && drTask.Length > 0)
                                        drTask[0]["FILE_PATH"] = sFile.ToString();                                      
                                    }
                                }
                            }
                        }
                    }
                    oDsSelected.AcceptChanges();
                }
           }
           catch (Exception oExp)
           {
               
             try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "tsmIMatchDocNo_Click", this.Name, "WorkspaceCustomer"); }
             catch { }
           }
           finally
           {
               sFolderName = string.Empty;
               sFileName = string.Empty;
               drTask = null;
               oFolderBrowserDialog = null;
           }
        }

        #endregion Select Menu item

        #endregion "1st Panel Control's Events. "

        #region "2nd Panel Control's Events. "

        #region Form Control's Events that might be unwanted.

        private void label3_Click(object sender, EventArgs e)
        {

        }

        private void txtApprovalStatusCodeClient_TextChanged(object sender, EventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void txtApprovalStatusDescr_TextChanged(object sender, EventArgs e)
        {

        }

        private void label5_Click(object sender, EventArgs e)
        {

        }

        private void txtCR_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtApprovalStatusCode_TextChanged(object sender, EventArgs e)
        {

        }

        private void label6_Click(object sender, EventArgs e)
        {

        }

      private void repBTNAppStatusInternal_DoubleClick(object sender, EventArgs e)
        {
          }

        #endregion

        #region "SPLIT 2ND CONTAINER Event. "

        #region SPLIT 2ND CONTAINER Left+Click+Right+Clicks

        /// <summary>
        /// Toggles the second panel and resizes the form: expanded at height 500, collapsed at 351.
        /// </summary>
        private void lLblMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (splitContainerMain.Panel2Collapsed)
                {
                    splitContainerMain.Panel2Collapsed = false;
                    this.Height = 500;
                }
                else
                {
                    splitContainerMain.Panel2Collapsed = true;
                    this.Height = 351;
                }
            }
            catch (Exception oExp)
            {
                try { oTools.ErrorLog(oExp.ToString(), oExp.Message, "lLblMore_LinkClicked", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        private void SplitCAppStatusDetails_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        #endregion SPLIT 2ND CONTAINER Left+Click+Right+Clicks

        #region SPLIT 2ND CONTAINER EVENTS

        #endregion "SPLIT 2ND CONTAINER EVENT"

        #endregion SPLIT 2ND CONTAINER.

        #endregion "2nd Panel Control's Events. "

        #region "DataGrid Control's Events. "

        /// <summary>
        /// Refreshes the grid after the in-place date editor changes so the new value shows at
        /// once.
        /// </summary>
        private void repDTPReceiveBack_DateTimeChanged(object sender, EventArgs e)
        {
            try
            {
                gcMultipleSelect.RefreshDataSource();
                gcMultipleSelect.Refresh();
            }
            catch(Exception exe)
            {
                try { oTools.ErrorLog(exe.ToString(), exe.Message, "repDTPReceiveBack_DateTimeChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        /// <summary>
        /// Recomputes how many rows are checked after a grid checkbox changes and updates the
        /// toolbar buttons and the select-all box to match.
        /// </summary>
        private void rchkSlect_CheckStateChanged(object sender, EventArgs e)
        {
            DataRow[] drChecked = null;
            try
            {
                // PostEditor pushes the checkbox's pending value into the data row; without it the
                // Select below would still see the old ICHK.
                gvMultipleSelectionWS.PostEditor();
                gvMultipleSelectionWS.RefreshEditor(true);
                oDsSelected.AcceptChanges();
                drChecked = oDsSelected.Tables[0].Select("ICHK=1");
                if (drChecked.Length > 0)
                {
                    tsbBtnSelect.Enabled = true;
                    tsbtnBulkUpdate.Enabled = true;
                }
                    
                else if (!(drChecked.Length > 0))
                {
                    tsbBtnSelect.Enabled = false;
                    tsbtnBulkUpdate.Enabled = false;
                }
                if (drChecked.Length == 0)
                {

                    // Changing the box raises chkSelectAll_CheckedChanged, which rewrites every
                    // ICHK to the value it already holds.
                    chkSelectAll.CheckState = CheckState.Unchecked;
   
                }

                // With 3 rows and 3 checked the box becomes Checked; with 1 checked neither branch
                // runs and it keeps its state. With no rows, 0 equals 0, so it ends Checked right
                // after being set Unchecked.
                if (oDsSelected.Tables[0].Rows.Count == drChecked.Length)
                {
                    chkSelectAll.CheckState = CheckState.Checked;
                }
            }
            catch (Exception exe)
            {
                try { oTools.ErrorLog(exe.ToString(), exe.Message, "repDTPReceiveBack_DateTimeChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                drChecked = null;
            }
        }

        /// <summary>
        /// Posts the revision-required checkbox value into its row right away, so the data matches
        /// the grid before focus leaves the cell.
        /// </summary>
        private void repChkRevReq_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                gvMultipleSelectionWS.PostEditor();
                gvMultipleSelectionWS.RefreshEditor(true);
            }
            catch (Exception exe)
            {
                try { oTools.ErrorLog(exe.ToString(), exe.Message, "repChkRevReq_CheckStateChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        #endregion

        #endregion "Event's Methods. "

        #endregion "Events. "
    }
}

/*
 * Lets the user choose an approval outcome, a next lifecycle state, a comment file and a purpose,
 * then writes them onto every row whose ICHK flag is 1 in the shared oDsSelected data set. In
 * document mode (iCalledForDocument == 1) table 0 holds the selected documents. In task mode
 * (iCalledForTask == 1) table 1 holds the task rows, and matches are copied back to table 0 by
 * TASK_ID. btnNxtLCS_Click must run before ApplyToSlectedFiles for the next-state columns to be
 * filled, because it stores the chosen codes in control Tags and loads the revision series into
 * oDsLcsRevSeries. The folder-matching menu items only set FILE_PATH, and the check-box handlers
 * keep ICHK and the toolbar buttons in step.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using WMsg;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {
        #region private Methods

        /// <summary>
        /// Copies the form's current inputs onto each checked row of table 0 and then commits the
        /// table with AcceptChanges. Unchecked rows are left as they were. Errors, including a
        /// blank approval status code, end the run before any row is touched; they are shown to the
        /// user and logged.
        /// </summary>
        private void ApplyToSlectedFiles()
        {
            // iSelect stays -1 unless at least one row has ICHK = 1, and that decides the "nothing
            // selected" warning. iRevOverridden becomes 1 when the typed revision cannot be found
            // in the loaded series.
            int iReviRqd = 0, iSelect = -1, iRevOverridden = 0;
            string sCode = string.Empty, sApprovalReqCode = string.Empty, sNextLcsCode = string.Empty, sNextLcsRevSerId = string.Empty, sNextRevNo = string.Empty;
            DataRow[] oDataRows = null;
            try
            {
                // Reset on every call, so a value left over from an earlier apply can't leak into
                // the rows. It stays -1 when no next revision is entered.
                iNextLCSInternalRevNo = -1;

                // A blank code throws at once. The catch block below shows and logs the message,
                // and no row is changed.
                if (txtApprovalStatusCode.Text.ToString().Equals(string.Empty)) throw new Exception(oTools.GetMessage(MsgManager.GetMessage("M_17339"), (int)Shared.Enumerators.MessageCode.CW_NotFound, true));

                //Get revision required checkbox value
                iReviRqd = (chkRevisionRquired.Checked ? 1 : 0);

                //Check ARC blanked or not
                if (txtARC.Tag != null && txtARC.Tag.ToString() != string.Empty) sApprovalReqCode = oTools.CompileSQL(txtARC.Tag.ToString());

                //Approve status code
                sCode = oTools.CompileSQL(txtApprovalStatusCode.Text.ToString());

                //Next LCS
                if (txtNextLCS.Tag != null && txtNextLCS.Tag.ToString() != string.Empty) sNextLcsCode = oTools.CompileSQL(txtNextLCS.Tag.ToString());

                //Next revision series
                if (lblNextRevisionNo.Tag != null && lblNextRevisionNo.Tag.ToString() != string.Empty) sNextLcsRevSerId = oTools.CompileSQL(lblNextRevisionNo.Tag.ToString());
                // The combo text may be an item from the bound series list or free text the user
                // typed; the lookup below tells the two apart.
                sNextRevNo = cmbNxtRevNo.Text.ToString();

                // Worked case: if the series table holds EXTERNAL_REV_NO "A" (INTERNAL_REV_NO 1)
                // and "B" (2), typing "B" gives index 2 with overridden 0. Typing "X" leaves the
                // index at -1 and sets overridden to 1. An empty combo skips all of this, leaving
                // -1 and 0.
                if (sNextRevNo.Length > 0)
                {
                    if ((oDsLcsRevSeries != null) && oDsLcsRevSeries.Tables.Count > 0 && oDsLcsRevSeries.Tables[0].Rows.Count > 0)
                    {
                        // DataTable.Select takes a filter expression, so the typed text is put
                        // between quotes to compare it as a string. Only the first matching row is
                        // used.
                        oDataRows = oDsLcsRevSeries.Tables[0].Select("EXTERNAL_REV_NO='" + oTools.CompileSQL(sNextRevNo) + "'");
                        if (oDataRows != null && oDataRows.Length != 0)
                        {
                            // If INTERNAL_REV_NO does not parse, TryParse sets the index to 0, not
                            // -1.
                            int.TryParse(oDataRows[0]["INTERNAL_REV_NO"].ToString(), out iNextLCSInternalRevNo);
                        }
                        else iRevOverridden = 1;
                    }
                    else iRevOverridden = 1;
                }

                //Set Values to selected rows
                for (int k = 0; k < oDsSelected.Tables[0].Rows.Count; k++)
                {
                    // int.Parse throws on a null or non-numeric ICHK. That ends the whole loop,
                    // leaving rows before it already changed but not yet committed.
                    if (int.Parse(oDsSelected.Tables[0].Rows[k]["ICHK"].ToString()) == 1)
                    {

                        // IS_APPLIED marks the row as having received an outcome; it is set
                        // together with every other column below for the same row.
                        oDsSelected.Tables[0].Rows[k]["IS_APPLIED"] = 1;
                        oDsSelected.Tables[0].Rows[k]["APP_STATUS_CODE"] = sCode;
                        oDsSelected.Tables[0].Rows[k]["CLIENT_CODE"] = oTools.CompileSQL(txtApprovalStatusCodeClient.Text);
                        oDsSelected.Tables[0].Rows[k]["DESCRIPTION"] = oTools.CompileSQL(txtApprovalStatusDescr.Text);
                        oDsSelected.Tables[0].Rows[k]["CLIENT_REF"] = txtCR.Text;
                        // The custom format is formatted with the en-US culture, so the "/" and
                        // ":" separators come out the same whatever the user's regional settings
                        // are.
                        oDsSelected.Tables[0].Rows[k]["RECIVE_BACK_ON"] = dtpRBOn.Value.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                        // The ARC columns are written only when the ARC box has text. A blank box
                        // keeps whatever values the row already had rather than clearing them.
                        if (txtARC.Text.ToString().Trim().Length > 0)
                        {
                            oDsSelected.Tables[0].Rows[k]["APR_REQ_DESC"] = oTools.CompileSQL(txtARC.Text);
                            oDsSelected.Tables[0].Rows[k]["APR_REQ_CODE"] = sApprovalReqCode;
                        }
                        oDsSelected.Tables[0].Rows[k]["REV_REQ"] = iReviRqd;
                        // FILE_PATH takes the comment-file path from the text box. The
                        // folder-matching handlers fill this same column, so this value overwrites
                        // any earlier match on the checked rows.
                        oDsSelected.Tables[0].Rows[k]["FILE_PATH"] = oTools.CompileSQL(txtClientComments.Text.Trim());
                        oDsSelected.Tables[0].Rows[k]["COMMENTS_PURPOSE"] = oTools.CompileSQL(txtAssocPurpose.Text.Trim());
                        //Next / Resulting LCS
                        if (sNextLcsCode.Length > 0)
                        {
                            // These next-state columns are written only when btnNxtLCS_Click has
                            // stored a code in txtNextLCS.Tag. Otherwise the rows keep their
                            // previous next-state values.
                            oDsSelected.Tables[0].Rows[k]["NEXT_LCS_CODE"] = sNextLcsCode;
                            oDsSelected.Tables[0].Rows[k]["STATUS_DESC"] = oTools.CompileSQL(txtNextLCS.Text.Trim());
                            oDsSelected.Tables[0].Rows[k]["NEXT_LCS_REV_SER_ID"] = sNextLcsRevSerId;
                            oDsSelected.Tables[0].Rows[k]["NEXT_USER_REV_NO_VALUE"] = oTools.CompileSQL(sNextRevNo);
                            oDsSelected.Tables[0].Rows[k]["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                            oDsSelected.Tables[0].Rows[k]["NEXT_REV_OVERRIDDEN"] = iRevOverridden;
                        }
                        iSelect = 1;
                    }
                }

                // The warning is shown when no row was checked. AcceptChanges still runs below, so
                // the data set comes out unchanged in either case.
                if (!(iSelect == 1))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_3297"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // Commits every edit so all rows report RowState Unchanged. Code that looks for
                // modified rows will not find these edits afterwards.
                oDsSelected.AcceptChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Logging has its own empty catch, so a failure while writing the log can't raise
                // a second error out of this handler.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }

            }
            finally
            {
                sApprovalReqCode = string.Empty;
                sCode = string.Empty;
                sNextLcsCode = string.Empty;
                sNextLcsRevSerId = string.Empty;
                sNextRevNo = string.Empty;
                oDataRows = null;
            }
        }
        /// <summary>
        /// Returns 1 when the file exists. It returns -1 when the file is missing, setting sErr to
        /// a looked-up message, or when File.Exists throws, setting sErr to the exception text.
        /// </summary>
        private int CheckfileExits(string sFilePath, ref string sErr)
        {
            string sCom = string.Empty;
            String[] sSData = new String[2];
            DataSet oDsData = new DataSet();
            DataSet oDsDataTemp = new DataSet();
            try
            {
                if (!System.IO.File.Exists(sFilePath))
                {
                    sErr = MsgManager.GetMessage("M_3602");
                    return (int)Shared.Enumerators.ReturnCode.Failure;
                }
                return (int)Shared.Enumerators.ReturnCode.Success;
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
                return (int)Shared.Enumerators.ReturnCode.Failure;
            }
            finally
            {
                sCom = string.Empty;
                sSData = null;
                oDsData = null;
                oDsDataTemp = null;
            }
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Lets the user pick one existing file and puts its full path in txtClientComments, which
        /// ApplyToSlectedFiles later copies into FILE_PATH. Errors are only logged, not shown.
        /// </summary>
        private void btnClcomments_Click(object sender, EventArgs e)
        {
            try
            {
                // RestoreDirectory puts the process working directory back after the dialog
                // closes, so later relative paths are not shifted by the user's browsing.
                ofAd.RestoreDirectory = true;
                ofAd.CheckFileExists = true;
                ofAd.CheckPathExists = true;
                ofAd.Multiselect = false;
                if (ofAd.ShowDialog() != DialogResult.Cancel)
                {                    
                    txtClientComments.Text = ofAd.FileName;
                }
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        /// <summary>
        /// Opens the shared purpose search and takes ASSOC_PURPOSE from the first returned row. The
        /// value ends up in COMMENTS_PURPOSE when the outcome is applied.
        /// </summary>
        private void btnSelectPurpose_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            DataSet oDsPurpose = new DataSet();
            Search.CommomSearch oSearchCommon = new Search.CommomSearch(ref oTools);
            try
            {
                // A return value above 0 is treated as success. The data set is still checked for
                // rows, because a successful call may return nothing selected.
                if (oSearchCommon.Get_AssocPurpose(ref oDsPurpose, ref sErr) > 0)
                {
                    if (oDsPurpose != null && oDsPurpose.Tables.Count > 0 && oDsPurpose.Tables[0].Rows.Count > 0)
                    {
                        txtAssocPurpose.Text = oDsPurpose.Tables[0].Rows[0]["ASSOC_PURPOSE"].ToString();
                        // After a pick, the box stays read-only, so the purpose can only be
                        // changed by picking again.
                        txtAssocPurpose.ReadOnly = true;
                    }
                }
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sErr = string.Empty;
                oDsPurpose = null;
                oSearchCommon = null;
            }
        }

        /// <summary>
        /// Passes the "OK" action to SaveASCToSelectedDoc. Any exception from it is logged without
        /// a message box.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                //APPLY the current selected Data to Grid
                SaveASCToSelectedDoc("OK");
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "btnOK_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        /// <summary>
        /// Works out the latest revision series of the first selected document, opens the
        /// lifecycle-state list, and stores the user's choice where ApplyToSlectedFiles reads it.
        /// Only the first row's document decides the list offered for all selected rows.
        /// </summary>
        private void btnNxtLCS_Click(object sender, EventArgs e)
        {
            int iDocId = 0;
            int iNextLcsRevId = -1;

            string sResCode = string.Empty;
            string sResNextUserRev = string.Empty;
            string sResNextLcs = string.Empty;
            string sResErr = string.Empty;
            string sDataErr = string.Empty;
            String[] sSData = new String[1];

            DataSet oDsTemp = new DataSet();

            CWTools oWsTools=null;
            try
            {
                oTools.Msg("Loading...");
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                oWsTools = new CWTools(ref oTools);
                // With no selected rows the exception goes straight to the catch block, which resets
                // the status text and cursor, shows the message and logs it.
                if (!((oDsSelected != null) && (oDsSelected.Tables.Count > 0) && (oDsSelected.Tables[0].Rows.Count > 0))) throw new ApplicationException("There is no document exist for this operation.");
                //get first doc id
                if (iCalledForDocument == 1) int.TryParse(oDsSelected.Tables[0].Rows[0]["IDOC_ID"].ToString(), out iDocId);
                else if (iCalledForTask == 1 && oDsSelected.Tables.Count > 1 && oDsSelected.Tables[1].Rows.Count > 0) int.TryParse(oDsSelected.Tables[1].Rows[0]["IDOC_ID"].ToString(), out iDocId);
                // If neither mode flag matches, or task mode has no table 1 rows, iDocId stays 0
                // and the query below runs for document 0.
                oWsTools.IDocid = iDocId;
               
                oWsTools.OObjects = Shared.Enumerators.Objects.Document;

                // get next nextLcsRevId for document

                sSData[0] = "*,select REV_SERIES_ID from DOC_REVISION_SERIES  where PK_REV_ID = (select MAX(PK_REV_ID) FROM DOC_REVISION_SERIES WHERE IDOC_ID = " + iDocId + ")";
                // The highest PK_REV_ID stands for the document's most recent revision row, and
                // its REV_SERIES_ID is handed on as INextLcsRevId. When no row comes back,
                // INextLcsRevId is not set.
                oTools.GetData(oTools.Native, sSData, ref oDsTemp, ref sDataErr);
                if (oDsTemp != null && oDsTemp.Tables.Count > 0 && oDsTemp.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(oDsTemp.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(), out iNextLcsRevId);
                    oWsTools.INextLcsRevId = iNextLcsRevId;
                }

                // A result below 1 means the list failed or was dismissed, and sResErr is shown.
                // An empty sResNextLcs on success changes nothing on the form.
                if (oWsTools.ShowLCSList(iOrderID, ref sResCode, ref sResNextLcs, ref sResNextUserRev, ref sResErr) < 1)
                {
                    //catch error
                    ShowMessege(sResErr, MessageBoxIcon.Asterisk);
                }
                else
                {
                    if (sResNextLcs.Length > 0)
                    {
                        //Set values to Textbox
                        txtNextLCS.Text = sResNextLcs.ToString();
                        // The Tags carry the codes that ApplyToSlectedFiles reads back.
                        // txtNextLCS.Tag becomes NEXT_LCS_CODE and lblNextRevisionNo.Tag becomes
                        // NEXT_LCS_REV_SER_ID.
                        txtNextLCS.Tag = sResCode.ToString();
                        lblNextRevisionNo.Tag = oWsTools.INextRevId;

                        // Kept in a field so that ApplyToSlectedFiles can look up the
                        // INTERNAL_REV_NO of whatever revision ends up in the combo.
                        oDsLcsRevSeries = oWsTools.ODsRevSeries;
                        if (oDsLcsRevSeries != null && oDsLcsRevSeries.Tables.Count > 0)
                        {
                            cmbNxtRevNo.DataSource = oDsLcsRevSeries.Tables[0].DefaultView;
                            cmbNxtRevNo.DisplayMember = "EXTERNAL_REV_NO";
                        }

                        // Sets the combo to the suggested revision. When none is suggested, the
                        // binding is removed so the combo holds no list.
                        cmbNxtRevNo.Text = sResNextUserRev.ToString();
                        if (sResNextUserRev.ToString() == "")
                        {
                            cmbNxtRevNo.DataSource = null;
                        }
                    }
                }
                // The status text and cursor are reset here, and in the catch on the path that threw.
                oTools.Msg(string.Empty);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            catch (Exception exc)
            {
                oTools.Msg(string.Empty);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                ShowMessege(exc.Message, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "btnNxtLCS_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sResCode = string.Empty;
                sResNextUserRev = string.Empty;
                sResNextLcs = string.Empty;
                sResErr = string.Empty;
                sDataErr = string.Empty;
                sSData = null;
                oWsTools = null;
                oDsTemp = null;
            }
        }

        /// <summary>
        /// Shows sErr with the application name as the caption and the given icon. A failure while
        /// showing it is only logged.
        /// </summary>
        private void ShowMessege(string sErr, MessageBoxIcon oIcon)
        {
            try
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, oIcon);
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "ShowMessege", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }
        
        #endregion

        #region default events

        /// <summary>
        /// Sets ICHK to 1 or 0 on every row of table 0 to match the select-all box. The toolbar
        /// buttons follow the box, but only when the table has rows.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if ((oDsSelected != null) && (oDsSelected.Tables.Count > 0) && (oDsSelected.Tables[0].Rows.Count > 0))
                {
                    for (int k = 0; k < oDsSelected.Tables[0].Rows.Count; k++)
                    {
                        if (chkSelectAll.Checked)
                        {
                            oDsSelected.Tables[0].Rows[k]["ICHK"] = 1;
                            tsbBtnSelect.Enabled = true;
                            tsbtnBulkUpdate.Enabled = true;
                        }
                        else
                        {
                            oDsSelected.Tables[0].Rows[k]["ICHK"] = 0;
                            tsbBtnSelect.Enabled = false;
                            tsbtnBulkUpdate.Enabled = false;
                        }
                        // Commits after each row inside the loop, so every row ends up Unchanged
                        // whatever its previous state was.
                        oDsSelected.AcceptChanges();
                    }
                }
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "chkSelectAll_CheckedChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        /// <summary>
        /// Marks this matching rule as the active one by checking its menu item and unchecking the
        /// other three. It then sets FILE_PATH on checked rows whose ORIGINAL_F_NAME has the same
        /// base name as a file in the chosen folder.
        /// </summary>
        private void tsmIMatchFileName_Click(object sender, EventArgs e)
        {
            int iChk = -1;
            string sFileName = string.Empty;
            string sExistFilename = string.Empty;
            DataRow[] arrDr=null;
            try
            {
                tsmIMatchClientDocNo.Checked = false;
                tsmIMatchDocNo.Checked = false;
                tsmIMatchFileName.Checked = true;
                tsmIRule.Checked = false;
                FolderBrowserDialog fd = new FolderBrowserDialog();
                if (fd.ShowDialog() != DialogResult.Cancel)
                {
                    // Directory.GetFiles with no search option lists only the folder's top level,
                    // so files in subfolders are never matched.
                    string[] files = Directory.GetFiles(fd.SelectedPath);
                    string sFolderPath = fd.SelectedPath;
                    foreach (string sFile in files)
                    {
                        // Full path 
                        sFileName = System.IO.Path.GetFileNameWithoutExtension(sFile).ToUpper();
                        
                        // Extensions are dropped and both sides are upper-cased, so "plan_01.pdf"
                        // on disk matches a stored "Plan_01.dwg". When two files share a base
                        // name, the one listed later overwrites the earlier path.
                        if (iCalledForDocument == 1)
                        {

                            for (int k = 0; k < oDsSelected.Tables[0].Rows.Count; k++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Rows[k]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {

                                    sExistFilename = System.IO.Path.GetFileNameWithoutExtension(oDsSelected.Tables[0].Rows[k]["ORIGINAL_F_NAME"].ToString()).ToUpper();

                                    
                                    if (sFileName.Equals(sExistFilename))
                                    {
                                        oDsSelected.Tables[0].Rows[k]["FILE_PATH"] = sFile.ToString();
                                    }
                                }
                            }
                        }
                        else if (iCalledForTask == 1)
                        {
                            // Task mode reads the name from table 1 and ICHK from the table 0 row
                            // of the same TASK_ID.
                            for (int k = 0; k < oDsSelected.Tables[1].Rows.Count; k++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[k]["TASK_ID"])[0]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {

                                    sExistFilename = System.IO.Path.GetFileNameWithoutExtension(oDsSelected.Tables[1].Rows[k]["ORIGINAL_F_NAME"].ToString()).ToUpper();


                                    if (sFileName.Equals(sExistFilename))
                                    {
                                        // The matched path is written to the table 0 row whose
                                        // TASK_ID equals the task row's TASK_ID, because table 0
                                        // is the one ApplyToSlectedFiles and the grid work from.
                                        arrDr = oDsSelected.Tables[0].Select("TASK_ID=" + Convert.ToInt32(oDsSelected.Tables[1].Rows[k]["TASK_ID"].ToString()));
                                        arrDr[0]["FILE_PATH"] = sFile.ToString();
                                    }
                                }
                            }
                        }
                    }
                    // Commits only after the dialog was confirmed and every file was compared.
                    // Cancelling leaves the data set as it was.
                    oDsSelected.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                arrDr = null;
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "chkSelectAll_CheckedChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sFileName = string.Empty;
                sExistFilename = string.Empty;
                arrDr = null;
            }
        }

        /// <summary>
        /// Same folder scan as the file-name rule, but compares each file's upper-cased base name
        /// with the row's DOC_NO. For example, "DOC-100.pdf" matches DOC_NO "doc-100".
        /// </summary>
        private void tsmIMatchDocNo_Click(object sender, EventArgs e)
        {
            int iChk = -1;
            int iTaskId = -1;
            string sFileName=string.Empty;
            string sFolderPath = string.Empty;
            DataRow[] arrDr=null;
            FolderBrowserDialog fd = new FolderBrowserDialog();
            try
            {
                
                tsmIMatchClientDocNo.Checked = false;
                tsmIMatchDocNo.Checked = true;
                tsmIMatchFileName.Checked = false;
                tsmIRule.Checked = false;
                // Only the menu checkmarks change before the dialog, so cancelling still leaves
                // this rule shown as the active one.
                if (fd.ShowDialog() != DialogResult.Cancel)
                {
                    sFolderPath = fd.SelectedPath;
                    string[] files = Directory.GetFiles(sFolderPath);
                    foreach (string sFile in files)
                    {
                        // Full path 
                        sFileName = System.IO.Path.GetFileNameWithoutExtension(sFile).ToUpper();
                        
                        if (iCalledForDocument == 1)
                        {
                            for (int k = 0; k < oDsSelected.Tables[0].Rows.Count; k++)
                            {

                                int.TryParse(oDsSelected.Tables[0].Rows[k]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    if (sFileName.Equals(oDsSelected.Tables[0].Rows[k]["DOC_NO"].ToString().ToUpper()))
                                    {
                                        oDsSelected.Tables[0].Rows[k]["FILE_PATH"] = sFile.ToString();
                                    }
                                }

                            }
                        }
                        else if (iCalledForTask == 1)
                        {
                            for (int k = 0; k < oDsSelected.Tables[1].Rows.Count; k++)
                            {

                                int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[k]["TASK_ID"])[0]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    if (sFileName.Equals(oDsSelected.Tables[1].Rows[k]["DOC_NO"].ToString().ToUpper()))
                                    {
                                        // If TASK_ID does not parse, the lookup runs with 0. An
                                        // empty result is skipped, so a task with no table 0 row
                                        // gets no path.
                                        int.TryParse(oDsSelected.Tables[1].Rows[k]["TASK_ID"].ToString(), out iTaskId);
                                        arrDr = oDsSelected.Tables[0].Select("TASK_ID=" + iTaskId);
                                        if (arrDr != null && arrDr.Length != 0) arrDr[0]["FILE_PATH"] = sFile.ToString();
                                    }
                                }

                            }
                        }
                        
                    }
                    oDsSelected.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "tsmIMatchDocNo_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sFolderPath = string.Empty;
                sFileName = string.Empty;
                arrDr = null;
                fd = null;
            }

        }

        /// <summary>
        /// Same scan as the DOC_NO rule, but compares each file's upper-cased base name with
        /// CLIENT_DOC_NO, so files named after the client's numbering are matched.
        /// </summary>
        private void tsmIMatchClientDocNo_Click(object sender, EventArgs e)
        {
            int iChk = -1;
            int iTaskId = -1;
            string sFileName = string.Empty;
            string sFolderPath=string.Empty;
            DataRow[] arrDr=null;
            FolderBrowserDialog fd = new FolderBrowserDialog();
            try
            {
                tsmIMatchClientDocNo.Checked = true;
                tsmIMatchDocNo.Checked = false;
                tsmIMatchFileName.Checked = false;
                tsmIRule.Checked = false;
                // Cancelling the folder dialog leaves every row and the data set unchanged.
                if (fd.ShowDialog() != DialogResult.Cancel)
                {
                    sFolderPath = fd.SelectedPath;
                    string[] files = Directory.GetFiles(sFolderPath);
                    foreach (string sFile in files)
                    {
                        // Full path 
                        sFileName = System.IO.Path.GetFileNameWithoutExtension(sFile).ToUpper();
                        
                        if (iCalledForDocument == 1)
                        {
                            for (int k = 0; k < oDsSelected.Tables[0].Rows.Count; k++)
                            {
                                int.TryParse(oDsSelected.Tables[0].Rows[k]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    if (sFileName.Equals(oDsSelected.Tables[0].Rows[k]["CLIENT_DOC_NO"].ToString().ToUpper()))
                                    {
                                        oDsSelected.Tables[0].Rows[k]["FILE_PATH"] = sFile.ToString();
                                    }
                                }
                            }
                        }
                        else if (iCalledForTask == 1)
                        {
                            for (int k = 0; k < oDsSelected.Tables[1].Rows.Count; k++)
                            {

                                int.TryParse(oDsSelected.Tables[0].Select("TASK_ID=" + oDsSelected.Tables[1].Rows[k]["TASK_ID"])[0]["ICHK"].ToString(), out iChk);
                                if (iChk == 1)
                                {
                                    // The same TASK_ID mapping as the DOC_NO rule copies the path
                                    // to the matching table 0 row.
                                    if (sFileName.Equals(oDsSelected.Tables[1].Rows[k]["CLIENT_DOC_NO"].ToString().ToUpper()))
                                    {
                                        int.TryParse(oDsSelected.Tables[1].Rows[k]["TASK_ID"].ToString(), out iTaskId);
                                        arrDr = oDsSelected.Tables[0].Select("TASK_ID=" + iTaskId);
                                        if (arrDr != null && arrDr.Length != 0) arrDr[0]["FILE_PATH"] = sFile.ToString();
                                    }
                                }

                            }
                        }
                        
                    }
                    oDsSelected.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "tsmIMatchDocNo_Click", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                sFolderPath = string.Empty;
                sFileName = string.Empty;
                arrDr = null;
                fd = null;
            }

        }
       
        #endregion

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

        /// <summary>
        /// Shows or hides the lower panel and resizes the form to fit: 500 pixels high when
        /// expanded, 351 when collapsed.
        /// </summary>
        private void lLblMore_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            
            try
            {
                if (splitContainerMain.Panel2Collapsed == true)
                {
                    splitContainerMain.Panel2Collapsed = false;
                    this.Height =500;
                }
                else
                {
                    splitContainerMain.Panel2Collapsed = true;
                    this.Height = 351;
                }
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "lLblMore_LinkClicked", this.Name, "WorkspaceCustomer"); }
                catch { }
            }

        }

        private void SplitCAppStatusDetails_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {

        }

        /// <summary>
        /// Reloads and redraws the grid so that a date picked in the cell editor is shown at once.
        /// </summary>
        private void repDTPReceiveBack_DateTimeChanged(object sender, EventArgs e)
        {
            try
            {
                gcMultipleSelect.RefreshDataSource();
                gcMultipleSelect.Refresh();
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "repDTPReceiveBack_DateTimeChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }

        }

        /// <summary>
        /// Keeps select-all and the toolbar buttons in line with how many rows are checked after
        /// one cell's checkbox changes.
        /// </summary>
        private void rchkSlect_CheckStateChanged(object sender, EventArgs e)
        {
            DataRow[] drTemp=null;
            try
            {
                // PostEditor writes the value still held by the active cell editor into the data
                // source. Without it, the Select below would count the old ICHK value.
                gvMultipleSelectionWS.PostEditor();
                gvMultipleSelectionWS.RefreshEditor(true);
                oDsSelected.AcceptChanges();
                drTemp = oDsSelected.Tables[0].Select("ICHK=1");
                // The bulk buttons need at least one checked row, as after select-all; with none
                // they are disabled.
                if (drTemp.Length > 0)
                {
                    tsbBtnSelect.Enabled = true;
                    tsbtnBulkUpdate.Enabled = true;
                }
                else if (!(drTemp.Length > 0))
                {
                    tsbBtnSelect.Enabled = false;
                    tsbtnBulkUpdate.Enabled = false;
                }
                // With an empty table both tests below hold, and the later one wins, leaving
                // select-all Checked. Setting CheckState here can fire the select-all handler,
                // which rewrites ICHK on every row.
                if (drTemp.Length == 0)
                {
                    chkSelectAll.CheckState = CheckState.Unchecked;
                }
                if (oDsSelected.Tables[0].Rows.Count == drTemp.Length)
                {
                    chkSelectAll.CheckState = CheckState.Checked;
                }
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "repDTPReceiveBack_DateTimeChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                drTemp = null;
            }
        }

        /// <summary>
        /// Posts the revision-required cell value to the data source at once, so the row holds the
        /// new value before focus leaves the cell.
        /// </summary>
        private void repChkRevReq_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                gvMultipleSelectionWS.PostEditor();
                gvMultipleSelectionWS.RefreshEditor(true);
            }
            catch (Exception exc)
            {
                try { oTools.ErrorLog(exc.ToString(), exc.Message, "repChkRevReq_CheckStateChanged", this.Name, "WorkspaceCustomer"); }
                catch { }
            }
        }
    }
}

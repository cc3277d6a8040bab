/*
 * Handles the grid events of the multiple-selection customer form. When the focused row changes,
 * it reads that row's revision series settings and next LCS code, and asks CWTools for the
 * revision series and the next user revision number. It then fills the combo editor with the
 * series' EXTERNAL_REV_NO values, validates them, and writes the value, internal index and
 * override flag back into the row. Changing the combo repeats the lookup but validates the value
 * the user entered, and both handlers share the form fields iNextLCSInternalRevNo and
 * oDsLcsRevSeries. The form also trims the column header menu, saves the grid layout to an XML
 * file under the user's Cache folder on closing, can restore it from there, and adds the current
 * time to dates entered without one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Utilities;
using WMsg;
using Shared;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using System.Resources;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Localization;
using Nucleus_GateWay;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : System.Windows.Forms.Form
    {
        #region Public methods...

        /// <summary>
        /// Recomputes the next revision data for the focused row and rebuilds the combo list shown
        /// for it.
        /// </summary>
        private void gvMultipleSelectionWS_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            int[] rowHandle;
            int iUseExternalSeries = 0; // Boolean
            int iUserRevSeriesId;
            int iNextRevId = -1;
            // Written to the row as 0 unless validation gives a negative internal number, so a
            // flag from an earlier pass is cleared each time.
            int iNextLCSRevNoOvrridden = 0; // 1: override
            string sNextLcsCode = string.Empty;
            string sNextUserRevNo = string.Empty;
            CWTools oCWTools = null;
            try
            {
                // Only the first selected handle is used; with no selected row, rowHandle[0]
                // throws and the catch logs it.
                rowHandle = (gcMultipleSelect.FocusedView as ColumnView).GetSelectedRows();
                oCWTools = new CWTools(ref oTools);

                // TryParse leaves 0 when the cell is empty or not numeric, so such rows are
                // treated as not using the external series and as series id 0.
                int.TryParse((gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["USE_EXT_REV_SERIES"].ToString(), out iUseExternalSeries);
                int.TryParse((gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["REV_SERIES_ID"].ToString(), out iUserRevSeriesId);
                sNextLcsCode = (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_LCS_CODE"].ToString();

                // The list is cleared before the code check, so a row without a next LCS code ends
                // with an empty combo.
                repCmbNextLCSRev.Items.Clear();
                if (sNextLcsCode.Length > 0)
                {
                    // Returns the next user revision number through ref and leaves INextRevId and
                    // ODsRevSeries on oCWTools, which are read only after this call.
                    oCWTools.GetRevisionSeries(iUseExternalSeries, sNextLcsCode, iUserRevSeriesId, ref sNextUserRevNo);

                    iNextRevId = oCWTools.INextRevId;
                    // Kept in a form field so the series dataset outlives this handler.
                    oDsLcsRevSeries = oCWTools.ODsRevSeries;

                    // Show all possible user rev no entries
                    if ((oDsLcsRevSeries != null) && (oDsLcsRevSeries.Tables.Count > 0))
                    {
                        // Adds one combo entry per row of the first table, in table order.
                        for (int ii = 0; ii < oDsLcsRevSeries.Tables[0].Rows.Count; ++ii)
                        {
                            (repCmbNextLCSRev.Items).Add(oDsLcsRevSeries.Tables[0].Rows[ii]["EXTERNAL_REV_NO"].ToString());
                        }
                        
                        // Validate User rev
                        oCWTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sNextLcsCode, sNextUserRevNo.ToString(), iNextRevId.ToString());
                        // Stored in a form field; a negative value is what switches on the manual
                        // override below.
                        iNextLCSInternalRevNo = oCWTools.INextIntRevNo;

                        //Set Manual Fix option
                        if (iNextLCSInternalRevNo < 0)
                            iNextLCSRevNoOvrridden = 1;  // enable editor

                        (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_USER_REV_NO_VALUE"] = sNextUserRevNo;
                        (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                        (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_REV_OVERRIDDEN"] = iNextLCSRevNoOvrridden;
                    }
                    // If no next user revision number was produced, the entries added above are
                    // removed again.
                    if (sNextUserRevNo.ToString() == string.Empty)
                    {
                        (repCmbNextLCSRev.Items).Clear();
                    }
                }
                // Makes the grid show the values just written into the DataRow.
                gcMultipleSelect.RefreshDataSource();
                gcMultipleSelect.Refresh();
            }
            catch (Exception ex)
            {
                // Nested try so that a failure while logging is also swallowed and the handler
                // never throws into the grid.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "gvMultipleSelectionWS_FocusedRowChanged", this.Name, "WorkspaceCustomer");
                    return;
                }
                catch
                { return; }
            }
            finally
            {
                // Runs on both the normal path and the catch's return.
                rowHandle = null;
                sNextLcsCode = string.Empty;
                sNextUserRevNo = string.Empty;
                oCWTools = null;
            }
        }

        /// <summary>
        /// Revalidates after the user picks or types a revision number in the combo editor of the
        /// focused row.
        /// </summary>
        private void repCmbNextLCSRev_SelectedValueChanged(object sender, EventArgs e)
        {
            int[] rowHandle;
            int iUseExternalSeries = 0; // Boolean
            int iUserRevSeriesId;
            int iNextRevId = -1;
            int iNextLCSRevNoOvrridden = 0; // 1: override
            string sNextLcsCode = string.Empty;
            string sNextUserRevNo = string.Empty;
            CWTools oCWTools = null;
            try
            {
                rowHandle = (gcMultipleSelect.FocusedView as ColumnView).GetSelectedRows();
                oCWTools = new CWTools(ref oTools);

                int.TryParse((gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["USE_EXT_REV_SERIES"].ToString(), out iUseExternalSeries);
                int.TryParse((gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["REV_SERIES_ID"].ToString(), out iUserRevSeriesId);
                sNextLcsCode = (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_LCS_CODE"].ToString();
                // Commits the editor's value to the DataRow; without it, the read of
                // NEXT_USER_REV_NO_VALUE below would still see the previous value.
                gvMultipleSelectionWS.PostEditor(); // To get the user input value in the cell.

                // Called so that INextRevId and ODsRevSeries are filled; the number it returns is
                // replaced by the cell value on the next line.
                oCWTools.GetRevisionSeries(iUseExternalSeries, sNextLcsCode, iUserRevSeriesId, ref sNextUserRevNo);

                // The user's entry from the cell is what gets validated, not the computed next
                // number.
                sNextUserRevNo = (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_USER_REV_NO_VALUE"].ToString();
                iNextRevId = oCWTools.INextRevId;

                // Validate User rev
                oCWTools.ValidatLcs(oCWTools.ODsRevSeries.Tables[0], sNextLcsCode, sNextUserRevNo.ToString(), iNextRevId.ToString());

                // As in the focused row handler, a negative internal number sets the override flag
                // to 1, otherwise 0 is written.
                iNextLCSInternalRevNo = oCWTools.INextIntRevNo;
                //Enable User Access
                if (iNextLCSInternalRevNo < 0)
                    iNextLCSRevNoOvrridden = 1;

                (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                (gcMultipleSelect.FocusedView as ColumnView).GetDataRow(rowHandle[0])["NEXT_REV_OVERRIDDEN"] = iNextLCSRevNoOvrridden;

                // Both calls redraw the grid so the updated index and flag appear.
                gcMultipleSelect.RefreshDataSource();
                gcMultipleSelect.Refresh();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "repCmbNextLCSRev_SelectedValueChanged", this.Name, "WorkspaceCustomer");
                    return;
                }
                catch
                {
                    return;
                }
            }
            finally
            {
                rowHandle = null;
                sNextLcsCode = string.Empty;
                sNextUserRevNo = string.Empty;
                oCWTools = null;
            }
        }

        private void gvMultipleSelectionWS_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {

        }

        /// <summary>
        /// Help menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmIHelp_Click(object sender, EventArgs e)
        {
            // Help failures are only logged.
            try
            {
                oTools.ShowHelp_Event();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "tsmIHelp_Click", this.Name, "WorkspaceCustomer");
                    return;
                }
                catch
                { return; }
            }
        }     
        #endregion

        #region Private methods..

        /// <summary>
        /// Only column header menus are changed; other grid menus pass through as built.
        /// </summary>
        private void gvMultipleSelectionWS_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.GridMenuEventArgs e)
        {
            try
            {
                if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
                    RemoveShowGroupByBoxItem(e.Menu);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "gvMultipleSelectionWS_ShowGridMenu", this.Name, "WorkspaceCustomer");
                    return;
                }
                catch
                { return; }
            }
        }

        private void RemoveShowGroupByBoxItem(GridViewMenu menu)
        {
            try
            {
                // Walks backwards so removing an item does not shift the indexes still to be
                // visited.
                for (int i = menu.Items.Count - 1; i >= 0; --i)
                {
                    DXMenuItem item = menu.Items[i];

                    // Items are matched by their Tag against GridStringId values, removing the
                    // show group panel and clear sorting entries.
                    if (Object.Equals(item.Tag, GridStringId.MenuColumnShowGroupPanel) || Object.Equals(item.Tag, GridStringId.MenuColumnClearSorting))
                        menu.Items.Remove(item);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RemoveShowGroupByBoxItem", this.Name, "WorkspaceCustomer");
                    return;
                }
                catch
                { return; }
            }
        }

        /// <summary>
        /// Any error is swallowed so saving the layout can never stop the form from closing.
        /// </summary>
        private void frmMultipleCustumerWS_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                GridColumnCaching();
            }
            catch { }
        }
        /// <summary>
        /// This method save the Grid layout to XML file for later user
        /// </summary>
        private void GridColumnCaching()
        {
            // The layout file lives in a Cache folder under the user's local application data
            // path; LoadGridLayotfromCache reads the same file name.
            string sCachePath = Path.Combine(oTools.LocalUserAppDataPath, "Cache");
            try
            {
                // Leaves data-related settings such as sorting, grouping and filtering out of the
                // saved XML, so only the visual layout is stored.
                gvMultipleSelectionWS.OptionsLayout.StoreDataSettings = false;
                // Any failure here is swallowed, so the form closes without a saved layout.
                gvMultipleSelectionWS.SaveLayoutToXml(Path.Combine(sCachePath, "ApprovalStatusCodeGridLayout.xml"));
            }
            catch { }
        }
        /// <summary>
        /// This method load the grid layout from XML file.
        /// </summary>
        private void LoadGridLayotfromCache()
        {
            string sCachePath = Path.Combine(oTools.LocalUserAppDataPath, "Cache");
            try
            {
                string strFile = Path.Combine(sCachePath, "ApprovalStatusCodeGridLayout.xml");

                // Without a saved file the grid keeps its designed layout.
                if (File.Exists(strFile))
                    gvMultipleSelectionWS.RestoreLayoutFromXml(strFile);
            }
            catch { }
        }

        private void gcMultipleSelect_Click(object sender, EventArgs e)
        {
        }

        // This method is to validate Date
        private void repDTPReceiveBack_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Any exception, including a null new value, is swallowed and the edit passes through
            // unchanged.
            try
            {
                DateTime dtReceivedBack;
                // A value that fails to parse becomes DateTime.MinValue, whose time of day is
                // zero, so it also goes through the branch below.
                DateTime.TryParse(e.NewValue.ToString(), out dtReceivedBack);
                // Only values at exactly midnight are changed; a value that already has a time is
                // left as entered.
                if (dtReceivedBack.TimeOfDay == TimeSpan.Zero)
                {
                    // For example, a day picked at 00:00 while the clock reads 14:37 becomes that
                    // day at 14:37.
                    DateTime dt = dtReceivedBack.Add(DateTime.Now.TimeOfDay);
                    // The new value becomes a dd-MM-yyyy HH:mm string, dropping seconds and
                    // replacing the DateTime value.
                    e.NewValue = dt.ToString("dd-MM-yyyy HH:mm");
                }
            }
            catch (Exception)
            { }
        }

        #endregion

        #region Disposing Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer's components container is released only on an explicit dispose, not
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always called so the base form releases its own resources.
            base.Dispose(disposing);
        }
        #endregion
    }
}

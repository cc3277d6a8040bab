/*
 * Keeps the revision fields of the multi-selection grid in step with the user's choices. When a
 * row gains focus, its revision series is loaded through CWTools and the drop-down is filled with
 * the external revision numbers. The chosen value, its internal index and an overridden flag are
 * then written back into the row, and the loaded series is kept in oDsLcsRevSeries. The drop-down
 * handler validates against that stored series, so it depends on the focus handler having run
 * first. Closing the form saves the grid layout to a cache file, which LoadGridLayotfromCache
 * reads back from the same path.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Selection;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using WMsg = Nucleus_GateWay.Nucleus_GateWay;
using Wf = WorkFlow.WorkFlow;
using DevExpress.XtraEditors;

#endregion Namespaces

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {
        private void gvMultipleSelectionWS_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            int iUseExtRevSeries = 0;
            int iRevSeriesId = 0;
            int iNextRevId = -1;
            int iOverriddenFlag = 0;

            int[] aiSelectedRows = null;
            string sNextLcsCode = string.Empty;
            string sRevNo = string.Empty;
            CWTools oCSTools = null;

            try
            {
                // Only the first selected row is used; with nothing selected, index 0 throws and
                // the catch logs it.
                aiSelectedRows = ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetSelectedRows();
                oCSTools = new CWTools(ref oTools);
                // TryParse leaves 0 when the cell is blank or not a number, so such a
                // USE_EXT_REV_SERIES or REV_SERIES_ID reaches GetRevisionSeries as 0.
                int.TryParse(((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["USE_EXT_REV_SERIES"].ToString(), out iUseExtRevSeries);
                int.TryParse(((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                sNextLcsCode = ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_LCS_CODE"].ToString();
                // Cleared before the lookup so that a row with an empty NEXT_LCS_CODE shows an
                // empty drop-down, not the previous row's entries.
                repCmbNextLCSRev.Items.Clear();
                if (sNextLcsCode.Length > 0)
                {
                    // Fills sRevNo by reference and leaves INextRevId and ODsRevSeries on
                    // oCSTools, which are read just below.
                    oCSTools.GetRevisionSeries(iUseExtRevSeries, sNextLcsCode, iRevSeriesId, ref sRevNo);
                    iNextRevId = oCSTools.INextRevId;
                    // Kept in a field because repCmbNextLCSRev_SelectedValueChanged validates
                    // against this same table without loading it again.
                    oDsLcsRevSeries = oCSTools.ODsRevSeries;
                    if ((oDsLcsRevSeries !=null)&& (oDsLcsRevSeries.Tables.Count > 0))
                    {
                        for (int iRow = 0; iRow < oDsLcsRevSeries.Tables[0].Rows.Count; iRow++)
                        {
                            // One drop-down entry per series row, in table order.
                            repCmbNextLCSRev.Items.Add(oDsLcsRevSeries.Tables[0].Rows[iRow]["EXTERNAL_REV_NO"].ToString());
                        }
                        oCSTools.ValidatLcs(oDsLcsRevSeries.Tables[0], sNextLcsCode, sRevNo.ToString(), iNextRevId.ToString());
                        iNextLCSInternalRevNo = oCSTools.INextIntRevNo;
                        // A negative internal number marks the revision as overridden. For
                        // example, -1 writes 1 to NEXT_REV_OVERRIDDEN, while 3 writes 0 and stores
                        // 3 as NEXT_USER_REV_NO_INDEX.
                        if (iNextLCSInternalRevNo < 0)
                            iOverriddenFlag = 1;

                        ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_USER_REV_NO_VALUE"] = sRevNo;
                        ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                        ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_REV_OVERRIDDEN"] = iOverriddenFlag;
                    }
                    // If the lookup gave no revision number, the entries just added are dropped
                    // again, leaving the drop-down empty.
                    if (sRevNo.ToString() == string.Empty)
                        repCmbNextLCSRev.Items.Clear();
                }
                // Rebinds and repaints so the values written into the DataRow appear in the grid.
                gcMultipleSelect.RefreshDataSource();
                gcMultipleSelect.Refresh();
            }
            catch (Exception ex)
            {
                // The logging call has its own empty catch, so a failure while logging does not
                // escape the event handler.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "gvMultipleSelectionWS_FocusedRowChanged", Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                aiSelectedRows = null;
                sNextLcsCode = string.Empty;
                sRevNo = string.Empty;
                oCSTools = null;
            }
        }

        private void repCmbNextLCSRev_SelectedValueChanged(object sender, EventArgs e)
        {
            int iUseExtRevSeries = 0;
            int iRevSeriesId = 0;
            int iNextRevId = -1;
            int iOverriddenFlag = 0;

            int[] aiSelectedRows = null;
            string sNextLcsCode = string.Empty;
            string sRevNo = string.Empty;
            CWTools oCSTools = null;

            try
            {
                aiSelectedRows = ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetSelectedRows();
                oCSTools = new CWTools(ref oTools);
                int.TryParse(((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["USE_EXT_REV_SERIES"].ToString(), out iUseExtRevSeries);
                int.TryParse(((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                sNextLcsCode = ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_LCS_CODE"].ToString();
                // Commits the drop-down's edit into the row first; without it,
                // NEXT_USER_REV_NO_VALUE read below would still hold the earlier value.
                gvMultipleSelectionWS.PostEditor();
                // Called here for INextRevId; the sRevNo it returns is replaced on the next line
                // by the user's pick from the row.
                oCSTools.GetRevisionSeries(iUseExtRevSeries, sNextLcsCode, iRevSeriesId, ref sRevNo);
                sRevNo = ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_USER_REV_NO_VALUE"].ToString();
                iNextRevId = oCSTools.INextRevId;

                // Validates against the series GetRevisionSeries has just loaded for this row; if
                // it loaded none, the exception goes to the catch and is logged.
                oCSTools.ValidatLcs(oCSTools.ODsRevSeries.Tables[0], sNextLcsCode, sRevNo.ToString(), iNextRevId.ToString());
                iNextLCSInternalRevNo = oCSTools.INextIntRevNo;
                // Same rule as in the focus handler, but NEXT_USER_REV_NO_VALUE is left as the
                // user chose it.
                if (iNextLCSInternalRevNo < 0)
                    iOverriddenFlag = 1;

                ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_USER_REV_NO_INDEX"] = iNextLCSInternalRevNo;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gcMultipleSelect.FocusedView).GetDataRow(aiSelectedRows[0])["NEXT_REV_OVERRIDDEN"] = iOverriddenFlag;
                gcMultipleSelect.RefreshDataSource();
                gcMultipleSelect.Refresh();
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "repCmbNextLCSRev_SelectedValueChanged", Name, "WorkspaceCustomer"); }
                catch { }
            }
            finally
            {
                aiSelectedRows = null;
                sNextLcsCode = string.Empty;
                sRevNo = string.Empty;
                oCSTools = null;
            }
        }

        private void gvMultipleSelectionWS_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {

        }

        private void tsmIHelp_Click(object sender, EventArgs e)
        {
            try
            {
                oTools.ShowHelp_Event();
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "tsmIHelp_Click", Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        private void gvMultipleSelectionWS_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.GridMenuEventArgs e)
        {
            try
            {
                // Only column header menus are trimmed; other grid menus are shown unchanged.
                if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
                    this.RemoveShowGroupByBoxItem(e.Menu);
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "gvMultipleSelectionWS_ShowGridMenu", Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        private void RemoveShowGroupByBoxItem(GridViewMenu menu)
        {
            try
            {
                // Walks backwards so that removing an item does not shift the indexes still to be
                // visited.
                for (int i = menu.Items.Count - 1; i >= 0; i--)
                {
                    var item = menu.Items[i];
                    // Items are matched by their Tag, which holds the menu command's GridStringId;
                    // only the group box entry is removed.
                    if (Object.Equals(item.Tag, GridStringId.MenuColumnGroupBox))
                        menu.Items.Remove(item);
                }
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "RemoveShowGroupByBoxItem", Name, "WorkspaceCustomer"); }
                catch { }
            }
        }

        private void frmMultipleCustumerWS_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Errors are swallowed so that a failed layout save does not stop the form from
                // closing.
                GridColumnCaching();
            }
            catch { }
        }

        private void GridColumnCaching()
        {
            String sCachePath = Path.Combine(oTools.LocalUserAppDataPath, ("Cache"));

            try
            {
                // Turned off so the saved XML leaves out the view's data settings and holds only
                // its layout.
                gvMultipleSelectionWS.OptionsLayout.StoreDataSettings = false;
                // This file name must match the one LoadGridLayotfromCache reads, or the layout is
                // saved but never restored.
                gvMultipleSelectionWS.SaveLayoutToXml(Path.Combine(sCachePath, "ApprovalStatusCodeGridLayout.xml"));
            }
            catch { }
        }

        private void LoadGridLayotfromCache()
        {
            String sCachePath = Path.Combine(oTools.LocalUserAppDataPath, ("Cache"));

            try
            {
                String sFilePath = Path.Combine(sCachePath, "ApprovalStatusCodeGridLayout.xml");
                // A missing file means no layout has been saved yet, so the grid keeps its current
                // layout.
                if (File.Exists(sFilePath))
                    gvMultipleSelectionWS.RestoreLayoutFromXml(sFilePath);
            }
            catch { }
        }

        private void gcMultipleSelect_Click(object sender, EventArgs e)
        {

        }

        private void repDTPReceiveBack_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            try
            {
                DateTime date;
                // If parsing fails, date stays DateTime.MinValue, whose time is 00:00, so it also
                // takes the branch below.
                DateTime.TryParse(e.NewValue.ToString(), out date);

                // Only a date with no time (00:00) takes the current time; any other time, 00:45
                // among them, passes through unchanged.
                if(date.TimeOfDay == TimeSpan.Zero)
                {
                    // The new value becomes a string in day-month-year order with hours and
                    // minutes, not a DateTime.
                    e.NewValue = date.Add(DateTime.Now.TimeOfDay).ToString("dd-MM-yyyy HH:mm");
                }
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components and is null when none were added,
            // hence the check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Lets the user build a file-name filter rule in a DevExpress filter control and keeps the last
 * confirmed rule for each login in the USER_CACHE table. On load, the form registers one string
 * column, prepares a pick-only combo editor, and asks GetFilterString for the stored rule, which
 * it applies only if non-empty. The clause menu is pruned each time it opens, so only five
 * comparison captions remain. Confirming copies the control's FilterString into Query, writes it
 * back through SetFilterString and hides the form. Every handler and helper sends exceptions to
 * the Tools error log and swallows them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;

namespace WorkspaceCustomer
{
    public partial class frmCreateRuleWC : Form
    {
        public frmCreateRuleWC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every database call and error log goes through the Tools instance stored here. The
        /// parameterless constructor leaves it null, so a later ErrorLog call throws inside its own
        /// try block and is swallowed.
        /// </summary>
        public frmCreateRuleWC(ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }

        #region Members
        private Tools oTools = null;
        /// <summary>
        /// Backs Query; only the OK button or an outside setter changes it.
        /// </summary>
        private string sQuery = String.Empty;        
        /// <summary>
        /// Supplied as the value editor for every clause by BeforeShowValueEditor; its items are
        /// filled in on Load.
        /// </summary>
        private RepositoryItemComboBox ricbValue = new RepositoryItemComboBox();
        /// <summary>
        /// Text editor attached to the File Name column registration.
        /// </summary>
        private RepositoryItemTextEdit rpiString = new RepositoryItemTextEdit();
        private RepositoryItemComboBox rpiLov = new RepositoryItemComboBox();

        #endregion

        #region Properties

        public string Query
        {
            get { return sQuery; }
            set { sQuery = value; }
        }

        #endregion
        
        #region Form events
        
        private void frmCreateRuleWC_Load(object sender, EventArgs e)
        {
            string query = String.Empty;

            try
            {
                // The control is offered only this one unbound column, typed as string, with the
                // string clause class.
                fltrRule.FilterColumns.Add(new UnboundFilterColumn("File Name", "FILE NAME", typeof(string), rpiString, DevExpress.Data.Filtering.Helpers.FilterColumnClauseClass.String));

                ricbValue.AutoHeight = false;
                ricbValue.Items.AddRange(new object[] { "Document Number", "Client Document Number", "Sheet Number", "Internal Revision Number" });
                ricbValue.Name = "ricbValue";
                // HideTextEditor blocks typing into the box; a value is chosen from its list.
                ricbValue.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                ricbValue.ReadOnly = false;

                // GetFilterString leaves query unchanged when it finds no row or hits an error, so
                // the length check keeps the control's default filter in those cases.
                GetFilterString(ref query);
                if (query.Length > 0)
                    fltrRule.FilterString = query;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmCreateRuleWC_Load", this.Name, "WorkspaceCustomer");
                }
                catch
                { }
            }
        }

        private void fltrRule_BeforeShowValueEditor(object sender, ShowValueEditorEventArgs e)
        {
            try
            {
                // Every value editor the control opens is swapped for the combo, whatever the
                // column or operator. ReadOnly is cleared again through the event args, so a value
                // can be chosen.
                e.CustomRepositoryItem = ricbValue;
                e.CustomRepositoryItem.ReadOnly = false;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "fltrRule_BeforeShowValueEditor", this.Name, "WorkspaceCustomer");
                }
                catch
                { }
            }
        }

        private void fltrRule_ShowFilterControlMenu(object sender, ShowFilterControlMenuEventArgs e)
        {
            try
            {
                // Only the clause-operator menu is filtered; other menu types pass through
                // untouched.
                if (e.MenuType == FilterControlMenuType.Clause)
                {
                    // Walking from the last index down lets RemoveAt run without shifting items
                    // that have not been checked yet. Example: with Equals, Does not equal,
                    // Contains at 0 to 2, index 1 is removed and index 0 is still visited
                    // correctly. Captions must match exactly, or the item is dropped.
                    for (int i = (e.Menu.Items.Count - 1); i >= 0; i--)
                    {
                        if (e.Menu.Items[i].Caption != "Equals"
                            && e.Menu.Items[i].Caption != "Contains"
                            && e.Menu.Items[i].Caption != "Begins with"
                            && e.Menu.Items[i].Caption != "Ends with"
                            && e.Menu.Items[i].Caption != "Is like"
                            )
                        {
                            e.Menu.Items.RemoveAt(i);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "fltrRule_ShowFilterControlMenu", this.Name, "WorkspaceCustomer");
                }
                catch
                { }
            }
        }
        
        #endregion

        #region Buttons events

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Query is set before the save, so it holds the new rule even when the write
                // fails, because SetFilterString logs errors rather than throwing them.
                sQuery = fltrRule.FilterString;
                SetFilterString(sQuery);
                // Hiding the form keeps the instance alive, so the caller can still read Query.
                this.Hide();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnOk_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                { }
            }
        }

        #endregion

        #region class methodes

        /// <summary>
        /// Reads FILTER_STRING from the first USER_CACHE row that matches the current login into
        /// the ref argument. If GetData returns -1, no row is found or an exception occurs, the
        /// argument is left as passed in.
        /// </summary>
        private void GetFilterString(ref string sFilterString)
        {
            int iRet = -1;
            string sErrMsg = string.Empty;
            string[] cmd = new string[1];
            DataSet oDs = new DataSet();

            try
            {               

                // The login name goes through CompileSQL before it is placed inside the N'...'
                // literal of the command text.
                cmd[0] = @"*, SELECT FILTER_STRING FROM USER_CACHE where LOGIN_NAME= N'" + oTools.CompileSQL(oTools.LoginName) + @"'  ";
                iRet = oTools.GetData(oTools.Native, cmd, ref oDs, ref sErrMsg);
                if (iRet == -1)
                    return;

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    // A DBNull column turns into an empty string here, so Load's length check also
                    // skips applying it.
                    sFilterString = oDs.Tables[0].Rows[0]["FILTER_STRING"].ToString();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetFilterString", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                sErrMsg = string.Empty;
                cmd = null;
                oDs = null;
            }
        }

        /// <summary>
        /// Writes the rule in one T-SQL batch. IF NOT EXISTS on the login chooses between inserting
        /// a new row and updating the existing one, so repeated saves through this method overwrite
        /// that login's row instead of adding another.
        /// </summary>
        private void SetFilterString(string sFilterString)
        {
            int iRet = -1;
            string sErrMsg = string.Empty;
            string[] cmd = new string[1];
            string[] oParam = new string[1];
            StringBuilder sbSql = new StringBuilder();

            try
            {
                // The login and the filter text each pass through CompileSQL before they are
                // wrapped in N'...' Unicode literals.
                sbSql.Append(@" IF NOT EXISTS (SELECT * FROM USER_CACHE WHERE LOGIN_NAME= N'" + oTools.CompileSQL(oTools.LoginName) + @"' )");
                sbSql.Append(@" INSERT INTO USER_CACHE(LOGIN_NAME,FILTER_STRING) VALUES( N'" + oTools.CompileSQL(oTools.LoginName) + @"', N'" + oTools.CompileSQL(sFilterString) + @"')");
                sbSql.Append(@" ELSE ");
                sbSql.Append(@" UPDATE USER_CACHE SET FILTER_STRING = N'" + oTools.CompileSQL(sFilterString) + @"'  WHERE LOGIN_NAME= N'" + oTools.CompileSQL(oTools.LoginName) + @"' ");
                
                cmd[0] = sbSql.ToString();
                // A result of -1 is the only failure signal checked. Returning early here has the
                // same effect as reaching the end, since nothing follows.
                iRet = oTools.ExecuteSQL(oTools.Native, cmd, ref oParam, ref sErrMsg);
                if (iRet == -1)
                    return;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "SetFilterString", this.Name, "WorkspaceCustomer");
                }
                catch { }
            }
            finally
            {
                sErrMsg = string.Empty;
                cmd = null;
                oParam = null;
                sbSql = null;
            }
        }

        #endregion
    }
}

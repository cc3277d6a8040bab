using System;
using System.Data;
using System.Windows.Forms;
using Shared;
using System.Text;

namespace WorkspaceCustomer
{
    public partial class frmCreateRuleWC : Form
    {
        #region Local Variables
        Tools oTools = null;
        private string sQuery = string.Empty;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox ricbStatus = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rpiString = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox rpiLov = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
        #endregion

        #region Public Properties
        public string Query
        {
            get { return sQuery; }
            set { sQuery = value; }
        }
        #endregion

        #region Constructors
        public frmCreateRuleWC()
        {
            InitializeComponent();
        }

        public frmCreateRuleWC(ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }
        #endregion

        #region Events

        private void frmCreateRuleWC_Load(object sender, EventArgs e)
        {
            string sFilterString = string.Empty;
            try
            {

                fltrRule.FilterColumns.Add(new DevExpress.XtraEditors.Filtering.UnboundFilterColumn("File Name", "FILE NAME", typeof(string), rpiString, DevExpress.Data.Filtering.Helpers.FilterColumnClauseClass.String));


                ricbStatus.AutoHeight = false;
                ricbStatus.Items.AddRange(new object[] { "Document Number",
                                                        "Client Document Number", 
                                                        "Sheet Number", 
                                                        "Internal Revision Number"});
                ricbStatus.Name = "ricbStatus";
                ricbStatus.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                ricbStatus.ReadOnly = true;

                GetFilterString(ref sFilterString);
                if (sFilterString.Length > 0)
                    fltrRule.FilterString = sFilterString;
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "frmCreateRuleWC_Load", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
        }

        private void fltrRule_BeforeShowValueEditor(object sender, DevExpress.XtraEditors.Filtering.ShowValueEditorEventArgs e)
        {
            try
            {
                e.CustomRepositoryItem = ricbStatus;
                e.CustomRepositoryItem.ReadOnly = true;
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "fltrRule_BeforeShowValueEditor", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
        }


        private void fltrRule_ShowFilterControlMenu(object sender, DevExpress.XtraEditors.Filtering.ShowFilterControlMenuEventArgs e)
        {
            try
            {
               
                    if (e.MenuType == DevExpress.XtraEditors.Filtering.FilterControlMenuType.Field)
                    {


                        for (Int32 i = e.Menu.Items.Count - 1; i >= 0; i--)
                        {
                            if (e.Menu.Items[i].Caption != "Equals" && e.Menu.Items[i].Caption != "Contains" && e.Menu.Items[i].Caption != "Begins with" && e.Menu.Items[i].Caption != "Ends with" && e.Menu.Items[i].Caption != "Is like")
                            {
                                e.Menu.Items.RemoveAt(i);
                            }
                        }
                    }
                
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "fltrRule_ShowFilterControlMenu", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                sQuery = fltrRule.FilterString;
                SetFilterString(sQuery);
                

                this.Hide();
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "btnOk_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();

            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "btnCancel_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
        }
        #endregion

        #region Methods

        private void GetFilterString(ref string sFilterString)
        {
            Int32 iRetVal = -1;
            string sErrDesc = string.Empty;
            string[] saBindVariables = new string[1];
            DataSet dsSecurity = new DataSet();
            try
            {

                saBindVariables[0] = "*, SELECT FILTER_STRING FROM USER_CACHE where LOGIN_NAME='" + oTools.CompileSQL(oTools.LoginName) +"'  ";
                iRetVal = oTools.GetData(oTools.Native, saBindVariables, ref dsSecurity, ref sErrDesc);
                if (iRetVal == -1)
                    return;
                else
                {
                    if (dsSecurity != null && dsSecurity.Tables.Count > 0 && dsSecurity.Tables[0].Rows.Count > 0)
                    {
                        sFilterString = dsSecurity.Tables[0].Rows[0]["FILTER_STRING"].ToString();
                    }
                }
                

            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "GetFilterString", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
            finally
            {
                sErrDesc = string.Empty;
                saBindVariables = null;
                dsSecurity =  null;
            }

        }


        private void SetFilterString(string sFilterString)
        {
            Int32 iRetVal = -1;
            string sErrDesc = string.Empty;
            string[] saBindVariables = new string[1];
            string[] saSecurity = new string[1];
            StringBuilder sblXqry = new StringBuilder();
            try
            {

                sblXqry.Append(" IF NOT EXISTS (SELECT * FROM USER_CACHE WHERE LOGIN_NAME='" + oTools.CompileSQL(oTools.LoginName) + "' )");
                sblXqry.Append(" INSERT INTO USER_CACHE(LOGIN_NAME,FILTER_STRING) VALUES('" + oTools.CompileSQL(oTools.LoginName) + "','" + oTools.CompileSQL(sFilterString) + "')");
                sblXqry.Append(" ELSE ");
                sblXqry.Append(" UPDATE USER_CACHE SET FILTER_STRING ='" + oTools.CompileSQL(sFilterString) + "'  WHERE LOGIN_NAME='" + oTools.CompileSQL(oTools.LoginName) + "' ");
                saBindVariables[0] = sblXqry.ToString();
                iRetVal = oTools.ExecuteSQL(oTools.Native, saBindVariables, ref saSecurity, ref sErrDesc);
                if (iRetVal == -1)
                    return;
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "SetFilterString", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
            finally
            {
                sErrDesc = string.Empty;
                saBindVariables = null;
                saSecurity = null;
                sblXqry = null;
            }

        }
        #endregion

        
    }
}

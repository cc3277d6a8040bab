/*
 * Closes the dialog when Cancel is clicked, passing any exception from closing to oTools.ErrorLog
 * instead of letting it escape.
 */
using System;
using System.Windows.Forms;

namespace WorkspaceCustomer
{
    public partial class frmCreateRuleWC : Form
    {
        #region Events

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();

            }
            catch (Exception Ex)
            {
                // A failure inside the logging call is swallowed, so this click handler never
                // throws.
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "btnCancel_Click", this.Name, "WorkspaceCustomer");
                }
                catch
                { ;}
            }
        }
        #endregion
    }
}

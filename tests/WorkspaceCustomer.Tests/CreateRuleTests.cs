using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace WorkspaceCustomer.Tests
{
    public class CreateRuleTests
    {
        private static frmCreateRuleWC Open(string sLogin)
        {
            Shared.Tools oTools = Db.NewTools(sLogin);
            frmCreateRuleWC frm = new frmCreateRuleWC(ref oTools);
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        [Fact]
        public void TheRuleIsSavedAndReadBackForTheSameLoginOnly()
        {
            Db.Run(Db.NewTools(), "DELETE FROM USER_CACHE WHERE LOGIN_NAME IN ('alice', 'bob')");
            string sRule = "[FILE NAME] Like '%it''s%'";

            frmCreateRuleWC frm = Open("alice");
            Ui.Field<FilterControl>(frm, "fltrRule").FilterString = sRule;
            Ui.Field<Button>(frm, "btnOk").PerformClick();
            Assert.Equal(sRule, frm.Query);
            Assert.False(frm.Visible);
            frm.Dispose();

            // A second save updates the row instead of adding one.
            frm = Open("alice");
            Assert.Equal(sRule, Ui.Field<FilterControl>(frm, "fltrRule").FilterString);
            Ui.Field<Button>(frm, "btnOk").PerformClick();
            frm.Dispose();
            Assert.Single(Db.Query(Db.NewTools(), "SELECT * FROM USER_CACHE WHERE LOGIN_NAME='alice'").Rows);

            frm = Open("bob");
            Assert.Equal(string.Empty, Ui.Field<FilterControl>(frm, "fltrRule").FilterString);
            frm.Dispose();
        }
    }
}

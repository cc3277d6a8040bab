/*
 * Drives frmCreateRuleWC through its controls to check that a filter rule is stored per login name
 * in USER_CACHE and read back when the form opens again. Open builds the form on a Tools for the
 * given login, shows it and pumps messages. The tests then reach private controls by field name
 * through Ui.Field and click them as a user would.
 */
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
            // Processes pending window messages so that work queued by showing the form is done
            // before the test touches its fields.
            Application.DoEvents();
            return frm;
        }

        [Fact]
        public void TheRuleIsSavedAndReadBackForTheSameLoginOnly()
        {
            // Clears both logins so that alice's row count and bob's empty rule reflect only what
            // this test writes.
            Db.Run(Db.NewTools(), "DELETE FROM USER_CACHE WHERE LOGIN_NAME IN ('alice', 'bob')");
            // The doubled quote inside the SQL literal checks that an embedded apostrophe survives
            // the save and the read-back unchanged.
            string sRule = "[FILE NAME] Like '%it''s%'";

            frmCreateRuleWC frm = Open("alice");
            Ui.Field<FilterControl>(frm, "fltrRule").FilterString = sRule;
            Ui.Field<Button>(frm, "btnOk").PerformClick();
            Assert.Equal(sRule, frm.Query);
            // Clicking OK both fills Query and hides the form.
            Assert.False(frm.Visible);
            frm.Dispose();

            // A second save updates the row instead of adding one.
            frm = Open("alice");
            Assert.Equal(sRule, Ui.Field<FilterControl>(frm, "fltrRule").FilterString);
            Ui.Field<Button>(frm, "btnOk").PerformClick();
            frm.Dispose();
            // Two saves for alice must leave exactly one row.
            Assert.Single(Db.Query(Db.NewTools(), "SELECT * FROM USER_CACHE WHERE LOGIN_NAME='alice'").Rows);

            frm = Open("bob");
            Assert.Equal(string.Empty, Ui.Field<FilterControl>(frm, "fltrRule").FilterString);
            frm.Dispose();
        }

        // The user builds File Name Begins with 'Sheet Number', the value picked from the editor's list.
        [Fact]
        public void TheRulesValueIsPickedFromTheList()
        {
            frmCreateRuleWC frm = Open("carol");
            Control oRule = Ui.Field<Control>(frm, "fltrRule");
            Ui.Field<ComboBox>(oRule, "cmbField").Items.Add("File Name");
            Ui.Field<ComboBox>(oRule, "cmbField").SelectedIndex = 0;
            Ui.Field<ComboBox>(oRule, "cmbClause").Items.Add("Begins with");
            Ui.Field<ComboBox>(oRule, "cmbClause").SelectedIndex = 0;
            // Once a field and a clause are chosen, the value editor is expected to be an enabled
            // combo box that lists names such as Sheet Number.
            ComboBox oValue = (ComboBox)Ui.Field<Control>(oRule, "valueEditor");
            Assert.True(oValue.Enabled);
            oValue.SelectedItem = "Sheet Number";
            Ui.Field<Button>(oRule, "btnAdd").PerformClick();
            Ui.Field<Button>(frm, "btnOk").PerformClick();
            frm.Dispose();
            // Query is read after Dispose, so it must still hold the text kept when OK was
            // clicked. The picked value goes inside the Like pattern, before the trailing
            // wildcard.
            Assert.Equal("[FILE NAME] Like 'Sheet Number%'", frm.Query);
        }
    }
}

// The host's part, and no more: the real Shared.Tools on the database of App.config, handed the host's document picker and
// send-on (stubs/Host), then the CWTools entry or the form named on the command line (see scripts/start.sh).
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared;
using WorkspaceCustomer;

internal static class Program
{
    [STAThread]
    private static int Main(string[] args)
    {
        Application.EnableVisualStyles();
        Tools oTools = new Tools();
        oTools.oIShowObj = new HostShowObj(oTools);
        string sWhat = args.Length > 0 ? args[0] : "rule";
        switch (sWhat)
        {
            case "document":
            case "task":
                CWTools oCW = new CWTools(ref oTools);
                string sErr = string.Empty;
                int iId = int.Parse(args[1]);
                int iRet = sWhat == "document" ? oCW.ShowDocumentWorkspace(iId, true, ref sErr) : oCW.ShowTaskWorkspace(iId, true, true, ref sErr);
                if (sErr.Length > 0) Console.Error.WriteLine(sErr);
                return iRet == 1 ? 0 : 1;
            case "documents":
            case "tasks":
                // No routing rows: the objects are answered outside a workflow (ICalledFrom 0, the Client DM view).
                DataSet oDsRout = new DataSet();
                DataTable oDtRout = oDsRout.Tables.Add();
                foreach (string sName in new[] { "IDOC_ID", "TASK_ID", "ROUTING_ID", "ROUTING_SUB_ID" }) oDtRout.Columns.Add(sName, typeof(int));
                frmMultipleCustumerWS frmMany = new frmMultipleCustumerWS(oDsRout, ref oTools);
                frmMany.ICalledFrom = 0;
                frmMany.OrderID = args.Length > 2 ? int.Parse(args[2]) : 1;
                if (sWhat == "documents") { frmMany.CalledForDocument = 1; frmMany.DocumentID = args[1]; }
                else { frmMany.CalledForTask = 1; frmMany.TaskID = args[1]; }
                // Mono leaves a form disabled when a dialog it opened hides itself instead of closing (frmCustomerWS does,
                // for Bulk Update); the form is enabled again once no other dialog is open.
                Application.Idle += (s, e) =>
                {
                    if (!frmMany.Enabled && !Application.OpenForms.Cast<Form>().Any(f => f != frmMany && f.Visible && f.Modal)) frmMany.Enabled = true;
                };
                frmMany.ShowDialog();
                return 0;
            case "rule":
                frmCreateRuleWC frmRule = new frmCreateRuleWC(ref oTools);
                frmRule.ShowDialog();
                Console.WriteLine("Rule: " + frmRule.Query);
                return 0;
            default:
                Console.Error.WriteLine("Unknown choice: " + sWhat);
                return 2;
        }
    }
}

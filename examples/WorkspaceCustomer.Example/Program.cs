// The host's part, and no more: the real Shared.Tools on the database of App.config, then the
// CWTools entry or the form named on the command line (see scripts/start.sh).
using System;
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
        string sWhat = args.Length > 0 ? args[0] : "rule";
        switch (sWhat)
        {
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

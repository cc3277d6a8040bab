using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WorkspaceCustomer.Tests
{
    // Works the module's modal forms from a timer while a test's call waits on them: runs the action given for a form's type once it
    // shows, and closes each message box, keeping its text.
    internal sealed class Ui : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Dictionary<Type, Action<Form>> oActions = new Dictionary<Type, Action<Form>>();
        private readonly Timer oTimer = new Timer { Interval = 50 };

        public Ui()
        {
            oTimer.Tick += Tick;
            oTimer.Start();
        }

        public static T Field<T>(object oObject, string sName)
        {
            return (T)oObject.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oObject);
        }

        // Clicks a cell of a grid as the mouse does: the cell becomes current, then its content and the cell are clicked.
        public static void Click(DataGridView oGrid, int iRow, string sColumn)
        {
            oGrid.CurrentCell = oGrid.Rows[iRow].Cells[sColumn];
            DataGridViewCellEventArgs e = new DataGridViewCellEventArgs(oGrid.Columns[sColumn].Index, iRow);
            foreach (string sMethod in new[] { "OnCellContentClick", "OnCellClick" })
                typeof(DataGridView).GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oGrid, new object[] { e });
        }

        public void On<T>(Action<T> oAction) where T : Form
        {
            oActions[typeof(T)] = f => oAction((T)f);
        }

        // Answers the next folder dialog with sPath. Mono shows a FolderBrowserDialog in a CommonDialog+DialogForm whose owner field
        // is the dialog.
        public void OnFolder(string sPath)
        {
            oActions[typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic)] = f =>
            {
                Field<FolderBrowserDialog>(f, "owner").SelectedPath = sPath;
                f.DialogResult = DialogResult.OK;
            };
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form oForm in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!oForm.Visible) continue;
                if (oForm.GetType().Name.Contains("MessageBox"))
                {
                    FieldInfo oText = oForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(oText != null ? (string)oText.GetValue(oForm) : oForm.Text);
                    oForm.Close();
                    continue;
                }
                Action<Form> oAction;
                if (oActions.TryGetValue(oForm.GetType(), out oAction))
                {
                    oActions.Remove(oForm.GetType());
                    // Run outside the tick: Mono's timer does not tick again until the tick returns, and the action may open
                    // a modal form of its own.
                    // An action that fails closes its form, so that the call the test waits on returns and the test fails.
                    oForm.BeginInvoke((MethodInvoker)(() =>
                    {
                        try { oAction(oForm); }
                        catch (Exception ex) { Messages.Add(ex.Message); oForm.Close(); }
                    }));
                }
            }
        }

        public void Dispose()
        {
            oTimer.Dispose();
        }
    }
}

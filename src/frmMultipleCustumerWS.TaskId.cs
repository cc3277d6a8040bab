/*
 * Reads the integer TASK_ID value from a data row for the form.
 */
using System.Windows.Forms;
using System.Data;

namespace WorkspaceCustomer
{
    public partial class frmMultipleCustumerWS : Form
    {

        private static int GetTaskId(DataRow r)
        {
            // A DBNull TASK_ID throws, because Field<int> cannot return null.
            return r.Field<int>("TASK_ID");
        }
    }
}

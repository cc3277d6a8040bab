// Asks where the client comment comes from, for frmMultipleCustumerWS: From is 1 for a file on disk, 2 for an existing
// document, 0 when cancelled.
using System.Windows.Forms;

namespace WorkspaceCustomer
{
    /// <summary>
    /// The window is built entirely in code as three buttons stacked top to bottom; when it is
    /// shown with ShowDialog, setting DialogResult in a button's handler closes it.
    /// </summary>
    public class frmAddExistingClientComment : Form
    {
        private Shared.Tools oTools;
        /// <summary>
        /// Stays 0 when the window is closed from its title bar, which reads the same as Cancel.
        /// </summary>
        public int From = 0;

        public frmAddExistingClientComment(ref Shared.Tools roTools)
        {
            oTools = roTools;
            Text = "Add client comment";
            Size = new System.Drawing.Size(320, 150);
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            FlowLayoutPanel oPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            oPanel.Controls.Add(NewButton("From disk", 1));
            oPanel.Controls.Add(NewButton("From an existing document", 2));
            oPanel.Controls.Add(NewButton("Cancel", 0));
            Controls.Add(oPanel);
        }

        private Button NewButton(string sText, int iFrom)
        {
            Button oButton = new Button { Text = sText, Width = 280 };
            // Each lambda captures its own iFrom, so a click sets From to 1, 2 or 0; 0 maps to
            // Cancel and the other values to OK.
            oButton.Click += (s, e) => { From = iFrom; DialogResult = iFrom == 0 ? DialogResult.Cancel : DialogResult.OK; };
            return oButton;
        }
    }
}

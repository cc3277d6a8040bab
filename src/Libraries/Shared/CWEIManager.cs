// The maker's Shared library: the manager that applies a module's language settings to a form.
using System;
using System.Windows.Forms;

namespace Shared
{
    public class CWEIManager
    {
        private Tools oTools;

        public CWEIManager(ref Tools roTools)
        {
            oTools = roTools;
        }

        // Sets the form's caption to the host's application name when it has none. Returns 1 on success, -1 on error.
        public int Initialise(string sModuleName, string sFormName, ref object oOwner, ref string sErr)
        {
            try
            {
                Form oForm = oOwner as Form;
                if (oForm == null) throw new ArgumentException("No form to initialise: " + sModuleName + "/" + sFormName);
                if (oForm.Text.Length == 0 && oTools != null) oForm.Text = oTools.ApplicationName;
                return 1;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return -1;
            }
        }
    }
}

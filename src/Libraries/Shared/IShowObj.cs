// The maker's Shared library: what the host hands the module to pick documents and send them on.
using System.Data;

namespace Shared.Document
{
    public interface IShowObj
    {
        // Lets the user pick documents; they come back in oDs. Returns 1 when documents were picked.
        int Get_Documents(ref DataSet oDs, ref string sErr, bool bMultiSelect);

        // Prompts and sends the document (or its task) on. Returns 1 on success.
        int PromptAndSentDocTask(int iDocumentID, bool bPrompt, ref string sMessage);
    }
}

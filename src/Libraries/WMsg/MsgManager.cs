// The maker's WMsg library: the message texts that the module's forms show, by their keys.
using System.Collections.Generic;

namespace WMsg
{
    /// <summary>
    /// The texts live in a fixed in-memory dictionary that is filled once, when the class is first
    /// used, and is not changed afterwards.
    /// </summary>
    public static class MsgManager
    {
        /// <summary>
        /// Keys use the default case-sensitive comparer. Some texts are fragments: M_17197 ends
        /// with a colon and a space, and M_17190 starts mid-sentence, so they read properly only
        /// when joined with other text.
        /// </summary>
        private static readonly Dictionary<string, string> oMessages = new Dictionary<string, string>
        {
            { "M_2824", "Please select at least one row." },
            { "M_3110", "The received back date cannot be earlier than the release date of the task's documents." },
            { "M_3111", "The received back date cannot be later than today." },
            { "M_3297", "Please select at least one row." },
            { "M_3602", "The comment file does not exist." },
            { "M_3675", "The customer workspace was updated." },
            { "M_4337", "The values could not be applied." },
            { "M_4384", "The customer workspace could not be updated for the selected rows; see their status." },
            { "M_4558", "Please select at least one task." },
            { "M_5971", "Failed to get document details." },
            { "M_6118", "The document was not found." },
            { "M_6134", "The task was not found." },
            { "M_6851", "Selected document(s) obsolete. Cannot update the approval status code." },
            { "M_7737", "The received back date cannot be earlier than the release date of the document." },
            { "M_9181", " Please attach a file of an allowed type." },
            { "M_17190", "are not allowed." },
            { "M_17197", "The comment file was not attached: " },
            { "M_17258", "No approval status codes are defined for the document's genealogy." },
            { "M_17337", "No approval status codes are defined for the order." },
            { "M_17338", "The approval status codes could not be loaded." },
            { "M_17339", "Please select an approval status code." }
        };

        public static string GetMessage(string sKey)
        {
            string sText;
            // An unknown key comes back as itself, so GetMessage("M_1") gives "M_1", and null
            // gives null; a missing key never raises an exception.
            return sKey != null && oMessages.TryGetValue(sKey, out sText) ? sText : sKey;
        }
    }
}

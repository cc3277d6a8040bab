// The maker's Shared library: the enumerations that its files name.
namespace Shared
{
    public static class Enumerators
    {
        /// <summary>
        /// DOC and TSK carry the values of Document (1) and Task (3). They therefore compare equal
        /// to them, and ToString of such a value may give either name.
        /// </summary>
        public enum Objects { None = 0, Document = 1, DocumentMaster = 2, Task = 3, DOC = Document, TSK = Task }

        /// <summary>
        /// Task is 2 here but 3 in Objects, so values cannot be passed between the two enums.
        /// </summary>
        public enum ObjectType { Document = 1, Task = 2, Cust_Comment_Doc = 3 }

        public enum ObjectSendType { Actual = 0 }

        public enum MessageCode { CW_NotFound = 2500013 }

        /// <summary>
        /// Matches the 1 and -1 returned by the Tools and DocumentTools methods.
        /// </summary>
        public enum ReturnCode { Failure = -1, Success = 1 }

        public enum UACState { Denied = 0, Allowed = 1 }
    }

    public static class NucleusEnumerators
    {
        /// <summary>
        /// Normal and Success are both 1, so a Normal result passes any test for Success.
        /// </summary>
        public enum ReturnCode_Nucleus { UnexpectedError = -2, Failure = -1, Normal = 1, Success = 1 }

        public enum DocumentAssociationType { DOCCOMMENTFROMCUSTOMERWORKSPACE = 1 }

        public enum ClientCommentType { DOCCOMMENT = 1, TASKCOMMENT = 2 }

        public enum AccessControlClient { ReadOnly = 0, ReadWrite = 1 }

        public static class Document
        {
            public enum DocumentProperties { All = 0, DOC_NUMBER = 1, INTERNAL_REV_NO = 2 }
        }
    }
}

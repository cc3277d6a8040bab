// The maker's Utilities library: the document grid's association types.
namespace Utilities.DocumentGridII
{
    public class cDocumentGrid
    {
        // Kept in DOC_ASSOCIATIONS.ASSO_TYPE; same value as DocumentAssociationType.DOCCOMMENTFROMCUSTOMERWORKSPACE.
        public enum AssociationTypes { Comments_on_Submissions = 1 }
    }
}

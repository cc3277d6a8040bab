// The maker's Utilities library: the approval status codes of an order or a genealogy level.
using System;
using System.Data;

namespace Utilities
{
    public class OrderTools
    {
        private Shared.Tools oTools;

        public OrderTools(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        // The order's codes (ORDER_APP_STATUS_CODES) in table APPROVAL_CODES.
        public int Get_ApprovalCodes(int iOrderId, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                roDs = Sql.Fill(oTools, "APPROVAL_CODES",
                    "SELECT APP_STAT_CODE, DESCRIPTION, PERCENTAGE_APPROVAL, CLIENT_CODE, REVISION_REQUIRED" +
                    " FROM ORDER_APP_STATUS_CODES WHERE ORDER_ID = @p0 ORDER BY APP_STAT_CODE", iOrderId);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // The codes of the document's genealogy level.
        public int Get_ApprovalCodesFromGenealogy(int iDocId, ref DataSet roDs, ref string rsErr)
        {
            return Get_ApprovalCodesFromGenealogy(iDocId, ref roDs, 0, ref rsErr);
        }

        // iIsGenoKey = 1: iId is the GENO_KEY itself, else a document's IDOC_ID. Same columns as Get_ApprovalCodes.
        public int Get_ApprovalCodesFromGenealogy(int iId, ref DataSet roDs, int iIsGenoKey, ref string rsErr)
        {
            try
            {
                roDs = Sql.Fill(oTools, "APPROVAL_CODES",
                    "SELECT APP_STAT_CODE, DESCRIPTION, RESPONSE_VALUE AS PERCENTAGE_APPROVAL, CLIENT_CODE, REVISION_REQUIRED" +
                    " FROM DP_LEVEL_DOC_APPR_MAP WHERE GENO_KEY = " +
                    (iIsGenoKey == 1 ? "@p0" : "(SELECT GENO_KEY FROM DOC_INFO WHERE IDOC_ID = @p0)") +
                    " ORDER BY APP_STAT_CODE", iId);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }
    }
}

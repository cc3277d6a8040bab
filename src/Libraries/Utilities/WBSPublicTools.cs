// The maker's Utilities library: a task's documents and the actual percentage they give it.
using System;
using System.Data;

namespace Utilities
{
    /// <summary>
    /// Every method returns 1 on success; on any exception it returns -1 with the message in rsErr,
    /// and roDs keeps its old value because Fill threw before the assignment.
    /// </summary>
    public class WBSPublicTools
    {
        private Shared.Tools oTools;

        public WBSPublicTools(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        // The documents linked to the task (WBS_OBJECTS, OBJECT_TYPE 0) with this LINK_TYPE.
        public int Get_TaskDocuments(int iTaskId, int iLinkType, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                // Gives table TASK_DOCUMENTS with one row per linked document, ordered by IDOC_ID;
                // the INNER JOIN drops links whose OBJECT_ID has no DOC_INFO row.
                roDs = Sql.Fill(oTools, "TASK_DOCUMENTS",
                    "SELECT WO.TASK_ID, DI.IDOC_ID, DI.DOC_NO, DI.DOC_STATUS FROM WBS_OBJECTS WO" +
                    " INNER JOIN DOC_INFO DI ON DI.IDOC_ID = WO.OBJECT_ID" +
                    " WHERE WO.TASK_ID = @p0 AND WO.OBJECT_TYPE = 0 AND WO.LINK_TYPE = @p1 ORDER BY DI.IDOC_ID", iTaskId, iLinkType);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // As Get_TaskDocuments, with the documents' details.
        public int Get_TaskDocumentDetails(int iTaskId, int iLinkType, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                // The LEFT JOINs keep documents that have no order or no file, with ORDER_NO or
                // ORIGINAL_F_NAME as DBNull; filter and order match Get_TaskDocuments, so both
                // methods give the same rows in the same order.
                roDs = Sql.Fill(oTools, "TASK_DOCUMENTS",
                    "SELECT WO.TASK_ID, DI.IDOC_ID, DI.DOC_NO, DI.CLIENT_DOC_NO, DI.DOC_DESCRIPTION, DI.ORDER_ID, OM.ORDER_NO," +
                    " DI.GENO_KEY, DI.FILE_ID, FI.ORIGINAL_F_NAME, DI.SHEET_NO, DI.VERSION_NO, DI.DOC_STATUS, DI.RELEASED_ON," +
                    " DI.LCS_CODE, DI.REV_SERIES_ID, DI.INT_REV_NO, DI.REV_NO_VALUE, DI.APP_STAT_CODE, DI.APR_REQ_CODE," +
                    " DI.REV_REQ, DI.CLIENT_REF, DI.RECIVE_BACK_ON FROM WBS_OBJECTS WO" +
                    " INNER JOIN DOC_INFO DI ON DI.IDOC_ID = WO.OBJECT_ID" +
                    " LEFT JOIN ORDER_MASTER OM ON OM.ORDER_ID = DI.ORDER_ID" +
                    " LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID" +
                    " WHERE WO.TASK_ID = @p0 AND WO.OBJECT_TYPE = 0 AND WO.LINK_TYPE = @p1 ORDER BY DI.IDOC_ID", iTaskId, iLinkType);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // rdActual gets the percentage of the document's approval status code (the order's code, else its
        // genealogy level's RESPONSE_VALUE). iCapture = 1 also stores, on each task the document is linked to,
        // the average over that task's documents (WBS_DETAILS.ACTUAL_PERCENTAGE). rsSQL is left as it is.
        public int CaptureActualPercentage(int iDocId, int iCapture, ref string[] rsSQL, ref decimal rdActual, ref string rsErr)
        {
            // COALESCE takes the order's percentage first, then the genealogy level's
            // RESPONSE_VALUE, then 0; a code with no order row and RESPONSE_VALUE 50 gives 50.
            // Both joins match on the document's own APP_STAT_CODE, so a document with a NULL code
            // gets 0.
            const string sPct = "COALESCE(OC.PERCENTAGE_APPROVAL, DM.RESPONSE_VALUE, 0)";
            const string sJoins = " LEFT JOIN ORDER_APP_STATUS_CODES OC ON OC.ORDER_ID = DI.ORDER_ID AND OC.APP_STAT_CODE = DI.APP_STAT_CODE" +
                " LEFT JOIN DP_LEVEL_DOC_APPR_MAP DM ON DM.GENO_KEY = DI.GENO_KEY AND DM.APP_STAT_CODE = DI.APP_STAT_CODE";
            try
            {
                // Only the first row is read; a missing document is turned into an exception, so
                // it ends as -1 with its message in rsErr.
                DataSet oDs = Sql.Fill(oTools, "PCT", "SELECT " + sPct + " AS PCT FROM DOC_INFO DI" + sJoins + " WHERE DI.IDOC_ID = @p0", iDocId);
                if (oDs.Tables[0].Rows.Count == 0) throw new ApplicationException("Document " + iDocId + " not found.");
                // PCT is never DBNull here because COALESCE falls back to 0.
                rdActual = Convert.ToDecimal(oDs.Tables[0].Rows[0]["PCT"]);
                // Any iCapture other than 1 returns after rdActual is set and writes nothing.
                if (iCapture != 1) return 1;
                // Each task linked to the document with LINK_TYPE 0 gets the plain average over
                // its own LINK_TYPE 0 documents; percentages 100, 50 and 0 give 50. Tasks not
                // linked to iDocId are not touched, and rdActual keeps the document's own value
                // rather than the average.
                Sql.Exec(oTools, null,
                    "UPDATE WBS_DETAILS SET ACTUAL_PERCENTAGE = (SELECT AVG(" + sPct + ") FROM WBS_OBJECTS WO" +
                    " INNER JOIN DOC_INFO DI ON DI.IDOC_ID = WO.OBJECT_ID" + sJoins +
                    " WHERE WO.TASK_ID = WBS_DETAILS.TASK_ID AND WO.OBJECT_TYPE = 0 AND WO.LINK_TYPE = 0)" +
                    " WHERE TASK_ID IN (SELECT TASK_ID FROM WBS_OBJECTS WHERE OBJECT_ID = @p0 AND OBJECT_TYPE = 0 AND LINK_TYPE = 0)", iDocId);
                return 1;
            }
            catch (Exception ex)
            {
                // When the UPDATE fails, rdActual has already been set even though -1 is returned.
                rsErr = ex.Message;
                return -1;
            }
        }
    }
}

// The maker's Utilities library: document details, client comments and their associations.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Utilities.DocumentGridII;

namespace Utilities
{
    /// <summary>
    /// Reads and writes DOC_INFO, DOC_ASSOCIATIONS and the workflow tables through the Sql helpers
    /// on the Tools connection. Nearly every method returns 1 or -1 and puts the error text in a
    /// ref string.
    /// </summary>
    public class DocumentTools
    {
        private Shared.Tools oTools;

        // Not 0: UpdateAssoDocNumber numbers the documents' new client comment associations.
        public int iClientcomment = 0;
        // 1: UpdateAssoDocNumber only copies the task's CLIENT_REF onto its documents.
        public int iUpdateClientRefOnly = 0;

        /// <summary>
        /// A plain holder for revision numbers and a message; no method of this class fills or
        /// reads it.
        /// </summary>
        public class GetRevisionDetails
        {
            public int iDocId;
            public int iInternalRevNo;
            public int iNewInternalRevNumber;
            public string sNewUserRevNumber = string.Empty;
            public string sUserRevNumber = string.Empty;
            public string sMessage = string.Empty;
        }

        /// <summary>
        /// SendMailForDocModification puts the value's name into its error text; the other methods
        /// that take it ignore it.
        /// </summary>
        public enum DocumentModificationType { Revised, Modify, DocCommentUpdatedfromCW }

        public DocumentTools(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        // The DOC_INFO row with its order number and original file name; bWithDescriptions adds
        // LCS_DESC and APR_REQ_DESC.
        public int Get_DocumentDetails(int iDocId, ref DataSet roDs, ref string rsErr, bool bWithDescriptions = false)
        {
            try
            {
                // The LEFT JOINs keep a document that has no order or file, with nulls in those
                // columns. An unknown id still returns 1 with an empty table.
                roDs = Sql.Fill(oTools, "DOC_INFO",
                    "SELECT DI.*, OM.ORDER_NO, FI.ORIGINAL_F_NAME" + (bWithDescriptions ? ", LCS.STATUS_DESC AS LCS_DESC, AR.APR_REQ_DESC" : "") +
                    " FROM DOC_INFO DI LEFT JOIN ORDER_MASTER OM ON OM.ORDER_ID = DI.ORDER_ID" +
                    " LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID" +
                    (bWithDescriptions ? " LEFT JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE = DI.LCS_CODE" +
                        " LEFT JOIN DOC_APR_REQ_CODES_MSTR AR ON AR.APR_REQ_CODE = DI.APR_REQ_CODE" : "") +
                    " WHERE DI.IDOC_ID = @p0", iDocId);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // The released documents of a task ("TSK") or the document itself ("DOC").
        public int GetTransmittalDocuments(string sObjectType, int iObjectId, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                // Only "TSK" and "TASK" select a task. Any other text, "DOC" included, treats
                // iObjectId as a document id.
                bool bTask = sObjectType == "TSK" || sObjectType == "TASK";
                // A task's documents are those linked by WBS_OBJECTS rows with OBJECT_TYPE 0 and
                // LINK_TYPE 0. Both branches end in WHERE, so the RELEASED_ON test applies to
                // either and leaves out unreleased documents.
                roDs = Sql.Fill(oTools, "TRANSMITTAL_DOCUMENTS",
                    "SELECT DI.IDOC_ID, DI.DOC_NO, DI.CLIENT_DOC_NO, DI.REV_NO_VALUE, DI.RELEASED_ON, DI.RECIVE_BACK_ON FROM DOC_INFO DI" +
                    (bTask ? " INNER JOIN WBS_OBJECTS WO ON WO.OBJECT_ID = DI.IDOC_ID AND WO.OBJECT_TYPE = 0 AND WO.LINK_TYPE = 0 WHERE WO.TASK_ID = @p0"
                           : " WHERE DI.IDOC_ID = @p0") +
                    " AND DI.RELEASED_ON IS NOT NULL ORDER BY DI.IDOC_ID", iObjectId);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // For each IDOC_ID row of oDs.Tables[0]: numbers its unnumbered client comment associations
        // (DOC_NO-CC-n) when iClientcomment is set, then puts the latest one in DOC_ID_ASSO / DOC_NO_ASSO.
        // With iUpdateClientRefOnly = 1 it only copies the row's task CLIENT_REF onto the document.
        public int UpdateAssoDocNumber(DataSet oDs, ref string rsErr)
        {
            DbTransaction oTrans = null;
            try
            {
                // A null DataSet or one with no table is a success that writes nothing.
                if (oDs == null || oDs.Tables.Count == 0) return 1;
                DataTable oDt = oDs.Tables[0];
                // The client reference is copied only when the rows carry TASK_ID. Without that
                // column the client-reference-only mode changes nothing.
                bool bTask = oDt.Columns.Contains("TASK_ID");
                if (iUpdateClientRefOnly != 1)
                {
                    // The result columns are added to the caller's own table, so the associations
                    // found come back in oDs itself.
                    if (!oDt.Columns.Contains("DOC_ID_ASSO")) oDt.Columns.Add("DOC_ID_ASSO", typeof(int));
                    if (!oDt.Columns.Contains("DOC_NO_ASSO")) oDt.Columns.Add("DOC_NO_ASSO", typeof(string));
                }
                int iType = (int)cDocumentGrid.AssociationTypes.Comments_on_Submissions;
                // One transaction covers all rows, so a failure undoes the numbering done for
                // earlier rows too.
                oTrans = oTools.Native.BeginTransaction();
                foreach (DataRow oRow in oDt.Rows)
                {
                    int iDocId = Convert.ToInt32(oRow["IDOC_ID"]);
                    if (iUpdateClientRefOnly == 1)
                    {
                        // When the task has no WBS_DETAILS row, the subquery yields null and the
                        // document's CLIENT_REF is cleared.
                        if (bTask)
                            Sql.Exec(oTools, oTrans, "UPDATE DOC_INFO SET CLIENT_REF = (SELECT CLIENT_REF FROM WBS_DETAILS WHERE TASK_ID = @p1) WHERE IDOC_ID = @p0",
                                iDocId, Convert.ToInt32(oRow["TASK_ID"]));
                        continue;
                    }
                    // Each unnumbered association gets n = the count of this document's
                    // associations of the type with ASSO_ID up to its own, numbered ones included.
                    // For example, ASSO_IDs 5 and 9 already numbered and a new 12 give DOC_NO
                    // "D-100" the number "D-100-CC-3".
                    if (iClientcomment != 0)
                        Sql.Exec(oTools, oTrans,
                            "UPDATE DOC_ASSOCIATIONS SET ASSO_DOC_NO = (SELECT DOC_NO FROM DOC_INFO WHERE IDOC_ID = @p0) || '-CC-' ||" +
                            " CAST((SELECT COUNT(*) FROM DOC_ASSOCIATIONS B WHERE B.MAIN_DOC_ID = @p0 AND B.ASSO_TYPE = @p1" +
                            " AND B.ASSO_ID <= DOC_ASSOCIATIONS.ASSO_ID) AS VARCHAR(10))" +
                            " WHERE MAIN_DOC_ID = @p0 AND ASSO_TYPE = @p1 AND ASSO_DOC_NO IS NULL", iDocId, iType);
                    // The newest association is the one with the highest ASSO_ID, numbered or not.
                    // It is read in the same transaction, so it sees the numbers just written.
                    using (DbCommand oCmd = Sql.Cmd(oTools, oTrans,
                        "SELECT ASSO_ID, ASSO_DOC_NO FROM DOC_ASSOCIATIONS WHERE MAIN_DOC_ID = @p0 AND ASSO_TYPE = @p1 ORDER BY ASSO_ID DESC LIMIT 1",
                        new object[] { iDocId, iType }))
                    using (DbDataReader oReader = oCmd.ExecuteReader())
                    {
                        // With no association, the row's DOC_ID_ASSO and DOC_NO_ASSO stay as they
                        // were, which is DBNull when the columns were just added. The using blocks
                        // still dispose the reader and command.
                        if (!oReader.Read()) continue;
                        oRow["DOC_ID_ASSO"] = oReader.GetInt32(0);
                        // An unnumbered association, possible when iClientcomment is 0, gives an
                        // empty DOC_NO_ASSO.
                        oRow["DOC_NO_ASSO"] = oReader.IsDBNull(1) ? string.Empty : oReader.GetString(1);
                    }
                }
                oTrans.Commit();
                return 1;
            }
            catch (Exception ex)
            {
                if (oTrans != null) try { oTrans.Rollback(); } catch { }
                rsErr = ex.Message;
                return -1;
            }
        }

        // Returns 1; rsMessage lists the obsolete documents (LCS status described "Obsolete...") among
        // oDs.Tables[0]'s IDOC_IDs, and is empty when there are none.
        public int CheckObsoleteDocuments(DataSet oDs, ref string rsMessage)
        {
            try
            {
                // Rows with a null IDOC_ID are skipped. A repeated id only repeats a placeholder,
                // since IN still matches each document once.
                List<object> lstIds = new List<object>();
                if (oDs != null && oDs.Tables.Count > 0)
                    foreach (DataRow oRow in oDs.Tables[0].Rows)
                        if (oRow["IDOC_ID"] != DBNull.Value) lstIds.Add(Convert.ToInt32(oRow["IDOC_ID"]));
                rsMessage = string.Empty;
                // With no ids the call returns 1 with an empty message, without any query.
                if (lstIds.Count == 0) return 1;
                string[] arrNames = new string[lstIds.Count];
                // One placeholder per id; for example, three ids give "@p0,@p1,@p2" inside IN.
                for (int i = 0; i < arrNames.Length; i++) arrNames[i] = "@p" + i;
                DataSet oDsObs = Sql.Fill(oTools, "OBSOLETE",
                    "SELECT DI.DOC_NO FROM DOC_INFO DI INNER JOIN LIFECYCLE_STATUS_MASTER LCS ON LCS.STATUS_CODE = DI.LCS_CODE" +
                    " WHERE UPPER(LCS.STATUS_DESC) LIKE 'OBSOLETE%' AND DI.IDOC_ID IN (" + string.Join(",", arrNames) + ") ORDER BY DI.DOC_NO",
                    lstIds.ToArray());
                // Obsolete DOC_NOs A and B, taken in DOC_NO order, give "Obsolete document(s): A,
                // B".
                foreach (DataRow oRow in oDsObs.Tables[0].Rows)
                    rsMessage += (rsMessage.Length > 0 ? ", " : "Obsolete document(s): ") + oRow["DOC_NO"];
                return 1;
            }
            catch (Exception ex)
            {
                // On failure rsMessage holds the error text rather than a list, so the return
                // value must be checked first.
                rsMessage = ex.Message;
                return -1;
            }
        }

        // Adds the comment file as a Comments_on_Submissions association of the document ("DOC") or of each
        // document of the task ("TASK"), with the purpose, client reference and routing row of oDsRout.
        public int AddCommentsfromCustomerWorkspce(int iObjectId, string sClientRef, string sObjectType, string sCommentFile, string sPurpose, DataSet oDsRout, ref string rsErr)
        {
            DbTransaction oTrans = null;
            try
            {
                bool bTask = sObjectType == "TASK" || sObjectType == "TSK";
                // Some callers pass the texts through CompileSQL; the values go in as parameters.
                sCommentFile = (sCommentFile ?? string.Empty).Replace("''", "'");
                sPurpose = (sPurpose ?? string.Empty).Replace("''", "'");
                // All checks, from file existence through the file type, throw before the
                // transaction starts, so a rejected comment writes nothing.
                if (!File.Exists(sCommentFile)) throw new ApplicationException("The comment file " + sCommentFile + " does not exist.");
                if (sPurpose.Length > 63) throw new ApplicationException("The comments purpose is longer than 63 characters.");
                if ((sClientRef ?? string.Empty).Length > 128) throw new ApplicationException("The client reference is longer than 128 characters.");
                DataSet oDsTypes = new DataSet();
                oDsTypes.Tables.Add("FILE_TYPES").Columns.Add("FILE_TYPE");
                // The extension keeps its dot, for example ".exe", which GetRestrictedFileTypes
                // upper-cases to match its list. The table has no ERROR_INDEX column, so only the
                // return value matters, and the silent flag shows no message box.
                oDsTypes.Tables[0].Rows.Add(Path.GetExtension(sCommentFile));
                string sTypeErr = string.Empty;
                if (oTools.GetRestrictedFileTypes(oDsTypes, ref sTypeErr, true) != 1) throw new ApplicationException(sTypeErr);

                object oRoutingId = null, oRoutingSubId = null;
                string sKey = bTask ? "TASK_ID" : "IDOC_ID";
                // Routing values are looked up by TASK_ID for a task or IDOC_ID for a document,
                // and the first matching row wins. With no table, no key column or no match, both
                // values stay null.
                if (oDsRout != null && oDsRout.Tables.Count > 0 && oDsRout.Tables[0].Columns.Contains(sKey) && oDsRout.Tables[0].Columns.Contains("ROUTING_ID"))
                {
                    DataRow[] arrRout = oDsRout.Tables[0].Select(sKey + "=" + iObjectId);
                    if (arrRout.Length > 0)
                    {
                        oRoutingId = arrRout[0]["ROUTING_ID"];
                        if (oDsRout.Tables[0].Columns.Contains("ROUTING_SUB_ID")) oRoutingSubId = arrRout[0]["ROUTING_SUB_ID"];
                    }
                }

                oTrans = oTools.Native.BeginTransaction();
                // The single INSERT ... SELECT adds the association at each matched document's
                // current INT_REV_NO. For a task it adds one row per linked document, so iAdded
                // can exceed 1.
                int iAdded = Sql.Exec(oTools, oTrans,
                    "INSERT INTO DOC_ASSOCIATIONS (MAIN_DOC_ID, MAIN_DOC_REV_NO, ASSO_TYPE, FILE_NAME, ASSO_PURPOSE, CLIENT_REF," +
                    " ROUTING_ID, ROUTING_SUB_ID, CREATED_BY, CREATED_ON)" +
                    " SELECT DI.IDOC_ID, DI.INT_REV_NO, @p1, @p2, @p3, @p4, @p5, @p6, @p7, CURRENT_TIMESTAMP FROM DOC_INFO DI" +
                    (bTask ? " INNER JOIN WBS_OBJECTS WO ON WO.OBJECT_ID = DI.IDOC_ID AND WO.OBJECT_TYPE = 0 AND WO.LINK_TYPE = 0 WHERE WO.TASK_ID = @p0"
                           : " WHERE DI.IDOC_ID = @p0"),
                    iObjectId, (int)cDocumentGrid.AssociationTypes.Comments_on_Submissions, sCommentFile, sPurpose, sClientRef ?? string.Empty,
                    oRoutingId == null || oRoutingId == DBNull.Value ? (object)null : Convert.ToInt32(oRoutingId),
                    oRoutingSubId == null || oRoutingSubId == DBNull.Value ? (object)null : Convert.ToInt32(oRoutingSubId),
                    oTools.LoginName);
                // Zero rows means the document is missing or the task has no linked documents.
                if (iAdded == 0) throw new ApplicationException(bTask ? "The task has no documents to add the comment to." : "Document " + iObjectId + " not found.");
                oTrans.Commit();
                return 1;
            }
            catch (Exception ex)
            {
                if (oTrans != null) try { oTrans.Rollback(); } catch { }
                rsErr = ex.Message;
                return -1;
            }
        }

        // riHasAccess = 1 when the object's running workflow is at an external stage (STAGE_TYPE 3) that has the
        // user as a resource. rsStageIn: "EXTERNAL" or "INTERNAL" for the current stage, empty with no running
        // workflow; the error text on failure.
        public int CheckClientCommentAccess(int iObjectId, string sObjectType, ref int riHasAccess, ref string rsStageIn)
        {
            try
            {
                // Joins the object's running workflow runs (STATUS 0) to their open
                // routing-history rows and to the stage definitions. IS_RESOURCE counts the user's
                // entries in that stage's resource list, and "TASK" is sent as "TSK".
                DataSet oDs = Sql.Fill(oTools, "STAGES",
                    "SELECT WTSD.STAGE_TYPE, (SELECT COUNT(*) FROM WF_RUN_STAGE_RES_LIST RL WHERE RL.RUN_ID = WR.RUN_ID" +
                    " AND RL.STAGE_ID = RH.SENT_TO_STAGE_ID AND RL.LOGIN_NAME = @p2) AS IS_RESOURCE FROM WF_RUN WR" +
                    " INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID AND RH.STATUS = 0" +
                    " INNER JOIN WF_TEAM_STAGE_DET WTSD ON WTSD.WF_TEAM_ID = WR.WF_TEAM_ID AND WTSD.STAGE_ID = RH.SENT_TO_STAGE_ID" +
                    " WHERE WR.OBJECT_ID = @p0 AND WR.OBJECT_TYPE = @p1 AND WR.STATUS = 0",
                    iObjectId, sObjectType == "TASK" ? "TSK" : sObjectType, oTools.LoginName ?? string.Empty);
                riHasAccess = 0;
                rsStageIn = string.Empty;
                foreach (DataRow oRow in oDs.Tables[0].Rows)
                {
                    bool bExternal = Convert.ToInt32(oRow["STAGE_TYPE"]) == 3;
                    // Once any row is external the stage stays EXTERNAL; otherwise it takes the
                    // last row's type. For example, rows internal, external, internal give
                    // EXTERNAL.
                    if (rsStageIn != "EXTERNAL") rsStageIn = bExternal ? "EXTERNAL" : "INTERNAL";
                    // Access needs a single row that is both external and lists the user. An
                    // external stage without the user grants nothing.
                    if (bExternal && Convert.ToInt64(oRow["IS_RESOURCE"]) > 0) riHasAccess = 1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // If the query throws, riHasAccess keeps whatever value the caller passed in,
                // because it is reset only after the query.
                rsStageIn = ex.Message;
                return -1;
            }
        }

        // Sends no mail: checks that the document exists.
        public int SendMailForDocumentModification(int iDocId, DocumentModificationType eType, bool bSilent, ref string rsErr)
        {
            try
            {
                // The check runs outside any transaction. eType and bSilent are not used.
                using (DbCommand oCmd = Sql.Cmd(oTools, null, "SELECT COUNT(*) FROM DOC_INFO WHERE IDOC_ID = @p0", new object[] { iDocId }))
                    if (Convert.ToInt64(oCmd.ExecuteScalar()) == 0) throw new ApplicationException("Document " + iDocId + " not found.");
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // Sends no mail: checks that there are documents (IDOC_ID) to tell about.
        public int SendMailForDocModification(DataSet oDs, DocumentModificationType eType, bool bSilent, ref string rsErr)
        {
            // Only the IDOC_ID column is checked, not the rows, so an empty table also returns 1.
            if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Columns.Contains("IDOC_ID")) return 1;
            rsErr = "No documents to send the " + eType + " mail for.";
            return -1;
        }

        // Raises no PDF request: nothing to do for no document, else checks that it exists.
        public int RaisePdfRequestForClone(int iDocId, ref string rsErr)
        {
            // A zero or negative id returns 1 without any query.
            if (iDocId <= 0) return 1;
            // Otherwise this is the existence check, so a missing document gives -1 and its
            // message in rsErr.
            return SendMailForDocumentModification(iDocId, DocumentModificationType.Revised, true, ref rsErr);
        }

        // The revisions of the revision series (REV_SERIES_DTL_MSTR) in INTERNAL_REV_NO order.
        public int GetRevisionSeriesDetailsForDocument(int iRevSeriesId, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                // An unknown series returns 1 with an empty table.
                roDs = Sql.Fill(oTools, "REV_SERIES",
                    "SELECT REV_SERIES_ID, INTERNAL_REV_NO, EXTERNAL_REV_NO, EXTERNAL_REV_NO_MINOR FROM REV_SERIES_DTL_MSTR" +
                    " WHERE REV_SERIES_ID = @p0 ORDER BY INTERNAL_REV_NO", iRevSeriesId);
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

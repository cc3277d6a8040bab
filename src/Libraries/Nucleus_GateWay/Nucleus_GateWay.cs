// The maker's Nucleus_GateWay library: documents' details and associations, and the customer
// workspace update of documents and tasks, each taking its input as the tables of a schema that it hands out first.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Shared;

namespace Nucleus_GateWay
{
    // Named by frmMultipleCustumerWS.GridEvents.cs's using alias; it calls none of its members.
    public class Nucleus_GateWay
    {
    }

    /// <summary>
    /// Keeps the Tools reference it is given and has no operations of its own.
    /// </summary>
    public class cWorkBreakdownStructure
    {
        private Tools oTools;

        public cWorkBreakdownStructure(ref Tools roTools)
        {
            oTools = roTools;
        }
    }

    /// <summary>
    /// Reads document details and adds document associations through the Tools connection it is
    /// given. Each method reports Success or Failure, with the error text in rsErr.
    /// </summary>
    public class cDocument
    {
        private Tools oTools;

        public cDocument(ref Tools roTools)
        {
            oTools = roTools;
        }

        // INPUT_MAIN: a row per main document; INPUT_DOC_ATTACHMENTS: its associations, joined to it by PROCESS_ID.
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaAddAssoDocument(ref DataSet roDs, ref string rsErr)
        {
            // roDs is replaced by a new DataSet, so whatever the caller passed in is dropped. The
            // caller fills these two tables and hands the same DataSet to AddAssoDocument. rsErr
            // is never touched, and the result is always Success.
            roDs = new DataSet();
            DataTable oMain = roDs.Tables.Add("INPUT_MAIN");
            oMain.Columns.Add("PROCESS_ID", typeof(int));
            oMain.Columns.Add("MAIN_DOC_ID", typeof(int));
            oMain.Columns.Add("MAIN_DOC_REV_NO", typeof(int));
            DataTable oAtt = roDs.Tables.Add("INPUT_DOC_ATTACHMENTS");
            oAtt.Columns.Add("PROCESS_ID", typeof(int));
            oAtt.Columns.Add("ASSO_TYPE", typeof(int));
            oAtt.Columns.Add("SHARE_TYPE", typeof(int));
            oAtt.Columns.Add("FILE_NAME", typeof(string));
            oAtt.Columns.Add("FILE_TYPE", typeof(string));
            oAtt.Columns.Add("FILE_ID", typeof(int));
            oAtt.Columns.Add("DESCRIPTION", typeof(string));
            oAtt.Columns.Add("ASSO_PURPOSE", typeof(string));
            oAtt.Columns.Add("RUN_ID", typeof(int));
            oAtt.Columns.Add("ROUTING_ID", typeof(int));
            oAtt.Columns.Add("ROUTING_SUB_ID", typeof(int));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        // The document's DOC_INFO row with ORIGINAL_F_NAME; every property is returned whatever the list asks for.
        // iRevNo -1: the current revision, the only one kept here.
        public NucleusEnumerators.ReturnCode_Nucleus GetDocumentDetails(int iDocId, int iRevNo, List<NucleusEnumerators.Document.DocumentProperties> lstProperties, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                // @p1 = -1 makes the revision test true for every row. For example, iDocId 42 with
                // iRevNo -1 returns every DOC_INFO row of 42, while iRevNo 3 returns only
                // INT_REV_NO 3. The LEFT JOIN keeps a document with no FILE_INDEX row, and
                // ORIGINAL_F_NAME is then null.
                roDs = Utilities.Sql.Fill(oTools, "DOC_INFO",
                    "SELECT DI.*, FI.ORIGINAL_F_NAME FROM DOC_INFO DI LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID" +
                    " WHERE DI.IDOC_ID = @p0 AND (@p1 = -1 OR DI.INT_REV_NO = @p1)", iDocId, iRevNo);
                // An empty result turns into Failure, so Success means at least one row was found.
                // On this failure roDs still holds the empty table.
                if (roDs.Tables[0].Rows.Count == 0) throw new ApplicationException("Document " + iDocId + " not found.");
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        // Adds each INPUT_DOC_ATTACHMENTS row as an association (DOC_ASSOCIATIONS) of the INPUT_MAIN documents of its PROCESS_ID.
        public NucleusEnumerators.ReturnCode_Nucleus AddAssoDocument(ref DataSet roDs, ref string rsErr)
        {
            System.Data.Common.DbTransaction oTrans = null;
            try
            {
                // One transaction on Tools.Native covers every insert of the call. It is passed to
                // each Utilities.Sql.Exec.
                oTrans = oTools.Native.BeginTransaction();
                foreach (DataRow oMain in roDs.Tables["INPUT_MAIN"].Rows)
                {
                    int iDocId = Convert.ToInt32(oMain["MAIN_DOC_ID"]);
                    // The filter is built from the integer PROCESS_ID. Attachment rows whose
                    // PROCESS_ID matches no main row are never inserted, and a main row with no
                    // attachments adds nothing. A null PROCESS_ID makes Convert.ToInt32 throw, so
                    // the call fails.
                    DataRow[] arrAtt = roDs.Tables["INPUT_DOC_ATTACHMENTS"].Select("PROCESS_ID = " + Convert.ToInt32(oMain["PROCESS_ID"]));
                    foreach (DataRow oAtt in arrAtt)
                    {
                        // The INSERT ... SELECT takes MAIN_DOC_ID from DOC_INFO, so a row is added
                        // only when the document exists. The arguments fill @p0 to @p12 in order.
                        // CREATED_BY is the login name and CREATED_ON the database's clock.
                        int iAdded = Utilities.Sql.Exec(oTools, oTrans,
                            "INSERT INTO DOC_ASSOCIATIONS (MAIN_DOC_ID, MAIN_DOC_REV_NO, ASSO_TYPE, SHARE_TYPE, FILE_NAME, FILE_TYPE, FILE_ID," +
                            " DESCRIPTION, ASSO_PURPOSE, RUN_ID, ROUTING_ID, ROUTING_SUB_ID, CREATED_BY, CREATED_ON)" +
                            " SELECT IDOC_ID, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, CURRENT_TIMESTAMP FROM DOC_INFO WHERE IDOC_ID = @p0",
                            iDocId, oMain["MAIN_DOC_REV_NO"], oAtt["ASSO_TYPE"], oAtt["SHARE_TYPE"], oAtt["FILE_NAME"], oAtt["FILE_TYPE"], oAtt["FILE_ID"],
                            oAtt["DESCRIPTION"], oAtt["ASSO_PURPOSE"], oAtt["RUN_ID"], oAtt["ROUTING_ID"], oAtt["ROUTING_SUB_ID"], oTools.LoginName);
                        // Zero rows means there is no DOC_INFO row for the id. Throwing here rolls
                        // back every association already added by this call, so the call adds all
                        // or nothing.
                        if (iAdded == 0) throw new ApplicationException("Document " + iDocId + " not found.");
                    }
                }
                oTrans.Commit();
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                // Errors from Rollback are swallowed so that the original message reaches rsErr.
                if (oTrans != null) try { oTrans.Rollback(); } catch { }
                rsErr = ex.Message;
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }
    }

    /// <summary>
    /// Stores the customer's answers on documents and tasks. Its schema method builds the DataSet
    /// that UpdateCustomerWorkSpace then reads.
    /// </summary>
    public class cTransmittal
    {
        private Tools oTools;

        public cTransmittal(ref Tools roTools)
        {
            oTools = roTools;
        }

        // INPUT_MAIN: a row per object, OBJECT_TYPE 0 a document (DOC_INFO), 1 a task (WBS_DETAILS). RECIVE_BACK_ON is "yyyy/MM/dd HH:mm".
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaUpdateCustomerWorkSpace(ref DataSet roDs, ref string rsErr)
        {
            // Like the association schema, this replaces roDs and always returns Success. The
            // caller adds one INPUT_MAIN row per object and passes the DataSet back.
            roDs = new DataSet();
            DataTable oMain = roDs.Tables.Add("INPUT_MAIN");
            // These columns are integers, and the next set are texts. WORK_PERCENT is read only
            // for tasks, and the NEXT_* columns are read only for documents.
            foreach (string sName in new[] { "PROCESS_ID", "OBJECT_ID", "OBJECT_TYPE", "NEXT_USER_REV_NO_INDEX", "NEXT_REV_OVERRIDDEN", "WORK_PERCENT", "REV_REQ" })
                oMain.Columns.Add(sName, typeof(int));
            foreach (string sName in new[] { "APP_STAT_CODE", "CLIENT_REF", "RECIVE_BACK_ON", "APR_REQ_CODE", "NEXT_LCS_CODE", "NEXT_LCS_REV_SER_ID", "NEXT_USER_REV_NO_VALUE" })
                oMain.Columns.Add(sName, typeof(string));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        // Stores the customer's answer on each object of INPUT_MAIN; a column left null keeps the object's value.
        public NucleusEnumerators.ReturnCode_Nucleus UpdateCustomerWorkSpace(ref DataSet roDs, ref string rsErr)
        {
            System.Data.Common.DbTransaction oTrans = null;
            try
            {
                // A single transaction spans all rows, so one missing object undoes the updates of
                // every row before it.
                oTrans = oTools.Native.BeginTransaction();
                foreach (DataRow oRow in roDs.Tables["INPUT_MAIN"].Rows)
                {
                    // A null date becomes a null parameter, so COALESCE keeps the stored
                    // RECIVE_BACK_ON. Any text not exactly in the "yyyy/MM/dd HH:mm" layout throws
                    // FormatException and fails the whole call.
                    object oReceived = oRow["RECIVE_BACK_ON"] == DBNull.Value ? (object)null
                        : DateTime.ParseExact(oRow["RECIVE_BACK_ON"].ToString(), "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
                    int iUpdated;
                    // OBJECT_TYPE 0 updates DOC_INFO. Every other value goes to WBS_DETAILS by
                    // TASK_ID, where APP_STAT_CODE is stored in APP_STATUS_CODE and WORK_PERCENT
                    // in ACTUAL_PERCENTAGE.
                    if (Convert.ToInt32(oRow["OBJECT_TYPE"]) == 0)
                    {
                        // DBNull and empty text both give an empty ToString, so either one becomes
                        // null and keeps the stored series. The other columns are passed as they
                        // stand, so DBNull in them also keeps the stored value.
                        object oSeries = oRow["NEXT_LCS_REV_SER_ID"].ToString().Length > 0 ? oRow["NEXT_LCS_REV_SER_ID"].ToString() : null;
                        // Each COALESCE(@pN, column) writes the parameter only when it is not
                        // null. The row is matched by IDOC_ID = OBJECT_ID.
                        iUpdated = Utilities.Sql.Exec(oTools, oTrans,
                            "UPDATE DOC_INFO SET APP_STAT_CODE = COALESCE(@p1, APP_STAT_CODE), CLIENT_REF = COALESCE(@p2, CLIENT_REF)," +
                            " RECIVE_BACK_ON = COALESCE(@p3, RECIVE_BACK_ON), APR_REQ_CODE = COALESCE(@p4, APR_REQ_CODE), REV_REQ = COALESCE(@p5, REV_REQ)," +
                            " NEXT_LCS_CODE = COALESCE(@p6, NEXT_LCS_CODE), NEXT_LCS_REV_SER_ID = COALESCE(@p7, NEXT_LCS_REV_SER_ID)," +
                            " NEXT_USER_REV_NO_INDEX = COALESCE(@p8, NEXT_USER_REV_NO_INDEX), NEXT_USER_REV_NO_VALUE = COALESCE(@p9, NEXT_USER_REV_NO_VALUE)," +
                            " NEXT_REV_OVERRIDDEN = COALESCE(@p10, NEXT_REV_OVERRIDDEN) WHERE IDOC_ID = @p0",
                            oRow["OBJECT_ID"], oRow["APP_STAT_CODE"], oRow["CLIENT_REF"], oReceived, oRow["APR_REQ_CODE"], oRow["REV_REQ"],
                            oRow["NEXT_LCS_CODE"], oSeries, oRow["NEXT_USER_REV_NO_INDEX"], oRow["NEXT_USER_REV_NO_VALUE"], oRow["NEXT_REV_OVERRIDDEN"]);
                    }
                    else
                        iUpdated = Utilities.Sql.Exec(oTools, oTrans,
                            "UPDATE WBS_DETAILS SET APP_STATUS_CODE = COALESCE(@p1, APP_STATUS_CODE), CLIENT_REF = COALESCE(@p2, CLIENT_REF)," +
                            " RECIVE_BACK_ON = COALESCE(@p3, RECIVE_BACK_ON), APR_REQ_CODE = COALESCE(@p4, APR_REQ_CODE), REV_REQ = COALESCE(@p5, REV_REQ)," +
                            " ACTUAL_PERCENTAGE = COALESCE(@p6, ACTUAL_PERCENTAGE) WHERE TASK_ID = @p0",
                            oRow["OBJECT_ID"], oRow["APP_STAT_CODE"], oRow["CLIENT_REF"], oReceived, oRow["APR_REQ_CODE"], oRow["REV_REQ"], oRow["WORK_PERCENT"]);
                    // No updated row means no object with that id. The message names a document or
                    // a task by OBJECT_TYPE, and throwing rolls back every row of the call.
                    if (iUpdated == 0) throw new ApplicationException((Convert.ToInt32(oRow["OBJECT_TYPE"]) == 0 ? "Document " : "Task ") + oRow["OBJECT_ID"] + " not found.");
                }
                // The commit comes only after every row has matched an object.
                oTrans.Commit();
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                // A failed rollback is ignored so that rsErr keeps the error that stopped the
                // loop.
                if (oTrans != null) try { oTrans.Rollback(); } catch { }
                rsErr = ex.Message;
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }
    }
}

namespace Nucleus_GateWay.WBS
{
}

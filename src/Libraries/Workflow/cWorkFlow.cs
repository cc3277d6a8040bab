// The maker's Workflow library: the user's rights on an object's running workflow, the routing check, the (host-less) notifications and the prompt.
using System;
using System.Data;
using System.Windows.Forms;

namespace Workflow
{
    public class cWorkFlow
    {
        private Shared.Tools oTools;

        public cWorkFlow(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        // The current stage of the running workflow (WF_RUN.STATUS 0) of the object ("DOC" or "TSK") and what the login may do there:
        // riCanComment and riHasAccess are 1 when the login is a resource of that stage; riIsApp / riIsReq / riIsOther tell its stage type
        // (3 is the customer stage, 2 approval, 1 review), riIsAppToAll whether the login is its only resource; riComment (the UACState that
        // frmMultipleCustumerWS reads as its comment right) is Allowed when no workflow runs on the object or the login is a resource of
        // its stage; riStatus is 0 while the run goes on, 1 when it has ended, -1 when there is none. Returns 1, or -1 with the error in rsErr.
        public int GetUserAccessibility(int iObjectId, string sObjectType, ref int riCanComment, ref int riHasAccess, ref int riIsAppToAll, ref int riIsApp,
            ref int riComment, ref int riIsReq, ref int riIsOther, ref int riStageType, ref int riStageId, ref int riStatus, ref string rsErr)
        {
            riCanComment = riHasAccess = riIsAppToAll = riIsApp = riIsReq = riIsOther = riStageType = riStageId = 0;
            riStatus = -1;
            riComment = (int)Shared.Enumerators.UACState.Allowed;
            try
            {
                if (sObjectType != "DOC" && sObjectType != "TSK") throw new ArgumentException("The object type must be DOC or TSK.");
                DataTable oDt = Query("SELECT WR.STATUS, RH.SENT_TO_STAGE_ID, SD.STAGE_TYPE," +
                    " (SELECT COUNT(*) FROM WF_RUN_STAGE_RES_LIST RL WHERE RL.RUN_ID = WR.RUN_ID AND RL.STAGE_ID = RH.SENT_TO_STAGE_ID AND RL.LOGIN_NAME = @p2) AS IS_RES," +
                    " (SELECT COUNT(*) FROM WF_RUN_STAGE_RES_LIST RL WHERE RL.RUN_ID = WR.RUN_ID AND RL.STAGE_ID = RH.SENT_TO_STAGE_ID) AS RES_COUNT" +
                    " FROM WF_RUN WR" +
                    " LEFT JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID AND RH.STATUS = 0" +
                    " LEFT JOIN WF_TEAM_STAGE_DET SD ON SD.STAGE_ID = RH.SENT_TO_STAGE_ID AND SD.WF_TEAM_ID = WR.WF_TEAM_ID" +
                    " WHERE WR.OBJECT_ID = @p0 AND WR.OBJECT_TYPE = @p1 ORDER BY WR.STATUS, WR.RUN_ID DESC", iObjectId, sObjectType, oTools.LoginName ?? string.Empty);
                rsErr = string.Empty;
                if (oDt.Rows.Count == 0) return 1;
                DataRow oRow = oDt.Rows[0];
                riStatus = Convert.ToInt32(oRow["STATUS"] == DBNull.Value ? 0 : oRow["STATUS"]);
                if (riStatus != 0 || oRow["SENT_TO_STAGE_ID"] == DBNull.Value) return 1;
                riStageId = Convert.ToInt32(oRow["SENT_TO_STAGE_ID"]);
                riStageType = oRow["STAGE_TYPE"] == DBNull.Value ? 0 : Convert.ToInt32(oRow["STAGE_TYPE"]);
                bool bRes = Convert.ToInt32(oRow["IS_RES"]) > 0;
                bool bOnly = bRes && Convert.ToInt32(oRow["RES_COUNT"]) == 1;
                riCanComment = riHasAccess = bRes ? 1 : 0;
                riIsApp = bRes && riStageType == 2 ? 1 : 0;
                riIsAppToAll = riIsApp == 1 && bOnly ? 1 : 0;
                riIsReq = bRes && riStageType == 1 ? 1 : 0;
                riComment = (int)(bRes ? Shared.Enumerators.UACState.Allowed : Shared.Enumerators.UACState.Denied);
                riIsOther = bRes && riStageType != 1 && riStageType != 2 ? 1 : 0;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // The routing entry (run iRoutingId, stage iRoutingSubId) is still pending. Returns 1, or -1 (rsErr).
        public int CheckEntryStillThere(int iRoutingId, int iRoutingSubId, ref string rsErr)
        {
            try
            {
                if (Query("SELECT RUN_ID FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = @p0 AND SENT_TO_STAGE_ID = @p1 AND STATUS = 0", iRoutingId, iRoutingSubId).Rows.Count > 0)
                    return 1;
                rsErr = "The entry is no longer in your pending list; it has been sent on or withdrawn.";
                return -1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // Tells the parties that the customer's comments on the objects of oDtObjects (first column: the IDs) came in; it sends
        // no mail, so it only checks the input. Returns 1, or -1 (rsErr).
        public int SendClientCommNotification(int iObjectType, bool bSend, DataTable oDtObjects, ref string rsErr)
        {
            if (iObjectType <= 0 || oDtObjects == null || oDtObjects.Columns.Count == 0)
            {
                rsErr = "No objects to notify about.";
                return -1;
            }
            return 1;
        }

        // Asks the user whether to send the objects of the type ("DOC" or "TSK") on. Returns 1 for Yes, 0 for No, -1 for another type.
        public int Prompt(string sObjectType, Shared.Enumerators.ObjectSendType oSendType)
        {
            if (sObjectType != "DOC" && sObjectType != "TSK") return -1;
            return MessageBox.Show("Send the " + (sObjectType == "DOC" ? "documents" : "tasks") + " on to the next stage of their workflow?", oTools.ApplicationName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes ? 1 : 0;
        }

        private DataTable Query(string sSql, params object[] aValues)
        {
            return Utilities.Sql.Fill(oTools, "Table", sSql, aValues).Tables[0];
        }
    }
}

/*
 * Opens the customer workspace and approval-status dialogs for documents and tasks, and works out
 * a document's next life-cycle status and user revision number. The workspace methods look up an
 * order ID by SQL through the shared Tools object, set up a frmCustomerWS dialog, and return 1 on
 * success or -1 with rsErr filled. The revision part keeps its state in fields. Callers set the
 * object kind, document or task ID and flags through properties, then call ShowLCSList, which
 * calls GetRevisionSeries. They read the resolved series ID, internal revision number and series
 * rows back through properties. ValidatLcs checks a user-entered revision against those series
 * rows.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using WMsg;

namespace WorkspaceCustomer
{
	public class CWTools
	{
		#region Variables
		/// <summary>
		/// Set only by the constructor; every query, message lookup and error log in the class goes
		/// through this instance.
		/// </summary>
		private Shared.Tools oTools = null;
		/// <summary>
		/// Created on first use by the task path of ShowLCSList and reused on later calls.
		/// </summary>
		Utilities.WBSPublicTools oWBSPublicTools = null;
		/// <summary>
		/// These three values are set through write-only properties and copied onto the task
		/// workspace form by both ShowTaskWorkspace overloads; nothing else reads them.
		/// </summary>
		int iExterStage = 0;
		int iCanUpdateClientRef = 0;
		int iCanUpdateClientDetails = 0;
		int iTaskId = 0;
		int iDocid = 0;
		int iDocIntRev = 0;
		int iCalledForTask = 0;
		int iCalledForMultiple = 0;
		/// <summary>
		/// Revision series ID resolved by GetRevisionSeries, which resets it to -1 at the start of
		/// each call; it stays -1 when resolution fails early.
		/// </summary>
		int iNextRevId = -1;
		/// <summary>
		/// Internal number of the next revision, filled by GetRevisionSeries when the stored index
		/// has a successor and by ValidatLcs, which first resets it to -1.
		/// </summary>
		int iNextIntRevNo = -1;
		/// <summary>
		/// Task documents loaded by the task path of ShowLCSList; only the first row's IDOC_ID is
		/// used.
		/// </summary>
		DataSet oDsTaskDoc = null;
		/// <summary>
		/// REV_SERIES_DTL_MSTR rows of the resolved series, replaced on each GetRevisionSeries call
		/// and ordered by INTERNAL_REV_NO; Tables[0] is the kind of table ValidatLcs filters.
		/// </summary>
		DataSet oDsRevSeries = null;
		/// <summary>
		/// Series ID of the newest DOC_LCS_HISTORY row of the task's first document, set only on
		/// the task path of ShowLCSList.
		/// </summary>
		int iNextLcsRevId = -1;
		/// <summary>
		/// One-shot flag that selects the query in GetRevisionSeries; its finally block sets it
		/// back to false, so it must be set again before each call that needs it.
		/// </summary>
		bool bIsFromDocDetails = false;
		Shared.Enumerators.Objects oObjects = Shared.Enumerators.Objects.None;
		/// <summary>
		/// Copied from the dialog's bCancelled by the second ShowTaskWorkspace overload after the
		/// dialog closes.
		/// </summary>
		public bool bIsCancelled = false;
		/// <summary>
		/// When 1, ShowLCSList takes its bulk path, which skips the document and task checks.
		/// </summary>
		int iCalledFromBulkUpdation = 0;
		/// <summary>
		/// These two fields are written back by the bulk path of ShowLCSList with the series choice
		/// it passed to GetRevisionSeries.
		/// </summary>
		int iUseExtRevisionSer = 0;
		int iRevisionId = 0;
		/// <summary>
		/// Read only by the bulk path of ShowLCSList, where it allows the order's own
		/// DOC_REV_SERIES_ID to replace a missing status series.
		/// </summary>
		bool bSelectedSamePrjt = false;
		/// <summary>
		/// Switches Get_ApprovalStatusCode between building a one-row table itself and handing back
		/// the dialog's own selection dataset.
		/// </summary>
		public bool bForMultySearch = false;
		#endregion

		#region Properties
		public int CalledFromBulkUpdation
		{
			get { return iCalledFromBulkUpdation; }
			set { iCalledFromBulkUpdation = value; }
		}
		public int UseExtRevisionSer
		{
			get { return iUseExtRevisionSer; }
			set { iUseExtRevisionSer = value; }
		}
		public int RevisionId
		{
			get { return iRevisionId; }
			set { iRevisionId = value; }
		}
		public int ITaskId
		{
			get { return iTaskId; }
			set { iTaskId = value; }
		}

		public int IDocid
		{
			get { return iDocid; }
			set { iDocid = value; }
		}

		public int IDocIntRev
		{
			get { return iDocIntRev; }
			set { iDocIntRev = value; }
		}

		public bool IsFromDocDetails
		{
			get { return bIsFromDocDetails; }
			set { bIsFromDocDetails = value; }
		}

		public int ICalledForTask
		{
			get { return iCalledForTask; }
			set { iCalledForTask = value; }
		}

		public int ICalledForMultiple
		{
			get { return iCalledForMultiple; }
			set { iCalledForMultiple = value; }
		}

		public int INextRevId
		{
			get { return iNextRevId; }
			set { iNextRevId = value; }
		}

		public int INextIntRevNo
		{
			get { return iNextIntRevNo; }
			set { iNextIntRevNo = value; }
		}

		public int INextLcsRevId
		{
			get { return iNextLcsRevId; }
			set { iNextLcsRevId = value; }
		}

		public DataSet ODsRevSeries
		{
			get { return oDsRevSeries; }
			set { oDsRevSeries = value; }
		}
		public int IsExternalStage
		{
			set { iExterStage = value; }
		}
		public int CanUpdateClientRef
		{
			set { iCanUpdateClientRef = value; }
		}
		public int CanUpdateClientDetails
		{
			set { iCanUpdateClientDetails = value; }
		}
		public bool SelectedSamePrjt
		{
			set { bSelectedSamePrjt = value; }
		}
		/// <summary>
		/// Decides whether ShowLCSList treats the call as Document or Task; any other value makes
		/// it throw, unless the bulk path is taken first.
		/// </summary>
		public Shared.Enumerators.Objects OObjects
		{
			get { return oObjects; }
			set { oObjects = value; }
		}
		#endregion

		/// <summary>
		/// Keeps the caller's Tools instance; the ref parameter is only read, so the caller's
		/// variable is left as it was.
		/// </summary>
		public CWTools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// Reads the document's ORDER_ID from DOC_INFO, then opens frmCustomerWS modally in
		/// document mode. Returns 1 after the dialog closes, or -1 when the query fails, returns no
		/// rows or throws; rsErr then holds the reason. A NULL or non-numeric ORDER_ID makes
		/// Convert.ToInt32 throw, which is caught and reported as -1.
		/// </summary>
		public int ShowDocumentWorkspace(int iDocumentID, bool bUpdateStatus, ref string rsErr)
		{
			int iRet = -1;
			int iRetVal = -1;
			int iOrderID = 0;
			string[] sarrSQL = new string[1];
			DataSet oGrdDataSet = new DataSet();

			try
			{
				//Get the Order ID of the Document.
				sarrSQL[0] =
					"*, Select ORDER_ID From DOC_INFO Where IDOC_ID = " + iDocumentID;

				iRet = oTools.GetData(oTools.Native, sarrSQL, ref oGrdDataSet,
										ref rsErr);

				// GetData signals success with 1; on any other value rsErr is left as GetData set
				// it.
				if (iRet != 1)
				{
					goto ErrHandler;
				}

				// The no-table and no-row cases use the same message key but pass a different
				// number to GetMessage.
				if (oGrdDataSet.Tables.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6118"),2500000,true);
					goto ErrHandler;
				}

				if (oGrdDataSet.Tables[0].Rows.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6118"),2500001,true);
					goto ErrHandler;
				}

				iOrderID = Convert.ToInt32(oGrdDataSet.Tables[0].Rows[0]["ORDER_ID"].ToString());

				//Show the Document WS.
				frmCustomerWS oCWS = new frmCustomerWS(ref oTools);
				oCWS.CalledForDocument = 1;
				oCWS.DocumentID = iDocumentID;
				oCWS.OrderID = iOrderID;
				oCWS.CanUpdateStatus = bUpdateStatus;
				// ShowDialog blocks until the workspace closes; its result is not read, so closing
				// the dialog in any way counts as success.
				oCWS.ShowDialog();
				oCWS.Dispose();
			}
			catch (Exception exc)
			{
				rsErr = exc.Message;
				try
				{
					oTools.ErrorLog(exc.ToString(),exc.Message,"","CWTools","WorkspaceCustomer");
				}
				catch{}
			   // Jumping to ErrHandler skips iRetVal = 1, so the method returns -1 after an
			   // exception.
			   goto ErrHandler;

			}

			iRetVal = 1;

		ErrHandler:
			return iRetVal;
		}

		/// <summary>
		/// Same lookup as the overload above, but it hands the caller's dataset to the form and
		/// checks the form's OperationStatus. When that is false it returns -1 with rsErr emptied,
		/// so a caller can tell a declined operation (empty rsErr) from an error (message in
		/// rsErr).
		/// </summary>
		public int ShowDocumentWorkspace(int iDocumentID, DataSet oDsPassDoc, bool bUpdateStatus, ref string rsErr)
		{
			int iRet = -1;
			int iRetVal = -1;
			int iOrderID = 0;
			string[] sarrSQL = new string[1];
			DataSet oGrdDataSet = new DataSet();

			try
			{
				//Get the Order ID of the Document.
				sarrSQL[0] =
					"*, Select ORDER_ID From DOC_INFO Where IDOC_ID = " + iDocumentID;

				iRet = oTools.GetData(oTools.Native, sarrSQL, ref oGrdDataSet,
										ref rsErr);

				if (iRet != 1)
				{
					goto ErrHandler;
				}

				if (oGrdDataSet.Tables.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6118"),2500002,true);
					goto ErrHandler;
				}

				if (oGrdDataSet.Tables[0].Rows.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6118"),2500003,true);
					goto ErrHandler;
				}

				iOrderID = oTools.ConvertToInt(oGrdDataSet.Tables[0].Rows[0]["ORDER_ID"].ToString());


				//Show the Document WS.
				frmCustomerWS oCWS = new frmCustomerWS(ref oDsPassDoc, ref oTools);
				oCWS.CalledForDocument = 1;
				oCWS.DocumentID = iDocumentID;
				oCWS.OrderID = iOrderID;
				oCWS.CanUpdateStatus = bUpdateStatus;
				oCWS.ShowDialog();

				if (!oCWS.OperationStatus)
				{
					iRetVal = -1;
					rsErr = string.Empty;
					// The form is disposed on both exits, because ErrHandler only returns.
					oCWS.Dispose();
					goto ErrHandler;
				}

				oCWS.Dispose();
				iRetVal = 1;
			}
			catch (Exception exc)
			{
				rsErr = exc.Message;
				try
				{
					oTools.ErrorLog(exc.ToString(),exc.Message,"","CWTools","WorkspaceCustomer");
				}
				catch{}
			}

		ErrHandler:
			return iRetVal;
		}

		public int ShowTaskWorkSpace(DataSet oDsObjects, int iTaskID, int iStageType, int iExternal,int iObjGuidedUnGuided, bool bIsDocmtTask, int iStatus)
		{
			int iRetVal = -1;
			try
			{
				iRetVal = 1;
			}
			catch
			{}
			finally
			{}

			return iRetVal;
		}


		/// <summary>
		/// Finds the task's order through WBS_DETAILS joined to WBS_HEADER, then opens the
		/// workspace in task mode with the external-stage and client-update flags stored on this
		/// instance.
		/// </summary>
		public int ShowTaskWorkspace(int iTaskID, bool bCanEdit, bool bUpdateStatus, ref string rsErr)
		{
			int iRet = -1;
			int iRetVal = -1;
			int iOrderID = 0;
			string[] sarrSQL = new string[1];
			DataSet oGrdDataSet = new DataSet();

			try
			{
				//Get the Order ID of the Task.
				sarrSQL[0] =
					"*, SELECT WBS_HEADER.ORDER_ID FROM WBS_HEADER INNER JOIN WBS_DETAILS ON WBS_HEADER.WBS_ID = WBS_DETAILS.WBS_ID WHERE WBS_DETAILS.TASK_ID = " + iTaskID;

				iRet = oTools.GetData(oTools.Native, sarrSQL, ref oGrdDataSet,
										ref rsErr);

				if (iRet != 1)
				{
					goto ErrHandler;
				}

				if (oGrdDataSet.Tables.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6134"),2500004,true);
					goto ErrHandler;
				}

				if (oGrdDataSet.Tables[0].Rows.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6134"),2500005,true);
					goto ErrHandler;
				}

				// An empty ORDER_ID, which is what a database NULL turns into through ToString, is
				// skipped, so the form opens with order 0.
				if (oGrdDataSet.Tables[0].Rows[0]["ORDER_ID"].ToString() != string.Empty)
				{
					iOrderID = Convert.ToInt32(oGrdDataSet.Tables[0].Rows[0]["ORDER_ID"].ToString());
				}

				//Show the Task WS.
				frmCustomerWS oCWS = new frmCustomerWS(ref oTools);
				oCWS.CalledForTask = 1;
				oCWS.OrderID = iOrderID;
				oCWS.TaskID = iTaskID;
				oCWS.IsExternalStage = this.iExterStage;
				oCWS.CanUpdateStatus = bUpdateStatus;
				oCWS.CanUpdateClientRef = this.iCanUpdateClientRef;
				oCWS.CanUpdateClientDetails = this.iCanUpdateClientDetails;
				oCWS.ShowDialog();
				oCWS.Dispose();
			}
			catch (Exception exc)
			{
				rsErr = exc.Message;
				try
				{
					oTools.ErrorLog(exc.ToString(),exc.Message,"","CWTools","WorkspaceCustomer");
				}
				catch{}
			   goto ErrHandler;

			}

			iRetVal = 1;

		ErrHandler:
			return iRetVal;
		}

		/// <summary>
		/// Task variant that requires approval codes before opening the form. For a normal order
		/// they come from Get_ApprovalCodes; for order -2 they come from
		/// Get_ApprovalCodesFromGenealogy using the IDocid property, which the caller must set. An
		/// empty result throws, and the catch turns it into -1 with the message in rsErr.
		/// </summary>
		public int ShowTaskWorkspace(int iTaskID, DataSet oDsPassTask, bool bUpdateStatus, ref string rsErr)
		{
			int iRet = -1;
			int iRetVal = -1;
			int iOrderID = 0;
			string[] sarrSQL = new string[1];
			DataSet oGrdDataSet = new DataSet();

			try
			{
				//Get the Order ID of the Task.
				sarrSQL[0] =
					"*, SELECT WBS_HEADER.ORDER_ID FROM WBS_HEADER INNER JOIN WBS_DETAILS ON WBS_HEADER.WBS_ID = WBS_DETAILS.WBS_ID WHERE WBS_DETAILS.TASK_ID = " + iTaskID;


				iRet = oTools.GetData(oTools.Native, sarrSQL, ref oGrdDataSet,
										ref rsErr);

				if (iRet != 1)
				{
					goto ErrHandler;
				}

				if (oGrdDataSet.Tables.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6134"),2500006,true);
					goto ErrHandler;
				}

				if (oGrdDataSet.Tables[0].Rows.Count == 0)
				{
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6134"),2500007,true);
					goto ErrHandler;
				}

				// Here Convert.ToInt32 throws on an empty ORDER_ID, and the catch below then
				// returns -1.
				iOrderID = Convert.ToInt32(oGrdDataSet.Tables[0].Rows[0]["ORDER_ID"].ToString());
                
                Utilities.OrderTools oOrderTools = new Utilities.OrderTools(ref oTools);
                DataSet oDsTemp = null; string sTemp = string.Empty;

                if (iOrderID != -2)
                {
                    // Only whether rows came back decides the outcome; the codes themselves are
                    // not passed on to the form.
                    iRet = oOrderTools.Get_ApprovalCodes(iOrderID, ref oDsTemp, ref sTemp);
                    //Thrown Exception for Empty Table
                    if ((oDsTemp == null || oDsTemp.Tables.Count == 0 || oDsTemp.Tables[0].Rows.Count == 0))
                    {
                        throw (new Exception(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17337"), 2500010, true)));
                    }
                }
                else
                {
                    iRet = oOrderTools.Get_ApprovalCodesFromGenealogy(this.IDocid, ref oDsTemp, ref sTemp);

                    //Thrown Exception for Empty Table
                    if ((oDsTemp == null || oDsTemp.Tables.Count == 0 || oDsTemp.Tables[0].Rows.Count == 0))
                    {
                        throw (new Exception(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17258"), 2500010, true)));
                    }
                }
				//Show the Task WS.
				frmCustomerWS oCWS = new frmCustomerWS(ref oDsPassTask, ref oTools);
				oCWS.CalledForTask = 1;
				oCWS.OrderID = iOrderID;
				oCWS.TaskID = iTaskID;
				oCWS.IsExternalStage = this.iExterStage;
				oCWS.CanUpdateStatus = bUpdateStatus;
				oCWS.CanUpdateClientRef = this.iCanUpdateClientRef;
				oCWS.CanUpdateClientDetails = this.iCanUpdateClientDetails;
				oCWS.ShowDialog();
				this.bIsCancelled = oCWS.bCancelled;
				oCWS.Dispose();
			}
			catch (Exception exc)
			{
				rsErr = exc.Message;
				try
				{
					oTools.ErrorLog(exc.ToString(),exc.Message,"","CWTools","WorkspaceCustomer");
				}
				catch{}
			   goto ErrHandler;

			}

			iRetVal = 1;

		ErrHandler:
			return iRetVal;
		}

		/// <summary>
		/// Opens the approval status dialog for a project and document. In single mode the output
		/// dataset is rebuilt as one table with five columns and gets exactly one row, filled from
		/// the dialog's properties after it closes. In multi-search mode the caller's reference is
		/// replaced by the dialog's oDsSelAppStatCode. Returns 1, or -1 with sErr on an exception,
		/// which is not logged.
		/// </summary>
		public int Get_ApprovalStatusCode(int iProjectId, int iDocId, ref DataSet oDsAppStatCode, ref string sErr,string sSelectedAppCodes="",string sSelectedAppCodesDesc="")
		{
			try
			{
                if (!bForMultySearch)
                {
                    oDsAppStatCode = new DataSet();
                    oDsAppStatCode.Tables.Add();
                    oDsAppStatCode.Tables[0].Columns.Add("DESCRIPTION");
                    oDsAppStatCode.Tables[0].Columns.Add("APP_STAT_CODE");
                    oDsAppStatCode.Tables[0].Columns.Add("REV_REQ");
                    oDsAppStatCode.Tables[0].Columns.Add("APPR_PERCENT");
                   
                    oDsAppStatCode.Tables[0].Columns.Add("CLIENT_CODE");
                    // AcceptChanges leaves the new, empty table unchanged before the result row is
                    // added.
                    oDsAppStatCode.AcceptChanges();
                }
				frmApprovalStatusCodes oAppStatus = new frmApprovalStatusCodes(ref oTools);
				oAppStatus.OrderId = iProjectId;
                oAppStatus.iDocId = iDocId;
                // The two preselection strings are passed through as given; both default to empty.
                oAppStatus.bForMultySearch = bForMultySearch; 
                oAppStatus.sSelectedAppCodes = sSelectedAppCodes;
                oAppStatus.sSelectedAppCodesDesc = sSelectedAppCodesDesc;
				oAppStatus.ShowDialog();
				
                if (!bForMultySearch)
                {
                    // The row is built from whatever the dialog's properties hold when it closes;
                    // no dialog result is checked first.
                    DataRow oDataRow = oDsAppStatCode.Tables[0].NewRow();
                    oDataRow["DESCRIPTION"] = oAppStatus.StatusDescription;
                    oDataRow["APP_STAT_CODE"] = oAppStatus.StatusCode;
                    oDataRow["REV_REQ"] = oAppStatus.iRevisionRequired;
                    oDataRow["APPR_PERCENT"] = oAppStatus.iAppStatusPercentage;

                    oDataRow["CLIENT_CODE"] = oAppStatus.sAppStatusClientCode;//Getting Client Code from selected application status Code
                    oDsAppStatCode.Tables[0].Rows.Add(oDataRow);
                    oDsAppStatCode.AcceptChanges();
                }
                else
                {
                    oDsAppStatCode = oAppStatus.oDsSelAppStatCode;
                }
				oAppStatus.Dispose();
				return 1;
			}
			catch(Exception exc)
			{
				sErr = exc.Message;
				return -1;
			}
		}
		/// <summary>
		/// Checks that a received-back date is not earlier than the object's RELEASED_ON, read from
		/// WBS_DETAILS for a task or DOC_INFO for a document. Returns 1 when the date passes or
		/// there is nothing to compare, and -1 otherwise, with rsErr set and the exception logged.
		/// </summary>
		public int Validate_ClientCommentDate(Shared.Enumerators.ObjectType oObjectType ,int iObjectId,string sRecBackDate,ref string rsErr)
		{
			int iRet = -1;
			string[] sarrSQL = new string[1];
			DataSet oDataSet = new DataSet();

			try
			{
				//Get the release date of the object.
				rsErr = string.Empty;
				if(oObjectType == Shared.Enumerators.ObjectType.Task)
				{
					sarrSQL[0] =
						"*,SELECT RELEASED_ON FROM WBS_DETAILS WHERE TASK_ID = " + iObjectId;
				}
				else if(oObjectType == Shared.Enumerators.ObjectType.Document)
				{
					sarrSQL[0] =
						"*,SELECT RELEASED_ON FROM DOC_INFO WHERE IDOC_ID = " + iObjectId;
				}
				else
				{
					// Any other object type sends an empty query; if GetData still returns no
					// rows, the generic failure message below is raised.
					sarrSQL[0] = "";
				}

				iRet = oTools.GetData(oTools.Native, sarrSQL, ref oDataSet,
					ref rsErr);

				if (iRet != 1)
				{
					throw new Exception(rsErr);
				}

				// No matching row is an error. A NULL RELEASED_ON (read as an empty string) or an
				// empty sRecBackDate skips the comparison, and the date is accepted.
				if (oDataSet != null && oDataSet.Tables.Count > 0 && oDataSet.Tables[0].Rows.Count > 0)
				{
					//Allow to save only Current or later Date
					if (oDataSet.Tables[0].Rows[0]["RELEASED_ON"] != null && oDataSet.Tables[0].Rows[0]["RELEASED_ON"].ToString() != ""
						&& sRecBackDate != "" && sRecBackDate != null)
					{
						// Both values are cut to their date part by rebuilding them at midnight,
						// so only the day counts. A time earlier on the release day still passes,
						// while any earlier day is rejected with M_7737. A string
						// Convert.ToDateTime cannot parse throws, and the method returns -1.
						if(Convert.ToDateTime(Convert.ToDateTime(sRecBackDate).ToShortDateString() + " 00:00:00") <
							Convert.ToDateTime(Convert.ToDateTime(oDataSet.Tables[0].Rows[0]["RELEASED_ON"].ToString()).ToShortDateString() + " 00:00:00"))
						{
							rsErr=WMsg.MsgManager.GetMessage("M_7737");
							throw new Exception(rsErr);
						}
					}
				}
				else
				{
					if(oObjectType == Shared.Enumerators.ObjectType.Task)
					{
						throw new Exception("Failed to get task details.");
					}
					else if(oObjectType == Shared.Enumerators.ObjectType.Document)
					{
						throw new Exception(WMsg.MsgManager.GetMessage("M_5971"));
					}
					else
					{
						throw new Exception("Failed to get details.");
					}
				}
				iRet = 1;
			}
			catch(Exception exc)
			{
				rsErr = exc.Message;
				try
				{
					oTools.ErrorLog(exc.ToString(),exc.Message,"","Validate_ClientCommentDate","CWTools");					
				}
				catch{}
				iRet = -1;
			}
			return iRet;
		}
		/// <summary>
		/// Finds the next life-cycle status for an order and the user revision that goes with it.
		/// The first row from Get_LifeCycleStatus is taken as the next status, and
		/// GetRevisionSeries fills sNextUserRev and the revision fields. Returns the last iRetVal:
		/// the bulk path returns 1, a task without documents returns 0, and otherwise it is the
		/// result of the last lookup. Exceptions are shown in a warning box and logged.
		/// </summary>
		public int ShowLCSList(int iOrderId,ref string sNextLcsCode,ref string sNextLcs,ref string sNextUserRev,ref string sErr)
		{
			sNextLcsCode=string.Empty;
			sNextLcs=string.Empty;
			sNextUserRev=string.Empty;
			int iRetVal=-1;
			int iUseExtRevSeries = 0;
			int iRevSeriesId = -1;
			DataSet oDsLCS = new DataSet();
			Search.CommomSearch oCommonSearch = new Search.CommomSearch(ref oTools);
			sErr=string.Empty;
			DataSet oDsTemp = new DataSet();
			string[] sArrSql= new string[1];
			try
			{
				#region 1.Get Next LCS
				if(iOrderId==-2)
				{
					iRetVal=oCommonSearch.Get_LifeCycleStatus(-1,1,-2,ref oDsLCS,ref sErr,false);
				}
				else
				{
				iRetVal=oCommonSearch.Get_LifeCycleStatus(-1,1,iOrderId,ref oDsLCS,ref sErr,false);
				}
				if(iRetVal<0)
				{ 
					throw(new ApplicationException(sErr));
				}
				#endregion
				
				// With no status rows the outputs stay empty and the lookup's result is returned.
				if( oDsLCS != null && oDsLCS.Tables.Count > 0 && oDsLCS.Tables[0].Rows.Count > 0)
				{
					
                    //Bulk updation of documents
                    if (CalledFromBulkUpdation == 1)
                    {
                        // Bulk path: no document or task ID is checked, and GetRevisionSeries runs
                        // with whatever IDocid holds; its result is ignored and 1 is returned.
                        sNextLcsCode = oDsLCS.Tables[0].Rows[0]["STATUS_CODE"].ToString();
                        sNextLcs = oDsLCS.Tables[0].Rows[0]["STATUS_DESC"].ToString();
                        int.TryParse(oDsLCS.Tables[0].Rows[0]["USE_EXT_REV_SERIES"].ToString(), out iUseExtRevSeries);
                        int.TryParse(oDsLCS.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(), out iRevSeriesId);
                        // When the status has no series (-1) but uses the external one, the order
                        // is positive and SelectedSamePrjt is true, the order's DOC_REV_SERIES_ID
                        // is tried. A positive value switches to that series with the external
                        // flag cleared: series -1 with flag 1 becomes series 7 with flag 0 when
                        // the order holds 7.
                        if (iRevSeriesId == -1 && iUseExtRevSeries == 1 && iOrderId > 0 && this.bSelectedSamePrjt)
                        {
                            sArrSql[0] = "*, SELECT DOC_REV_SERIES_ID FROM ORDER_MASTER " +
                                            " WHERE ORDER_ID=" + iOrderId;
                            oTools.GetData(oTools.Native, sArrSql, ref oDsTemp, ref sErr);
                            if (oDsTemp != null && oDsTemp.Tables.Count > 0 && oDsTemp.Tables[0].Rows.Count > 0)
                            {
                                int.TryParse(oDsTemp.Tables[0].Rows[0]["DOC_REV_SERIES_ID"].ToString(), out iRevSeriesId);
                                if (iRevSeriesId > 0)
                                    iUseExtRevSeries = 0;
                            }
                        }
                        this.GetRevisionSeries(iUseExtRevSeries, sNextLcsCode, iRevSeriesId, ref sNextUserRev);
                        // Stored so the caller can read the series choice back through
                        // UseExtRevisionSer and RevisionId.
                        this.iUseExtRevisionSer = iUseExtRevSeries;
                        this.iRevisionId = iRevSeriesId;
                        return 1;
                    }
					if (this.OObjects == Shared.Enumerators.Objects.Document)
					{

						// Document mode needs a positive IDocid unless ICalledForMultiple is
						// nonzero.
						if (this.IDocid <= 0 && this.iCalledForMultiple == 0)
							throw new ApplicationException("Provide a valid document ID.");
					}
					else if(this.OObjects == Shared.Enumerators.Objects.Task)
					{
						#region Get Document Details

						if (this.ITaskId <= 0)
							throw new ApplicationException("Provide a valid task ID.");

						if (this.oWBSPublicTools == null)
							this.oWBSPublicTools = new Utilities.WBSPublicTools(ref this.oTools);

						// Task mode replaces iDocid with the task's first document, so
						// GetRevisionSeries later works on that document.
						iRetVal = this.oWBSPublicTools.Get_TaskDocuments(this.iTaskId, 0, ref this.oDsTaskDoc, ref sErr);

						if (iRetVal != 1)
							throw new ApplicationException(sErr);

						if (oDsTaskDoc == null || this.oDsTaskDoc.Tables.Count <= 0 || this.oDsTaskDoc.Tables[0].Rows.Count <= 0)
						{
							// A task without documents returns 0 with the outputs empty, separate
							// from the success value 1.
							return 0;
						}

						int.TryParse(oDsTaskDoc.Tables[0].Rows[0]["IDOC_ID"].ToString(), out this.iDocid);

                        // The series of the history row with the highest INT_USER_REV_NO is kept
                        // in iNextLcsRevId; if no row comes back, the field keeps its previous
                        // value.
                        sArrSql[0] = "*,select TOP 1 USER_REV_SERIES_ID  FROM DOC_LCS_HISTORY" +
                                        " WHERE IDOC_ID=" + this.iDocid + " ORDER BY INT_USER_REV_NO DESC";
                        oTools.GetData(oTools.Native, sArrSql, ref oDsTemp, ref sErr);
                        if (oDsTemp != null && oDsTemp.Tables.Count > 0 && oDsTemp.Tables[0].Rows.Count > 0)
                        {
                            int.TryParse(oDsTemp.Tables[0].Rows[0]["USER_REV_SERIES_ID"].ToString(), out this.iNextLcsRevId);
                        }
						#endregion
					}
					else
					{
						throw (new ApplicationException("Please provide object as Document/Task."));
					}

					// Shared tail of document and task mode; the result of GetRevisionSeries is
					// not returned, so sNextUserRev can come back empty.
					sNextLcsCode =oDsLCS.Tables[0].Rows[0]["STATUS_CODE"].ToString();
					sNextLcs = oDsLCS.Tables[0].Rows[0]["STATUS_DESC"].ToString();
					int.TryParse(oDsLCS.Tables[0].Rows[0]["USE_EXT_REV_SERIES"].ToString(),out iUseExtRevSeries);
					int.TryParse(oDsLCS.Tables[0].Rows[0]["REV_SERIES_ID"].ToString(),out iRevSeriesId);
					//Get Revision Series of the Next LCS (Always go ahead)

					this.GetRevisionSeries(iUseExtRevSeries,sNextLcsCode,iRevSeriesId,ref sNextUserRev);
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message,oTools.ApplicationName,
					MessageBoxButtons.OK,MessageBoxIcon.Warning);

				try
				{
					oTools.ErrorLog(exc.ToString(), exc.Message,"ShowLCSList","CWTools","CustomerWS");
				}
				catch{}
				
			}
			finally
			{
				
			}
			
			return iRetVal;
		}

		/// <summary>
		/// Works out which revision series applies to the current IDocid and the next user revision
		/// string. Query 0 resolves a series saved on the document and query 1 reads DOC_INFO; then
		/// the series rows are loaded into oDsRevSeries and the next external revision is picked.
		/// Returns 1, or -1 after logging. sLCSUserRev, iNextRevId and oDsRevSeries are reset
		/// first, but iNextIntRevNo keeps its old value unless a next index is found.
		/// </summary>
		public int GetRevisionSeries(int iLcsUseExs,string sLcsCode,int iLcsRevId,ref string sLCSUserRev)
		{
            string strRetVal = string.Empty;
            string sErr = string.Empty;
            string sTemp = string.Empty;
            string[] arrsSql = null;
            StringBuilder sbSql;
            int iTemp = -1;
            int iIndex = 0;
            int iUserRevOverRidden = -1;
            bool bIsUserRevAvail = false;
            DataSet oDsTemp = new DataSet();
            sLCSUserRev = string.Empty;
            this.iNextRevId = -1;
            this.oDsRevSeries = new DataSet();
            try
            {
                #region Get USER_REV_SERIES_ID From Doc Info Or Doc LCS History  
                arrsSql = new string[2];
                sbSql = new StringBuilder();
                //Check whether USER_REV_SERIES_ID is saved in the DOC_INFO, if not take it from the DOC_LCS_HISTORY 
                if ((iLcsUseExs == 1 || iLcsRevId == -1) && !this.bIsFromDocDetails)
                {
                    // When the status uses the external series or has none (-1), and the call is
                    // not from document details, any series saved on the document is taken:
                    // DOC_INFO's if set, otherwise the newest DOC_LCS_HISTORY row.
                    arrsSql[0] = String.Format(@"*,IF EXISTS (SELECT 1 FROM DOC_INFO WHERE USER_REV_SERIES_ID IS NOT NULL AND IDOC_ID = {0} )
                                                SELECT USER_REV_SERIES_ID, USER_REV_NO_INDEX ,USER_REV_NO_VALUE FROM DOC_INFO
                                                WHERE USER_REV_SERIES_ID IS NOT NULL AND 
                                                IDOC_ID = {0} 
                                                ELSE
                                                SELECT TOP 1 USER_REV_SERIES_ID, USER_REV_NO_INDEX ,USER_REV_NO_VALUE FROM DOC_LCS_HISTORY
                                                WHERE IDOC_ID = {0} 
                                                ORDER BY INT_USER_REV_NO DESC", this.iDocid);

                }
                else
                {
                    // Otherwise only rows for the status's own series iLcsRevId count. A document
                    // saved under a different series yields no row, and the revision then starts
                    // from the series' first entry below.
                    arrsSql[0] = String.Format(@"*,IF EXISTS (SELECT 1 FROM DOC_INFO WHERE USER_REV_SERIES_ID IS NOT NULL AND IDOC_ID = {0} AND USER_REV_SERIES_ID = {1} )
                                                SELECT USER_REV_SERIES_ID, USER_REV_NO_INDEX ,USER_REV_NO_VALUE FROM DOC_INFO
                                                WHERE USER_REV_SERIES_ID IS NOT NULL AND 
                                                IDOC_ID = {0} AND USER_REV_SERIES_ID = {1}
                                                ELSE
                                                SELECT TOP 1 USER_REV_SERIES_ID, USER_REV_NO_INDEX ,USER_REV_NO_VALUE FROM DOC_LCS_HISTORY
                                                WHERE  USER_REV_SERIES_ID = {1} AND IDOC_ID = {0} 
                                                ORDER BY INT_USER_REV_NO DESC",this.iDocid, iLcsRevId);
                }
                #endregion Get USER_REV_SERIES_ID From Doc Info Or Doc LCS History  

                #region Get INTERNAL_REV_NO From DOC_INFO
                //Get internal rev number from Doc info.
                sbSql = new StringBuilder();

                // Query 1 is sent in the same GetData call, so its result is Tables[1].
                // REV_NO_VALUE is aliased USER_REV_NO and USER_REV_NO_STATUS is aliased
                // OVER_RIDDEN.
                sbSql.Append("*, SELECT DOC_NO,IDOC_ID,REV_NO_VALUE as USER_REV_NO,DOC_STATUS,");
                sbSql.Append(" USER_REV_NO_VALUE,LCS_CODE,REV_SERIES_ID,USER_REV_NO_STATUS as OVER_RIDDEN");
                sbSql.Append(" FROM DOC_INFO WHERE IDOC_ID=" + this.iDocid);

                arrsSql[1] = sbSql.ToString();

                // Any result below 1 from the combined call is treated as failure.
                if (oTools.GetData(oTools.Native, arrsSql, ref oDsTemp, ref sErr) < 1)
                    throw (new ApplicationException(string.Concat("Failed to collect revision details.\n", sErr)));

                if (oDsTemp != null && oDsTemp.Tables.Count > 1 && oDsTemp.Tables[1].Rows.Count > 0)
                {
                    // iUserRevOverRidden stays -1 when the document row is missing.
                    int.TryParse(oDsTemp.Tables[1].Rows[0]["OVER_RIDDEN"].ToString(), out iUserRevOverRidden);
                }

                DataRow[] oDrFilter;
                if (oDsTemp != null && oDsTemp.Tables.Count > 0 && oDsTemp.Tables[0].Rows.Count > 0)
                {
                    // The filter drops rows with a NULL or non-positive series ID; the first
                    // remaining row supplies the series and its current USER_REV_NO_INDEX.
                    oDsTemp.Tables[0].DefaultView.RowFilter = " USER_REV_SERIES_ID>0 "; //Filter out records having USER_REV_SERIES_ID >0
                    DataTable oDtTemp = oDsTemp.Tables[0].DefaultView.ToTable();
                    if (oDtTemp != null && oDtTemp.Rows.Count > 0)
                    {
                        bIsUserRevAvail = true;
                        int.TryParse(oDtTemp.Rows[0]["USER_REV_SERIES_ID"].ToString(), out iNextRevId);
                        int.TryParse(oDtTemp.Rows[0]["USER_REV_NO_INDEX"].ToString(), out iIndex);
                    }
                }

                if (iLcsUseExs == 1)
                {
                    // For the external series, a document without a saved user series falls back
                    // to DOC_INFO.REV_SERIES_ID, which must be positive.
                    if (iNextRevId <= 0 && oDsTemp.Tables[1].Rows.Count > 0)
                    {
                        int.TryParse(oDsTemp.Tables[1].Rows[0]["REV_SERIES_ID"].ToString(), out iNextRevId);
                        if (!(iNextRevId > 0))
                            throw (new ApplicationException("Failed to collect old revision noumber."));
                    }

                }
                else
                {
                    // A status with its own series always uses it. Any index read above belongs to
                    // that same series, because query 0 was restricted to it in this case.
                    if (iLcsRevId <= 0)
                        throw (new ApplicationException("Failed to collect revision details of the LCS."));
                    else
                        this.iNextRevId = iLcsRevId;
                }

                #region Get Revision Series and User Rev Number details
                if (this.iNextRevId > 0)
                {
                    arrsSql = new string[1];
                    sbSql = new StringBuilder();
                    sbSql.Append("*, SELECT REV_SERIES_ID,INTERNAL_REV_NO,EXTERNAL_REV_NO,EXTERNAL_REV_NO_MINOR");
                    // Rows are ordered by INTERNAL_REV_NO, so the first row is the start of the
                    // series.
                    sbSql.Append(" FROM REV_SERIES_DTL_MSTR " + " WHERE REV_SERIES_ID=" + iNextRevId);
                    sbSql.Append(" ORDER BY INTERNAL_REV_NO ");
                    arrsSql[0] = sbSql.ToString();

                    if (oTools.GetData(oTools.Native, arrsSql, ref this.oDsRevSeries, ref sErr) < 1)
                        throw (new ApplicationException(string.Concat("Failed to collect revision details.\n", sErr)));

                    if (this.oDsRevSeries != null && this.oDsRevSeries.Tables.Count > 0 && this.oDsRevSeries.Tables[0].Rows.Count > 0)
                    {
                        if (bIsUserRevAvail)
                        {
                            // The next revision is the stored index plus one. With
                            // USER_REV_NO_INDEX 2, the row with INTERNAL_REV_NO 3 is looked up,
                            // its EXTERNAL_REV_NO returned and iNextIntRevNo set to 3; if the
                            // series has no such row, sLCSUserRev stays empty.
                            iIndex++;
                            oDrFilter = oDsRevSeries.Tables[0].Select("INTERNAL_REV_NO=" + iIndex);
                            if (oDrFilter.Length > 0)
                            {
                                this.iNextIntRevNo = iIndex;
                                sLCSUserRev = oDrFilter[0]["EXTERNAL_REV_NO"].ToString();
                            }
                        }
                        else if(iUserRevOverRidden != 1)
                        {
                            // With no saved user series and no override flag, the series' first
                            // external revision is offered, or the document's current REV_NO_VALUE
                            // when that is empty. When OVER_RIDDEN is 1, nothing is offered.
                            sLCSUserRev = oDsRevSeries.Tables[0].Rows[0]["EXTERNAL_REV_NO"].ToString();
                            if (sLCSUserRev.Equals(string.Empty))
                            {
                                sLCSUserRev = oDsTemp.Tables[1].Rows[0]["USER_REV_NO"].ToString();
                            }
                        }
                    }
                    else
                        throw (new ApplicationException("There is no series available to the LCS."));

                }
                else
                    throw (new ApplicationException("Failed to collect revision details of the LCS."));
                #endregion Get Revision Series and User Rev Number details

                #endregion Get INTERNAL_REV_NO From DOC_INFO

                return 1;
            }
            catch (Exception exc)
            {
                try
                {
                    this.oTools.ErrorLog(exc.ToString(), exc.Message," ","DocumentTools"," Document");
                }
                catch { }

                return -1;
            }
            finally
            {
                // Resetting here limits IsFromDocDetails to a single call, whether that call
                // succeeds or fails.
                this.bIsFromDocDetails = false;
            }
		}

		/// <summary>
		/// Checks that a user-entered revision exists in a series by filtering oDtRevisions on
		/// REV_SERIES_ID and EXTERNAL_REV_NO. Returns 1 with iNextIntRevNo set from the match, 0
		/// when nothing matches, and -1 on an exception. When the revision, series ID or table is
		/// empty, the check is skipped and 1 is returned with iNextIntRevNo at -1.
		/// </summary>
		public int ValidatLcs(DataTable oDtRevisions,string sNextLcs,string sNextUserRev,string sRevisonId)
		{
			int iRetVal=1;
			DataRow[] oDataRowArr=null;
			try
			{
				this.iNextIntRevNo=-1;
				if(oTools.CompileSQL(sNextUserRev).Length> 0 && sRevisonId.Length > 0 && oDtRevisions != null && oDtRevisions.Rows.Count > 0)
				{
					// sRevisonId goes into the filter unquoted and is compared as a number. The
					// value returned by CompileSQL is what gets matched, both in the length test
					// and in the filter.
					oDataRowArr = oDtRevisions.Select("REV_SERIES_ID=" + sRevisonId + " AND EXTERNAL_REV_NO='" + oTools.CompileSQL(sNextUserRev) + "'");
					if (oDataRowArr.Length > 0)
					{
						// If INTERNAL_REV_NO does not parse, TryParse sets iNextIntRevNo to 0
						// while 1 is still returned.
						int.TryParse(oDataRowArr[0]["INTERNAL_REV_NO"].ToString(),out this.iNextIntRevNo);
                    }
                    else
                        iRetVal = 0;
 
				}
			}
			catch
			{
				iRetVal=-1;
			}
			finally
			{
				oDataRowArr=null;
			}
			return iRetVal;
		}
	}
}

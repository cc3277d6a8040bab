// The maker's Shared library: the tools object that the host hands every form (connection, data access, messages, log).
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Shared.Document;

namespace Shared
{
    public class Tools
    {
        private DbProviderFactory oFactory;

        // The open connection that the callers pass back to GetData and ExecuteSQL.
        public DbConnection Native;
        public string ApplicationName = "WorkspaceCustomer";
        public string LoginName;
        public string sLocalDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        // Handed in by the host; null until it does.
        public IShowObj oIShowObj = null;
        // The last text given to Msg, for the host's status bar.
        public string StatusMessage = string.Empty;
        public event EventHandler StatusChanged;
        public event EventHandler ShowHelp;

        // Reads the provider and connection string "WorkspaceCustomer" from the settings and opens the connection.
        public Tools()
        {
            ConnectionStringSettings oSettings = ConfigurationManager.ConnectionStrings["WorkspaceCustomer"];
            if (oSettings == null) throw new ConfigurationErrorsException("No connection string named WorkspaceCustomer in the settings.");
            Open(oSettings.ProviderName, oSettings.ConnectionString, Environment.UserName);
        }

        private void Open(string sProviderName, string sConnectionString, string sLoginName)
        {
            oFactory = DbProviderFactories.GetFactory(sProviderName);
            Native = oFactory.CreateConnection();
            Native.ConnectionString = sConnectionString;
            Native.Open();
            LoginName = sLoginName;
        }

        public string LocalUserAppDataPath
        {
            get
            {
                string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationName);
                Directory.CreateDirectory(sPath);
                return sPath;
            }
        }

        // Each entry is "TABLE_NAME,SQL"; "*" names the table by default (Table, Table1, ...).
        // The tables come back in a new DataSet in the order of the entries. Returns 1 on success, -1 on error (text in rsErr).
        public int GetData(DbConnection oConn, string[] sarrSQL, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                DataSet oDs = new DataSet();
                for (int i = 0; i < sarrSQL.Length; i++)
                {
                    if (sarrSQL[i] == null) continue;
                    string sName, sSql;
                    Split(sarrSQL[i], out sName, out sSql);
                    if (sName == "*") sName = oDs.Tables.Count == 0 ? "Table" : "Table" + oDs.Tables.Count;
                    using (DbCommand oCmd = oConn.CreateCommand())
                    {
                        oCmd.CommandText = sSql;
                        DataTable oDt = new DataTable(sName);
                        using (DbDataReader oReader = oCmd.ExecuteReader())
                            oDt.Load(oReader);
                        oDs.Tables.Add(oDt);
                    }
                }
                roDs = oDs;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        // Runs each entry ("TABLE_NAME,SQL" or a bare statement) in one transaction.
        // rsarrCounts gets the count of rows each statement touched. Returns 1 on success, -1 on error (text in rsErr).
        public int ExecuteSQL(DbConnection oConn, string[] sarrSQL, ref string[] rsarrCounts, ref string rsErr)
        {
            DbTransaction oTrans = null;
            try
            {
                string[] sarrCounts = new string[sarrSQL.Length];
                oTrans = oConn.BeginTransaction();
                for (int i = 0; i < sarrSQL.Length; i++)
                {
                    if (sarrSQL[i] == null) continue;
                    string sName, sSql;
                    Split(sarrSQL[i], out sName, out sSql);
                    using (DbCommand oCmd = oConn.CreateCommand())
                    {
                        oCmd.Transaction = oTrans;
                        oCmd.CommandText = sSql;
                        sarrCounts[i] = oCmd.ExecuteNonQuery().ToString();
                    }
                }
                oTrans.Commit();
                rsarrCounts = sarrCounts;
                return 1;
            }
            catch (Exception ex)
            {
                if (oTrans != null) try { oTrans.Rollback(); } catch { }
                rsErr = ex.Message;
                return -1;
            }
        }

        // "NAME,SQL" when the text before the first comma is "*" or one bare word; else the whole text is the statement.
        private static void Split(string sEntry, out string sName, out string sSql)
        {
            int iComma = sEntry.IndexOf(',');
            string sHead = iComma < 0 ? string.Empty : sEntry.Substring(0, iComma).Trim();
            bool bName = sHead == "*" || (sHead.Length > 0 && sHead.IndexOf(' ') < 0 && !sHead.Contains("(") && !sHead.Contains("'"));
            if (bName)
            {
                sName = sHead;
                sSql = sEntry.Substring(iComma + 1);
            }
            else
            {
                sName = "*";
                sSql = sEntry;
            }
        }

        // Escapes a value for use inside a quoted SQL literal.
        public string CompileSQL(string sValue)
        {
            return sValue == null ? string.Empty : sValue.Replace("'", "''");
        }

        // Appends the error to ErrorLog.txt under LocalUserAppDataPath.
        public void ErrorLog(string sDetail, string sMessage, string sMethod, string sClass, string sModule)
        {
            File.AppendAllText(Path.Combine(LocalUserAppDataPath, "ErrorLog.txt"),
                string.Format("{0:u}\t{1}\t{2}\t{3}\t{4}\t{5}{6}", DateTime.Now, sModule, sClass, sMethod, sMessage, sDetail, Environment.NewLine));
        }

        // Sets the status text for the host; no text clears it.
        public void Msg(string sMsg = "")
        {
            StatusMessage = sMsg ?? string.Empty;
            if (StatusChanged != null) StatusChanged(this, EventArgs.Empty);
        }

        // The message with its code, as the text of an exception to show.
        public string GetMessage(string sMessage, int iCode, bool bShowCode)
        {
            return bShowCode ? sMessage + " (" + iCode + ")" : sMessage;
        }

        // Today's date from the database, in sLocalDateFormat. Returns 1 on success, -1 on error.
        public int GetDate(ref string rsDate, ref string rsErr)
        {
            try
            {
                using (DbCommand oCmd = Native.CreateCommand())
                {
                    oCmd.CommandText = "SELECT GETDATE()";
                    rsDate = Convert.ToDateTime(oCmd.ExecuteScalar()).ToString(sLocalDateFormat);
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        public int ConvertToInt(string sValue)
        {
            int iValue;
            return int.TryParse(sValue, out iValue) ? iValue : 0;
        }

        // Marks the rows of oDs.Tables["FILE_TYPES"] whose FILE_TYPE is in the settings' RestrictedFileTypes
        // (ERROR_INDEX = 1). Returns -1 when any is restricted, else 1.
        public int GetRestrictedFileTypes(DataSet oDs, ref string rsErr, bool bSilent)
        {
            string sList = ConfigurationManager.AppSettings["RestrictedFileTypes"] ?? ".EXE,.BAT,.CMD,.COM,.SCR,.VBS,.MSI,.DLL";
            string sRestricted = "," + sList.ToUpper() + ",";
            DataTable oDt = oDs.Tables["FILE_TYPES"];
            int iRet = 1;
            foreach (DataRow oRow in oDt.Rows)
            {
                string sType = oRow["FILE_TYPE"].ToString().ToUpper();
                bool bBad = sType.Length > 0 && sRestricted.Contains("," + sType + ",");
                if (oDt.Columns.Contains("ERROR_INDEX")) oRow["ERROR_INDEX"] = bBad ? 1 : 0;
                if (bBad)
                {
                    iRet = -1;
                    rsErr = "Files of type " + sType + " are not allowed.";
                }
            }
            if (iRet == -1 && !bSilent) MessageBox.Show(rsErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return iRet;
        }

        // The share type a new comment of this association type gets: the settings' DefaultCommentShareType, else 1.
        public int GetDefaultCommentShareType(int iAssociationType)
        {
            int iShare;
            return int.TryParse(ConfigurationManager.AppSettings["DefaultCommentShareType"], out iShare) ? iShare : 1;
        }

        // Asks the host to show help.
        public void ShowHelp_Event()
        {
            if (ShowHelp != null) ShowHelp(this, EventArgs.Empty);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.ManagementConsole;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// Scope tree data provider
    /// </summary>
    public static class SMEScopeTreeDataProvider
    {
		#region Private Data Members
		/// <summary>
		/// Root Node
		/// </summary>
        public static SMEExRootNode m_Node = null;
        #endregion // End Private Data Members 

        #region Public Methods
        /// <summary>
        /// This routine fetches the Scope Tree Data 
        /// Provider.
        /// </summary>
        /// <param name="nodeExpand">Node to be expaned.</param>
        /// <returns>True if data loaded succesfully false 
        /// otherwise.</returns>
        public static bool LoadScopeTree(ScopeNode nodeExpand)
        {
            // An exception reading the registration file shows an error and returns false; an
            // empty list shows a prompt instead.
            List<SMESvrData> lSvrList = null;

            try
            {
                lSvrList = GetRegisteredSMEServers();
            }
            catch (Exception e)
            {
                MessageBox.Show(
                    StringTable.GetString("SMEUISNAPIN_ANINTERNALERROR_1814") +
                    StringTable.GetString("SMEUISNAPIN_DETAILS_28") +
                    e.Message +
                    StringTable.GetString(
                    "SMEUISNAPIN_NPLEASESELECTAN_1815"),
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                return false;
            }

            if (lSvrList == null || lSvrList.Count <= 0)
            {
                MessageBox.Show(StringTable.GetString(
                    "SMEUISNAPIN_PLEASESELECTAN_755"),
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }

            bool bAdded = false;

            for (int i = 0; i < lSvrList.Count; i++)
            {
                SMESvrData svrData = lSvrList[i] as SMESvrData;
                // Entries with no name are skipped, so the result is true only if at least one
                // node was added.
                if (String.IsNullOrEmpty(svrData.Server))
                    continue;

                SMEExchNode childNode =
                    new SMEExchNode(svrData);

                nodeExpand.Children.Add(childNode);
                bAdded = true;
            }

            return bAdded;
         }

        /// <summary>
        /// This routine fetches the list of all Exchange Servers
        /// metioned in the AD.
        /// </summary>
        /// <returns>List of SMESvrData.</returns>
        public static List<SMESvrData> GetAllSMEServers()
        {
            List<GaldaLor.SnapManager.SMEServices.SmeExchangeData> lstSvr =
                null;

            // Every server found gets a fresh SMESvrData, flagged by a case-insensitive name match
            // against the registration file.
            SMEExHelper.GetExchangeDataForAll(out lstSvr);

            List<SMESvrData> lSvrData = new List<SMESvrData>();
            List<SMESvrData> lstRegSvrs = GetRegisteredSMEServers();

            foreach (GaldaLor.SnapManager.SMEServices.SmeExchangeData s in lstSvr)
            {
                SMESvrData svrData = new SMESvrData(s, false);
                if (IsAlreadyRegistered(svrData, lstRegSvrs)) 
                    svrData.Registered = true;
                else
                    svrData.Registered = false;

                lSvrData.Add(svrData);
            }

            return lSvrData;
        }

        /// <summary>
        /// This routine separates the list of all the exchange servers
        /// into two; one not registerd and another already registered.
        /// </summary>
        /// <param name="lstSvrData">Output list not registered.</param>
        /// <param name="lstRegData">Registered servers.</param>
        public static void GetAllSMEServers(
            out List<SMESvrData> lstSvrData,
            out List<SMESvrData> lstRegData)
        {
            lstSvrData = null;
            lstRegData = null;

            #region Step 1: Get the list of all exchange servers .
            List<GaldaLor.SnapManager.SMEServices.SmeExchangeData> lstAllServers =
                null;

            SMEExHelper.GetExchangeDataForAll(out lstAllServers);

            // Always true here, since the out parameter was just set to null; the list is created
            // on every call.
            if (lstSvrData == null)
                lstSvrData = new List<SMESvrData>();

            List<SMESvrData> lstRegSvrs = GetRegisteredSMEServers();
            // The registered list is returned as read from the file, with the state refreshed by
            // GetRegisteredSMEServers.
            lstRegData = lstRegSvrs;

            foreach (GaldaLor.SnapManager.SMEServices.SmeExchangeData s in lstAllServers)
            {
                SMESvrData svrData = new SMESvrData(s, false);
                if (!IsAlreadyRegistered(svrData, lstRegSvrs))                
                    lstSvrData.Add(svrData);
            }
            #endregion // End Step 1: Get the list of all exchange servers .
        }

        /// <summary>
        /// This routine verifies if the servers is already registered 
        /// with SME.
        /// </summary>
        /// <param name="svrData">Server name.</param>
        /// <param name="lstRegSvrs">List of registered servers.</param>
        /// <returns>True if already registered, false otherwise.</returns>
        static bool IsAlreadyRegistered(
            SMESvrData svrData, 
            List<SMESvrData> lstRegSvrs)
        {
            foreach (SMESvrData s in lstRegSvrs)
            {
                // A blank name on either side never counts as a match.
                if (String.IsNullOrEmpty(s.Server))
                    continue;

                if (String.IsNullOrEmpty(svrData.Server))
                    continue;

                // Names compare case-insensitively, so "SVR1" and "svr1" are the same server.
                if (s.Server.ToLower() == svrData.Server.ToLower())
                    return true;
            }

            return false;
        }


        /// <summary>
        /// This method saves the list of registerd SME servers.
        /// </summary>
        /// <param name="lstSvrData">Input object to persist.</param>
        public static void SetRegisteredSMEServers(List<SMESvrData> lstSvrData)
        {
            SMESvrDataCollection smeSvrData = new SMESvrDataCollection();
            foreach (SMESvrData s in lstSvrData)
            {
                // Only registered entries with a name are written; FileMode.Create truncates the
                // file, so anything left out is lost.
                if (s.Registered == true && !String.IsNullOrEmpty(s.Server))
                    smeSvrData.m_lstSvrData.Add(s);
            }

            string sRegFileName = SMEHelper.GetRegDataFile();
			using (FileStream fs = new FileStream(sRegFileName, System.IO.FileMode.Create))
            {
                XmlSerializer xs = new XmlSerializer(typeof(SMESvrDataCollection));
                xs.Serialize(fs, smeSvrData);
                fs.Close();
            }
        }


        /// <summary>
        /// This method saves the list of registerd SME servers.
        /// </summary>
        /// <param name="lstSvrData">Input object to persist.</param>
        public static void SetRegisteredSMEServersEx(List<SMESvrData> lstSvrData)
        {
            SMESvrDataCollection smeSvrData = new SMESvrDataCollection();
            foreach (SMESvrData s in lstSvrData)
            {
                // Unlike SetRegisteredSMEServers, this keeps registered entries even when the name
                // is empty.
                if (s.Registered == true)
                    smeSvrData.m_lstSvrData.Add(s);
            }

            string sRegFileName = SMEHelper.GetRegDataFile();
			using (FileStream fs = new FileStream(sRegFileName, System.IO.FileMode.Create))
            {
                XmlSerializer xs = new XmlSerializer(typeof(SMESvrDataCollection));
                xs.Serialize(fs, smeSvrData);
                fs.Close();
            }
        }

        /// <summary>
        /// This routine removes the server from the list of known
        /// servers.
        /// </summary>
        /// <param name="strServer">Server to be removed from the list
        /// of known servers.</param>
        public static void RemoveServer(string strServer)
        {
            List<SMESvrData> lstSvrData = new List<SMESvrData>();

            List<SMESvrData> lstRegSvrs = GetRegisteredSMEServers();
            foreach (SMESvrData s in lstRegSvrs)
            {
                // Case-insensitive match; every entry with that name is dropped, and the rest are
                // written back through SetRegisteredSMEServersEx.
                if (s.Server.ToLower() == strServer.ToLower())
                    continue;
                
                lstSvrData.Add(s);
            }
            SetRegisteredSMEServersEx(lstSvrData);
        }

        /// <summary>
        /// This routine retrievs all the registerd SME servers.
        /// </summary>
        /// <remarks>
        /// For each server fetches the version info.
        /// </remarks>
        /// <returns>List of registered SME servers.</returns>
        public static List<SMESvrData> GetRegisteredSMEServers()
        {
            string sRegFileName = SMEHelper.GetRegDataFile();
            // Throws if the file is missing; the caller in LoadScopeTree turns this into an error
            // message.
            FileStream fs = new FileStream(sRegFileName, FileMode.Open);
            XmlSerializer xs = new XmlSerializer(typeof(SMESvrDataCollection));
            SMESvrDataCollection smeSvrData = xs.Deserialize(fs) as SMESvrDataCollection;
            fs.Close();

            foreach (SMESvrData s in smeSvrData.m_lstSvrData)
            {
                try
                {
                    if (!String.IsNullOrEmpty(s.Server))
                    {
                        GaldaLor.SnapManager.SMEServices.SmeExchangeData svrData =
                            null;
                        // Lookup failures are swallowed so one unreachable server does not stop
                        // the rest from loading.
                        SMEExHelper.GetExchangeData(s.Server, out svrData);
                        if (svrData != null && !String.IsNullOrEmpty(svrData.strVersion))
                            s.Version = svrData.strVersion;

                        // Replacing m_svrData with live data means Server, Domain and Version now
                        // come from the lookup instead of the file.
                        if (svrData != null)
                            s.m_svrData = svrData;
                    }
                }
                catch (System.Exception)
                {
                }
                catch
                {
                }

                // Every entry read from the file counts as registered, and its agent is cleared
                // whatever the lookup result.
                s.Registered = true;
                s.m_Agent = null;
            }

            return smeSvrData.m_lstSvrData;
        }
        #endregion
    }
}

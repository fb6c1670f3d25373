/*
 * Manages a connection from the snap-in to the backup service on a server, and the checks done
 * over it. Each service call goes to the provider's configure, exchangeAdmin, verify, backup or
 * restore endpoint inside the same catch ladder. That ladder turns a service fault into its
 * SmException error code and any other exception into an HRESULT, so callers branch on numbers
 * rather than exceptions. Connecting follows a fixed order: resolve IP-less DAG data, connect
 * (possibly to a cluster node or CCR passive node), require VerifySmeLaunch to answer E_NOTIMPL,
 * require GetSmeServerVersion to equal SME_VERSION_CURRENT, then let VerifySmeLaunch2 fill m_Data.
 * Work aimed at another computer runs through a short-lived second SMEAgent, and verification
 * settings land in m_VerData and m_MPData.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.ServiceModel;
using System.Text;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using SMHelper;

namespace SMEPSSnapin;

public class SMEAgent : SMESvrAgentBase, IDisposable
{
	/// <summary>
	/// Chooses where WriteObject sends text: false pushes it onto the shared SMEMsgQueue and
	/// signals its event, true writes straight to cmd, which must then be set.
	/// </summary>
	public bool bDifThread;

	/// <summary>
	/// Picks the connect call in GetINtapSnapMgrInterface: true uses ConnecttoServer, false uses
	/// ConnecttoServerEx. Helper agents created here for another computer's verification settings
	/// pass false.
	/// </summary>
	public bool bRegisterforEvents = true;

	/// <summary>
	/// Read only after a CCR with a passive node is found: false makes GetINtapSnapMgrInterface
	/// move this agent onto the passive node, true keeps it on the named server. ConnecttoTarget
	/// copies bCheckCCR into it.
	/// </summary>
	public bool bConActive = true;

	/// <summary>
	/// Set to true by GetINtapSnapMgrInterface once a CCR with a valid passive node is reported;
	/// nothing in the shown methods sets it back.
	/// </summary>
	public bool bCCR;

	public bool bDisposed;

	public SMEEventHandler m_Eventhandler = new SMEEventHandler();

	/// <summary>
	/// Cmdlet that receives WriteToCmd text, ShouldProcess prompts, and WriteObject text when
	/// bDifThread is true. Those calls dereference it, so it must be assigned before any method
	/// that may report or ask runs.
	/// </summary>
	public Cmdlet cmd;

	/// <summary>
	/// Filled by IsNonAAPDAG with the IP-less DAG entry whose server name matches m_strServer. When
	/// set, GetINtapSnapMgrInterface connects through the entry's cluster nodes instead of the DAG
	/// name. A later lookup that finds no match leaves the old entry in place.
	/// </summary>
	public SmeExchangeData exchangeData;

	/// <summary>
	/// Static, so every SMEAgent in the process shares it. It carries the active node reported by
	/// the cluster into the recursive GetINtapSnapMgrInterface call, which connects to that node
	/// once and then resets it to empty. A value of length 1 or less counts as unset.
	/// </summary>
	private static string NON_AAP_DAG_OWNER_NODE = string.Empty;

	public SMEAgent(string strServer)
		: base(strServer)
	{
	}

	/// <summary>
	/// Lets a caller turn off the event-registering connect; the helper agents built for throttling
	/// and verification-path work pass false.
	/// </summary>
	public SMEAgent(string strServer, bool bRegisterforEvents)
		: base(strServer)
	{
		this.bRegisterforEvents = bRegisterforEvents;
	}

	/// <summary>
	/// Assigns null to base.m_Provider and sets bDisposed. The finalizer calls it as well, so both
	/// assignments may run twice for one agent.
	/// </summary>
	public void Dispose()
	{
		try
		{
		}
		finally
		{
			base.m_Provider = null;
			bDisposed = true;
		}
	}

	~SMEAgent()
	{
		Dispose();
	}

	/// <summary>
	/// Picks the computer whose run-command settings are read: the CLIENT_RUNCMD_COMPUTER_KEY
	/// setting stored for szSvr, or this agent's m_strServer when SMSTR.Valid rejects that setting.
	/// The out values are whatever GetCmdFromSmeSrvr returns.
	/// </summary>
	public bool LoadRunCmdData(string szSvr, out string strCmdSvr, out string szPath, out string szArgs)
	{
		strCmdSvr = string.Empty;
		szPath = string.Empty;
		szArgs = string.Empty;
		strCmdSvr = SMConfig.GetCfgSetting(szSvr, SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY);
		if (!SMSTR.Valid(strCmdSvr))
		{
			strCmdSvr = m_strServer;
		}
		return GetCmdFromSmeSrvr(strCmdSvr, out szPath, out szArgs);
	}

	/// <summary>
	/// Fetches the run command's path and arguments from the service on strServer. A name equal to
	/// m_strServer or m_Data.strExchHost, ignoring case, uses this agent's own provider after
	/// ValidateISnapMgr. Any other name gets a new SMEAgent that connects with ConnecttoServerEx
	/// and must pass the launch and version checks before GetRunCmd is asked. Most failures write a
	/// message to cmd and return false; both outputs start empty.
	/// </summary>
	public bool GetCmdFromSmeSrvr(string strServer, out string strCmdPath, out string strCmdArgs)
	{
		strCmdPath = string.Empty;
		strCmdArgs = string.Empty;
		uint hr = SMEHResults.E_FAIL;
		bool result = true;
		string strMsg = string.Empty;
		bool bLocal = false;
		// Both sides are lowered before comparing, so "SRV1" and "srv1" count as the same local
		// server.
		if (strServer.ToLower() == m_strServer.ToLower())
		{
			bLocal = true;
		}
		else if (strServer.ToLower() == m_Data.strExchHost.ToLower())
		{
			bLocal = true;
		}
		if (bLocal)
		{
			if (!ValidateISnapMgr())
			{
				WriteToCmd(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_56"));
				result = false;
			}
			else
			{
				string server = string.Empty;
				// Reset to 0 so that only an exception caught below can mark the call as failed;
				// GetRunCmd's errors reach hr only through the catch blocks.
				hr = 0u;
				string msg = string.Empty;
				// The ladder order matters: FaultException<SmException> derives from
				// FaultException and must be caught first so the service's own ErrorCode is kept.
				// Every other exception falls back to Marshal.GetHRForException.
				try
				{
					base.ServiceProvider.configure.GetRunCmd(out server, out strCmdPath, out strCmdArgs);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
					msg = ex.Message;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				if (SMSTR.Valid(server))
				{
					strServer = server;
				}
				if (hr != 0)
				{
					// Locally, an uninitialized run-command path is not treated as a failure: the
					// arguments are cleared and the method still returns true.
					if (hr == SMEHResults.SMEERR_RUNCMD_PATH_NOINIT)
					{
						strCmdArgs = string.Empty;
					}
					else
					{
						strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETRUN_57"), m_strServer);
						strMsg += SmeErrors.GetErrorDescription((int)hr);
						WriteToCmd(strMsg);
						result = false;
					}
				}
			}
		}
		else
		{
			SMEAgent pTargetAgent = new SMEAgent(strServer);
			hr = pTargetAgent.ConnecttoServerEx(strServer);
			// Connection failures get one of three messages by code: class not registered, RPC
			// server unavailable (tested on the code part via HRESULT_CODE), or a generic one.
			if (SMEHResults.FAILED(hr))
			{
				if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_58"), strServer);
				}
				else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_59"), strServer);
				}
				else
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_60"), strServer);
				}
				// E_FAIL itself goes through FormatConnectionError; any other code is described by
				// SmeErrors.GetErrorDescription on a new line after the message.
				strMsg = ((hr != SMEHResults.E_FAIL) ? (strMsg + "\n" + SmeErrors.GetErrorDescription((int)hr)) : SMEErrorHandler.FormatConnectionError(hr, strMsg));
				WriteToCmd(strMsg);
				result = false;
			}
			else
			{
				string strAgentServer = m_strServer;
				hr = 0u;
				try
				{
					// The remote service is asked about this agent's own m_strServer, not about
					// strServer.
					hr = pTargetAgent.ServiceProvider.configure.VerifySmeLaunch(strAgentServer);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				// Only E_NOTIMPL from VerifySmeLaunch lets the method continue; every other value,
				// 0 included, ends in the incompatible-server message below. The version must then
				// equal SME_VERSION_CURRENT exactly, with a separate message for higher and for
				// lower. GetSmeServerVersion here sits outside any try, so its exception reaches
				// the caller.
				if (hr == SMEHResults.E_NOTIMPL)
				{
					int sVersion = 0;
					pTargetAgent.ServiceProvider.configure.GetSmeServerVersion(out sVersion);
					if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
					{
						strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_61"), strServer);
						WriteToCmd(strMsg);
						result = false;
					}
					else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
					{
						strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_62"), strServer);
						WriteToCmd(strMsg);
						result = false;
					}
					else
					{
						string server2 = string.Empty;
						hr = 0u;
						string msg2 = string.Empty;
						try
						{
							pTargetAgent.ServiceProvider.configure.GetRunCmd(out server2, out strCmdPath, out strCmdArgs);
						}
						catch (ProtocolException ex)
						{
							hr = (uint)Marshal.GetHRForException(ex);
							msg2 = ex.Message;
						}
						catch (FaultException<SmException> ex)
						{
							hr = (uint)ex.Detail.ErrorCode;
							msg2 = ex.Message;
						}
						catch (FaultException ex)
						{
							hr = (uint)Marshal.GetHRForException(ex);
							msg2 = ex.Message;
						}
						catch (Exception ex)
						{
							hr = (uint)Marshal.GetHRForException(ex);
							msg2 = ex.Message;
						}
						if (hr != 0)
						{
							// Unlike the local branch, an uninitialized path on the remote server
							// makes the method return false, and no message is written for it.
							if (hr == SMEHResults.SMEERR_RUNCMD_PATH_NOINIT)
							{
								strCmdArgs = string.Empty;
								result = false;
							}
							else
							{
								strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETRUN_63"), strServer);
								WriteToCmd(SMEErrorHandler.FormatError(hr, strMsg));
								result = false;
							}
						}
					}
				}
				else
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_64"), strServer);
					WriteToCmd(strMsg);
					result = false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Tests strServer as a target by connecting a throw-away SMEAgent to it and running the same
	/// launch and version handshake as ConnecttoExchangeServerInternal. All results stay in that
	/// agent's m_Data. The finally block reports the target's lSpecVersion through nVersion on
	/// every exit, so a failure before VerifySmeLaunch2 reports whatever value the new agent
	/// started with.
	/// </summary>
	public bool ConnecttoTarget(bool bInteractive, bool bCheckCCR, string strServer, out uint nVersion)
	{
		SMEAgent pTargetAgent = new SMEAgent(strServer);
		// bConActive matters only once the CCR check runs, and that check runs only when bCheckCCR
		// is true, so in practice the target agent stays on the named node.
		if (!bCheckCCR)
		{
			pTargetAgent.bConActive = false;
		}
		else
		{
			pTargetAgent.bConActive = true;
		}
		try
		{
			string strMsg = string.Empty;
			WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_VALIDATINGDEST_65"), strServer.ToUpper()));
			uint hr = 0u;
			// The new agent has no exchangeData, so this connects straight to strServer, using
			// ConnecttoServer because bRegisterforEvents defaults to true.
			hr = pTargetAgent.GetINtapSnapMgrInterface(strServer, bCheckCCR);
			if (SMEHResults.FAILED(hr))
			{
				if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_0RETURNEDFROM1_66"), SMEErrorHandler.GetErrorCodeInHex(hr), strServer);
				}
				else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					strMsg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_67");
				}
				else
				{
					strMsg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
				}
				strMsg = ((hr != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(hr, strMsg) : SMEErrorHandler.FormatConnectionError(hr, strMsg));
				WriteObject(strMsg);
				return false;
			}
			hr = 0u;
			string msg = string.Empty;
			try
			{
				hr = pTargetAgent.m_Provider.configure.VerifySmeLaunch(strServer);
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
				msg = ex.Message;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			// A failed GetSmeServerVersion call is caught and leaves sVersion at 0, which is then
			// judged by the same two comparisons as a real version.
			if (hr == SMEHResults.E_NOTIMPL)
			{
				int sVersion = 0;
				msg = string.Empty;
				try
				{
					pTargetAgent.m_Provider.configure.GetSmeServerVersion(out sVersion);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
					msg = ex.Message;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
				{
					WriteToCmd(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_69") + strServer);
					return false;
				}
				if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
				{
					WriteToCmd(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_70") + strServer);
					return false;
				}
				hr = 0u;
				msg = string.Empty;
				try
				{
					// VerifySmeLaunch2 writes the upgrade version, host name, MSCS flag and node,
					// and spec version straight into the target agent's m_Data; the checks below
					// read those fields.
					hr = pTargetAgent.m_Provider.configure.VerifySmeLaunch2(strServer, out pTargetAgent.m_Data.lUpgradeVersion, out pTargetAgent.m_Data.strExchHost, false, out pTargetAgent.m_Data.bMSCS, out pTargetAgent.m_Data.strMSCSNode, out pTargetAgent.m_Data.lSpecVersion);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
					msg = ex.Message;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				if (pTargetAgent.m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NO_NEEDED_VSS || pTargetAgent.m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NEEDED_VSS)
				{
					pTargetAgent.m_Data.m_bVSS = true;
				}
				else
				{
					pTargetAgent.m_Data.m_bVSS = true;
				}
				// A server whose upgrade version equals SME_VERSION_EXCHANGE55 is rejected even
				// when VerifySmeLaunch2 succeeded.
				if (pTargetAgent.m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_EXCHANGE55)
				{
					WriteToCmd(StringTable.GetString("SMEPSSNAPIN_THISVERSIONOFS_71"));
					return false;
				}
				// A nonzero result is not fatal by itself: SMEErrorHandler.SwitchLaunchResult
				// decides, and only a false answer writes its message and fails the target.
				if (hr != 0)
				{
					msg = null;
					if (!SMEErrorHandler.SwitchLaunchResult(hr, strServer, m_Data.strExchHost, out msg))
					{
						WriteToCmd(msg);
						return false;
					}
					return true;
				}
				return true;
			}
			WriteToCmd(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_72"), strServer));
			return false;
		}
		catch (Exception ex)
		{
			WriteToCmd(string.Format(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_73"), strServer, ex.Message));
			return false;
		}
		finally
		{
			nVersion = (uint)pTargetAgent.m_Data.lSpecVersion;
		}
	}

	/// <summary>
	/// Connects this agent to strExchangeName and, when bCheckCCR is true, asks the service about
	/// the cluster behind it. With an IP-less DAG in exchangeData, it tries the cluster nodes one
	/// by one until a connect returns 0, then restores m_strServer to the DAG name. It may recurse
	/// once to follow the active node of an IP-less DAG, or once with bCheckCCR false to move onto
	/// a CCR passive node when bConActive is false. Returns the last HRESULT seen; with bCheckCCR
	/// false, that is the connect result.
	/// </summary>
	public uint GetINtapSnapMgrInterface(string strExchangeName, bool bCheckCCR)
	{
		uint hr = 0u;
		string strNode = string.Empty;
		if (exchangeData != null && exchangeData.bIsIPLessDAG && exchangeData.clusterNodes != null && exchangeData.clusterNodes.Length != 0)
		{
			string[] clusterNodes = exchangeData.clusterNodes;
			foreach (string strClusterNode in clusterNodes)
			{
				strNode = strClusterNode;
				// A stored owner node replaces every candidate, and the check after connecting
				// stops the loop on that first attempt even if it failed, so the recursive call
				// makes exactly one attempt.
				if (!NON_AAP_DAG_OWNER_NODE.Equals(string.Empty) && NON_AAP_DAG_OWNER_NODE.Length > 1)
				{
					strNode = NON_AAP_DAG_OWNER_NODE;
				}
				// Example: nodes N1 and N2 with no stored owner. If N1 fails and N2 connects, hr
				// is 0 and the loop breaks; if both fail, hr holds N2's error.
				hr = ((!bRegisterforEvents) ? ConnecttoServerEx(strNode) : ConnecttoServer(strNode));
				if (hr == 0 || NON_AAP_DAG_OWNER_NODE.Length > 1)
				{
					m_strServer = strExchangeName;
					NON_AAP_DAG_OWNER_NODE = string.Empty;
					break;
				}
			}
		}
		else
		{
			hr = ((!bRegisterforEvents) ? ConnecttoServerEx(strExchangeName) : ConnecttoServer(strExchangeName));
		}
		if (hr != 0)
		{
			return hr;
		}
		if (!bCheckCCR)
		{
			return hr;
		}
		// Reached only after a successful connect, so hr is 0 here and that is what the caller
		// gets back; GetDAGOwnerNode and ValidateISnapMgr check m_Provider themselves.
		if (m_Provider == null)
		{
			string msg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
			msg += SmeErrors.GetErrorDescription((int)hr);
			WriteObject(msg);
			return hr;
		}
		string strServer = strExchangeName;
		string strPassiveNode = null;
		bool bIsCCR = false;
		SmeClusterNodes smeClusterNodes = null;
		hr = 0u;
		string msg2 = string.Empty;
		try
		{
			// Fills the node list, the CCR flag and m_Data.m_bDAG. A failure here is kept in hr
			// and returned at the end unless the passive-node reconnect overwrites it.
			m_Provider.exchangeAdmin.GetExchangeClusterNodes(strServer, out smeClusterNodes, out bIsCCR, out m_Data.m_bDAG);
		}
		catch (ProtocolException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg2 = ex.Message;
		}
		catch (FaultException<SmException> ex)
		{
			hr = (uint)ex.Detail.ErrorCode;
			msg2 = ex.Message;
		}
		catch (FaultException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg2 = ex.Message;
		}
		catch (Exception ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg2 = ex.Message;
		}
		// If the service reports an active node other than the one just connected, comparing
		// without case or surrounding spaces, the name is stored and the method recurses to
		// reconnect there. Example: connected to N1 with N2 active, the static gets "N2", and the
		// recursive call connects to N2, clears the static and resets m_strServer.
		if (exchangeData != null && exchangeData.bIsIPLessDAG && smeClusterNodes != null && smeClusterNodes.strActiveNode != null && !smeClusterNodes.strActiveNode.Trim().ToLower().Equals(strNode.ToLower().Trim()))
		{
			NON_AAP_DAG_OWNER_NODE = smeClusterNodes.strActiveNode.Trim();
			return GetINtapSnapMgrInterface(strExchangeName, bCheckCCR);
		}
		// The SMSTR.Valid test on the passive node separates a CCR with a usable passive node from
		// a single-node CCR, which the else-if handles.
		strPassiveNode = SMESvrAgentBase.GetCCRPassiveNode(smeClusterNodes);
		if (bIsCCR && SMSTR.Valid(strPassiveNode))
		{
			bCCR = true;
			m_Data.m_bIsCCR = true;
			m_Data.m_strCCRPassiveNode = strPassiveNode;
			// The reconnect reuses this agent with bCheckCCR false, so it cannot recurse further.
			// The passive-node fields are set whatever it returns, and m_strServer is then set
			// back to the cluster name.
			if (!bConActive)
			{
				WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_74"), strExchangeName, strPassiveNode));
				hr = GetINtapSnapMgrInterface(m_Data.m_strCCRPassiveNode, bCheckCCR: false);
				m_bIsConnectedToCCRPassiveNode = true;
				m_strPassiveNode = m_Data.m_strCCRPassiveNode;
				m_strServer = strExchangeName;
			}
			else
			{
				WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_75"), strExchangeName));
			}
		}
		else if (bIsCCR)
		{
			// A CCR without a valid passive node stays connected to the named server and clears
			// any passive-node state left from an earlier connect.
			m_Data.m_bIsCCR = true;
			m_Data.m_strCCRPassiveNode = string.Empty;
			m_bIsConnectedToCCRPassiveNode = false;
			m_strPassiveNode = string.Empty;
			m_strServer = strExchangeName;
			WriteObject(StringTable.GetString("SMEPSSNAPIN_CONNECTING_1338") + strExchangeName + StringTable.GetString("SMEPAANAPIN_SINGLENODE_1337"));
		}
		return hr;
	}

	/// <summary>
	/// Reports whether this agent's provider can be used. Outside MSCS, that only means m_Provider
	/// is non-null. On MSCS, it asks the service whether the node has failed over. On
	/// SMEERR_MSCS_FAILOVER the user may confirm a full reconnect; on 0 it succeeds; on any other
	/// code the user decides through ShouldProcess whether to go on.
	/// </summary>
	public bool ValidateISnapMgr()
	{
		if (!m_Data.bMSCS)
		{
			if (m_Provider == null)
			{
				return false;
			}
			return true;
		}
		if (m_Provider == null)
		{
			return false;
		}
		string strFailoverNode = null;
		// Shown in the prompt when the service does not name the failover node.
		string strNode = StringTable.GetString("SMEPSSNAPIN_UNKNOWN_76");
		uint hr = 0u;
		string msg = string.Empty;
		try
		{
			m_Provider.exchangeAdmin.IsMSCSFailoverConfiguration(m_strServer, m_Data.strMSCSNode, out strFailoverNode);
		}
		catch (ProtocolException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg = ex.Message;
		}
		catch (FaultException<SmException> ex)
		{
			hr = (uint)ex.Detail.ErrorCode;
			msg = ex.Message;
		}
		catch (FaultException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg = ex.Message;
		}
		catch (Exception ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg = ex.Message;
		}
		if (strFailoverNode != null)
		{
			strNode = strFailoverNode;
		}
		if (hr == SMEHResults.SMEERR_MSCS_FAILOVER)
		{
			string arg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERHAS_798");
			string strMsg = string.Format(arg, m_strServer, m_Data.strMSCSNode, strNode, m_strServer);
			if (ShouldProcess(strMsg))
			{
				// The reconnect runs ConnecttoExchangeServerInternal, whose success path calls
				// SetEsefileOptions, which calls this method again. Its result counts only if a
				// provider exists afterwards.
				bool result = ConnecttoExchangeServer(bFirstTime: true, bInteractive: false, bCheckCCR: false);
				if (m_Provider != null)
				{
					return result;
				}
				return false;
			}
			WriteObject(StringTable.GetString("SMEPSSNAPIN_YOUSHOULDRELAU_77"));
			return false;
		}
		if (hr == 0)
		{
			return true;
		}
		// An error other than failover is not fatal: a yes from ShouldProcess lets the caller
		// proceed as if the check had passed.
		if (ShouldProcess(StringTable.GetString("SMEPSSNAPIN_UNABLETODETERM_78")))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads (bSet false) or writes (bSet true) the verification throttling flag and level on
	/// strEseComputer through the ref parameters. A name equal to m_strServer, ignoring case, uses
	/// this agent's provider. Other names get a helper agent connected without events and without
	/// the CCR check, which must pass the launch and version handshake first. Null or empty names
	/// return E_FAIL without a message.
	/// </summary>
	public uint GetORSetEseutilThrottlingOnVerificationServer(string strEseComputer, ref bool bEseUtilThrottlingEnabled, ref int nEseUtilThrottling, bool bSet)
	{
		uint hr = SMEHResults.E_FAIL;
		string strMsg;
		if (strEseComputer == null || strEseComputer == string.Empty)
		{
			return hr;
		}
		string strServer = strEseComputer;
		if (strEseComputer.ToLower() == m_strServer.ToLower())
		{
			try
			{
				// If validation fails, hr still holds its initial E_FAIL, and that is what the
				// caller receives.
				if (!ValidateISnapMgr())
				{
					WriteObject(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_799"));
				}
				else if (!bSet)
				{
					hr = 0u;
					base.ServiceProvider.verify.GetVerifyEsefileThrottling(out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
				}
				else if (bSet)
				{
					hr = 0u;
					base.ServiceProvider.verify.SetVerifyEsefileThrottling(bEseUtilThrottlingEnabled, nEseUtilThrottling);
				}
				return hr;
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				return hr;
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
				return hr;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				return hr;
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				return hr;
			}
		}
		SMEAgent pEseAgent = new SMEAgent(strEseComputer, bRegisterforEvents: false);
		hr = pEseAgent.GetINtapSnapMgrInterface(strEseComputer, bCheckCCR: false);
		if (SMEHResults.FAILED(hr))
		{
			if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
			{
				strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_79"), strEseComputer);
			}
			else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
			{
				strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETBAC_80"), strEseComputer);
			}
			else
			{
				strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETTHE_81"), strEseComputer);
			}
			strMsg = ((hr != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(hr, strMsg) : SMEErrorHandler.FormatConnectionError(hr, strMsg));
			WriteObject(strMsg);
			return hr;
		}
		hr = 0u;
		string msg = string.Empty;
		try
		{
			hr = pEseAgent.ServiceProvider.configure.VerifySmeLaunch(strServer);
		}
		catch (ProtocolException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg = ex.Message;
		}
		catch (FaultException<SmException> ex)
		{
			hr = (uint)ex.Detail.ErrorCode;
			msg = ex.Message;
		}
		catch (FaultException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg = ex.Message;
		}
		catch (Exception ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
			msg = ex.Message;
		}
		// On a version mismatch only a message is written, and hr, still E_NOTIMPL from the launch
		// check, is returned. A launch result other than E_NOTIMPL is returned unchanged after the
		// incompatible-server message.
		if (hr == SMEHResults.E_NOTIMPL)
		{
			msg = string.Empty;
			try
			{
				int sVersion = 0;
				pEseAgent.ServiceProvider.configure.GetSmeServerVersion(out sVersion);
				if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_82"), strEseComputer);
					WriteObject(strMsg);
				}
				else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_83"), strEseComputer);
					WriteObject(strMsg);
				}
				else if (!bSet)
				{
					hr = 0u;
					pEseAgent.ServiceProvider.verify.GetVerifyEsefileThrottling(out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
				}
				else if (bSet)
				{
					hr = 0u;
					pEseAgent.ServiceProvider.verify.SetVerifyEsefileThrottling(bEseUtilThrottlingEnabled, nEseUtilThrottling);
				}
				return hr;
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
				return hr;
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
				msg = ex.Message;
				return hr;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
				return hr;
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
				return hr;
			}
		}
		strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_64"), strEseComputer);
		WriteObject(strMsg);
		return hr;
	}

	/// <summary>
	/// Asks the service for its report folder and the host that owns it, shares that folder through
	/// SMHelper.SetReportFolderShare, and returns the share as a UNC path. Example: host SRV1 gives
	/// "\\SRV1\" + SERVER_REPORT_FOLDER_SHARE + "\". The output stays empty when the service call
	/// fails or the share call returns 0.
	/// </summary>
	public void SetServerReportFolderOption(out string strReportFolder)
	{
		strReportFolder = string.Empty;
		try
		{
			string strReportPath = null;
			string strHostName = null;
			uint hr = 0u;
			string msg = string.Empty;
			try
			{
				m_Provider.configure.GetReportFolderPath(out strReportPath, out strHostName);
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
				msg = ex.Message;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			// The inner ladder also catches a null m_Provider, so that case ends in the
			// set-up-the-folder message; the outer catch covers exceptions from the share step.
			if (hr == 0)
			{
				string strHost = null;
				// Falls back to m_strServer when the service returns no valid host name.
				if (SMSTR.Valid(strHostName))
				{
					strHost = strHostName;
				}
				else
				{
					strHost = m_strServer;
				}
				if (SMHelper.SMHelper.SetReportFolderShare(strHost, strReportPath, false, SMEKeyStrings.SERVER_REPORT_FOLDER_SHARE, SMEKeyStrings.SME_SHARE_REMARK, SMEKeyStrings.SME_APP_NAME) != 0)
				{
					strReportFolder = "\\\\" + strHost + "\\" + SMEKeyStrings.SERVER_REPORT_FOLDER_SHARE + "\\";
				}
			}
			else
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_PLEASESETUPTHE_84"));
			}
		}
		catch (Exception)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETUPT_85"));
		}
	}

	/// <summary>
	/// Queued messages are pushed before evtSync is set, so a thread woken by the event finds the
	/// message already in SMEMsgQueue.
	/// </summary>
	public virtual void WriteObject(string strMsg)
	{
		if (!bDifThread)
		{
			SMEMsgQueue.Push(strMsg);
			SMEMsgQueue.evtSync.Set();
		}
		else
		{
			cmd.WriteObject(strMsg);
		}
	}

	/// <summary>
	/// The messages and questions that go straight to cmd. The UI snap-in's agent overrides these.
	/// </summary>
	protected virtual void WriteToCmd(string strMsg)
	{
		cmd.WriteObject(strMsg);
	}

	protected virtual bool ShouldProcess(string strTarget)
	{
		return cmd.ShouldProcess(strTarget);
	}

	protected virtual bool ShouldProcess(string strTarget, string strAction)
	{
		return cmd.ShouldProcess(strTarget, strAction);
	}

	/// <summary>
	/// Looks m_strServer up in the list from GetIPLessDAGList. On the first case-insensitive match
	/// flagged bIsIPLessDAG, it stores that entry in exchangeData and returns true.
	/// </summary>
	public bool IsNonAAPDAG()
	{
		List<SmeExchangeData> exchngDataList = new List<SmeExchangeData>();
		try
		{
			GetIPLessDAGList(out exchngDataList);
		}
		catch (Exception)
		{
			// Without a reachable directory no IP-less DAG is known; the server is connected by
			// its own name.
			return false;
		}
		if (exchngDataList.Count > 0)
		{
			foreach (SmeExchangeData item in exchngDataList)
			{
				if (item.bIsIPLessDAG && item.strServerName.ToLower().Equals(m_strServer.ToLower()))
				{
					exchangeData = item;
					return true;
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Connects this agent to strDAG without the CCR check, then returns the active node the
	/// service reports for it. It returns an empty string when the connect left no provider or
	/// anything threw. As a side effect, it changes this agent's connection and m_Data.m_bDAG.
	/// </summary>
	public string GetDAGOwnerNode(string strDAG)
	{
		bool bIsCCR = false;
		SmeClusterNodes smeClusterNodes = null;
		try
		{
			GetINtapSnapMgrInterface(strDAG, bCheckCCR: false);
			if (m_Provider != null)
			{
				m_Provider.exchangeAdmin.GetExchangeClusterNodes(strDAG, out smeClusterNodes, out bIsCCR, out m_Data.m_bDAG);
			}
		}
		catch (Exception ex)
		{
			_ = ex.Message;
		}
		if (smeClusterNodes != null)
		{
			return smeClusterNodes.strActiveNode;
		}
		return string.Empty;
	}

	/// <summary>
	/// Same as ConnecttoExchangeServerInternal, with the final HRESULT dropped.
	/// </summary>
	public bool ConnecttoExchangeServer(bool bFirstTime, bool bInteractive, bool bCheckCCR)
	{
		uint hr;
		return ConnecttoExchangeServerInternal(bFirstTime, bInteractive, bCheckCCR, out hr);
	}

	/// <summary>
	/// Connects this agent to m_strServer and runs the full handshake. IsNonAAPDAG runs first so
	/// exchangeData is ready for the node loop in GetINtapSnapMgrInterface. On a first connect any
	/// failure returns false; on a later connect the user may retry once without the CCR check, and
	/// the launch check runs afterwards regardless. A server passes only when VerifySmeLaunch gives
	/// E_NOTIMPL, the version equals SME_VERSION_CURRENT and VerifySmeLaunch2 returns 0. hr starts
	/// as S_FALSE and holds the last code seen.
	/// </summary>
	public bool ConnecttoExchangeServerInternal(bool bFirstTime, bool bInteractive, bool bCheckCCR, out uint hr)
	{
		hr = SMEHResults.S_FALSE;
		string msg = string.Empty;
		try
		{
			if (IsNonAAPDAG())
			{
				WriteObject("Non - AAP DAG [" + m_strServer + "] is FOUND");
			}
			string strMsg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
			hr = GetINtapSnapMgrInterface(m_strServer, bCheckCCR);
			if (SMEHResults.FAILED(hr))
			{
				if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_0RETURNEDFROM1_66"), SMEErrorHandler.GetErrorCodeInHex(hr), m_strServer);
				}
				else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					strMsg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_67");
				}
				else
				{
					strMsg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
				}
				strMsg = ((hr != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(hr, strMsg) : SMEErrorHandler.FormatConnectionError(hr, strMsg));
				WriteObject(strMsg);
				if (!bFirstTime)
				{
					if (ShouldProcess(string.Format(StringTable.GetString("SMEPSSNAPIN_DOYOUWANTTOREC_826"), m_strServer), StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
					{
						// The retry skips the CCR check. If it succeeds, VerifySmeLaunch2 fills
						// m_Data here, and the launch check below still runs and fills it again on
						// the E_NOTIMPL path.
						hr = GetINtapSnapMgrInterface(m_strServer, bCheckCCR: false);
						if (SMEHResults.FAILED(hr))
						{
							string format = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_86");
							string strRetryMsg = ((hr != SMEHResults.E_FAIL) ? (format + SmeErrors.GetErrorDescription((int)hr)) : SMEErrorHandler.FormatConnectionError(hr, format));
							WriteObject(strRetryMsg);
						}
						else
						{
							hr = 0u;
							msg = string.Empty;
							try
							{
								hr = m_Provider.configure.VerifySmeLaunch2(m_strServer, out m_Data.lUpgradeVersion, out m_Data.strExchHost, false, out m_Data.bMSCS, out m_Data.strMSCSNode, out m_Data.lSpecVersion);
							}
							catch (ProtocolException ex)
							{
								hr = (uint)Marshal.GetHRForException(ex);
								msg = ex.Message;
							}
							catch (FaultException<SmException> ex)
							{
								hr = (uint)ex.Detail.ErrorCode;
								msg = ex.Message;
							}
							catch (FaultException ex)
							{
								hr = (uint)Marshal.GetHRForException(ex);
								msg = ex.Message;
							}
							catch (Exception ex)
							{
								hr = (uint)Marshal.GetHRForException(ex);
								msg = ex.Message;
							}
						}
					}
				}
				else
				{
					// These two codes get the access message; every other failure on a first
					// connect gets the generic connection message.
					if (hr == 0x80080005u || hr == 0x8000401Au)
					{
						WriteObject(StringTable.GetString("SMEPSSNAPIN_YOUDONOTHAVETH_87"));
						return false;
					}
					if (SMEHResults.FAILED(hr))
					{
						WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_THECONNECTIONT_88"), m_strServer));
						return false;
					}
				}
			}
			// A null provider, for example after a declined retry, makes this call throw. The
			// ladder turns that into a code other than E_NOTIMPL, which leads to the
			// incompatible-server message.
			hr = 0u;
			msg = string.Empty;
			try
			{
				hr = m_Provider.configure.VerifySmeLaunch(m_strServer);
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
				msg = ex.Message;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			if (hr == SMEHResults.E_NOTIMPL)
			{
				int sVersion = 0;
				hr = 0u;
				msg = string.Empty;
				try
				{
					m_Provider.configure.GetSmeServerVersion(out sVersion);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
					msg = ex.Message;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				// The version is stored in m_Data.m_nSMEVersion before it is judged, so even a
				// rejected server leaves its version there; a failed call stores 0.
				m_Data.m_nSMEVersion = sVersion;
				if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
				{
					WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_69"), m_strServer));
					return false;
				}
				if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
				{
					WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_70"), m_strServer));
					return false;
				}
				hr = 0u;
				msg = string.Empty;
				try
				{
					hr = m_Provider.configure.VerifySmeLaunch2(m_strServer, out m_Data.lUpgradeVersion, out m_Data.strExchHost, false, out m_Data.bMSCS, out m_Data.strMSCSNode, out m_Data.lSpecVersion);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
					msg = ex.Message;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				if (m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NO_NEEDED_VSS || m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NEEDED_VSS)
				{
					m_Data.m_bVSS = true;
				}
				else
				{
					m_Data.m_bVSS = true;
				}
				if (m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_EXCHANGE55)
				{
					WriteObject(StringTable.GetString("SMEPSSNAPIN_THISVERSIONOFS_71"));
					return false;
				}
				// Unlike ConnecttoTarget, a nonzero VerifySmeLaunch2 result always ends in false
				// here; SwitchLaunchResult only chooses between its own message and the generic
				// one.
				if (hr != 0)
				{
					msg = null;
					if (!SMEErrorHandler.SwitchLaunchResult(hr, m_strServer, m_Data.strExchHost, out msg))
					{
						WriteObject(msg);
						return false;
					}
					WriteObject(StringTable.GetString("SMEPSSNAPIN_THESNAPMANAGER_89"));
					return false;
				}
				// The return value of SetEsefileOptions does not affect the result; a missing
				// verification computer only produces its message.
				if (hr != SMEHResults.SMEERR_EXCH55_FEATUREDISABLE)
				{
					SetEsefileOptions();
				}
				return true;
			}
			WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_72"), m_strServer));
			return false;
		}
		catch (Exception)
		{
			WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_90"), m_strServer));
			return false;
		}
	}

	/// <summary>
	/// Checks that each selected storage group's SnapInfo disk has room for a backup, and writes a
	/// message for each shortfall. DAG servers skip the check and return true. A group whose
	/// SnapInfo and log share a disk gets its own service check. Other selected groups are pooled
	/// by SnapInfo disk, their log counts are added, and the disk must hold that many log files
	/// plus FREESPACE_INFO_EXTRA. pCheck must have at least pExInfo.cSG entries.
	/// </summary>
	public bool CheckFreeDiskSpaceForBackupEx(bool[] pCheck, ref ulong ulTotalLogs, SmeExchangeInfo pExInfo)
	{
		if (!ValidateISnapMgr())
		{
			return false;
		}
		if (pExInfo.bDAG)
		{
			return true;
		}
		string strServer = pExInfo.strServer;
		uint hr = 0u;
		string strMsg = null;
		ulong ullFreeBytesAvailable = 0uL;
		ulong ulTotalFreeBytes = 0uL;
		ulTotalLogs = 0uL;
		// Marks groups already handled: skipped, checked alone, or pooled with an earlier group on
		// the same SnapInfo disk.
		bool[] rgbDone = new bool[pExInfo.cSG];
		string strSnapInfoDisk = null;
		bool result = true;
		for (ulong iSG = 0uL; iSG < pExInfo.cSG; iSG++)
		{
			if (rgbDone[iSG])
			{
				continue;
			}
			if (!pCheck[iSG])
			{
				rgbDone[iSG] = true;
				continue;
			}
			// Same-disk groups are checked by the service alone (last argument false) and never
			// join a pooled total. No-space marks the result false and the loop goes on, while any
			// other error stops it.
			if (pExInfo.rgSG[iSG].strSGSnapInfoDisk.ToLower() == pExInfo.rgSG[iSG].strLOGDisk.ToLower())
			{
				rgbDone[iSG] = true;
				if (m_Provider == null)
				{
					continue;
				}
				ulTotalFreeBytes = 0uL;
				string msg = string.Empty;
				try
				{
					m_Provider.backup.CheckBackupInfoFreeSpace(strServer, pExInfo.rgSG[iSG].strSGName, pExInfo.rgSG[iSG].strLOG, out ulTotalFreeBytes, out ullFreeBytesAvailable, false);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
					msg = ex.Message;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				if (hr == SMEHResults.SMEERR_BACK_NOFREESPACE)
				{
					result = false;
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_11"), ullFreeBytesAvailable, pExInfo.rgSG[iSG].strSGSnapInfo);
					WriteObject(strMsg);
					continue;
				}
				if (hr == 0)
				{
					continue;
				}
				strMsg = StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETFRE_802");
				strMsg = SMEErrorHandler.FormatError(hr, strMsg);
				WriteObject(strMsg);
				result = false;
				break;
			}
			strSnapInfoDisk = pExInfo.rgSG[iSG].strSGSnapInfoDisk;
			bool bContinue = true;
			bool bDiskOK = true;
			// Example: groups A, B and C, with A and C on SnapInfo disk S and their logs
			// elsewhere. At A, the inner loop marks A and C done and adds, say, 100 and 50 logs,
			// so S must hold 150 log files plus FREESPACE_INFO_EXTRA; the outer loop then skips C.
			// ulTotalLogs is reset per disk, so the caller gets the last disk's total.
			ulTotalLogs = 0uL;
			ullFreeBytesAvailable = 0uL;
			// Starts at 0, so it picks up group iSG itself as well as later groups; earlier ones
			// are already marked done.
			for (ulong jSG = 0uL; jSG < pExInfo.cSG; jSG++)
			{
				if (rgbDone[jSG])
				{
					continue;
				}
				if (!pCheck[jSG])
				{
					rgbDone[jSG] = true;
				}
				else
				{
					if (!(strSnapInfoDisk.ToLower() == pExInfo.rgSG[jSG].strSGSnapInfoDisk.ToLower()))
					{
						continue;
					}
					rgbDone[jSG] = true;
					if (!(pExInfo.rgSG[jSG].strSGSnapInfoDisk.ToLower() == pExInfo.rgSG[jSG].strLOGDisk.ToLower()) && m_Provider != null)
					{
						ulong ulSGLogs = 0uL;
						string msg = string.Empty;
						try
						{
							// ullFreeBytesAvailable is overwritten by each call, so the pooled
							// comparison uses the free space reported for the last group on the
							// disk.
							m_Provider.backup.CheckBackupInfoFreeSpace(strServer, pExInfo.rgSG[jSG].strSGName, pExInfo.rgSG[jSG].strLOG, out ulSGLogs, out ullFreeBytesAvailable, true);
						}
						catch (ProtocolException ex)
						{
							hr = (uint)Marshal.GetHRForException(ex);
							msg = ex.Message;
						}
						catch (FaultException<SmException> ex)
						{
							hr = (uint)ex.Detail.ErrorCode;
							msg = ex.Message;
						}
						catch (FaultException ex)
						{
							hr = (uint)Marshal.GetHRForException(ex);
							msg = ex.Message;
						}
						catch (Exception ex)
						{
							hr = (uint)Marshal.GetHRForException(ex);
							msg = ex.Message;
						}
						if (hr == SMEHResults.SMEERR_BACK_NOFREESPACE)
						{
							bDiskOK = false;
							result = false;
							strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_39"), ullFreeBytesAvailable, pExInfo.rgSG[jSG].strSGSnapInfo, ulSGLogs);
							WriteObject(strMsg);
						}
						else if (hr != 0)
						{
							strMsg = StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETFRE_92");
							strMsg = SMEErrorHandler.FormatError(hr, strMsg);
							WriteObject(strMsg);
							bDiskOK = false;
							result = false;
							bContinue = false;
							break;
						}
						ulTotalLogs += ulSGLogs;
					}
				}
			}
			// A disk already reported short is not reported again. A free figure of zero, which
			// includes the case where no call was made, skips the comparison.
			if (bDiskOK && ullFreeBytesAvailable != 0L)
			{
				ulong ulBytesNeeded = 0uL;
				// Log file size depends on version: EXCH_LOGFILE_SIZE_E12 from
				// EXCHANGE_VERSION_2007 on, EXCH_LOGFILE_SIZE before it.
				ulBytesNeeded = ((m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007) ? (ulTotalLogs * SMEKeyStrings.EXCH_LOGFILE_SIZE_E12 + SMEKeyStrings.FREESPACE_INFO_EXTRA) : (ulTotalLogs * SMEKeyStrings.EXCH_LOGFILE_SIZE + SMEKeyStrings.FREESPACE_INFO_EXTRA));
				if (ullFreeBytesAvailable < ulBytesNeeded)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_91"), ullFreeBytesAvailable, pExInfo.rgSG[iSG].strSGSnapInfo, ulTotalLogs);
					WriteObject(strMsg);
					result = false;
				}
			}
			if (!bContinue)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Loads the verification settings through this agent's provider into m_VerData and m_MPData,
	/// then settles which computer runs verification. Returns true when a verification computer is
	/// known. When none is found, it writes a message and, if m_ulEseutilVersion is below
	/// EXCHANGE_VERSION_2003_SP2, switches throttling off.
	/// </summary>
	public bool SetEsefileOptions()
	{
		string strEseHost = string.Empty;
		string strEsePath = string.Empty;
		uint hr = 0u;
		if (ValidateISnapMgr())
		{
			string strExchHost = null;
			string strEsefilePath = null;
			string strMountPointDir = null;
			bool bUseDrvIfAvail = true;
			try
			{
				m_Provider.verify.GetVerifyEsefilePath(out strExchHost, out strEsefilePath, true, (uint)m_Data.lSpecVersion, out strMountPointDir, out bUseDrvIfAvail, out m_VerData.m_ulEseutilVersion, out m_VerData.m_bEseUtilThrottlingEnabled, out m_VerData.m_nEseUtilThrottling);
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
			}
			if (strExchHost != null && strExchHost != string.Empty)
			{
				m_VerData.m_strEseComputer = strExchHost;
				strEseHost = strExchHost;
			}
			// The mount point directory is kept only when the call succeeded. The drive flag is
			// copied in any case and stays true when the call threw.
			if (strMountPointDir != null && hr == 0)
			{
				m_MPData.m_strMountPointDir = strMountPointDir;
			}
			m_MPData.m_bUseDrvIfAvail = bUseDrvIfAvail;
			if (strEsefilePath != null)
			{
				m_VerData.m_strExchEsePath = strEsefilePath;
				strEsePath = strEsefilePath;
			}
			// Error codes split three ways. SMEERR_SNAPDRIVE_NO gets its own message, and the two
			// mount point errors get the mount point message. All others get a validation failure,
			// plus a request to copy the tool when a path came back and the error is not about the
			// tool's version.
			if (hr != 0)
			{
				if (hr == SMEHResults.SMEERR_SNAPDRIVE_NO)
				{
					string msg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETVER_806"), strEseHost, hr, strEseHost);
					WriteObject(msg);
				}
				else if (hr != SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL && hr != SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
				{
					string arg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_807"), m_strServer, strEseHost);
					arg = SMEErrorHandler.FormatError(hr, arg);
					WriteObject(arg);
					if (strEsefilePath != null && hr != SMEHResults.SMEERR_ESEUTIL_VERSION && hr != SMEHResults.SMEERR_ESEUTIL_GETVER)
					{
						arg = string.Format(StringTable.GetString("SMEPSSNAPIN_PLEASECOPYESEU_808"), strEsePath);
						arg = SMEErrorHandler.FormatError(hr, arg);
						WriteObject(arg);
					}
				}
				else if (hr == SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL || hr == SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
				{
					WriteObject(StringTable.GetString("SMEPSSNAPIN_THEMOUNTPOINTC_941"));
				}
			}
		}
		bool bEseComputer = false;
		string hostName = Dns.GetHostName();
		// A host other than this machine, combined with SMEERR_SNAPDRIVE_NO, is accepted as is, so
		// m_VerData.m_strEseComputer keeps the host the service returned. Otherwise the
		// CLIENT_ESEFILE_COMPUTER_KEY setting replaces it, and an empty setting means no
		// verification computer.
		if (hostName.ToLower() != strEseHost.ToLower() && hr == SMEHResults.SMEERR_SNAPDRIVE_NO)
		{
			bEseComputer = true;
		}
		else
		{
			m_VerData.m_strEseComputer = SMConfig.GetCfgSetting(m_strServer, SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY);
			if (m_VerData.m_strEseComputer != null && m_VerData.m_strEseComputer != string.Empty)
			{
				bEseComputer = true;
			}
			if (bEseComputer)
			{
				// A configured computer equal to the returned host is kept unless the earlier call
				// failed with something other than SMEERR_SNAPDRIVE_NO. A different computer is
				// queried through GetEseutilPathFromSmeSrvr, and its settings replace the current
				// ones only when it answers 0 or SMEERR_SNAPDRIVE_NO.
				if (m_VerData.m_strEseComputer.ToLower() == strEseHost.ToLower())
				{
					if (hr != 0 && hr != SMEHResults.SMEERR_SNAPDRIVE_NO)
					{
						bEseComputer = false;
					}
				}
				else
				{
					string strMountPointDir = null;
					bool bUseDrvIfAvail2 = true;
					long ulEseutilVersion = 0L;
					bool bEseUtilThrottlingEnabled = false;
					int nEseUtilThrottling = 0;
					hr = GetEseutilPathFromSmeSrvr(m_VerData.m_strEseComputer, out var strExchEsePath, bFirstTime: false, out strMountPointDir, out bUseDrvIfAvail2, out ulEseutilVersion, out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
					if (hr != 0 && hr != SMEHResults.SMEERR_SNAPDRIVE_NO)
					{
						bEseComputer = false;
					}
					else
					{
						m_MPData.m_bUseDrvIfAvail = bUseDrvIfAvail2;
						m_MPData.m_strMountPointDir = strMountPointDir;
						m_VerData.m_ulEseutilVersion = ulEseutilVersion;
						m_VerData.m_strExchEsePath = strExchEsePath;
						m_VerData.m_nEseUtilThrottling = nEseUtilThrottling;
						m_VerData.m_bEseUtilThrottlingEnabled = bEseUtilThrottlingEnabled;
					}
				}
			}
		}
		if (!bEseComputer)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_942"));
			if (m_VerData.m_ulEseutilVersion < (long)SMEKeyStrings.EXCHANGE_VERSION_2003_SP2)
			{
				m_VerData.m_bEseUtilThrottlingEnabled = false;
				m_VerData.m_nEseUtilThrottling = 0;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Gets the verification tool path, mount point directory, drive flag, tool version and
	/// throttling settings from the service on strEseComputer. A name equal to m_strServer uses
	/// this agent once ValidateISnapMgr passes. Other names get a helper agent connected without
	/// events or CCR check; it is told about this agent's m_strServer and held to the E_NOTIMPL and
	/// version handshake. bFirstTime true suppresses the failure messages of the final call, and
	/// null or empty names return E_FAIL.
	/// </summary>
	public uint GetEseutilPathFromSmeSrvr(string strEseComputer, out string strExchEsePath, bool bFirstTime, out string strMountPointDir, out bool bUseDrvIfAvail, out long ulEseutilVersion, out bool bEseUtilThrottlingEnabled, out int nEseUtilThrottling)
	{
		strExchEsePath = null;
		strMountPointDir = null;
		bUseDrvIfAvail = true;
		ulEseutilVersion = 0L;
		bEseUtilThrottlingEnabled = true;
		nEseUtilThrottling = 0;
		uint hr = SMEHResults.E_FAIL;
		bool bOK = true;
		string strMsg = string.Empty;
		if (strEseComputer == null || strEseComputer == string.Empty)
		{
			return hr;
		}
		SMEAgent pEseAgent = null;
		WriteObject(StringTable.GetString("SMEPSSNAPIN_CURRENT_1339") + m_strServer);
		if (strEseComputer.ToLower() == m_strServer.ToLower())
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_LOCAL_1340") + strEseComputer);
			if (ValidateISnapMgr())
			{
				pEseAgent = this;
				bOK = true;
			}
			else
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_56"));
				bOK = false;
			}
		}
		else
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_REMOTE_1341") + strEseComputer);
			string strServer = strEseComputer;
			pEseAgent = new SMEAgent(strServer, bRegisterforEvents: false);
			hr = pEseAgent.GetINtapSnapMgrInterface(strServer, bCheckCCR: false);
			if (SMEHResults.FAILED(hr))
			{
				if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_809"), strEseComputer);
				}
				else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTHE_810"), strEseComputer);
				}
				else
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTHE_811"), strEseComputer);
				}
				strMsg = ((hr != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(hr, strMsg) : SMEErrorHandler.FormatConnectionError(hr, strMsg));
				WriteObject(strMsg);
				bOK = false;
			}
			else
			{
				hr = 0u;
				string msg = string.Empty;
				try
				{
					hr = pEseAgent.m_Provider.configure.VerifySmeLaunch(m_strServer);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
					msg = ex.Message;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
					msg = ex.Message;
				}
				if (hr == SMEHResults.E_NOTIMPL)
				{
					int sVersion = 0;
					msg = string.Empty;
					try
					{
						pEseAgent.m_Provider.configure.GetSmeServerVersion(out sVersion);
					}
					catch (ProtocolException ex)
					{
						hr = (uint)Marshal.GetHRForException(ex);
						msg = ex.Message;
					}
					catch (FaultException<SmException> ex)
					{
						hr = (uint)ex.Detail.ErrorCode;
						msg = ex.Message;
					}
					catch (FaultException ex)
					{
						hr = (uint)Marshal.GetHRForException(ex);
						msg = ex.Message;
					}
					catch (Exception ex)
					{
						hr = (uint)Marshal.GetHRForException(ex);
						msg = ex.Message;
					}
					// Only a version equal to SME_VERSION_CURRENT keeps bOK true.
					if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
					{
						WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_943"), strEseComputer));
						bOK = false;
					}
					else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
					{
						WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_944"), strEseComputer));
						bOK = false;
					}
				}
				else
				{
					WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_945"), strEseComputer));
					bOK = false;
				}
			}
		}
		if (bOK)
		{
			string strHostName = StringTable.GetString("SMEPSSNAPIN_UNKNOWN_1342");
			string strExchHost = null;
			string strEsefilePath = null;
			string strMountDir = null;
			try
			{
				hr = 0u;
				// The spec version passed is this agent's m_Data.lSpecVersion, even when pEseAgent
				// is a helper. The drive flag, tool version and throttling values are written
				// straight to the caller's out parameters.
				pEseAgent.m_Provider.verify.GetVerifyEsefilePath(out strExchHost, out strEsefilePath, true, (uint)m_Data.lSpecVersion, out strMountDir, out bUseDrvIfAvail, out ulEseutilVersion, out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
			}
			if (strExchHost != null && strExchHost != string.Empty)
			{
				strHostName = strExchHost;
			}
			// The path and mount directory reach the caller only on success; on failure they keep
			// their null defaults.
			if (hr == 0)
			{
				strExchEsePath = strEsefilePath;
				strMountPointDir = strMountDir;
			}
			else
			{
				if (!bFirstTime)
				{
					if (hr == SMEHResults.SMEERR_SNAPDRIVE_NO)
					{
						strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_812"), strHostName);
						strMsg = SMEErrorHandler.FormatError(hr, strMsg);
						WriteObject(strMsg);
					}
					else
					{
						strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_813"), strEseComputer, strHostName);
						strMsg = SMEErrorHandler.FormatError(hr, strMsg);
						WriteObject(strMsg);
					}
				}
				bOK = false;
			}
		}
		// hr can still hold E_NOTIMPL from the launch check, so success is reported as 0
		// regardless.
		if (!bOK)
		{
			return hr;
		}
		return 0u;
	}

	/// <summary>
	/// Pushes a mount point choice to the verification settings on strEseComputer through
	/// SetEseUtilPath. Here local means the machine running this code (Dns.GetHostName), not
	/// m_strServer, and the local case reports a first error itself. A remote computer needs a
	/// fresh ConnecttoServerEx connect and the E_NOTIMPL and version handshake. Returns the HRESULT
	/// of the last step, which is E_NOTIMPL after a version mismatch.
	/// </summary>
	public uint SetEseutilPathToSmeSrvr(string strEseComputer, string wszMountPointDir, bool bUseDrvIfAvail, ref string strPath, ref string strHost, ref bool bOK2)
	{
		uint hr = SMEHResults.E_FAIL;
		string strServer = strEseComputer;
		if (strEseComputer.ToLower() == Dns.GetHostName().ToLower())
		{
			if (!ValidateISnapMgr())
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_56"));
			}
			else
			{
				hr = SetEseUtilPath(this, strEseComputer, bReport1Err: true, wszMountPointDir, bUseDrvIfAvail, ref strPath, ref strHost, ref bOK2);
			}
		}
		else
		{
			SMEAgent pEseAgent = new SMEAgent(strEseComputer);
			hr = pEseAgent.ConnecttoServerEx(strEseComputer);
			if (SMEHResults.FAILED(hr))
			{
				string strMsg;
				if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_93"), strEseComputer);
				}
				else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETTHE_94"), strEseComputer);
				}
				else
				{
					strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETTHE_95"), strEseComputer);
				}
				// Here the SmeErrors description is appended for every code, E_FAIL included,
				// unlike the FormatConnectionError branches in the other methods.
				strMsg += SmeErrors.GetErrorDescription((int)hr);
				WriteObject(strMsg);
			}
			else
			{
				try
				{
					hr = pEseAgent.ServiceProvider.configure.VerifySmeLaunch(strServer);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				if (hr == SMEHResults.E_NOTIMPL)
				{
					int sVersion = 0;
					// Unlike the launch check, this call sits outside a try, so its exception
					// reaches the caller.
					pEseAgent.ServiceProvider.configure.GetSmeServerVersion(out sVersion);
					if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
					{
						string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_82"), strEseComputer);
						WriteObject(strMsg);
					}
					else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
					{
						string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_83"), strEseComputer);
						WriteObject(strMsg);
					}
					else
					{
						hr = SetEseUtilPath(pEseAgent, strEseComputer, bReport1Err: false, wszMountPointDir, bUseDrvIfAvail, ref strPath, ref strHost, ref bOK2);
					}
				}
				else
				{
					string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_64"), strEseComputer);
					WriteObject(strMsg);
				}
			}
		}
		return hr;
	}

	/// <summary>
	/// Reads the current verification settings from pISnapMgr2's provider and reports them through
	/// strPath, strHost and bOK2. When they are usable and a mount point directory longer than two
	/// characters is given, it writes that directory back with the existing tool path. On success
	/// it records strEseComputer and the mount settings in this agent's m_VerData and m_MPData. The
	/// spec version sent is this agent's m_Data.lSpecVersion.
	/// </summary>
	public uint SetEseUtilPath(SMEAgent pISnapMgr2, string strEseComputer, bool bReport1Err, string wszMountPointDir, bool bUseDrvIfAvail, ref string strPath, ref string strHost, ref bool bOK2)
	{
		bool result = true;
		strPath = string.Empty;
		strHost = string.Empty;
		bOK2 = true;
		string strExchHost = null;
		string strEsefilePath = null;
		string strMountPointDir = null;
		bool bUseDrvIfAvail2 = true;
		long ulEseutilVersion = 0L;
		bool bEseUtilThrottlingEnabled = false;
		int nEseUtilThrottling = 0;
		uint hr = 0u;
		try
		{
			pISnapMgr2.ServiceProvider.verify.GetVerifyEsefilePath(out strExchHost, out strEsefilePath, true, (uint)m_Data.lSpecVersion, out strMountPointDir, out bUseDrvIfAvail2, out ulEseutilVersion, out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
		}
		catch (ProtocolException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
		}
		catch (FaultException<SmException> ex)
		{
			hr = (uint)ex.Detail.ErrorCode;
		}
		catch (FaultException ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
		}
		catch (Exception ex)
		{
			hr = (uint)Marshal.GetHRForException(ex);
		}
		// bOK2 stays true for success, SMEERR_SNAPDRIVE_NO and the two mount point errors; only
		// other codes make it false.
		if (hr == 0)
		{
			bOK2 = true;
		}
		else
		{
			if (hr == SMEHResults.SMEERR_SNAPDRIVE_NO)
			{
				string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_96"), strEseComputer);
				strMsg += SmeErrors.GetErrorDescription((int)hr);
				WriteObject(strMsg);
			}
			else if (hr != SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL && hr != SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
			{
				bOK2 = false;
			}
		}
		if (strExchHost != null && strExchHost != string.Empty)
		{
			strHost = strExchHost;
		}
		strExchHost = null;
		if (strEsefilePath != null && strEsefilePath != string.Empty)
		{
			strPath = strEsefilePath;
		}
		if (!bOK2 && bReport1Err)
		{
			string strMsg;
			if (strPath != string.Empty)
			{
				strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTHE_97"), strPath, strHost, strEseComputer);
			}
			else
			{
				strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_98"), strHost, strEseComputer);
			}
			strMsg += SmeErrors.GetErrorDescription((int)hr);
			WriteObject(strMsg);
		}
		// With bOK2 false, the user is told to set the path, and nothing is written or recorded.
		if (!bOK2 && hr != SMEHResults.SMEERR_SNAPDRIVE_NO)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_PLEASESETTHEES_99"));
			result = false;
		}
		else if (SMSTR.Valid(wszMountPointDir) && wszMountPointDir.Length > 2)
		{
			string strServer = strEseComputer;
			// The write reuses the tool path the service already has, so an empty path leaves the
			// settings unchanged.
			if (strEsefilePath != null && strEsefilePath != string.Empty)
			{
				try
				{
					pISnapMgr2.ServiceProvider.verify.SetVerifyEsefilePath(strServer, strEsefilePath, true, (uint)m_Data.lSpecVersion, wszMountPointDir, bUseDrvIfAvail);
				}
				catch (ProtocolException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				catch (FaultException<SmException> ex)
				{
					hr = (uint)ex.Detail.ErrorCode;
				}
				catch (FaultException ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				catch (Exception ex)
				{
					hr = (uint)Marshal.GetHRForException(ex);
				}
				if (hr == SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL || hr == SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
				{
					string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETUPM_100"), strEseComputer);
					strMsg += SmeErrors.GetErrorDescription((int)hr);
					WriteObject(strMsg);
				}
			}
		}
		if (result)
		{
			m_VerData.m_strEseComputer = strEseComputer;
			// Example: if "M:" passes SMSTR.Valid, it is under three characters, so nothing was
			// written above and the service's reported directory is kept if non-empty. A value
			// such as "M:\Mnt" is stored as given, as is any value SMSTR.Valid rejects.
			if (SMSTR.Valid(wszMountPointDir) && wszMountPointDir.Length < 3)
			{
				if (strMountPointDir != null && strMountPointDir != string.Empty)
				{
					m_MPData.m_strMountPointDir = strMountPointDir;
				}
			}
			else
			{
				m_MPData.m_strMountPointDir = wszMountPointDir;
			}
			m_MPData.m_bUseDrvIfAvail = bUseDrvIfAvail;
		}
		return hr;
	}

	/// <summary>
	/// Validates strTempPath for a restore and returns false after a message at the first rule it
	/// breaks. VSS and m_bExchange55 setups skip the check. Otherwise the path needs at least three
	/// characters, must not be a root or end in a colon, and must have a drive number. Its volume
	/// must also differ from the volume of each database file in rgSGInfo.
	/// </summary>
	public bool CheckTempPath(SmeStorageGroupInfo rgSGInfo, string strTempPath)
	{
		if (m_Data.m_bVSS || m_Data.m_bExchange55)
		{
			return true;
		}
		if (strTempPath == null || strTempPath == string.Empty || strTempPath.Length < 3)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_INVALIDTEMPORA_101"));
			return false;
		}
		StringBuilder sbTempPath = new StringBuilder(strTempPath);
		if (SMESvrAgentBase.PathIsRoot(sbTempPath) || strTempPath[strTempPath.Length - 1] == ':')
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_CANNOTSPECIFYA_102"));
			return false;
		}
		int nDrive = SMESvrAgentBase.PathGetDriveNumber(sbTempPath);
		if (nDrive == -1)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_INVALIDTEMPORA_103"));
			return false;
		}
		StringBuilder sbTempVolume = new StringBuilder((int)SMEKeyStrings.MAX_PATH);
		StringBuilder sbVolume = new StringBuilder((int)SMEKeyStrings.MAX_PATH);
		// When GetVolumePathName fails, the volume falls back to the path's first character.
		if (!SMESvrAgentBase.GetVolumePathName(sbTempPath, sbVolume, SMEKeyStrings.MAX_PATH - 1))
		{
			sbTempVolume.Append(strTempPath[0]);
		}
		else
		{
			sbTempVolume = new StringBuilder(sbVolume.ToString());
		}
		StringBuilder pathName = new StringBuilder((int)SMEKeyStrings.MAX_PATH);
		if (rgSGInfo != null && rgSGInfo.rgDatabase != null)
		{
			for (int i = 0; (long)i < rgSGInfo.cDatabase; i++)
			{
				StringBuilder sbEdb = new StringBuilder(rgSGInfo.rgDatabase[i].strEDB);
				if (!SMESvrAgentBase.GetVolumePathName(sbEdb, sbVolume, SMEKeyStrings.MAX_PATH - 1))
				{
					pathName.Append(rgSGInfo.rgDatabase[i].strEDB[0]);
				}
				else
				{
					pathName = sbVolume;
				}
				// Example: temp path "D:\Temp" resolves to volume "D:\", and a database at
				// "D:\db\a.edb" resolves to the same volume, so the path is rejected; the
				// comparison ignores case.
				if (sbTempVolume.ToString().ToLower() == pathName.ToString().ToLower())
				{
					WriteObject(StringTable.GetString("SMEPSSNAPIN_TEMPORARYPATHC_104"));
					return false;
				}
			}
		}
		if (m_Data.m_bVSS && rgSGInfo.strLOG != null && rgSGInfo.strLOG != string.Empty && rgSGInfo.strSGSysPath != null && rgSGInfo.strSGSysPath != string.Empty)
		{
			StringBuilder sbLog = new StringBuilder(rgSGInfo.strLOG);
			if (!SMESvrAgentBase.GetVolumePathName(sbLog, sbVolume, SMEKeyStrings.MAX_PATH - 1))
			{
				pathName.Append(rgSGInfo.strLOG[0]);
			}
			else
			{
				pathName = sbVolume;
			}
			if (sbTempVolume.ToString().ToLower() == pathName.ToString().ToLower())
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_TEMPORARYPATHC_105"));
				return false;
			}
			StringBuilder sbSysPath = new StringBuilder(rgSGInfo.strSGSysPath);
			if (!SMESvrAgentBase.GetVolumePathName(sbSysPath, sbVolume, SMEKeyStrings.MAX_PATH - 1))
			{
				pathName.Append(rgSGInfo.strSGSysPath[0]);
			}
			else
			{
				pathName = sbVolume;
			}
			if (sbTempVolume.ToString().ToLower() == pathName.ToString().ToLower())
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_TEMPORARYPATHC_106"));
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Checks free space for restoring a storage group's logs; a null rgSGInfo, a null log path or
	/// a service failure ends in false. The service returns two free figures and whether circular
	/// logging is on. The temporary directory is sent only without VSS, and in that case the first
	/// figure must cover rgLogInfo.cwLogs files plus FREESPACE_INFO_EXTRA. The second figure, for
	/// the log location, must cover either the margin alone or every needed log plus the margin.
	/// </summary>
	public bool CheckFreeDiskSpaceForRestoreInternal(SmeStorageGroupInfo rgSGInfo, string strTempPath, string strInfoPath, SmeBackupLogInfo rgLogInfo, uint ulLogToLive, bool bPointToTime)
	{
		if (rgSGInfo != null)
		{
			if (rgSGInfo.strLOG == null)
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTRA_31"));
				return false;
			}
			string strTempDir = string.Empty;
			if (!m_Data.m_bVSS)
			{
				strTempDir = strTempPath;
			}
			ulong ullFreeBytesAvailable = 0uL;
			ulong ulTotalFreeBytes = 0uL;
			bool bIsCircLogEnabled = false;
			string strSnapInfoPath = string.Empty;
			strSnapInfoPath = strInfoPath;
			uint hr = 0u;
			string msg = string.Empty;
			try
			{
				base.ServiceProvider.restore.CheckRestoreFreeSpace(strTempDir, rgSGInfo.strLOG, strSnapInfoPath, out ullFreeBytesAvailable, out ulTotalFreeBytes, out bIsCircLogEnabled);
			}
			catch (ProtocolException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (FaultException<SmException> ex)
			{
				hr = (uint)ex.Detail.ErrorCode;
				msg = ex.Message;
			}
			catch (FaultException ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (Exception ex)
			{
				hr = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			if (!string.IsNullOrEmpty(msg))
			{
				WriteObject(msg);
			}
			// Logs needed: without VSS, ulLogToLive is used as given; with VSS, cwLogs is added to
			// it for a full restore and replaces it for a point-in-time restore. Example: VSS, not
			// point-in-time, ulLogToLive 10 and cwLogs 5 give 15 logs.
			uint ulLogsNeeded = ulLogToLive;
			if (hr == 0)
			{
				ulong ulLogDiskFree;
				if (!m_Data.m_bVSS)
				{
					if (ullFreeBytesAvailable < rgLogInfo.cwLogs * SMEKeyStrings.EXCH_LOGFILE_SIZE + SMEKeyStrings.FREESPACE_INFO_EXTRA)
					{
						string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_8"), ullFreeBytesAvailable, strTempPath, rgLogInfo.cwLogs);
						WriteObject(strMsg);
						return false;
					}
				}
				else if (!bPointToTime)
				{
					ulLogsNeeded += rgLogInfo.cwLogs;
				}
				else
				{
					ulLogsNeeded = rgLogInfo.cwLogs;
				}
				ulLogDiskFree = ulTotalFreeBytes;
				bool bFullCheck = true;
				if (m_Data.m_bVSS)
				{
					// The full check applies with VSS for point-in-time or with circular logging
					// off, and without VSS only when neither point-in-time nor circular logging is
					// set.
					bFullCheck = bPointToTime || !bIsCircLogEnabled;
				}
				else
				{
					bFullCheck = !bPointToTime && !bIsCircLogEnabled;
				}
				if (!bFullCheck)
				{
					// Short of even FREESPACE_INFO_EXTRA, the message is written and control falls
					// through to the failure path, so the method returns false.
					if (ulTotalFreeBytes < SMEKeyStrings.FREESPACE_INFO_EXTRA)
					{
						string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_10"), ulTotalFreeBytes, rgSGInfo.strLOG);
						WriteObject(strMsg);
					}
					else
					{
						return true;
					}
				}
				else
				{
					ulong ulBytesNeeded = 0uL;
					// Example: 15 logs on a server with lSpecVersion at or above
					// EXCHANGE_VERSION_2007 need 15 times EXCH_LOGFILE_SIZE_E12 plus
					// FREESPACE_INFO_EXTRA bytes on the log disk.
					ulBytesNeeded = ((m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007) ? ((ulong)((long)ulLogsNeeded * (long)SMEKeyStrings.EXCH_LOGFILE_SIZE_E12) + SMEKeyStrings.FREESPACE_INFO_EXTRA) : ((ulong)((long)ulLogsNeeded * (long)SMEKeyStrings.EXCH_LOGFILE_SIZE) + SMEKeyStrings.FREESPACE_INFO_EXTRA));
					if (ulLogDiskFree < ulBytesNeeded)
					{
						string strMsg = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_9"), ulLogDiskFree, rgSGInfo.strLOG, ulLogsNeeded);
						WriteObject(strMsg);
						return false;
					}
					return true;
				}
			}
			string strErr = StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTEM_107");
			strErr += SmeErrors.GetErrorDescription((int)hr);
			// These two codes return false without the final storage-group message; other failures
			// reach it.
			if (hr == SMEHResults.SMEERR_TEMPDIR_INVALID || hr == 0x80070003u)
			{
				return false;
			}
		}
		WriteObject(StringTable.GetString("SMEPSSNAPIN_THESTORAGEGROU_108"));
		return false;
	}

	/// <summary>
	/// Appends to strList, once each and ignoring case, the disks holding pSG's databases and, when
	/// bIncludeLogSys is true, its log and system disks. Databases with LUN 0 or -1 or no disk name
	/// are skipped, as are log and system disks whose LUN is -1. Entries already in the list count,
	/// so repeated calls over several groups build one list without duplicates, keeping the casing
	/// first added. Example: list ["E:"] with databases on "e:" and "F:" gains only "F:".
	/// </summary>
	public void GetNonDupSGDisksListString(SmeStorageGroupInfo pSG, ref List<string> strList, bool bIncludeLogSys)
	{
		for (int i = 0; (long)i < pSG.cDatabase; i++)
		{
			if (pSG.rgDatabase[i].nLUN == 0 || pSG.rgDatabase[i].nLUN == -1 || pSG.rgDatabase[i].strEDBDisk == null || !(pSG.rgDatabase[i].strEDBDisk != string.Empty))
			{
				continue;
			}
			bool bEdbFound = false;
			for (int j = 0; j < strList.Count; j++)
			{
				if (pSG.rgDatabase[i].strEDBDisk.ToLower() == strList[j].ToLower())
				{
					bEdbFound = true;
					break;
				}
			}
			if (!bEdbFound)
			{
				strList.Add(pSG.rgDatabase[i].strEDBDisk);
			}
		}
		if (bIncludeLogSys && pSG.nLogLUN != -1 && pSG.strLOGDisk != null && pSG.strLOGDisk != string.Empty)
		{
			bool bLogFound = false;
			for (int k = 0; k < strList.Count; k++)
			{
				if (pSG.strLOGDisk.ToLower() == strList[k].ToLower())
				{
					bLogFound = true;
					break;
				}
			}
			if (!bLogFound)
			{
				strList.Add(pSG.strLOGDisk);
			}
		}
		if (!bIncludeLogSys || pSG.nSysLUN == -1 || !(pSG.strSGSysDisk != null) || !(pSG.strSGSysDisk != string.Empty))
		{
			return;
		}
		bool bSysFound = false;
		for (int l = 0; l < strList.Count; l++)
		{
			if (pSG.strSGSysDisk.ToLower() == strList[l].ToLower())
			{
				bSysFound = true;
				break;
			}
		}
		if (!bSysFound)
		{
			strList.Add(pSG.strSGSysDisk);
		}
	}
}

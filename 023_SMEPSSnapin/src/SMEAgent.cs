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
	public bool bDifThread;

	public bool bRegisterforEvents = true;

	public bool bConActive = true;

	public bool bCCR;

	public bool bDisposed;

	public SMEEventHandler m_Eventhandler = new SMEEventHandler();

	public Cmdlet cmd;

	public SmeExchangeData exchangeData;

	/// <summary>
	/// This is static, so every SMEAgent in the process shares it. It holds the DAG owner node only
	/// between the query below and the next connect attempt, which resets it to empty.
	/// </summary>
	private static string NON_AAP_DAG_OWNER_NODE = string.Empty;

	public SMEAgent(string strServer)
		: base(strServer)
	{
	}

	public SMEAgent(string strServer, bool bRegisterforEvents)
		: base(strServer)
	{
		this.bRegisterforEvents = bRegisterforEvents;
	}

	/// <summary>
	/// Only drops the provider reference and marks the agent disposed. The finalizer runs the same
	/// steps.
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
	/// Gets the run-command path and arguments. The computer comes from the per-server setting
	/// CLIENT_RUNCMD_COMPUTER_KEY, or this agent's server when that setting is not valid.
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

	public bool GetCmdFromSmeSrvr(string strServer, out string strCmdPath, out string strCmdArgs)
	{
		strCmdPath = string.Empty;
		strCmdArgs = string.Empty;
		uint num = SMEHResults.E_FAIL;
		bool result = true;
		string text = string.Empty;
		bool flag = false;
		// Comparison ignores case. The target counts as local when it matches this agent's server
		// or the Exchange host set by VerifySmeLaunch2. Local targets reuse this agent's provider;
		// any other target gets a new connection.
		if (strServer.ToLower() == m_strServer.ToLower())
		{
			flag = true;
		}
		else if (strServer.ToLower() == m_Data.strExchHost.ToLower())
		{
			flag = true;
		}
		if (flag)
		{
			if (!ValidateISnapMgr())
			{
				// These messages go straight to cmd rather than through WriteObject, so cmd must
				// be set before this method runs.
				WriteToCmd(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_56"));
				result = false;
			}
			else
			{
				string server = string.Empty;
				num = 0u;
				string empty = string.Empty;
				try
				{
					base.ServiceProvider.configure.GetRunCmd(out server, out strCmdPath, out strCmdArgs);
				}
				catch (ProtocolException ex)
				{
					num = (uint)Marshal.GetHRForException(ex);
					empty = ex.Message;
				}
				catch (FaultException<SmException> ex2)
				{
					num = (uint)ex2.Detail.ErrorCode;
					empty = ex2.Message;
				}
				catch (FaultException ex3)
				{
					num = (uint)Marshal.GetHRForException(ex3);
					empty = ex3.Message;
				}
				catch (Exception ex4)
				{
					num = (uint)Marshal.GetHRForException(ex4);
					empty = ex4.Message;
				}
				if (SMSTR.Valid(server))
				{
					strServer = server;
				}
				if (num != 0)
				{
					// A run command that was never set is not an error on the local path:
					// arguments are cleared and the result stays true. On the remote path below,
					// the same code returns false without a message.
					if (num == SMEHResults.SMEERR_RUNCMD_PATH_NOINIT)
					{
						strCmdArgs = string.Empty;
					}
					else
					{
						text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETRUN_57"), m_strServer);
						text += SmeErrors.GetErrorDescription((int)num);
						WriteToCmd(text);
						result = false;
					}
				}
			}
		}
		else
		{
			SMEAgent sMEAgent = new SMEAgent(strServer);
			num = sMEAgent.ConnecttoServerEx(strServer);
			if (SMEHResults.FAILED(num))
			{
				if (num == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_58"), strServer);
				}
				else if (SMEHResults.HRESULT_CODE(num) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_59"), strServer);
				}
				else
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_60"), strServer);
				}
				// E_FAIL gets the connection-error wording. Every other code gets the message plus
				// its error description on a new line.
				text = ((num != SMEHResults.E_FAIL) ? (text + "\n" + SmeErrors.GetErrorDescription((int)num)) : SMEErrorHandler.FormatConnectionError(num, text));
				WriteToCmd(text);
				result = false;
			}
			else
			{
				// The remote server is asked to verify a launch for this agent's server name, not
				// for its own name.
				string sMServer = m_strServer;
				_ = string.Empty;
				num = 0u;
				try
				{
					num = sMEAgent.ServiceProvider.configure.VerifySmeLaunch(sMServer);
				}
				catch (ProtocolException ex5)
				{
					num = (uint)Marshal.GetHRForException(ex5);
					_ = ex5.Message;
				}
				catch (FaultException<SmException> ex6)
				{
					num = (uint)ex6.Detail.ErrorCode;
					_ = ex6.Message;
				}
				catch (FaultException ex7)
				{
					num = (uint)Marshal.GetHRForException(ex7);
					_ = ex7.Message;
				}
				catch (Exception ex8)
				{
					num = (uint)Marshal.GetHRForException(ex8);
					_ = ex8.Message;
				}
				if (num == SMEHResults.E_NOTIMPL)
				{
					int sVersion = 0;
					// This call has no handler here, so a fault from it reaches the caller.
					sMEAgent.ServiceProvider.configure.GetSmeServerVersion(out sVersion);
					if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
					{
						text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_61"), strServer);
						WriteToCmd(text);
						result = false;
					}
					else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
					{
						text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_62"), strServer);
						WriteToCmd(text);
						result = false;
					}
					else
					{
						string server2 = string.Empty;
						num = 0u;
						string msg2 = string.Empty;
						try
						{
							sMEAgent.ServiceProvider.configure.GetRunCmd(out server2, out strCmdPath, out strCmdArgs);
						}
						catch (ProtocolException ex9)
						{
							num = (uint)Marshal.GetHRForException(ex9);
							msg2 = ex9.Message;
						}
						catch (FaultException<SmException> ex10)
						{
							num = (uint)ex10.Detail.ErrorCode;
							msg2 = ex10.Message;
						}
						catch (FaultException ex11)
						{
							num = (uint)Marshal.GetHRForException(ex11);
							msg2 = ex11.Message;
						}
						catch (Exception ex12)
						{
							num = (uint)Marshal.GetHRForException(ex12);
							msg2 = ex12.Message;
						}
						if (num != 0)
						{
							if (num == SMEHResults.SMEERR_RUNCMD_PATH_NOINIT)
							{
								strCmdArgs = string.Empty;
								result = false;
							}
							else
							{
								text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETRUN_63"), strServer);
								WriteToCmd(SMEErrorHandler.FormatError(num, text));
								result = false;
							}
						}
					}
				}
				else
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_64"), strServer);
					WriteToCmd(text);
					result = false;
				}
			}
		}
		return result;
	}

	public bool ConnecttoTarget(bool bInteractive, bool bCheckCCR, string strServer, out uint nVersion)
	{
		// The connection is made on a separate agent and is not kept. Only messages and nVersion
		// come back to the caller.
		SMEAgent sMEAgent = new SMEAgent(strServer);
		if (!bCheckCCR)
		{
			// bConActive always equals bCheckCCR here. A passive-node switch needs the CCR query
			// (bCheckCCR true) and bConActive false at once, so this path never moves to the CCR
			// passive node.
			sMEAgent.bConActive = false;
		}
		else
		{
			sMEAgent.bConActive = true;
		}
		try
		{
			string text = string.Empty;
			WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_VALIDATINGDEST_65"), strServer.ToUpper()));
			uint num = 0u;
			num = sMEAgent.GetINtapSnapMgrInterface(strServer, bCheckCCR);
			if (SMEHResults.FAILED(num))
			{
				if (num == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_0RETURNEDFROM1_66"), SMEErrorHandler.GetErrorCodeInHex(num), strServer);
				}
				else if (SMEHResults.HRESULT_CODE(num) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					text = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_67");
				}
				else
				{
					text = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
				}
				text = ((num != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(num, text) : SMEErrorHandler.FormatConnectionError(num, text));
				WriteObject(text);
				return false;
			}
			num = 0u;
			string msg = string.Empty;
			try
			{
				num = sMEAgent.m_Provider.configure.VerifySmeLaunch(strServer);
			}
			catch (ProtocolException ex)
			{
				num = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (FaultException<SmException> ex2)
			{
				num = (uint)ex2.Detail.ErrorCode;
				msg = ex2.Message;
			}
			catch (FaultException ex3)
			{
				num = (uint)Marshal.GetHRForException(ex3);
				msg = ex3.Message;
			}
			catch (Exception ex4)
			{
				num = (uint)Marshal.GetHRForException(ex4);
				msg = ex4.Message;
			}
			// Only E_NOTIMPL from VerifySmeLaunch leads on to the version check. Any other result,
			// success included, gets the version-mismatch message and false.
			if (num == SMEHResults.E_NOTIMPL)
			{
				int sVersion = 0;
				msg = string.Empty;
				try
				{
					sMEAgent.m_Provider.configure.GetSmeServerVersion(out sVersion);
				}
				catch (ProtocolException ex5)
				{
					num = (uint)Marshal.GetHRForException(ex5);
					msg = ex5.Message;
				}
				catch (FaultException<SmException> ex6)
				{
					num = (uint)ex6.Detail.ErrorCode;
					msg = ex6.Message;
				}
				catch (FaultException ex7)
				{
					num = (uint)Marshal.GetHRForException(ex7);
					msg = ex7.Message;
				}
				catch (Exception ex8)
				{
					num = (uint)Marshal.GetHRForException(ex8);
					msg = ex8.Message;
				}
				// If GetSmeServerVersion throws, sVersion stays 0 and is treated as an older
				// server.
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
				num = 0u;
				msg = string.Empty;
				try
				{
					num = sMEAgent.m_Provider.configure.VerifySmeLaunch2(strServer, out sMEAgent.m_Data.lUpgradeVersion, out sMEAgent.m_Data.strExchHost, false, out sMEAgent.m_Data.bMSCS, out sMEAgent.m_Data.strMSCSNode, out sMEAgent.m_Data.lSpecVersion);
				}
				catch (ProtocolException ex9)
				{
					num = (uint)Marshal.GetHRForException(ex9);
					msg = ex9.Message;
				}
				catch (FaultException<SmException> ex10)
				{
					num = (uint)ex10.Detail.ErrorCode;
					msg = ex10.Message;
				}
				catch (FaultException ex11)
				{
					num = (uint)Marshal.GetHRForException(ex11);
					msg = ex11.Message;
				}
				catch (Exception ex12)
				{
					num = (uint)Marshal.GetHRForException(ex12);
					msg = ex12.Message;
				}
				if (sMEAgent.m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NO_NEEDED_VSS || sMEAgent.m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NEEDED_VSS)
				{
					sMEAgent.m_Data.m_bVSS = true;
				}
				else
				{
					sMEAgent.m_Data.m_bVSS = true;
				}
				if (sMEAgent.m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_EXCHANGE55)
				{
					WriteToCmd(StringTable.GetString("SMEPSSNAPIN_THISVERSIONOFS_71"));
					return false;
				}
				// A nonzero launch result is not fatal if SwitchLaunchResult accepts it. Here that
				// path returns true.
				if (num != 0)
				{
					msg = null;
					if (!SMEErrorHandler.SwitchLaunchResult(num, strServer, m_Data.strExchHost, out msg))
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
		catch (Exception ex13)
		{
			WriteToCmd(string.Format(StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_73"), strServer, ex13.Message));
			return false;
		}
		finally
		{
			// This runs on every exit, including failures before VerifySmeLaunch2. In those cases
			// nVersion gets whatever lSpecVersion the new agent's m_Data already held.
			nVersion = (uint)sMEAgent.m_Data.lSpecVersion;
		}
	}

	public uint GetINtapSnapMgrInterface(string strExchangeName, bool bCheckCCR)
	{
		uint num = 0u;
		string sMServer = string.Empty;
		// exchangeData is only set by IsNonAAPDAG. With no entry, or with an empty node list,
		// connection goes straight to the given name.
		if (exchangeData != null && exchangeData.bIsIPLessDAG && exchangeData.clusterNodes != null && exchangeData.clusterNodes.Length != 0)
		{
			string[] clusterNodes = exchangeData.clusterNodes;
			foreach (string text in clusterNodes)
			{
				sMServer = text;
				// A length of at least 2 counts as a forced owner node. Every iteration then
				// connects to that owner instead of the listed node.
				if (!NON_AAP_DAG_OWNER_NODE.Equals(string.Empty) && NON_AAP_DAG_OWNER_NODE.Length > 1)
				{
					sMServer = NON_AAP_DAG_OWNER_NODE;
				}
				// Agents created with bRegisterforEvents false use ConnecttoServerEx. All others
				// use ConnecttoServer.
				num = ((!bRegisterforEvents) ? ConnecttoServerEx(sMServer) : ConnecttoServer(sMServer));
				// The loop stops on a successful connect. It also stops as soon as an owner node
				// was forced, even if that connect failed, so the recursion from the cluster-node
				// query cannot repeat forever. The static is then cleared and m_strServer goes
				// back to the DAG name, not the node name.
				if (num == 0 || NON_AAP_DAG_OWNER_NODE.Length > 1)
				{
					m_strServer = strExchangeName;
					NON_AAP_DAG_OWNER_NODE = string.Empty;
					break;
				}
			}
		}
		else
		{
			num = ((!bRegisterforEvents) ? ConnecttoServerEx(strExchangeName) : ConnecttoServer(strExchangeName));
		}
		if (num != 0)
		{
			return num;
		}
		// Without bCheckCCR, the cluster query is skipped, so the CCR and DAG fields in m_Data
		// keep their previous values.
		if (!bCheckCCR)
		{
			return num;
		}
		if (m_Provider == null)
		{
			string msg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
			msg += SmeErrors.GetErrorDescription((int)num);
			WriteObject(msg);
			return num;
		}
		string sMServer2 = strExchangeName;
		string empty = null;
		bool flag = false;
		SmeClusterNodes clusterNodes2 = null;
		num = 0u;
		string msg2 = string.Empty;
		try
		{
			m_Provider.exchangeAdmin.GetExchangeClusterNodes(sMServer2, out clusterNodes2, out flag, out m_Data.m_bDAG);
		}
		catch (ProtocolException ex)
		{
			num = (uint)Marshal.GetHRForException(ex);
			msg2 = ex.Message;
		}
		catch (FaultException<SmException> ex2)
		{
			num = (uint)ex2.Detail.ErrorCode;
			msg2 = ex2.Message;
		}
		catch (FaultException ex3)
		{
			num = (uint)Marshal.GetHRForException(ex3);
			msg2 = ex3.Message;
		}
		catch (Exception ex4)
		{
			num = (uint)Marshal.GetHRForException(ex4);
			msg2 = ex4.Message;
		}
		// In an IP-less DAG the first node that answers may not own the DAG. When the reported
		// active node differs from the node just used, it is stored in the static
		// NON_AAP_DAG_OWNER_NODE and the method calls itself again. The node loop then connects
		// straight to that owner.
		if (exchangeData != null && exchangeData.bIsIPLessDAG && clusterNodes2 != null && clusterNodes2.strActiveNode != null && !clusterNodes2.strActiveNode.Trim().ToLower().Equals(sMServer.ToLower().Trim()))
		{
			NON_AAP_DAG_OWNER_NODE = clusterNodes2.strActiveNode.Trim();
			return GetINtapSnapMgrInterface(strExchangeName, bCheckCCR);
		}
		// A CCR passive node counts only when the cluster query flags CCR and returns a valid
		// passive name.
		empty = SMESvrAgentBase.GetCCRPassiveNode(clusterNodes2);
		if (flag && SMSTR.Valid(empty))
		{
			bCCR = true;
			m_Data.m_bIsCCR = true;
			m_Data.m_strCCRPassiveNode = empty;
			// With bConActive false, the agent reconnects to the passive node with no further CCR
			// check. It records that node and then puts m_strServer back to the name the caller
			// used.
			if (!bConActive)
			{
				WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_74"), strExchangeName, empty));
				num = GetINtapSnapMgrInterface(m_Data.m_strCCRPassiveNode, bCheckCCR: false);
				m_bIsConnectedToCCRPassiveNode = true;
				m_strPassiveNode = m_Data.m_strCCRPassiveNode;
				m_strServer = strExchangeName;
			}
			else
			{
				WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_75"), strExchangeName));
			}
		}
		else if (flag)
		{
			m_Data.m_bIsCCR = true;
			m_Data.m_strCCRPassiveNode = string.Empty;
			m_bIsConnectedToCCRPassiveNode = false;
			m_strPassiveNode = string.Empty;
			m_strServer = strExchangeName;
			WriteObject(StringTable.GetString("SMEPSSNAPIN_CONNECTING_1338") + strExchangeName + StringTable.GetString("SMEPAANAPIN_SINGLENODE_1337"));
		}
		return num;
	}

	/// <summary>
	/// Returns true when there is a provider and, for MSCS, the failover check passes or the user
	/// chooses to go on. Non-MSCS servers need only a provider.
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
		string errPath = null;
		string text = StringTable.GetString("SMEPSSNAPIN_UNKNOWN_76");
		uint num = 0u;
		string msg = string.Empty;
		try
		{
			m_Provider.exchangeAdmin.IsMSCSFailoverConfiguration(m_strServer, m_Data.strMSCSNode, out errPath);
		}
		catch (ProtocolException ex)
		{
			num = (uint)Marshal.GetHRForException(ex);
			msg = ex.Message;
		}
		catch (FaultException<SmException> ex2)
		{
			num = (uint)ex2.Detail.ErrorCode;
			msg = ex2.Message;
		}
		catch (FaultException ex3)
		{
			num = (uint)Marshal.GetHRForException(ex3);
			msg = ex3.Message;
		}
		catch (Exception ex4)
		{
			num = (uint)Marshal.GetHRForException(ex4);
			msg = ex4.Message;
		}
		// The failover check may report a node name even when it throws. That name replaces the
		// "unknown" text in the message.
		if (errPath != null)
		{
			text = errPath;
		}
		// After an MSCS failover, and if the user agrees, this agent reconnects as a first-time
		// connect without the CCR check. Success also needs a provider afterwards.
		if (num == SMEHResults.SMEERR_MSCS_FAILOVER)
		{
			string arg = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERHAS_798");
			string text2 = string.Format(arg, m_strServer, m_Data.strMSCSNode, text, m_strServer);
			if (ShouldProcess(text2))
			{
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
		if (num == 0)
		{
			return true;
		}
		// Any other error from the failover check leaves the decision to the user. Declining
		// returns false.
		if (ShouldProcess(StringTable.GetString("SMEPSSNAPIN_UNABLETODETERM_78")))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// bSet false reads throttling into the ref arguments; bSet true sends their current values. A
	/// null or empty computer returns E_FAIL with no call made.
	/// </summary>
	public uint GetORSetEseutilThrottlingOnVerificationServer(string strEseComputer, ref bool bEseUtilThrottlingEnabled, ref int nEseUtilThrottling, bool bSet)
	{
		uint num = SMEHResults.E_FAIL;
		string text;
		if (strEseComputer == null || strEseComputer == string.Empty)
		{
			return num;
		}
		string sMServer = strEseComputer;
		if (strEseComputer.ToLower() == m_strServer.ToLower())
		{
			_ = string.Empty;
			try
			{
				if (!ValidateISnapMgr())
				{
					WriteObject(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_799"));
				}
				else if (!bSet)
				{
					// The local path reuses this agent's provider after ValidateISnapMgr. Remote
					// computers get a new agent without event registration and without the CCR
					// check.
					num = 0u;
					base.ServiceProvider.verify.GetVerifyEsefileThrottling(out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
				}
				else if (bSet)
				{
					num = 0u;
					base.ServiceProvider.verify.SetVerifyEsefileThrottling(bEseUtilThrottlingEnabled, nEseUtilThrottling);
				}
				return num;
			}
			catch (ProtocolException ex)
			{
				num = (uint)Marshal.GetHRForException(ex);
				_ = ex.Message;
				return num;
			}
			catch (FaultException<SmException> ex2)
			{
				num = (uint)ex2.Detail.ErrorCode;
				_ = ex2.Message;
				return num;
			}
			catch (FaultException ex3)
			{
				num = (uint)Marshal.GetHRForException(ex3);
				_ = ex3.Message;
				return num;
			}
			catch (Exception ex4)
			{
				num = (uint)Marshal.GetHRForException(ex4);
				_ = ex4.Message;
				return num;
			}
		}
		SMEAgent sMEAgent = new SMEAgent(strEseComputer, bRegisterforEvents: false);
		num = sMEAgent.GetINtapSnapMgrInterface(strEseComputer, bCheckCCR: false);
		if (SMEHResults.FAILED(num))
		{
			if (num == SMEHResults.REGDB_E_CLASSNOTREG)
			{
				text = string.Format(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_79"), strEseComputer);
			}
			else if (SMEHResults.HRESULT_CODE(num) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
			{
				text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETBAC_80"), strEseComputer);
			}
			else
			{
				text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETTHE_81"), strEseComputer);
			}
			text = ((num != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(num, text) : SMEErrorHandler.FormatConnectionError(num, text));
			WriteObject(text);
			return num;
		}
		num = 0u;
		string msg = string.Empty;
		try
		{
			num = sMEAgent.ServiceProvider.configure.VerifySmeLaunch(sMServer);
		}
		catch (ProtocolException ex5)
		{
			num = (uint)Marshal.GetHRForException(ex5);
			msg = ex5.Message;
		}
		catch (FaultException<SmException> ex6)
		{
			num = (uint)ex6.Detail.ErrorCode;
			msg = ex6.Message;
		}
		catch (FaultException ex7)
		{
			num = (uint)Marshal.GetHRForException(ex7);
			msg = ex7.Message;
		}
		catch (Exception ex8)
		{
			num = (uint)Marshal.GetHRForException(ex8);
			msg = ex8.Message;
		}
		// Get or set is only attempted when the launch check returns E_NOTIMPL and the server
		// version equals SME_VERSION_CURRENT. A mismatch only writes a message.
		if (num == SMEHResults.E_NOTIMPL)
		{
			msg = string.Empty;
			try
			{
				int sVersion = 0;
				sMEAgent.ServiceProvider.configure.GetSmeServerVersion(out sVersion);
				if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_82"), strEseComputer);
					WriteObject(text);
				}
				else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_83"), strEseComputer);
					WriteObject(text);
				}
				else if (!bSet)
				{
					num = 0u;
					sMEAgent.ServiceProvider.verify.GetVerifyEsefileThrottling(out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
				}
				else if (bSet)
				{
					num = 0u;
					sMEAgent.ServiceProvider.verify.SetVerifyEsefileThrottling(bEseUtilThrottlingEnabled, nEseUtilThrottling);
				}
				return num;
			}
			catch (ProtocolException ex9)
			{
				num = (uint)Marshal.GetHRForException(ex9);
				msg = ex9.Message;
				return num;
			}
			catch (FaultException<SmException> ex10)
			{
				num = (uint)ex10.Detail.ErrorCode;
				msg = ex10.Message;
				return num;
			}
			catch (FaultException ex11)
			{
				num = (uint)Marshal.GetHRForException(ex11);
				msg = ex11.Message;
				return num;
			}
			catch (Exception ex12)
			{
				num = (uint)Marshal.GetHRForException(ex12);
				msg = ex12.Message;
				return num;
			}
		}
		text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_64"), strEseComputer);
		WriteObject(text);
		return num;
	}

	/// <summary>
	/// The share host is the second path returned by the service when valid, otherwise this agent's
	/// server. For a host "EXCH01", strReportFolder becomes "\\EXCH01\" +
	/// SERVER_REPORT_FOLDER_SHARE + "\".
	/// </summary>
	public void SetServerReportFolderOption(out string strReportFolder)
	{
		strReportFolder = string.Empty;
		try
		{
			string errPath = null;
			string errPath2 = null;
			uint num = 0u;
			string msg = string.Empty;
			try
			{
				m_Provider.configure.GetReportFolderPath(out errPath, out errPath2);
			}
			catch (ProtocolException ex)
			{
				num = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (FaultException<SmException> ex2)
			{
				num = (uint)ex2.Detail.ErrorCode;
				msg = ex2.Message;
			}
			catch (FaultException ex3)
			{
				num = (uint)Marshal.GetHRForException(ex3);
				msg = ex3.Message;
			}
			catch (Exception ex4)
			{
				num = (uint)Marshal.GetHRForException(ex4);
				msg = ex4.Message;
			}
			if (num == 0)
			{
				string text = null;
				if (SMSTR.Valid(errPath2))
				{
					text = errPath2;
				}
				else
				{
					text = m_strServer;
				}
				// strReportFolder is filled only when SetReportFolderShare returns nonzero. On any
				// other result it stays empty.
				if (SMHelper.SMHelper.SetReportFolderShare(text, errPath, false, SMEKeyStrings.SERVER_REPORT_FOLDER_SHARE, SMEKeyStrings.SME_SHARE_REMARK, SMEKeyStrings.SME_APP_NAME) != 0)
				{
					strReportFolder = "\\\\" + text + "\\" + SMEKeyStrings.SERVER_REPORT_FOLDER_SHARE + "\\";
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
	/// With bDifThread false, the message is queued and evtSync is signalled for whatever drains
	/// SMEMsgQueue. With bDifThread true, it goes straight to cmd, which must then be set.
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
	/// Case-insensitively matches this agent's server against the IP-less DAG list and keeps the
	/// match in exchangeData. An empty list or no match returns false and leaves exchangeData as it
	/// was.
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
	/// Returns the DAG's active node, or an empty string when connecting or the query fails. Errors
	/// are swallowed.
	/// </summary>
	public string GetDAGOwnerNode(string strDAG)
	{
		bool flag = false;
		SmeClusterNodes smeClusterNodes = null;
		_ = string.Empty;
		try
		{
			GetINtapSnapMgrInterface(strDAG, bCheckCCR: false);
			if (m_Provider != null)
			{
				m_Provider.exchangeAdmin.GetExchangeClusterNodes(strDAG, out smeClusterNodes, out flag, out m_Data.m_bDAG);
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

	public bool ConnecttoExchangeServer(bool bFirstTime, bool bInteractive, bool bCheckCCR)
	{
		uint num;
		return ConnecttoExchangeServerInternal(bFirstTime, bInteractive, bCheckCCR, out num);
	}

	public bool ConnecttoExchangeServerInternal(bool bFirstTime, bool bInteractive, bool bCheckCCR, out uint hr)
	{
		hr = SMEHResults.S_FALSE;
		string empty = string.Empty;
		try
		{
			// This must run before GetINtapSnapMgrInterface. It sets exchangeData, and
			// exchangeData decides whether connection walks the DAG cluster nodes or uses
			// m_strServer directly.
			if (IsNonAAPDAG())
			{
				WriteObject("Non - AAP DAG [" + m_strServer + "] is FOUND");
			}
			string text = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
			hr = GetINtapSnapMgrInterface(m_strServer, bCheckCCR);
			if (SMEHResults.FAILED(hr))
			{
				if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_0RETURNEDFROM1_66"), SMEErrorHandler.GetErrorCodeInHex(hr), m_strServer);
				}
				else if (SMEHResults.HRESULT_CODE(hr) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					text = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_67");
				}
				else
				{
					text = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_68");
				}
				text = ((hr != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(hr, text) : SMEErrorHandler.FormatConnectionError(hr, text));
				WriteObject(text);
				// On a reconnect, the user is offered one retry without the CCR check. Whatever
				// that retry returns, control continues to the launch check below. On a first
				// connect, only the two codes tested below stop here; other failures also
				// continue.
				if (!bFirstTime)
				{
					if (ShouldProcess(string.Format(StringTable.GetString("SMEPSSNAPIN_DOYOUWANTTOREC_826"), m_strServer), StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
					{
						hr = GetINtapSnapMgrInterface(m_strServer, bCheckCCR: false);
						if (SMEHResults.FAILED(hr))
						{
							string format = StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERINI_86");
							string text2 = ((hr != SMEHResults.E_FAIL) ? (format + SmeErrors.GetErrorDescription((int)hr)) : SMEErrorHandler.FormatConnectionError(hr, format));
							WriteObject(text2);
						}
						else
						{
							hr = 0u;
							empty = string.Empty;
							try
							{
								hr = m_Provider.configure.VerifySmeLaunch2(m_strServer, out m_Data.lUpgradeVersion, out m_Data.strExchHost, false, out m_Data.bMSCS, out m_Data.strMSCSNode, out m_Data.lSpecVersion);
							}
							catch (ProtocolException ex)
							{
								hr = (uint)Marshal.GetHRForException(ex);
								empty = ex.Message;
							}
							catch (FaultException<SmException> ex2)
							{
								hr = (uint)ex2.Detail.ErrorCode;
								empty = ex2.Message;
							}
							catch (FaultException ex3)
							{
								hr = (uint)Marshal.GetHRForException(ex3);
								empty = ex3.Message;
							}
							catch (Exception ex4)
							{
								hr = (uint)Marshal.GetHRForException(ex4);
								empty = ex4.Message;
							}
						}
					}
				}
				else
				{
					// These two codes get the access message instead of the generic
					// connection-failure message.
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
			hr = 0u;
			empty = string.Empty;
			try
			{
				hr = m_Provider.configure.VerifySmeLaunch(m_strServer);
			}
			catch (ProtocolException ex5)
			{
				hr = (uint)Marshal.GetHRForException(ex5);
				empty = ex5.Message;
			}
			catch (FaultException<SmException> ex6)
			{
				hr = (uint)ex6.Detail.ErrorCode;
				empty = ex6.Message;
			}
			catch (FaultException ex7)
			{
				hr = (uint)Marshal.GetHRForException(ex7);
				empty = ex7.Message;
			}
			catch (Exception ex8)
			{
				hr = (uint)Marshal.GetHRForException(ex8);
				empty = ex8.Message;
			}
			if (hr == SMEHResults.E_NOTIMPL)
			{
				int sVersion = 0;
				hr = 0u;
				empty = string.Empty;
				try
				{
					m_Provider.configure.GetSmeServerVersion(out sVersion);
				}
				catch (ProtocolException ex9)
				{
					hr = (uint)Marshal.GetHRForException(ex9);
					empty = ex9.Message;
				}
				catch (FaultException<SmException> ex10)
				{
					hr = (uint)ex10.Detail.ErrorCode;
					empty = ex10.Message;
				}
				catch (FaultException ex11)
				{
					hr = (uint)Marshal.GetHRForException(ex11);
					empty = ex11.Message;
				}
				catch (Exception ex12)
				{
					hr = (uint)Marshal.GetHRForException(ex12);
					empty = ex12.Message;
				}
				// This is stored before the comparison, so the server version is recorded even
				// when the connect is rejected for a mismatch.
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
				empty = string.Empty;
				try
				{
					// This fills m_Data.bMSCS, strMSCSNode, strExchHost and lSpecVersion.
					// ValidateISnapMgr, GetCmdFromSmeSrvr and both free-space checks read these
					// later, so they hold stale or default values until a connect gets this far.
					hr = m_Provider.configure.VerifySmeLaunch2(m_strServer, out m_Data.lUpgradeVersion, out m_Data.strExchHost, false, out m_Data.bMSCS, out m_Data.strMSCSNode, out m_Data.lSpecVersion);
				}
				catch (ProtocolException ex13)
				{
					hr = (uint)Marshal.GetHRForException(ex13);
					empty = ex13.Message;
				}
				catch (FaultException<SmException> ex14)
				{
					hr = (uint)ex14.Detail.ErrorCode;
					empty = ex14.Message;
				}
				catch (FaultException ex15)
				{
					hr = (uint)Marshal.GetHRForException(ex15);
					empty = ex15.Message;
				}
				catch (Exception ex16)
				{
					hr = (uint)Marshal.GetHRForException(ex16);
					empty = ex16.Message;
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
				if (hr != 0)
				{
					empty = null;
					if (!SMEErrorHandler.SwitchLaunchResult(hr, m_strServer, m_Data.strExchHost, out empty))
					{
						WriteObject(empty);
						return false;
					}
					// Unlike ConnecttoTarget, an accepted nonzero launch result still ends the
					// connect with a message and false.
					WriteObject(StringTable.GetString("SMEPSSNAPIN_THESNAPMANAGER_89"));
					return false;
				}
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
	/// Checks SnapInfo free space for each selected storage group before a backup. pCheck and rgSG
	/// must have at least cSG entries. DAG servers skip the check and return true.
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
		string sMServer = pExInfo.strServer;
		uint num = 0u;
		string empty = null;
		ulong ullFreeBytesAvailable = 0uL;
		ulong ulTotalFreeBytes = 0uL;
		ulTotalLogs = 0uL;
		// This array marks groups already handled, so each group is checked at most once across
		// both loops.
		bool[] array = new bool[pExInfo.cSG];
		string empty2 = null;
		bool result = true;
		for (ulong num2 = 0uL; num2 < pExInfo.cSG; num2++)
		{
			if (array[num2])
			{
				continue;
			}
			if (!pCheck[num2])
			{
				array[num2] = true;
				continue;
			}
			// When SnapInfo and logs share a disk, the group is checked alone by the service
			// (final argument false). Only a no-free-space result lets the loop go on; any other
			// error stops all checking.
			if (pExInfo.rgSG[num2].strSGSnapInfoDisk.ToLower() == pExInfo.rgSG[num2].strLOGDisk.ToLower())
			{
				array[num2] = true;
				if (m_Provider == null)
				{
					continue;
				}
				ulTotalFreeBytes = 0uL;
				string empty3 = string.Empty;
				try
				{
					m_Provider.backup.CheckBackupInfoFreeSpace(sMServer, pExInfo.rgSG[num2].strSGName, pExInfo.rgSG[num2].strLOG, out ulTotalFreeBytes, out ullFreeBytesAvailable, false);
				}
				catch (ProtocolException ex)
				{
					num = (uint)Marshal.GetHRForException(ex);
					empty3 = ex.Message;
				}
				catch (FaultException<SmException> ex2)
				{
					num = (uint)ex2.Detail.ErrorCode;
					empty3 = ex2.Message;
				}
				catch (FaultException ex3)
				{
					num = (uint)Marshal.GetHRForException(ex3);
					empty3 = ex3.Message;
				}
				catch (Exception ex4)
				{
					num = (uint)Marshal.GetHRForException(ex4);
					empty3 = ex4.Message;
				}
				if (num == SMEHResults.SMEERR_BACK_NOFREESPACE)
				{
					result = false;
					empty = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_11"), ullFreeBytesAvailable, pExInfo.rgSG[num2].strSGSnapInfo);
					WriteObject(empty);
					continue;
				}
				if (num == 0)
				{
					continue;
				}
				empty = StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETFRE_802");
				empty = SMEErrorHandler.FormatError(num, empty);
				WriteObject(empty);
				result = false;
				break;
			}
			empty2 = pExInfo.rgSG[num2].strSGSnapInfoDisk;
			bool flag = true;
			bool flag2 = true;
			// These are reset for each SnapInfo disk. After the method returns, ulTotalLogs holds
			// only the last disk's total.
			ulTotalLogs = 0uL;
			ullFreeBytesAvailable = 0uL;
			// This inner loop starts at 0, so it includes the current group. It gathers every
			// selected group whose SnapInfo disk matches, ignoring case, and sums their first
			// outputs into ulTotalLogs.
			for (ulong num3 = 0uL; num3 < pExInfo.cSG; num3++)
			{
				if (array[num3])
				{
					continue;
				}
				if (!pCheck[num3])
				{
					array[num3] = true;
				}
				else
				{
					if (!(empty2.ToLower() == pExInfo.rgSG[num3].strSGSnapInfoDisk.ToLower()))
					{
						continue;
					}
					array[num3] = true;
					// A group that matches the disk but keeps SnapInfo and logs on the same disk
					// is marked done here with no check and no count.
					if (!(pExInfo.rgSG[num3].strSGSnapInfoDisk.ToLower() == pExInfo.rgSG[num3].strLOGDisk.ToLower()) && m_Provider != null)
					{
						ulong ullFreeBytesAvailable2 = 0uL;
						string empty4 = string.Empty;
						try
						{
							m_Provider.backup.CheckBackupInfoFreeSpace(sMServer, pExInfo.rgSG[num3].strSGName, pExInfo.rgSG[num3].strLOG, out ullFreeBytesAvailable2, out ullFreeBytesAvailable, true);
						}
						catch (ProtocolException ex5)
						{
							num = (uint)Marshal.GetHRForException(ex5);
							empty4 = ex5.Message;
						}
						catch (FaultException<SmException> ex6)
						{
							num = (uint)ex6.Detail.ErrorCode;
							empty4 = ex6.Message;
						}
						catch (FaultException ex7)
						{
							num = (uint)Marshal.GetHRForException(ex7);
							empty4 = ex7.Message;
						}
						catch (Exception ex8)
						{
							num = (uint)Marshal.GetHRForException(ex8);
							empty4 = ex8.Message;
						}
						if (num == SMEHResults.SMEERR_BACK_NOFREESPACE)
						{
							flag2 = false;
							result = false;
							empty = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_39"), ullFreeBytesAvailable, pExInfo.rgSG[num3].strSGSnapInfo, ullFreeBytesAvailable2);
							WriteObject(empty);
						}
						else if (num != 0)
						{
							empty = StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETFRE_92");
							empty = SMEErrorHandler.FormatError(num, empty);
							WriteObject(empty);
							flag2 = false;
							result = false;
							flag = false;
							break;
						}
						ulTotalLogs += ullFreeBytesAvailable2;
					}
				}
			}
			// The free bytes come from the last call made for this disk. Zero, including when no
			// call was made, skips the size check. Example: groups with 10, 20 and 30 logs need 60
			// × the log size + FREESPACE_INFO_EXTRA.
			if (flag2 && ullFreeBytesAvailable != 0L)
			{
				ulong num4 = 0uL;
				// Servers with lSpecVersion at or above EXCHANGE_VERSION_2007 use
				// EXCH_LOGFILE_SIZE_E12; older servers use EXCH_LOGFILE_SIZE.
				num4 = ((m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007) ? (ulTotalLogs * SMEKeyStrings.EXCH_LOGFILE_SIZE_E12 + SMEKeyStrings.FREESPACE_INFO_EXTRA) : (ulTotalLogs * SMEKeyStrings.EXCH_LOGFILE_SIZE + SMEKeyStrings.FREESPACE_INFO_EXTRA));
				if (ullFreeBytesAvailable < num4)
				{
					empty = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_91"), ullFreeBytesAvailable, pExInfo.rgSG[num2].strSGSnapInfo, ulTotalLogs);
					WriteObject(empty);
					result = false;
				}
			}
			if (!flag)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Works out the verification server and its eseutil settings. The service's answer comes
	/// first; CLIENT_ESEFILE_COMPUTER_KEY can then name another server to ask. Returns false with a
	/// message when no usable verification server remains.
	/// </summary>
	public bool SetEsefileOptions()
	{
		string text = string.Empty;
		string text2 = string.Empty;
		uint num = 0u;
		if (ValidateISnapMgr())
		{
			string errPath = null;
			string errPath2 = null;
			string errPath3 = null;
			bool bUseDrvIfAvail = true;
			_ = string.Empty;
			try
			{
				m_Provider.verify.GetVerifyEsefilePath(out errPath, out errPath2, true, (uint)m_Data.lSpecVersion, out errPath3, out bUseDrvIfAvail, out m_VerData.m_ulEseutilVersion, out m_VerData.m_bEseUtilThrottlingEnabled, out m_VerData.m_nEseUtilThrottling);
			}
			catch (ProtocolException ex)
			{
				num = (uint)Marshal.GetHRForException(ex);
				_ = ex.Message;
			}
			catch (FaultException<SmException> ex2)
			{
				num = (uint)ex2.Detail.ErrorCode;
				_ = ex2.Message;
			}
			catch (FaultException ex3)
			{
				num = (uint)Marshal.GetHRForException(ex3);
				_ = ex3.Message;
			}
			catch (Exception ex4)
			{
				num = (uint)Marshal.GetHRForException(ex4);
				_ = ex4.Message;
			}
			if (errPath != null && errPath != string.Empty)
			{
				m_VerData.m_strEseComputer = errPath;
				text = errPath;
			}
			if (errPath3 != null && num == 0)
			{
				m_MPData.m_strMountPointDir = errPath3;
			}
			// This is stored even when the service call failed, and then keeps its default of
			// true.
			m_MPData.m_bUseDrvIfAvail = bUseDrvIfAvail;
			if (errPath2 != null)
			{
				m_VerData.m_strExchEsePath = errPath2;
				text2 = errPath2;
			}
			if (num != 0)
			{
				if (num == SMEHResults.SMEERR_SNAPDRIVE_NO)
				{
					string msg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETVER_806"), text, num, text);
					WriteObject(msg);
				}
				else if (num != SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL && num != SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
				{
					string arg = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_807"), m_strServer, text);
					arg = SMEErrorHandler.FormatError(num, arg);
					WriteObject(arg);
					if (errPath2 != null && num != SMEHResults.SMEERR_ESEUTIL_VERSION && num != SMEHResults.SMEERR_ESEUTIL_GETVER)
					{
						arg = string.Format(StringTable.GetString("SMEPSSNAPIN_PLEASECOPYESEU_808"), text2);
						arg = SMEErrorHandler.FormatError(num, arg);
						WriteObject(arg);
					}
				}
				else if (num == SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL || num == SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
				{
					WriteObject(StringTable.GetString("SMEPSSNAPIN_THEMOUNTPOINTC_941"));
				}
			}
		}
		bool flag = false;
		string hostName = Dns.GetHostName();
		// When the service names a verification computer other than this host and SnapDrive is
		// missing there, that computer is accepted as is. In that case the configured setting is
		// not read.
		if (hostName.ToLower() != text.ToLower() && num == SMEHResults.SMEERR_SNAPDRIVE_NO)
		{
			flag = true;
		}
		else
		{
			m_VerData.m_strEseComputer = SMConfig.GetCfgSetting(m_strServer, SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY);
			if (m_VerData.m_strEseComputer != null && m_VerData.m_strEseComputer != string.Empty)
			{
				flag = true;
			}
			if (flag)
			{
				// When the configured computer is the one the service named, it is kept unless the
				// earlier call failed for a reason other than a missing SnapDrive.
				if (m_VerData.m_strEseComputer.ToLower() == text.ToLower())
				{
					if (num != 0 && num != SMEHResults.SMEERR_SNAPDRIVE_NO)
					{
						flag = false;
					}
				}
				else
				{
					string strMountPointDir = null;
					bool bUseDrvIfAvail2 = true;
					long ulEseutilVersion = 0L;
					bool bEseUtilThrottlingEnabled = false;
					int nEseUtilThrottling = 0;
					num = GetEseutilPathFromSmeSrvr(m_VerData.m_strEseComputer, out var strExchEsePath, bFirstTime: false, out strMountPointDir, out bUseDrvIfAvail2, out ulEseutilVersion, out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
					if (num != 0 && num != SMEHResults.SMEERR_SNAPDRIVE_NO)
					{
						flag = false;
					}
					else
					{
						// Settings are copied from the other server only when its query succeeded
						// or failed only for a missing SnapDrive.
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
		if (!flag)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_942"));
			// Throttling is cleared when no verification server was found and eseutil is older
			// than EXCHANGE_VERSION_2003_SP2.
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
	/// Returns 0 when the eseutil path was read, or E_FAIL for a null or empty computer. With
	/// bFirstTime true, validation errors are not written out.
	/// </summary>
	public uint GetEseutilPathFromSmeSrvr(string strEseComputer, out string strExchEsePath, bool bFirstTime, out string strMountPointDir, out bool bUseDrvIfAvail, out long ulEseutilVersion, out bool bEseUtilThrottlingEnabled, out int nEseUtilThrottling)
	{
		strExchEsePath = null;
		strMountPointDir = null;
		bUseDrvIfAvail = true;
		ulEseutilVersion = 0L;
		bEseUtilThrottlingEnabled = true;
		nEseUtilThrottling = 0;
		uint num = SMEHResults.E_FAIL;
		bool flag = true;
		string empty = string.Empty;
		if (strEseComputer == null || strEseComputer == string.Empty)
		{
			return num;
		}
		SMEAgent sMEAgent = null;
		WriteObject(StringTable.GetString("SMEPSSNAPIN_CURRENT_1339") + m_strServer);
		if (strEseComputer.ToLower() == m_strServer.ToLower())
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_LOCAL_1340") + strEseComputer);
			if (ValidateISnapMgr())
			{
				// A local computer reuses this agent. The remote branch below connects a new agent
				// without event registration.
				sMEAgent = this;
				flag = true;
			}
			else
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_56"));
				flag = false;
			}
		}
		else
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_REMOTE_1341") + strEseComputer);
			string text = strEseComputer;
			sMEAgent = new SMEAgent(text, bRegisterforEvents: false);
			num = sMEAgent.GetINtapSnapMgrInterface(text, bCheckCCR: false);
			if (SMEHResults.FAILED(num))
			{
				if (num == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					empty = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_809"), strEseComputer);
				}
				else if (SMEHResults.HRESULT_CODE(num) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					empty = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTHE_810"), strEseComputer);
				}
				else
				{
					empty = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTHE_811"), strEseComputer);
				}
				empty = ((num != SMEHResults.E_FAIL) ? SMEErrorHandler.FormatError(num, empty) : SMEErrorHandler.FormatConnectionError(num, empty));
				WriteObject(empty);
				flag = false;
			}
			else
			{
				num = 0u;
				string text2 = string.Empty;
				try
				{
					num = sMEAgent.m_Provider.configure.VerifySmeLaunch(m_strServer);
				}
				catch (ProtocolException ex)
				{
					num = (uint)Marshal.GetHRForException(ex);
					text2 = ex.Message;
				}
				catch (FaultException<SmException> ex2)
				{
					num = (uint)ex2.Detail.ErrorCode;
					text2 = ex2.Message;
				}
				catch (FaultException ex3)
				{
					num = (uint)Marshal.GetHRForException(ex3);
					text2 = ex3.Message;
				}
				catch (Exception ex4)
				{
					num = (uint)Marshal.GetHRForException(ex4);
					text2 = ex4.Message;
				}
				if (num == SMEHResults.E_NOTIMPL)
				{
					int sVersion = 0;
					text2 = string.Empty;
					try
					{
						sMEAgent.m_Provider.configure.GetSmeServerVersion(out sVersion);
					}
					catch (ProtocolException ex5)
					{
						num = (uint)Marshal.GetHRForException(ex5);
						text2 = ex5.Message;
					}
					catch (FaultException<SmException> ex6)
					{
						num = (uint)ex6.Detail.ErrorCode;
						text2 = ex6.Message;
					}
					catch (FaultException ex7)
					{
						num = (uint)Marshal.GetHRForException(ex7);
						text2 = ex7.Message;
					}
					catch (Exception ex8)
					{
						num = (uint)Marshal.GetHRForException(ex8);
						text2 = ex8.Message;
					}
					// Only a version equal to SME_VERSION_CURRENT keeps flag true.
					if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
					{
						WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_943"), strEseComputer));
						flag = false;
					}
					else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
					{
						WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_944"), strEseComputer));
						flag = false;
					}
				}
				else
				{
					WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_945"), strEseComputer));
					flag = false;
				}
			}
		}
		if (flag)
		{
			string text3 = StringTable.GetString("SMEPSSNAPIN_UNKNOWN_1342");
			string errPath = null;
			string errPath2 = null;
			string errPath3 = null;
			_ = string.Empty;
			try
			{
				num = 0u;
				sMEAgent.m_Provider.verify.GetVerifyEsefilePath(out errPath, out errPath2, true, (uint)m_Data.lSpecVersion, out errPath3, out bUseDrvIfAvail, out ulEseutilVersion, out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
			}
			catch (ProtocolException ex9)
			{
				num = (uint)Marshal.GetHRForException(ex9);
				_ = ex9.Message;
			}
			catch (FaultException<SmException> ex10)
			{
				num = (uint)ex10.Detail.ErrorCode;
				_ = ex10.Message;
			}
			catch (FaultException ex11)
			{
				num = (uint)Marshal.GetHRForException(ex11);
				_ = ex11.Message;
			}
			catch (Exception ex12)
			{
				num = (uint)Marshal.GetHRForException(ex12);
				_ = ex12.Message;
			}
			if (errPath != null && errPath != string.Empty)
			{
				text3 = errPath;
			}
			if (num == 0)
			{
				strExchEsePath = errPath2;
				strMountPointDir = errPath3;
			}
			else
			{
				if (!bFirstTime)
				{
					if (num == SMEHResults.SMEERR_SNAPDRIVE_NO)
					{
						empty = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_812"), text3);
						empty = SMEErrorHandler.FormatError(num, empty);
						WriteObject(empty);
					}
					else
					{
						empty = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_813"), strEseComputer, text3);
						empty = SMEErrorHandler.FormatError(num, empty);
						WriteObject(empty);
					}
				}
				flag = false;
			}
		}
		// num can still hold E_NOTIMPL from the launch check, so success is reported as 0
		// regardless.
		if (!flag)
		{
			return num;
		}
		return 0u;
	}

	/// <summary>
	/// Whether the computer is local is decided by this machine's host name, not by m_strServer. A
	/// local validation failure returns E_FAIL.
	/// </summary>
	public uint SetEseutilPathToSmeSrvr(string strEseComputer, string wszMountPointDir, bool bUseDrvIfAvail, ref string strPath, ref string strHost, ref bool bOK2)
	{
		uint num = SMEHResults.E_FAIL;
		string sMServer = strEseComputer;
		if (strEseComputer.ToLower() == Dns.GetHostName().ToLower())
		{
			if (!ValidateISnapMgr())
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_56"));
			}
			else
			{
				num = SetEseUtilPath(this, strEseComputer, bReport1Err: true, wszMountPointDir, bUseDrvIfAvail, ref strPath, ref strHost, ref bOK2);
			}
		}
		else
		{
			SMEAgent sMEAgent = new SMEAgent(strEseComputer);
			num = sMEAgent.ConnecttoServerEx(strEseComputer);
			if (SMEHResults.FAILED(num))
			{
				string text;
				if (num == SMEHResults.REGDB_E_CLASSNOTREG)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINITIA_93"), strEseComputer);
				}
				else if (SMEHResults.HRESULT_CODE(num) == SMEHResults.RPC_S_SERVER_UNAVAILABLE)
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETTHE_94"), strEseComputer);
				}
				else
				{
					text = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETTHE_95"), strEseComputer);
				}
				text += SmeErrors.GetErrorDescription((int)num);
				WriteObject(text);
			}
			else
			{
				_ = string.Empty;
				try
				{
					num = sMEAgent.ServiceProvider.configure.VerifySmeLaunch(sMServer);
				}
				catch (ProtocolException ex)
				{
					num = (uint)Marshal.GetHRForException(ex);
					_ = ex.Message;
				}
				catch (FaultException<SmException> ex2)
				{
					num = (uint)ex2.Detail.ErrorCode;
					_ = ex2.Message;
				}
				catch (FaultException ex3)
				{
					num = (uint)Marshal.GetHRForException(ex3);
					_ = ex3.Message;
				}
				catch (Exception ex4)
				{
					num = (uint)Marshal.GetHRForException(ex4);
					_ = ex4.Message;
				}
				if (num == SMEHResults.E_NOTIMPL)
				{
					int sVersion = 0;
					sMEAgent.ServiceProvider.configure.GetSmeServerVersion(out sVersion);
					if (sVersion > SMEKeyStrings.SME_VERSION_CURRENT)
					{
						string text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_82"), strEseComputer);
						WriteObject(text);
					}
					else if (sVersion < SMEKeyStrings.SME_VERSION_CURRENT)
					{
						string text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_83"), strEseComputer);
						WriteObject(text);
					}
					else
					{
						num = SetEseUtilPath(sMEAgent, strEseComputer, bReport1Err: false, wszMountPointDir, bUseDrvIfAvail, ref strPath, ref strHost, ref bOK2);
					}
				}
				else
				{
					string text = string.Format(StringTable.GetString("SMEPSSNAPIN_YOUARECONNECTI_64"), strEseComputer);
					WriteObject(text);
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Reads the target's current eseutil host and path into strHost and strPath. bOK2 stays true
	/// only on success, a missing SnapDrive, or a mount-point error.
	/// </summary>
	public uint SetEseUtilPath(SMEAgent pISnapMgr2, string strEseComputer, bool bReport1Err, string wszMountPointDir, bool bUseDrvIfAvail, ref string strPath, ref string strHost, ref bool bOK2)
	{
		bool result = true;
		strPath = string.Empty;
		strHost = string.Empty;
		bOK2 = true;
		string text = null;
		string text2 = null;
		string errPath = null;
		bool bUseDrvIfAvail2 = true;
		long ulEseutilVersion = 0L;
		bool bEseUtilThrottlingEnabled = false;
		int nEseUtilThrottling = 0;
		uint num = 0u;
		_ = string.Empty;
		try
		{
			pISnapMgr2.ServiceProvider.verify.GetVerifyEsefilePath(out text, out text2, true, (uint)m_Data.lSpecVersion, out errPath, out bUseDrvIfAvail2, out ulEseutilVersion, out bEseUtilThrottlingEnabled, out nEseUtilThrottling);
		}
		catch (ProtocolException ex)
		{
			num = (uint)Marshal.GetHRForException(ex);
			_ = ex.Message;
		}
		catch (FaultException<SmException> ex2)
		{
			num = (uint)ex2.Detail.ErrorCode;
			_ = ex2.Message;
		}
		catch (FaultException ex3)
		{
			num = (uint)Marshal.GetHRForException(ex3);
			_ = ex3.Message;
		}
		catch (Exception ex4)
		{
			num = (uint)Marshal.GetHRForException(ex4);
			_ = ex4.Message;
		}
		if (num == 0)
		{
			bOK2 = true;
		}
		else
		{
			if (num == SMEHResults.SMEERR_SNAPDRIVE_NO)
			{
				string text3 = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_96"), strEseComputer);
				text3 += SmeErrors.GetErrorDescription((int)num);
				WriteObject(text3);
			}
			else if (num != SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL && num != SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
			{
				bOK2 = false;
			}
		}
		if (text != null && text != string.Empty)
		{
			strHost = text;
		}
		text = null;
		if (text2 != null && text2 != string.Empty)
		{
			strPath = text2;
		}
		if (!bOK2 && bReport1Err)
		{
			string text3;
			if (strPath != string.Empty)
			{
				text3 = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTHE_97"), strPath, strHost, strEseComputer);
			}
			else
			{
				text3 = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOVALIDA_98"), strHost, strEseComputer);
			}
			text3 += SmeErrors.GetErrorDescription((int)num);
			WriteObject(text3);
		}
		if (!bOK2 && num != SMEHResults.SMEERR_SNAPDRIVE_NO)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_PLEASESETTHEES_99"));
			result = false;
		}
		else if (SMSTR.Valid(wszMountPointDir) && wszMountPointDir.Length > 2)
		{
			string sMServer = strEseComputer;
			if (text2 != null && text2 != string.Empty)
			{
				_ = string.Empty;
				try
				{
					pISnapMgr2.ServiceProvider.verify.SetVerifyEsefilePath(sMServer, text2, true, (uint)m_Data.lSpecVersion, wszMountPointDir, bUseDrvIfAvail);
				}
				catch (ProtocolException ex5)
				{
					num = (uint)Marshal.GetHRForException(ex5);
					_ = ex5.Message;
				}
				catch (FaultException<SmException> ex6)
				{
					num = (uint)ex6.Detail.ErrorCode;
					_ = ex6.Message;
				}
				catch (FaultException ex7)
				{
					num = (uint)Marshal.GetHRForException(ex7);
					_ = ex7.Message;
				}
				catch (Exception ex8)
				{
					num = (uint)Marshal.GetHRForException(ex8);
					_ = ex8.Message;
				}
				if (num == SMEHResults.SMEERR_MOUNTPOINT_RETRIEVEFAIL || num == SMEHResults.SMEERR_MOUNTPOINT_FAILSETUP)
				{
					string text3 = string.Format(StringTable.GetString("SMEPSSNAPIN_FAILEDTOSETUPM_100"), strEseComputer);
					text3 += SmeErrors.GetErrorDescription((int)num);
					WriteObject(text3);
				}
			}
		}
		if (result)
		{
			m_VerData.m_strEseComputer = strEseComputer;
			// A valid value of 1 or 2 characters, such as "C:", keeps the mount directory the
			// service reported. A value that fails SMSTR.Valid is stored as given.
			if (SMSTR.Valid(wszMountPointDir) && wszMountPointDir.Length < 3)
			{
				if (errPath != null && errPath != string.Empty)
				{
					m_MPData.m_strMountPointDir = errPath;
				}
			}
			else
			{
				m_MPData.m_strMountPointDir = wszMountPointDir;
			}
			m_MPData.m_bUseDrvIfAvail = bUseDrvIfAvail;
		}
		return num;
	}

	/// <summary>
	/// Rejects a temporary path that is shorter than 3 characters, is a root or ends in ':', has no
	/// drive number, or shares a volume with any database. VSS and Exchange55 skip all checks.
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
		StringBuilder stringBuilder = new StringBuilder(strTempPath);
		if (SMESvrAgentBase.PathIsRoot(stringBuilder) || strTempPath[strTempPath.Length - 1] == ':')
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_CANNOTSPECIFYA_102"));
			return false;
		}
		int num = SMESvrAgentBase.PathGetDriveNumber(stringBuilder);
		if (num == -1)
		{
			WriteObject(StringTable.GetString("SMEPSSNAPIN_INVALIDTEMPORA_103"));
			return false;
		}
		StringBuilder stringBuilder2 = new StringBuilder((int)SMEKeyStrings.MAX_PATH);
		StringBuilder stringBuilder3 = new StringBuilder((int)SMEKeyStrings.MAX_PATH);
		if (!SMESvrAgentBase.GetVolumePathName(stringBuilder, stringBuilder3, SMEKeyStrings.MAX_PATH - 1))
		{
			// When the volume cannot be resolved, only the first character of the path (the drive
			// letter) is used for comparison. Example: "D:\Temp" gives "D".
			stringBuilder2.Append(strTempPath[0]);
		}
		else
		{
			stringBuilder2 = new StringBuilder(stringBuilder3.ToString());
		}
		StringBuilder pathName = new StringBuilder((int)SMEKeyStrings.MAX_PATH);
		if (rgSGInfo != null && rgSGInfo.rgDatabase != null)
		{
			for (int i = 0; (long)i < rgSGInfo.cDatabase; i++)
			{
				StringBuilder stringBuilder4 = new StringBuilder(rgSGInfo.rgDatabase[i].strEDB);
				if (!SMESvrAgentBase.GetVolumePathName(stringBuilder4, stringBuilder3, SMEKeyStrings.MAX_PATH - 1))
				{
					pathName.Append(rgSGInfo.rgDatabase[i].strEDB[0]);
				}
				else
				{
					pathName = stringBuilder3;
				}
				if (stringBuilder2.ToString().ToLower() == pathName.ToString().ToLower())
				{
					WriteObject(StringTable.GetString("SMEPSSNAPIN_TEMPORARYPATHC_104"));
					return false;
				}
			}
		}
		if (m_Data.m_bVSS && rgSGInfo.strLOG != null && rgSGInfo.strLOG != string.Empty && rgSGInfo.strSGSysPath != null && rgSGInfo.strSGSysPath != string.Empty)
		{
			StringBuilder stringBuilder5 = new StringBuilder(rgSGInfo.strLOG);
			if (!SMESvrAgentBase.GetVolumePathName(stringBuilder5, stringBuilder3, SMEKeyStrings.MAX_PATH - 1))
			{
				pathName.Append(rgSGInfo.strLOG[0]);
			}
			else
			{
				pathName = stringBuilder3;
			}
			if (stringBuilder2.ToString().ToLower() == pathName.ToString().ToLower())
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_TEMPORARYPATHC_105"));
				return false;
			}
			StringBuilder stringBuilder6 = new StringBuilder(rgSGInfo.strSGSysPath);
			if (!SMESvrAgentBase.GetVolumePathName(stringBuilder6, stringBuilder3, SMEKeyStrings.MAX_PATH - 1))
			{
				pathName.Append(rgSGInfo.strSGSysPath[0]);
			}
			else
			{
				pathName = stringBuilder3;
			}
			if (stringBuilder2.ToString().ToLower() == pathName.ToString().ToLower())
			{
				WriteObject(StringTable.GetString("SMEPSSNAPIN_TEMPORARYPATHC_106"));
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A null rgSGInfo or a null log path returns false with a message. The temp path goes to the
	/// service only without VSS; with VSS an empty string is sent.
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
			string empty = string.Empty;
			if (!m_Data.m_bVSS)
			{
				empty = strTempPath;
			}
			ulong ullFreeBytesAvailable = 0uL;
			ulong ulTotalFreeBytes = 0uL;
			bool bIsCircLogEnabled = false;
			string text = string.Empty;
			text = strInfoPath;
			uint hRForException = 0u;
			string msg = string.Empty;
			try
			{
				base.ServiceProvider.restore.CheckRestoreFreeSpace(empty, rgSGInfo.strLOG, text, out ullFreeBytesAvailable, out ulTotalFreeBytes, out bIsCircLogEnabled);
			}
			catch (ProtocolException ex)
			{
				hRForException = (uint)Marshal.GetHRForException(ex);
				msg = ex.Message;
			}
			catch (FaultException<SmException> ex2)
			{
				hRForException = (uint)ex2.Detail.ErrorCode;
				msg = ex2.Message;
			}
			catch (FaultException ex3)
			{
				hRForException = (uint)Marshal.GetHRForException(ex3);
				msg = ex3.Message;
			}
			catch (Exception ex4)
			{
				hRForException = (uint)Marshal.GetHRForException(ex4);
				msg = ex4.Message;
			}
			if (!string.IsNullOrEmpty(msg))
			{
				WriteObject(msg);
			}
			uint num = ulLogToLive;
			if (hRForException == 0)
			{
				ulong num2;
				if (!m_Data.m_bVSS)
				{
					if (ullFreeBytesAvailable < rgLogInfo.cwLogs * SMEKeyStrings.EXCH_LOGFILE_SIZE + SMEKeyStrings.FREESPACE_INFO_EXTRA)
					{
						string text2 = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_8"), ullFreeBytesAvailable, strTempPath, rgLogInfo.cwLogs);
						WriteObject(text2);
						return false;
					}
				}
				else if (!bPointToTime)
				{
					// Under VSS, a restore that is not point-in-time needs the logs to keep plus
					// the backup's logs; a point-in-time restore needs only the backup's logs.
					// Example: 5 to keep and 12 backed up gives 17.
					num += rgLogInfo.cwLogs;
				}
				else
				{
					num = rgLogInfo.cwLogs;
				}
				num2 = ulTotalFreeBytes;
				bool flag = true;
				if (m_Data.m_bVSS)
				{
					// The full log-space check applies under VSS for a point-in-time restore or
					// without circular logging. Without VSS, it applies only for a
					// non-point-in-time restore without circular logging.
					flag = bPointToTime || !bIsCircLogEnabled;
				}
				else
				{
					flag = !bPointToTime && !bIsCircLogEnabled;
				}
				if (!flag)
				{
					// When the full check is not needed, FREESPACE_INFO_EXTRA free bytes are
					// enough. Below that, the message is written and the method falls through to
					// return false.
					if (ulTotalFreeBytes < SMEKeyStrings.FREESPACE_INFO_EXTRA)
					{
						string text2 = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_10"), ulTotalFreeBytes, rgSGInfo.strLOG);
						WriteObject(text2);
					}
					else
					{
						return true;
					}
				}
				else
				{
					ulong num3 = 0uL;
					// Example: 17 logs on a server at or above EXCHANGE_VERSION_2007 need 17 ×
					// EXCH_LOGFILE_SIZE_E12 + FREESPACE_INFO_EXTRA bytes on the log disk.
					num3 = ((m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007) ? ((ulong)((long)num * (long)SMEKeyStrings.EXCH_LOGFILE_SIZE_E12) + SMEKeyStrings.FREESPACE_INFO_EXTRA) : ((ulong)((long)num * (long)SMEKeyStrings.EXCH_LOGFILE_SIZE) + SMEKeyStrings.FREESPACE_INFO_EXTRA));
					if (num2 < num3)
					{
						string text2 = string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISONLY0KB_9"), num2, rgSGInfo.strLOG, num);
						WriteObject(text2);
						return false;
					}
					return true;
				}
			}
			string text3 = StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETTEM_107");
			text3 += SmeErrors.GetErrorDescription((int)hRForException);
			// These two codes return false without a message. Other failures reach the
			// storage-group message below.
			if (hRForException == SMEHResults.SMEERR_TEMPDIR_INVALID || hRForException == 0x80070003u)
			{
				return false;
			}
		}
		WriteObject(StringTable.GetString("SMEPSSNAPIN_THESTORAGEGROU_108"));
		return false;
	}

	/// <summary>
	/// Adds this group's disks to strList, skipping names already present regardless of case.
	/// Entries already in the list are kept, so callers can collect across groups.
	/// </summary>
	public void GetNonDupSGDisksListString(SmeStorageGroupInfo pSG, ref List<string> strList, bool bIncludeLogSys)
	{
		for (int i = 0; (long)i < pSG.cDatabase; i++)
		{
			// Databases with LUN 0 or -1, or with no disk name, are skipped.
			if (pSG.rgDatabase[i].nLUN == 0 || pSG.rgDatabase[i].nLUN == -1 || pSG.rgDatabase[i].strEDBDisk == null || !(pSG.rgDatabase[i].strEDBDisk != string.Empty))
			{
				continue;
			}
			bool flag = false;
			for (int j = 0; j < strList.Count; j++)
			{
				if (pSG.rgDatabase[i].strEDBDisk.ToLower() == strList[j].ToLower())
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				strList.Add(pSG.rgDatabase[i].strEDBDisk);
			}
		}
		// Log and system disks are added only when bIncludeLogSys is set and their LUN is not -1.
		if (bIncludeLogSys && pSG.nLogLUN != -1 && pSG.strLOGDisk != null && pSG.strLOGDisk != string.Empty)
		{
			bool flag2 = false;
			for (int k = 0; k < strList.Count; k++)
			{
				if (pSG.strLOGDisk.ToLower() == strList[k].ToLower())
				{
					flag2 = true;
					break;
				}
			}
			if (!flag2)
			{
				strList.Add(pSG.strLOGDisk);
			}
		}
		if (!bIncludeLogSys || pSG.nSysLUN == -1 || !(pSG.strSGSysDisk != null) || !(pSG.strSGSysDisk != string.Empty))
		{
			return;
		}
		bool flag3 = false;
		for (int l = 0; l < strList.Count; l++)
		{
			if (pSG.strSGSysDisk.ToLower() == strList[l].ToLower())
			{
				flag3 = true;
				break;
			}
		}
		if (!flag3)
		{
			strList.Add(pSG.strSGSysDisk);
		}
	}
}

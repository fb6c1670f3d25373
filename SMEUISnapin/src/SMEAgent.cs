using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin;

/// <summary>
/// The PowerShell snap-in's agent, with its messages and questions shown in message boxes and the
/// members only the snap-in uses.
/// </summary>
public class SMEAgent : SMEPSSnapin.SMEAgent
{
	public SMEAgent(string strServer)
		: base(strServer)
	{
	}

	public SMEAgent(string strServer, bool bRegisterforEvents)
		: base(strServer, bRegisterforEvents)
	{
	}

	/// <summary>
	/// The progress lines the shared agent writes (the shell's output) stop no one here.
	/// </summary>
	static readonly string[] s_rgProgress = { "SMEPSSNAPIN_VALIDATINGDEST_65", "SMEPSSNAPIN_CONNECTINGTOEX_74", "SMEPSSNAPIN_CONNECTINGTOEX_75", "SMEPSSNAPIN_CONNECTING_1338", "SMEPSSNAPIN_SNAPMANAGERSER_799", "SMEPSSNAPIN_YOUARECONNECTI_72", "SMEPSSNAPIN_CURRENT_1339", "SMEPSSNAPIN_LOCAL_1340", "SMEPSSNAPIN_REMOTE_1341" };

	/// <summary>
	/// The snap-in shows the agent's other messages (errors, warnings) in a message box.
	/// </summary>
	public override void WriteObject(string strMsg)
	{
		if (strMsg.StartsWith("Non - AAP DAG [") || Array.Exists(s_rgProgress, strKey => strMsg.StartsWith(StringTable.GetString(strKey).Split('{')[0])))
		{
			return;
		}
		MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
	}

	protected override void WriteToCmd(string strMsg)
	{
		WriteObject(strMsg);
	}

	protected override bool ShouldProcess(string strMsg)
	{
		return ShouldProcess(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
	}

	protected override bool ShouldProcess(string strMsg, string strCaption)
	{
		return MessageBox.Show(strMsg, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
	}

	/// <summary>
	/// The server's Exchange information, read when the snap-in connects or a wizard starts.
	/// </summary>
	public SmeExchangeInfo m_pExInfo;

	public SMEConnectionStatus m_statusConnection = SMEConnectionStatus.NotConnected;

	/// <summary>
	/// The Exchange server name shown at the root of the trees: the DAG or cluster name and, when
	/// it differs, the host that runs Exchange.
	/// </summary>
	public string ExchangeServerNameEx()
	{
		if (SMSTR.Valid(m_Data.strExchHost) && m_Data.strExchHost.ToLower() != m_strServer.ToLower())
		{
			return m_strServer + " (" + m_Data.strExchHost + ")";
		}
		return m_strServer;
	}

	/// <summary>
	/// A tag after the server name telling whether it is a DAG, a cluster or a passive node.
	/// </summary>
	public string ExchangeServerTag()
	{
		if (m_Data.m_bDAG)
		{
			return "(DAG)";
		}
		if (m_bIsConnectedToCCRPassiveNode)
		{
			return "(" + m_strPassiveNode + ")";
		}
		return string.Empty;
	}

	public bool CheckFreeDiskSpaceForBackup(bool[] pCheck, ref ulong ulTotalLogs, SmeExchangeInfo pExInfo)
	{
		return CheckFreeDiskSpaceForBackupEx(pCheck, ref ulTotalLogs, pExInfo);
	}

	/// <summary>
	/// True when any selected storage group has a LUN on a SnapMirror source volume.
	/// </summary>
	public bool DoSelectedStorageGroupsHaveSnapMirrorVolume(List<string> lstSelSGs, SmeExchangeInfo exInfo, List<string> lstExchHosts)
	{
		if (exInfo == null || exInfo.rgSG == null)
		{
			return false;
		}
		bool[] bSelSGs = new bool[exInfo.rgSG.Length];
		GetSelectedStorageGroups(ref bSelSGs, lstSelSGs, lstExchHosts, exInfo);
		for (int i = 0; i < exInfo.cSG && i < bSelSGs.Length; i++)
		{
			if (bSelSGs[i] && exInfo.rgSG[i].eSnapMirror == EnumSnapMirrorStatus.SnapMirrorOn)
			{
				return true;
			}
		}
		return false;
	}
}

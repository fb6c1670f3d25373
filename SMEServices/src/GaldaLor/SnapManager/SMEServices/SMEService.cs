/*
 * Serves SnapManager requests for each client session, and lets calls run concurrently. Subscribe
 * stores the caller's callback channels and attaches a handler to NotifyClientEvent, and
 * Unsubscribe detaches that handler. The Exchange queries read the configuration naming context
 * from the directory's root DSE and search that partition for Exchange server objects. They copy
 * each entry's name, distinguished name and serial number into SmeExchangeData, with GetLdapPath
 * building every LDAP path. Private helpers look up disks in a SmeLunList by case-insensitive path
 * to find a file's disk, fetch disk IDs, or check whether a disk may be used, writing the reason
 * for a refusal to the report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using System.ServiceModel;
using System.Text;
using System.ServiceModel.Description;
using System.DirectoryServices;

using System.Security.Principal;

namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// Carries a text, a result code and a type to NotifyClientEvent handlers.
/// </summary>
public class NotifyClientEventArgs : EventArgs
{
	public string strText;
	public int hrResult;
	public int type;
}

[ServiceBehavior(InstanceContextMode=InstanceContextMode.PerSession, ConcurrencyMode=ConcurrencyMode.Multiple)]
public partial class SMEService : System.IDisposable, SMFW.ISMService, ISMEService
{
	/// <summary>
	/// OnStop closes this host, so it must be assigned before OnStop is called.
	/// </summary>
	ServiceHost _serviceHost = null;
	public static string StringFailed =  " failed with error ";
	private CElsatraSnapMgr smeSrvr = null;
	private SMEEventForwarder _eventForwarder;
	SmTrace _smTrace;
	private ISMENotifyCallback _notifyCallback;
	private NotifyClientEventHandler _notifyClientHandler;
	private IClientChannel _clientChannel;
	private EventLog _eventLog;
	private static System.IO.StreamWriter sw = null;
	public virtual void OnStop()
	{
		_serviceHost.Close();
	}
	/// <summary>
	/// Clients call this method to subscribe to SnapMgr Server Events
	/// </summary>
	public virtual void Subscribe()
	{
		// Both channels come from OperationContext.Current, so Subscribe has to run inside a
		// service call.
		_notifyCallback = OperationContext.Current.GetCallbackChannel<ISMENotifyCallback>();
		_clientChannel = OperationContext.Current.GetCallbackChannel<IClientChannel>();
		PrepareCallback(OperationContext.Current);
		NotifyClientEventHandler p = new NotifyClientEventHandler(NotifyClientHandler);
		// Each call overwrites the stored handler, so Unsubscribe detaches only the handler added
		// by the latest Subscribe.
		_notifyClientHandler = p;
		NotifyClientEvent += p;
	}
	/// <summary>
	/// clients call this method to Unsubscribe from the SMEServer
	/// </summary>
	public virtual void Unsubscribe()
	{
		// Removing a null or unattached handler leaves the event unchanged, so Unsubscribe without
		// Subscribe does nothing.
		NotifyClientEvent -= _notifyClientHandler;
	}
	public virtual void GetExchangeData(out SmeExchangeData exData) 
	{
		// The local DNS host name is used as the cn to search for, so this only finds an entry
		// whose cn equals this machine's host name.
		string strhostname = System.Net.Dns.GetHostName();
		GetExchangeDataFromServer(strhostname, out exData);
		return;
	}

	public virtual void GetExchangeDataFromServer(string strServerName, out SmeExchangeData exData)
	{
		
		string strfunction = "GaldaLor::SnapManager::SMEServices::SMEService::GetExchangeDataFromServer";
		// exData stays null if the first result is null; otherwise it is a new object whose fields
		// stay null for any attribute the entry lacks.
		exData = null;
		SearchResult searchResult=null;
		SmTrace.Trace(string.Format("{0}: START", strfunction));
		string strMessage = null;
		DirectorySearcher directorySearcher=null;
		// The root DSE supplies the configuration partition's DN, which then becomes the base of
		// the search.
		DirectoryEntry entTmp = new DirectoryEntry(GetLdapPath("rootDSE"));
		String configurationNamingContext = (string)entTmp.Properties["configurationNamingContext"].Value;
		directorySearcher = new DirectorySearcher(new DirectoryEntry(GetLdapPath(configurationNamingContext)));
		// The name is escaped so that special characters match literally; for example "ex(1)" goes
		// into the filter as "ex\281\29".
		directorySearcher.Filter = "(&(objectCategory=msExchExchangeServer)(cn=" + EscapeLdapFilterValue(strServerName) + "))";
		SearchResultCollection directoryResults = directorySearcher.FindAll();
		if (null==directoryResults)
		{
			SmTrace.TraceError(strfunction, 0);
			strMessage = "GetExchangeDataFromServer: Directory Searcher returned no data";
			throw SmErrors.CreateFault(new SmException(0, strMessage, strfunction));
		}
		// An empty result is raised as a fault rather than returned as a null exData.
		if (0 >= directoryResults.Count)
		{
			SmTrace.TraceError(strfunction, 0);
			strMessage = "GetExchangeDataFromServer: Directory Searcher returned field not found";
			throw SmErrors.CreateFault(new SmException(0, strMessage, strfunction));
		}
		// If several entries share the cn, only the first one returned is used.
		searchResult = directoryResults[0];
		if (null != searchResult)
		{
			exData = new SmeExchangeData();
			// An attribute is copied only when it is present, and only its first value is taken.
			if(searchResult.Properties.Contains("name"))
				exData.strServerName = (string)searchResult.Properties["name"][0];
			if(searchResult.Properties.Contains("distinguishedName"))
				exData.strDistinguishedName = (string)searchResult.Properties["distinguishedName"][0];
			if(searchResult.Properties.Contains("serialNumber"))
				exData.strVersion= (string)searchResult.Properties["serialNumber"][0];

		}
		// The result is always logged as 0 here, because every failure leaves through a fault
		// above.
		SmTrace.Trace(string.Format("{0}: END hr={1:X}", strfunction, 0));
	}

	/// <summary>
	/// The LDAP path of a directory object. Without the app setting "LdapServer" the path is
	/// serverless (LDAP://rootDSE, LDAP://DN): the directory of this machine's domain. With it
	/// ("host" or "host:port") the path names that server, and its root DSE is the entry with the
	/// empty DN, as Mono's DirectoryEntry reads no "rootDSE" alias.
	/// </summary>
	private static string GetLdapPath(string strDN)
	{
		string strServer = null;
		// A configuration error while the setting is read is swallowed, and the serverless path is
		// used instead.
		try
		{
			strServer = System.Configuration.ConfigurationManager.AppSettings["LdapServer"];
		}
		catch (System.Configuration.ConfigurationErrorsException)
		{
		}
		if (string.IsNullOrEmpty(strServer))
		{
			return @"LDAP://" + strDN;
		}
		return @"LDAP://" + strServer + "/" + ("rootDSE" == strDN ? string.Empty : strDN);
	}

	/// <summary>
	/// Replaces backslash, '*', '(', ')' and NUL with a backslash and the two-digit hex code; all
	/// other characters pass through unchanged, and null returns null.
	/// </summary>
	private static string EscapeLdapFilterValue(string value)
	{
		if (null == value)
		{
			return null;
		}
		StringBuilder builder = new StringBuilder();
		foreach (char c in value)
		{
			switch (c)
			{
				case '\\': builder.Append("\\5c"); break;
				case '*': builder.Append("\\2a"); break;
				case '(': builder.Append("\\28"); break;
				case ')': builder.Append("\\29"); break;
				case '\0': builder.Append("\\00"); break;
				default: builder.Append(c); break;
			}
		}
		return builder.ToString();
	}

	public virtual void GetExchangeDataForAll(out List<SmeExchangeData> exDataList)
	{
		string strfunction = "GaldaLor::SnapManager::SMEServices::SMEService::GetExchangeDataForAll";
		SmTrace.Trace(string.Format("{0}: START", strfunction));
		// nRetCode is never changed, so the END trace always shows 0.
		int nRetCode = 0;
		exDataList = new List<SmeExchangeData>();
		DirectoryEntry entTmp = new DirectoryEntry(GetLdapPath("rootDSE"));
		String configurationNamingContext = (string)entTmp.Properties["configurationNamingContext"].Value;
		DirectorySearcher directorySearcher = new DirectorySearcher(new DirectoryEntry(GetLdapPath(configurationNamingContext)));
		// Every Exchange server object in the configuration partition becomes one list entry, in
		// the order the results arrive.
		directorySearcher.Filter = @"(objectCategory=msExchExchangeServer)";
		SearchResultCollection _searchResults = directorySearcher.FindAll();
		// The enumerator is walked by hand so that the finally block disposes both it and the
		// result collection, even when reading a property throws.
		IEnumerator enumerator = _searchResults.GetEnumerator();
		try
		{
			while(enumerator.MoveNext())
			{
				SearchResult resultEnt = (SearchResult)enumerator.Current;
				SmeExchangeData exData = new SmeExchangeData();
				if(resultEnt.Properties.Contains("name"))
					exData.strServerName = (string)resultEnt.Properties["name"][0];
				if(resultEnt.Properties.Contains("distinguishedName"))
					exData.strDistinguishedName = (string)resultEnt.Properties["distinguishedName"][0];
				if(resultEnt.Properties.Contains("serialNumber"))
					exData.strVersion = (string)resultEnt.Properties["serialNumber"][0];
				exDataList.Add(exData);
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if(null != disposable)
			{
				disposable.Dispose();
			}
			_searchResults.Dispose();
		}
		SmTrace.Trace(string.Format("{0}: END hr={1:X}", strfunction, nRetCode));
	}
	/// <summary>
	/// Returns whether any disk path in vldList is a case-insensitive prefix of strFilePath, and
	/// puts the longest such path in strDisk. Example: for "E:\mnt\db\a.edb" both "E:\" and
	/// "E:\mnt\" match, and strDisk becomes "E:\mnt\".
	/// </summary>
	private bool GetDiskNameFromFilePath(string strFilePath, SmeLunList vldList, out string strDisk)
	{
		if (null != strFilePath && null != vldList)
		{
			strDisk = null;
			UInt32 lengthTargetPath;
			bool bFound = false;
			int nMaxLen = 0;
			string pszTargetPath;
			UInt32 i = 0;
			// cwVLDs bounds the index into rgVLDInfo, and the loop runs only when cwVLDs is
			// positive.
			if (0 < vldList.cwVLDs)
			{
				do
				{
					pszTargetPath = strFilePath;
					lengthTargetPath = (UInt32)vldList.rgVLDInfo[(int)i].strVLD.Length ;
					// A disk path longer than the file path is compared with the whole file path,
					// and since their lengths differ it never matches.
					if (lengthTargetPath <= strFilePath.Length)
					{
						pszTargetPath = strFilePath.Substring(0, (int)lengthTargetPath);
					}
					if (vldList.rgVLDInfo[(int)i].strVLD.ToLower() == pszTargetPath.ToLower())
					{
						bFound = true;
						// Strict less-than keeps the first of several matches with equal length.
						if (nMaxLen < (int)lengthTargetPath)
						{
							nMaxLen = (int)lengthTargetPath;
							strDisk = vldList.rgVLDInfo[(int)i].strVLD;
						}
					}
					i++;
				} while (i < vldList.cwVLDs);
			}
			return bFound;
		}
		else
		{
			strDisk = null;
			return false;
		}
	}

	/// <summary>
	/// Finds strNewDisk by exact case-insensitive match and returns its unique disk ID and volume
	/// ID; both stay 0 when nothing matches or the input is null or empty.
	/// </summary>
	private bool SetUsedDiskAndGetDiskID(SmeLunList vldList, string strNewDisk, out int nUniqueDiskID, out uint lVolumeID)
	{
		nUniqueDiskID = 0;
		lVolumeID = 0;
		if (null != vldList && null  != strNewDisk && strNewDisk != String.Empty)
		{
			UInt32 i = 0;
			if (0 < vldList.cwVLDs)
			{
				do
				{
					if (vldList.rgVLDInfo[(int)i].strVLD.ToLower() == strNewDisk.ToLower())
					{
						break;
					}
					i++;
				} while (i < vldList.cwVLDs);
				// i equals cwVLDs only when the loop ended without a match.
				if (i < vldList.cwVLDs)
				{
					SmeLunInfo lunInfo;
					lunInfo = vldList.rgVLDInfo[(int)i];
					// bUsed is set only for a disk on GaldaLor storage, but the IDs are returned
					// either way.
					if (lunInfo.bGaldaLorDisk)
					{
						lunInfo.bUsed = true;
					}
					nUniqueDiskID = vldList.rgVLDInfo[(int)i].nUniqueDiskID;
					lVolumeID = vldList.rgVLDInfo[(int)i].lVolumeID;
					return true;
				}
			}
			return false;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// A disk qualifies only if it is on GaldaLor storage, has NTFS, is not VLD, system,
	/// mount-point root, snapshot or boot disk; the first failing check is written to the report.
	/// </summary>
	private bool IsValidLUN(SmeLunList vldList, string strNewDisk, ref bool bLocal)
	{
		// bLocal is left untouched when an input is null or empty, because the assignment comes
		// after this check.
		if (null != vldList && null != strNewDisk && strNewDisk != String.Empty)
		{
			bLocal = false;
			SmeLunInfo lunCurty;
			UInt32 i = 0;
			if (0 < vldList.cwVLDs)
			{
				do
				{
					if (vldList.rgVLDInfo[(int)i].strVLD.ToLower() == strNewDisk.ToLower())
					{
						break;
					}
					i++;
				} while (i < vldList.cwVLDs);
				// A disk missing from the list returns false and writes nothing to the report.
				if (i < vldList.cwVLDs)
				{
					lunCurty = vldList.rgVLDInfo[(int)i];
					if (!lunCurty.bGaldaLorDisk)
					{
						// bLocal is set only for a disk found but not on GaldaLor storage; it
						// stays false in every other case once inputs are valid.
						bLocal = true;
						WriteToReport(" Target LUN [" + strNewDisk + "] is not GaldaLor storage system.");
					}
					else
						if (!lunCurty.bHasNTFS)
					{
						// A disk without NTFS gets a header line followed by four possible causes
						// instead of a single reason.
						WriteToReport(" Target LUN [" + strNewDisk + "] is ");
						WriteToReport("  - unformatted");
						WriteToReport("  - a quorum disk resource");
						WriteToReport("  - a local disk drive");
						WriteToReport("  - belongs to another group");
					}
					else
						if (lunCurty.eVDType == EnumLunType.NtapVldNfs)
					{
						WriteToReport(" Target LUN [" + strNewDisk + "] is VLD drive.");
					}
					else
						if (lunCurty.bSysFiled)
					{
						WriteToReport(" Target LUN [" + strNewDisk + "] is a LUN where Exchange or Windows system files are located.");
					}
					else
							if (lunCurty.bMountPointRoot)
					{
						WriteToReport(" Target LUN [" + strNewDisk + "] is a LUN where a volume mount point is located.");
					}
					else
								if (lunCurty.bSnapshot)
					{
						WriteToReport(" Target LUN [" + strNewDisk + "] is a LUN in Snapshot.");
					}
					else
									if (lunCurty.bSystemDisk)
					{
						WriteToReport(" Target LUN [" + strNewDisk + "] is a SANBoot LUN.");
					}
					else
					{
						// Only a disk that passes every check reaches true, and the order of the
						// checks decides which single reason gets reported.
						return true;
					}
				}
			}
			return false;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// True when the two storage groups share at least one host name, compared case-insensitively;
	/// an empty host list on either side gives false.
	/// </summary>
	private bool HasAnySameServer(SmeStorageGroupInfo rgSG1, SmeStorageGroupInfo rgSG2)
	{
		int i;
		int j;
		for (i = 0; i < rgSG1.rgHost.Length; i++)
		{
			for (j = 0; j < rgSG2.rgHost.Length; j++)
			{
				if (rgSG1.rgHost[i].wszServer.ToLower() == rgSG2.rgHost[j].wszServer.ToLower())
				{
					return true;
				}
			}
		}
		return false;
	}
	protected virtual void Dispose(bool disposing)
	{
		// With disposing false, nothing is released.
		if (disposing)
		{
			ReleaseResources();
		}
	}
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	public delegate void NotifyClientEventHandler(object sender, NotifyClientEventArgs e);
	/// <summary>
	/// The service is per session, so each session's instance has its own event, and raising it
	/// reaches only the handlers subscribed in that session.
	/// </summary>
	public event NotifyClientEventHandler NotifyClientEvent;

}
}

/*
 * Holds serializable descriptions of an Exchange server's storage: LUNs, the WAFL volumes they sit
 * on, server facts, and the host initiators each LUN is mapped to. SmLun and SMLUNInitiators
 * expose their SmeLunInfo fields through pass-through properties, so reading or writing a property
 * touches the wrapped object directly. SMExchangeStorageLayOut gathers these pieces and turns its
 * BC LUN list into SMLUNInitiators entries, built either from its own LUNs or from their mirror
 * counterparts found through an SMSnapMirrorList. The initiator helpers match host and initiator
 * names case-insensitively and filter or replace initiator lists per host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
	#region SmLun (SnapMirror info for lun)
	[Serializable]
	[DataContract]
	public class SmLun
	{
	    [DataMember] public SMExObjectType eExObjectType;
		/// <summary>
		/// All four properties below read and write this object, so it must be non-null before they
		/// are used. Replacing it swaps every value at once.
		/// </summary>
		[DataMember] public SmeLunInfo lun = new SmeLunInfo();

		public string MountPoint
		{
			get
			{
				return lun.strVLD;
			}
			set
			{
				lun.strVLD = value;
			}
		}

		public string Volume
		{
			get
			{
				return lun.strVolName;
			}
			set
			{
				lun.strVolName = value;
			}
		}
		public string Filer
		{
			get
			{
				return lun.strServer;
			}
			set
			{
				lun.strServer = value;
			}
		}
		public string FilerPath
		{
			get
			{
				return lun.strFilerPath;
			}
			set
			{
				lun.strFilerPath = value;
			}
		}

		/// <summary>
		/// Puts the storage system first, unlike SMLUNInitiators.LunDescription, which puts the LUN
		/// path first and uses lower-case labels. A null lun makes the properties throw, and the
		/// catch turns that into String.Empty.
		/// </summary>
		public string LunDescription()
		{
			try
			{
				// Do not change the following format, it is used by other components 
				string strDescription = String.Format("[Storage System: {0}, Lun: {1}, Host Mount Point: {2}]",
					Filer, FilerPath, MountPoint);

				return strDescription;
			}
			catch (Exception)
			{
			}
			return String.Empty;
		}
	}
	#endregion

	#region SMWAFLVolume structure
	[Serializable()]
	[DataContract]
	public class SMWAFLVolume
	{
	    [DataMember] public SMExObjectType eExObjectType;
	    [DataMember] public bool bIsMirrored;
		[DataMember] public string strFiler = String.Empty;
		[DataMember] public string strVolume = string.Empty;
		[DataMember] public List<SmLun> luns = new List<SmLun>();

		/// <summary>
		/// Replaces a null strFiler or strVolume with String.Empty on the object itself before
		/// joining. For example, strFiler "f1" with a null volume returns "f1:", and strVolume
		/// stays empty afterwards.
		/// </summary>
		public String VolumeId()
		{
			if (null == strFiler)
				strFiler = String.Empty;
			if (null == strVolume)
				strVolume = String.Empty;

			return (strFiler + ":" + strVolume);
		}
	}
	#endregion

	#region Additional Server info data
	[Serializable()]
	[DataContract]
	public class SMESvrData
	{
		[DataMember] public ulong lSpecVersion;
		[DataMember] public ulong lUpgradeVersion;
		[DataMember] public bool bMSCS;
		[DataMember] public string strSvr = String.Empty;
		[DataMember] public string strHost = String.Empty;
		[DataMember] public string strMSCSNode = String.Empty;
		[DataMember] public string strEx03DataDirectory = String.Empty;
		[DataMember] public bool bErrorInDataDirProcessing;
		[DataMember] public string strEx03DataDirErrDetails = string.Empty;
		[DataMember] public bool bCCR;
		[DataMember] public string strCCROwnerNode = string.Empty;

		/// <summary>
		/// Returns true only for a nonzero version below EXCHANGE_VERSION_2007: 700 returns true,
		/// while 0 and 800 both return false.
		/// </summary>
		public bool IsExchange2k3()
		{
			if(lSpecVersion > 0 && lSpecVersion< EXCHANGE_VERSION_2007)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// This field is static and writable, so changing it alters IsExchange2k3 for every
		/// instance.
		/// </summary>
		public static ulong EXCHANGE_VERSION_2007 = 800;
	}
	#endregion

	#region Network Interface
	[Serializable()]
	[DataContract]
	public class SMNetworkInterface
	{
		[DataMember] public string strNetwork = string.Empty;
		[DataMember] public string strDesc = string.Empty;

		/// <summary>
		/// Any code that turns the object into text gets strNetwork alone; strDesc does not appear.
		/// </summary>
		public override string ToString()
		{
			return strNetwork;
		}
	}
	#endregion

	#region Exchange FS Layout information
	[Serializable()]
	[DataContract]
	public class SMExchangeStorageLayOut
	{
		[DataMember] public SMESvrData exData = new SMESvrData();
		[DataMember] public SmeExchangeInfo infoExchange = new SmeExchangeInfo();
		[DataMember] public SmeLunList listLUNs = new SmeLunList();
		[DataMember] public List<SmLun> listExchangeBCLUNs = new List<SmLun>();
		[DataMember] public List<SMWAFLVolume> listWAFLVolumes = new List<SMWAFLVolume>();

		/// <summary>
		/// Returns string.Empty when exData is null.
		/// </summary>
		public string GetExHost()
		{
			if (null != exData)
			{
				return exData.strHost;
			}
			return string.Empty;
		}

		/// <summary>
		/// Compares strVolume with each VolumeId in lower case, so "FILER1:Vol0" finds a volume
		/// with strFiler "filer1" and strVolume "vol0". The first match wins. No match, an empty
		/// argument or a null list gives unknown. Note that VolumeId may replace null fields with
		/// empty strings during the scan.
		/// </summary>
		public SMExObjectType GetVolumeType(string strVolume)
		{
			if (String.IsNullOrEmpty(strVolume) || null == listWAFLVolumes)
				return SMExObjectType.unknown;

			foreach (SMWAFLVolume wafl in listWAFLVolumes)
			{
				if (wafl.VolumeId().ToLower() == strVolume.ToLower())
					return wafl.eExObjectType;
			}

			return SMExObjectType.unknown;
		}

		/// <summary>
		/// Builds the same "filer:volume" ids as VolumeId, in list order, but without writing back
		/// to the volumes. A null field simply contributes nothing to the string.
		/// </summary>
		public List<String> GetExVolumes()
		{
			List<String> listVolumes = new List<string>();

			if (null == listWAFLVolumes || listWAFLVolumes.Count <= 0)
				return listVolumes;

			foreach (SMWAFLVolume wafl in listWAFLVolumes)
			{
				listVolumes.Add(wafl.strFiler + ":" + wafl.strVolume);
			}

			return listVolumes;
		}

		/// <summary>
		/// Get list of luns for exchange bc
		/// </summary>
		public List<SMLUNInitiators> GetExLuns()
		{
			// Produces one entry per BC LUN, in order, with eExObjectType copied and infoLun set
			// to the result of lun.Clone() rather than the layout's own object. A LUN whose lun is
			// null yields an entry with a null infoLun. Each entry's listInitiators starts empty.
			List<SMLUNInitiators> listExLuns = new List<SMLUNInitiators>();

			foreach (SmLun exlun in listExchangeBCLUNs)
			{
				SMLUNInitiators sLun = new SMLUNInitiators();
				sLun.eExObjectType = exlun.eExObjectType;
				sLun.infoLun = null;
				if( null != exlun.lun)
					sLun.infoLun = (SmeLunInfo)exlun.lun.Clone();
				listExLuns.Add(sLun);
			}

			return listExLuns;
		}

		/// <summary>
		/// Get list of luns for exchange DR bc
		/// </summary>
		public List<SMLUNInitiators> GetExDRLuns(SMSnapMirrorList mirrors)
		{
			// Only LUNs for which GetMirrorLun finds a counterpart on strDRStorage get an entry,
			// so the result may be shorter than listExchangeBCLUNs. A null or empty mirror list
			// gives an empty result.
			List<SMLUNInitiators> listExLuns = new List<SMLUNInitiators>();

			if (null == mirrors || null == mirrors.listMirrors || mirrors.listMirrors.Count <= 0)
				return listExLuns;

			foreach (SmLun lun in listExchangeBCLUNs)
			{
				SmLun drLun = mirrors.GetMirrorLun(lun, mirrors.strDRStorage);
				if (null != drLun)
				{
					SMLUNInitiators sLun = new SMLUNInitiators();
					sLun.eExObjectType = lun.eExObjectType;
					// Unlike GetExLuns, this uses the DR LUN's info object directly instead of a
					// clone. The object type still comes from the source LUN.
					sLun.infoLun = drLun.lun;
					listExLuns.Add(sLun);
				}
			}

			return listExLuns;
		}

		/// <summary>
		/// Exchange expects that the mailbox database files and the mailbox database streams must NOT be co-located on the same WAFL volume.
		/// BC will fail if the same volume is used to store both database files and streams.
		/// Self-service provisioning does not currently support this restriction. 
		/// Therefore, the imaging tier attempts to imagine the LUNs involved in a BC operation, 
		/// and check that files and streams do not appear on the same LUNs or the same WAFL volumes.
		/// </summary>
		public bool CheckExchangeDataLayout(out string strErrMsg)
		{
			try
			{
				// strErrMsg is assigned first so the out parameter holds a value on every path. A
				// null volume list passes the check with an empty message.
				strErrMsg = String.Empty;
				if (null == listWAFLVolumes)
					return true;

				// Collects every volume typed exdata. Any such volume makes the check return
				// false, and when there are none it returns true.
				List<SMWAFLVolume> listVolumes = new List<SMWAFLVolume>();
				foreach (SMWAFLVolume wafl in listWAFLVolumes)
				{
					if (wafl.eExObjectType == SMExObjectType.exdata)
						listVolumes.Add(wafl);
				}

				if (listVolumes.Count <= 0)
					return true;

				// The message is the two localized parts followed by one "[filer:volume]" line per
				// collected volume; a single volume f1:v1 adds "[f1:v1]\n".
				strErrMsg = StringTable.GetString("SMBCINTERFACES_ERRORTHEEXCHAN_110") + StringTable.GetString("SMBCINTERFACES_THEYSHOULDSHAR_111");

				foreach (SMWAFLVolume wafl in listVolumes)
				{
					strErrMsg += "[" + wafl.VolumeId() + "]\n";
				}

				return false;
			}
			catch (Exception e)
			{
				// On an exception the message carries the localized text plus the exception
				// message and stack trace, and the method returns false.
				strErrMsg = StringTable.GetString("SMBCINTERFACES_ANERROROCCURED_108") + StringTable.GetString("SMBCINTERFACES_PLEASEMAKESURE_109") + e.Message + "\n" + e.StackTrace;
			}
			return false;
		}
	}
	#endregion

	#region VBSR feasibility results
	[Serializable()]
	[DataContract]
	public class SMVBSRFeasibilityResults
	{
		/// <summary>
		/// The defaults describe a passing result: feasible, with no volumes listed.
		/// </summary>
		public bool bVBSRFeasible = true;
		public List<SMWAFLVolume> lstNonVBSRVols = new List<SMWAFLVolume>();
	}
	#endregion

	#region Exchange BC Rule check
	[Serializable()]
	[DataContract]
	public class SMBCRuleChekResults
	{
		/// <summary>
		/// The defaults describe a passing check, with no mixed LUNs listed.
		/// </summary>
		public bool bExDataSeparate = true;
		public List<SmLun> lstExDataMixedLuns = new List<SmLun>();
	}
	#endregion

	#region SMFcpInitiator structure
	[DataContract]
	public class SMFcpInitiator
	{
		[DataMember] public string initiatorPortName = string.Empty;
	}
	#endregion

	#region SMIscsiInitiator structure
	[DataContract]
	public class SMIscsiInitiator
	{
		[DataMember] public string nodeName = string.Empty;
	}
	#endregion

	#region SMVDInitiator structure
	[DataContract]
	public class SMVDInitiator
	{
		[DataMember] public SMInitiatorType initiatorType;
		/// <summary>
		/// Both initiator objects are created up front, so either one can be filled without a null
		/// check, whatever initiatorType holds.
		/// </summary>
		[DataMember] public SMFcpInitiator fcpInitiator = new SMFcpInitiator();
		[DataMember] public SMIscsiInitiator iscsiInitiator = new SMIscsiInitiator();
	}
	#endregion

	#region Host initiator data
	/// <summary>
	/// Host initiator
	/// </summary>
	[Serializable()]
	[DataContract]
	public class SMInitiator
	{
		/// <summary>
		/// The XmlAttribute names govern XmlSerializer output, while DataMember covers DataContract
		/// serialization, so the two paths name these members differently.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("name")]
		[DataMember] public String Initiator;

		[System.Xml.Serialization.XmlAttribute("type")]
		[DataMember] public SMInitiatorType Type;
	}

	[DataContract]
	public class SMHostInitiatorInfo
	{
		[DataMember] public SMHostType hostType;
		[DataMember] public string strName = string.Empty;
		[DataMember] public List<SMHostInitiator> initiatorInfo = new List<SMHostInitiator>();

		/// <summary>
		/// Matches strHost case-insensitively and returns the stored SMHostInitiator itself, so
		/// edits to it change this info. With no match, an empty name or a null list, it returns a
		/// new entry carrying strHost and no initiators.
		/// </summary>
		public SMHostInitiator GetHostInitiators(string strHost)
		{
			SMHostInitiator sInitiator = new SMHostInitiator();
			sInitiator.strHost = strHost;

			if (string.IsNullOrEmpty(strHost) || null == initiatorInfo)
				return sInitiator;

			foreach (SMHostInitiator host in initiatorInfo)
			{
				if (!string.IsNullOrEmpty(host.strHost) && host.strHost.ToLower() == strHost.ToLower())
					return host;
			}
			return sInitiator;			
		}
	}


	[DataContract]
	public class SMHostInitiator : ICloneable
	{
		[System.Xml.Serialization.XmlAttribute("node")]
		[DataMember] public string strHost = string.Empty;

		[DataMember]
		[System.Xml.Serialization.XmlElement("initiator")]
		public List<SMInitiator> listInitiators = new List<SMInitiator>();

		/// <summary>
		/// Returns this host's initiators minus those already in initiators; a match needs the same
		/// Type and the same name ignoring case. With own [iqn.a iSCSI, wwpn1 FCP] and mapped
		/// [IQN.A iSCSI], the result holds only wwpn1. A null or empty list returns a Clone of
		/// everything. The result is a new host object but shares the SMInitiator objects with this
		/// one.
		/// </summary>
		public SMHostInitiator GetAvailableInitiators(List<SMInitiator> initiators)
		{
			if (null == initiators || initiators.Count <= 0)
				return (SMHostInitiator)Clone();

			SMHostInitiator sInitiator = new SMHostInitiator();
			sInitiator.strHost = this.strHost;

			foreach (SMInitiator init in listInitiators)
			{
				bool bAdd = true;
				foreach(SMInitiator mapped in initiators)
				{
					if (init.Initiator.ToLower() == mapped.Initiator.ToLower() && init.Type == mapped.Type)
					{
						bAdd = false;
						break;
					}
				}
				if (bAdd)
					sInitiator.listInitiators.Add(init);
			}

			return sInitiator;
		}

		/// <summary>
		/// Copies strHost and builds a new list holding the same SMInitiator objects. Changes to
		/// the list stay separate, but edits to an initiator show in both copies. A null source
		/// list becomes an empty one.
		/// </summary>
		public object Clone()
		{
			SMHostInitiator sInitiator = new SMHostInitiator();
			sInitiator.strHost = strHost;

			if (null == listInitiators || listInitiators.Count <= 0)
			{
				sInitiator.listInitiators = new List<SMInitiator>();
			}
			else
			{
				SMInitiator[] initList = new SMInitiator[listInitiators.Count];
				listInitiators.CopyTo(initList);
				sInitiator.listInitiators.AddRange(initList);
			}
			return sInitiator;
		}
	}

	// mount point and initators
	[Serializable()]
	[DataContract]
	public class SMLUNInitiators
	{
		[System.Xml.Serialization.XmlAttribute("dataType")]
		[DataMember] public SMExObjectType eExObjectType;

		/// <summary>
		/// XmlSerializer skips this object and instead writes its four values through the
		/// mountpoint, volume, filer and filerpath attributes below. DataContract serialization
		/// carries the whole SmeLunInfo.
		/// </summary>
		[DataMember]
		[System.Xml.Serialization.XmlIgnore]
		public SmeLunInfo infoLun = new SmeLunInfo();

		[DataMember]
		[System.Xml.Serialization.XmlElement("initiator_info")]
		public List<SMHostInitiator> listInitiators = new List<SMHostInitiator>();

		[System.Xml.Serialization.XmlAttribute("mountpoint")]
		public string MountPoint
		{
			get
			{
				return infoLun.strVLD;
			}
			set
			{
				infoLun.strVLD = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute("volume")]
		public string Volume
		{
			get
			{
				return infoLun.strVolName;
			}
			set
			{
				infoLun.strVolName = value;
			}
		}
		[System.Xml.Serialization.XmlAttribute("filer")]
		public string Filer
		{
			get
			{
				return infoLun.strServer;
			}
			set
			{
				infoLun.strServer = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute("filerpath")]
		public string FilerPath
		{
			get
			{
				return infoLun.strFilerPath;
			}
			set
			{
				infoLun.strFilerPath = value;
			}
		}

		/// <summary>
		/// strSnapShot is neither a DataMember nor written to XML, so neither serializer carries
		/// it.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string strSnapShot = string.Empty;

		/// <summary>
		/// The SmLun shares infoLun with this object, so an edit made through either one shows in
		/// both. eExObjectType is not copied and keeps its default.
		/// </summary>
		public SmLun GetSmLun()
		{
			SmLun sLun = new SmLun();
			sLun.lun = infoLun;
			return sLun;
		}

		public string LunDescription()
		{
			try
			{
				// Do not change the following format, it is used by other components 
				string strDescription = string.Format("[lun: {0}, storage system: {1}, host mount point: {2}]",
					FilerPath, Filer, MountPoint);

				return strDescription;
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Fills the localized template in the same argument order as LunDescription: path, storage
		/// system, mount point.
		/// </summary>
		public string LunDescriptionLocalized()
		{
			try
			{
				string strDescription = String.Format(StringTable.GetString("SMBCINTERFACES_LUN0STORAGESYST_5"),
					 FilerPath, Filer, MountPoint);

				return strDescription;
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Works like SMHostInitiatorInfo.GetHostInitiators: it returns the stored entry on a
		/// case-insensitive match. Otherwise it returns a new empty entry for strHost that is not
		/// added to listInitiators.
		/// </summary>
		public SMHostInitiator GetLunInitiators(string strHost)
		{
			SMHostInitiator sInitiator = new SMHostInitiator();
			sInitiator.strHost = strHost;

			if (string.IsNullOrEmpty(strHost) || null == listInitiators)
				return sInitiator;

			foreach (SMHostInitiator host in listInitiators)
			{
				if (!string.IsNullOrEmpty(host.strHost) && host.strHost.ToLower() == strHost.ToLower())
					return host;
			}
			return sInitiator;
		}

		/// <summary>
		/// Replaces the initiators recorded for strHost. An empty host name changes nothing.
		/// </summary>
		public void UpdateInitiatorInfo(string strHost, List<SMInitiator> lstInit)
		{
			if (string.IsNullOrEmpty(strHost))
				return;

			if (null == listInitiators)
				listInitiators = new List<SMHostInitiator>();

			SMHostInitiator sInitiator = null;
			// The loop does not stop at a match, so if the host appears twice, the last matching
			// entry is the one updated.
			foreach (SMHostInitiator host in listInitiators)
			{
				if (host.strHost.ToLower() == strHost.ToLower())
				{
					sInitiator = host;
				}
			}

			if (null == sInitiator)
			{
				sInitiator = new SMHostInitiator();
				sInitiator.strHost = strHost;
				// A new host keeps the caller's lstInit list itself, so later changes to that list
				// show here.
				sInitiator.listInitiators = lstInit;
				listInitiators.Add(sInitiator);
			}
			else
			{
				// An existing host keeps its own list object, which is emptied and then refilled
				// with the lstInit references.
				if (null != sInitiator.listInitiators)
					sInitiator.listInitiators.Clear();
				else
					sInitiator.listInitiators = new List<SMInitiator>();

				sInitiator.listInitiators.AddRange(lstInit);
			}
		}

		/// <summary>
		/// Joins the values as "filer:volume", the same form SMWAFLVolume.VolumeId produces.
		/// </summary>
		public string FilerVolume
		{
			get
			{
				return Filer + ":" + Volume;
			}
		}
	}
	#endregion
}

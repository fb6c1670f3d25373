using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using SMEStrings;

using GaldaLor.SnapManager.SMEServices; // SmeLunInfo

namespace SMBCInterfaces
{
	/// <summary>
	/// SnapMirror relationship information.
	/// </summary>
	[DataContract, Serializable]
	public class SMSnapMirror : ICloneable
	{
		#region Data Members

		/// <summary>
		/// SnapMirror State.
		/// </summary>
		[DataMember, XmlIgnore]
		public SMMirrorState	eSnapMirrorState;

		/// <summary>
		/// SnapMirror Status.
		/// </summary>
		[DataMember, XmlIgnore]
		public SMMirrorStatus	eSnapMirrorStatus;

		/// <summary>
		/// FlexClone Status.
		/// </summary>
		[DataMember, XmlIgnore]
		public SMFlexCloneStatus eFlexCloneStatus;

		/// <summary>
		/// extended type.
		/// </summary>
		[DataMember, XmlAttribute("dataType")]
		public SMExObjectType eExObjectType;

		/// <summary>
		/// status information
		/// </summary>
		[DataMember, XmlIgnore]
		public SmSdOpStatus			opStatus;

		/// <summary>
		/// Source Storage \\Filer\Volume
		/// </summary>
		[DataMember, XmlAttribute("source")]
		public string			strSourceLocation = string.Empty;
		/// <summary>
		/// Destination Storage \\Filer\Volume
		/// </summary>
		[DataMember, XmlAttribute("destination")]
		public string			strDestinationLocation = string.Empty;
		/// <summary>
		/// Source snapshot
		/// </summary>
		[XmlAttribute("snap"), DataMember]
		public string			strSourceSnapshot = string.Empty;
		/// <summary>
		/// State such as Broken-off, Quiesced, Uninitialized, Restoring
		/// </summary>
		[DataMember, XmlIgnore]
		public string			strState = string.Empty;
		/// <summary>
		/// Lag
		/// </summary>
		[DataMember, XmlIgnore]
		public int				nLag = -1;
		/// <summary>
		/// true means valid, could be committed
		/// </summary>
		[DataMember]
		public bool				bValidSnapMirror = true;

		/// <summary>
		/// error message
		/// </summary>
		[DataMember, XmlIgnore]
		public string			opMessage = string.Empty;

		/// <summary>
		/// source alias name set through SME GUI
		/// </summary>
		[DataMember, XmlIgnore]
		public string			strSourceAlias = string.Empty;

		#endregion Data Members

		#region Public Methods

		/// <summary>
		/// provide the default ToString() method so as to print information directly
		/// </summary>
		/// <returns>returns the destination information</returns>
		public override string ToString()
		{
			// Lists and logs show a mirror by its destination only.
			return strDestinationLocation;
		}

		/// <summary>
		/// provide a detail description information
		/// </summary>
		public string GetDescription()
		{
			// Any failure, such as a missing or badly formatted string table entry, yields an
			// empty description instead of an exception.
			try
			{
				string sMsgText = string.Empty;
				// The valid format is filled with four values: source, destination, status and
				// state. The invalid one uses only source and destination.
				if (this.bValidSnapMirror)
				{
					sMsgText = string.Format(SMEStrings.StringTable.GetString("SMBCINTERFACES_MIRROR01STATUS2_6"), this.strSourceLocation, this.strDestinationLocation, this.eSnapMirrorStatus.ToString(), this.eSnapMirrorState.ToString());
				}
				else
				{
					sMsgText = string.Format(SMEStrings.StringTable.GetString("SMBCINTERFACES_NOTVALID01_7"), this.strSourceLocation, this.strDestinationLocation);
				}
				return sMsgText;
			}
			catch(Exception)
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Implement ICloneable interface
		/// </summary>
		/// <returns>returns the clone of this object</returns>
		public object Clone()
		{
			// Only location, type, state, lag and validity fields are copied. Status, opStatus,
			// opMessage and strSourceAlias stay at their defaults in the clone.
			SMSnapMirror instance = new SMSnapMirror();
			instance.eExObjectType = this.eExObjectType;
			instance.eFlexCloneStatus = this.eFlexCloneStatus;
			instance.eSnapMirrorState = this.eSnapMirrorState;
			instance.strDestinationLocation = this.strDestinationLocation;
			instance.nLag = this.nLag;
			instance.strSourceLocation = this.strSourceLocation;
			instance.strSourceSnapshot = this.strSourceSnapshot;
			instance.strState = this.strState;
			instance.bValidSnapMirror = this.bValidSnapMirror;

			return instance;
		}

		/// <summary>
		/// get mirror id structure out
		/// </summary>
		public SMMirrorId GetMirrorId()
		{
			SMMirrorId mirrorid = new SMMirrorId();			
			mirrorid.source = this.strSourceLocation;
			mirrorid.destination = this.strDestinationLocation;
			return mirrorid;
		}

		/// <summary>
		/// get reversed mirror id structure out
		/// </summary>
		public SMMirrorId GetReverseMirrorId()
		{
			SMMirrorId mirrorid = new SMMirrorId();
			mirrorid.source = this.strDestinationLocation;
			mirrorid.destination = this.strSourceLocation;
			return mirrorid;
		}

		/// <summary>
		/// get mirror id structure out, using the source alias when set
		/// </summary>
		public SMMirrorId GetMirrorIdEx()
		{
			SMMirrorId mirrorid = new SMMirrorId();			
			mirrorid.source = this.strSourceLocation;
			mirrorid.destination = this.strDestinationLocation;
			// A non-empty alias replaces the source location in the id, while the destination
			// always stays as the real location.
			if (!string.IsNullOrEmpty(this.strSourceAlias))
			{
				mirrorid.source = this.strSourceAlias;
			}
			return mirrorid;
		}
		#endregion Public Methods

	}

	/// <summary>
	/// Used to convert from SnapMirror id to SnapMirror infomation
	/// </summary>
	[DataContract, Serializable]
	public class SMMirrorInfo
	{
		#region Data Members

		/// <summary>
		/// SnapMirror State.
		/// </summary>
		[DataMember]
		public SMMirrorState	SnapMirrorState;

		/// <summary>
		/// SnapMirror Status.
		/// </summary>
		[DataMember]
		public SMMirrorStatus	SnapMirrorStatus;

		/// <summary>
		/// FlexClone Status.
		/// </summary>
		[DataMember]
		public SMFlexCloneStatus FlexCloneStatus;
		/// <summary>
		/// status information
		/// </summary>
		[DataMember]
		public SmSdOpStatus			Status;

		/// <summary>
		/// Source Storage \\Filer\Volume
		/// </summary>
		[DataMember]
		public string			Source = string.Empty;
		/// <summary>
		/// Destination Storage \\Filer\Volume
		/// </summary>
		[DataMember]
		public string			Destination = string.Empty;
		/// <summary>
		/// Source snapshot
		/// </summary>
		[DataMember]
		public string			SourceSnapshot = string.Empty;
		/// <summary>
		/// State such as Broken-off, Quiesced, Uninitialized, Restoring
		/// </summary>
		[DataMember]
		public string			State = string.Empty;
		/// <summary>
		/// Lag
		/// </summary>
		[DataMember]
		public int				Lag = -1;
		/// <summary>
		/// true means valid, could be committed
		/// </summary>
		[DataMember]
		public bool				ValidSnapMirror = true;

		/// <summary>
		/// error message
		/// </summary>
		[DataMember]
		public string			Message = string.Empty;

		/// <summary>
		/// source alias
		/// </summary>
		[DataMember]
		public string			SourceAlias = string.Empty;

		#endregion Data Members

		#region Public Methods

		/// <summary>
		/// default constructor		
		/// </summary>
		public SMMirrorInfo()
		{
		}

		/// <summary>
		/// convert SMSnapMirror to SMMirrorInfo
		/// </summary>
		/// <param name="mirror">the mirror to convert</param>
		public SMMirrorInfo(SMSnapMirror mirror)
		{
			// A null mirror throws here and is swallowed. The object then keeps the defaults for
			// whatever fields were not yet assigned, which is all of them in that case.
			try
			{
				this.Source = mirror.strSourceLocation;
				this.Destination = mirror.strDestinationLocation;
				this.SourceSnapshot = mirror.strSourceSnapshot;
				this.SnapMirrorState = mirror.eSnapMirrorState;
				this.SnapMirrorStatus = mirror.eSnapMirrorStatus;
				this.State = mirror.strState;
				this.Lag = mirror.nLag;
				this.FlexCloneStatus = mirror.eFlexCloneStatus;
				this.ValidSnapMirror = mirror.bValidSnapMirror;
				this.Status = mirror.opStatus;
				this.Message = mirror.opMessage;
				this.SourceAlias = mirror.strSourceAlias;				
			}
			catch (Exception)
			{
			}
			catch
			{
			}
		}

		/// <summary>
		/// convert SMSnapMirror to SMMirrorInfo
		/// </summary>
		/// <param name="lstMirrors">the mirrors to convert</param>
		public static List<SMMirrorInfo> GetMirrorInfoList(List<SMSnapMirror> lstMirrors)
		{
			List<SMMirrorInfo> listInfos = new List<SMMirrorInfo>();
			try
			{
				// A null or empty input gives an empty list, never null.
				if (lstMirrors == null || lstMirrors.Count <= 0)
				{
					return listInfos;
				}
				// A null element does not stop the loop, since the constructor swallows its own
				// failure. An entry with default values is added in its place.
				foreach (SMSnapMirror mirror in lstMirrors)
				{
					try
					{
						SMMirrorInfo info = new SMMirrorInfo(mirror);
						listInfos.Add(info);
					}
					catch (Exception)
					{
					}
					catch
					{
					}
				}
				return listInfos;
			}
			catch (Exception)
			{
				return listInfos;
			}
			catch
			{
				return listInfos;
			}
		}
		#endregion Public Methods
	}

	/// <summary>
	/// SnapMirror Group Information for disk
	/// </summary>
	[DataContract, Serializable]
	public class SMLunSnapMirrorInfo
	{
		#region Data Members

		/// <summary>
		/// DiskPart disk id who will be used for diskpart set or SD set or PS set.
		/// </summary>
		[DataMember]
		public uint	nDiskID;

		/// <summary>
		/// Whether to allow user to setup snapmirror
		/// </summary>
		[DataMember]
		public bool	bIsValidSnapDriveDisk;

		/// <summary>
		/// Mount point of the disk.
		/// </summary>
		[DataMember]
		public string		strMountPoint = string.Empty;

		/// <summary>
		/// list of snapmirror information.
		/// </summary>
		[DataMember]
		public List <SMSnapMirror>lunMirrorInfo = new List <SMSnapMirror>();

		#endregion Data Members
	}


	/// <summary>
	/// the volume snapmirror information
	/// </summary>
	[DataContract, Serializable]
	public class SMVolumeSnapMirrorInfo
	{
		#region Data Members

		/// <summary>
		/// is the volume snapmirrored
		/// </summary>
		[DataMember]
		public bool bIsSnapMirrorOn;

		/// <summary>
		/// volume information.
		/// </summary>
		[DataMember]
		public string strWaflVolume	= string.Empty;

		/// <summary>
		/// list of snapmirror information.
		/// </summary>
		[DataMember]
		public List <SMSnapMirror>lunMirrorInfo = new List <SMSnapMirror>();

		#endregion Data Members
	}

	/// <summary>
	/// mirrors between the production and the DR storage.
	/// </summary>
	[DataContract, Serializable]
	public class SMSnapMirrorList
	{
		#region Data Members

		/// <summary>
		/// Set as production storage.
		/// </summary>
		[XmlAttribute("prod_storage"), DataMember]
		public string		strProdStorage = string.Empty;
		/// <summary>
		/// Set as DR storage.
		/// </summary>
		[DataMember, XmlAttribute("dr_storage")]
		public string		strDRStorage = string.Empty;

		/// <summary>
		/// List of mirrored lun\volume\qtree object sets.
		/// </summary>
		[XmlElement("mirror"), DataMember]
		public List<SMSnapMirror> listMirrors = new List<SMSnapMirror>();
		#endregion Data Members
		#region Public Methods

		/// <summary>
		/// get the lun as seen on the given storage set through the mirror of its volume
		/// </summary>
		/// <param name="lunInfo">the lun to look up</param>
		/// <param name="strStorageSet">the production or DR storage set</param>
		/// <returns>the mirrored lun, or null when none is found</returns>
		public SmLun GetMirrorLun(SmLun lunInfo, string strStorageSet)
		{
			if (lunInfo == null || lunInfo.lun == null || string.IsNullOrEmpty(strStorageSet))
			{
				return null;
			}

			// Storage set names are compared case-insensitively throughout this class. A name
			// matching neither the production nor the DR set yields null.
			bool isProd = strStorageSet.ToLower() == strProdStorage.ToLower();
			if (!isProd && strStorageSet.ToLower() != strDRStorage.ToLower())
			{
				return null;
			}

			// Mirror locations are compared as "server:volume", so the lun's volume is rebuilt in
			// that form before matching against either end of each mirror.
			string volume = lunInfo.lun.strServer + ":" + lunInfo.lun.strVolName;
			string[] parts = null;
			// The first mirror touching this volume at either end whose chosen end splits into
			// exactly two parts wins. A matching location with no colon or with extra colons is
			// skipped and the search goes on.
			foreach (SMSnapMirror mirror in this.listMirrors)
			{
				if (volume.ToLower() == mirror.strSourceLocation.ToLower() || volume.ToLower() == mirror.strDestinationLocation.ToLower())
				{
					// The production storage set maps to the mirror source and the DR storage set
					// to the destination, whichever end the lun itself came from.
					string location = isProd ? mirror.strSourceLocation : mirror.strDestinationLocation;
					parts = location.Split(':');
					if (parts.Length == 2)
					{
						break;
					}
				}
			}

			// No usable match leaves parts null or not two long. The caller then gets null rather
			// than a lun pointing at the original volume.
			if (parts == null || parts.Length != 2)
			{
				return null;
			}

			SmLun result = new SmLun();
			result.eExObjectType = lunInfo.eExObjectType;
			// The lun info is cloned so that rewriting server, volume and path never touches the
			// caller's object.
			result.lun = (SmeLunInfo)lunInfo.lun.Clone();
			result.lun.strServer = parts[0];
			result.lun.strVolName = parts[1];

			string filerPath = result.lun.strFilerPath;
			if (!string.IsNullOrEmpty(filerPath))
			{
				// A path such as "/vol/vol1/q1/lun0" splits into "", "vol", "vol1", "q1", "lun0".
				// Everything from the fourth segment on ("q1/lun0") is kept, and the volume
				// segment is swapped, giving "/vol/newvol/q1/lun0".
				string[] segments = filerPath.Split('/');
				// Paths with fewer than four segments keep their original value even though server
				// and volume have changed.
				if (segments.Length >= 4)
				{
					string rest = string.Join("/", segments, 3, segments.Length - 3);
					result.lun.strFilerPath = "/vol/" + result.lun.strVolName + "/" + rest;
				}
			}
			return result;
		}

		/// <summary>
		/// get the mirrors from source to destination
		/// </summary>
		/// <param name="strSource">source storage set</param>
		/// <param name="strDestination">destination storage set</param>
		public List<SMSnapMirror> GetMirrors(string strSource, string strDestination)
		{
			List<SMSnapMirror> results = new List<SMSnapMirror>();
			if (string.IsNullOrEmpty(strSource) || string.IsNullOrEmpty(strDestination))
			{
				return results;
			}

			// The production to DR direction returns the live list itself, not copies. Changes
			// made by the caller show up in listMirrors.
			if (strSource.ToLower() == strProdStorage.ToLower() && strDestination.ToLower() == strDRStorage.ToLower())
			{
				// Any other pair of storage sets falls through and returns an empty list.
				results = this.listMirrors;
			}
			else if (strSource.ToLower() == strDRStorage.ToLower() && strDestination.ToLower() == strProdStorage.ToLower())
			{
				// The DR to production direction returns clones with source and destination
				// swapped. Clone does not copy status, message or alias, so those fields are blank
				// or default on the reversed entries.
				foreach (SMSnapMirror mirror in this.listMirrors)
				{
					SMSnapMirror m = mirror.Clone() as SMSnapMirror;
					m.strSourceLocation = mirror.strDestinationLocation;
					m.strDestinationLocation = mirror.strSourceLocation;
					results.Add(m);
				}
			}
			return results;
		}

		/// <summary>
		/// get the mirrors towards the destination
		/// </summary>
		/// <param name="strDestination">destination storage set</param>
		public List<SMSnapMirror> GetMirrors(string strDestination)
		{
			List<SMSnapMirror> results = new List<SMSnapMirror>();
			if ( string.IsNullOrEmpty(strDestination)) 
			{
				return results;
			}

			if (strDestination.ToLower() == strDRStorage.ToLower())
			{
				// The DR destination returns the live list, and the production destination returns
				// swapped clones. An unknown destination gives an empty list.
				results = this.listMirrors;
			}
			else if (strDestination.ToLower() == strProdStorage.ToLower())
			{
				foreach (SMSnapMirror mirror in this.listMirrors)
				{
					SMSnapMirror m = mirror.Clone() as SMSnapMirror;
					m.strSourceLocation = mirror.strDestinationLocation;
					m.strDestinationLocation = mirror.strSourceLocation;
					results.Add(m);
				}
			}
			return results;
		}
		/// <summary>
		/// get the mirror ids from source to destination
		/// </summary>
		/// <param name="strSource">source storage set</param>
		/// <param name="strDestination">destination storage set</param>
		public List<SMMirrorId> GetMirrorIds(string strSource, string strDestination)
		{
			List<SMMirrorId> results = new List<SMMirrorId>();
			if (string.IsNullOrEmpty(strSource) || string.IsNullOrEmpty(strDestination))
			{
				return results;
			}

			// An unmatched pair of storage sets leaves reverse false, so ids come out in stored
			// order rather than as an empty list.
			bool reverse = false;
			if (strSource.ToLower() == strProdStorage.ToLower() && strDestination.ToLower() == strDRStorage.ToLower())
			{
				reverse = false;
			}
			else if (strSource.ToLower() == strDRStorage.ToLower() && strDestination.ToLower() == strProdStorage.ToLower())
			{
				reverse = true;
			}

			foreach (SMSnapMirror mirror in this.listMirrors)
			{
				// Entries of type mproot are left out here, while the single-argument overload
				// below includes them.
				if (mirror.eExObjectType == SMExObjectType.mproot)
				{
					continue;
				}
				if (reverse)
				{
					results.Add(mirror.GetReverseMirrorId());
				}
				else
				{
					results.Add(mirror.GetMirrorId());
				}
			}
			return results;
		}

		/// <summary>
		/// get the mirror ids towards the destination
		/// </summary>
		/// <param name="strDestination">destination storage set</param>
		public List<SMMirrorId> GetMirrorIds(string strDestination)
		{
			List<SMMirrorId> results = new List<SMMirrorId>();
			if (string.IsNullOrEmpty(strDestination))
			{
				return results;
			}

			// An unknown destination leaves reverse false, so ids are returned in stored
			// direction.
			bool reverse = false;
			
			if (strDestination.ToLower() == strDRStorage.ToLower())
			{
				reverse = false;
			}
			else if (strDestination.ToLower() == strProdStorage.ToLower())
			{
				reverse = true;
			}

			foreach (SMSnapMirror mirror in this.listMirrors)
			{
				if (reverse)
				{
					results.Add(mirror.GetReverseMirrorId());
				}
				else
				{
					results.Add(mirror.GetMirrorId());
				}
			}

			return results;
		}
		
		/// <summary>
		/// is the item already in the list
		/// </summary>
		/// <param name="mirror">the mirror to look for</param>
		public bool DoesExist(SMSnapMirror mirror)
		{
			if (this.listMirrors == null || this.listMirrors.Count <= 0)
			{
				return false;
			}
			foreach (SMSnapMirror m in this.listMirrors)
			{
				// Matching is by source and destination only, ignoring case. The reversed pair of
				// an existing mirror does not count as existing.
				if (m.strSourceLocation.ToLower() == mirror.strSourceLocation.ToLower() && m.strDestinationLocation.ToLower() == mirror.strDestinationLocation.ToLower())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// get the corresponding mirror
		/// </summary>
		/// <param name="lstMirrors">the mirrors to search</param>
		/// <param name="mirror">the mirror to look for</param>
		public static SMSnapMirror LookupMirror(List<SMSnapMirror> lstMirrors, SMSnapMirror mirror)
		{
			try
			{
				// When there is nothing to search or no match is found, the probe itself is
				// returned, so a caller never gets null unless it passed null.
				if (mirror == null || lstMirrors == null || lstMirrors.Count <= 0)
				{
					return mirror;
				}
				foreach (SMSnapMirror m in lstMirrors)
				{
					if (m.strSourceLocation.ToLower() == mirror.strSourceLocation.ToLower() && m.strDestinationLocation.ToLower() == mirror.strDestinationLocation.ToLower())
					{
						return m;
					}
				}
				return mirror;
			}
			catch(Exception)
			{
				return mirror;
			}
		}
		#endregion Public Methods

	}

	/// <summary>
	/// SnapMirror Site Information (mount path <-> lun instance)
	/// </summary>
	[DataContract, Serializable]
	[KnownType(typeof(SmExchangeAppInfo))]
	public class SMSite
	{
		#region Data Members

		/// <summary>
		/// indication whether this site is production
		/// </summary>
		[DataMember, XmlAttribute("isprod")]
		public bool			bProduction = true;
		/// <summary>
		/// storage set of this site
		/// </summary>
		[DataMember, XmlAttribute("storageset")]
		public string		strStorageSet = string.Empty;
		/// <summary>
		/// Host information.
		/// </summary>
		[DataMember, XmlElement("host")]
		public SMHost		host = new SMHost();
		/// <summary>
		/// list of luns information.
		/// </summary>
		[DataMember, XmlElement("lun")]
		public List <SMLUNInitiators>listLuns = new List <SMLUNInitiators>();		
		/// <summary>
		/// app info holder
		/// </summary>
		[DataMember, XmlElement("appinfo")]
		public SmAppInfo	appInfo;
		#endregion Data Members

		#region Public Methods

		/// <summary>
		/// Get the site luns.
		/// </summary>
		/// <returns>returns the site luns</returns>
		public List<SMLUNInitiators> GetLuns()
		{
			return this.listLuns;
		}

		/// <summary>
		/// gets the exchange info from current site
		/// </summary>
		/// <param name="site">the site to get info from</param>
		public static SmExchangeAppInfo GetSiteExchangeAppInfo(SMSite site)
		{
			// A new wrapper is built over the site's app info, and it shares the same data holder.
			if (site != null && site.appInfo != null)
				return new SmExchangeAppInfo(site.appInfo);

			return null;
		}

		#endregion Public Methods
	}

	/// <summary>
	/// notification contact information
	/// </summary>
	[DataContract]
	public class SMBCContactInfo
	{
		#region Data Members
		[DataMember, XmlAttribute("smtpsvr")]
		public string strSmtpSvr = string.Empty;

		[DataMember, XmlAttribute("emailcontact")]
		public List<string> lstEmails = new List<string>();
		#endregion Data Members
	}

	/// <summary>
	/// stores the site application information
	/// </summary>
	[DataContract, Serializable]
	public class SmAppInfo
	{
		#region Data Members

		/// <summary>
		/// the application info; could be one of the following:
		/// SMAppType.app, SMAppType.smsqlx or SMAppType.smex
		/// </summary>
		[DataMember, XmlAttribute("type")]
		public SMAppType	appType;

		/// <summary>
		/// application name
		/// </summary>
		[DataMember, XmlAttribute("appid")]
		public string		strAppName = string.Empty;

		/// <summary>
		/// application data holder
		/// </summary>
		[DataMember, XmlElement("appdata")]
		public SmOpdata		data = new SmOpdata();

		#endregion Data Members

		#region Constructors

		/// <summary>
		/// default ctor
		/// </summary>
		public SmAppInfo() : base()
		{

		}
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="szAppName">application name</param>
		/// <param name="type">application type</param>
		public SmAppInfo(string szAppName, SMAppType type) : base()
		{
			strAppName = szAppName;
			appType = type;
		}

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="szAppName">application name</param>
		/// <param name="type">application type</param>
		/// <param name="appData">application data</param>
		public SmAppInfo(string szAppName, SMAppType type, SmOpdata appData) : base()
		{
			strAppName = szAppName;
			appType = type;
			data = appData;
		}
		/// <summary>
		/// copy ctor
		/// </summary>
		/// <param name="appInfo">the info to copy</param>
		public SmAppInfo(SmAppInfo appInfo) : base()
		{
			// A null source leaves the defaults in place, including a fresh empty data holder.
			if (appInfo != null)
			{
				strAppName = appInfo.strAppName;
				appType = appInfo.appType;
				// The data holder is shared by reference, not copied. Later edits through either
				// object affect both.
				data = appInfo.data;
			}
		}

		#endregion
	}

	/// <summary>
	/// represents the SMEX data
	/// </summary>
	[DataContract, Serializable]
	public class SmExchangeAppInfo : SmAppInfo
	{
		#region Constructors

		/// <summary>
		/// default ctor
		/// </summary>
		public SmExchangeAppInfo() : base()
		{

		}
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="szAppName">application name</param>
		/// <param name="type">application type</param>
		/// <param name="appData">application data</param>
		public SmExchangeAppInfo(string szAppName, SMAppType type, SmOpdata appData) : base(szAppName, type, appData)
		{

		}
		/// <summary>
		/// copy ctor
		/// </summary>
		/// <param name="appInfo">the info to copy</param>
		public SmExchangeAppInfo(SmAppInfo appInfo) : base(appInfo)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// is the site CCR Passive?
		/// </summary>
		public bool IsCCR
		{
			get
			{
				try
				{
					// A missing key or a null data holder throws, and this returns false. Only the
					// exact lowercase value "yes" counts as true.
					SmKeyValue ccr = this.data[SmBCConstants._ccr];
					if (ccr.Value == "yes")
						return true;
					else
						return false; // this is an inconclusive case; treat it as not a ccr one
				}
				catch (Exception)
				{
					return false;
				}
				catch
				{
					return false;
				}
			}
			set
			{
				try
				{
					// Stored as "yes" or "no" so the getter's exact "yes" test reads it back.
					// Failures are silently dropped.
					this.data[SmBCConstants._ccr, Types._bool] = value ? "yes" : "no";
				}
				catch (Exception)
				{
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// gets the ccr owner
		/// </summary>
		public string CCROwner
		{
			get
			{
				try
				{
					// Any failure, including a missing key, reads as an empty owner.
					SmKeyValue ccrOwner = this.data[SmBCConstants._ccr_owner];
					return ccrOwner.Value;
				}
				catch (Exception)
				{
					return string.Empty;
				}
				catch
				{
					return string.Empty;
				}
			}
			set
			{
				try
				{
					this.data[SmBCConstants._ccr_owner, Types._str] = value;
				}
				catch (Exception)
				{
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// is this site SCC?
		/// </summary>
		public bool IsSCC
		{
			get
			{
				try
				{
					// Same rule as IsCCR: only an exact "yes" counts as true, and anything missing
					// or failing reads as false.
					SmKeyValue scc = this.data[SmBCConstants._scc];
					if (scc.Value == "yes")
						return true;
					else
						return false; // This is an inconclusive value
				}
				catch (Exception)
				{
					return false;
				}
				catch
				{
					return false;
				}
			}
			set
			{
				try
				{
					this.data[SmBCConstants._scc, Types._bool] = value ? "yes" : "no";
				}
				catch (Exception)
				{
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// gets the scc owner
		/// </summary>
		public string SCCOwner
		{
			get
			{
				try
				{
					// A missing key or any failure reads as an empty owner.
					SmKeyValue sccOwner = this.data[SmBCConstants._scc_owner];
					return sccOwner.Value;
				}
				catch (Exception)
				{
					return string.Empty;
				}
				catch
				{
					return string.Empty;
				}
			}
			set
			{ 
				try
				{
					this.data[SmBCConstants._scc_owner, Types._str] = value;
				}
				catch (Exception)
				{
				}
				catch
				{
				}
			}
		}

		#endregion
	}
}

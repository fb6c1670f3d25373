/*
 * Defines the DataContract payloads for SnapMirror requests and results, plus helpers that parse
 * and print mirror ids. A request carries SMMirrorId entries whose source and destination each
 * hold "storagesystem:volume". GetMirrorIds builds those entries from four-part strings, and the
 * accessor methods split them back apart. Per-mount-point update outcomes are gathered in
 * SMUpdateMirrorResults, which judges overall success and builds a combined message. The parsing
 * helpers swallow exceptions and return empty values rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GaldaLor.SnapManager.SMEServices;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
	[Serializable()]
	[DataContract]
	public class SMUpdateMirrorsData
	{
		[DataMember] public List<string> lstMountPoints = new List<string>();
	}

	/// <summary>
	/// operation result code/status
	/// </summary>
	[DataContract]
	public class SMBCOpResult
	{
		[DataMember] public SMBCOperationStatus eStatus = SMBCOperationStatus.eUnknown;
		[DataMember] public string strSource = string.Empty;	// call out who ( original caller) issue this error
		[DataMember] public string strMessage = string.Empty;	// error message if there are any
	}

	[Serializable()]
	[DataContract]
	public class SMUpdateMirrorResult : SMBCOpResult
	{
		[DataMember] public string strMountPoint = string.Empty;	// mount point
	}

	[Serializable()]
	[DataContract]
	public class SMUpdateMirrorResults : SMBCOpResult
	{
		[DataMember]
		public List<SMUpdateMirrorResult> lstUpMirrorResults = new List<SMUpdateMirrorResult>();

		/// <summary>
		/// An empty or null list counts as success. Only an eError entry fails the batch, so
		/// eUnknown and every other status pass. An exception during the scan reports false.
		/// </summary>
		public bool Succeeded()
		{
			try
			{
				if (null == lstUpMirrorResults || lstUpMirrorResults.Count <= 0)
					return true;

				foreach (SMUpdateMirrorResult result in lstUpMirrorResults)
				{
					if (result.eStatus == SMBCOperationStatus.eError)
						return false;
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Appends one formatted line per result, in list order. eSuccess entries use the success
		/// template; every other status uses the failure template, followed by the entry's
		/// strMessage and a newline when a message is present. If an exception occurs, the text
		/// built so far is returned.
		/// </summary>
		public static string GetResultsMsg(SMUpdateMirrorResults results)
		{
			string strMsg = string.Empty;
			try
			{
				if (null == results || null == results.lstUpMirrorResults || results.lstUpMirrorResults.Count <= 0)
					return string.Empty;

				foreach (SMUpdateMirrorResult result in results.lstUpMirrorResults)
				{
					if (result.eStatus == SMBCOperationStatus.eSuccess)
					{
						strMsg += string.Format(SMEStrings.StringTable.GetString("SMBCINTERFACES_SNAPMIRRORUPDA_58"),
							result.strMountPoint);
					}
					else
					{
						strMsg += string.Format(SMEStrings.StringTable.GetString("SMBCINTERFACES_SNAPMIRRORUPDA_59"),
							result.strMountPoint);
						if (!string.IsNullOrEmpty(result.strMessage))
						{
							strMsg += result.strMessage + "\n";
						}
					}
				}
				return strMsg;
			}
			catch (Exception)
			{
				return strMsg;
			}
		}
	}


	/// <summary>
	/// These request classes mark their fields DataMember, so DataContract serialization sends all of
	/// their fields.
	/// </summary>
	[Serializable()]
	[DataContract]
	public class SMBreakMirrorsData
	{
		[DataMember] public bool bAbortOnError = false;	// default is false
		[DataMember] public int nConcurrencyLevel = 1;  // default = 1 , thread num when specified, default = 1 to maintain backward compatible
		[DataMember] public List<SMMirrorId> lstMirrors = new List<SMMirrorId>();
	}

	[Serializable()]
	[DataContract]
	public class SMReleaseMirrorsData
	{
		[DataMember] public List<SMMirrorId> lstMirrors = new List<SMMirrorId>();
	}

	[Serializable()]
	[DataContract]
	public class SMResyncMirrorsData
	{
		[DataMember] public List<SMMirrorId> lstMirrors = new List<SMMirrorId>();
		[DataMember] public int nThrottle; // resync speed in Kbps
		[DataMember] public int nCallbackFrequency = 60000; // Frequency in Ms  default is 60 seconds
	}

	[Serializable()]
	[DataContract]
	public class SMMirrorId
	{
		[DataMember]
		public string source = string.Empty;
		[DataMember]
		public string destination = string.Empty;

		/// <summary>
		/// Returns each entry's whole source id, storage system and volume together, in list order
		/// with duplicates kept. A null list yields an empty list.
		/// </summary>
		public static List<string> GetSourceVolumes(List<SMMirrorId> lstMirrors)
		{
			List<string> lstVolumes = new List<string>();

			if (null == lstMirrors)
				return lstVolumes;

			foreach (SMMirrorId id in lstMirrors)
			{
				lstVolumes.Add(id.source);
			}
			return lstVolumes;
		}

		/// <summary>
		/// Works like GetSourceVolumes but collects the destination ids.
		/// </summary>
		public static List<string> GetDestinationVolumes(List<SMMirrorId> lstMirrors)
		{
			List<string> lstVolumes = new List<string>();

			if (null == lstMirrors)
				return lstVolumes;

			foreach (SMMirrorId id in lstMirrors)
			{
				lstVolumes.Add(id.destination);
			}
			return lstVolumes;
		}

		/// <summary>
		/// Splitting on ':' and keeping the first part turns "filerA:vol1" into "filerA". A string
		/// without ':' comes back whole, and a null source throws inside the try and gives
		/// string.Empty.
		/// </summary>
		public string SourceStorageSystem()
		{
			try
			{
				return source.Split(':')[0];
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Takes the second part of the split, so "filerA:vol1" gives "vol1". A string without ':'
		/// has no second part, throws, and yields string.Empty.
		/// </summary>
		public string SourceVolume()
		{
			try
			{
				return source.Split(':')[1];
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		public string DestinationStorageSystem()
		{
			try
			{
				return destination.Split(':')[0];
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		public string DestinationVolume()
		{
			try
			{
				return destination.Split(':')[1];
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Prints "source - destination", for example "f1:v1 - f2:v2".
		/// </summary>
		public string MirrorDisplayInfo()
		{
			try
			{
				return source + " - " + destination;
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Each input has the form "srcSystem:srcVolume:dstSystem:dstVolume", so "f1:v1:f2:v2"
		/// becomes source "f1:v1" and destination "f2:v2". Parts past the fourth are ignored. Empty
		/// strings and entries with fewer than four parts are skipped silently, so the result can
		/// be shorter than the input.
		/// </summary>
		static public List<SMMirrorId> GetMirrorIds(string[] lstMirrors)
		{
			List<SMMirrorId> idList = new List<SMMirrorId>();
			try
			{
				if (null == lstMirrors || lstMirrors.Length <= 0)
					return idList;

				foreach (string mirror in lstMirrors)
				{
					// The per-entry try lets a single failing entry be dropped while the remaining
					// entries are still parsed.
					try
					{
						if (string.IsNullOrEmpty(mirror))
							continue;

						string[] source_dest_ids = mirror.Split(':');

						//sanity check
						//making sure id contains 4 items
						if (null == source_dest_ids || source_dest_ids.Length < 4)
							continue;

						SMMirrorId mirrorID = new SMMirrorId();
						mirrorID.source = source_dest_ids[0] + ":" + source_dest_ids[1];
						mirrorID.destination = source_dest_ids[2] + ":" + source_dest_ids[3];

						idList.Add(mirrorID);
					}
					catch (Exception)
					{
					}
					catch
					{
					}
				}
				return idList;
			}
			catch (Exception)
			{
				return idList;
			}
			catch
			{
				return idList;
			}
		}
	}
}

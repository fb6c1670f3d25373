/*
 * Holds two pieces: a serializable tree of space-reserve policy settings, and a process-wide trace
 * logger. The tree nests from FractSpacePolicySettings, which holds default policies plus an array
 * of FilerPolicy, down through VolumePolicy and LunPolicy to MpPolicy, and each level has an int
 * field next to its array. FsrTrace keeps one shared instance; the static Trace helpers write
 * through it only after GetInstance has created it. Each logged line opens the journal file,
 * appends one timestamped entry and closes the file again, under a lock.
 */
using System;
using System.Collections; 
using System.Collections.Generic;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;

namespace GaldaLor.SnapManager.FSRServices
{
	[Serializable()]
	public class PolicyDeleteBackups
	{
		public bool Enabled;
		public int TriggerAtPercentOfReserveFull;
		public int NumOfRecentBackupsToRetain;
	}

	[Serializable()]
	public class PolicyDisableDatabases
	{
		public bool Enabled;
		public int TriggerAtPercentOfReserveFull;
		public int Action;
	}

	[Serializable()]
	public class PolicyVolumeAutoGrow
	{
		public bool Enabled;
		public int IncrementSize;
		public int MaximumSize;
	}

	[Serializable()]
	public class FractSpacePolicies
	{
		public PolicyDeleteBackups PolicyDeleteBackups;
		public PolicyDisableDatabases PolicyDisableDatabases;
		public PolicyVolumeAutoGrow PolicyVolumeAutoGrow;
	}

	[Serializable()]
	public class MpPolicy
	{
		public string MpName;
		public int Status;
	}

	[Serializable()]
	public class LunPolicy
	{
		public string LunName;
		public string LunSerialNumber;
		public int Status;
		public int cMountPoints;
		public MpPolicy[] MountPoints;
	}

	[Serializable()]
	public class VolumePolicy
	{
		public string VolumeName;
		public int Status;
		public bool FractionalReserveEnabled;
		public int FractionalReservePercent;
		public bool SnapShotAutoDeleteOn;
		public ulong ReserveUsedBytes;
		public ulong ReserveAvailableBytes;
		public int		ReserveAvailablePercent;
		public FractSpacePolicies Policies;
		public int cLuns;
		public LunPolicy[] Luns;

	}

	[Serializable()]
	public class FilerPolicy
	{
		public string FilerName;
		public int Status;
		public int cVolumes;
		public VolumePolicy[] Volumes;
	}

	[Serializable()]
	public class FractSpacePolicySettings
	{
		public FractSpacePolicies DefaultPolicies;
		public int cFilers;
		public FilerPolicy[] Filers;
	}

	/// <summary>
	/// Single shared logger whose file name is fixed by the first GetInstance call; messages traced
	/// before that call are dropped.
	/// </summary>
	public class FsrTrace
	{
		StreamWriter Writer;
		string fileName;
		static FsrTrace uniqueInstance;
		object writeLock = new object();

		private FsrTrace(string sFileName)
		{
			fileName = sFileName;
			this.Writer = null;
		}

		/// <summary>
		/// Returns the existing instance on every call after the first, so a different sFileName
		/// passed later is ignored; use the FileName setter to redirect output.
		/// </summary>
		public static FsrTrace GetInstance(string sFileName)
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new FsrTrace(sFileName);
			}
			return uniqueInstance;
		}

		public static void Trace(string sMessage)
		{
			if (uniqueInstance != null)
			{
				uniqueInstance.WriteLine(sMessage);
			}
		}

		/// <summary>
		/// Appends the code in uppercase hex with a trailing newline, so -2147467259 is logged as
		/// "0x80004005"; any exception while formatting or tracing is swallowed.
		/// </summary>
		public static void TraceError( string func, int hr )
		{
			try
			{
				string sCode = String.Format("0x{0:X}\n", hr);
				Trace(func + " Error: Return Code : " + sCode);
			}
			catch (System.Exception) { }
		}

		/// <summary>
		/// Returns -1 so a caller can log and return a failure code in one statement.
		/// </summary>
		public static int TraceException( string func, Exception ex )
		{
			string sMessage = String.Format("{0} Exception: {1} Stack {2}", func, ex.Message, ex.StackTrace);
			Trace(sMessage);
			return -1;
		}
		public static int TraceUnknownException(string func)
		{
			string sMessage = String.Format("{0} Exception: Unknown", func);
			Trace(sMessage);
			return -1;
		}
		string FormatMessage(string szLogMessage)
		{
			string szMessage;
			DateTime dt = System.DateTime.Now;
			string timeFormat = "MM/dd/yyyy hh:mm:ss";
			// The millisecond part is zero-padded to three digits, so 7 ms becomes "007"; "hh"
			// gives a 12-hour clock.
			szMessage = dt.ToString(timeFormat) + ":" + dt.Millisecond.ToString("000");
			szMessage = szMessage + " : " + szLogMessage;
			return szMessage;
		}

		void Close()
		{
			if (this.Writer != null)
			{
				this.Writer.Flush();
				this.Writer.Close();
				this.Writer = null;
			}
		}

		void CreateStreamWriter(string szFileName)
		{
			fileName = szFileName;
			string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
			string szPath = System.IO.Path.GetDirectoryName(path);
			// The journal sits in FractSpaceData\Journal beside the running assembly; AppendText
			// creates the file if absent, but a missing folder throws, which WriteLine catches, so
			// that message is lost.
			Writer = File.AppendText(szPath + "\\FractSpaceData\\Journal\\" + szFileName);
		}

		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}
		/// <summary>
		/// The lock serializes writers to this instance; the file is never held open between
		/// messages because the writer is closed both before reopening and in the finally block.
		/// </summary>
		void WriteLine(string sMessage)
		{
			string szMsg;

			lock (this.writeLock)
			{
				try
				{
					this.Close();
					this.CreateStreamWriter(this.fileName);
					szMsg = this.FormatMessage(sMessage);
					this.Writer.WriteLine(szMsg);
				}
				catch (System.Exception) { this.Close(); }
				finally { this.Close(); }
			}
		}
	}

}

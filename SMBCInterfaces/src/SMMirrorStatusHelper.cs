/*
 * Turns SnapMirror state and status enum values into localized display text looked up in
 * StringTable, and turns a lag in seconds into a TimeSpan. All three methods are static and keep
 * no state. Each one swallows exceptions and returns a fallback instead: an empty string for the
 * text lookups and a zero TimeSpan for the lag.
 */
using System;
using System.Text;
using SMEStrings;

namespace SMBCInterfaces
{
	public class SMMirrorStatusHelper
	{
		/// <summary>
		/// Compares state against six values in turn. Any other value, or an exception from
		/// StringTable, gives string.Empty, so callers must be ready for a blank label.
		/// </summary>
		public static string GetState(SMMirrorState state)
		{
			try
			{
				if (state == SMMirrorState.SNAPMIRROR_STATEBBROKENOFF)
				{
					return StringTable.GetString("SMBCINTERFACES_BROKENOFF_76");
				}
				else if (state == SMMirrorState.SNAPMIRROR_STATEQUIESCED)
				{
					return StringTable.GetString("SMBCINTERFACES_QUIESCED_86");
				}
				else if (state == SMMirrorState.SNAPMIRROR_STATESNAPMIRRORED)
				{
					return StringTable.GetString("SMBCINTERFACES_SNAPMIRRORED_105");
				}
				else if (state == SMMirrorState.SNAPMIRROR_STATESOURCE)
				{
					return StringTable.GetString("SMBCINTERFACES_SOURCE_104");
				}
				else if (state == SMMirrorState.SNAPMIRROR_STATEUNINITIALIZED)
				{
					return StringTable.GetString("SMBCINTERFACES_UNINITIALIZED_92");
				}
				else if (state == SMMirrorState.SNAPMIRROR_STATEUNKNOWN)
				{
					// The unknown state uses the same string key as the unknown status in
					// GetStatus, so both show the same text.
					return StringTable.GetString("SMBCINTERFACES_UNKNOWN_47");
				}
			}
			catch (Exception)
			{
			}

			return string.Empty;
		}

		/// <summary>
		/// Uses the same lookup chain as GetState, over fifteen status values. An unlisted value or
		/// a failed lookup yields string.Empty.
		/// </summary>
		public static string GetStatus(SMMirrorStatus status)
		{
			try
			{
				if (status == SMMirrorStatus.eMirrorStatusAborting)
				{
					return StringTable.GetString("SMBCINTERFACES_ABORTING_75");
				}
				else if (status == SMMirrorStatus.eMirrorStatusChecking)
				{
					return StringTable.GetString("SMBCINTERFACES_CHECKING_74");
				}
				else if (status == SMMirrorStatus.eMirrorStatusFixing)
				{
					return StringTable.GetString("SMBCINTERFACES_FIXING_77");
				}
				else if (status == SMMirrorStatus.eMirrorStatusIdle)
				{
					return StringTable.GetString("SMBCINTERFACES_IDLE_78");
				}
				else if (status == SMMirrorStatus.eMirrorStatusInSync)
				{
					return StringTable.GetString("SMBCINTERFACES_INSYNC_81");
				}
				else if (status == SMMirrorStatus.eMirrorStatusMigrating)
				{
					return StringTable.GetString("SMBCINTERFACES_MIGRATING_83");
				}
				else if (status == SMMirrorStatus.eMirrorStatusPaused)
				{
					return StringTable.GetString("SMBCINTERFACES_PAUSED_84");
				}
				else if (status == SMMirrorStatus.eMirrorStatusPending)
				{
					return StringTable.GetString("SMBCINTERFACES_PENDING_85");
				}
				else if (status == SMMirrorStatus.eMirrorStatusQuiescing)
				{
					return StringTable.GetString("SMBCINTERFACES_QUIESCING_87");
				}
				else if (status == SMMirrorStatus.eMirrorStatusResyncing)
				{
					return StringTable.GetString("SMBCINTERFACES_RESYNCING_88");
				}
				else if (status == SMMirrorStatus.eMirrorStatusSyncing)
				{
					return StringTable.GetString("SMBCINTERFACES_SYNCING_90");
				}
				else if (status == SMMirrorStatus.eMirrorStatusTransferring)
				{
					return StringTable.GetString("SMBCINTERFACES_TRANSFERRING_91");
				}
				else if (status == SMMirrorStatus.eMirrorStatusUnknown)
				{
					return StringTable.GetString("SMBCINTERFACES_UNKNOWN_47");
				}
				else if (status == SMMirrorStatus.eMirrorStatusUnrecognized)
				{
					return StringTable.GetString("SMBCINTERFACES_UNRECOGNIZED_94");
				}
				else if (status == SMMirrorStatus.eMirrorStatusWaiting)
				{
					return StringTable.GetString("SMBCINTERFACES_WAITING_95");
				}
			}
			catch (Exception)
			{
			}

			return string.Empty;
		}

		public static TimeSpan GetLag(int nLag)
		{
			try
			{
				// nLag is read as whole seconds: 90 gives 00:01:30, and a negative count gives a
				// negative span.
				TimeSpan timeLag = new TimeSpan(0, 0, nLag);
				return timeLag;
			}
			catch (Exception )
			{
			}

			// default(TimeSpan) is TimeSpan.Zero, which is returned if construction throws.
			return default(TimeSpan);
		}
	}
}

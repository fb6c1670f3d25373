/*
 * Pairs a SnapMirror destination with a list of snapshot locators; both fields start out null.
 */
using System.Collections.Generic;

internal class MIRRORSNAPSHOTSDETAILS
{
	public SmSDBroker.SnapMirrorDestination destMirror;
	public List<SmSDBroker.SmSnapshotLocator> listSnapShots;

	public MIRRORSNAPSHOTSDETAILS()
	{
	}
}

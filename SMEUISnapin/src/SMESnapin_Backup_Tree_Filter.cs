/*
 * Holds the backup tree's filter settings and the last Exchange info and LUN list, and decides
 * which storage groups the tree shows. SetExchangeInfoForFilter caches the data.
 * GetExchangeInfoWithFilter returns it once when refreshWithFilter is set and the data is DAG
 * data; otherwise it clears the cache. IsIncluded applies the copy, server and activation
 * preference settings only while cached DAG data exists and some filter is set. The combo item
 * classes render choices using the shared no-filter string.
 */
using System;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;

namespace SMEUISnapin 
{

public class SMEBackupTreeFilter
{
	// This specifies whether the TreeView in the Management pane is to be populated according to the Back-on-Activation Filter
	public bool bActiveDBOnly = true;
	/// <summary>
	/// When both copy flags are true (the default) or both are false, no copy filter applies; only
	/// one flag set alone restricts the tree.
	/// </summary>
	public bool bPassiveDBOnly = true;
	/// <summary>
	/// An empty value means no target server filter; AreFiltersSet treats null the same way.
	/// </summary>
	public string strBackupTargetServer = String.Empty;

    // If nBackOnActivationPreference = 0, this implies no activation preference filter is applied
    // If nBackOnActivationPreference > 0, only copies with this activation preference number are included
    public int nBackOnActivationPreference = 0;
    /// <summary>
    /// One-shot request consumed by GetExchangeInfoWithFilter, which clears it before deciding
    /// whether to hand back the cached data.
    /// </summary>
    public bool refreshWithFilter = false;
	public bool modifiedByUser = false;

    public SmeExchangeInfo	exInfoLast = null;
	public SmeLunList	listLUNLast = null;

	public void SetExchangeInfoForFilter(
		SmeExchangeInfo exInfoIn,
		SmeLunList listLUNIn)
	{
		exInfoLast = exInfoIn;
		listLUNLast = listLUNIn;
	}

	public bool GetExchangeInfoWithFilter(
		ref SmeExchangeInfo exInfo,
		ref SmeLunList listLUN)
	{
        // The flag is reset before the check, so cached data is returned at most once per request.
        // Any miss clears the cache, after which IsIncluded lets every group through until
        // SetExchangeInfoForFilter runs again.
        if (refreshWithFilter)
        {
		    refreshWithFilter=false;
		    if (true == AreFiltersPossible(exInfoLast, listLUNLast))
		    {
			    exInfo = exInfoLast;
			    listLUN = listLUNLast;
			    return true;
		    }
        }
	    SetExchangeInfoForFilter(null, null);
        return false;
	}
		
    public string GetLoadStatus()
    {
        // The filtered label appears only when filters can apply (non-null DAG data) and at least
        // one filter is set; otherwise the status is empty.
        if (true == AreFiltersPossible(exInfoLast, listLUNLast))
        {
            if (true == AreFiltersSet())
            {
                return StringTable.GetString("SMEUISNAPIN_FILTERED_4101");
            }
        }
        return String.Empty;
    }

    public static string GetNoFilterValue()
    {
        return StringTable.GetString("SMEUISNAPIN_ANYNOFILTER_4104"); // "<Any>";
    }

	public bool IsValidInput()
	{
		return true;
	}
	
	/// <summary>
	/// Assumes treeFilterOld is non-null. Server names compare case-insensitively, so "SRV1"
	/// against "srv1" counts as unchanged.
	/// </summary>
	public bool HaveInputValuesChanged(SMEBackupTreeFilter treeFilterOld)
	{
		if (this.bActiveDBOnly != treeFilterOld.bActiveDBOnly)
		{
			return true;
		}

		if (this.bPassiveDBOnly != treeFilterOld.bPassiveDBOnly)
		{
			return true;
		}

        if (this.nBackOnActivationPreference != treeFilterOld.nBackOnActivationPreference)
        {
            return true;
        }

		if (0 !=
			String.Compare(
				this.strBackupTargetServer,
				treeFilterOld.strBackupTargetServer,
				true /* ignoreCase */ ))
		{
			return true;
		}

		return false;
	}		

	/// <summary>
	/// Filtering needs both cached objects and DAG data; when this returns false, IsIncluded
	/// includes every group and GetLoadStatus reports nothing.
	/// </summary>
	private bool AreFiltersPossible(
		SmeExchangeInfo exInfo,
		SmeLunList listLUN)
	{
		if (null == exInfo)
		{
			return false;
		}
		
		if (null == listLUN)
		{
			return false;
		}

		if (false == exInfo.bDAG)
		{
			return false;
		}
	
		return true;
	}

	public bool AreFiltersSet()
	{
		if (false == String.IsNullOrEmpty(this.strBackupTargetServer))
		{
			return true;
		}

		// Exactly one flag true counts as a copy filter; true/true and false/false both mean all
		// copies.
		if (((true == this.bActiveDBOnly) && (false == this.bPassiveDBOnly)) ||
			((false == this.bActiveDBOnly) && (true == this.bPassiveDBOnly)))
		{
			return true;
		}

        if (this.nBackOnActivationPreference > 0)
        {
            return true;
        }

        return false;
	}

    /* Passive Backup are check in backup progress. On this case db tree populates all Active db */
    public bool AreActiveHostFiltersSet()
    {
        // AreActiveHostFiltersSet() is true iff AreFiltersSet() is true,
        // but it further restricts the filtering to only Active DBs and not passive
        if (AreFiltersSet())
        {
            // Filter for only Active database(s)
            if ((this.bActiveDBOnly == true) && (this.bPassiveDBOnly == false) ||
               (false == String.IsNullOrEmpty(this.strBackupTargetServer)) ||
               this.nBackOnActivationPreference > 0)
            {
                return true;
            }
        }
        // False when no filter is set, or when passive-only is the only filter, e.g. bActiveDBOnly
        // false, bPassiveDBOnly true, empty server and preference 0.
        return false;
        }
        
	public bool IsIncluded(
		SmeStorageGroupInfo sg)
	{
		SmeExchangeInfo exInfo = this.exInfoLast;
		SmeLunList listLUN = this.listLUNLast;

		if (false == AreFiltersPossible(exInfo, listLUN))
		{
			return true;
		}
		
		if (false == AreFiltersSet())
		{
			return true;
		}

		// When the group's own host name is empty, the server filter is skipped and the group
		// passes this step.
		if ((false == String.IsNullOrEmpty(this.strBackupTargetServer)) &&
			(false == String.IsNullOrEmpty(sg.strExchHost)))
		{
			if (0 !=
				String.Compare(
					this.strBackupTargetServer,
					sg.strExchHost,
					true /* ignoreCase */ ))
			{
				return false;
			}
		}

		// Only the first host entry whose wszServer matches sg.strExchHost (case-insensitive) is
		// tested; if none matches, the group is included. Example: a preference filter of 2
		// against a matching host with nExchPreferenceNum 1 excludes the group.
		foreach (SmeExchHost exHost in sg.rgHost)
		{
			if (0 == String.Compare(exHost.wszServer, sg.strExchHost, true /* ignoreCase */ ))
			{
              if ((this.bActiveDBOnly == true) &&
                   (this.bPassiveDBOnly == false) &&
                   (exHost.bActive == false))
              {
                  return(false);
              }
              else
              {
                  if ((this.bPassiveDBOnly == true) &&
                      (this.bActiveDBOnly == false) &&
                      (exHost.bActive == true))
                  {
                      return(false);
                  }
              }
    
              if (0 < nBackOnActivationPreference)
              {
                  if (nBackOnActivationPreference != exHost.nExchPreferenceNum)
                  {
                      return false;
                  }
              }

              break;
			}
		}

		return true;
	}
}
			
// Either selects all DB, just Active DB or just Passive DB to be backed up
public class ComboItemCopy
{
	public bool bActiveDbOnly = false;
	public bool bPassiveDbOnly = false;
	
	public ComboItemCopy(bool bActiveDbOnly, bool bPassiveDbOnly)
	{
		this.bActiveDbOnly = bActiveDbOnly;
		this.bPassiveDbOnly = bPassiveDbOnly;
	}
	

	public override string ToString()
	{
		// Both-true and both-false render as the no-filter value, matching how AreFiltersSet
		// treats those pairs.
		if ((true == bActiveDbOnly) &&
			(true == bPassiveDbOnly))
		{
			return SMEBackupTreeFilter.GetNoFilterValue();
		}

		if ((false == bActiveDbOnly) &&
			(false == bPassiveDbOnly))
		{
			return SMEBackupTreeFilter.GetNoFilterValue();
		}

		if ((true == bActiveDbOnly) &&
			(false == bPassiveDbOnly))
		{
			return StringTable.GetString("SMEUISNAPIN_ACTIVEDATABASE_4074"); // "Active Database";
		}
		
		if ((false == bActiveDbOnly) &&
			(true == bPassiveDbOnly))
		{
			return StringTable.GetString("SMEUISNAPIN_PASSIVECOPYDATA_4075"); // "Passive Copy Data";
		}

		return base.ToString();
	}

}

// Either selects all target servers or one of the servers in the combo box
public class ComboItemTargetServer
{
	public string strBackupTargetServer = String.Empty;
	
	public ComboItemTargetServer(string strBackupTargetServer)
	{
		this.strBackupTargetServer = strBackupTargetServer;
	}

	public override string ToString()
	{
		// Null or empty renders as the no-filter value, mirroring the empty string the tree filter
		// uses for no server filter.
		if (String.IsNullOrEmpty(strBackupTargetServer))
		{
			return SMEBackupTreeFilter.GetNoFilterValue();
		}

		return strBackupTargetServer;
	}

	/// <summary>
	/// Two items are equal when their server names match ignoring case. Any other argument,
	/// including null, falls back to Object.Equals.
	/// </summary>
	public override bool Equals(Object objRhs)
	{
		ComboItemTargetServer cistRhs = null;

		try
		{
			cistRhs = (objRhs as ComboItemTargetServer);
		}
		catch (Exception)
		{
		}

		if (null != cistRhs)
		{
			return (0 == String.Compare(
				this.strBackupTargetServer,
				cistRhs.strBackupTargetServer,
				true /* ignoreCase */ ));
		}
		else
		{
			return base.Equals(objRhs);
		}
	}
}
}

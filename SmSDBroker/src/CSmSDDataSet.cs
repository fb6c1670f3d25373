/*
 * Holds per-instance state for a data-set broker: two service client proxies left null at
 * construction and a limit that starts at 100. It also has helpers that release arrays of snapshot
 * locators and storage resources, split a LUN list into additions and removals against an older
 * list, and report whether a data set is enabled or possible. The release helpers walk each array
 * in step with a LUN list and then clear the caller's reference. The query methods pass any
 * exception to NotifyClientException and return false. Disposal runs Destroy, which calls
 * ReleaseResources, before handing off to the base class.
 */
namespace SmSDBroker
{
    using BralaDor;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public partial class CSmSDDataSet : CSmSDBrokerBase
    {
        /// <summary>
        /// Static, so every instance shares this one value and sees any change made to it.
        /// </summary>
        public static string _node_id = "1";
        public int m_nMax;
        public int iLastEventID;
        protected SDDatasetServiceClient m_proxy;
        protected SDDatasetServiceClient_12 m_proxy_12;

        /// <summary>
        /// Leaves both proxies unset, and every new instance starts with m_nMax at 100.
        /// </summary>
        public CSmSDDataSet()
        {
            this.m_proxy = null;
            this.m_proxy_12 = null;
            this.m_nMax = 100;
        }

        /// <summary>
        /// Releases the first pLUNList.Count entries of the locator array, so a non-null array must
        /// hold at least that many entries and pLUNList must not be null; null slots are skipped.
        /// Because the array is passed by ref, the caller's variable ends up null.
        /// </summary>
        public void DeleteSDSnapLocatorList(List<string> pLUNList, ref SnapshotLocator[] pSnapLocatorList)
        {
            if (pSnapLocatorList != null)
            {
                for (int i = 0; i < pLUNList.Count; i++)
                {
                    SnapshotLocator locator = pSnapLocatorList[i];
                    if (locator != null)
                    {
                        // The access point is disposed if it supports IDisposable and is detached
                        // from the locator before the locator itself is released.
                        if (pSnapLocatorList[i].AccessPoint != null)
                        {
                            IDisposable accessPoint = (object) pSnapLocatorList[i].AccessPoint as IDisposable;
                            if (accessPoint != null)
                            {
                                accessPoint.Dispose();
                            }
                            pSnapLocatorList[i].AccessPoint = null;
                        }
                        IDisposable disposableLocator = (object) pSnapLocatorList[i] as IDisposable;
                        if (disposableLocator != null)
                        {
                            disposableLocator.Dispose();
                        }
                        pSnapLocatorList[i] = null;
                    }
                }
                pSnapLocatorList = null;
            }
        }

        /// <summary>
        /// Follows the same pattern as DeleteSDSnapLocatorList for storage resources: each non-null
        /// entry up to pLUNList.Count is disposed if possible and cleared, then the caller's array
        /// reference is set to null.
        /// </summary>
        public void DeleteSDStorageResource(List<string> pLUNList, ref SDStorageResource[] datasetAccessPoints)
        {
            if (datasetAccessPoints != null)
            {
                for (int i = 0; i < pLUNList.Count; i++)
                {
                    SDStorageResource resource = datasetAccessPoints[i];
                    if (resource != null)
                    {
                        if (resource is IDisposable)
                        {
                            ((IDisposable) resource).Dispose();
                        }
                        datasetAccessPoints[i] = null;
                    }
                }
                datasetAccessPoints = null;
            }
        }

        /// <summary>
        /// Both branches call Destroy first and use finally, so the base class is disposed with the
        /// same flag even if Destroy throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Destroy();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.Destroy();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Called on both the disposing and the non-disposing path, so ReleaseResources runs in
        /// either case.
        /// </summary>
        private void Destroy()
        {
            this.ReleaseResources();
        }

        /// <summary>
        /// Compares two LUN lists without regard to case, turning single-character entries into
        /// drive roots first. Entries found only in pLUNList are appended to pNewLUNList, and
        /// entries found only in pOldLUNList are appended to pRemoveLUNList. Output lists are
        /// created only when null, so their existing contents are kept, and nothing happens if
        /// either input is null. Example: new {"e","F:\"} and old {"E:\","G"} give new {"F:\"} and
        /// remove {"G:\"}.
        /// </summary>
        public void GetNewMembers(List<string> pLUNList, List<string> pOldLUNList, ref List<string> pNewLUNList, ref List<string> pRemoveLUNList)
        {
            if ((pLUNList != null) && (pOldLUNList != null))
            {
                if (pNewLUNList == null)
                {
                    pNewLUNList = new List<string>();
                }
                for (int i = 0; i < pLUNList.Count; i++)
                {
                    string item = pLUNList[i];
                    if (item.Length == 1)
                    {
                        // Entries in both lists are normalised before they are compared, as in
                        // the removal pass.
                        item = item + @":\";
                    }
                    bool found = false;
                    for (int j = 0; j < pOldLUNList.Count; j++)
                    {
                        string oldItem = pOldLUNList[j];
                        if (oldItem.Length == 1)
                        {
                            oldItem = oldItem + @":\";
                        }
                        if (string.Compare(item, oldItem, true) == 0)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The normalised form is stored, not the caller's original string.
                        pNewLUNList.Add(item);
                    }
                }
                if (pRemoveLUNList == null)
                {
                    pRemoveLUNList = new List<string>();
                }
                // Each pass is a nested scan, so the cost grows with the product of the two list
                // lengths.
                for (int k = 0; k < pOldLUNList.Count; k++)
                {
                    string str2 = pOldLUNList[k];
                    if (str2.Length == 1)
                    {
                        str2 = str2 + @":\";
                    }
                    bool found = false;
                    for (int m = 0; m < pLUNList.Count; m++)
                    {
                        string str3 = pLUNList[m];
                        if (str3.Length == 1)
                        {
                            str3 = str3 + @":\";
                        }
                        if (string.Compare(str2, str3, true) == 0)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        pRemoveLUNList.Add(str2);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the policy flag set by IsDataSetExisting and ignores whether the data set was
        /// found.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDataSetEnabled(string strDataSet)
        {
            // Identifies this method in any exception passed to the client.
            string str = "SmSDBroker::CSmSDDataSet::IsDataSetEnabled";
            try
            {
                bool bFound = false;
                bool bPolicyEnable = false;
                this.IsDataSetExisting(strDataSet, ref bFound, ref bPolicyEnable);
                return bPolicyEnable;
            }
            catch (Exception exception)
            {
                this.NotifyClientException(str, exception);
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDataSetPossible()
        {
            string str = "SmSDBroker::CSmSDDataSet::IsDataSetPossible";
            try
            {
                bool flag = false;
                // The result is whatever DatasetGetInfo writes to flag for this fixed name, and
                // any exception yields false after being reported.
                this.DatasetGetInfo("2930asdfhg78", ref flag, true);
                return flag;
            }
            catch (Exception exception)
            {
                this.NotifyClientException(str, exception);
            }
            return false;
        }
    }
}

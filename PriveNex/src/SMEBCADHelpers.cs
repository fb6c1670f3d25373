/*
 * Grants full control on an Exchange server's Active Directory object to a list of computer
 * accounts. SetSecurityOnExServer builds the list from the plan's application name plus, for a
 * clustered DR host, the cluster nodes and in some cases the cluster name. It finds the server
 * object in the configuration partition and resolves each computer's SID with GetSecurityIDInfo.
 * For each SID it then adds or replaces an Allow GenericAll rule. Every name placed in an LDAP
 * filter first goes through EscapeLdapFilterValue. Errors are collected for each principal, and a
 * single warning box at the end reports them, so the caller never gets an exception.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.DirectoryServices;
using System.Windows.Forms;
using System.Collections;
using System.Security.AccessControl;
using System.Text;
using SMBCInterfaces;
using SMEStrings;
namespace PriveNex
{
    public class SMEBCADHelpers
    {
        /// <summary>
        /// A null plan throws here and ends in the outer warning box. Plans that use rehoming
        /// return at once without any change.
        /// </summary>
        public static void SetSecurityOnExServer(SMBCPlan plan,SMHost host)
        {
            try
            {
                if (plan == null)
                {
                    SMException ex = new SMException(StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_77"));

                    throw ex;
                }
                if (SMBCPlan.IsUseRehoming(plan))
                {
                    return;
                }
                bool bNotWin2k3 = false;
                // bNotWin2k3 is set only when a host with OS info reports a major version below 6.
                // A null host or null OS info leaves it false.
                if (host != null && host.osInfo  != null && host.osInfo.nOSMajorVersion < 6)
                {
                    bNotWin2k3 = true;
                }
                List<string> principals = new List<string>();
                
                string strExchangeServerName = plan.strAppName;
                SMSite activeSite = null;
                SMSite drSite = null;
                // Only drSite, looked up by the plan's DR storage name, is used below.
                plan.GetStorageSites(plan.mirrors.strDRStorage, out drSite, out activeSite);

                principals.Add(strExchangeServerName);
                // Cluster node names are added only when the DR host is a cluster with at least
                // one node listed.
                if (drSite != null && drSite.host != null && drSite.host.eHostType == SMHostType.Cluster &&
                    drSite.host.hostData != null && drSite.host.hostData.lstNodes != null && drSite.host.hostData.lstNodes.Count > 0)
                {
                    // The cluster's own name is added only when bNotWin2k3 is false, the plan is
                    // Exchange2007 and the name is not empty. For example, a 2-node Exchange2007
                    // cluster on an OS with major version 6 gives four principals: the server, the
                    // cluster name and both nodes.
                    if (!bNotWin2k3 && (plan.eAppType == SMAppType.Exchange2007) && !string.IsNullOrEmpty(drSite.host.strName))
                    {
                        principals.Add(drSite.host.strName);
                    }
                   
                    principals.AddRange(drSite.host.hostData.lstNodes);
                }

                

                // The server object is searched for under the configuration naming context, which
                // rootDSE reports for the current domain.
                DirectoryEntry rootDSE = new DirectoryEntry(SMEUICommon.SMECommonHelper.GetLdapPath("rootDSE"));
                string strConfigPath = (rootDSE.Properties["configurationNamingContext"].Value) as string;
                string strLDAPConfigPath = SMEUICommon.SMECommonHelper.GetLdapPath(strConfigPath);

                DirectoryEntry de = new DirectoryEntry(strLDAPConfigPath);
                DirectorySearcher searcher = new DirectorySearcher(de);

                // The server name is escaped before it goes into the filter. For example, "EX(1)"
                // becomes "EX\281\29", so the parentheses cannot change the filter's structure.
                searcher.Filter = "(&(objectCategory=msExchExchangeServer)(cn=" + EscapeLdapFilterValue(strExchangeServerName) + "))";
                SearchResultCollection src = searcher.FindAll();

                // A missing server object throws with the filter in the message, and the outer
                // catch turns this into the warning box.
                if (src == null || src.Count <= 0 || src[0] == null)
                {
                    string strNotFound = string.Format(StringTable.GetString("SMBCSNAPIN_ERRORCOULDNOTL_78"), 
                        strExchangeServerName, searcher.Filter);
                    SMException sx = new SMException(strNotFound);
                    throw sx;
                }
                // Only the first match is used when the search returns more than one.
                SearchResult r = src[0];
                string strPath = r.Path;
                bool bFailed = false;
                string strFailure = string.Empty;
                // Each principal has its own try block, so one failure is recorded and the loop
                // goes on to the next name.
                foreach (string strName in principals)
                {
                    try
                    {
                        SecurityIdentifier sidInfo = null;
                        // A null SID means the computer was not found or the lookup threw, because
                        // GetSecurityIDInfo swallows every error.
                        GetSecurityIDInfo(strName, out sidInfo);
                        if (sidInfo == null)
                        {
                            bFailed = true;
                           strFailure += string.Format(StringTable.GetString("SMBCSNAPIN_ERRORFAILEDTOR_79"),strName);

                            continue;
                        }
                        string strSid = sidInfo.ToString();

                        // The object is opened again for each principal, so each change starts
                        // from the security descriptor as it is stored at that moment.
                        DirectoryEntry deExchangeServer = new DirectoryEntry(strPath);
                        Object obj = deExchangeServer.ObjectSecurity;
                        ActiveDirectorySecurity adsec = obj as ActiveDirectorySecurity;
                        if (adsec == null)
                        {
                            SMException sx = new SMException(StringTable.GetString("SMBCSNAPIN_ERRORFAILEDTOR_348"));
                            throw sx;
                        }

                        // Asks for both explicit and inherited rules, with identities given as
                        // SIDs, so they can be compared as strings to strSid below.
                        AuthorizationRuleCollection authRules = adsec.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));


                        if (authRules == null)
                        {
                            SMException sx = new SMException(StringTable.GetString("SMBCSNAPIN_ERRORFAILEDTOR_349"));
                            throw sx;
                        }

                        IEnumerator rulesEnum = authRules.GetEnumerator();
                        bool bRuleExist = false;
                        while (rulesEnum.MoveNext())
                        {
                            ActiveDirectoryAccessRule accessRule = rulesEnum.Current as ActiveDirectoryAccessRule;
                            // A case-insensitive match on the SID's string form.
                            if (accessRule != null && strSid.ToLower() == accessRule.IdentityReference.ToString().ToLower())
                            {
                                bRuleExist = true;
                                // Only the first rule that matches the SID is checked: if it is
                                // already Allow GenericAll, nothing is written.
                                if (accessRule.ActiveDirectoryRights == ActiveDirectoryRights.GenericAll &&
                                    accessRule.AccessControlType == AccessControlType.Allow)
                                {
                                    break;
                                }
                                else
                                {
                                    //Remove the rule and add new one 
                                    adsec.RemoveAccessRule(accessRule);
                                    //Add access control, type : Allow, rights : full control 
                                    ActiveDirectoryAccessRule newRule = new ActiveDirectoryAccessRule(sidInfo, ActiveDirectoryRights.GenericAll, AccessControlType.Allow);
                                    // The matching rule that fell short has already been removed,
                                    // so the SID is left with full control in its place.
                                    adsec.AddAccessRule(newRule);
                                    // The changed descriptor has to be assigned back to
                                    // ObjectSecurity before CommitChanges writes it to the
                                    // directory.
                                    deExchangeServer.ObjectSecurity = adsec;

                                    // Persist the changes in AD 

                                    deExchangeServer.CommitChanges();
                                    // Stops after the first matching rule is replaced, so any
                                    // other rules for the same SID are left alone.
                                    break;
                                }
                                
                            }
                        }
                        

                        //Rule does not exist for the user in the authRules 
                        
                        if (!bRuleExist)
                        {
                            // The SID has no rule at all, so an Allow GenericAll rule is added and
                            // committed.
                            ActiveDirectoryAccessRule newRule = new ActiveDirectoryAccessRule(sidInfo, ActiveDirectoryRights.GenericAll, AccessControlType.Allow);
                            adsec.AddAccessRule(newRule);
                            deExchangeServer.ObjectSecurity = adsec;

                            // Persist the changes in AD 

                            deExchangeServer.CommitChanges();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is tagged with the server and principal names and added to
                        // strFailure for the summary below.
                        bFailed = true;
                        string strErr = string.Format(StringTable.GetString("SMBCSNAPIN_ERRORANERROROC_80"), strExchangeServerName, strName);
                        strErr += SMBCInterfaces.SMBCMsgHandler.FormatEx(ex);
                        strFailure += strErr;
                    }
                }

                // The failures from every principal are raised as one exception, which the outer
                // catch shows.
                if (bFailed)
                {
                    SMException se = new SMException();
                    se.Message = string.Format(StringTable.GetString("SMBCSNAPIN_ERRORSINPROCES_81"), strExchangeServerName);
                    se.Message += strFailure; 
                    throw se;
                }
            }
            catch (Exception ex)
            {
                // Every error, including a null plan, a missing server and failures for single
                // principals, ends here as a warning box and is not rethrown.
                string strMessage = StringTable.GetString("SMBCSNAPIN_ERRORSOCCUREDW_350");
                strMessage += StringTable.GetString("SMBCSNAPIN_PLEASEENSURETH_83") + 
                    StringTable.GetString("SMBCSNAPIN_OVERTHEPARTICU_82");
                strMessage += SMBCInterfaces.SMBCMsgHandler.FormatEx(ex);
                MessageBox.Show(strMessage, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Looks up a computer object by cn in the default naming context and builds its SID from
        /// the objectSid bytes. sidInfo stays null when there is no match or when anything throws.
        /// </summary>
        public static void GetSecurityIDInfo(string strMachine, out SecurityIdentifier sidInfo)
        {
            sidInfo = null;
            try
            {
                DirectoryEntry rootDSE = new DirectoryEntry(SMEUICommon.SMECommonHelper.GetLdapPath("rootDSE"));
                string strDomainBase = (rootDSE.Properties["defaultNamingContext"].Value) as string;
                string strLDAPDomainBase = SMEUICommon.SMECommonHelper.GetLdapPath(strDomainBase);

                DirectoryEntry de = new DirectoryEntry(strLDAPDomainBase);
                DirectorySearcher searcher = new DirectorySearcher(de);

                // The machine name is escaped the same way as the server name in
                // SetSecurityOnExServer.
                searcher.Filter = "(&(objectCategory=computer)(cn=" + EscapeLdapFilterValue(strMachine) + "))";
                SearchResultCollection src = searcher.FindAll();

                // No match leaves sidInfo null, which the caller treats as a failure for that
                // name.
                if (src == null || src.Count <= 0 || src[0] == null)
                {
                    return ;
                }
                // Only the first matching computer is used.
                SearchResult r = src[0];
                DirectoryEntry localResource = new DirectoryEntry(r.Path);

                if (localResource != null)
                {
                    object sidInfoObj = localResource.Properties["objectSid"].Value;
                    if (sidInfoObj != null)
                    {
                        // Reads the binary SID starting at offset 0 of the attribute value.
                        sidInfo = new SecurityIdentifier((byte[])sidInfoObj, 0);
                    }
                    
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces a backslash, asterisk, open or close parenthesis, or NUL character with a
        /// backslash and two hex digits. The loop reads the input one character at a time, so the
        /// backslashes it adds are never escaped again. Null or empty input comes back unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}

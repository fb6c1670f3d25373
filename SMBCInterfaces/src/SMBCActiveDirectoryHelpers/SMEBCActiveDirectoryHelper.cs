/*
 * Gives the computer accounts of both nodes of a clustered Exchange 2007 plan full control over
 * the Exchange name's DNS record in Active Directory. The plan overload checks the plan, then
 * calls the per-machine overload once for each site's host name. It collects each failure into one
 * message and throws a single SMException at the end. The per-machine overload finds the dnsNode
 * object under the DomainDnsZones partition and gets the machine's SID from its computer object
 * through GetSecurityIDInfo. It then makes sure an Allow rule with GenericAll rights exists for
 * that SID, while GetLdapPath builds every LDAP path and EscapeLdapFilterValue escapes names
 * placed in search filters.
 */
namespace SMBCActiveDirectoryHelpers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Text;

    using SMBCInterfaces;

    public static class SMEBCActiveDirectoryHelper
    {
        /// <summary>
        /// This method takes the Plan and the Host(TOP) as inputs. Based on the requirements it. Once this 
        /// is done, we can go ahead and do a Failover/Failback using SMEBC Operations.
        /// </summary>        
        public static void SetSecurityOnExchangeDNSRecord(SMBCPlan plan, SMHost host)
        {
            try
            {
                // Anything other than exactly two non-null sites returns quietly, with nothing
                // changed and no error.
                if (plan == null || plan.smSites == null || plan.smSites.Count != 2 ||
                    plan.smSites[0] == null || plan.smSites[1] == null)
                {
                    return;
                }

                bool bIsWin2k3 = false;
                // A major OS version below 6 marks the host as the older platform, and the method
                // then skips all changes; nOSMajorVersion 5 returns below, while 6 continues. A
                // null host or osInfo counts as newer.
                if (host != null && host.osInfo != null && host.osInfo.nOSMajorVersion < 6)
                {
                    bIsWin2k3 = true;
                }

                // Only Exchange2007 plans whose two sites both have Cluster hosts go on. A site
                // whose host is null throws NullReferenceException here, which the outer catch
                // turns into an SMException.
                if (plan.eAppType != SMAppType.Exchange2007 ||
                    plan.smSites[0].host.eHostType != SMHostType.Cluster ||
                    plan.smSites[1].host.eHostType != SMHostType.Cluster ||
                    bIsWin2k3)
                    return;

                string strExchange = plan.strAppName;
                string strMachine1 = plan.smSites[0].host.strName;
                string strMachine2 = plan.smSites[1].host.strName;
                string strErrorMsg = string.Empty;
                // Each machine gets its own try, so a failure on the first site still lets the
                // second be configured, and both failures can land in the same message.
                try
                {
                    SetSecurityOnExchangeDNSRecord(strExchange, strMachine1);
                }
                catch (Exception ex)
                {
                    strErrorMsg += string.Format("Failed to configure ACL of Exchange: {0} DNS recored for {1}\n", strExchange, strMachine1);
                    if (!string.IsNullOrEmpty(ex.Message))
                    {
                        strErrorMsg += "Details:" + ex.Message + "\n";
                    }
                }
                catch
                {
                    strErrorMsg += string.Format("Failed to configure ACL of Exchange: {0} DNS recored for {1}\n", strExchange, strMachine1);
                    strErrorMsg += "Details: Unknown Error.\n";
                }

                try
                {
                    SetSecurityOnExchangeDNSRecord(strExchange, strMachine2);
                }
                catch (Exception ex)
                {
                    strErrorMsg += string.Format("Failed to configure ACL of Exchange: {0} DNS recored for {1}\n", strExchange, strMachine2);
                    if (!string.IsNullOrEmpty(ex.Message))
                    {
                        strErrorMsg += "Details:" + ex.Message + "\n";
                    }
                }
                catch
                {
                    strErrorMsg += string.Format("Failed to configure ACL of Exchange: {0} DNS recored for {1}\n", strExchange, strMachine2);
                    strErrorMsg += "Details: Unknown Error.\n";
                }

                // An empty message means both calls succeeded. Otherwise the header lines are put
                // in front and one SMException carries all the details.
                if (!string.IsNullOrEmpty(strErrorMsg))
                {
                    strErrorMsg = "An error occured while configuring the ACL of the Exchange DNS Record.\n" +
                               "Please make sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback\n" +
                               " Error Information: " + strErrorMsg;

                    SMException ex = new SMException(strErrorMsg);
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                // The SMException built just above is passed on as is, so its message is not
                // wrapped again. Any other exception becomes a new SMException ending with the
                // original message.
                if (ex is SMException)
                    throw ex;

                string strError = "An error occured while configuring the ACL of the Exchange DNS Record.\n" +
                            "Please make sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback\n" +
                            " Error Information: ";
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    strError += "Details:" + ex.Message + "\n";
                }
                SMException ex1 = new SMException(strError);
                throw ex1;
            }
            catch
            {
                string strError = "An error occured while configuring the ACL of the Exchange DNS Record.\n" +
                            "Please make sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback\n" +
                            " Error Information: ";
                strError += "Details: Unknown Error.\n";
                SMException ex = new SMException(strError);
                throw ex;
            }
        }

        public static void SetSecurityOnExchangeDNSRecord(string strExchange, string machine)
        {
            try
            {
                // Both names must be non-empty. This check throws an SMException that the catch at
                // the end of this method wraps again, as it does every failure here.
                if (String.IsNullOrEmpty(strExchange) ||
                    String.IsNullOrEmpty(machine))
                {
                    String strError = String.Format(@"Error: Invalid Input specified for 'SetSecurityOnExchangeDNSRecord'");
                    SMException ex1 = new SMException(strError);
                    throw ex1;
                }
                // Lets create the appropriate string to locate the Exchange Network Name resource
                DirectoryEntry rootDSE = new DirectoryEntry(GetLdapPath("rootDSE"));
                // The default naming context is the domain DN. For "DC=ad,DC=local" the zone
                // search root becomes "DC=DomainDnsZones,DC=ad,DC=local", passed through
                // GetLdapPath.
                string defaultNamingContext1 = rootDSE.Properties["DefaultNamingContext"].Value as string;

                string zoneSearchString = "DC=DomainDnsZones,";
                string strNC = defaultNamingContext1;

                // Build the full search path.
                string zoneSearchPath = GetLdapPath(zoneSearchString + strNC);
                DirectoryEntry zoneEntry = new DirectoryEntry(zoneSearchPath);
                DirectorySearcher zoneSearcher = new DirectorySearcher(zoneEntry);
                // DNS records are dnsNode objects whose dc attribute is the host label, so the
                // filter matches the record by the Exchange name. Escaping keeps characters such
                // as "(" from changing the filter; "EX(1)" becomes "EX\281\29".
                zoneSearcher.Filter = "(&(objectClass=dnsNode)(dc=" + EscapeLdapFilterValue(strExchange) + "))";
                SearchResultCollection results = zoneSearcher.FindAll();

                // No match throws with the filter text in the message; with several matches only
                // the first is used.
                if (results == null || results.Count <= 0 || results[0] == null)
                {
                    string strError = String.Format(@"Error: Could not locate Exchange object[ {0} ] in Active Directory.\nLDAP Filter: [ {1} ]", strExchange, zoneSearcher.Filter);
                    SMException ex1 = new SMException(strError);
                    throw ex1;
                }

                SearchResult searchResult = results[0];

                string strDNSNodeName = searchResult.Path;
                string strWinHostName = string.Empty;
                SecurityIdentifier strSid = null;
                // GetSecurityIDInfo swallows its own errors and signals failure only by leaving
                // the SID null, so this check is where a missing computer account shows up.
                GetSecurityIDInfo(machine, out strSid);
                if (strSid == null)
                {
                    string strError = String.Format(@"Error: Failed to retrieve SID information for object[ {0} ] in Active Directory.\n", machine);
                    SMException ex1 = new SMException(strError);
                    throw ex1;
                }
                string UserAccountSID = strSid.ToString();

                // Use the search result to retrieve security data
                DirectoryEntry entry = new DirectoryEntry(strDNSNodeName);
                Object objSecurity = entry.ObjectSecurity;
                ActiveDirectorySecurity objADS = objSecurity as ActiveDirectorySecurity;
                if (objADS == null)
                {
                    string strError = String.Format(@"Error: Failed to retrieve ActiveDirectorySecurity object.\n");
                    SMException ex1 = new SMException(strError);
                    throw ex1;
                }

                // Explicit and inherited rules are both read, with identities resolved as
                // SecurityIdentifier. Their string form is therefore a SID that can be compared
                // with the machine's.
                AuthorizationRuleCollection rules = objADS.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
                if (rules == null)
                {
                    string strError = String.Format(@"Error: Failed to retrieve AuthorizationRuleCollection object.\n");
                    SMException ex1 = new SMException(strError);
                    throw ex1;
                }

                IEnumerator enumRules = rules.GetEnumerator();
                bool bRuleExists = false;
                // Only the first rule whose identity matches the SID decides the outcome. If it
                // already grants GenericAll with Allow, nothing is written. Otherwise that rule is
                // removed, a GenericAll Allow rule for the SID is added and the descriptor is
                // committed. Later rules for the same SID are left as they are.
                while (enumRules.MoveNext())
                {
                    ActiveDirectoryAccessRule adRule = enumRules.Current as ActiveDirectoryAccessRule;
                    if (adRule == null)
                        continue;
                    // Both SID strings are lowered before comparing, so case differences in the
                    // text do not matter.
                    if (UserAccountSID.ToLower() == adRule.IdentityReference.ToString().ToLower())
                    {
                        bRuleExists = true;
                        if (adRule.ActiveDirectoryRights == ActiveDirectoryRights.GenericAll &&
                            adRule.AccessControlType == System.Security.AccessControl.AccessControlType.Allow)
                        {
                            break;
                        }
                        objADS.RemoveAccessRule(adRule);
                        ActiveDirectoryAccessRule newRule = new ActiveDirectoryAccessRule(strSid, ActiveDirectoryRights.GenericAll, AccessControlType.Allow);
                        objADS.AddAccessRule(newRule);
                        // Assigning the descriptor back and calling CommitChanges writes it to the
                        // directory; until then DirectoryEntry keeps changes only in its local
                        // cache.
                        entry.ObjectSecurity = objADS;
                        entry.CommitChanges();
                        //Done!!
                        break;
                    }
                    continue;
                }

                // There is no rule for the SID at all, so a new GenericAll Allow rule is added and
                // committed.
                if (bRuleExists == false)
                {
                    ActiveDirectoryAccessRule newRule = new ActiveDirectoryAccessRule(strSid, ActiveDirectoryRights.GenericAll, AccessControlType.Allow);
                    objADS.AddAccessRule(newRule);
                    entry.ObjectSecurity = objADS;
                    entry.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the SMExceptions thrown above, is wrapped in a new
                // SMException with a generic message and the caught exception. The plan overload
                // then reports that wrapper's Message.
                string strError = String.Format(@"An error occured while configuring access control on the Exchange DNS record.\n");
                SMException ex1 = new SMException(ex, strError);
                throw ex1;
            }
            catch
            {
                string strError = String.Format(@"An unknown error occured while configuring access control on the Exchange DNS record.\n");
                SMException ex = new SMException(strError);
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the computer object whose cn equals the machine name under the domain's default
        /// naming context, and returns its objectSid. sidInfo stays null when nothing matches, when
        /// objectSid is absent or when anything throws, since all exceptions are swallowed.
        /// </summary>
        public static void GetSecurityIDInfo(string strMachine, out SecurityIdentifier sidInfo)
        {
            sidInfo = null;
            try
            {
                DirectoryEntry rootDSE = new DirectoryEntry(GetLdapPath("rootDSE"));

                string defaultNamingContext1 = rootDSE.Properties["defaultNamingContext"].Value as string;
                string searchString = GetLdapPath(defaultNamingContext1);

                // Search the computer object of the machine.
                DirectoryEntry entry = new DirectoryEntry(searchString);
                DirectorySearcher searcher = new DirectorySearcher(entry);
                searcher.Filter = "(&(objectCategory=computer)(cn=" + EscapeLdapFilterValue(strMachine) + "))";

                SearchResultCollection results = searcher.FindAll();
                if (results == null || results.Count <= 0 || results[0] == null)
                    return;

                // Get the hit. Sure, we should be expecting one result but in case we get more (shouldn't 
                // happen), we always just pick the first result.
                SearchResult searchResult = results[0];

                // Retrieve the directory entry from the search result.
                DirectoryEntry de = new DirectoryEntry(searchResult.Path);
                if (de == null)
                    return;
                if ((de.Properties["objectSid"].Value) != null)
                {
                    // objectSid holds the binary SID, read starting at byte offset 0.
                    sidInfo = new SecurityIdentifier((byte[])de.Properties["objectSid"].Value, 0);
                }
            }
            catch (Exception)
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// The LDAP path of a directory object: serverless (LDAP://rootDSE, LDAP://DN) without the
        /// app setting "LdapServer"; with it, LDAP://server/DN, the root DSE being the empty DN
        /// (the same rule as SMEUICommon's SMECommonHelper.GetLdapPath, which this part does not
        /// reference).
        /// </summary>
        private static string GetLdapPath(string strDN)
        {
            string strServer = null;
            try
            {
                strServer = System.Configuration.ConfigurationManager.AppSettings["LdapServer"];
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
            }
            if (string.IsNullOrEmpty(strServer))
                return @"LDAP://" + strDN;
            return @"LDAP://" + strServer + "/" + ("rootDSE" == strDN ? string.Empty : strDN);
        }

        /// <summary>
        /// Replaces the characters that have meaning in an LDAP search filter with a backslash and
        /// their two-digit hex code, so "a*b" becomes "a\2ab". Each input character is handled
        /// once, so the backslashes added are never escaped again. Null or empty input is returned
        /// unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append(@"\5c");
                        break;
                    case '*':
                        sb.Append(@"\2a");
                        break;
                    case '(':
                        sb.Append(@"\28");
                        break;
                    case ')':
                        sb.Append(@"\29");
                        break;
                    case '\0':
                        sb.Append(@"\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}

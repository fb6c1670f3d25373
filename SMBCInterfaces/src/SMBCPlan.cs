/*
 * Holds a two-site business continuity plan that is serialized to XML under a drplan root and also
 * through data contracts, plus lookups and helpers over its site list. Most lookups assume smSites
 * holds exactly two entries and read index 0 and 1 directly. They match names case-insensitively
 * against host names, application names or storage sets, and return the matching site, sometimes
 * with the other site as its peer. Static helpers classify a plan and build display strings.
 * GetSourceExchange and GetDestinationExchange chain GetStorageSites into GetSiteExchangeName,
 * which consults IsUseRehoming. Most methods swallow exceptions and return null, false or an empty
 * string instead.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using SMEStrings;

namespace SMBCInterfaces
{
    /*******************************************************************************
     * SMBCPlan
     * **************
     * Snapshot manager for exchange BC plan
     *
     *******************************************************************************/
    [Serializable]
    [DataContract]
    [XmlRoot("drplan")]
    public class SMBCPlan
    {
        /// <summary>
        /// Plan name; GetPlanDesc and DRPlanSummary write it between square brackets in their
        /// output.
        /// </summary>
        [DataMember]
        [XmlAttribute("planname")]
        public string strPlan = string.Empty;

        [DataMember]
        [XmlAttribute("description")]
        public string strDesc = string.Empty;
        
        [DataMember]
        [XmlAttribute("status_message")]
        public string strStatusMessage = string.Empty;

        [DataMember]
        [XmlElement("contactinfo")]
        public SMBCContactInfo smBcContactInfo = new SMBCContactInfo();

        [DataMember]
        [XmlAttribute("creation_time")]
        public DateTime creationTime;

        [DataMember]
        [XmlAttribute("validation_status")]
        public SmDrPlanValidationStatus statusValidation;

        [DataMember]
        [XmlAttribute("lastvalidation_time")]
        public DateTime validationTime;

        [DataMember]
        [XmlAttribute("planpath")]
        public string strPlanPath = string.Empty;

        [DataMember]
        [XmlAttribute("configpath")]
        public string strConfig = string.Empty;

        /// <summary>
        /// Application type of the plan; the static GetExchangeType turns a value of this type into
        /// display text.
        /// </summary>
        [DataMember]
        [XmlAttribute("type")]
        public SMAppType eAppType;

        /// <summary>
        /// Read by IsUseRehoming. UnDefined makes it decide from the sites' host types. Any other
        /// value leads to rehoming only when it is MailBoxRehome.
        /// </summary>
        [DataMember]
        [XmlAttribute("failovertype")]
        public SMFailoverType eFailoverType;

        /// <summary>
        /// Plan-wide application name, used by GetPlanDesc and as the last fallback in
        /// GetSiteExchangeName.
        /// </summary>
        [DataMember]
        [XmlAttribute("appname")]
        public string strAppName = string.Empty;

        [DataMember]
        [XmlElement("appdata")]
        public SMApplicationData smAppData = new SMApplicationData();

        /// <summary>
        /// The plan's two sites. The instance lookups read index 0 and 1 directly. GetProdSvr,
        /// GetBcSvr and the static classifiers give up unless the count is exactly two. Because the
        /// attribute is XmlElement on a list, each entry is written as a repeated site element with
        /// no wrapping element.
        /// </summary>
        [DataMember]
        [XmlElement("site")]
        public List<SMSite> smSites = new List<SMSite>();

        /// <summary>
        /// Mirror list that IsDbandLogLunsInSameVolume scans.
        /// </summary>
        [DataMember]
        [XmlElement("mirrors")]
        public SMSnapMirrorList mirrors = new SMSnapMirrorList();

        #region Functions
        /// <summary>
        /// Function to get the SMBC Site configured for exchange server
        /// or configured for a particular storage system
        /// </summary>
        /// <param name="strName">Hostname or Exchange Server name</param>
        /// <returns></returns>
        public SMSite GetSite(string strName)
        {
            // Both sides are lowered before comparing, and site 0 wins when both sites match. A
            // site matches on its host name, or on its appInfo name when that name is non-empty.
            // If site 0 matches, it is returned before index 1 is read. Otherwise a missing site 1
            // or a null host throws, and the catch returns null.
            try
            {
                if (!String.IsNullOrEmpty(strName))
                {
                    if (smSites[0].host.strName.ToLower() == strName.ToLower() ||
                        (smSites[0].appInfo != null &&
                        !String.IsNullOrEmpty(smSites[0].appInfo.strAppName) &&
                        smSites[0].appInfo.strAppName.ToLower() == strName.ToLower()))
                    {
                        return smSites[0];
                    }

                    if (smSites[1].host.strName.ToLower() == strName.ToLower() ||
                            (smSites[1].appInfo != null &&
                            !String.IsNullOrEmpty(smSites[1].appInfo.strAppName) &&
                            smSites[1].appInfo.strAppName.ToLower() == strName.ToLower()))
                    {
                        return smSites[1];
                    }
                }
            }
            catch (Exception)
            { return null; }

            // Reached for a null or empty name, or when neither site matches.
            return null;
        }

        /// <summary>
        /// Function to get the SMBC site configured for a particular Storage system
        /// </summary>
        /// <param name="strName">Storage Set</param>
        /// <returns></returns>
        public SMSite GetStorageSite(string strName)
        {
            // Same two-step search as GetSite, but it compares only each site's storage set; a
            // null storage set on a checked site throws and yields null.
            try
            {
                if (!String.IsNullOrEmpty(strName))
                {
                    if (smSites[0].strStorageSet.ToLower() == strName.ToLower())
                    {
                        return smSites[0];
                    }

                    if (smSites[1].strStorageSet.ToLower() == strName.ToLower())
                    {
                        return smSites[1];
                    }
                }
            }
            catch (Exception)
            { return null; }

            return null;
        }

        /// <summary>
        /// Function to get from site and to site, 
        /// based on the storage set - used by rehome
        /// </summary>
        ///<param name="strName">input hostname or exchange name</param>
        ///<param name="site">SMSite</param>
        ///<param name="sitePeer">peer smsite</param>
        ///<returns></returns>
        public void GetSites(string strName, out SMSite site, out SMSite sitePeer)
        {
            // Outputs start as null. That is what the caller gets for an empty name, for no match,
            // or when the swallowed exception fires before any assignment.
            site = null;
            sitePeer = null;
            try
            {
                if (!String.IsNullOrEmpty(strName))
                {
                    // Uses the same host-or-application-name rule as GetSite. The matched site
                    // becomes site and the other index becomes sitePeer, so a match on site 1
                    // returns the pair swapped. Example: with site 0 host SRV-A and site 1 host
                    // SRV-B, the name srv-b gives site = site 1 and sitePeer = site 0.
                    if (smSites[0].host.strName.ToLower() == strName.ToLower() ||
                        (smSites[0].appInfo != null &&
                        !String.IsNullOrEmpty(smSites[0].appInfo.strAppName) &&
                        smSites[0].appInfo.strAppName.ToLower() == strName.ToLower()))
                    {
                        site = smSites[0];
                        sitePeer = smSites[1];
                    }
                    else
                    {
                        if (smSites[1].host.strName.ToLower() == strName.ToLower() ||
                            (smSites[1].appInfo != null &&
                            !String.IsNullOrEmpty(smSites[1].appInfo.strAppName) &&
                            smSites[1].appInfo.strAppName.ToLower() == strName.ToLower()))
                        {
                            site = smSites[1];
                            sitePeer = smSites[0];
                        }
                        else
                        {
                            site = null;
                            sitePeer = null;
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Function to get from site and to site, 
        /// based on the local failover flag
        /// </summary>
        ///<param name="siteFrom">sitefrom</param>
        ///<param name="siteTo">siteTo</param>
        ///<returns></returns>
        public void GetSitesLocalFailoverConfig(out SMSite siteFrom, out SMSite siteTo)
        {
            // Direction depends on site 0's production flag alone. When it is set, site 0 is the
            // source and site 1 the target. Otherwise the roles are reversed without reading site
            // 1's flag.
            siteFrom = null;
            siteTo = null;
            try
            {
                if (smSites[0].bProduction)
                {
                    siteFrom = smSites[0];
                    siteTo = smSites[1];
                }
                else
                {
                    siteFrom = smSites[1];
                    siteTo = smSites[0];
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Function to get from storage set and to storage set, 
        /// based on the storage set - used by global failover
        /// </summary>
        /// <param name="strName">input storage set</param>
        /// <param name="site">SMSite</param>
        /// <param name="sitePeer">peer smsite</param>
        /// <returns></returns>
        public void GetStorageSites(string strName, out SMSite site, out SMSite sitePeer)
        {
            // Storage-set counterpart of GetSites, used by GetSourceExchange and
            // GetDestinationExchange; a name matching no storage set leaves both outputs null.
            site = null;
            sitePeer = null;
            try
            {
                if (!String.IsNullOrEmpty(strName))
                {
                    if (smSites[0].strStorageSet.ToLower() == strName.ToLower())
                    {
                        site = smSites[0];
                        sitePeer = smSites[1];
                    }
                    else
                    {
                        if (smSites[1].strStorageSet.ToLower() == strName.ToLower())
                        {
                            site = smSites[1];
                            sitePeer = smSites[0];
                        }
                        else
                        {
                            site = null;
                            sitePeer = null;
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Function to get the production server 
        /// </summary>
        /// <returns></returns>
        public SMSite GetProdSvr()
        {
            // Requires exactly two sites. Only site 0's flag is consulted, so site 1 is returned
            // whenever site 0 is not marked production, whatever site 1's own flag says.
            if (smSites == null ||
                smSites.Count != 2)
                return null;

            if (smSites[0].bProduction)
                return smSites[0];

            return smSites[1];
        }

        /// <summary>
        /// Function to get the BC server
        /// </summary>
        /// <returns></returns>
        public SMSite GetBcSvr()
        {
            // Mirror of GetProdSvr: site 0 is returned when it is not production, otherwise site
            // 1. Because both methods decide from site 0 alone, they always return different sites
            // of a two-site plan.
            if (smSites == null ||
               smSites.Count != 2)
                return null;

            if (!smSites[0].bProduction)
                return smSites[0];

            return smSites[1];
        }

        public static string GetHostType(SMHostType type)
        {
            // Maps a host type to localized display text. Cluster and MNS each have their own
            // string table entry; every other value falls back to the standalone entry.
            if (type == SMHostType.Cluster)
                return StringTable.GetString("SMBCINTERFACES_WINDOWSSINGLEC_102");
            else if (type == SMHostType.MNS)
                return StringTable.GetString("SMBCINTERFACES_MAJORITYNODECL_82");

            return StringTable.GetString("SMBCINTERFACES_STANDALONE_103");
        }

        public static string GetExchangeType(SMAppType eAppType)
        {
            // Only Exchange2003 and Exchange2007 have dedicated entries; any other value breaks
            // out of the switch and gets the unknown-application entry.
            switch (eAppType)
            {
                case SMAppType.Exchange2003:
                    return StringTable.GetString("SMBCINTERFACES_MICROSFTEXCHAN_100");
                case SMAppType.Exchange2007:
                    return StringTable.GetString("SMBCINTERFACES_MICROSFTEXCHAN_101");
                default:
                    break;

            }

            return StringTable.GetString("SMBCINTERFACES_UNKNOWNAPPLICA_99");
        }

        public void GetBCPlanDetails(out string strProdHost, out string strProdStorage, out string strBcHost, out string strBcStorage)
        {
            // All four outputs start empty, so a plan without two sites, or a site with no host,
            // still yields usable strings.
            strProdHost = string.Empty;
            strProdStorage = string.Empty;
            strBcHost = string.Empty;
            strBcStorage = string.Empty;

            // This guard lets three or more sites through, but GetProdSvr and GetBcSvr then return
            // null, so the outputs stay empty in that case too.
            if (smSites == null || smSites.Count < 2)
                return;

            SMSite smSite = this.GetProdSvr();
            if (smSite != null)
            {
                strProdStorage = smSite.strStorageSet;
                if (smSite.host != null)
                    strProdHost = smSite.host.strName;
            }

            smSite = GetBcSvr();
            if (smSite != null)
            {
                strBcStorage = smSite.strStorageSet;
                if (smSite.host != null)
                    strBcHost = smSite.host.strName;
            }
        }

        public string GetPlanDesc()
        {
            // Starts from a localized prefix and appends a bracket-closed segment only for each
            // name that is set. Example: appName EX01 and plan Nightly give prefix + exchange
            // label + "EX01] " + plan label + "Nightly]". With both names empty, only the prefix
            // is returned.
            string strDesc = StringTable.GetString("SMBCINTERFACES_BUSINESSCONTINU_8");

            try
            {
                if (!String.IsNullOrEmpty(strAppName))
                {
                    strDesc += StringTable.GetString("SMBCINTERFACES_EXCHANGE_9") + strAppName + "] ";
                }

                if (!String.IsNullOrEmpty(strPlan))
                {
                    strDesc += StringTable.GetString("SMBCINTERFACES_BCPLAN_10") +
                        strPlan + "]";
                }

                return strDesc;
            }
            catch (Exception)
            {
                return strDesc;
            }
        }

        /// <summary>
        /// Function to get Exchange Source Desc
        /// </summary>
        /// <param name="strTo">the storage system to failover to</param>
        /// <param name="plan">smbcplan</param>
        /// <returns>the source exchange name</returns>
        public static string GetSourceExchange(string strTo, SMBCPlan plan)
        {            
            try
            {
                // The source is the peer of the site that owns strTo: the target storage set marks
                // the destination, and the other site is the origin. If strTo matches neither
                // storage set, sitePeer is null and the result is null, not empty. A null plan
                // throws and returns empty; the bare catch also covers thrown objects not derived
                // from Exception.
                SMSite site;
                SMSite sitePeer;
                plan.GetStorageSites(strTo, out site, out sitePeer);
                return GetSiteExchangeName(sitePeer, plan);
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

        /// <summary>
        /// Function to get Exchange Destination Desc
        /// </summary>
        /// <param name="strTo">the storage system to failover to</param>
        /// <param name="plan">smbcplan</param>
        /// <returns>the exchange name</returns>
        public static string GetDestinationExchange(string strTo, SMBCPlan plan)
        {
            try
            {
                // Unlike GetSourceExchange, this resolves the name of the site that owns strTo
                // itself rather than its peer.
                SMSite site;
                SMSite sitePeer;
                plan.GetStorageSites(strTo, out site, out sitePeer);                
                return GetSiteExchangeName(site, plan);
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


        /// <summary>
        /// Function to get Exchange name based on the type of failover 
        /// </summary>
        /// <param name="site">the storage system to failover to</param>
        /// <param name="plan">smbcplan</param>
        /// <returns>the exchange name</returns>
        public static string GetSiteExchangeName(SMSite site, SMBCPlan plan)
        {

            try
            {
                // Names are tried in this order: the site's own application name, then the site's
                // host name when the plan uses rehoming, then the plan-wide application name. A
                // null site gives null. With a null plan, IsUseRehoming returns false, and reading
                // plan.strAppName then throws, which the catch also turns into null.
                if (site == null)
                    return null;

                if (site.appInfo != null && !String.IsNullOrEmpty(site.appInfo.strAppName))
                {
                    return site.appInfo.strAppName;
                }

                if (IsUseRehoming(plan))
                {
                    return site.host.strName;
                }

                return plan.strAppName;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Function to find if the plan is actually a standalone DR plan
        /// </summary>
        /// <param name="plan">sme bc plan</param>
        /// <returns>true if the plan is SDR</returns>
        public static bool IsStandAloneDRConfig(SMBCPlan plan)
        {
            // True only for a plan with exactly two sites whose hosts are both StandAlone; a null
            // host throws and is reported as false.
            try
            {
                if (plan == null || plan.smSites == null ||
                    plan.smSites.Count != 2)
                    return false;

                if (plan.smSites[0].host.eHostType == SMHostType.StandAlone &&
                    plan.smSites[1].host.eHostType == SMHostType.StandAlone)
                    return true;
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Function to find if the plan is rehome type 
        /// </summary>
        /// <param name="plan"></param>
        /// <returns></returns>
        public static bool IsUseRehoming(SMBCPlan plan)
        {
            try
            {
                if (plan == null || plan.smSites == null ||
                   plan.smSites.Count != 2)
                    return false;

                // With no failover type recorded, rehoming is inferred when at least one site is
                // StandAlone. Once a type is set, only MailBoxRehome counts, whatever the host
                // types are.
                if (plan.eFailoverType == SMFailoverType.UnDefined)
                {
                    if (plan.smSites[0].host.eHostType == SMHostType.StandAlone ||
                       plan.smSites[1].host.eHostType == SMHostType.StandAlone)
                        return true;
                }
                else
                {
                    if (plan.eFailoverType == SMFailoverType.MailBoxRehome)
                        return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }
        
        
        /// <summary>
        /// Function to find if a destination exchange name is a standalone exchange 
        /// </summary>
        /// <param name="strDestName">hostname or exchange name</param>
        /// <returns>true if destination exchange server is stand alone</returns>
        public static bool IsDestStandAloneConfig(string strDestName, SMBCPlan plan)
        {
            try
            {
                if (plan == null || plan.smSites == null ||
                   plan.smSites.Count != 2)
                    return false;

                // When both sites carry application names, a site matches on either its
                // application name or its host name; otherwise only host names are compared. All
                // comparisons lowercase both sides, and a null strDestName throws and ends up as
                // false.
                if (plan.smSites[0].appInfo != null && plan.smSites[1].appInfo != null &&
                    !String.IsNullOrEmpty(plan.smSites[0].appInfo.strAppName) &&
                    !String.IsNullOrEmpty(plan.smSites[1].appInfo.strAppName))
                {
                    // A site 0 match that is not StandAlone does not return false here. It falls
                    // through to the site 1 check, so a name that also belongs to site 1 can still
                    // succeed there.
                    if ((plan.smSites[0].appInfo.strAppName.ToLower() == strDestName.ToLower()) ||
                        (plan.smSites[0].host.strName.ToLower() == strDestName.ToLower()))
                    {
                        // Then strDestName is for the site 0
                        if (plan.smSites[0].host.eHostType == SMHostType.StandAlone)
                            return true;
                    }

                    if (((plan.smSites[1].appInfo.strAppName.ToLower() == strDestName.ToLower()) ||
                        (plan.smSites[1].host.strName.ToLower() == strDestName.ToLower())) &&
                        (plan.smSites[1].host.eHostType == SMHostType.StandAlone))
                    {
                        // Then strDestName is for the site 1 and the storage is standalone
                        return true;
                    }

                }
                else // Standalone Exchange configurations have their appinfo name empty
                {
                    // Check if standalone and one of their names match
                    if (plan.smSites[0].host.strName.ToLower() == strDestName.ToLower() &&
                        plan.smSites[0].host.eHostType == SMHostType.StandAlone)
                        return true;
                    // Example: site 0 host SRV-A of type Cluster, site 1 host SRV-B of type
                    // StandAlone, no application names. srv-b fails the site 0 check and passes
                    // this one, giving true.
                    if (plan.smSites[1].host.strName.ToLower() == strDestName.ToLower() &&
                        plan.smSites[1].host.eHostType == SMHostType.StandAlone)
                        return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Function to check if the input plan is SME 5.0 plan
        /// </summary>
        /// <param name="plan">SMEBC plan</param>
        /// <returns></returns>
        public static bool IsSME50Plan(SMBCPlan plan)
        {
            try
            {
                if (plan == null || plan.smSites == null ||
                       plan.smSites.Count != 2)
                    return false;

                // Returns true when any site lacks appInfo or appInfo.data. Two sites that both
                // carry data give false, as do plans without exactly two sites and swallowed
                // exceptions.
                if (plan.smSites[0].appInfo == null || 
                    plan.smSites[1].appInfo == null ||
                    plan.smSites[0].appInfo.data == null ||
                    plan.smSites[1].appInfo.data == null)
                    return true;
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Function to check if the source and destination sites are same
        /// </summary>
        /// <param name="plan">SMEBC Plan</param>
        /// <returns></returns>
        public static bool IsStorageOnlyFailover(SMBCPlan plan)
        {
            try
            {
                if (plan == null ||
                    plan.smSites == null ||
                    plan.smSites.Count != 2)
                    return false;

                // Storage-only here means both sites name the same host, compared
                // case-insensitively, so they can differ only in their storage sets.
                if (plan.smSites[0].host.strName.ToLower() == plan.smSites[1].host.strName.ToLower())
                    return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Function to get a string of description of the plan
        /// </summary>
        /// <param name="plan">smbcplan</param>
        /// <param name="strToHost">to host name</param>
        /// <param name="strToStorage">to storage system</param>
        /// <returns></returns>
        public static string DRPlanSummary(SMBCPlan plan, string strToHost, string strToStorage)
        {
            string strDesc = string.Empty;
            try
            {
                if (plan == null)
                    return string.Empty ;

                // Builds "[plan] [fromHost : fromStorage] direction [toHost : toStorage]". For a
                // storage-only plan the same host appears on both sides and strToStorage decides
                // direction. Otherwise strToHost picks which site is the target.
                bool bIsStorageOnlyFailover = IsStorageOnlyFailover(plan);
                string strFromHost = string.Empty;
                string strToHostName = string.Empty;
                string strFromStorageSet = string.Empty;
                string strToStorageSet = string.Empty;
                string strDirection = ":";

                if (bIsStorageOnlyFailover)
                {
                    strFromHost = strToHostName = plan.smSites[0].host.strName;
                    // Without a target storage set the summary is bidirectional. Example: plan P,
                    // host H, storage sets S1 and S2 give "[P] [H : S1] <=> [H : S2]".
                    if (string.IsNullOrEmpty(strToStorage))
                    {
                        strFromStorageSet = plan.smSites[0].strStorageSet;
                        strToStorageSet = plan.smSites[1].strStorageSet;
                        strDirection = "<=>";
                    }
                    else
                    {
                        // The target storage text is taken verbatim from strToStorage, and the
                        // source is the other site's storage set; a value matching neither site
                        // leaves the source storage empty.
                        strToStorageSet = strToStorage;
                        if (strToStorage.ToLower() == plan.smSites[0].strStorageSet.ToLower())
                            strFromStorageSet = plan.smSites[1].strStorageSet;
                        else if (strToStorage.ToLower() == plan.smSites[1].strStorageSet.ToLower())
                            strFromStorageSet = plan.smSites[0].strStorageSet;
                        strDirection = "to";
                    }
                }
                else
                {
                    // With no target host, the default direction is site 0 to site 1.
                    if (string.IsNullOrEmpty(strToHost))
                    {
                        strFromHost = plan.smSites[0].host.strName;
                        strFromStorageSet = plan.smSites[0].strStorageSet;
                        strToHostName = plan.smSites[1].host.strName;
                        strToStorageSet = plan.smSites[1].strStorageSet;
                        strDirection = "to";
                    }
                    else
                    {
                        // Example: sites SRV-A/S1 and SRV-B/S2 with strToHost srv-a give "[P]
                        // [SRV-B : S2] to [SRV-A : S1]". A host matching neither site leaves all
                        // four names empty but still writes "to".
                        if (strToHost.ToLower() == plan.smSites[0].host.strName.ToLower())
                        {
                            strFromHost = plan.smSites[1].host.strName;
                            strFromStorageSet = plan.smSites[1].strStorageSet;
                            strToHostName = plan.smSites[0].host.strName;
                            strToStorageSet = plan.smSites[0].strStorageSet;

                        }
                        else if (strToHost.ToLower() == plan.smSites[1].host.strName.ToLower())
                        {
                            strFromHost = plan.smSites[0].host.strName;
                            strFromStorageSet = plan.smSites[0].strStorageSet;
                            strToHostName = plan.smSites[1].host.strName;
                            strToStorageSet = plan.smSites[1].strStorageSet;
                        }
                        strDirection = "to";

                    }
                }

                string strTemp = "[" + plan.strPlan + "] [" +
                    strFromHost + " : " + strFromStorageSet + "] " + strDirection + " [" +
                    strToHostName + " : " + strToStorageSet + "]";
                strDesc = strTemp;
            }
            catch (Exception)
            {
                // Fewer than two sites or a null host make the indexing above throw, and the
                // summary falls back to empty.
                strDesc = string.Empty;
            }

            return strDesc;
        }

        /// <summary>
        /// Function to check the volume configuration
        /// </summary>        
        /// <param name="plan"></param>
        /// <returns></returns>
        public static bool IsDbandLogLunsInSameVolume(SMBCPlan plan)
        {
            try
            {
                if (plan == null ||
                    plan.mirrors == null || plan.mirrors.listMirrors == null)
                    return false;

                // Returns true at the first mirror whose object type SMBCHelper classifies as
                // neither database-only nor log-only. A null or empty mirror list, or a list where
                // every mirror is one of those two kinds, yields false.
                foreach (SMSnapMirror mirror in plan.mirrors.listMirrors)
                {
                    bool bIsDbOnly = SMBCHelper.IsDataBaseOnlyVolume(mirror.eExObjectType);
                    bool bIsLogOnly = SMBCHelper.IsLogSifExDataOnlyVolume(mirror.eExObjectType);
                    if (!(bIsDbOnly || bIsLogOnly))
                        return true;
                }
            }
            catch (Exception)
            { }
            catch
            { }

            return false;
        }
        #endregion Function

    }
}

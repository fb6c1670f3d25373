/*
 * Looks servers up in Active Directory. Each search reads the configurationNamingContext from
 * rootDSE, searches beneath it with an LDAP filter, and maps the name, distinguishedName and
 * serialNumber attributes of each hit into an SmeExchangeData. Both public methods catch and log
 * every exception, leaving their out value as far as it got.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;
using GaldaLor.SnapManager.SMEServices;

namespace SMEUISnapin
{
    /// <summary>
    /// Looks the Exchange servers up in the directory (msExchExchangeServer objects under the
    /// configuration naming context). A failed lookup gives an empty list or null.
    /// </summary>
    public static class SMEExHelper
    {
        public static void GetExchangeDataForAll(out List<SmeExchangeData> lstServers)
        {
            // The list is created before the search, so the caller always gets a non-null list. A
            // failure partway through leaves the servers found up to that point.
            lstServers = new List<SmeExchangeData>();
            try
            {
                foreach (SearchResult sr in Search("(objectCategory=msExchExchangeServer)"))
                {
                    lstServers.Add(ToExchangeData(sr));
                }
            }
            catch (Exception ex)
            {
                SMEUICommon.Logger.Write(ex.Message);
            }
        }

        public static void GetExchangeData(string strServer, out SmeExchangeData svrData)
        {
            // The result stays null when nothing matches or the search fails.
            svrData = null;
            try
            {
                // The server name is escaped so that (, ), *, \ and NUL in it match literally
                // instead of changing the filter.
                foreach (SearchResult sr in Search("(&(objectCategory=msExchExchangeServer)(cn=" + Escape(strServer) + "))"))
                {
                    svrData = ToExchangeData(sr);
                    // Only the first match is used.
                    break;
                }
            }
            catch (Exception ex)
            {
                SMEUICommon.Logger.Write(ex.Message);
            }
        }

        private static SearchResultCollection Search(string strFilter)
        {
            // rootDSE is bound again on every search, so the naming context is always read fresh.
            DirectoryEntry rDse = new DirectoryEntry(SMEUICommon.SMECommonHelper.GetLdapPath("rootDSE"));
            string strConfig = (string)rDse.Properties["configurationNamingContext"].Value;
            DirectorySearcher searcher = new DirectorySearcher(new DirectoryEntry(SMEUICommon.SMECommonHelper.GetLdapPath(strConfig)));
            searcher.Filter = strFilter;
            return searcher.FindAll();
        }

        private static SmeExchangeData ToExchangeData(SearchResult sr)
        {
            SmeExchangeData exData = new SmeExchangeData();
            // Missing attributes leave the field at its default. Only the first value of each
            // attribute is taken.
            if (sr.Properties.Contains("name"))
                exData.strServerName = (string)sr.Properties["name"][0];
            if (sr.Properties.Contains("distinguishedName"))
                exData.strDistinguishedName = (string)sr.Properties["distinguishedName"][0];
            if (sr.Properties.Contains("serialNumber"))
                exData.strVersion = (string)sr.Properties["serialNumber"][0];
            return exData;
        }

        /// <summary>
        /// Replaces each LDAP filter special character with a backslash and its two-digit hex code,
        /// so "ex(1)*" becomes "ex\281\29\2a". A null value is treated as an empty string.
        /// </summary>
        private static string Escape(string value)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in value ?? string.Empty)
            {
                switch (c)
                {
                    case '\\': builder.Append("\\5c"); break;
                    case '*': builder.Append("\\2a"); break;
                    case '(': builder.Append("\\28"); break;
                    case ')': builder.Append("\\29"); break;
                    case '\0': builder.Append("\\00"); break;
                    default: builder.Append(c); break;
                }
            }
            return builder.ToString();
        }
    }
}

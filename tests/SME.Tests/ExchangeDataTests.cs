/*
 * Checks the service's Exchange server lookups against the directory on the test machine. One call
 * fetches a single named server's entry, and another lists every entry. Both tests get a service
 * provider for localhost and read their results through out parameters, so they depend on exactly
 * the two entries the directory setup creates.
 */
using System.Collections.Generic;
using System.Net;
using GaldaLor.SnapManager.SMEServices;
using Xunit;

namespace SME.Tests
{
    // The service's directory lookups, through 012's client, against the slapd that
    // .ci/ldap/setup.sh starts on this machine (appSetting LdapServer) with this machine and EXCHSRV2
    // as msExchExchangeServer entries.
    [Collection("Server")]
    public class ExchangeDataTests
    {
        const string Server = "localhost";
        /// <summary>
        /// Suffix that is appended to "CN=" plus a server name to form that server's expected
        /// distinguished name. It starts with a comma, so the concatenation needs no separator.
        /// </summary>
        const string Servers = ",CN=Servers,CN=First Administrative Group,CN=Administrative Groups,CN=Exchange,CN=Services,CN=Configuration,DC=sme,DC=local";

        [Fact]
        public void ExchangeDataFromServerIsThatServersEntry()
        {
            SmeExchangeData exData;
            SMEServiceFactory.GetServiceProvider(Server).exchangeAdmin.GetExchangeDataFromServer("EXCHSRV2", out exData);
            Assert.Equal("EXCHSRV2", exData.strServerName);
            Assert.Equal("CN=EXCHSRV2" + Servers, exData.strDistinguishedName);
            Assert.Equal("Version 8.1 (Build 30240.5)", exData.strVersion);
        }

        [Fact]
        public void ExchangeDataForAllListsEveryServer()
        {
            List<SmeExchangeData> exDataList;
            SMEServiceFactory.GetServiceProvider(Server).exchangeAdmin.GetExchangeDataForAll(out exDataList);
            // Exactly two entries are expected, this machine's and EXCHSRV2, so any extra entry in
            // the directory fails this count.
            Assert.Equal(2, exDataList.Count);
            Assert.Contains(exDataList, d => d.strServerName == Dns.GetHostName() && d.strDistinguishedName == "CN=" + Dns.GetHostName() + Servers);
            Assert.Contains(exDataList, d => d.strServerName == "EXCHSRV2" && d.strVersion == "Version 8.1 (Build 30240.5)");
        }
    }
}

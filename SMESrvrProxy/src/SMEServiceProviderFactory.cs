/*
 * Builds service providers for named servers; the factory holds no state of its own.
 */
using SMESrvrProviders;
namespace SMESrvrProxy
{
   public  class SMEServiceProviderFactory
    {
       public SMEServiceProvider GetServiceProvider(string serverName)
       {
           // A new instance is made on every call, so the same server name gives separate
           // providers.
           SMEServiceProvider smeServiceProvider = new SMEServiceProvider(serverName);
           return smeServiceProvider;
       }        
    }
}

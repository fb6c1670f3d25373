/*
 * Hands out one cached configuration-service proxy per machine name and swaps in a new proxy when
 * the cached one's channel has faulted. GetInstance and CleanupCachedProxiesInFactory both lock
 * the static mutex object before touching the static dictionary. The dictionary is created on
 * first use, and cleanup empties it but does not replace it. GetInstanceEx skips the cache and
 * returns a new proxy that only the caller holds. Construction failures reach callers as
 * SMException, either as the proxy threw it or wrapped with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;
using System.Security.Principal;
using SMBCInterfaces;
using System.Threading;
using SMBCServiceProxy;

namespace SMBCServiceProxy
{

    public class SMBCConfigProxyFactory
    {
        /// <summary>
        /// Keyed by the exact machine name string, so "HOST1" and "host1" get separate proxies;
        /// null until the first GetInstance call.
        /// </summary>
        static Dictionary<string, SMBCConfigSvcProxy> lstBCCfg = null;
        /// <summary>
        /// Lock object for every read and write of lstBCCfg; each method recreates it if it has
        /// been set to null.
        /// </summary>
        public static Mutex mutex = new Mutex(false);

        /// <summary>
        /// Lookup, creation and faulted replacement happen under one lock, so two threads asking
        /// for the same machine share one proxy instead of each opening a channel. A null
        /// machinename makes ContainsKey throw ArgumentNullException, which is wrapped below. An
        /// empty name reaches the proxy constructor, whose base class throws SMException, and that
        /// exception is rethrown as is.
        /// </summary>
        public static SMBCConfigSvcProxy GetInstance(string machinename)
        {
            SMBCConfigSvcProxy retObj = null;
            try
            {
                if (null == mutex)
                {
                   mutex = new Mutex(false);
                }
                lock (mutex)
                {
                    if (null == lstBCCfg)
                    {
                        lstBCCfg = new Dictionary<string, SMBCConfigSvcProxy>();
                    }
                    if (lstBCCfg.ContainsKey(machinename))
                    {
                        retObj = lstBCCfg[machinename];
                    }
                    else
                    {
                        retObj = new SMBCConfigSvcProxy(machinename);
                        lstBCCfg.Add(machinename,retObj);
                    }
                    //if it is faulted, create and cache a new one
                    if (null != retObj &&
                        null != retObj.channel &&
                        CommunicationState.Faulted == retObj.channel.State)
                    {
                        // The faulted entry is removed first because Dictionary.Add throws when
                        // the key already exists.
                        lstBCCfg.Remove(machinename);
                        retObj = new SMBCConfigSvcProxy(machinename);
                        lstBCCfg.Add(machinename, retObj);
                    }
                }
                return retObj;
            }
            catch (System.Exception ex)
            {
                // Callers only ever see SMException from this method: existing ones pass through
                // and anything else is wrapped.
                if (ex is SMException)
                {
                    throw ex;
                }
                SMException smbce = new SMException(ex);
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_6"), ex.Message);
                throw smbce;
            }
        }

        /// <summary>
        /// Disposes the cached proxies and empties the dictionary, so later GetInstance calls build
        /// new ones; every exception is swallowed, so this method does not throw.
        /// </summary>
        public static void CleanupCachedProxiesInFactory()
        {
            try
            {
                if (null == mutex)
                { // this is self healing, if not intialized somehow
                    mutex = new Mutex(false);
                }
                lock (mutex)
                {
                    if (null == lstBCCfg)
                    {
                        return;//nothing to cleanup
                    }
                    foreach (KeyValuePair<string, SMBCConfigSvcProxy> entry in lstBCCfg)
                    {
                        try
                        {
                            if (null == entry.Value)
                            {
                                return;
                            }
                            entry.Value.Dispose();
                        }
                        catch (System.Exception)
                        { }
                    }
                 // Clearing once after the loop avoids changing the dictionary while it is being
                 // enumerated.
                 lstBCCfg.Clear();
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Every call opens a new channel; the result is not cached, so
        /// CleanupCachedProxiesInFactory will not dispose it and the caller must.
        /// </summary>
        public static SMBCConfigSvcProxy GetInstanceEx(string machinename)
        {
            try
            {
                SMBCConfigSvcProxy retObj = new SMBCConfigSvcProxy(machinename);
                return retObj;
            }
            catch (System.Exception ex)
            {
                if (ex is SMException)
                {
                    throw ex;
                }
                SMException smbce = new SMException(ex);
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_6"), ex.Message);
                throw smbce;
            }
        }

    }
}

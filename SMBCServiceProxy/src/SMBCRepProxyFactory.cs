/*
 * Keeps one replication-service proxy per machine name in a lazily created static dictionary and
 * replaces a cached proxy whose channel has faulted. GetInstance and CleanupCachedProxiesInFactory
 * serialize on the static mutex object. GetInstanceEx returns an uncached proxy. Failures are
 * surfaced as SMException.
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

    public class SMBCRepProxyFactory
    {
        /// <summary>
        /// Keyed by the exact machine name string; null until the first GetInstance call.
        /// </summary>
        static Dictionary<string, SMBCRepSvcProxy> lstBCRep = null;
        /// <summary>
        /// Lock object for all access to lstBCRep; recreated by either method if it is null.
        /// </summary>
        public static Mutex mutex = new Mutex(false);

        /// <summary>
        /// Returns the cached proxy for the name, or creates and caches one. A proxy whose channel
        /// is Faulted is removed and replaced with a newly opened one before it is returned. A null
        /// name makes ContainsKey throw ArgumentNullException, which is wrapped in SMException.
        /// </summary>
        public static SMBCRepSvcProxy GetInstance(string machinename)
        {
            SMBCRepSvcProxy retObj = null;
            try
            {
                if (null == mutex)
                {
                    mutex = new Mutex(false);
                }
                lock (mutex)
                {
                    if (null == lstBCRep)
                    {
                        lstBCRep = new Dictionary<string, SMBCRepSvcProxy>();
                    }
                    if (lstBCRep.ContainsKey(machinename))
                    {
                        retObj = lstBCRep[machinename];
                    }
                    else
                    {
                        retObj = new SMBCRepSvcProxy(machinename);
                        lstBCRep.Add(machinename, retObj);
                    }
                    //if it is faulted, create and cache a new one
                    if (null != retObj &&
                        null != retObj.channel &&
                        CommunicationState.Faulted == retObj.channel.State)
                    {
                        // Removed first because Dictionary.Add throws on an existing key.
                        lstBCRep.Remove(machinename);
                        retObj = new SMBCRepSvcProxy(machinename);
                        lstBCRep.Add(machinename, retObj);
                    }
                }
                return retObj;
            }
            catch (System.Exception ex)
            {
                // SMException from the proxy constructor passes through unchanged; any other
                // exception is wrapped.
                if (ex is SMException)
                {
                    throw ex;
                }
                SMException smbce = new SMException(ex);
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_9"), ex.Message);
                throw smbce;
            }
        }

        /// <summary>
        /// Disposes the cached proxies, then empties the dictionary so later GetInstance calls
        /// start fresh; every exception is swallowed.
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
                    if (null == lstBCRep)
                    {
                        return;//nothing to cleanup
                    }
                    foreach (KeyValuePair<string, SMBCRepSvcProxy> entry in lstBCRep)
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
                    // Cleared after the loop to avoid changing the dictionary while it is being
                    // enumerated.
                    lstBCRep.Clear();
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Opens a new channel on every call and does not cache it; the caller owns it and must
        /// dispose it.
        /// </summary>
        public static SMBCRepSvcProxy GetInstanceEx(string machinename)
        {
            try
            {
                SMBCRepSvcProxy retObj = new SMBCRepSvcProxy(machinename);
                return retObj;
            }
            catch (System.Exception ex)
            {
                if (ex is SMException)
                {
                    throw ex;
                }
                SMException smbce = new SMException(ex);
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_9"), ex.Message);
                throw smbce;
            }
        }

    }
}

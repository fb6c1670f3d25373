/*
 * Caches one management-service proxy per machine name and keeps a second table of event sinks,
 * also keyed by machine name, which the proxies forward service callbacks to. Callers register a
 * sink with RegisterEventSink. GetInstance then returns the cached or new proxy and attaches that
 * machine's current sink on every call. The proxy table is guarded by mutex and the sink table by
 * mutexEvents. GetInstance takes mutex and then mutexEvents, and no method here takes them in the
 * reverse order.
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

    public class SMBCMgmtProxyFactory
    {
        /// <summary>
        /// Created when the class is initialized, unlike the other two factories; cleanup empties
        /// it but does not replace it.
        /// </summary>
        static public Dictionary<string, SMBCMgmtSvcProxy> lstBCMgmt = new Dictionary<string, SMBCMgmtSvcProxy>();
        static public Mutex mutex = new Mutex(false);
        /// <summary>
        /// Sinks stay registered across cleanup and proxy replacement; an entry is replaced only by
        /// a later RegisterEventSink call.
        /// </summary>
        static public Dictionary<string, ISMBusinessContinuanceCallback> lstEventSinks = new Dictionary<string, ISMBusinessContinuanceCallback>();
        static public Mutex mutexEvents = new Mutex(false);

        /// <summary>
        /// A null sink or a null or empty name is ignored. Registering again for the same name
        /// replaces the old sink, and an already cached proxy receives the new one only on its next
        /// GetInstance call.
        /// </summary>
        static public void RegisterEventSink(ISMBusinessContinuanceCallback eventSink, string machinename)
        {
            if (null == eventSink || string.IsNullOrEmpty(machinename))
            {
                return;
            }
            lock (mutexEvents)
            {
               lstEventSinks[machinename] = eventSink;
            }
        }

        /// <summary>
        /// Returns null when the name is null or empty or has no registered sink.
        /// </summary>
        static public ISMBusinessContinuanceCallback GetSinkObject(string machinename)
        {
            ISMBusinessContinuanceCallback eventSink = null;
     
            if (string.IsNullOrEmpty(machinename))
            {
                return eventSink;
            }
            lock (mutexEvents)
            {
               if (lstEventSinks.TryGetValue(machinename, out eventSink))
               {
                    return eventSink;
               }
            }
            return null;
        }

        /// <summary>
        /// Follows the same lookup, creation and faulted-replacement steps as the configuration
        /// factory, and also attaches the sink. A null name passes GetSinkObject, which returns
        /// null, and then makes ContainsKey throw; the exception is wrapped as SMException.
        /// </summary>
        public static SMBCMgmtSvcProxy GetInstance(string machinename)
        {
            SMBCMgmtSvcProxy retObj = null;
            ISMBusinessContinuanceCallback eventSink = null;

            try
            {
                if (null == mutex)
                {
                    mutex = new Mutex(false);
                }
                lock (mutex)
                {
                    if (null == lstBCMgmt)
                    {
                        lstBCMgmt = new Dictionary<string, SMBCMgmtSvcProxy>();
                    }
                    
                    // The sink is fetched before the lookup so that it is attached whether the
                    // proxy comes from the cache, is new, or replaces a faulted one.
                    eventSink = GetSinkObject(machinename);
                    if (lstBCMgmt.ContainsKey(machinename))
                    {
                        retObj = lstBCMgmt[machinename];
                    }
                    else
                    {
                        retObj = new SMBCMgmtSvcProxy(machinename);
                        lstBCMgmt.Add(machinename, retObj);
                    }

                    //if it is faulted, create and cache a new one
                    if (null != retObj &&
                        null != retObj.channel &&
                        CommunicationState.Faulted == retObj.channel.State)
                    {
                        // Removal comes before Add because Dictionary.Add throws on an existing
                        // key.
                        lstBCMgmt.Remove(machinename);
                        retObj = new SMBCMgmtSvcProxy(machinename);
                        lstBCMgmt.Add(machinename, retObj);
                    }
                    // Runs for every returned proxy, so a sink registered after the proxy was
                    // first created is picked up here; with no sink registered, this sets the
                    // proxy's sink to null.
                    retObj.eventSink = eventSink;
                }
                return retObj;
            }
            catch (System.Exception ex)
            {
                if (ex is SMException)
                {
                    throw ex;
                }
                SMException smbce = new SMException(ex);
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_7"), ex.Message);
                throw smbce;
            }
        }

        /// <summary>
        /// Disposes and removes the cached proxies but leaves lstEventSinks alone, so sinks are
        /// attached again to proxies that GetInstance creates later; all exceptions are swallowed.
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
                    if (null == lstBCMgmt)
                    {
                        return;//nothing to cleanup
                    }
                    foreach (KeyValuePair<string, SMBCMgmtSvcProxy> entry in lstBCMgmt)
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
                    // Cleared once after the loop so the dictionary is not changed during
                    // enumeration.
                    lstBCMgmt.Clear();
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Returns a new, uncached proxy with no sink attached; callers who want callbacks
        /// forwarded must set its eventSink, and they are responsible for disposing it.
        /// </summary>
        public static SMBCMgmtSvcProxy GetInstanceEx(string machinename)
        {
            try
            {
                SMBCMgmtSvcProxy retObj = new SMBCMgmtSvcProxy(machinename);

                return retObj;
            }
            catch (System.Exception ex)
            {
                if (ex is SMException)
                {
                    throw ex;
                }
                SMException smbce = new SMException(ex);
                smbce.Message = string.Format(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ANERROROCCURED_7"), ex.Message);
                throw smbce;
            }
        }

    }
}

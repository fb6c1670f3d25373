/*
 * Keeps one SMEServiceProvider per machine name in a static cache that the whole process shares,
 * guarded by the static mutex object. Every GetServiceProvider variant except GetServiceProviderEx
 * goes through GetServiceProviderInternal. That method reuses a cached provider or builds,
 * registers and caches a new one, replacing any provider whose channels are faulted or that is
 * disposed. A cached provider's channel Faulted event evicts and disposes it, and
 * RemoveProxyByMachine does the same on demand. FlushProviderCache or Dispose disposes every
 * cached provider and drops the cache, and the next fetch recreates it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ServiceProcess;
using System.ServiceModel;
using System.ServiceModel.Channels;
using SMFW;


namespace GaldaLor.SnapManager.SMEServices
{
    /// <summary>
    /// This is the SMEService client factory class.
    /// </summary>
    public class SMEServiceFactory : IDisposable
    {
        /// <summary>
        /// Hide this default contructor.
        /// </summary>
        private SMEServiceFactory()
        {
        }

        /// <summary>
        /// Obtain the WCF service on a given SnapManager server.  This API is used
        /// when the user prefer default configuration such as binding and port number.
        /// </summary>
        /// <param name="machinename"></param>
        /// <returns></returns>
        public static SMEServiceProvider GetServiceProvider(String machinename)
        {
            // Callers of this overload cannot tell whether a new provider was created, because the
            // flag is discarded.
            bool bChannelFaulted = false;
            return GetServiceProviderInternal(machinename, false, ref bChannelFaulted);
        }

        /// <summary>
        /// Same as GetServiceProvider, but passes true for bNoRegisterEvents to the provider
        /// constructor.
        /// </summary>
        public static SMEServiceProvider GetServiceProviderNonInteractive(String machinename)
        {
            bool bChannelFaulted = false;
            return GetServiceProviderInternal(machinename, true, ref bChannelFaulted);
        }

        public static SMEServiceProvider GetServiceProviderForValidation(
            String machinename, bool bNoRegisterEvents, ref bool bChannelFaulted)
        {
            return GetServiceProviderInternal(
                    machinename, bNoRegisterEvents, ref bChannelFaulted);
        }

        public static SMEServiceProvider GetServiceProviderInternal(
            String machinename,
            bool bNoRegisterEvents,
            ref bool bChannelFaulted)
        {
            try
            {

                // The lock object is recreated if it has been set to null. It is used as a Monitor
                // lock, so no Mutex wait takes place.
                mutex = mutex == null ? new Mutex(false) : mutex;
                lock (mutex)
                {
                    {
                        SMEServiceProvider providerclient = null;
                        // bChannelFaulted ends true whenever a new provider is built, whether none
                        // was cached or the cached one was unusable, and false when a cached
                        // provider is returned.
                        bChannelFaulted = false;

                        if (_proxyCache == null)
                        {
                            _proxyCache = new Dictionary<string, SMEServiceProvider>();
                        }

                        // check to see if it already exists
                        if (_proxyCache.ContainsKey(machinename))
                        {
                            providerclient = _proxyCache[machinename];
                        }
                        else
                        {
                            bChannelFaulted = true;

                            // The local SnapManagerService is checked before connecting, whatever
                            // machinename is.
                            CheckSmServiceAndStartIfStopped();
                            providerclient = new SMEServiceProvider(machinename, bNoRegisterEvents);

                            // Subscribing to Faulted lets SMEServiceChannelFaulted evict this
                            // provider when its channel faults.
                            providerclient.smeServiceChannel.Faulted += SMEServiceChannelFaulted;
                            _proxyCache.Add(machinename, providerclient);
                        }

                        if (providerclient != null)
                        {
                            // Even a provider built just above is checked. A faulted SME or FSR
                            // channel, or a disposed provider, is replaced by a fresh provider
                            // under the same key.
                            if (providerclient.IsSMEChannelFaulted() || providerclient.IsFSRChannelFaulted() || providerclient.bDisposed)
                            {
                                bChannelFaulted = true;
                                _proxyCache.Remove(machinename);
                                providerclient = new SMEServiceProvider(machinename, bNoRegisterEvents);
                                providerclient.smeServiceChannel.Faulted += SMEServiceChannelFaulted;
                                _proxyCache.Add(machinename, providerclient);
                            }
                        }

                        return providerclient;
                    }
                }
            }
            catch (Exception ex)
            {
                string error = SMEStrings.StringTable.GetString("SMESERVICEPROXY_ANERROROCCURED_2") + ex.Message;
                // The exception is rethrown to the caller.
                throw ex;
            }
            finally
            {
                // Every fetch clears the static bDisposed flag, which re-enables
                // FlushProviderCache after an earlier flush.
                bDisposed = false;
            }
        }
        /// <summary>
        /// Creates a new provider that is not kept in the cache.
        /// </summary>
        /// <param name="machinename"></param>
        /// <returns></returns>
        public static SMEServiceProvider GetServiceProviderEx(String machinename)
        {
            // The provider is neither cached nor subscribed to Faulted, so the caller owns it and
            // must dispose it.
            try
            {
                CheckSmServiceAndStartIfStopped();
                SMEServiceProvider providerclient = new SMEServiceProvider(machinename);
                return providerclient;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Callers must hold the mutex. The method compares each provider's smeServiceChannel by
        /// reference, removes and disposes the first match and returns true. The break right after
        /// Remove is needed because changing a Dictionary during foreach invalidates its
        /// enumerator.
        /// </summary>
        private static bool SMERemoveProxy(IChannel channelCaller)
        {
            bool bDone = false;
            foreach (KeyValuePair<string, SMEServiceProvider> kvp in _proxyCache)
            {
                if (kvp.Value != null && kvp.Value.smeServiceChannel == channelCaller)
                {
                    System.Console.WriteLine(String.Format(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_FLUSHINGPROXYF_12"), kvp.Value.serverName));
                    _proxyCache.Remove(kvp.Key);
                    kvp.Value.Dispose();
                    bDone = true;
                    break;
                }
            }
            return bDone;
        }
        public static bool RemoveProxyByMachine(String machinename)
        {
            bool bDone = false;
            // Returns false without locking if the cache or the lock object does not exist yet, or
            // if no provider is cached for the name.
            if (null != mutex && _proxyCache != null)
            {
                lock (mutex)
                {
                    SMEServiceProvider providerclient = null;
                    if (_proxyCache.ContainsKey(machinename))
                    {
                        providerclient = _proxyCache[machinename];
                    }
                    if (null != providerclient)
                    {
                        // The service proxy is cast to IChannel, and the match in SMERemoveProxy
                        // succeeds only if it is the same object as the provider's
                        // smeServiceChannel.
                        bDone = SMERemoveProxy((IChannel)providerclient.service);
                    }
                }
            }
            return bDone;
        }

        /// <summary>
        /// WCF raises Faulted with the faulted channel as sender, and SMERemoveProxy looks that
        /// channel up. Errors are printed, so the handler does not throw.
        /// </summary>
        private static void SMEServiceChannelFaulted(object sender, EventArgs e)
        {
            System.Console.WriteLine(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_SMESERVICECHAN_11"));
            try
            {
                if (null != mutex && _proxyCache != null)
                {
                    lock (mutex)
                    {
                        IChannel channelCaller = (IChannel)sender;
                        SMERemoveProxy(channelCaller);

                    }
                }
            }
            catch (Exception e1)
            {
                System.Console.WriteLine(String.Format(SMEStrings.StringTable.GetString("CON_SMESERVICEPROXY_SMESERVICECHAN_13"), e1.Message));
            }

        }

        /// <summary>
        /// This function flushes the current cache of provider clients.
        /// </summary>
        public static void FlushProviderCache()
        {
            try
            {
                // After a flush, bDisposed stays true until GetServiceProviderInternal resets it,
                // so repeated flushes in between do nothing.
                if (!bDisposed)
                {
                    if (null == _proxyCache)
                    {
                        return;
                    }
                    foreach (KeyValuePair<string, SMEServiceProvider> kvp in _proxyCache)
                    {
                        // A failure while disposing one provider is swallowed, so the remaining
                        // providers are still disposed.
                        try
                        {
                            SMEServiceProvider providerclient = kvp.Value;
                            if (null == providerclient)
                            {
                                continue;
                            }
                            providerclient.Dispose();
                        }
                        catch (Exception ex)
                        {
                            string exceptionMessage = ex.Message;
                        }
                    }
                    _proxyCache.Clear();
                    // Nulling the cache makes the next GetServiceProviderInternal call create a
                    // new one.
                    _proxyCache = null;

                }
            }
            catch (Exception ex)
            {
                string error = ex.Message;
            }
            finally
            {
                bDisposed = true;
            }
        }

        /// <summary>
        /// Dispose this object.
        /// </summary>
        public void Dispose()
        {
            // Acts on the static cache exactly as FlushProviderCache does, so disposing any
            // instance flushes the process-wide cache.
            try
            {
                if (!bDisposed)
                {
                    if (null == _proxyCache)
                    {
                        return;
                    }
                    foreach (KeyValuePair<string, SMEServiceProvider> kvp in _proxyCache)
                    {
                        try
                        {
                            SMEServiceProvider providerclient = kvp.Value;
                            if (null == providerclient)
                            {
                                continue;
                            }
                            providerclient.Dispose();
                        }
                        catch (Exception ex)
                        {
                            string exceptionMessage = ex.Message;
                        }
                    }
                    _proxyCache.Clear();
                    _proxyCache = null;

                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = ex.Message;
                string error = ex.Message;
            }
            finally
            {
                bDisposed = true;
            }
        }
        /// <summary>
        /// Static method used to check whether smservice is running in the service control manager,
        /// if not, try to start the service
        /// </summary>
        public static void CheckSmServiceAndStartIfStopped()
        {
            try
            {
                const string SMServiceName = "SnapManagerService";
                // A ServiceController built with only a name refers to that service on the local
                // computer.
                ServiceController ctrl =
                        new ServiceController(SMServiceName);
                // Only the Stopped state triggers Start, and the call does not wait for the
                // service to reach Running. Any failure, such as the service not being installed,
                // is swallowed.
                if (ctrl.Status == ServiceControllerStatus.Stopped)
                    ctrl.Start();
            }
            catch (Exception e2)
            {
                string error = e2.Message;
            }
        }

        #region Private member

        /// <summary>
        /// Maps machine name to provider. The default string comparer is case-sensitive, so HOST1
        /// and host1 get separate providers.
        /// </summary>
        private static Dictionary<String, SMEServiceProvider> _proxyCache = null;

        /// <summary>
        /// Public, so other code can lock on the same object.
        /// </summary>
        public static System.Threading.Mutex mutex = new Mutex(false);
        /// <summary>
        /// Static and shared by all instances: Flush and Dispose set it, and each fetch clears it.
        /// </summary>
        public static bool bDisposed = false;
        #endregion
    }
}

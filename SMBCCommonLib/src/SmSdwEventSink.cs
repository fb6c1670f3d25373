/*
 * Bridges notification events from provisioning and SnapMirror service proxies to a
 * workflow-engine event interface. The constructor stores the ISMWFEngineEvents sink and builds
 * one delegate per notification kind, each bound to this instance's handler. Register adds that
 * delegate to a proxy's event, and UnRegister removes it. The two handlers have empty bodies here,
 * so notifications reach them and go no further.
 */
using System;
using System.ServiceModel;

using SMBCInterfaces;
using SmCommonData;
using SMStrings;
using SMHelpers;
using BralaDor;

namespace SMBCCommonLib
{
    #region class SmSdwEventSink

    public class SmSdwEventSink   
    {
        #region data members
        public string szCallId;
        public ISMWFEngineEvents events;
        public BralaDor.SDSnapmirrorNotificationDelegate handlerSnapMirrorNotifications;     
        public BralaDor.SDProvisionNotificationDelegate handlerProvisionNotifications;
        #endregion
        #region constructor and destructor
        public SmSdwEventSink(ISMWFEngineEvents eventSink)
        {
            events = eventSink;
            szCallId = String.Empty;
            // Both delegates are built once and kept in public fields; registering twice adds the
            // handler twice, and each UnRegister removes one instance.
            handlerSnapMirrorNotifications = new SDSnapmirrorNotificationDelegate(SDSnapmirrorNotification);
            handlerProvisionNotifications = new SDProvisionNotificationDelegate(SDProvisionNotification);
        }
        #endregion
        #region sdw eventsink functions

        public void SDProvisionNotification(SDDRInterfaces.SDProvisionNotification eventInfo)
        {
        }

        public void SDSnapmirrorNotification(BralaDor.SDSnapRemote_10.SDSnapmirrorNotification eventInfo)
        {
        }
        #endregion
        /// <summary>
        /// register the event sink callback function with the remote proxy object
        /// </summary>
        /// <param name="proxy">remote proxy object</param>
        public void Register(SDProvisionServiceClient proxy)
        {
            try
            {
                if (null != proxy)
                {
                    // A null proxy is ignored, and any exception from subscribing is swallowed, so
                    // Register never reports failure to its caller.
                    proxy.eventProvisionNotification += handlerProvisionNotifications;
                }
            }
            catch(Exception)
            {}
        }

        public void Register(SDSnapMirrorServiceClient proxy)
        {
            try
            {
                if (null != proxy)
                {
                    proxy.eventSnapMirrorNotification += handlerSnapMirrorNotifications;
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Unregister the event sink callback function with the remote proxy object
        /// </summary>
        /// <param name="proxy">remote proxy object</param>
        public void UnRegister(SDProvisionServiceClient proxy)
        {
            try
            {
                if (null != proxy)
                {
                    // Removing a handler that was never added leaves the event unchanged and does
                    // not throw.
                    proxy.eventProvisionNotification -= handlerProvisionNotifications;
                }
            }
            catch (Exception)
            { }
        }

        public void UnRegister(SDSnapMirrorServiceClient proxy)
        {
            try
            {
                if (null != proxy)
                {
                    proxy.eventSnapMirrorNotification -= handlerSnapMirrorNotifications;
                }
            }
            catch (Exception)
            { }
        }
    }       //  class SmSdwEventSink
    #endregion
}

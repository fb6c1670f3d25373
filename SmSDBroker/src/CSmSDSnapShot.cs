/*
 * Turns snapshot, mount, mirror, retention and autosupport operations into requests to a storage
 * service on the local machine and folds each reply into a bool or int result. Proxies are kept in
 * instance fields and created on first use by the Init methods, which take the field by ref and
 * leave it untouched once set. Methods that start from LUN names get access points from
 * ConvertToSDStorageResource, and most hand the same list back to DeleteSDStorageResource. Errors
 * are reported through NotifyClientEvent, DisplayErrorMessage and NotifyClientException instead of
 * being thrown, so callers must check the result. Mirror updates pair with status polls that wait
 * under a timeout.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.ServiceModel;




namespace SmSDBroker

{
    /// <summary>
    /// Broker for snapshot, mirror, retention and support calls. Each service proxy is created on
    /// first use and then kept in its field.
    /// </summary>
    public class CSmSDSnapShot : CSmSDBrokerBase

    {

        /// <summary>
        /// Shared snapshot proxy for create, batch delete, restore, mount, dismount, rename, label
        /// and locator delete. InitSDSnapShotClient fills it on first use and every later call
        /// reuses it, so all those operations share one proxy per instance.
        /// </summary>
        protected SnapDrive.Proxy.SDSnapshot_v1_1Proxy m_proxy;

        /// <summary>
        /// Discovery proxy shared by single-resource listing, snapshot discovery and version UUID
        /// lookup; InitSDDiscoverClient fills it on first use.
        /// </summary>
        protected SnapDrive.Proxy.SDDiscovery_v10Proxy m_pDiscoverProxy;

        protected SnapDrive.Proxy.SdChannel<SnapDrive.Proxy.SDStorageResolutionChannel> m_pResolutionProxy;

        /// <summary>
        /// Snapshot-remote proxy used by the list-based mirror update, the update-status poll and
        /// both retention rule calls.
        /// </summary>
        protected SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3 m_SDSnapRemoteProxy;

        /// <summary>
        /// Can be filled by InitSDSnapMirrorProxy (per-LUN update, transfer status) or by
        /// InitSDSnapRemoteProxy (destination lookup), which store the same interface type.
        /// </summary>
        protected SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3 m_SDSnapMirrorProxy;

        /// <summary>
        /// Holds the channel wrapper rather than the proxy; each listing call casts its Proxy to
        /// SDDiscovery_v10 first.
        /// </summary>
        protected SnapDrive.Proxy.SdChannel<SnapDrive.Nsf.Interfaces.SDDiscovery_v10Channel> m_pFindSnapshotProxy;



        /// <summary>
        /// Admin proxy for the autosupport call, which always initialises it with FilerType.C_MODE.
        /// </summary>
        protected SnapDrive.Nsf.Interfaces.SDAdmin_v10 m_pSDAdminProxy;
        protected SnapDrive.Nsf.Interfaces.SDAdmin_v10 m_pSDAdminProxy_7Mode;        
        /// <summary>
        /// Separate snapshot interface used only by the per-access-point delete, filled through
        /// InitSDSnapShotClient2 rather than InitSDSnapShotClient.
        /// </summary>
        protected SnapDrive.Nsf.Interfaces.SDSnapshot_v1_1 m_pDelProxy;



#region Constructor/Destructor

        public CSmSDSnapShot()

        {

            // Becomes true only after every field assignment has run, so the finally block can
            // tell a normal exit from an exception.
            bool fComplete = false;



            try

            {



                // Every proxy starts null, which is the signal each Init method uses to create it
                // on first use.
                m_proxy = null;

                m_pDiscoverProxy = null;

                m_pResolutionProxy = null;

                m_SDSnapRemoteProxy = null;

                m_SDSnapMirrorProxy = null;



                m_pSDAdminProxy = null;

                m_pSDAdminProxy_7Mode = null;

                m_pDelProxy = null;





                fComplete = true;

            }

            finally

            {

                // Base cleanup runs only when the field setup above did not complete.
                if (!fComplete)

                    base.Dispose(true);

            }



        }



#endregion



#region Class Methods



        /// <summary>

        /// Create SDAPI client

        /// </summary>

        /// <returns></returns>

        public bool InitSDSnapShotClient(ref SnapDrive.Proxy.SDSnapshot_v1_1Proxy proxy)

        {

            // Creates the client only when the field is null, so later calls reuse the same proxy.
            if (proxy == null)

            {

                string endpoint = string.Format(

                    "net.tcp://{0}:{1}/SnapDrive/Snapshot",

                    Environment.MachineName, BralaDor.URIConstant.portno());



                // The target is always this machine's name with the port from
                // URIConstant.portno(). Convert.ToInt32 turns that port into a number, and a value
                // it cannot convert throws out of this method into the caller's catch blocks.
                SnapDrive.Proxy.SDSnapshot_v1_1Proxy tempClient = SnapDrive.Proxy.SdProxyFactory.GetSdSnapshotProxy(

                    Environment.MachineName,

                    Convert.ToInt32(BralaDor.URIConstant.portno()));

                // The ref field is written even when the factory returned null, so a failure
                // leaves it null and the next call tries the factory again.
                proxy = tempClient;

                if (proxy == null)

                {

                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);

                    // Callers return their own failure value on false and never send their
                    // request.
                    return false;

                }

            }



            // Also reached at once when the field was already set; an existing proxy is reused as
            // it is.
            return true;

        }
        /// <summary>
        /// Same lazy pattern as InitSDSnapShotClient, but the factory returns a channel wrapper,
        /// and the wrapper's Proxy, cast to the channel interface, becomes the SDSnapshot_v1_1
        /// reference stored in the field.
        /// </summary>
        public bool InitSDSnapShotClient2(ref SnapDrive.Nsf.Interfaces.SDSnapshot_v1_1 proxy)

        {

            if (proxy == null)

            {
                // The endpoint is handed over unformatted, with its {0} and {1} placeholders, next
                // to the machine name and port.
                SnapDrive.Proxy.SdChannel<SnapDrive.Nsf.Interfaces.SDSnapshot_v1_1Channel> channel = SnapDrive.Proxy.SdProxyFactory.GetSnapshotProxy(

                    Environment.MachineName,

                    Convert.ToInt32(BralaDor.URIConstant.portno()),

                    "net.tcp://{0}:{1}/SnapDrive/SDSnapshot/v_1_1");

                // A null channel is mapped to a null proxy, so the check below catches it.
                SnapDrive.Nsf.Interfaces.SDSnapshot_v1_1Channel tempClient = (channel == null) ? null : (SnapDrive.Nsf.Interfaces.SDSnapshot_v1_1Channel)channel.Proxy;
                proxy = tempClient;

                if (proxy == null)

                {

                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);

                    return false;

                }

            }



            return true;
        }
        /// <summary>
        /// Creates the discovery proxy once per instance for this machine and port; with a non-null
        /// field it returns true without calling the factory.
        /// </summary>
        public bool InitSDDiscoverClient(ref SnapDrive.Proxy.SDDiscovery_v10Proxy proxy)

        {

            if (proxy == null)

            {

                // Only the machine name and numeric port are passed; unlike the versioned
                // channels, no endpoint string is given.
                SnapDrive.Proxy.SDDiscovery_v10Proxy tempClient = SnapDrive.Proxy.SdProxyFactory.GetSdDiscoveryProxy(

                    Environment.MachineName,

                    Convert.ToInt32(BralaDor.URIConstant.portno()));

                proxy = tempClient;

                if (proxy == null)

                {

                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);

                    return false;

                }

            }



            return true;

        }



        /// <summary>
        /// Stores the factory's channel wrapper itself, unlike the versioned init methods, which
        /// keep only the wrapper's Proxy.
        /// </summary>
        public bool InitSDStorageResolutionClient(ref SnapDrive.Proxy.SdChannel<SnapDrive.Proxy.SDStorageResolutionChannel> proxy)

        {

            if (proxy == null)

            {

                // Same machine-and-port target as the other init methods, with no endpoint string.
                SnapDrive.Proxy.SdChannel<SnapDrive.Proxy.SDStorageResolutionChannel> tempClient = SnapDrive.Proxy.SdProxyFactory.GetStorageResolutionProxy(

                    Environment.MachineName,

                    Convert.ToInt32(BralaDor.URIConstant.portno()));

                proxy = tempClient;

                if (proxy == null)

                {

                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);

                    return false;

                }

            }



            return true;

        }



        /// <summary>
        /// Formats the endpoint from machine name and port here, then asks the factory for a
        /// snapshot-remote channel and keeps its Proxy as the SDSnapRemote_v1_3 reference.
        /// </summary>
        public bool InitSDSnapRemoteProxy(ref SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3 proxy)

        {

            if (proxy == null)

            {

                SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3Channel tempClient;

                string endpoint = string.Format(

                    "net.tcp://{0}:{1}/SnapDrive/SnapshotRemote",

                    Environment.MachineName, BralaDor.URIConstant.portno());



                SnapDrive.Proxy.SdChannel<SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3Channel> channel = SnapDrive.Proxy.SdProxyFactory.GetSnapRemoteProxy(

                    Environment.MachineName,

                    Convert.ToInt32(BralaDor.URIConstant.portno()),

                    endpoint);

                // A null channel becomes a null proxy, so the check below reports it and the field
                // stays null for the next attempt.
                tempClient = (channel == null) ? null : (SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3Channel)channel.Proxy;
                proxy = tempClient;
                if (proxy == null)
                {
                    NotifyClientEvent("Unable to create SDAPI proxy, out of memory.", false);
                    return false;

                }
            }
            return true;
        }


        /// <summary>
        /// Same as InitSDSnapRemoteProxy except for the versioned endpoint path and the error text;
        /// both store the same interface, so either can fill either field.
        /// </summary>
        public bool InitSDSnapMirrorProxy(ref SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3 proxy)

        {

            if (proxy == null)

            {

                SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3Channel tempClient;

                // Formatted the same way as in InitSDSnapRemoteProxy, but on the versioned remote
                // path.
                string endpoint = string.Format(

                        "net.tcp://{0}:{1}/SnapDrive/SDSnapRemote/v_1_3",

                        Environment.MachineName, BralaDor.URIConstant.portno());



                SnapDrive.Proxy.SdChannel<SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3Channel> channel = SnapDrive.Proxy.SdProxyFactory.GetSnapRemoteProxy(

                    Environment.MachineName,

                    Convert.ToInt32(BralaDor.URIConstant.portno()),

                    endpoint);

                tempClient = (channel == null) ? null : (SnapDrive.Nsf.Interfaces.SDSnapRemote_v1_3Channel)channel.Proxy;


                proxy = tempClient;
                if (proxy == null)

                {

                    NotifyClientEvent("Unable to create SDAPI proxy for mirror, out of memory.", false);

                    return false;

                }

            }



            return true;

        }
        /// <summary>
        /// The filer type matters only on the first call for a given field; once pSDAdminProxy is
        /// set, any later call returns true whatever type it passes.
        /// </summary>
        public bool InitSDAdminClient(ref SnapDrive.Nsf.Interfaces.SDAdmin_v10 pSDAdminProxy ,FilerType nFilerType)

        {

            if (pSDAdminProxy == null)

            {
                // C_MODE uses the factory's admin proxy. Any other type opens a versioned channel.
                if (nFilerType == FilerType.C_MODE)
                {
                    // The factory returns the admin proxy directly here, with no channel wrapper
                    // to unwrap.
                    pSDAdminProxy = SnapDrive.Proxy.SdProxyFactory.GetSDAdminProxy(
                                                       Environment.MachineName, Convert.ToInt32(BralaDor.URIConstant.portno()));
                }
                else
                {
                    // As in InitSDSnapShotClient2, the endpoint template goes to the factory with
                    // its placeholders unfilled.
                    SnapDrive.Proxy.SdChannel<SnapDrive.Nsf.Interfaces.SDAdmin_v10Channel> channel = SnapDrive.Proxy.SdProxyFactory.GetAdminProxy(
                                                        Environment.MachineName, Convert.ToInt32(BralaDor.URIConstant.portno()), "net.tcp://{0}:{1}/SnapDrive/SDAdmin/v_10");
                    pSDAdminProxy = (channel == null) ? null : (SnapDrive.Nsf.Interfaces.SDAdmin_v10Channel)channel.Proxy;
                    
                }

                // Covers both branches, so a null from either factory path is reported the same
                // way and leaves the field null.
                if (pSDAdminProxy == null)
                {

                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);

                    return false;

                }

            }



            return true;

        }



        public bool InitSDFindSnapShot(ref SnapDrive.Proxy.SdChannel<SnapDrive.Nsf.Interfaces.SDDiscovery_v10Channel> proxy)

        {

            if (proxy == null)

            {
                // Formatted here, then passed to the factory together with the machine name and
                // port.
                string endpoint = string.Format(
                                    "net.tcp://{0}:{1}/SnapDrive/SDDiscovery/v_10",
                                    Environment.MachineName, BralaDor.URIConstant.portno());

                
                SnapDrive.Proxy.SdChannel<SnapDrive.Nsf.Interfaces.SDDiscovery_v10Channel> tempClient = SnapDrive.Proxy.SdProxyFactory.GetDiscoveryProxy(
                                                                    Environment.MachineName,
                                                                    Convert.ToInt32(BralaDor.URIConstant.portno()),
                                                                    endpoint);
                // The wrapper itself is stored; callers reach the service through its Proxy.
                proxy = tempClient;


                if (proxy == null)

                {

                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);

                    return false;

                }

            }



            return true;

        }



        /// <summary>

        /// Create a snapshot

        /// </summary>

        /// <param name="pLUNList">List of lun names to create the snapshot for</param>

        /// <param name="strSnapshot">Snapshot name</param>

        /// <param name="bFailOneAbort">When true, will cause SDAPI to abort any group action if there

        /// are problems with any individual action.</param>

        /// <param name="pSnapLUNList">Gets filled up with the snapshot resources if success</param>

        /// <returns></returns>

        public bool CreateSDSnapshot(List<string> pLUNList, string strSnapshot, bool bFailOneAbort, bool bUpdateMirror, ref List<string> pSnapLUNList)

        {

            // Declared before the try so the inner finally can hand the converted array back to
            // DeleteSDStorageResource on every exit from the inner block.
            SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;



            // Method label passed to NotifyClientException from both catch levels.
            string str = "SmSDBroker::CSmSDSnapShot::CreateSDSnapshot";

            try

            {

                pAccessPoints = null;

                bool bTemp = false;

                // Takes ownership of pAccessPoints until DeleteSDStorageResource in the finally
                // block releases them with the same pLUNList.
                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref bTemp);



                SnapDrive.Nsf.Interfaces.SDSnapshotCreateRequest createSnapshotRequest =

                    new SnapDrive.Nsf.Interfaces.SDSnapshotCreateRequest();

                SnapDrive.Nsf.Interfaces.SnapshotCreateParams snapshotCreateParams = new SnapDrive.Nsf.Interfaces.SnapshotCreateParams();

                // The params object is attached before it is filled, so writes through
                // snapshotCreateParams and through createSnapshotRequest.SnapshotCreateParams
                // reach the same object.
                createSnapshotRequest.SnapshotCreateParams = snapshotCreateParams;

                snapshotCreateParams.StorageResources = pAccessPoints;

                // strSnapshot is sent unchanged; no check for null or empty is made here.
                createSnapshotRequest.SnapshotCreateParams.SnapshotName = strSnapshot;



                // The Specified flag below is always set, so a false bFailOneAbort is sent
                // explicitly rather than left out.
                createSnapshotRequest.SnapshotCreateParams.DeleteAllOnOneFailure = bFailOneAbort;

                createSnapshotRequest.SnapshotCreateParams.DeleteAllOnOneFailureSpecified = true;



                // Mirror update is requested only when asked for; otherwise UpdateSnapmirror keeps
                // its default and its Specified flag stays unset.
                if (bUpdateMirror)

                {

                    createSnapshotRequest.SnapshotCreateParams.UpdateSnapmirrorSpecified = true;

                    createSnapshotRequest.SnapshotCreateParams.UpdateSnapmirror = true;

                }



                SnapDrive.Nsf.Interfaces.SDSnapshotCreateResponse createSnapshotResponse = null;



                try

                {

                    // Inside the inner try, so when proxy creation fails the finally still
                    // releases the access points and disposes the request.
                    if (false == InitSDSnapShotClient(ref m_proxy))

                        return false;

                    // Faults the service throws as FaultException of SDMessage land in the first
                    // catch below; other faults and channel errors go to the next two.
                    createSnapshotResponse = m_proxy.SDSnapshotCreate(createSnapshotRequest);

                    // A non-zero SDError is reported, but processing still continues. Success is
                    // then decided only by whether SnapshotsCreated is present.
                    if (createSnapshotResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("Snapshot creation failed.");



                        // Wraps the reply's message in a fault object without throwing it, so
                        // DisplayErrorMessage can show it through the same overload as a thrown
                        // service fault.
                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                            createSnapshotResponse.Message,

                            createSnapshotResponse.Message.Message);

                        DisplayErrorMessage(fe);



                    }



                    // Returns true whenever the service listed created snapshots, even if that
                    // list is empty.
                    if (createSnapshotResponse.SnapshotsCreated != null)

                    {

                        // A caller-supplied list is appended to, not cleared, so names from
                        // earlier calls stay in it.
                        if (pSnapLUNList == null)

                        {

                            pSnapLUNList = new List<string>();

                            if (pSnapLUNList == null)

                            {

                                NotifyClientEvent("Out of memory, null pointer.");

                                return false;

                            }



                        }



                        SnapDrive.Nsf.Interfaces.SnapshotLocator[] ssLocators = createSnapshotResponse.SnapshotsCreated;



                        // Example: three locators where the second has no AccessPoint add two
                        // names to pSnapLUNList.
                        for (int i = 0; i < ssLocators.Length; i++)

                        {

                            SnapDrive.Nsf.Interfaces.SnapshotLocator ssLoc = ssLocators[i];

                            // Locators without a resource name are skipped, so pSnapLUNList can
                            // have fewer entries than pLUNList.
                            if ((ssLoc != null) &&

                                (ssLoc.AccessPoint != null) &&

                                (ssLoc.AccessPoint.ResourceName != null))

                            {

                                pSnapLUNList.Add(ssLoc.AccessPoint.ResourceName);

                            }

                        }



                        return true;

                    }



                    // Reached when the service returned no SnapshotsCreated array, whatever
                    // SDError said.
                    return false;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    // The catches only report; control then leaves the try and ends at the final
                    // return false.
                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    // Only this generic catch also calls NotifyClientException, tagged with the
                    // method label.
                    DisplayErrorMessage("SDAPI create snapshot exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    // note: don't delete pLUNList -- that's up to the caller.

                    // Delete the virtual layer resource

                    DeleteSDStorageResource(pLUNList, ref pAccessPoints);



                    // Disposed only when the request type implements IDisposable; otherwise the
                    // as-cast yields null and nothing happens.
                    if (createSnapshotRequest != null)

                    {

                        IDisposable disposalScr = createSnapshotRequest as IDisposable;

                        if (disposalScr != null)

                            disposalScr.Dispose();

                        createSnapshotRequest = null;

                    }

                }

            }



            catch (Exception ex)

            {

                // Catches failures outside the inner try, such as an exception from the conversion
                // or from building the request.
                DisplayErrorMessage("SnapManager Exception", "Failed to create snapshot.", ex);

                NotifyClientException(str, ex);

            }



            // All failure paths end here; true is returned only from inside the SnapshotsCreated
            // branch.
            return false;

        }



        /// <summary>

        /// Delete a snapshot for the lun(s) specified

        /// </summary>

        /// <param name="pLUNList">List of luns for which the snapshot is to be deleted</param>

        /// <param name="strSnapshot">Snapshot name</param>

        /// <param name="bFailOneAbort">When true, will cause SDAPI to abort any group action if there

        /// are problems with any individual action.</param>

        /// <returns></returns>

        public bool DeleteSDSnapshot(List<string> pLUNList, string strSnapshot, bool bFailOneAbort)

        {

            /* Step 1: Convert LUN Name to SDStorageResource */



            SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;



            string str = "SmSDBroker::CSmSDSnapShot::DeleteSDSnapshot";



            try

            {

                pAccessPoints = null;

                bool bTemp = false;

                // The access points are built once and passed to whichever delete path is chosen;
                // the finally below releases them with the same pLUNList on every exit.
                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref bTemp);



                /* Step 2: Delete Snapshot */

                bool bRet = false;

                // bTemp is set by the conversion, and decides between one batch request and one
                // request per access point.
                if (bTemp) // for consistency group

                {

                    // One request covers every access point and carries bFailOneAbort.
                    bRet = SDSnapshotsDelete(pAccessPoints, strSnapshot, bFailOneAbort);

                }

                else  //clustered ontap cannot be part of consistency group

                {

                    // bFailOneAbort is not passed on; each access point is deleted by its own
                    // request, and the result is true only if all of them succeed.
                    bRet = SDSnapshotDelete(pAccessPoints, strSnapshot);

                }



                // Each delete path reports its own errors, so this only returns its result.
                return bRet;

            }

            catch (Exception ex)

            {

                // Exceptions from the conversion, or escaping a delete path, end here and the
                // method returns false.
                DisplayErrorMessage("SnapManager Exception", "Failed to delete snapshot.", ex);

                NotifyClientException(str, ex);

            }

            finally

            {

                /*cleanup*/

                DeleteSDStorageResource(pLUNList, ref pAccessPoints);

            }



            return false;

        }



        /// <summary>
        /// Deletes one named snapshot from every given access point in a single batch request. The
        /// result is true only when the service returns per-item results and none of them carries
        /// an error code other than 0 or 1.
        /// </summary>
        public bool SDSnapshotsDelete(SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints, string strSnapshot,

                                        bool bFailOneAbort)
        {

            string str = "SmSDBroker::CSmSDSnapShot::SDSnapshotsDelete";



            /* Step 2: Delete Snapshots*/

            SnapDrive.Nsf.Interfaces.SDSnapshotsDeleteRequest snapshotsDeleteRequest = new SnapDrive.Nsf.Interfaces.SDSnapshotsDeleteRequest();

            snapshotsDeleteRequest.bAbortOnError = bFailOneAbort;

            // Concurrency level 0 is sent unchanged to the service, as in
            // SDDeleteSnapshotByItsLocator.
            snapshotsDeleteRequest.iConcurrencyLevel = 0; 



            List<SnapDrive.Nsf.Interfaces.SnapshotDeleteParam> snapParamList = new List<SnapDrive.Nsf.Interfaces.SnapshotDeleteParam>();



            // One delete parameter per access point, all sharing the same snapshot name.
            for (int i = 0; i < pAccessPoints.Length; i++)

            {

                SnapDrive.Nsf.Interfaces.SDStorageResource AccPoint = pAccessPoints[i];

                

                // Each parameter gets its own locator object, so the entries share only the name
                // string and the access point reference.
                SnapDrive.Nsf.Interfaces.SnapshotDeleteParam param = new SnapDrive.Nsf.Interfaces.SnapshotDeleteParam();

                param.SnapshotLocator = new SnapDrive.Nsf.Interfaces.SnapshotLocator();

                param.SnapshotLocator.SnapshotName = strSnapshot;

                param.SnapshotLocator.AccessPoint = AccPoint;



                snapParamList.Add(param);



            }



            // Example: two access points and snapshot s1 give two parameters, both naming s1, one
            // locator per access point.
            snapshotsDeleteRequest.inParams = snapParamList.ToArray();



            try

            {

                SnapDrive.Nsf.Interfaces.SDSnapshotsDeleteResponse snapshotsDeleteResponse;



                // A failed proxy init returns false before anything is sent; the finally still
                // disposes the request.
                if (false == InitSDSnapShotClient(ref m_proxy))

                    return false;

                snapshotsDeleteResponse = m_proxy.SDSnapshotsDelete(snapshotsDeleteRequest);

                // Starts true and is only cleared, so results whose entries or messages are null
                // count as success.
                bool bRet = true;



                SnapDrive.Nsf.Interfaces.SnapshotDeleteResult[] postDeleteResult =

                    snapshotsDeleteResponse.deleteResults;



                // A response with no per-snapshot results counts as failure, even though no error
                // was reported.
                if (postDeleteResult != null && postDeleteResult.Length > 0)

                {

                    // Example: results with codes 0, 1 and 5 leave bRet false because of the 5;
                    // the 0 and the 1 pass.
                    foreach(SnapDrive.Nsf.Interfaces.SnapshotDeleteResult sdr in postDeleteResult)

                    {

                        // Result code 1 is accepted alongside 0, so entries with that code do not
                        // fail the batch.
                        if (sdr != null && sdr.Message != null && sdr.Message.SDError != 0 && sdr.Message.SDError != 1)

                        {

                            bRet = false;



                            // Text and numeric code are reported only when the message has text; a
                            // failure without text still clears bRet but reports nothing.
                            if (!string.IsNullOrEmpty(sdr.Message.Message))

                            {

                                NotifyClientEvent(sdr.Message.Message);

                                NotifyClientEvent(sdr.Message.SDError.ToString());

                            }

                        }

                    }



                    return bRet;

                }



                // Reached when deleteResults is null or empty.
                return false;

            }

            catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

            {

                DisplayErrorMessage(fe);

            }

            catch (FaultException se)

            {

                DisplayErrorMessage("SDAPI Fault Exception", se);

            }

            catch (CommunicationException ce)

            {

                DisplayErrorMessage("SnapDrive Communication Error", ce);

            }

            catch (Exception e)

            {

                DisplayErrorMessage("SDAPI SDSnapshotsDelete exception", e);

                NotifyClientException(str, e);

            }

            finally

            {

                // The request is created before the try, so the finally has an object to dispose
                // on every path, including the early return.
                if (snapshotsDeleteRequest != null)

                {

                    IDisposable disposalSdsdr = snapshotsDeleteRequest as IDisposable;

                    if (disposalSdsdr != null)

                        disposalSdsdr.Dispose();

                }

            }



            // Reached only after a caught exception.
            return false;

        }





        /// <summary>
        /// Deletes the snapshot from one access point at a time through m_pDelProxy, sending a
        /// separate single-delete request for each.
        /// </summary>
        public bool SDSnapshotDelete(SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints, string strSnapshot)

        {

            /* use single deletion in cDOT for each access point */

            bool bRetAll = true;



            // Each access point is deleted separately, and the result is the AND of all of them. A
            // caught exception for one access point sets bRetAll to false, and the loop moves
            // on to the next.
            foreach (SnapDrive.Nsf.Interfaces.SDStorageResource AccPoint in pAccessPoints)

            {

                // A new request and parameter are built for each access point, so each request
                // carries exactly one locator.
                SnapDrive.Nsf.Interfaces.SDSnapshotDeleteRequest snapshotDeleteRequest = new SnapDrive.Nsf.Interfaces.SDSnapshotDeleteRequest();

                SnapDrive.Nsf.Interfaces.SnapshotDeleteParam param = new SnapDrive.Nsf.Interfaces.SnapshotDeleteParam();

                param.SnapshotLocator = new SnapDrive.Nsf.Interfaces.SnapshotLocator();

                param.SnapshotLocator.SnapshotName = strSnapshot;

                // The access point object is shared with pAccessPoints, not copied.
                param.SnapshotLocator.AccessPoint = AccPoint;

                // bSnapShotNoError is set so the single-delete request runs in its no-error mode
                // for each access point.
                param.bSnapShotNoErrorSpecified = true;

                param.bSnapShotNoError = true;

                snapshotDeleteRequest.SnapshotDeleteParams = param;



                string strError = "SmSDBroker::CSmSDSnapShot::SDSnapshotDelete";



                try

                {

                    // A proxy init failure returns false at once, skipping the remaining access
                    // points.
                    if (false == InitSDSnapShotClient2(ref m_pDelProxy))

                        return false;

                    // A null reply throws on the Message read below; the generic catch then clears
                    // bRetAll and the loop goes on.
                    SnapDrive.Nsf.Interfaces.SDSnapshotDeleteResponse snapshotDeleteResponse = m_pDelProxy.SDSnapshotDelete(snapshotDeleteRequest);



                    // check whether all has succeeded, or, at least return true only upon success

                    SnapDrive.Nsf.Interfaces.SDMessage responseMessage = snapshotDeleteResponse.Message;



                    int ivalue;

                    // Only an explicit SDError of 0 counts as success. A missing message counts as
                    // failure.
                    if (responseMessage != null && responseMessage.SDError == 0)

                        ivalue = 1;

                    else

                        ivalue = 0;



                    // Convert.ToBoolean maps 1 to true and 0 to false, so bRet equals the check
                    // above.
                    bool bRet = Convert.ToBoolean(ivalue);

                    if (!bRet)

                    {

                        responseMessage = snapshotDeleteResponse.Message;

                        if (responseMessage != null && !string.IsNullOrEmpty(responseMessage.Message))

                        {

                            // Only the message text is reported here, not the numeric code, unlike
                            // the batch path.
                            NotifyClientEvent(snapshotDeleteResponse.Message.Message);

                        }

                    }

                    // The non-short-circuit & keeps bRetAll false once any access point has
                    // failed.
                    bRetAll = bRet & bRetAll;

                }



                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    bRetAll = false;

                    // Passes false to DisplayErrorMessage, as SDSnapMirrorUpdate does for its
                    // per-item faults, then the loop continues with the next access point.
                    DisplayErrorMessage(fe, false);

                }



                catch (FaultException se)

                {

                    bRetAll = false;

                    string fException = "SDAPI Fault Exception";

                    DisplayErrorMessage(fException, se, false);

                }



                catch (CommunicationException ce)

                {

                    bRetAll = false;

                    // This catch uses the overload without the trailing flag, unlike the two fault
                    // catches above it.
                    DisplayErrorMessage("SnapDrive Communication Error", ce);



                }



                catch (Exception e)

                {

                    // The generic catch also reports through NotifyClientException with the method
                    // label.
                    bRetAll = false;

                    DisplayErrorMessage("SDAPI SDSnapshotDelete exception", e);

                    NotifyClientException(strError, e);

                }

            }



            // An empty pAccessPoints array skips the loop and returns true without any request.
            return bRetAll;

        }



        /// <summary>

        /// 

        /// Use SDSnapshotListInfo

        /// 

        /// </summary>

        /// <param name="pLUNList">Enumerator list will be of this resource</param>

        /// <param name="pSnapList">List of resources corresponding to the luns snapshotted</param>

        /// <returns></returns>

        public bool EnumSDSnapshotOneResource(  List<string> pLUNList,

                                                ref List<string> pSnapList)

        {

            string str = "SmSDBroker::CSmSDSnapShot::EnumSDSnapshotOneResource";

            SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;



            try

            {

                pAccessPoints = null;

                bool bTemp = false;

                // The converted access points go back to DeleteSDStorageResource in the inner
                // finally with the same pLUNList.
                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref bTemp);



                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest enumSnapshotRequest =

                    new SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest();

                // Only the first converted resource is listed. Extra LUNs in pLUNList are
                // converted but ignored.
                enumSnapshotRequest.StorageResource = pAccessPoints[0];



                // If the conversion produced no access points, the indexing above has already
                // thrown to the outer catch, and the method returns false.
                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoResponse enumSnapshotResponse = null;



                try

                {

                    // Listing goes through the discovery proxy, not m_proxy; a failed init returns
                    // false after the finally has run.
                    if (false == InitSDDiscoverClient(ref m_pDiscoverProxy))

                        return false;

                    enumSnapshotResponse = m_pDiscoverProxy.SDDiscoverySnapshotListInfo(enumSnapshotRequest);



                    // A non-zero code is reported through a fault object that is never thrown;
                    // processing continues to the Snapshots check.
                    if (enumSnapshotResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("Snapshot enumeration failed.");



                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                                         enumSnapshotResponse.Message,

                                         enumSnapshotResponse.Message.Message);

                        DisplayErrorMessage(fe);



                    }



                    // As with create, the result depends on whether Snapshots is present, not on
                    // SDError.
                    if (enumSnapshotResponse.Snapshots != null)

                    {

                        if (pSnapList == null)

                        {

                            // A null pSnapList gets a new list; a supplied list is appended to, as
                            // in CreateSDSnapshot.
                            pSnapList = new List<string>();

                            if (pSnapList == null)

                            {

                                NotifyClientEvent("Out of memory, null pointer.");

                                return false;

                            }



                        }



                        SnapDrive.Nsf.Interfaces.SDStorageSnapshot[] ssRefLocators = enumSnapshotResponse.Snapshots;



                        // Example: five listed snapshots append five names in the service's order,
                        // skipping entries whose name is null.
                        for (int i = 0; i < ssRefLocators.Length; i++)

                        {

                            SnapDrive.Nsf.Interfaces.SDStorageSnapshot ssLoc = ssRefLocators[i];

                            // Only a null entry is guarded here. Snapshot itself is dereferenced
                            // without a check.
                            if ((ssLoc != null) &&

                                (ssLoc.Snapshot.SnapshotName != null))

                            {

                                pSnapList.Add(ssLoc.Snapshot.SnapshotName);

                            }

                        }



                        // An empty Snapshots array still returns true, with nothing added.
                        return true;

                    }



                    return false;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI enum snapshot exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    /*cleanup*/

                    DeleteSDStorageResource(pLUNList, ref pAccessPoints);



                    // The request is disposed even after an early return for a failed proxy init.
                    if (enumSnapshotRequest != null)

                    {

                        IDisposable disposalReq = enumSnapshotRequest as IDisposable;

                        if (disposalReq != null)

                            disposalReq.Dispose();

                        enumSnapshotRequest = null;

                    }

                }

            }

            catch (Exception ex)

            {

                DisplayErrorMessage("SnapManager Exception", "Failed to enum snapshot.", ex);

                NotifyClientException(str, ex);

            }

            return false;



        }



        /// <summary>
        /// Restores files from secondary snapshots. Each inner list of pFileList becomes one
        /// parameter set: its names are converted to access points, and every access point gets a
        /// locator copied from the pVolList entry at the same index. All sets go to the service in
        /// one request, and success is decided only by SDError.
        /// </summary>
        public bool RestoreSDSecondarySnapshot(List<SmSnapshotLocator> pVolList,

                                                 List<List<string>> pFileList,

                                                bool bForceRestore)

        {

            string str = "SmSDBroker::CSmSDSnapShot::RestoreSDSecondarySnapshot";

            try

            {

                //Step 0:

                SnapDrive.Nsf.Interfaces.SDSnapshotRestoreRequest1 restoreSnapshotRequest =

                    new SnapDrive.Nsf.Interfaces.SDSnapshotRestoreRequest1();



                List<SnapDrive.Nsf.Interfaces.SnapshotRestoreParam1> params1 =

                    new List<SnapDrive.Nsf.Interfaces.SnapshotRestoreParam1>();



                // pFileList and pVolList are paired by index, so pVolList needs at least as many
                // entries as pFileList.
                for (int ii = 0; ii < pFileList.Count; ii++)

                {

                    // Example: groups of three files and one file with two locators give two
                    // parameter sets, holding three locators and one locator.
                    List<string> strList = pFileList[ii];



                    SmSnapshotLocator svl = pVolList[ii];



                    SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;



                    bool bTemp = false;

                    // The true flag differs from the other callers, which pass false. Its meaning
                    // lies in ConvertToSDStorageResource.
                    ConvertToSDStorageResource(strList, ref pAccessPoints, null, true, ref bTemp);



                    SnapDrive.Nsf.Interfaces.SnapshotRestoreParam1 restoreSnapshotParams1 =

                        new SnapDrive.Nsf.Interfaces.SnapshotRestoreParam1();



                    List<SnapDrive.Nsf.Interfaces.SnapshotLocator> snapshotsList =

                        new List<SnapDrive.Nsf.Interfaces.SnapshotLocator>();



                    // Each file resource in this group gets its own locator, copied from the same
                    // secondary snapshot svl.
                    foreach (SnapDrive.Nsf.Interfaces.SDStorageResource AccPoint in pAccessPoints)

                    {

                        SnapDrive.Nsf.Interfaces.SnapshotLocator snapshotLocator =

                            new SnapDrive.Nsf.Interfaces.SnapshotLocator();



                        // Name, system, volume and version UUID come from svl; the locator's
                        // AccessPoint stays unset, and the access points travel in
                        // StorageResources instead.
                        snapshotLocator.SnapshotName = svl.SnapshotName;



                        snapshotLocator.StorageSystemName = svl.StorageSystemName;



                        snapshotLocator.StorageVolumeName = svl.StorageVolumeName;



                        snapshotLocator.VersionUuid = svl.VersionUuid;



                        snapshotsList.Add(snapshotLocator);



                    }



                    // StorageResources and Snapshots have equal length, since one locator was
                    // added per access point.
                    restoreSnapshotParams1.StorageResources = pAccessPoints;



                    restoreSnapshotParams1.Snapshots = snapshotsList.ToArray();



                    restoreSnapshotParams1.ForceRestore = bForceRestore;

                    // The force flag is marked as specified only when it is true, so false is left
                    // to the service default.
                    restoreSnapshotParams1.ForceRestoreSpecified = bForceRestore;



                    // Restores here are always file-level and never volume-based.
                    restoreSnapshotParams1.VolumeBasedRestore = SnapDrive.Nsf.Interfaces.VolumeBasedRestore1.Disabled;



                    restoreSnapshotParams1.FileLevelRestore = SnapDrive.Nsf.Interfaces.FileLevelRestore.Enabled;

                    restoreSnapshotParams1.FileLevelRestoreSpecified = true;



                    params1.Add(restoreSnapshotParams1);



                }



                // An empty pFileList sends a request with an empty parameter array.
                restoreSnapshotRequest.SnapshotRestoreParams = params1.ToArray();



                SnapDrive.Nsf.Interfaces.SDSnapshotRestoreResponse1 restoreSnapshotResponse = null;



                try

                {

                    // A failed proxy init returns false before the request is sent.
                    if (false == InitSDSnapShotClient(ref m_proxy))

                        return false;

                    restoreSnapshotResponse = m_proxy.SDSnapshotRestore(restoreSnapshotRequest);



                    // Unlike create and mount, a non-zero SDError ends the call with false at
                    // once.
                    if (restoreSnapshotResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("Snapshot restore failed.");



                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                                         restoreSnapshotResponse.Message,

                                         restoreSnapshotResponse.Message.Message);

                        DisplayErrorMessage(fe);

                        return false;

                    }



                    // Success rests on SDError alone; no other part of the reply is read.
                    NotifyClientEvent("Snapshot restore completed successfully.");

                    return true;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI restore snapshot exception", e);

                    NotifyClientException(str, e);

                }

            }

            catch (Exception ex)

            {

                // Also catches exceptions from building the parameters, such as an index past the
                // end of pVolList when it is shorter than pFileList.
                DisplayErrorMessage("SnapManager Exception", "Failed to restore snapshot.", ex);

                NotifyClientException(str, ex);

            }



            return false;

        }





        /// <summary>

        /// Mount a previously taken snapshot for the lun(s) specified

        /// </summary>

        /// <param name="pLUNList">Snapshot will be mounted for this lun</param>

        /// <param name="strSnapshot">Snapshot name</param>

        /// <param name="bUseDrvLetterIfAvail">Yet to document</param>

        /// <param name="strMountPointDir">Mount point directory. If no value is provided

        ///         by the caller, the mount will be done on the volume level, provided that 

        ///         the volume has a drive letter</param>

        /// <param name="pNewLUNList">Gets filled up with the mounted lun(s) info</param>

        /// <returns></returns>

        public bool MountSDSnapshot(List<string> pLUNList,

            string strSnapshot,

            bool bUseDrvLetterIfAvail,

            string strMountPointDir,

            string strHost,

            string strMirrDestFiler,

            string strMirrDestVol,

            bool bShare,

            string strClusterGroup,



            ref List<string> pNewLUNList,

            bool bIgnoreLicense)

        {

            SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;

            string str = "SmSDBroker::CSmSDSnapShot::MountSDSnapshot";



            try

            {

                pAccessPoints = null;

                bool bTemp = false;

                // Access points are converted once for the whole mount and released in the inner
                // finally with the same pLUNList.
                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref bTemp);



                /* Step 2: Mount Snapshot */

                SnapDrive.Nsf.Interfaces.SDSnapshotConnectRequest1 connectSnapshotRequest =

                    new SnapDrive.Nsf.Interfaces.SDSnapshotConnectRequest1();

                // Created up front so the loop and the flag settings below can write straight into
                // it.
                connectSnapshotRequest.SnapshotConnectParams = new SnapDrive.Nsf.Interfaces.SnapshotConnectParams1();



                // Example: with three access points where only the second is a
                // StorageSystemVolume, the flag is true after the loop and the clone-volume branch
                // is taken.
                bool fCLBSpecified = false;

                List<SnapDrive.Nsf.Interfaces.SnapshotLocator> snapshotsList =

                    new List<SnapDrive.Nsf.Interfaces.SnapshotLocator>();

                foreach (SnapDrive.Nsf.Interfaces.SDStorageResource AccPoint in pAccessPoints)

                {

                    // If any access point is a storage-system volume, the request becomes a
                    // clone-volume connect. Mount mapping options are then skipped in favour of a
                    // clone name prefix.
                    fCLBSpecified |= (AccPoint.ResourceType ==

                        SnapDrive.Nsf.Interfaces.ResourceType.StorageSystemVolume);



                    SnapDrive.Nsf.Interfaces.SnapshotLocator snapshotLocator =

                        new SnapDrive.Nsf.Interfaces.SnapshotLocator();



                    snapshotLocator.SnapshotName = strSnapshot;

                    // One progress message goes out per access point, each naming the same
                    // snapshot.
                    NotifyClientEvent("Mounting snapshot: " + snapshotLocator.SnapshotName, false);

                    snapshotLocator.AccessPoint = AccPoint;

                    // A missing destination filer is sent as an empty string, never null; the
                    // destination volume below follows the same rule.
                    if (!string.IsNullOrEmpty(strMirrDestFiler))

                    {

                        snapshotLocator.StorageSystemName = strMirrDestFiler;

                    }

                    else

                    {

                        snapshotLocator.StorageSystemName = "";

                    }



                    if (!string.IsNullOrEmpty(strMirrDestVol))

                    {

                        snapshotLocator.StorageVolumeName = strMirrDestVol;

                    }

                    else

                    {

                        snapshotLocator.StorageVolumeName = "";

                    }



                    snapshotsList.Add(snapshotLocator);

                }





                // One locator per access point, all with the same snapshot name and destination
                // names.
                connectSnapshotRequest.SnapshotConnectParams.SnapshotToConnect =

                    snapshotsList.ToArray();



                // strHost is sent as given; a null host leaves RemoteHostName null.
                connectSnapshotRequest.SnapshotConnectParams.RemoteHostName = strHost;



                // The mirror-destination flag needs both the destination filer and the destination
                // volume. A locator may still carry only one of them from the assignments above.
                if (!string.IsNullOrEmpty(strMirrDestFiler) && !string.IsNullOrEmpty(strMirrDestVol))  //mounter lun from snapmirror copy

                {

                    connectSnapshotRequest.SnapshotConnectParams.SnapMirrorDestination = true;

                    connectSnapshotRequest.SnapshotConnectParams.SnapMirrorDestinationSpecified = true;



                }



                if (!fCLBSpecified)

                {

                    // AutoName follows bUseDrvLetterIfAvail, and its Specified flag is always set
                    // on this path, so false is sent explicitly.
                    connectSnapshotRequest.SnapshotConnectParams.AutoName = bUseDrvLetterIfAvail;

                    connectSnapshotRequest.SnapshotConnectParams.AutoNameSpecified = true;



                    // The clone level is fixed at Child for every mount that is not a volume
                    // clone.
                    connectSnapshotRequest.SnapshotConnectParams.CloneLevel = SnapDrive.Nsf.Interfaces.CloneLevel.Child;

                    connectSnapshotRequest.SnapshotConnectParams.CloneLevelSpecified = true;



                    // Shared follows bShare with its Specified flag always set, so a false value
                    // is sent explicitly.
                    connectSnapshotRequest.SnapshotConnectParams.Shared = bShare;

                    connectSnapshotRequest.SnapshotConnectParams.SharedSpecified = true;



                    List<SnapDrive.Nsf.Interfaces.StorageResourceMapping1> storageResourceMappingList =

                        new List<SnapDrive.Nsf.Interfaces.StorageResourceMapping1>();

                    SnapDrive.Nsf.Interfaces.StorageResourceMapping1 myStageRes =

                        new SnapDrive.Nsf.Interfaces.StorageResourceMapping1();



                    // A cluster group is attached only to shared mounts.
                    if (bShare && !string.IsNullOrEmpty(strClusterGroup))

                    {

                        myStageRes.ClusterGroupName = strClusterGroup;

                    }



                    // A single mapping is built from the first access point only, and
                    // strMountPointDir is its new name.
                    myStageRes.OriginalStorageResource = pAccessPoints[0];



                    myStageRes.NewStorageResource =

                        new SnapDrive.Nsf.Interfaces.SDStorageResource();

                    // An empty strMountPointDir is sent as an empty new resource name with type
                    // Undefined.
                    myStageRes.NewStorageResource.ResourceName = strMountPointDir;

                    myStageRes.NewStorageResource.ResourceType =

                        SnapDrive.Nsf.Interfaces.ResourceType.Undefined;

                    // The mapping's Shared flag repeats the request-level bShare.
                    myStageRes.Shared = bShare;

                    myStageRes.SharedSpecified = true;



                    storageResourceMappingList.Add(myStageRes);



                    connectSnapshotRequest.SnapshotConnectParams.StorageResourceMappings =

                        storageResourceMappingList.ToArray();



                }



                // create a clone volume

                else

                {

                    // In the volume case strMountPointDir becomes the clone name prefix, and none
                    // of the mapping, auto-name, clone-level or shared fields are set.
                    connectSnapshotRequest.SnapshotConnectParams.PrefixForVolumeCloneName = strMountPointDir;

                }





                // ignore clone license

                connectSnapshotRequest.SnapshotConnectParams.IgnoreCloneLicenseSpecified = bIgnoreLicense;

                // Specified follows the value, so a false bIgnoreLicense is left unsent, like
                // ForceRestore in the restore call.
                connectSnapshotRequest.SnapshotConnectParams.IgnoreCloneLicense = bIgnoreLicense;





                SnapDrive.Nsf.Interfaces.SDSnapshotConnectResponse1 connectSnapshotResponse = null;



                try

                {

                    // Inside the inner try, so the access points are released and the request
                    // disposed even when proxy creation fails.
                    if (false == InitSDSnapShotClient(ref m_proxy))

                        return false;

                    connectSnapshotResponse = m_proxy.SDSnapshotConnect(connectSnapshotRequest);



                    if (connectSnapshotResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("Snapshot mount failed.");



                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe =

                        new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                            connectSnapshotResponse.Message,

                            connectSnapshotResponse.Message.Message);

                        // Reports the error and carries on; the ConnectedResources check below
                        // still decides the result.
                        DisplayErrorMessage(fe);

                    }



                    // Success needs ConnectedResources to be present. A response without it falls
                    // through to return false.
                    if (connectSnapshotResponse.ConnectedResources != null)

                    {

                        if (pNewLUNList == null)

                        {

                            // A null pNewLUNList gets a new list; a supplied list is appended to.
                            pNewLUNList = new List<string>();

                            if (pNewLUNList == null)

                            {

                                NotifyClientEvent("Out of memory, null pointer.");

                                return false;

                            }

                        }



                        SnapDrive.Nsf.Interfaces.ConnectedResource1[] ssResources =

                            connectSnapshotResponse.ConnectedResources;



                        for (int i = 0; i < ssResources.Length; i++)

                        {

                            SnapDrive.Nsf.Interfaces.ConnectedResource1 r = ssResources[i];



                            // Resources without a mapping are skipped, so pNewLUNList holds only
                            // mapped mount names.
                            if (r.StorageResourceMapping == null)

                            { continue; }



                            // A null ResourceName is skipped, so pNewLUNList can end up shorter
                            // than ConnectedResources.
                            if (r.StorageResourceMapping.NewStorageResource.ResourceName != null)

                            {

                                pNewLUNList.Add(r.StorageResourceMapping.NewStorageResource.ResourceName);

                            }

                        }



                        // True even when no resource had a mapping and nothing was added.
                        NotifyClientEvent("Snapshot mount completed successfully.");

                        return true;

                    }

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI mount snapshot exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    /*cleanup*/

                    DeleteSDStorageResource(pLUNList, ref pAccessPoints);



                    if (connectSnapshotRequest != null)

                    {

                        IDisposable disposalReq = connectSnapshotRequest as IDisposable;

                        if (disposalReq != null)

                            disposalReq.Dispose();

                        connectSnapshotRequest = null;

                    }

                }

            }

            catch (Exception ex)

            {

                DisplayErrorMessage("SnapManager Exception", "Failed to mount snapshot.", ex);

                NotifyClientException(str, ex);

            }

            // Reached after any caught exception, or when the reply had no ConnectedResources.
            return false;

        }



        /// <summary>

        /// Dismount a snapshot from the mount point. After this call the snapshot will no longer

        /// be accessible via the mount point.

        /// </summary>

        /// <param name="pLUNList">Snapshot will be dismounted for this lun</param>

        /// <param name="strSnapshot">Snapshot name</param>

        /// <returns></returns>

        public int DismountSDSnapshot(List<string> pLUNList,

                                        string strSnapshot,

                                        bool bIsUNC,

                                        bool bShare,

                                        bool bForceDisconnect)

        {

            // Results are integers: 0 on success, 0xC0041071 when the service reports an error,
            // and 0x80004005 for every other failure, including a failed proxy init and any caught
            // exception.
            SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;



            string str = "SmSDBroker::CSmSDSnapShot::DismountSDSnapshot";



            try

            {

                pAccessPoints = null;

                bool bTemp = false;



                string str1;



                // For UNC paths the snapshot name is not passed to the conversion. Shared and
                // force flags are then also left unset below.
                if (bIsUNC)

                {

                    str1 = null;

                }

                else

                {

                    str1 = strSnapshot;

                }

                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, str1, false, ref  bTemp);



                //Step 1:

                SnapDrive.Nsf.Interfaces.SDSnapshotDisconnectRequest1 disconnectSnapshotRequest =

                    new SnapDrive.Nsf.Interfaces.SDSnapshotDisconnectRequest1();

                // One disconnect request covers every access point.
                disconnectSnapshotRequest.StorageResources = pAccessPoints;



                // not UNC path

                 if (!bIsUNC)

                 {

                 // Shared and ForceDisconnect are set without any Specified flags, unlike the
                 // fields of the connect request.
                 disconnectSnapshotRequest.Shared = bShare;

                 disconnectSnapshotRequest.ForceDisconnect = bForceDisconnect;

                 }



                SnapDrive.Nsf.Interfaces.SDSnapshotDisconnectResponse1 disconnectSnapshotResponse = null;



                try

                {

                    // A failed proxy init maps to the general failure code; the finally still
                    // releases the access points.
                    if (false == InitSDSnapShotClient(ref m_proxy))

                        return unchecked((int)0x80004005);



                    // Reply faults and channel errors end in the catches below, which fall through
                    // to the general failure code.
                    disconnectSnapshotResponse = m_proxy.SDSnapshotDisconnect(disconnectSnapshotRequest);



                    if (disconnectSnapshotResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("Snapshot dismount failed.");



                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe =

                         new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                         disconnectSnapshotResponse.Message,

                         disconnectSnapshotResponse.Message.Message);

                        DisplayErrorMessage(fe);



                        // A separate code tells a service-reported dismount failure apart from a
                        // local failure.
                        return unchecked((int)0xC0041071);

                    }



                    NotifyClientEvent("LUN/share backed by snapshot is dismounted successfully.");

                    // Success needs only SDError 0; nothing else in the reply is read.
                    return 0; //SUCCESS

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI mount snapshot exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    /*cleanup*/

                    DeleteSDStorageResource(pLUNList, ref pAccessPoints);



                    if (disconnectSnapshotRequest != null)

                    {

                        IDisposable disposalReq = disconnectSnapshotRequest as IDisposable;

                        if (disposalReq != null)

                            disposalReq.Dispose();

                        disconnectSnapshotRequest = null;

                    }

                }

            }

            catch (Exception ex)

            {

                DisplayErrorMessage("SnapManager Exception", "Failed to mount snapshot.", ex);

                NotifyClientException(str, ex);

            }



            // Every caught exception ends here with the general failure code, so the value alone
            // does not tell a channel error from another failure.
            return unchecked((int)0x80004005);



        }



        /// <summary>

        /// Renames the specified snapshot for a lun

        /// </summary>

        /// <param name="pLUNList">Lun for which snapshot is to be renamed</param>

        /// <param name="strOldSnapshot">Old snapshot name</param>

        /// <param name="strNewSnapshot">New snapshot name</param>

        /// <returns></returns>

        public bool RenameSDSnapShot2(List<string> pLUNList,

                                        string strOldSnapshot,

                                        string strNewSnapshot)

        {

            SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;

            string str = "SmSDBroker::CSmSDSnapShot::RenameSDSnapShot2";

            try

            {

                pAccessPoints = null;

                bool bTemp = false;

                // Access points are released in the inner finally with the same pLUNList, even
                // when proxy creation fails.
                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref bTemp);



                //Step 1:



                SnapDrive.Nsf.Interfaces.SDSnapshotsRenameRequest renameSnapshotsRequest = new SnapDrive.Nsf.Interfaces.SDSnapshotsRenameRequest();



                List<SnapDrive.Nsf.Interfaces.SnapshotRenameParams> renameList = new List<SnapDrive.Nsf.Interfaces.SnapshotRenameParams>();



                // Every access point gets a rename parameter with the same old and new names.
                foreach (SnapDrive.Nsf.Interfaces.SDStorageResource AccPoint in pAccessPoints)

                {

                    // Example: two access points, old name a and new name b give two parameters,
                    // each renaming a to b on its own access point.
                    SnapDrive.Nsf.Interfaces.SnapshotRenameParams renameSnapshotParams = new SnapDrive.Nsf.Interfaces.SnapshotRenameParams();



                    renameSnapshotParams.OldSnapshot =

                        new SnapDrive.Nsf.Interfaces.SnapshotLocator();

                    renameSnapshotParams.OldSnapshot.SnapshotName = strOldSnapshot;

                    renameSnapshotParams.OldSnapshot.AccessPoint = AccPoint;

                    renameSnapshotParams.NewSnapshotName = strNewSnapshot;



                    renameList.Add(renameSnapshotParams);



                }

                // One batch request carries every rename.
                renameSnapshotsRequest.inParams = renameList.ToArray();





                SnapDrive.Nsf.Interfaces.SDSnapshotsRenameResponse renameSnapshotsResponse = null;



                try

                {

                    if (false == InitSDSnapShotClient(ref m_proxy))

                        return false;



                    renameSnapshotsResponse = m_proxy.SDSnapshotsRename(renameSnapshotsRequest);



                    // Starts true and is only cleared, so entries with null messages do not fail
                    // the rename.
                    bool bRet = true;



                    SnapDrive.Nsf.Interfaces.SnapshotRenameResult[] postRenameResult =

                        renameSnapshotsResponse.renameResults;



                    if (postRenameResult != null && postRenameResult.Length > 0)

                    {

                        foreach (SnapDrive.Nsf.Interfaces.SnapshotRenameResult srr in postRenameResult)

                        {

                            // As with batch delete, codes 0 and 1 both count as success, and an
                            // empty result list counts as failure.
                            if (srr != null && srr.Message != null && srr.Message.SDError != 0 && srr.Message.SDError != 1)

                            {

                                bRet = false;



                                if (!string.IsNullOrEmpty(srr.Message.Message))

                                {

                                    NotifyClientEvent(srr.Message.Message);

                                    NotifyClientEvent(srr.Message.SDError.ToString());

                                }

                            }

                        }



                        return bRet;

                    }



                    // Reached when renameResults is null or empty.
                    return false;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI rename snapshot exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    /*cleanup*/

                    DeleteSDStorageResource(pLUNList, ref pAccessPoints);



                    if (renameSnapshotsRequest != null)

                    {

                        IDisposable disposalReq = renameSnapshotsRequest as IDisposable;

                        if (disposalReq != null)

                            disposalReq.Dispose();

                        renameSnapshotsRequest = null;

                    }

                }

            }



            catch (Exception ex)

            {

                DisplayErrorMessage("SnapManager Exception", "Failed to rename snapshot.", ex);

                NotifyClientException(str, ex);

            }



            return false;

        }



        /// <summary>

        /// Get the smb share information of the footprint.

        /// </summary>

        /// <param name="pFootprint"></param>

        /// <param name="licDictionary"></param>

        /// <returns></returns>

        public SmSQLActiveStorage GetSMBStorage(SnapDrive.Nsf.Interfaces.SDStorageFootprint pFootprint, Dictionary<string, int> licDictionary)

        {

            // Both the host share and the storage-system side are needed. Without either, the
            // result is null, not an error.
            if ((pFootprint == null) ||

                (pFootprint.HostResource == null) ||

                (pFootprint.StorageSystemResource == null))

            {

                return null;

            }



            string fencore= "SmSDBroker::CSmSDSnapShot::GetSMBStorage";

            try

            {

                // These casts throw when the footprint holds other resource types; the catch
                // reports that and null is returned.
                SnapDrive.Nsf.Interfaces.SDCIFSShare csw =

                    (SnapDrive.Nsf.Interfaces.SDCIFSShare)pFootprint.HostResource;

                SnapDrive.Nsf.Interfaces.SDStorageSystemDirectory pSys =

                    (SnapDrive.Nsf.Interfaces.SDStorageSystemDirectory)pFootprint.StorageSystemResource;   //object





                if ((null != pSys) && (null != csw))

                {

                    // Stays 0 when the system name is missing or not in licDictionary, so
                    // dwOnTapLicense ends up 0.
                    int ncv_redandout = 0;

                    // The license lookup uses a lowercased system name, so licDictionary keys must
                    // be lowercase to match.
                    if(pSys.StorageSystemId != null && pSys.StorageSystemId.Name != null && licDictionary.ContainsKey(pSys.StorageSystemId.Name.ToLower()))

                    {

                        // Example: a system named FilerA is looked up as filera, so a dictionary
                        // key spelled FilerA would not match.
                        ncv_redandout = licDictionary[pSys.StorageSystemId.Name.ToLower()];

                    }



                    // Each value goes to NotifyClientEvent with the true flag, one call per value.
                    this.NotifyClientEvent(csw.ResourceName, true);

                    this.NotifyClientEvent(csw.Path, true);



                    this.NotifyClientEvent(pSys.ResourceName, true);

                    this.NotifyClientEvent(csw.Volume, true);



                    // Without volume information no storage object is returned, even though share
                    // details were already logged.
                    if (pSys.Volume == null)

                    {

                        NotifyClientEvent("pSys->volume is nullptr.", true);

                        return null;

                    }



                    // Logged only after the null check, since it reads a member of the volume.
                    this.NotifyClientEvent(pSys.Volume.ResourceName, true);



                    SmSQLActiveStorage pSA = new SmSQLActiveStorage();



                    // The server name comes from the share, not from the storage-system side.
                    pSA.strVServerName = csw.VServer;



                    string tmpStr = csw.ResourceName;



                    // Example: a share name x\data is stored as x\data\, while x\data\ is kept as
                    // it is.
                    pSA.strPath = tmpStr;



                    // The path always ends with a backslash. The administrative-share checks below
                    // rely on that.
                    if (!tmpStr.EndsWith("\\"))

                    {

                        pSA.strPath += "\\";

                    }



                    pSA.strVolumeName = pSys.Volume.Name;

                    // Each volume flag is true only when its nullable value is present and true; a
                    // missing value counts as false.
                    pSA.bIsSnapmirrorSource = 

                        ((pSys.Volume.SnapMirrorSource != null && pSys.Volume.SnapMirrorSource.Value)) ?

                         true : false;



                    pSA.bSnapMirrorDest = 

                        (pSys.Volume.SnapMirrorDest != null && pSys.Volume.SnapMirrorDest.Value) ?

                         true : false;



                    pSA.bSnapVaultPrimary =

                        (pSys.Volume.SnapVaultPrimary != null && pSys.Volume.SnapVaultPrimary.Value) ?

                         true : false;



                    pSA.bSnapVaultSecondary =

                        (pSys.Volume.SnapVaultSecondary != null && pSys.Volume.SnapVaultSecondary.Value) ?

                         true : false;



                    pSA.bIsFlexClone = 

                        (pSys.Volume.IsFlexClone != null && pSys.Volume.IsFlexClone.Value) ?

                         true : false;



                    pSA.bFlexCloneEnabled =

                        (pSys.Volume.FlexCloneEnabled != null &&

                         pSys.Volume.FlexCloneEnabled.Value) ?

                         true : false;



                    // Only the exact Mode text "Cluster" maps to C_MODE. Any other value,
                    // including null, becomes NODE.
                    if (pSys.StorageSystemId.Mode == "Cluster")

                    {

                        pSA.eFilerType = FilerType.C_MODE;

                    }

                    else

                    {

                        pSA.eFilerType = FilerType.NODE;

                    }

                    pSA.bGaldaLorDisk = true; //to make backward compatible

                    // For SMB storage the snapshot flag follows the FlexClone flag.
                    pSA.bSnapshot = pSA.bIsFlexClone;

                    // Host-disk attributes are fixed for shares: not boot or system, no RWS files,
                    // not shared, no mount points, and NTFS.
                    pSA.bBootOrSystemDisk = false;

                    pSA.bDoesVolumeHaveRWSFiles = false;

                    pSA.bShared = false;

                    pSA.bVolumeHasMountPoints = false;

                    pSA.bHasNTFS = true;

                    // eSMBType marks share storage; GetLocalStorage sets eLUNType instead.
                    pSA.eType = StorageType.eSMBType;

                    // The int count is cast to uint, so a negative value wraps: -1 becomes
                    // 4294967295.
                    pSA.dwOnTapLicense = (uint)ncv_redandout;



                    // administrative shares are not treated as storage system disks

                    if (pSA.strPath.EndsWith(@"\ipc$\") || pSA.strPath.EndsWith(@"\admin$\"))

                    {

                        // The match is case-sensitive, so a path ending in \IPC$\ keeps
                        // bGaldaLorDisk true.
                        pSA.bGaldaLorDisk = false;

                    }





                    return pSA;



                }







            }

            catch (Exception ex)

            {

                DisplayErrorMessage("SDAPI GetSMBStorage exception", ex);

                NotifyClientException(fencore, ex);

            }

            // Reached only after a caught exception, since the casts above either give non-null
            // values or throw.
            return null;

        }

        /// <summary>

        /// Gets information about a physical disk bound lun(s).

        /// </summary>

        /// <param name="pFootprint"></param>

        /// <param name="licDictionary"></param>

        /// <returns></returns>

        public SmSQLActiveStorage GetLocalStorage(SnapDrive.Nsf.Interfaces.SDStorageFootprint pFootprint, Dictionary<string, int> licDictionary)

        {

            // Needs only the host resource; unlike GetSMBStorage, a missing storage-system part is
            // accepted.
            if ((pFootprint == null) || (pFootprint.HostResource == null))

            {

                return null;

            }



            string fencore = "SmSDBroker::CSmSDSnapShot::GetLocalStorage";



            try

            {

                // Throws for a host resource of another type; the catch reports it and null is
                // returned.
                SnapDrive.Nsf.Interfaces.SDFilesystem pMs =

                    (SnapDrive.Nsf.Interfaces.SDFilesystem)pFootprint.HostResource;

                if (pMs == null)

                {

                    return null;

                }



                // A null ResourceName is reported and returns null before any storage object is
                // built.
                if (pMs.ResourceName == null)

                {

                    NotifyClientEvent("Resource name is null", true);

                    return null;

                }



                bool bGaldaLorDisk = pMs.GaldaLorDisk != null && pMs.GaldaLorDisk.Value ? true : false;

                // Only non-storage-system disks are described here. A storage-system disk falls
                // through and returns null.
                if (!bGaldaLorDisk)

                {

                    SmSQLActiveStorage pSA = new SmSQLActiveStorage();



                    string tmpStr = pMs.ResourceName;

                    pSA.strPath = tmpStr;

                    // A drive root such as "E:\" becomes "E". Other paths are kept as given.
                    if (tmpStr.EndsWith(@":\"))

                    {

                        // Replace removes every ":\" in the string, not just the last one, and
                        // Trim then drops surrounding whitespace.
                        string tmpStr1 = pSA.strPath.Replace(@":\","");

                        pSA.strPath = tmpStr1;

                        pSA.strPath = tmpStr1.Trim();

                    }



                    // Storage-system fields stay empty for a local disk: no storage path, server
                    // or volume, and every mirror and clone flag false.
                    pSA.wszStoragePath = null;

                    pSA.strVServerName = null;

                    pSA.strVolumeName = null;

                    pSA.bIsSnapmirrorSource = false;

                    pSA.bSnapMirrorDest = false;

                    pSA.bSnapVaultPrimary = false;

                    pSA.bSnapVaultSecondary = false;

                    pSA.bIsFlexClone = false;

                    pSA.bFlexCloneEnabled = false;



                    // -1 marks a missing disk ID.
                    pSA.iDiskID = ((pMs.DiskID != null) ? pMs.DiskID.Value : -1);

                    // The serial number is copied as given and may be null.
                    pSA.strDiskSerialNum = pMs.DiskSerialNumber;



                    pSA.bGaldaLorDisk = false;

                    // Each nullable flag maps to true only when present and true, as in
                    // GetSMBStorage.
                    pSA.bSnapshot = (pMs.Snapshot != null && pMs.Snapshot.Value) ? true : false;

                    pSA.bBootOrSystemDisk = pMs.BootOrSystemDisk != null && pMs.BootOrSystemDisk.Value ? true : false;



                    pSA.bDoesVolumeHaveRWSFiles = pMs.VolumeHasRWSFiles != null && pMs.VolumeHasRWSFiles.Value ? true : false;



                    pSA.bShared = pMs.Shared != null && pMs.Shared.Value ? true : false;

                    pSA.bVolumeHasMountPoints = pMs.VolumeHasMountPoints != null && pMs.VolumeHasMountPoints.Value ? true : false;

                   

                    pSA.bHasNTFS = pMs.HasNTFS != null && pMs.HasNTFS.Value ? true : false;

     



                    pSA.eType = StorageType.eLUNType;





                    return pSA;

                }



            }

            catch (Exception ex)

            {

                DisplayErrorMessage("SDAPI GetLocalStorage exception", ex);

                NotifyClientException(fencore, ex);

            }

            // Reached for storage-system disks, where the branch above is skipped, and after a
            // caught exception.
            return null;



        }



        /// <summary>

        /// Update Snapmirror

        /// </summary>

        /// <param name="pLUNList">Snapshot for this lun</param>

        /// <param name="strSnapshot">Snapshot name</param>

        /// <returns></returns>

        public bool SDSnapMirrorUpdate(List<string> pLUNList, string strSnapshot)

        {

            // An empty or null list is rejected up front, so the loop always has at least one
            // access point to process.
            if ((pLUNList == null) ||

                (pLUNList.Count == 0))

                return false;



            SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;

            string str = "SmSDBroker::CSmSDSnapShot::SDSnapMirrorUpdate";

            // Starts false, so a caught exception, or a conversion that yields no access points,
            // returns false.
            bool bRet = false;



            // Cleared by any failed access point and never set back to true.
            bool bOverallStatus = true;



            try

            {

                pAccessPoints = null;

                bool bTemp = false;

                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref  bTemp);



                // One update request per access point. The loop continues after a failed volume,
                // so every volume is attempted.
                for (int i = 0; i < pAccessPoints.Length; ++i)

                {

                    SnapDrive.Nsf.Interfaces.SDSnapmirrorUpdateRequest vfmrequest =

                        new SnapDrive.Nsf.Interfaces.SDSnapmirrorUpdateRequest();

                    // Each request names only its storage resource; strSnapshot is not part of it.
                    vfmrequest.SDStorageResource = pAccessPoints[i];



                    SnapDrive.Nsf.Interfaces.SDSnapmirrorUpdateResponse vfmresponse = null;



                    // A failed proxy init returns false from inside the loop, even if some volumes
                    // were already updated.
                    if (false == InitSDSnapMirrorProxy(ref m_SDSnapMirrorProxy))

                        return false;

                    // Reset before each call, so a call that throws leaves bRet false and the
                    // method returns false.
                    bRet = false;

                    vfmresponse = m_SDSnapMirrorProxy.SDSnapmirrorUpdate(vfmrequest);



                    // bRet holds only the latest volume's result. bOverallStatus remembers any
                    // earlier failure, and both must be true at the end.
                    bRet = vfmresponse.Message.SDError == 0 ? true : false;



                    if (bRet == false)

                    {

                        // The failing resource name is reported first, then the reply message
                        // through DisplayErrorMessage.
                        NotifyClientEvent("Snapmirror update failed for " +

                            pAccessPoints[i].ResourceName + ".");

                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                            vfmresponse.Message,

                            vfmresponse.Message.Message);

                        DisplayErrorMessage(fe);



                        bOverallStatus = false;

                    }

                    else

                    {

                        bRet = true;

                    }

                }



                // Example: volumes A succeeds, B fails, C succeeds leave bRet true but
                // bOverallStatus false, so the result is false.
                if (bRet && bOverallStatus)

                {

                    bRet = true;

                }



                else

                {

                    bRet = false;

                }

            }



            catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

            {

                // Any caught exception ends the loop, so access points after the failing one are
                // not tried.
                DisplayErrorMessage(fe, false);

            }



            catch (FaultException se)

            {

                string fException = "SDAPI Fault Exception";

                DisplayErrorMessage(fException, se, false);

            }



            catch (CommunicationException ce)

            {

                DisplayErrorMessage("SnapDrive Communication Error", ce);



            }



            catch (Exception e)

            {

                DisplayErrorMessage("SDAPI Snapmirror Update exception", e);

                NotifyClientException(str, e);

            }

            return bRet;

        }





        /// <summary>

        /// Update The Snapmirror

        /// </summary>

        /// <param name="pFilerList">Filer list</param>

        /// <param name="pVolumeList">Volume List</param>

        /// <param name="strSnapshot">Name of Snapshot corresponding to snapmirrors</param>

        /// <param name="pDestFilerList">Snapmirror destination filer list</param>

        /// <param name="pDestVolList">Snapmirror destination volume list</param>

        /// <returns></returns>

        public bool SDSnapMirrorUpdate(List<string> pFilerList,

                                        List<string> pVolumeList,

                                        string strSnapshot,

                                        List<string> pDestFilerList,

                                        List<string> pDestVolList,

                                        int nTimeOutInMinutes)

        {

            // Declared before the try so the inner finally can dispose and clear the relationship
            // objects.
            SnapDrive.Nsf.Interfaces.SnapMirrorRelationship[] snapMirrorRelations = null;

            string str = "SmSDBroker::CSmSDSnapShot::SDSnapMirrorUpdate";

            bool bRet = false;

            try

            {

                /* Step 1: Generate source and destination locations */



                if (pVolumeList.Count != pFilerList.Count)

                {

                    // Mismatched source lists return false before anything is built or sent.
                    return false;

                }



                bool isCompleteMirror = false;

                // Destination lists are all-or-nothing. If destination filers are given, all four
                // lists must be the same length, or the call fails before any request is sent.
                if ((null != pDestFilerList) && (pDestFilerList.Count > 0))

                {

                    // pDestVolList is read here whenever pDestFilerList is non-empty, so both must
                    // be supplied together.
                    if (pVolumeList.Count == pDestVolList.Count &&

                        pDestVolList.Count == pDestFilerList.Count)

                    {

                        isCompleteMirror = true;

                    }

                    else

                    {

                        return false;

                    }

                }



                // Example: two filers and volumes with no destination lists give two relationships
                // holding only source locations.
                int num = pVolumeList.Count;

                // Sized from the source count, so every slot is filled by the loop below.
                snapMirrorRelations = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship[num];



                for (int i = 0; i < num; ++i)

                {

                    snapMirrorRelations[i] = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship();



                    snapMirrorRelations[i].SourceStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();

                    snapMirrorRelations[i].SourceStorageLocation.StorageSystemName = pFilerList[i];

                    snapMirrorRelations[i].SourceStorageLocation.StorageVolumeName = pVolumeList[i];



                    // Without destinations, only source locations are sent, and the service picks
                    // the relationships for each source volume.
                    if (isCompleteMirror)

                    {

                        snapMirrorRelations[i].DestinationStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();

                        snapMirrorRelations[i].DestinationStorageLocation.StorageSystemName = pDestFilerList[i];

                        snapMirrorRelations[i].DestinationStorageLocation.StorageVolumeName = pDestVolList[i];

                    }

                }



                /*Step 2: Update the snap mirror relationships */

                SnapDrive.Nsf.Interfaces.SDSnapmirrorUpdateRequest request = new
               SnapDrive.Nsf.Interfaces.SDSnapmirrorUpdateRequest();



                request.SourceSnapshotName = strSnapshot;

                // The same snapshot name is used on source and destination, so the transfer keeps
                // the name.
                request.DestinationSnapshotName = strSnapshot;

                // All relationships go in one request, which the loop below may resend unchanged.
                request.SnapMirrorRelationships = snapMirrorRelations;



                SnapDrive.Nsf.Interfaces.SDSnapmirrorUpdateResponse vfmresponse = null;



                try

                {

                    // With nTimeOutInMinutes of 0 or less the loop never runs, so no update is
                    // sent and false is returned even though the proxy exists.
                    if (false == InitSDSnapRemoteProxy(ref m_SDSnapRemoteProxy))

                        return false;

                    // Delay between retries in seconds. Changing it changes both the sleep length
                    // and how many attempts fit in nTimeOutInMinutes.
                    int delay = 20;

                    // The retry budget is counted in seconds. With a 2-minute timeout the limit is
                    // 120, and each busy retry adds 20, so the update is tried at most 6 times
                    // before the loop gives up.
                    for (int waitTime = 0; waitTime < (nTimeOutInMinutes * 60); )

                    {

                        // The same request object is sent on every attempt.
                        vfmresponse = m_SDSnapRemoteProxy.SDSnapmirrorUpdate(request);



                        bRet = vfmresponse.Message.SDError == 0 ? true : false;



                        if (bRet == true)

                        {

                            // Success leaves at once; if the budget runs out instead, bRet is
                            // still false from the last busy reply.
                            break;

                        }



                        // Built only to carry the reply's text into the Contains check and
                        // DisplayErrorMessage; it is never thrown.
                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe =

                            new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                            vfmresponse.Message,

                            vfmresponse.Message.Message);

                        bRet = false;



                        // Only a busy transfer is retried. Any other error message ends the loop
                        // at once with bRet false, so this text match decides whether the caller
                        // waits or fails.
                        if (fe.Message.Contains("Another transfer is in progress")) //not hacking, we have to wait here

                        {

                            NotifyClientEvent("Another update is in progress...");

                            NotifyClientEvent("Retrying to transfer snapshot: [" + strSnapshot + "] again....");

                            // Each busy attempt displays the message again, so a long wait reports
                            // once per attempt.
                            DisplayErrorMessage(fe);

                            // The sleep and the waitTime step both use delay, so the budget
                            // counted in seconds matches the time spent sleeping between attempts.
                            System.Threading.Thread.Sleep(delay * 1000);

                            // waitTime grows only on the busy path. Every other path leaves the
                            // loop through break, so the loop always ends.
                            waitTime += delay;

                        }

                        else

                        {

                            NotifyClientEvent("Snapmirror update failed.");

                            // Any other error is displayed once and ends the loop with bRet false.
                            DisplayErrorMessage(fe);

                            break;

                        }

                    }

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    // An exception from any attempt ends the retries at once; none of the catches
                    // resets bRet or retries.
                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI Snapmirror Update exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    /*cleanup*/

                    if (request != null)

                    {

                        IDisposable disposalReq = request as IDisposable;

                        if (disposalReq != null)

                            disposalReq.Dispose();

                        request = null;

                    }



                    // Runs even when an early return happened after the arrays were built. num is
                    // in scope because the arrays are created before this try block.
                    for (int i = 0; i < num; ++i)

                    {

                        if (null != snapMirrorRelations)

                        {

                            if (null != snapMirrorRelations[i] && null != snapMirrorRelations[i].SourceStorageLocation)

                            {

                                IDisposable disposalGostat =

                                    snapMirrorRelations[i].SourceStorageLocation as IDisposable;

                                if (disposalGostat != null)

                                    disposalGostat.Dispose();

                                snapMirrorRelations[i].SourceStorageLocation = null;

                            }

                        }



                        // Source locations are disposed first, then each relationship object,
                        // whenever their types implement IDisposable.
                        if (snapMirrorRelations[i] != null)

                        {

                            IDisposable disposalSmr = snapMirrorRelations[i] as IDisposable;

                            if (disposalSmr != null)

                                disposalSmr.Dispose();

                            snapMirrorRelations[i] = null;

                        }

                    }



                    if (null != snapMirrorRelations)

                    {

                        snapMirrorRelations = null;

                    }

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to update snapmirror";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }



            // Returns the last reply's result, or false after any caught exception.
            return bRet;

        }



        /// <summary>

        /// Gets the snapmirror update status

        /// </summary>

        /// <param name="pVolumeList">Volume list</param>

        /// <param name="pFilerList">Filer List</param>

        /// <param name="nTimeOutInMiliSec">Wait time for snapmirror transfer. When this is 

        /// a non-zero value, the function will return only after the snapmirror transfer is done. If the

        /// tranfer does not complete within the mentioned time, the function will return empty values.

        /// MILLI seconds</param>

        /// <returns></returns>

        public bool SDGetSnapmirrorUpdateStatus(List<string> pVolumeList,

                                                List<string> pFilerList,

                                                int nTimeOutInMiliSec)

        {



            string str = "SmSDBroker::CSmSDSnapShot::SDGetSnapmirrorUpdateStatus";

            bool bRet = false;

            try

            {

                /* Step 1: Generate source and destination locations */



                int num = pVolumeList.Count;



                // Volume and filer lists are paired by index and must be the same length.
                if (num != pFilerList.Count)

                {

                    return false;

                }



                // Copy of the count used by the finally loop, which walks the same volumes array.
                int nNumStatus = num;

                // One StorageVolume per filer and volume pair, in input order.
                SnapDrive.Nsf.Interfaces.StorageVolume[] volumes =

                    new SnapDrive.Nsf.Interfaces.StorageVolume[num];



                for (int i = 0; i < num; ++i)

                {

                    volumes[i] = new SnapDrive.Nsf.Interfaces.StorageVolume();



                    volumes[i].StorageSystemName = pFilerList[i];

                    volumes[i].StorageVolumeName = pVolumeList[i];

                }



                /*Step 2: Get the snap mirror status */

                SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusRequest request = null;





                SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusResponse vfmresponse = null;



                try

                {

                    if (false == InitSDSnapRemoteProxy(ref m_SDSnapRemoteProxy))

                    {

                        bRet = false;

                        return (false);

                    }



                    // Built after proxy creation, so a failed init leaves request null and the
                    // finally skips it.
                    request = new SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusRequest(volumes);





                    // Start time for the wall-clock timeout check at the end of each pass.
                    DateTime dt = DateTime.Now;



                    // delay is in milliseconds here: each pass sleeps 5 ms and adds 5 to waitTime.
                    // Example: a 1000 ms timeout allows at most 200 passes.
                    int delay = 5;

                    // The loop counter adds delay each pass, but the wall-clock check below also
                    // ends the loop once nTimeOutInMiliSec has passed since dt, whichever comes
                    // first.
                    for (int waitTime = 0; waitTime < nTimeOutInMiliSec; waitTime += delay)

                    {



                        // The sleep comes before the first query, so every status check is
                        // preceded by a pause.
                        System.Threading.Thread.Sleep(delay);



                        // The same request is sent on every pass.
                        vfmresponse = m_SDSnapRemoteProxy.SDSnapmirrorGetStatus(request);



                        // A null response skips this check, and the next line then reads from it.
                        if (vfmresponse != null && vfmresponse.Message.SDError != 0)

                        {

                            NotifyClientEvent("Snapmirror get status failed.");

                            FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                                vfmresponse.Message,

                                vfmresponse.Message.Message);

                            DisplayErrorMessage(fe);

                            bRet = false;

                            // An error reply ends polling at once with false; it is not retried.
                            break;

                        }



                        int nNumStatusInfo = vfmresponse.StorageVolumeSnapMirrorStatus.Length;



                        // Starts true and can only be cleared. A status list with no relationships
                        // therefore counts as finished, and so does an empty response array.
                        bool bfirmedTrans = true;



                        for (int iLoop = 0; iLoop < nNumStatusInfo; ++iLoop)

                        {

                            // Example: relationships in SnapMirroring, SnapMirroring and any other
                            // state leave bfirmedTrans false, and polling goes on.
                            SnapDrive.Nsf.Interfaces.SnapMirrorRelationshipStatus[] pWbStat =

                                vfmresponse.StorageVolumeSnapMirrorStatus[iLoop].SnapMirrorRelationshipStatus;



                            for (int jLoop = 0; jLoop < pWbStat.Length; ++jLoop)

                            {

                                // Every relationship of every returned volume must be in the
                                // SnapMirroring state before bRet becomes true.
                                if (pWbStat[jLoop].SnapMirrorState == SnapDrive.Nsf.Interfaces.SnapMirrorState.SnapMirroring)

                                {

                                    // &= true leaves the flag unchanged, while &= false clears it
                                    // for the rest of this pass.
                                    bfirmedTrans &= true;

                                }

                                else

                                {

                                    bfirmedTrans &= false;

                                }

                            }

                        }



                        bRet = bfirmedTrans;



                        if (bRet)

                        {

                            break;

                        }



                        TimeSpan ts = DateTime.Now.Subtract(dt);

                        double curTime = ts.TotalMilliseconds;

                        // Ends the wait by elapsed real time, so slow service calls use up the
                        // timeout even when few passes have run.
                        if (!bfirmedTrans && curTime >= nTimeOutInMiliSec)

                        {

                            break;

                        }

                    }



                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    bRet = false;

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                    bRet = false;

                }

                catch (CommunicationException ce)

                {

                    bRet = false;

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    bRet = false;

                    DisplayErrorMessage("SDAPI SDSnapmirrorGetStatusRequest exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    /*cleanup*/

                    for (int i = 0; i < nNumStatus; ++i)

                    {

                        // Each StorageVolume is disposed only if its type implements IDisposable,
                        // then its slot is cleared.
                        if (volumes != null && volumes[i] != null)

                        {

                            IDisposable disposalGostat = volumes[i] as IDisposable;

                            if (disposalGostat != null)

                                disposalGostat.Dispose();

                            volumes[i] = null;

                        }

                    }

                    volumes = null;



                    if (request != null)

                    {

                        IDisposable disposalSgsr = request as IDisposable;

                        if (disposalSgsr != null)

                            disposalSgsr.Dispose();

                        request = null;

                    }



                    // Only the last reply is disposed; earlier ones were replaced on each pass.
                    if (vfmresponse != null)

                    {

                        IDisposable disposalResp = vfmresponse as IDisposable;

                        if (disposalResp != null)

                            disposalResp.Dispose();

                        vfmresponse = null;

                    }

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to get snapmirror status";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            // A timeout of 0 or less skips the loop, so bRet stays false without any status query.
            return bRet;

        }





        public bool SDDiscoverSnapshots(List<string> pVolumeList,

                               List<string> pFilerList,

                               string strSnapshot,

                               List<string> strVersionUuid,

                               ref List<SmSnapshotLocator> pLocatorList)

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDDiscoverSnapshots";

            bool bRet = false;

            try

            {

                /* Step 1: Generate source and destination locations */



                int num = pVolumeList.Count;



                if (num != pFilerList.Count)

                {

                    bRet = false;

                    return false;

                }

                // The output list is replaced, not appended to, and stays empty on failure.
                pLocatorList = new List<SmSnapshotLocator>();



                //Initialize Request Parameters



                SnapDrive.Nsf.Interfaces.SDDiscoverSnapshotsRequest discoversnapshot =

                                    new SnapDrive.Nsf.Interfaces.SDDiscoverSnapshotsRequest();



                SnapDrive.Nsf.Interfaces.SDDiscoverSnapshotsResponse snapshotresponse = null;



                try

                {

                    // IsGetAllSnapshots false and IsGetSecondarySnapshots true are fixed for every
                    // call.
                    discoversnapshot.IsGetAllSnapshots = false;

                    discoversnapshot.IsGetSecondarySnapshots = true;

                    // Only vault-type secondary snapshots are requested.
                    discoversnapshot.SecondarySnapshotFilter = "vault";



                    discoversnapshot.Snapshots =

                        new SnapDrive.Nsf.Interfaces.SnapshotLocator[num];



                    // Example: volumes v1 and v2 on filers f1 and f2 with snapshot s give locators
                    // (f1, v1, s) and (f2, v2, s), each with the UUID at its index.
                    for (int ii = 0; ii < num; ii++)

                    {

                        discoversnapshot.Snapshots[ii] =

                            new SnapDrive.Nsf.Interfaces.SnapshotLocator();

                        discoversnapshot.Snapshots[ii].SnapshotName = strSnapshot;

                        // strVersionUuid is indexed in step with the volume list and must be at
                        // least as long.
                        discoversnapshot.Snapshots[ii].VersionUuid = strVersionUuid[ii];

                        discoversnapshot.Snapshots[ii].StorageSystemName = pFilerList[ii];

                        discoversnapshot.Snapshots[ii].StorageVolumeName = pVolumeList[ii];

                    }



                    // The locators are built before proxy creation, so a failed init still passes
                    // through the finally that clears them.
                    if (false == InitSDDiscoverClient(ref m_pDiscoverProxy))

                    {

                        bRet = false;

                        return false;

                    }



                    snapshotresponse = m_pDiscoverProxy.SDDiscoverSnapshots(discoversnapshot);



                    // A null Snapshots array throws at Length, and the generic catch returns false
                    // with pLocatorList empty.
                    SnapDrive.Nsf.Interfaces.SDStorageSnapshot[] snapshots =

                        snapshotresponse.Snapshots;



                    for (int i = 0; i < snapshots.Length; ++i)

                    {

                        SnapDrive.Nsf.Interfaces.SDStorageSnapshot snapshot =

                            snapshots[i];

                        // Each returned snapshot becomes one SmSnapshotLocator with its system,
                        // volume, name and version UUID.
                        SmSnapshotLocator locator = new SmSnapshotLocator();

                        locator.StorageSystemName = snapshot.Snapshot.StorageSystemName;

                        locator.StorageVolumeName = snapshot.Snapshot.StorageVolumeName;

                        locator.SnapshotName = snapshot.Snapshot.SnapshotName;

                        locator.VersionUuid = snapshot.Snapshot.VersionUuid;



                        pLocatorList.Add(locator);

                    }



                    // Success means at least one snapshot was found. An empty answer returns
                    // false.
                    bRet = pLocatorList.Count > 0 ? true : false;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    bRet = false;

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    bRet = false;

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    bRet = false;

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    bRet = false;

                    DisplayErrorMessage("SDAPI SDDiscoverSnapshots exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    for (int i = 0; i < num; ++i)

                    {

                        if (null != discoversnapshot &&

                            null != discoversnapshot.Snapshots &&

                            null != discoversnapshot.Snapshots[i])

                        {

                            IDisposable disposalSsl = discoversnapshot.Snapshots[i] as IDisposable;

                            if (disposalSsl != null)

                                disposalSsl.Dispose();

                            discoversnapshot.Snapshots[i] = null;

                        }

                    }



                    // Snapshots is cleared before the request itself is disposed.
                    if (null != discoversnapshot && null != discoversnapshot.Snapshots)

                    {

                        discoversnapshot.Snapshots = null;



                        IDisposable disposalDsr = discoversnapshot as IDisposable;

                        if (disposalDsr != null)

                            disposalDsr.Dispose();

                        discoversnapshot = null;

                    }



                    if (null != snapshotresponse)

                    {

                        IDisposable disposalGostat = snapshotresponse as IDisposable;

                        if (disposalGostat != null)

                            disposalGostat.Dispose();

                        snapshotresponse = null;

                    }

                }

            }



            catch (Exception ex)

            {

                string fException = "Failed to get snapmirror status";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            return bRet;

        }



        public bool SDDiscoverSnapshots(string StorageVolumeName,

                              string StorageSystemName,

                              string strSnapshotName,

                              string strVersionUuid,

                              ref List<SmSnapshotLocator> pLocatorList)

        {

            // The list overload takes volumes first, then storage systems, snapshot name and
            // UUIDs, which is the order these lists are passed in.
            List<string> volumeList = new List<String>();

            volumeList.Add(StorageVolumeName);



            List<string> fileList = new List<String>();

            fileList.Add(StorageSystemName);



            List<string> versionUuidlist = new List<String>();

            versionUuidlist.Add(strVersionUuid);



            // Wraps the single values into one-element lists for the list overload.
            return SDDiscoverSnapshots(volumeList, fileList, strSnapshotName, versionUuidlist, ref pLocatorList);

        }



        /// <summary>
        /// Turns an update reply into source system and volume lists and polls their status with
        /// the given timeout.
        /// </summary>
        public bool SDGetSnapmirrorUpdateStatusFromResponse(SnapDrive.Nsf.Interfaces.SDSnapmirrorUpdateResponse pSnapmirrorUpdateResponse,

                                                            int nTimeOutInMiliSec)

        {

            /* Step 1: Generate source and destination locations */



            int num = pSnapmirrorUpdateResponse.SnapMirrorRelationshipStatus.Length;



            // Nothing here is in a try, so a null reply, status array, relationship or source
            // location throws to the caller instead of returning false.
            List<string> volumeList = new List<string>();

            List<string> filerList = new List<string>();



            int nNumStatus = num;

            SnapDrive.Nsf.Interfaces.StorageVolume[] volumes = new SnapDrive.Nsf.Interfaces.StorageVolume[num];



            for (int i = 0; i < num; ++i)

            {

                // Only source locations are passed on, so the status check covers every
                // relationship of those source volumes.
                filerList.Add(pSnapmirrorUpdateResponse.SnapMirrorRelationshipStatus[i].SnapMirrorRelationship.SourceStorageLocation.StorageSystemName);

                // Example: relationships from f1/v1 and f1/v2 poll both volumes on f1; a source
                // that appears twice is added twice.
                volumeList.Add(pSnapmirrorUpdateResponse.SnapMirrorRelationshipStatus[i].SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName);

            }



            // The wait and the success rule are those of SDGetSnapmirrorUpdateStatus.
            return SDGetSnapmirrorUpdateStatus(volumeList, filerList, nTimeOutInMiliSec);

        }







        /// <summary>
        /// Sets one label on every locator in a single attributes request, and only SDError decides
        /// the result. pLocatorList is passed by ref but is not reassigned.
        /// </summary>
        public bool SDSnapshotSetLabel(ref List<SmSnapshotLocator> pLocatorList,

            string strLabel

            )

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDSnapshotSetLabel";

            bool bRet = false;

            try

            {



                SnapDrive.Nsf.Interfaces.SDSnapshotSetAttributesRequest request =

                    new SnapDrive.Nsf.Interfaces.SDSnapshotSetAttributesRequest();



                // Each locator is copied into a new request entry in the same order.
                request.Snapshots = new SnapDrive.Nsf.Interfaces.SnapshotLocator[pLocatorList.Count];



                // Example: three locators give three request entries in the same order, all
                // getting strLabel.
                for (int i = 0; i < pLocatorList.Count; ++i)

                {

                    request.Snapshots[i] = new SnapDrive.Nsf.Interfaces.SnapshotLocator();

                    request.Snapshots[i].StorageSystemName = pLocatorList[i].StorageSystemName;

                    request.Snapshots[i].StorageVolumeName = pLocatorList[i].StorageVolumeName;

                    request.Snapshots[i].SnapshotName = pLocatorList[i].SnapshotName;

                    request.Snapshots[i].VersionUuid = pLocatorList[i].VersionUuid;

                }



                // The label applies to every entry; an empty or null strLabel is sent as given.
                request.Label = strLabel;



                SnapDrive.Nsf.Interfaces.SDSnapshotSetAttributesResponse response = null;



                try

                {



                    // A failed init returns false; the finally still clears the request's
                    // locators.
                    if (false == InitSDSnapShotClient(ref m_proxy))

                        return false;



                    response = m_proxy.SDSnapshotSetAttributes(request);



                    // Only an SDError of 0 counts as success.
                    bRet = response.Message.SDError == 0 ? true : false;

                    if (bRet == false)

                    {



                        NotifyClientEvent("Set label  failed.");

                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                         response.Message,

                         response.Message.Message);

                        DisplayErrorMessage(fe);



                        bRet = false;

                    }



                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI SDSnapshotSetAttributes  exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    /*cleanup*/

                    for (int i = 0; i < pLocatorList.Count; ++i)

                    {

                        // The loop bound is pLocatorList.Count, which equals the array length
                        // because the array was sized from it above.
                        if (request.Snapshots != null && request.Snapshots[i] != null)

                        {

                            IDisposable disposalSl = request.Snapshots[i] as IDisposable;

                            if (disposalSl != null)

                                disposalSl.Dispose();

                            request.Snapshots[i] = null;

                        }

                    }



                    if (null != request.Snapshots)

                    {

                        request.Snapshots = null;

                    }

                }

            }



            catch (Exception ex)

            {

                string fException = "Failed to set label snapmirror";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            // Stays false after any caught exception.
            return bRet;

        }



        public bool SDGetSnapmirrorDestinations(List<string> pVolumeList,

                                                List<string> pFilerList,

                                                ref List<SnapMirrorSource> pSnapMirrorSources)

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDGetSnapmirrorDestinations";

            bool bRet = false;

            try

            {



                /* Step 1: Generate source and destination locations */



                int num = pVolumeList.Count;



                if (num != pFilerList.Count)

                {

                    return false;

                }



                // Each source gets an entry, even one with no destinations, so the output lines up
                // with the input order.
                pSnapMirrorSources = new List<SnapMirrorSource>();

                SnapDrive.Nsf.Interfaces.StorageVolume[] volumes =

                    new SnapDrive.Nsf.Interfaces.StorageVolume[num];



                for (int i = 0; i < num; ++i)

                {

                    volumes[i] = new SnapDrive.Nsf.Interfaces.StorageVolume();



                    volumes[i].StorageSystemName = pFilerList[i];

                    volumes[i].StorageVolumeName = pVolumeList[i];



                    // init source list, with source names

                    SnapMirrorSource snapMirrorSrc = new SnapMirrorSource();

                    // The output entry keeps the caller's spelling of the names; the matching
                    // below ignores case.
                    snapMirrorSrc.SourceServer = pFilerList[i];

                    snapMirrorSrc.SourceVolume = pVolumeList[i];

                    // Destinations start empty and are filled only from the status reply.
                    snapMirrorSrc.pDestinations = new List<SnapMirrorDestination>();

                    pSnapMirrorSources.Add(snapMirrorSrc);



                }



                /*Step 2: Get the snap mirror status */

                SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusRequest request = null;

                SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusResponse response = null;



                try

                {

                    // This uses the mirror field with the snapshot-remote endpoint. Whichever init
                    // runs first on m_SDSnapMirrorProxy fixes its endpoint for later calls.
                    if (false == InitSDSnapRemoteProxy(ref m_SDSnapMirrorProxy))

                        return false;



                    request = new SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusRequest(volumes);



                    // Only vault relationships are reported.
                    request.Filter = "vault";



                    response = m_SDSnapMirrorProxy.SDSnapmirrorGetStatus(request);



                    // An error reply returns false, but pSnapMirrorSources has already been
                    // replaced with the sources and their empty destination lists.
                    if (response != null &&

                        response.Message.SDError != 0)

                    {



                        NotifyClientEvent("Snapmirror get status failed.");

                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                            response.Message,

                            response.Message.Message);

                        DisplayErrorMessage(fe);



                        return false;

                    }



                    int nNumStatusInfo = response.StorageVolumeSnapMirrorStatus.Length;



                    for (int iLoop = 0; iLoop < nNumStatusInfo; ++iLoop)

                    {

                        // Statuses without a volume, or with an empty volume or system name, are
                        // ignored.
                        if (response.StorageVolumeSnapMirrorStatus[iLoop].StorageVolume != null &&

                            !string.IsNullOrEmpty(response.StorageVolumeSnapMirrorStatus[iLoop].StorageVolume.StorageVolumeName) &&

                            !string.IsNullOrEmpty(response.StorageVolumeSnapMirrorStatus[iLoop].StorageVolume.StorageSystemName))

                        {



                            // find appropriate source in source list

                            int jLoop = 0;

                            // Sources are matched by case-insensitive volume and system name.
                            // Statuses for volumes not in the input are skipped.
                            while (jLoop < num)

                            {

                                // Example: input volume Data on filer F1 matches a status for data
                                // on f1.
                                if (0 == string.Compare(pSnapMirrorSources[jLoop].SourceVolume,

                                    response.StorageVolumeSnapMirrorStatus[iLoop].StorageVolume.StorageVolumeName, true) &&

                                    0 == string.Compare(pSnapMirrorSources[jLoop].SourceServer,

                                    response.StorageVolumeSnapMirrorStatus[iLoop].StorageVolume.StorageSystemName, true))

                                {

                                    break;

                                }

                                ++jLoop;

                            }





                            // not found

                            if (jLoop == num)

                            {

                                // Example: a status for a volume not among the inputs leaves jLoop
                                // equal to num and is skipped.
                                continue;

                            }



                            SnapDrive.Nsf.Interfaces.SnapMirrorRelationshipStatus[] pWbStat =

                                response.StorageVolumeSnapMirrorStatus[iLoop].SnapMirrorRelationshipStatus;



                            // Every relationship with both destination names set adds one
                            // destination; one missing either name is skipped.
                            for (int kLoop = 0; kLoop < pWbStat.Length; ++kLoop)

                            {

                                if (pWbStat[kLoop].SnapMirrorRelationship != null &&

                                    pWbStat[kLoop].SnapMirrorRelationship.DestinationStorageLocation != null)

                                {

                                    string destVolName =

                                        pWbStat[kLoop].SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName;

                                    string destFilerName =

                                        pWbStat[kLoop].SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName;



                                    if (!string.IsNullOrEmpty(destVolName)

                                        && !string.IsNullOrEmpty(destFilerName))

                                    {

                                        SnapMirrorDestination snapMirrorDest = new SnapMirrorDestination();

                                        snapMirrorDest.DestinationServer = destFilerName;

                                        snapMirrorDest.DestinationVolume = destVolName;

                                        // Any state other than SnapMirroring is reported as idle.
                                        snapMirrorDest.SnapMirrorState =

                                            (pWbStat[kLoop].SnapMirrorState

                                            == SnapDrive.Nsf.Interfaces.SnapMirrorState.SnapMirroring) ? EnumSnapMirrorState.SM_SNAPMIRRORING : EnumSnapMirrorState.SM_SNAPMIRROR_IDLE;



                                        // Two statuses for the same source add their destinations
                                        // to the same entry.
                                        pSnapMirrorSources[jLoop].pDestinations.Add(snapMirrorDest);

                                    }

                                }

                            }



                        }

                    }



                    // True even when no destinations were found. The output lists are then empty.
                    bRet = true;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    bRet = false;

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                    bRet = false;

                }

                catch (CommunicationException ce)

                {

                    bRet = false;

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    bRet = false;

                    DisplayErrorMessage("SDAPI SDSnapmirrorGetStatusRequest exception", e);

                    NotifyClientException(str, e);

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to get snapmirror status";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            return bRet;

        }



        /// <summary>
        /// Lists snapshots on one volume through the find-snapshot channel and returns true when
        /// any listed name matches strSnapshot.
        /// </summary>
        public bool IsSDSnapshotExistsOnDestVolume(string destVolume, string destFiler, string strSnapshot)

        {

            bool bRet = false;

            string str = "SmSDBroker::CSmSDSnapShot::IsSDSnapshotExistsOnDestVolume";



            try

            {

                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest enumSnapshotRequest =

                    new SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest();



                SnapDrive.Nsf.Interfaces.SnapshotLocator myLocator =

                            new SnapDrive.Nsf.Interfaces.SnapshotLocator();



                // The locator is attached first and then filled through both myLocator and
                // enumSnapshotRequest.Snapshot, which are the same object.
                enumSnapshotRequest.Snapshot = myLocator;

                myLocator.SnapshotName = strSnapshot;

                enumSnapshotRequest.Snapshot.StorageSystemName = destFiler;

                enumSnapshotRequest.Snapshot.StorageVolumeName = destVolume;



                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoResponse enumSnapshotResponse = null;



                try

                {

                    if (false == InitSDFindSnapShot(ref m_pFindSnapshotProxy))

                        return false;



                    enumSnapshotResponse = ((SnapDrive.Nsf.Interfaces.SDDiscovery_v10)m_pFindSnapshotProxy.Proxy).

                        SDDiscoverySnapshotListInfo(enumSnapshotRequest);



                    // An error reply is reported but does not return; any listed snapshots are
                    // still searched.
                    if (enumSnapshotResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("Snapshot Listing failed.");



                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe =

                            new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                            enumSnapshotResponse.Message,

                            enumSnapshotResponse.Message.Message);

                        DisplayErrorMessage(fe);



                    }



                    SnapDrive.Nsf.Interfaces.SDStorageSnapshot[] ssRefLocators =

                        enumSnapshotResponse.Snapshots;



                    if (ssRefLocators != null)

                    {

                        foreach (SnapDrive.Nsf.Interfaces.SDStorageSnapshot ssLoc in ssRefLocators)

                        {

                            // Only a null entry is guarded; an entry whose Snapshot is null
                            // throws, and the generic catch ends the search with false.
                            if (ssLoc != null && ssLoc.Snapshot.SnapshotName != null)

                            {

                                // The match ignores case.
                                if (0 == string.Compare(ssLoc.Snapshot.SnapshotName, strSnapshot, true))

                                {

                                    bRet = true;

                                    break;

                                }

                            }

                        }

                    }

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI List snapshot info exception", e);

                    NotifyClientException(str, e);

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to find snapshot.";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            // False covers both a missing snapshot and any error.
            return bRet;

        }





        public bool SDGetSnapmirrorTrasferStatus(List<string> pVolumeList,

                                             List<string> pFilerList,

                                             int nTimeOutInMiliSec,

                                             List<string> pDestVolList,

                                             List<string> pDestFilerList

            )

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDGetSnapmirrorTrasferStatus";

            bool bRet = false;



            // Integer division, so 1500 ms is reported as 1 second and anything under 1000 ms as
            // 0.
            int timeOut = nTimeOutInMiliSec / 1000;  //milisec to  sec



            String stateString = "Getting snapmirror transfer status with a time out of " + timeOut + " seconds";

            NotifyClientEvent(stateString, false);



            bRet = false;



            try

            {

                int nNumSds1 = pVolumeList.Count;

                int nNumSds2 = pFilerList.Count;

                if (nNumSds1 != nNumSds2)

                {

                    // Source lists of different lengths return false before any request.
                    return false;

                }



                bool isCompleteMirror = false;

                // Complete-mirror matching is chosen by the destination volume list alone.
                // pDestFilerList must then be at least as long, because it is indexed in step with
                // it.
                if (null != pDestVolList && pDestVolList.Count > 0)

                {

                    isCompleteMirror = true;

                    // The destination volume list must be as long as the source list. The
                    // destination filer list is indexed by the same position below without a
                    // separate length check here.
                    if ((nNumSds1 != pDestVolList.Count) || (nNumSds1 != pFilerList.Count))

                    {

                        return false;

                    }

                }





                // One StorageVolume per source pair, in input order.
                SnapDrive.Nsf.Interfaces.StorageVolume[] volumes = new SnapDrive.Nsf.Interfaces.StorageVolume[nNumSds1];



                int i = 0;

                while (i < nNumSds1)

                {

                    volumes[i] = new SnapDrive.Nsf.Interfaces.StorageVolume();



                    volumes[i].StorageSystemName = pFilerList[i];

                    volumes[i].StorageVolumeName = pVolumeList[i];



                    ++i;

                }





                /*Step 2: Get the snap mirror status */

                SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusRequest request = null;

                SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusResponse response = null;



                try

                {

                    // Uses the mirror field; if SDGetSnapmirrorDestinations filled it first, that
                    // proxy is reused here.
                    if (false == InitSDSnapMirrorProxy(ref m_SDSnapMirrorProxy))

                        return false;

                    request = new SnapDrive.Nsf.Interfaces.SDSnapmirrorGetStatusRequest(volumes);



                    DateTime dt = System.DateTime.Now;



                    // delay is in milliseconds: each retry sleeps 5 ms and waitTime grows by 5 per
                    // pass. Example: a 2000 ms timeout allows at most 400 passes, unless the
                    // wall-clock check ends it sooner.
                    int delay = 5;

                    for (int waitTime = 0; waitTime < nTimeOutInMiliSec; waitTime += delay)

                    {

                        // Unlike SDGetSnapmirrorUpdateStatus, the first query is sent without a
                        // sleep before it.
                        response = m_SDSnapMirrorProxy.SDSnapmirrorGetStatus(request);



                        if (response != null &&

                            response.Message.SDError != 0)

                        {

                            NotifyClientEvent("Snapmirror get status failed.");

                            FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                                response.Message,

                                response.Message.Message);

                            DisplayErrorMessage(fe);

                            bRet = false;

                            // An error reply ends polling at once with false.
                            break;

                        }



                        int nNumStatusInfo = response.StorageVolumeSnapMirrorStatus.Length;



                        // Starts true and is only ANDed, so it stays true when no relationship
                        // matches.
                        bool bIdeal = true;



                        bool bMatchSrc = false;



                        // With no destination lists, only the first volume that has any
                        // relationship is checked, and only its first relationship. Later volumes
                        // do not affect the result.
                        if (isCompleteMirror == false)

                        {

                            // Example: statuses for v1 with no relationships and v2 with three
                            // decide the result from v2's first relationship alone.
                            for (int iLoop = 0; iLoop < nNumStatusInfo; ++iLoop)

                            {

                                SnapDrive.Nsf.Interfaces.SnapMirrorRelationshipStatus[] pWbStat =

                                    response.StorageVolumeSnapMirrorStatus[iLoop].SnapMirrorRelationshipStatus;



                                if (pWbStat.Length > 0)

                                {

                                    // Example: state SnapMirroring with status Idle gives true;
                                    // any other status, or any other state, gives false.
                                    bIdeal = (pWbStat[0].SnapMirrorState == SnapDrive.Nsf.Interfaces.SnapMirrorState.SnapMirroring &&

                                                pWbStat[0].SnapMirrorStatus == SnapDrive.Nsf.Interfaces.SnapMirrorStatus.Idle) && bIdeal;



                                    bMatchSrc = true;



                                    break;

                                }

                            }

                        }

                        else

                        {

                            // With destination lists, the loops stop at the first
                            // source/destination pair that matches. bIdeal then reflects that
                            // single relationship.
                            for (int iLoop = 0; iLoop < nNumSds1 && !bMatchSrc; ++iLoop)

                            {

                                for (int jLoop = 0; jLoop < nNumStatusInfo && !bMatchSrc; ++jLoop)

                                {

                                    // Source system and volume are compared case-insensitively
                                    // with each returned volume status.
                                    if (0 == string.Compare(pFilerList[iLoop],

                                        response.StorageVolumeSnapMirrorStatus[jLoop].StorageVolume.StorageSystemName, true)

                                        &&

                                        0 == string.Compare(pVolumeList[iLoop],

                                        response.StorageVolumeSnapMirrorStatus[jLoop].StorageVolume.StorageVolumeName, true)

                                        )

                                    {

                                        SnapDrive.Nsf.Interfaces.SnapMirrorRelationshipStatus[] pWbStat =

                                            response.StorageVolumeSnapMirrorStatus[jLoop].SnapMirrorRelationshipStatus;



                                        for (int kLoop = 0; kLoop < pWbStat.Length; ++kLoop)

                                        {

                                            // Both destination names must match the destination
                                            // entries at the same index as the source pair.
                                            if (pWbStat[kLoop].SnapMirrorRelationship != null &&

                                                pWbStat[kLoop].SnapMirrorRelationship.DestinationStorageLocation != null &&

                                                0 == string.Compare(pDestFilerList[iLoop],

                                                pWbStat[kLoop].SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName, true)

                                                &&

                                                0 == string.Compare(pDestVolList[iLoop],

                                                pWbStat[kLoop].SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName, true)

                                                )

                                            {



                                                // Note:sometimes status can be idle instead of SnapMirrorState.SnapMirroring

                                                bIdeal = (pWbStat[kLoop].SnapMirrorState == SnapDrive.Nsf.Interfaces.SnapMirrorState.SnapMirroring &&

                                                    pWbStat[kLoop].SnapMirrorStatus == SnapDrive.Nsf.Interfaces.SnapMirrorStatus.Idle) && bIdeal;



                                                bMatchSrc = true;



                                                break;

                                            }

                                        }

                                    }

                                }

                            }

                        }



                        // Success needs both an idle mirroring state and a matched relationship. A
                        // response with no matching relationship yields false even though bIdeal
                        // stays true.
                        bRet = (bIdeal && bMatchSrc) ? true : false;



                        TimeSpan ts = DateTime.Now.Subtract(dt);

                        double curTime = ts.TotalMilliseconds;

                        // The loop stops as soon as bIdeal is true, even when nothing matched. In
                        // that case bRet is already false.
                        if (bIdeal == true)

                        {

                            break;

                        }

                        else

                        {

                            // Timeout is judged by wall clock since dt, not by the waitTime
                            // counter.
                            if (curTime >= nTimeOutInMiliSec)

                            {

                                int t1 = timeOut;

                                // The message uses the rounded-down seconds value computed at the
                                // top of the method.
                                NotifyClientEvent("Snapmirror status is not Idle till " + t1 + " seconds..  Operation TimedOut...");

                                break;

                            }

                            // Sleeps only on the not-idle path, after the timeout check.
                            System.Threading.Thread.Sleep(delay);



                            NotifyClientEvent("Snapmirror Status is not Idle, trying again.....");

                        }

                    }



                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    bRet = false;

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                    bRet = false;

                }

                catch (CommunicationException ce)

                {

                    bRet = false;

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    bRet = false;

                    DisplayErrorMessage("SDAPI SDSnapmirrorGetStatusRequest exception", e);

                    NotifyClientException(str, e);

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to get snapmirror status";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            // False when polling timed out, got an error reply, matched nothing or threw.
            return bRet;

        }







        public bool SDGetVersionUuidBySnaphotName(string strPriStorageVolumeName,

                                                string strPriStorageSystemName,

                                                string strSnapshotName,

                                                ref List<SmSnapshotLocator> pLocatorList)

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDGetVersionUuidBySnaphotName";

            bool bRet = false;

            try

            {

                // Both primary names are required. An empty or null value returns false without a
                // service call.
                if ((null == strPriStorageVolumeName) || strPriStorageVolumeName.Length < 1

                    || (null == strPriStorageSystemName) || strPriStorageSystemName.Length < 1

                    )

                {

                    bRet = false;

                    return false;

                }



                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest request =

                    new SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest();



                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoResponse response = null;



                try

                {

                    SnapDrive.Nsf.Interfaces.SnapshotLocator priLocator =

                                new SnapDrive.Nsf.Interfaces.SnapshotLocator();



                    //Initialize Request Parameters

                    request.Snapshot = priLocator;

                    // Attached first and then filled through both references, which point to the
                    // same locator.
                    priLocator.SnapshotName = strSnapshotName;

                    request.Snapshot.StorageSystemName = strPriStorageSystemName;

                    request.Snapshot.StorageVolumeName = strPriStorageVolumeName;



                    // Uses the discovery proxy from InitSDDiscoverClient, not the find-snapshot
                    // channel used by IsSDSnapshotExistsOnDestVolume.
                    if (false == InitSDDiscoverClient(ref m_pDiscoverProxy))

                    {

                        bRet = false;

                        return false;

                    }



                    response = m_pDiscoverProxy.SDDiscoverySnapshotListInfo(request);



                    // The list is replaced before reading the response, so it is new even when
                    // nothing is found.
                    pLocatorList = new List<SmSnapshotLocator>();



                    // A null Snapshots array throws at Length, and the generic catch returns false
                    // after pLocatorList was already replaced.
                    SnapDrive.Nsf.Interfaces.SDStorageSnapshot[] snapshots =

                        response.Snapshots;



                    // Every listed snapshot is copied, without comparing its name with
                    // strSnapshotName.
                    for (int i = 0; i < snapshots.Length; ++i)

                    {

                        SnapDrive.Nsf.Interfaces.SDStorageSnapshot snapshot =

                            snapshots[i];

                        SmSnapshotLocator locator = new SmSnapshotLocator();

                        locator.StorageSystemName = snapshot.Snapshot.StorageSystemName;

                        locator.StorageVolumeName = snapshot.Snapshot.StorageVolumeName;

                        locator.SnapshotName = snapshot.Snapshot.SnapshotName;

                        locator.VersionUuid = snapshot.Snapshot.VersionUuid;



                        pLocatorList.Add(locator);

                    }



                    // True when at least one snapshot came back; the reply's SDError is not read.
                    bRet = pLocatorList.Count > 0 ? true : false;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    bRet = false;

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    bRet = false;

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    bRet = false;

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    bRet = false;

                    DisplayErrorMessage("SDAPI SDGetVersionUuidBySnaphotName exception", e);

                    NotifyClientException(str, e);

                }

            }



            catch (Exception ex)

            {

                string fException = "Failed to get snapmirror status";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            return bRet;

        }



        /// <summary>

        /// Uses SDSnapRemote::SDRetentionPolicyRuleSet to create/update

        /// a retention policy rule for the given snapmirror relationship.

        /// </summary>

        /// <param name="pPrimaryStorageList">Storage system of the primary volume.</param>

        /// <param name="pPrimaryVolumeList">Primary volume.</param>

        /// <param name="pSecondaryStorageList">Storage system of the secondary volume.</param>

        /// <param name="pSecondaryVolumeList">Secondary volume.</param>

        /// <param name="pSnapLabel">Snapshot label the rule applies to.</param>

        /// <param name="nNumberOfSnapsToKeep">Number of Snapshots to Keep at Secondary Location.</param>

        /// <param name="pSnapMirrorPolicy">Snapmirror policy name.</param>

        /// <returns></returns>

        public bool SDSetRetentionRuleInGivenPolicy(

                                                string pPrimaryStorageList,

                                                string pPrimaryVolumeList,

                                                string pSecondaryStorageList,

                                                string pSecondaryVolumeList,

                                                string pSnapLabel,

                                                string nNumberOfSnapsToKeep,

                                                string pSnapMirrorPolicy

                                                )

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDSetRetentionRuleInGivenPolicy";

            bool bRet = false;



            try

            {

                // Set the SD Retention Policy Rule data structures based on inputs

                SnapDrive.Nsf.Interfaces.SDRetentionPolicyRuleSetRequest SDRetentionPolicyRuleSetRequest =

                    new SnapDrive.Nsf.Interfaces.SDRetentionPolicyRuleSetRequest();



                // Exactly one rule and one relationship are sent, each built from the single
                // strings passed in.
                SDRetentionPolicyRuleSetRequest.RetentionPolicyRules =
                    new SnapDrive.Nsf.Interfaces.RetentionPolicyRule[1];
                SDRetentionPolicyRuleSetRequest.RetentionPolicyRules[0] =
                new SnapDrive.Nsf.Interfaces.RetentionPolicyRule();



                // SD Retention Policy Attributes

                SDRetentionPolicyRuleSetRequest.RetentionPolicyRules[0].SnapMirrorPolicy = pSnapMirrorPolicy;



                SDRetentionPolicyRuleSetRequest.RetentionPolicyRules[0].SnapLabel = pSnapLabel;



                // The keep count is passed on as text, unchanged.
                SDRetentionPolicyRuleSetRequest.RetentionPolicyRules[0].NumberOfSnapsToKeep = nNumberOfSnapsToKeep;



                // Snapshot preservation is always switched on for the rule.
                System.Nullable<bool> bPreserveSnaps = true;

                SDRetentionPolicyRuleSetRequest.RetentionPolicyRules[0].PreserveSnaps = bPreserveSnaps;





                // Set the Source and associated Destination of the SnapMirror Relationship



                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship[1];

                // The primary system and volume become the source, and the secondary ones the
                // destination.
                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships[0] = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship();



                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships[0].SourceStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();

                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships[0].SourceStorageLocation.StorageSystemName = pPrimaryStorageList;



                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships[0].SourceStorageLocation.StorageVolumeName = pPrimaryVolumeList;



                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships[0].DestinationStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();

                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships[0].DestinationStorageLocation.StorageSystemName = pSecondaryStorageList;



                SDRetentionPolicyRuleSetRequest.SnapMirrorRelationships[0].DestinationStorageLocation.StorageVolumeName = pSecondaryVolumeList;



                SnapDrive.Nsf.Interfaces.SDRetentionPolicyRuleSetResponse SDRetentionPolicyRuleSetResponse = null;



                try

                {

                    // Uses the snapshot-remote proxy; a failed init returns false before sending.
                    if (false == InitSDSnapRemoteProxy(ref m_SDSnapRemoteProxy))

                        return false;



                    SDRetentionPolicyRuleSetResponse = m_SDSnapRemoteProxy.SDRetentionPolicyRuleSet(SDRetentionPolicyRuleSetRequest);



                    // Success needs SDError 0; nothing else in the reply is read.
                    bRet = SDRetentionPolicyRuleSetResponse.Message.SDError == 0 ? true : false;

                    if (bRet == false)

                    {

                        NotifyClientEvent("Set Rule in given policy  failed.");

                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                         SDRetentionPolicyRuleSetResponse.Message,

                         SDRetentionPolicyRuleSetResponse.Message.Message);

                        DisplayErrorMessage(fe);



                        bRet = false;

                    }



                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI SDRetentionPolicyRuleSet  exception", e);

                    NotifyClientException(str, e);

                }

            }



            catch (Exception ex)

            {

                string fException = "Failed to get retention rule";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            return bRet;

        }



        /// <summary>
        /// Deletes snapshots named by full locators (system, volume, name and version UUID) in one
        /// batch request, copying both associated-delete flags to every entry.
        /// </summary>
        public bool SDDeleteSnapshotByItsLocator(List<SmSnapshotLocator> pLocator, bool bDeleteAssociatedSnapshots, bool bDeleteAssociatedSnapshotsSpecified,  bool bAbortOnError)

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDDeleteSnapshotByItsLocator";

            bool bRet = false;



            try

            {

                SnapDrive.Nsf.Interfaces.SDSnapshotsDeleteRequest req = new SnapDrive.Nsf.Interfaces.SDSnapshotsDeleteRequest();

                req.bAbortOnError = bAbortOnError;



                req.iConcurrencyLevel = 0;



                List<SnapDrive.Nsf.Interfaces.SnapshotDeleteParam> paramList = new List<SnapDrive.Nsf.Interfaces.SnapshotDeleteParam>();



                // Example: two locators give two delete parameters that carry the same
                // associated-delete flags.
                foreach (SmSnapshotLocator locator in pLocator)

                {

                    SnapDrive.Nsf.Interfaces.SnapshotDeleteParam param = new SnapDrive.Nsf.Interfaces.SnapshotDeleteParam();

                    param.SnapshotLocator = new SnapDrive.Nsf.Interfaces.SnapshotLocator();

                    param.SnapshotLocator.StorageSystemName = locator.StorageSystemName;

                    param.SnapshotLocator.StorageVolumeName = locator.StorageVolumeName;

                    param.SnapshotLocator.SnapshotName = locator.SnapshotName;

                    param.SnapshotLocator.VersionUuid = locator.VersionUuid;

                    // Repeats the previous assignment with the same value.
                    param.SnapshotLocator.VersionUuid = locator.VersionUuid;

                    param.DeleteAssociatedSnapshots = bDeleteAssociatedSnapshots;

                    // The Specified flag comes from the caller, so passing false leaves
                    // DeleteAssociatedSnapshots unsent whatever its value.
                    param.DeleteAssociatedSnapshotsSpecified = bDeleteAssociatedSnapshotsSpecified;



                    paramList.Add(param);

                }



                // All locators go in one request, whose result entries are checked below.
                req.inParams = paramList.ToArray();



                SnapDrive.Nsf.Interfaces.SDSnapshotsDeleteResponse response = null;



                try

                {



                    // A failed proxy init returns false before the request is sent.
                    if (false == InitSDSnapShotClient(ref m_proxy))

                        return false;



                    response = m_proxy.SDSnapshotsDelete(req);



                    // Starts true and is only cleared, so null results or results with null
                    // messages count as success.
                    bool bRets = true;



                    SnapDrive.Nsf.Interfaces.SnapshotDeleteResult[] postDeleteResult = response.deleteResults;



                    if (postDeleteResult != null && postDeleteResult.Length > 0)

                    {

                        // Example: results with codes 1 and 2 give false; the 2 is reported with
                        // its text and code.
                        foreach (SnapDrive.Nsf.Interfaces.SnapshotDeleteResult sdr in postDeleteResult)

                        {

                            // Codes 0 and 1 are both treated as success per snapshot.
                            if (sdr != null && sdr.Message != null && sdr.Message.SDError != 0 && sdr.Message.SDError != 1)

                            {

                                bRets = false;



                                if (!string.IsNullOrEmpty(sdr.Message.Message))

                                {

                                    NotifyClientEvent(sdr.Message.Message);

                                    NotifyClientEvent(sdr.Message.SDError.ToString());

                                }

                            }

                        }



                        return bRets;

                    }



                    // No results at all means failure, matching the other batch calls.
                    return false;



                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI delete snapshot exception", e);

                    NotifyClientException(str, e);

                }

            }



            catch (Exception ex)

            {

                bRet = false;

                string fException = "Failed to delete snapshot.";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            // bRet is never set true, so this line returns false; success comes only from return
            // bRets above.
            return bRet;

        }





        /// <summary>
        /// Sends one autosupport message through the admin proxy, addressed either to a disk's
        /// storage resource or to a storage system name.
        /// </summary>
        public bool SDSendEMSAutoSupport(string strFiler,

                                         string strDisk,

                                         string strEventSource,

                                         string strEventDesc,

                                         string strAppVersion,

                                         string strCategory,

                                         int nEventID,

                                         int nLogLevel,

                                         bool bAsup)

        {

            string str = "SmSDBroker::CSmSDSnapShot::SDSendEMSAutoSupport";

            try

            {

                SnapDrive.Nsf.Interfaces.SDAdminSendAutosupportRequest snapRequest =

                    new SnapDrive.Nsf.Interfaces.SDAdminSendAutosupportRequest();



                // Note: only one of the two should be filled out. Choose from file/LUN

                if (strFiler == null && strDisk != null)

                {

                    List<string> pLUNList = new List<string>();

                    pLUNList.Add(strDisk);

                    SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints = null;

                    bool fTemp = false;

                    // An empty conversion result throws at the index below, and the outer catch
                    // returns false.
                    ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref fTemp);



                    // Only the first converted resource is used. The converted resources are not
                    // released here.
                    snapRequest.StorageResource = pAccessPoints[0];

                }

                else

                {

                    // Every case other than a null strFiler with a non-null strDisk ends here, so
                    // two nulls send a null system name.
                    snapRequest.StorageSystemName = strFiler;

                }



                SnapDrive.Nsf.Interfaces.AutosupportMessage asupMsg =

                    new SnapDrive.Nsf.Interfaces.AutosupportMessage();



                // Attached before filling; the assignments below write into the same object.
                snapRequest.AutosupportMessage = asupMsg;





                // asupMsg is already attached, so these writes reach the request.
                asupMsg.EventID         = nEventID;

                asupMsg.EventSource     = strEventSource;

                asupMsg.EventDesc       = strEventDesc;

                asupMsg.AppVersion      = strAppVersion;

                asupMsg.Category        = strCategory;

                // The int level is cast to uint, so a negative value wraps: -1 is sent as
                // 4294967295.
                asupMsg.LogLevel        = (uint)nLogLevel;

                asupMsg.MessageGenerated = bAsup;



                SnapDrive.Nsf.Interfaces.SDAdminSendAutosupportResponse snapResponse = null;



                try

                {

                    // The admin client is always built for C_MODE, whatever the target system.
                    if (false == InitSDAdminClient(ref m_pSDAdminProxy, FilerType.C_MODE))

                        return false;



                    snapResponse = m_pSDAdminProxy.SDAdminSendAutosupport(snapRequest);



                    // A non-zero SDError ends with false after reporting.
                    if (snapResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("SDAdminSendAutosupport failed.");

                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                         snapResponse.Message,

                         snapResponse.Message.Message);

                        DisplayErrorMessage(fe);

                        return false;

                    }



                    NotifyClientEvent("Storage system EMS/Asup message is sent successfully", true);

                    return true;

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI SDAdminSendAutosupport exception", e);

                    NotifyClientException(str, e);

                }

                finally

                {

                    if (null != snapRequest)

                    {

                        // The request is disposed on every path through the inner try, including a
                        // failed proxy init.
                        IDisposable disposalGostat = snapRequest as IDisposable;

                        if (disposalGostat != null)

                            disposalGostat.Dispose();

                        snapRequest = null;

                    }

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to send EMS Autosupport message.";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex);

                NotifyClientException(str, ex);

            }

            // Reached only after a caught exception.
            return false;

        }





        /// <summary>

        /// Uses SDSnapRemote::SDRetentionPolicyRuleGet to get the retention policy rules

        /// of the snapmirror relationships of the given volumes.

        /// </summary>

        /// <param name="pVolumeList">List of primary volumes.</param>

        /// <param name="pFilerList">Corresponding filer list.</param>

        /// <param name="pMirrorSources">

        /// Output list of SnapMirrorSource with the destinations and their retention rules.

        /// </param>

        /// <returns></returns>

        public bool GetRelationshipRetentionPolicyRuleInfo(

                                                          List<string> pVolumeList,

                                                          List<string> pFilerList,

                                                          ref List<SnapMirrorSource> pMirrorSources)

        {



            string str = "SmSDBroker::CSmSDSnapShot::GetRelationshipRetentionPolicyRuleInfo";

            bool bRet = false;





            // Step 0: Get the snapmirror destinations for corresponding volume name/file name list



            List<SnapMirrorSource> srcDestList = null;



            // Relationship pairs come from the vault-filtered destination lookup. A failure there
            // ends the call before any rule request is made.
            bRet = SDGetSnapmirrorDestinations(

                                                pVolumeList,

                                                pFilerList,

                                                ref srcDestList

                                                );



            if (!bRet)

            {

                return false;

            }





            try

            {

                /* Step 1: Build the snap mirror relationships */

                int totalNumOfSnapmirrorDestRelationships = 0;



                int nNumberSnapmirrorSources = 0;



                // The total sets the request array size, so every slot is filled below through
                // relIndex.
                for (nNumberSnapmirrorSources = 0;

                    nNumberSnapmirrorSources < srcDestList.Count;

                    ++nNumberSnapmirrorSources)

                {

                    // Example: sources with two, zero and one destinations total three, so the
                    // request array has three slots.
                    totalNumOfSnapmirrorDestRelationships += (int)srcDestList[nNumberSnapmirrorSources].pDestinations.Count;

                }



                // relIndex walks the array in source order, then destination order within each
                // source.
                int relIndex = 0;

                // here. prepare Rule Gets request structure.

                SnapDrive.Nsf.Interfaces.SDRetentionPolicyRuleGetRequest SDRetentionPolicyRuleGetRequest =

                    new SnapDrive.Nsf.Interfaces.SDRetentionPolicyRuleGetRequest();





                SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships =

                    new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship[totalNumOfSnapmirrorDestRelationships];



                // Each pair is copied from srcDestList; no filter is set on this request.
                for (int nValidDest = 0;

                    nValidDest < srcDestList.Count;

                    ++nValidDest)

                {

                    int numOfDest = srcDestList[nValidDest].pDestinations.Count;



                    for (int nDest = 0;

                        nDest < numOfDest;

                        ++nDest)

                    {

                        SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships[relIndex] =

                            new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship();



                        SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships[relIndex].SourceStorageLocation =

                            new SnapDrive.Nsf.Interfaces.StorageVolume();

                        SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships[relIndex].SourceStorageLocation.

                                                StorageSystemName = srcDestList[nValidDest].SourceServer;

                        SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships[relIndex].SourceStorageLocation.

                                               StorageVolumeName = srcDestList[nValidDest].SourceVolume;



                        SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships[relIndex].DestinationStorageLocation =

                                                new SnapDrive.Nsf.Interfaces.StorageVolume();

                        SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships[relIndex].DestinationStorageLocation.

                                               StorageSystemName = srcDestList[nValidDest].pDestinations[nDest].DestinationServer;

                        SDRetentionPolicyRuleGetRequest.SnapMirrorRelationships[relIndex].DestinationStorageLocation.

                                               StorageVolumeName = srcDestList[nValidDest].pDestinations[nDest].DestinationVolume;



                        ++relIndex;

                    }

                }



                SnapDrive.Nsf.Interfaces.SDRetentionPolicyRuleGetResponse SDRetentionPolicyRuleGetResponse = null;



                try

                {

                    // With no destinations at all, the request carries an empty relationship array
                    // and is still sent.
                    if (false == InitSDSnapRemoteProxy(ref m_SDSnapRemoteProxy))

                        return false;



                    SDRetentionPolicyRuleGetResponse = m_SDSnapRemoteProxy.SDRetentionPolicyRuleGet(SDRetentionPolicyRuleGetRequest);



                    bRet = SDRetentionPolicyRuleGetResponse.Message.SDError == 0 ? true : false;

                    if (bRet == false)

                    {

                        NotifyClientEvent("Retention Policy Rule get  failed.");

                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe = new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                         SDRetentionPolicyRuleGetResponse.Message,

                         SDRetentionPolicyRuleGetResponse.Message.Message);

                        DisplayErrorMessage(fe);

                        bRet = false;

                    }

                    else

                    {

                        // The output list is replaced only after a successful reply; on an error
                        // reply pMirrorSources keeps the caller's value.
                        pMirrorSources = new List<SnapMirrorSource>();



                        // Each returned relationship becomes its own source entry with exactly one
                        // destination.
                        for (int i = 0; i < SDRetentionPolicyRuleGetResponse.RelationshipRetentionPolicyRuleInfo.Length; i++)

                        {

                            SnapMirrorSource mirrorSources = new SnapMirrorSource();

                            mirrorSources.pDestinations = new List<SnapMirrorDestination>();



                            //Copy Source Information

                            mirrorSources.SourceServer =

                                SDRetentionPolicyRuleGetResponse.RelationshipRetentionPolicyRuleInfo[i].SnapMirrorRelationship.SourceStorageLocation.StorageSystemName;

                            // A null relationship or location in the reply throws into the generic
                            // catch, leaving pMirrorSources partly filled.
                            mirrorSources.SourceVolume =

                                SDRetentionPolicyRuleGetResponse.RelationshipRetentionPolicyRuleInfo[i].SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName;



                            //Copy Destination information

                            mirrorSources.pDestinations.Add(new SnapMirrorDestination());

                            // Every output entry holds exactly one destination, at index 0.
                            mirrorSources.pDestinations[0].DestinationServer =

                                SDRetentionPolicyRuleGetResponse.RelationshipRetentionPolicyRuleInfo[i].SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName;

                            mirrorSources.pDestinations[0].DestinationVolume =

                                SDRetentionPolicyRuleGetResponse.RelationshipRetentionPolicyRuleInfo[i].SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName;



                            mirrorSources.pDestinations[0].RetentionRuleList = new List<OneRetentionRule>();



                            SnapDrive.Nsf.Interfaces.RetentionPolicyRule[] retentionRules =

                                SDRetentionPolicyRuleGetResponse.RelationshipRetentionPolicyRuleInfo[i].RetentionPolicyRules;



                            // Example: a relationship with rules labelled daily keeping 7 and
                            // weekly keeping 4 gives two OneRetentionRule entries, in reply order.
                            for (int rul = 0; rul < retentionRules.Length; rul++)

                            {

                                SnapDrive.Nsf.Interfaces.RetentionPolicyRule retentionRule = retentionRules[rul];

                                OneRetentionRule rule = new OneRetentionRule();

                                rule.Label = retentionRule.SnapLabel;

                                // The kept count is sent as text and parsed back here. A
                                // non-numeric value throws and is reported by the catch blocks.
                                rule.nSnapshotRetention = Convert.ToInt32(retentionRule.NumberOfSnapsToKeep);

                                mirrorSources.pDestinations[0].RetentionRuleList.Add(rule);

                            }



                            // Relationships without rules are left out of the output.
                            if (mirrorSources.pDestinations[0].RetentionRuleList != null &&

                                    mirrorSources.pDestinations[0].RetentionRuleList.Count > 0)

                            {

                                pMirrorSources.Add(mirrorSources);

                            }

                        }

                    }

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI SDRetentionPolicyRuleGet  exception", e);

                    NotifyClientException(str, e);

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to get Retention Policy Rule";

                string fStr = "SnapManager Exception";

                DisplayErrorMessage(fStr, fException, ex, false);

                NotifyClientException(str, ex);

            }

            return bRet;

        }





        /// <summary>
        /// Lists every snapshot of one volume through the find-snapshot channel. It returns
        /// nothing, so callers see failure only as an empty or partial list.
        /// </summary>
        public void GetAllSnapshotList(ref List<SmSnapshotLocator> pListSnapshotLocator,

                                        string strVol, string strStorageSystem)

        {

            // Collected locally, so the caller's list object is never modified.
            List<SmSnapshotLocator> listSmLocator = new List<SmSnapshotLocator>();

            string fStr = "SmSDBroker::CSmSDSnapShot::GetAllSnapshotList";

            try

            {

                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest enumSnapshotRequest =

                    new SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoRequest();



                SnapDrive.Nsf.Interfaces.SnapshotLocator myLocator =

                            new SnapDrive.Nsf.Interfaces.SnapshotLocator();



                enumSnapshotRequest.Snapshot = myLocator;

                myLocator.StorageSystemName = strStorageSystem;

                enumSnapshotRequest.Snapshot.StorageVolumeName = strVol;

                // An empty snapshot name is sent in the request.
                enumSnapshotRequest.Snapshot.SnapshotName = "";

                SnapDrive.Nsf.Interfaces.SDDiscoverySnapshotListInfoResponse enumSnapshotResponse = null;



                try

                {



                    // Returning here skips the assignment at the end, so after a failed init
                    // pListSnapshotLocator keeps the caller's value.
                    if (false == InitSDFindSnapShot(ref m_pFindSnapshotProxy))

                        return;



                    // Casts the channel's Proxy to the discovery interface for this call.
                    enumSnapshotResponse = ((SnapDrive.Nsf.Interfaces.SDDiscovery_v10)m_pFindSnapshotProxy.Proxy).

                                SDDiscoverySnapshotListInfo(enumSnapshotRequest);



                    // An error reply is reported, but any snapshots in the reply are still copied.
                    if (enumSnapshotResponse.Message.SDError != 0)

                    {

                        NotifyClientEvent("CSmSDSnapShot::GetAllSnapshotList -> Snapshot Listing failed.");

                        FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe =

                            new FaultException<SnapDrive.Nsf.Interfaces.SDMessage>(

                            enumSnapshotResponse.Message,

                            enumSnapshotResponse.Message.Message);

                        DisplayErrorMessage(fe);



                    }



                    SnapDrive.Nsf.Interfaces.SDStorageSnapshot[] ssRefLocators =

                        enumSnapshotResponse.Snapshots;



                    // A null Snapshots array leaves the result empty without an error.
                    if (ssRefLocators != null)

                    {

                        foreach (SnapDrive.Nsf.Interfaces.SDStorageSnapshot ssLoc in ssRefLocators)

                        {

                            // A null entry, or one with a null Snapshot or volume name, throws
                            // below; the catch ends the listing, and the entries copied so far are
                            // still handed out.
                            SmSnapshotLocator mySmLocator = new SmSnapshotLocator();

                            mySmLocator.SnapshotName = ssLoc.Snapshot.SnapshotName;

                            mySmLocator.StorageSystemName = ssLoc.Snapshot.StorageSystemName;



                            // Volume names of the form "a:b" keep only the part after the first
                            // colon.
                            if (ssLoc.Snapshot.StorageVolumeName.Contains(":"))

                            {

                                char[] delimiterf = {':'};

                                string[] strTmpf = ssLoc.Snapshot.StorageVolumeName.Split(delimiterf);

                                // Example: svm1:vol_data is stored as vol_data, and a:b:c keeps
                                // only b.
                                mySmLocator.StorageVolumeName = strTmpf[1];

                            }

                            else

                            {

                                mySmLocator.StorageVolumeName = ssLoc.Snapshot.StorageVolumeName;

                            }



                            mySmLocator.VersionUuid = ssLoc.Snapshot.VersionUuid;

                            listSmLocator.Add(mySmLocator);

                        }

                    }

                }

                catch (FaultException<SnapDrive.Nsf.Interfaces.SDMessage> fe)

                {

                    DisplayErrorMessage(fe);

                }

                catch (FaultException se)

                {

                    DisplayErrorMessage("SDAPI Fault Exception", se);

                }

                catch (CommunicationException ce)

                {

                    DisplayErrorMessage("SnapDrive Communication Error", ce);

                }

                catch (Exception e)

                {

                    DisplayErrorMessage("SDAPI List snapshot info exception", e);

                    NotifyClientException(fStr, e);

                }

            }

            catch (Exception ex)

            {

                string fException = "Failed to find snapshot.";

                string fStr1 = "SnapManager Exception";

                DisplayErrorMessage(fStr1, fException, ex, false);

                NotifyClientException(fStr, ex);

            }



            // The output is always replaced, and stays empty when any step failed.
            pListSnapshotLocator = listSmLocator;

        }



        #endregion

    }

}

/*
 * Shared plumbing for the three service proxies: endpoint URI templates and service display names,
 * the server and port every proxy connects to, and a helper that raises serializer limits on a
 * contract. Building any derived proxy first runs Initilaize through the protected constructor.
 * Initilaize checks the machine name, reads the port and tries to make sure the remote Windows
 * service is running. Only after that does the derived constructor open its channel through
 * OpenServiceChannel.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceModel;
using SMBCInterfaces;
using System.ServiceProcess;

namespace SMBCServiceProxy
{
    /// <summary>
    /// In each URI template, {0} is the machine name and {1} the port string; the display names are
    /// used only in error messages.
    /// </summary>
    internal class SMEndPointHelpers
    {
        public const string _bc_config = "net.tcp://{0}:{1}/snapManager/exchange/businessContinuance/config";
        public const string _bc_rep = "net.tcp://{0}:{1}/snapManager/exchange/businessContinuance/replication";
        public const string _bc_wkflow = "net.tcp://{0}:{1}/snapManager/exchange/businessContinuance/mgmt";

        public const string _bc_mgmt_svc = "Business Continuance Management Service";
        public const string _bc_rep_svc = "Business Continuance Replication Service";
        public const string _bc_config_svc = "Business Continuance Configuration Service";
    }

    public abstract class SMClientChannelBase
    {
        public abstract void OpenServiceChannel();

        public abstract void CloseServiceChannel();

        /// <summary>
        /// Set by Initilaize and used as the host in every endpoint URI and SPN.
        /// </summary>
        public string server =string.Empty;

        /// <summary>
        /// Starts as the default from SMProxyHelper. Initilaize replaces it with ReadPortValue,
        /// which reads the registry of the machine running this code, not the registry of server.
        /// </summary>
        public string strPort = SMProxyHelper._port_def;

        /// <summary>
        /// Only a null or empty name throws. Everything after the port read is best effort, so a
        /// service that cannot be listed or started shows up later as a failure to open the
        /// channel.
        /// </summary>
        public void Initilaize(string machinename)
        {
            if (string.IsNullOrEmpty(machinename))
            {
                throw new SMException(SMEStrings.StringTable.GetString("SMBCSERVICEPROXY_ERRORSMCLIENTC_12"));
            }

            server = machinename;

            //read the port value from registry
            strPort = SMProxyHelper.ReadPortValue();

            //find and start our service on the server if not alreay started.
            try
            {
                bool running = false;
                // Lists the services on the remote machine; lacking rights or an unreachable host
                // throws, and the catch below swallows it.
                ServiceController[] svcs = ServiceController.GetServices(machinename);
                if (null != svcs)//just in case, some dumb system may not allow to read windows services of other machines.
                {
                    foreach (ServiceController svc in svcs)
                    {
                        // Case-insensitive name match. A service that is present but stopped,
                        // paused or still starting counts as not running, so a start is attempted.
                        if (svc.ServiceName.ToLower() == SMProxyHelper._svc_name.ToLower() &&
                            svc.Status == ServiceControllerStatus.Running)
                        {
                            running = true;
                            break;
                        }
                    }

                    if (false == running)
                    {
                        ServiceController obj = new ServiceController(SMProxyHelper._svc_name, machinename);
                        if (null != obj)
                        {
                            // Start throws if the service cannot be started from its current
                            // state; WaitForStatus throws System.ServiceProcess.TimeoutException
                            // if Running is not reached within one minute. The catches below
                            // swallow both.
                            obj.Start();
                            obj.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 1, 0));
                        }
                    }
                }
            }
            catch (Exception)
            { }
            catch { }
        }

        /// <summary>
        /// Protected, so only derived proxies call it, and it finishes before the derived
        /// constructor body opens the channel.
        /// </summary>
        protected SMClientChannelBase(string machinename)
        {
            Initilaize(machinename);
        }

        //sme 1.0 client when connecting to sme 2.0 server service, does not pass 
        //checksum structure correctly in sme 2.0 version, svm 2.0 version 
        //modified the checksum structure into SMChecksum_Pvt which will be 
        //used by SM 1.0 GUI to pass the data to server. pvt structure does not 
        //have unneccessary info.
        //Set this function on your code to support the same. 
        public static void SetDataContractSerializerBehavior(
                                                                System.ServiceModel.Description.ContractDescription contractDescription
                                                             )
        {
            try
            {
                // For every operation in the contract, makes sure a
                // DataContractSerializerOperationBehavior exists with MaxItemsInObjectGraph set to
                // Int32.MaxValue, updating an existing one or adding a new one. It must run before
                // the channel factory opens. An error on one operation is swallowed and the loop
                // moves on, so this method does not throw.
                if (null == contractDescription ||
                    null == contractDescription.Operations)
                {
                    return;
                }

                foreach (System.ServiceModel.Description.OperationDescription od in contractDescription.Operations)
                {
                    try
                    {
                        if (null == od ||
                            null == od.Behaviors)
                        {
                            continue;
                        }

                        // Updating the existing behavior in place keeps any other serializer
                        // settings it already carries.
                        if (od.Behaviors.Contains(typeof(System.ServiceModel.Description.DataContractSerializerOperationBehavior)))
                        {
                            System.ServiceModel.Description.DataContractSerializerOperationBehavior doc =
                                od.Behaviors[typeof(System.ServiceModel.Description.DataContractSerializerOperationBehavior)] as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                            if (null == doc)
                            {
                                continue;
                            }

                            doc.MaxItemsInObjectGraph = Int32.MaxValue;
                        }
                        else
                        {
                            // Operations that have no such behavior get a new one bound to that
                            // operation.
                            System.ServiceModel.Description.DataContractSerializerOperationBehavior doc =
                                new System.ServiceModel.Description.DataContractSerializerOperationBehavior(od);
                            doc.MaxItemsInObjectGraph = Int32.MaxValue;
                            od.Behaviors.Add(doc);
                        }
                    }
                    catch (Exception)
                    { }
                    catch { }
                }
            }  
            catch (Exception)
            { }
            catch { }
        }
     }
}

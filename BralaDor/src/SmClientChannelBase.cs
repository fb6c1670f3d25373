/*
 * Abstract base for the service clients. Derived classes open and close their own channels and
 * build endpoints from server. Before a derived constructor can connect, this constructor stores
 * the server name and, if no service named SWSvc is found running on that machine, starts it and
 * waits up to two minutes. Every failure in that step is caught, so construction continues and the
 * later connection attempt reports the problem. A separate static helper raises the serializer's
 * object-graph item limit on each operation of a contract.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace BralaDor
{
    /// <summary>
    /// SnapManager client channel base class
    /// </summary>
    public abstract class SmClientChannelBase
    {
        /// <summary>
        /// Derived classes create and open their channel here, using server.
        /// </summary>
        public abstract void OpenServiceChannel();

        public abstract void CloseServiceChannel();

        /// <summary>
        /// Default TCP port for snapmananger Web service
        /// </summary>
        public static string DefaultTCPPort = "808";

        /// <summary>
        /// The machine name passed to the constructor; derived classes build their endpoint URI and
        /// SPN from it.
        /// </summary>
        public string server = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="svr"></param>
        protected SmClientChannelBase(string svr)
        {
            // Stored first so that it is set even when the service check below fails.
            server = svr;

            //Make sure the SWSvc service is started before try to connect.
            //if it's not started try to start it and wait for a while
            try
            {
                bool running=false;
                // Lists the services on machine svr; a failed lookup, for example from missing
                // access rights, goes to the catch below.
                System.ServiceProcess.ServiceController[] myServices = System.ServiceProcess.ServiceController.GetServices(svr);
                foreach (System.ServiceProcess.ServiceController sc in myServices)
                {
                    // The name comparison is exact and case-sensitive, and the loop stops at the
                    // first running match; a stopped or absent SWSvc leaves running false.
                    if (sc.ServiceName == "SWSvc" && sc.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        running = true;
                        break;
                    }
                }
                
                if (!running)
                {
                    System.ServiceProcess.ServiceController controller = new System.ServiceProcess.ServiceController("SWSvc", svr);

                    if(controller != null)
                    {
                        // Start throws if the service does not exist or cannot be started, and
                        // WaitForStatus throws a timeout exception after two minutes (TimeSpan(0,
                        // 2, 0)); both are caught, so the constructor never fails here.
                        controller.Start();
                        controller.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, new TimeSpan(0, 2, 0));
                    }
                }
            }
            catch (Exception ex)
            {
                string.Concat(SMEStrings.StringTable.GetString("SMUIBASELIB_STARTING_4256"), ex.Message);
            }

        }

        /// <summary>
        /// Function to set the property OperatoinBehavior of the Operations Descriptions of the Specified Contract Desciption
        /// to MaxItemsInObjectGraph
        /// </summary>
        /// <param name="contractDescription"></param>
        public static void SetSmDataContractSerializerBehavior(ContractDescription contractDescription)
        {
            // Operation behaviors take effect when a factory or host built on this contract opens,
            // so this must run before that.
            try
            {
                // A null contract or null operations collection returns with nothing changed.
                if (contractDescription == null)
                    return;

                if (contractDescription.Operations == null)
                    return;

                foreach (OperationDescription opDesc in contractDescription.Operations)
                {
                    // Errors are caught per operation so one failing operation does not stop the
                    // rest; the outer catch covers failures of the enumeration itself.
                    try
                    {
                        if (opDesc == null)
                            continue;

                        if (opDesc.Behaviors == null)
                            continue;

                        // An existing serializer behavior is updated in place and a missing one is
                        // added, so each processed operation ends with MaxItemsInObjectGraph at
                        // int.MaxValue.
                        bool doesExist = opDesc.Behaviors.Contains(typeof(DataContractSerializerOperationBehavior));
                        if (doesExist)
                        {
                            DataContractSerializerOperationBehavior currInspector = opDesc.Behaviors[typeof(DataContractSerializerOperationBehavior)]
                                                                  as DataContractSerializerOperationBehavior;
                            if (currInspector == null)
                                continue;

                            currInspector.MaxItemsInObjectGraph = int.MaxValue;
                        }
                        else
                        {
                            DataContractSerializerOperationBehavior smDataContractInspector = new DataContractSerializerOperationBehavior(opDesc);
                            smDataContractInspector.MaxItemsInObjectGraph = int.MaxValue;
                            opDesc.Behaviors.Add(smDataContractInspector);
                        }
                    }
                    catch (Exception)//Do nothing. continue
                    {
                    }
                    catch
                    {
                        //Do nothing. continue
                    }
                }
            }
            catch (Exception)//Do nothing. continue
            { 
            }
            catch
            { 
            }
        }
    }
}

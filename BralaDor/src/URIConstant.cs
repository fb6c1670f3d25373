using System;
using System.Configuration;

namespace BralaDor
{
    /// <summary>
    /// The address templates take the host as {0} and the port as {1}. The port comes from
    /// portno().
    /// </summary>
    public class URIConstant
    {
        /// <summary>
        /// static string to store the port number
        /// </summary>
        public const string _portno = "808";

        /// <summary>
        /// Discoveryservice base address
        /// </summary>
        public const string DiscoveryServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDDiscovery/v_10";

        /// <summary>
        /// Dataset Service v1.2 Base Address
        /// </summary>
        public const string SDDatasetServiceBaseAddress_v1_2 = @"net.tcp://{0}:{1}/SnapDrive/SDDataset/v_1_2";
        
        
        /// <summary>
        /// Dataset Service Base Address
        /// </summary>
        public const string SDDatasetServiceBaseAddress_v10 = @"net.tcp://{0}:{1}/SnapDrive/SDDataset/v_10";

        /// <summary>
        /// LUN Snapshot Service Base Address
        /// </summary>
        public const string SnapShotServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDSnapshot_DR";

        /// <summary>
        /// LunProvisioning service base address
        /// </summary>
        public const string LUNProvisioningServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDProvision_DR";

        /// <summary>
        /// SnapMirrorServiceBaseAddress
        /// </summary>
        public const string SnapMirrorServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDSnapRemote/v_10";

        /// <summary>
        /// DatasetServiceBaseAddress
        /// </summary>
        public const string DatasetServiceBaseAddress= @"net.tcp://{0}:{1}/SnapDrive/SDDataset/v_10";

        /// <summary>
        /// SnapShotServiceAddress
        /// </summary>
        public const string SnapShotServiceAddress = @"net.tcp://{0}:{1}/SnapDrive/Snapshot";

        /// <summary>
        ///iGroup service base address
        /// </summary>
        public const string iGroupManagementServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/iGroupManagementService";

        /// <summary>
        ///iSCSI service base address
        /// </summary>
        public const string iSCSIServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/iSCSIManagementService";

        /// <summary>
        ///Service base address
        /// </summary>
        public const string ServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/";

        /// <summary>
        ///SnapVault service base address
        /// </summary>
        public const string SnapVaultServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SnapVaultManagementService";

        /// <summary>
        ///Lun Provisioning service with HTTPBinding base address
        /// </summary>
        public const string LUNProvisioningServiceHTTPBaseAddress = @"http://{0}:{1}/SnapDrive/HTTPLunProvisioningService";

        /// <summary>
        ///Path Management Servicebase address
        /// </summary>
        public const string PathManagementServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/PathManagementService";

        /// <summary>
        ///SpaceReclaimerService base Address
        /// </summary>
        public const string SpaceReclaimerServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SpaceReclaimerService";

        /// <summary>
        ///High throughput HTTP service base address
        /// </summary>
        public const string HTTPServiceBaseAddress = "http://{0}:{1}/SnapDrive/";

        /// <summary>
        ///High throughput HTTP Mex endpoints
        /// </summary>
        public const string HTTPLunProvisioningMex =
            "http://{0}:{1}/SnapDrive/mexHTTPLunProvisioningService";

        /// <summary>
        /// TCP port no
        /// </summary>
        public static string portno()
        {
            // The method never throws; any failure falls back to port "808".
            try
            {
                string uiTCPPort;
                // The setting is the "sd_tcp_port" key in appSettings. A missing or empty value
                // uses the default.
                uiTCPPort = ConfigurationManager.AppSettings["sd_tcp_port"];

                if (String.IsNullOrEmpty(uiTCPPort))
                {
                    return URIConstant._portno;
                }
                else
                {
                    // This only validates the value and discards the result. A value that is not
                    // an integer, such as "abc", or is out of Int32 range throws and falls back to
                    // the default. A valid value is returned as the original text, so " 809" keeps
                    // its space. Zero and negative values pass.
                    Convert.ToInt32(uiTCPPort);
                    return uiTCPPort;
                }
            }
            catch (System.Exception ex)
            {
                return URIConstant._portno;
            }
            catch
            {
                // A general catch is unreachable for exceptions in C#, because the catch above
                // already handles System.Exception.
                return URIConstant._portno;
            }
        }
    }
}

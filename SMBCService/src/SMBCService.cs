/*
 * Holds three static ServiceHost slots, shared by the whole process. The constructor sets up debug
 * logging before it writes its first log line.
 */
using System.ServiceModel;

namespace SMBCService
{
    using SMBCCommonLib;
    using SMBCInterfaces;

    public partial class SMBCService
    {
        /// <summary>
        /// These are static, so all SMBCService instances share the same three hosts. Each starts
        /// as null.
        /// </summary>
        public static ServiceHost hostDrConfigService = null;
        public static ServiceHost hostReplicationService = null;
        public static ServiceHost hostDRService = null;

        public SMBCService()
        {
            //Enable Debugging
            SMLogMgr.InitDebugContext();

            // This runs after InitDebugContext, so the first log line is written under the debug
            // context.
            SMLogMgr.Log("SMBCService::SMBCService::SMBCService");
        }
    }
}

/*
 * Declares an empty helper class and SdStatus, whose instance fields hold integer status codes.
 */
using System.ServiceModel;
using System.ServiceModel.Description;



namespace BralaDor
{
    class SdwProxyHelper
    {
    }
    public class SdStatus
    {
        /// <summary>
        /// NOP has no initializer, so it holds zero.
        /// </summary>
        public int NOP;
        public int OK = 1;
        public int Pending = 2;
        public int Error = -1;        
    }
}

using System;

namespace SMBCExchangeLib
{
    public partial class SMEServerAgent
    {
        /// <summary>
        /// Lets go of the SME server connection and the contracts taken from it.
        /// </summary>
        void ReleaseResources()
        {
            if (provider != null)
            {
                try
                {
                    provider.Dispose();
                }
                catch (Exception)
                {
                }
                provider = null;
            }
            backup = null;
            restore = null;
            verify = null;
            del = null;
            configure = null;
            admin = null;
            events = null;
        }
    }
}

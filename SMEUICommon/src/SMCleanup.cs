/*
 * Flushes the provider cache held by SMEServiceFactory, discarding any exception so a cleanup
 * failure never reaches the caller.
 */
using GaldaLor.SnapManager.SMEServices;
using System;

namespace SMEUICommon
{
    public class SMCleanup
    {
        public static void CleanupChannelResources()
        {
            // The parameterless catch also takes throws that are not derived from Exception.
            try
            {
                SMEServiceFactory.FlushProviderCache();
            }
            catch (Exception)
            {
            }
            catch
            {
            }
        }
    }
}

/*
 * Exposes the fractional-space policy operations of FSRService as thin wrappers that all delegate
 * to the shared _fsrPolicyMgr field. Each wrapper traces a nonzero engine result through
 * FsrTrace.TraceError and returns it unchanged. Any exception is logged by
 * FsrTrace.TraceException, and that call's result becomes the return value. Initialize loads the
 * policy manager, and IsInitialized queries its state.
 */
using System;

namespace GaldaLor.SnapManager.FSRServices
{
    /// <summary>
    /// A plug-in of the server process (OnStart/OnStop). The policy operations of the service,
    /// each handed to the server engine's policy manager. Every operation returns the HRESULT of
    /// the engine (0 on success); an exception gives -1.
    /// </summary>
    public partial class FSRService : SMFW.ISMService
    {
        /// <summary>
        /// Loads the storage layout and the saved policies into the policy manager. Run on a
        /// thread-pool thread by InitializeAsync and ReInitialize.
        /// </summary>
        public void Initialize()
        {
            string func = "GaldaLor::SnapManager::FSRServices::FSRService::Initialize";
            try
            {
                FsrTrace.Trace(func + ": START");
                int hr = _fsrPolicyMgr.Initialize();
                // A nonzero result is traced and the method returns early, so END is logged only
                // on success. Callers learn nothing of the failure because the method is void.
                if (hr != 0)
                {
                    FsrTrace.TraceError(func, hr);
                    return;
                }
                FsrTrace.Trace(func + ": END");
            }
            catch (Exception ex)
            {
                FsrTrace.TraceException(func, ex);
            }
        }

        public virtual int GetFractSpacePolicies(out FractSpacePolicySettings policies)
        {
            string func = "GaldaLor::SnapManager::FSRServices::FSRService::GetFractSpacePolicies";
            // An out parameter must be assigned on every path, including the catch. Callers
            // therefore see null if the manager throws before filling it.
            policies = null;
            try
            {
                int hr = _fsrPolicyMgr.GetPolicies(out policies);
                if (hr != 0)
                {
                    FsrTrace.TraceError(func, hr);
                }
                // A nonzero engine result is returned as is after tracing, not turned into an
                // exception.
                return hr;
            }
            catch (Exception ex)
            {
                return FsrTrace.TraceException(func, ex);
            }
        }

        public virtual int SetFractSpacePolicies(FractSpacePolicySettings policies)
        {
            string func = "GaldaLor::SnapManager::FSRServices::FSRService::SetFractSpacePolicies";
            try
            {
                int hr = _fsrPolicyMgr.SetPolicies(policies);
                if (hr != 0)
                {
                    FsrTrace.TraceError(func, hr);
                }
                return hr;
            }
            catch (Exception ex)
            {
                return FsrTrace.TraceException(func, ex);
            }
        }

        public virtual int IsInitialized(out bool isInitialized)
        {
            // Preset to false so an exception leaves the caller with false alongside the error
            // code.
            isInitialized = false;
            try
            {
                isInitialized = _fsrPolicyMgr.IsInitialized();
                // Returns 0 whenever the manager's query does not throw; the out flag carries the
                // actual state.
                return 0;
            }
            catch (Exception ex)
            {
                return FsrTrace.TraceException("GaldaLor::SnapManager::FSRServices::FSRService::IsInitialized", ex);
            }
        }

        public virtual int EnableFsrMonitoring(bool enable)
        {
            string func = "GaldaLor::SnapManager::FSRServices::FSRService::EnableFsrMonitoring";
            try
            {
                // The flag is passed straight through, so enabling and disabling follow the same
                // trace-and-return path.
                int hr = _fsrPolicyMgr.EnableMonitoring(enable);
                if (hr != 0)
                {
                    FsrTrace.TraceError(func, hr);
                }
                return hr;
            }
            catch (Exception ex)
            {
                return FsrTrace.TraceException(func, ex);
            }
        }
    }
}

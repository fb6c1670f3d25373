/*
 * Static helpers that read and write entries in the workflow engine's two shared dictionaries:
 * GetData looks up input values, while SetOutPut and GetOutPut use the output dictionary. Each
 * method tolerates a null context, an empty key or a missing dictionary by returning null or doing
 * nothing, so to callers a missing key looks the same as an incomplete context.
 */
using System;
using System.Runtime.InteropServices;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    public class SMWkFlowDataHelper : IDisposable
    {


        #region IDisposable Members

        public SMWkFlowDataHelper()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {

            }
        }

        public void Dispose()
        {

            Dispose(true);
            GC.SuppressFinalize(this);

        }

        #endregion

        #region Private/Public Members/Methods


        public static object GetData(ISMWorkFlowEngine context, string strKey)
        {
            object obj = null;

            if (context == null || string.IsNullOrEmpty(strKey) ||
                context.Data == null || context.Data.workflowData == null
                || context.Data.workflowData.workflowData == null)
                return null;

            obj = null;
            // TryGetValue avoids an exception for an absent key; a key stored with a null value
            // also yields null.
            bool found = context.Data.workflowData.workflowData.TryGetValue(strKey, out obj);
            if (found == true)
            {
                return obj;
            }
            else
            {
                return null;
            }
        }

        public static void SetOutPut(ISMWorkFlowEngine context,string strKey,object value)
        {
            if (context == null || string.IsNullOrEmpty(strKey) ||
                context.Data == null || context.Data.workflowData == null
                || context.Data.workflowData.workflowOutput == null)
                return;

            // Assigning through the indexer adds or overwrites, so a second call with the same key
            // replaces the earlier value.
            context.Data.workflowData.workflowOutput[strKey]= value;

           
            

        }

        public static object GetOutPut(ISMWorkFlowEngine context, string strKey)
        {
            object obj = null;

            if (context == null || string.IsNullOrEmpty(strKey) ||
                context.Data == null || context.Data.workflowData == null
                || context.Data.workflowData.workflowOutput == null)
                return null;

            obj = null;
            bool found = context.Data.workflowData.workflowOutput.TryGetValue(strKey, out obj);
            if (found == true)
            {
                return obj;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}

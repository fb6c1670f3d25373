/*
 * Exposes the outputs of an ISMWorkFlowEngine run, both ordinary results and preview results. The
 * two public methods pass a null SMException on to the three-argument overloads. The private
 * helpers look up one activity's entry in the engine's workflow output map by activity name. Each
 * method runs inside an SmLog scope named after it, which is disposed when the method returns.
 */
using SMBCCommonLib;
using SMBCInterfaces;
using System;

namespace SMBCExchangeLib
{
    public partial class SMBCWorkflowHelper
    {
        public static void ProcessResults(ISMWorkFlowEngine engine, out SMBCWorkflowResults bcResults)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCWorkflowHelper::ProcessResults"))
            {
                // Casting null to SMException selects the overload that takes an exception, and
                // passes no error to it.
                ProcessResults(engine, (SMException)null, out bcResults);
            }
        }

        public static void ProcessPreviewResults(ISMWorkFlowEngine engine, out SMBCPreviewResults bcResults)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCWorkflowHelper::ProcessPreviewResults"))
            {
                ProcessPreviewResults(engine, (SMException)null, out bcResults);
            }
        }

        static Object GetActivityOutput(ISMWorkFlowEngine engine, string strActivity)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCWorkflowHelper::GetActivityOutput"))
            {
                // Stays null when the lookup finds nothing under this activity name, so callers
                // must handle a null result.
                Object returnObject = null;
                engine.Data.workflowData.workflowOutput.TryGetValue(strActivity, out returnObject);
                return returnObject;
            }
        }

        static Object GetActivityPreviewOutput(ISMWorkFlowEngine engine, string strActivity)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMBCWorkflowHelper::GetActivityPreviewOutput"))
            {
                 Object returnObject = null;
                string  strActivityPreview = strActivity + "::_preview";

                engine.Data.workflowData.workflowOutput.TryGetValue(strActivity, out returnObject);
                
                return returnObject;
            }
        }
    }
}

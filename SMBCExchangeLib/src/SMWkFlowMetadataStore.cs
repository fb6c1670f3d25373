/*
 * Holds two process-wide workflow definitions, one for failover and one for validation. Each
 * accessor returns the same static instance on every call, so any change made through it is seen
 * by all callers.
 */
using SMBCCommonLib;
using System.ServiceModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace SMBCExchangeLib
{ 
	public partial class SMWkFlowMetadataStore
	{
		static SMWorkflowDefinition metadataFailover = new SMWorkflowDefinition();
		static SMWorkflowDefinition metadataValidation = new SMWorkflowDefinition();
		public static SMWorkflowDefinition FailOverWorkFlow()
		{
			return metadataFailover;
		}

		public static SMWorkflowDefinition ValidationWorkFlow()
		{
			return metadataValidation;
		}
	}
}

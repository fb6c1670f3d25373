/*
 * Defines an object status enum and the WCF contract used to read and replace the policy settings,
 * reinitialize, query initialization and toggle monitoring; every operation returns an Int32 code,
 * with results passed back through out parameters.
 */
using System;
using System.ServiceModel;

namespace GaldaLor.SnapManager.FSRServices
{
	/// <summary>
	/// Defines the status of an object
	/// </summary>
	public enum EnumObjStatus
	{
		Offline,
		Online,
		Deleted
	}
	
	[ServiceContract(Namespace = "http://GaldaLor.SnapManager.FSRServices")]
	public interface IFractSpaceReserve
	{
		[OperationContract]
		Int32 GetFractSpacePolicies( out FractSpacePolicySettings policies );

		[OperationContract]
		Int32 SetFractSpacePolicies( FractSpacePolicySettings policies );

		[OperationContract]
		Int32 ReInitialize();

		[OperationContract]
		Int32 IsInitialized( out bool isInitialized );

		[OperationContract]
		Int32 EnableFsrMonitoring( bool enable );
	}
}

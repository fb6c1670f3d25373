namespace SMFW
{
	/// <summary>
	/// This class extends SMJobEx and defines the interface for verification jobs.
	/// </summary>
	public class SMVerificationJobEx : SMJobEx
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SMVerificationJobEx() : base()
		{
		}

		/// <summary>
		/// Implement the disposable protocol.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The base Dispose is in a finally so it still runs if cleanup added to this try
			// throws.
			if (disposing)
			{
				try
				{
					
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Override SMJob::Execute function.
		/// </summary>
		public override void Execute()
		{
            //all these functions can be overwritten by NAS server App if need.
		}

		/// <summary>
		/// CancelJob() for verification job
		/// </summary>
		public override void CancelJob()
		{
            //all these functions can be overwritten by NAS server App if need.
		}

		/// <summary>
		/// Overridden SetJobStatus() for verification job
		/// </summary>
		public override void SetJobStatus(SMJobStatus jobStatus)
		{
			// Only the status field is written; no event or log is produced, unlike what the base
			// SetJobStatus may do.
			JobData.JobStatus = jobStatus;
		}

		/// <summary>
		/// Overridden LogJobParameter() for verification job
		/// </summary>
		public override void LogJobParameter()
		{
            
        }

		/// <summary>
		/// This routine is overridden by the CS verification job running on the CS side
		/// </summary>
		public virtual void ExecuteLocalVerification()
		{
            
        }

		/// <summary>
		/// This routine is overridden by the CS verification job running on the CS side
		/// </summary>
		public virtual void ExecuteDeferredVerification()
		{
            
		}

	} // class SMVerificationJobEx

} // namespace SMFW

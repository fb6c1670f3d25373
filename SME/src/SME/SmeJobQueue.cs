namespace SME
{
    using SMFW;

    /// <summary>
    /// The verification job queue of the SME server: the framework's job queue, given to the job
    /// manager at its initialization.
    /// </summary>
    public class SmeJobQueue : SMJobQueue
    {
        public SmeJobQueue()
            : base()
        {
        }
    }
}

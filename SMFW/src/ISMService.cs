namespace SMFW
{
    /// <summary>
    /// A service plug-in of the SnapManager server process: started and stopped with the process.
    /// </summary>
    public interface ISMService
    {
        void OnStart();
        void OnStop();
    }
}

namespace PriveNex
{
    /// <summary>
    /// The validation prerequisites page: the monitor view's controls, whose layout resources
    /// are kept under this name.
    /// </summary>
    public class SMEWzBcValPrereq : SMEWzBcMonitorView
    {
    }
}

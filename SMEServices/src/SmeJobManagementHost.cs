using System.Runtime;
using System.ServiceModel;
public class SmeJobManagementHost
{
    /// <summary>
    /// A static, writable flag, true by default, that the rest of the program shares.
    /// </summary>
    public static bool IsJobManagementEnabled = true;
    public SmeJobManagementHost()
    {
    }
}

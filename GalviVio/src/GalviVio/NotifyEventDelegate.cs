namespace GalviVio
{
    /// <summary>
    /// Callback that receives the helpers' progress and error texts; bDebugOnly marks texts meant
    /// for debugging only.
    /// </summary>
    public delegate void NotifyEventDelegate(string str, bool bDebugOnly);
}

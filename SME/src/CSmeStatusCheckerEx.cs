/*
 * Holds a CSmeArchiveReports reference given at construction. Disposing runs an empty Cleanup and
 * releases nothing, so the wrapped object's lifetime does not end here.
 */
using System;

public class CSmeStatusCheckerEx : IDisposable
{
    /// <summary>
    /// Shares the source's m_impl reference, so no new CSmeArchiveReports is created.
    /// </summary>
    public CSmeStatusCheckerEx(CSmeStatusCheckerEx obj)
    {
        this.m_impl = obj.m_impl;
    }
    public CSmeStatusCheckerEx(CSmeArchiveReports impl)
    {
        this.m_impl = impl;
    }
    public CSmeStatusCheckerEx()
    {
        this.m_impl = null;
    }
    
    void Cleanup()
    {
        return ;
    }
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.Cleanup();
        }
        return ;
    }
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return ;
    }
    
    CSmeArchiveReports m_impl;
}

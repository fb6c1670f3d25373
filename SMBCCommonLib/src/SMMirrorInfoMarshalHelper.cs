/*
 * Disposable class that holds no state; Dispose releases nothing and only suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;
using SMBCInterfaces;


namespace SMBCCommonLib
{   
    public class SMMirrorInfoMarshalHelper : IDisposable
    {
        #region IDisposable Members

        public SMMirrorInfoMarshalHelper()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {

            }
        }

        public void Dispose()
        {

            Dispose(true);
            GC.SuppressFinalize(this);

        }

        #endregion
    }
}

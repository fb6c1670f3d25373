using System;
using System.Runtime.InteropServices;

namespace SMFW
{
    /// <summary>
    /// Base class for a server's storage. Subclasses report the clone status of the production
    /// volumes and of the SnapMirror destination volumes. Dispose releases nothing at this level.
    /// </summary>
    public abstract class ServerStorageInfo : IDisposable
    {
        public ServerStorageInfo()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == true)
            {
            }
        }

        public void Dispose()
        {
            // Dispose(true) sends a flag to tell the Dispose function that it is being called
            // by the user and NOT by the Garbage Collection.
            this.Dispose(true);

            // By calling this method, you prevent GC from trying to implicitly call the
            // Destructor thinking that you didn't explicitly call the Destructor
            GC.SuppressFinalize(this);
        }

        #region properties

        public abstract EnumFlexCloneStatus ProductionVolumesFlexCloneStatus
        {
            get;
        }

        public abstract EnumFlexCloneStatus SnapMirrorDestinationVolumesFlexCloneStatus
        {
            get;
        }

        #endregion
    }
}

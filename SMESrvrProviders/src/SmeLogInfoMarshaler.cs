/*
 * Turns a native _LOG_PATH_INFO pointer into an SMEInterfaces.SmeLogInfo, copying its Path through
 * StringMarshaler.NativeToManagedString into strLogPath; GetInstance supplies one lazily created
 * shared instance, and the cleanup callbacks are empty.
 */
using System;

namespace SMESrvrProviders
{
    // Custom marshaler for _LOG_PATH_INFO to SmeLogInfo
    class SmeLogInfoMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {

        static SmeLogInfoMarshaler marshaler = null;


        public unsafe virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // A null pointer maps to a null managed object instead of being dereferenced.
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            // Reinterprets the raw address as the native struct so its Path member can be read.
            _LOG_PATH_INFO* pLogPathInfo = (_LOG_PATH_INFO*) pNativeData.ToPointer();

            SMEInterfaces.SmeLogInfo smeLogInfo = new SMEInterfaces.SmeLogInfo();

            if (smeLogInfo == null)
            {
                throw new Exception("Could not allocate memory");
            } //if


            // NativeToManagedString can return null, so strLogPath may be null.
            smeLogInfo.strLogPath = StringMarshaler.NativeToManagedString(pLogPathInfo->Path);


            return smeLogInfo;
        } //MarshalNativeToManaged

        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeLogInfoMarshaler();
            }
            return marshaler;
        }
    } //SmeLogInfoMarshaler
}

/*
 * Connects managed callers to a snapshot-management service over COM. The two connection classes
 * hold raw COM interface pointers, a global interface table pointer and the server name. Each
 * provider class keeps the connection it was constructed with, and SMEServiceProvider exposes the
 * providers as public fields. The Exchange admin provider does not use COM: it reads Exchange
 * server objects from Active Directory through System.DirectoryServices. Results come back as
 * integer HRESULT-style codes, which SmeErrors turns into text and SmeTrace writes to the trace.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SMEInterfaces;

using System.DirectoryServices;



namespace SMESrvrProviders
{
    #region SMETSRVPROV
    #region Marshalers
    internal partial class SmeDeleteSnapshotsPreviewListMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Single shared instance returned by GetInstance; it stays null until the first call
        /// creates it.
        /// </summary>
        static SmeDeleteSnapshotsPreviewListMarshaler marshaler = null;

        /// <summary>
        /// Frees nothing, so this marshaler releases no native memory during cleanup.
        /// </summary>
        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        /// <summary>
        /// Likewise leaves the managed object untouched after a call.
        /// </summary>
        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            // Returning -1 tells the interop runtime that the native data has no fixed size, which
            // is the value ICustomMarshaler expects for non-value types.
            return -1;
        }

        /// <summary>
        /// The interop runtime calls this static factory by name and passes the MarshalCookie text.
        /// The cookie is ignored, so every parameter using this marshaler shares one instance
        /// whatever cookie it declares.
        /// </summary>
        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeDeleteSnapshotsPreviewListMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeSrcDestVolumeMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Lazily created shared instance, following the same pattern as
        /// SmeDeleteSnapshotsPreviewListMarshaler: cookie ignored, cleanup empty, size -1.
        /// </summary>
        static SmeSrcDestVolumeMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeSrcDestVolumeMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeSrcDestVolumeListMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance, created on the first GetInstance call and reused afterwards.
        /// </summary>
        static SmeSrcDestVolumeListMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeSrcDestVolumeListMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeFilerVolumeNameMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance, handed out for any cookie value.
        /// </summary>
        static SmeFilerVolumeNameMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeFilerVolumeNameMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeDatabaseMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance; GetInstance creates it only while it is still null.
        /// </summary>
        static SmeDatabaseMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeDatabaseMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeLunDatabaseMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance, following the same lazy pattern as the other marshalers in this region.
        /// </summary>
        static SmeLunDatabaseMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeLunDatabaseMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeLunDatabaseListMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance; the cleanup methods below free nothing.
        /// </summary>
        static SmeLunDatabaseListMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeLunDatabaseListMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeSnapMirrorVolumeMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance; GetNativeDataSize reports no fixed size.
        /// </summary>
        static SmeSnapMirrorVolumeMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeSnapMirrorVolumeMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeSnapMirrorVolumeListMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance, returned unchanged on every later GetInstance call.
        /// </summary>
        static SmeSnapMirrorVolumeListMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeSnapMirrorVolumeListMarshaler();
            }

            return marshaler;
        }
    }

    internal partial class SmeClusterNodesMarshaler : System.Runtime.InteropServices.ICustomMarshaler
    {
        /// <summary>
        /// Shared instance; the cookie passed to GetInstance does not affect which instance is
        /// returned.
        /// </summary>
        static SmeClusterNodesMarshaler marshaler = null;

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmeClusterNodesMarshaler();
            }

            return marshaler;
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Service connection class holding the fractional space reservation policy.
    /// </summary>
    public partial class SnapMgrServiceConnection : IDisposable
    {
        /// <summary>
        /// Raw unmanaged pointer. Fields like this can only be used in unsafe code and are not
        /// tracked by the garbage collector.
        /// </summary>
        public unsafe IGlobalInterfaceTable* m_GIT;
        public uint _IFsrPolicyGitId;
        private unsafe IFractSpaceReservationPolicy* _IFsrPolicy;

        string _serverName;

        /// <summary>
        /// Gets the server name.
        /// </summary>
        public string ServerName
        {
            get
            {
                return _serverName;
            }
        }

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization, so the finalizer does not run for
        /// an object that was disposed explicitly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace msclr
{
    struct _detail_class {
	    /// <summary>
	    /// Truth is carried by whether the reference is null: this field refers to dummy_string,
	    /// which is not null, while _safe_false is null.
	    /// </summary>
	    public static string _safe_true = dummy_struct.dummy_string;
	    public static string _safe_false = null;

	// dummy_struct is used to make nicer output in IntelliSense while
	// still allowing the programmer to compare to true/false
	    public struct dummy_struct {
		    public static readonly string dummy_string = "";
	    }
    };
}




namespace SMESrvrProviders
{
    /// <summary>
    /// Keeps a multicast delegate of notification subscribers and invokes all of them when
    /// raise_OnNotifyEvent is called.
    /// </summary>
    public class SMEEventsProvider : ISMEEvents
    {
        private NotifyEventHandler _notifyHandler;
        public virtual event NotifyEventHandler OnNotifyEvent
        {
            add
            {
                // Combine with a null field returns the new handler itself, so the first
                // subscription needs no special case. Adding the same handler twice makes it run
                // twice per raise.
                _notifyHandler = (NotifyEventHandler)System.Delegate.Combine(_notifyHandler, value);
            }
            remove
            {
                // Remove drops the last matching occurrence and leaves the list unchanged if the
                // handler is absent. Removing the final subscriber sets the field back to null,
                // which raise_OnNotifyEvent treats as having no subscribers.
                _notifyHandler = (NotifyEventHandler)System.Delegate.Remove(_notifyHandler, value);
            }
        }
        /// <summary>
        /// SpecialNameAttribute flags the method in metadata as a special-name member, the form
        /// used for an event's raise method.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        public virtual void raise_OnNotifyEvent(uint type, SMEInterfaces.SmeNotifyMessage msg)
        {
            // Copy to a temporary variable to be thread-safe.
            NotifyEventHandler handler = this._notifyHandler;
            if (handler != null)
            {
                // Subscribers run synchronously on the caller's thread in the order they
                // subscribed. An exception from one stops the rest and propagates to the caller.
                handler(type, msg);
            }
        }
    }
}


namespace SMESrvrProviders
{
    #region SMESRVPROV

    /// <summary>
    /// Service connection class holding connection to SMESrv.
    /// </summary>
    public partial class SMEServiceConnection : IDisposable
    {
        public unsafe IGlobalInterfaceTable* m_GIT;
        public uint m_RegID;

        private unsafe IElsatraSnapMgr* smeSrvr;

        private unsafe NativeEventSink* _smeEventSinkObj;      // pointer to the event sink object
        private unsafe _IElsatraSnapMgrEvents* _smeEventSink;     // the event sink interface pointer
        /// <summary>
        /// Connection point that the event sink is attached to. Its advise cookie is kept in
        /// _adviseCookie, next to the sink pointers.
        /// </summary>
        private unsafe IConnectionPoint* _pCP;
        uint _adviseCookie;

        string _serverName;

        /// <summary>
        /// Private member to help destructor.
        /// </summary>
        void ReleaseResources()
        {
            Disconnect();
            ClearGIT();
            
            Module1.CoUninitialize();
        }

        /// <summary>
        /// Gets the server name.
        /// </summary>
        public string ServerName
        {
            get 
            { 
                return _serverName; 
            }
        }

        /// <summary>
        /// Work happens only when disposing is true. A call with false, as a finalizer would make,
        /// releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disconnect();
                ClearGIT();
            
                Module1.CoUninitialize();
            }
        }

        /// <summary>
        /// Suppresses finalization once cleanup has run, so the finalizer does not run for this
        /// object afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } 

    }
    #endregion

    public partial class SmeErrors
    {
        private static System.Collections.Generic.IDictionary<int, string> errorMap;

        /// <summary>
        /// A static constructor runs once, before the first use of SmeErrors, so the map is always
        /// filled before any lookup.
        /// </summary>
        static SmeErrors()
        {
            errorMap = new Dictionary<int, string>();
            Initialize();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. That would make the static constructor fail
        /// and leave SmeErrors unusable, so each code may appear only once, though different codes
        /// may share text. The unchecked casts are needed because literals such as 0x80040154
        /// exceed int.MaxValue; the cast keeps the bit pattern and yields a negative int.
        /// </summary>
        private static void Initialize()
        {
            errorMap.Add(unchecked((int)0x80040154), "SnapManager initialization failed. SnapManager is not installed on the specified Exchange server or some of the specified Exchange cluster nodes.");
            errorMap.Add(unchecked((int)0x000006BA), "SnapManager initialization failed. The specified Exchange server is not running, or the Exchange server name is incorrect.");
            // This code and the next one map to the same message.
            errorMap.Add(unchecked((int)0x80080005), "Please set the Local SnapManager Server Identity on the following screen if you are trying to connect to a local Exchange server, then re-launch SnapManager for Exchange after you complete.");
            errorMap.Add(unchecked((int)0x8000401A), "Please set the Local SnapManager Server Identity on the following screen if you are trying to connect to a local Exchange server, then re-launch SnapManager for Exchange after you complete.");
            // This message begins with two line breaks.
            errorMap.Add(unchecked((int)0x80072032), "\n\nPlease make sure the user account running SnapManager server has the proper user rights enabled to read the Exchange configuration objects in active directory. You can change this user account from \"Options | Run SnapManager As\" menu.");
        }

        /// <summary>
        /// Known codes map to fixed text: for example, unchecked((int)0x80040154) returns the
        /// not-installed message. Any code missing from the map, such as 0, falls through to
        /// GetComErrorDescription.
        /// </summary>
        public static string GetErrorDescription(int hr)
        {
            string errorDescription = "";

            try
            {
                // The indexer throws KeyNotFoundException for a missing key, and the catch below
                // uses that to select the fallback.
                errorDescription = errorMap[hr];
            }
            catch (KeyNotFoundException)
            {
                errorDescription = GetComErrorDescription(hr);
            }
            return errorDescription;
        }
    }

    public partial class SmeTrace
    {
        /// <summary>
        /// Formats the code as uppercase hex, and a negative int prints as its two's-complement
        /// bits: -2147467259 gives "0x80004005\n" and the line "func: Return Code : 0x80004005\n"
        /// under the category "Error". Any exception raised while formatting or tracing is
        /// swallowed, so this method never throws.
        /// </summary>
        public static void TraceError(string func, int hr)
        {
            try
            {
                String error_msg;

                error_msg = String.Format("0x{0:X}\n", hr);
                Trace(true, func + ": Return Code : " + error_msg, "Error");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike TraceError, this is not wrapped in a try block, so an exception from Trace, or a
        /// null ex, reaches the caller. The fixed return value 0x80004005 lets a catch block write
        /// return SmeTrace.TraceException(func, ex).
        /// </summary>
        public static int TraceException(string func, Exception ex)
        {
            Trace(true, func + ": " + ex.Message, "Exception");
            return unchecked((int)0x80004005);
        }
    }

    #region FSR
    #region "SME COM interface implementations"
    partial class FractSpaceReserveProvider : IFractSpaceReserve
    {
        SnapMgrServiceConnection _conn;

        /// <summary>
        /// Stores the connection it is given and creates none of its own; the caller decides when
        /// the connection is disposed.
        /// </summary>
        public FractSpaceReserveProvider(SnapMgrServiceConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// Checks the initialization result first and returns that code unchanged if it is nonzero.
        /// Otherwise it disconnects and reconnects the shared connection to the same server.
        /// </summary>
        public int TestConnection()
        {
            string func = "SMESrvrProviders::FractSpaceReserveProvider::TestConnection";
            bool IsInit = false;
            int hr = IsInitialized(out IsInit);
            if (hr != 0)
            {
                SmeTrace.TraceError(func, hr);
                return hr;
            }

            _conn.Disconnect();
            // ServerName is read after Disconnect and is passed back to Connect. Success is
            // reported as 0 once the reconnect has been issued.
            _conn.Connect(_conn.ServerName);

            return 0;
        }
    }
    #endregion
    #endregion

    #region "SME COM interface implementations"

    partial class SMEBackupProvider
        : ISMEBackup
    {
        SMEServiceConnection _conn;

        /// <summary>
        /// Keeps the caller's connection; the provider neither creates nor disposes it.
        /// </summary>
        public SMEBackupProvider(SMEServiceConnection conn)
        {
            _conn = conn;
        }
    }
    #endregion // SMEBackupProvider

    #region "SME COM interface implementations"

    partial class SMEConfigureProvider
        : ISMEConfigure
    {
        SMEServiceConnection _conn;

        /// <summary>
        /// Stores the shared connection as passed in, so several providers can work over one
        /// connection.
        /// </summary>
        public SMEConfigureProvider(SMEServiceConnection conn)
        {
            _conn = conn;
        }
    }
    #endregion // SMEConfigureProvider

    #region "SME COM interface implementations"
    
    partial class SMEDeleteProvider
        : ISMEDelete
    {
        SMEServiceConnection _conn;

        /// <summary>
        /// Keeps the given connection without taking ownership of it.
        /// </summary>
        public SMEDeleteProvider(SMEServiceConnection conn)
        {
            _conn = conn;
        }
    }
    #endregion // SMEDeleteProvider

    #region "SME COM interface implementations"

    partial class SMEExchangeAdminProvider
        : ISMEExchangeAdmin
    {
        SMEServiceConnection _conn;

        /// <summary>
        /// Stores the connection, although the directory lookups below go straight to Active
        /// Directory rather than through it.
        /// </summary>
        public SMEExchangeAdminProvider(SMEServiceConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// Finds the Exchange server object whose cn equals strServerName and copies three
        /// attributes from it. It returns 0 on success and 0x80004005 when the search yields
        /// nothing.
        /// </summary>
        public virtual int GetExchangeData(String strServerName, out SmeExchangeData exData)
        {
            // Assigning a default first guarantees the out parameter is set on every return path,
            // including both failure returns.
            exData = default(SmeExchangeData);

            // rootDSE supplies the configuration naming context, and the search below is rooted at
            // that container.
            DirectoryEntry rootDse = new DirectoryEntry("LDAP://rootDSE");
            string strConfigurationNamingContext =
              (string)rootDse.Properties["configurationNamingContext"].Value;

            DirectoryEntry root =
              new DirectoryEntry("LDAP://" + strConfigurationNamingContext);

            DirectorySearcher ds = new DirectorySearcher(root);
            // The name is escaped before it goes into the filter: for example, "EX(1)" gives
            // "(&(objectCategory=msExchExchangeServer)(cn=EX\281\29))".
            ds.Filter = "(&(objectCategory=msExchExchangeServer)(cn=" + EscapeLdapFilterValue(strServerName) + "))";
            SearchResultCollection results = ds.FindAll();

            // A null collection and an empty one are both reported with the same code, and exData
            // is left at its default.
            if (results == null)
            {
                return unchecked((int)0x80004005);
            }

            if (results.Count <= 0)
            {
                return unchecked((int)0x80004005);
            }

            // Only the first match is used; any further results are ignored.
            SearchResult currentResult = results[0];

            // If the first result is null, the method still returns 0, with exData at its default.
            if (currentResult != null)
            {
                exData = new SmeExchangeData();
                // Each attribute is optional, and a missing one leaves its field at its default
                // value.
                if (currentResult.Properties.Contains("name"))
                {
                    exData.strServerName = (string)currentResult.Properties["name"][0];
                }
                if (currentResult.Properties.Contains("distinguishedName"))
                {
                    exData.strDistinguishedName = (string)currentResult.Properties["distinguishedName"][0];
                }
                if (currentResult.Properties.Contains("serialNumber"))
                {
                    // The serialNumber attribute is what fills strVersion.
                    exData.strVersion = (string)currentResult.Properties["serialNumber"][0];
                }
            }

            return 0;
        }

        /// <summary>
        /// Escapes the characters that have a special meaning in an LDAP search filter.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        escaped.Append("\\5c");
                        break;
                    case '*':
                        escaped.Append("\\2a");
                        break;
                    case '(':
                        escaped.Append("\\28");
                        break;
                    case ')':
                        escaped.Append("\\29");
                        break;
                    case '\0':
                        escaped.Append("\\00");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Uses the local machine's host name from Dns.GetHostName as the cn to search for.
        /// </summary>
        public virtual int GetExchangeData(out SmeExchangeData exData)
        {
            string strServerName = System.Net.Dns.GetHostName();
            return GetExchangeData(strServerName, out exData);

        }

        /// <summary>
        /// Lists every Exchange server object, with no name filter. retVal is never changed, so the
        /// method returns 0 even when nothing is found, and an empty search leaves the list empty
        /// but not null.
        /// </summary>
        public virtual int GetExchangeDataForAll(out System.Collections.Generic.List<SmeExchangeData> exDataList)
        {
            int retVal = 0;
            exDataList = new System.Collections.Generic.List<SmeExchangeData>();

            DirectoryEntry rootDse = new DirectoryEntry("LDAP://rootDSE");
            string strConfigurationNamingContext =
              (string)rootDse.Properties["configurationNamingContext"].Value;

            DirectoryEntry root =
              new DirectoryEntry("LDAP://" + strConfigurationNamingContext);

            DirectorySearcher ds = new DirectorySearcher(root);
            ds.Filter = "(objectCategory=msExchExchangeServer)";
            // Results are enumerated straight from FindAll, and each non-null result adds exactly
            // one entry, with the same optional-attribute handling as GetExchangeData.
            foreach (SearchResult r in ds.FindAll())
            {
                SmeExchangeData exData;

                SearchResult currentResult = r;

                if (currentResult != null)
                {
                    exData = new SmeExchangeData();
                    if (currentResult.Properties.Contains("name"))
                    {
                        exData.strServerName = (string)currentResult.Properties["name"][0];
                    }
                    if (currentResult.Properties.Contains("distinguishedName"))
                    {
                        exData.strDistinguishedName = (string)currentResult.Properties["distinguishedName"][0];
                    }
                    if (currentResult.Properties.Contains("serialNumber"))
                    {
                        exData.strVersion = (string)currentResult.Properties["serialNumber"][0];
                    }

                    exDataList.Add(exData);
                }
            }
            return retVal;
        }
    }
    #endregion // SMEExchangeAdminProvider

    #region "SME COM interface implementations"

    partial class SMERestoreProvider
        : ISMERestore
    {
        SMEServiceConnection _conn;

        /// <summary>
        /// Keeps the caller's connection; GetAllSmeSnapshots below does not use it.
        /// </summary>
        public SMERestoreProvider(SMEServiceConnection conn)
        {
            _conn = conn;
        }


        /// <summary>
        /// Returns the fixed code 0x80004001 without using strServer, bHasselblad1 or the
        /// connection, and pSnapshotInfo is always left at its default.
        /// </summary>
        public virtual int GetAllSmeSnapshots(String strServer, out SMEInterfaces.SmeSnapshotInfo pSnapshotInfo, bool bHasselblad1)
        {
            pSnapshotInfo = default(SMEInterfaces.SmeSnapshotInfo);

            return unchecked((int)0x80004001);
        }
    }
    #endregion // SMERestoreProvider  



    #region "SME COM interface implementations"

    partial class SMEVerifyProvider
        : ISMEVerify
    {
        SMEServiceConnection _conn;

        /// <summary>
        /// Stores the shared connection as given.
        /// </summary>
        public SMEVerifyProvider(SMEServiceConnection conn)
        {
            _conn = conn;
        }
    }
    #endregion //  SMEVerifyProvider



    /// <summary>
    /// Service wide provider.
    /// </summary>
    public class SMEServiceProvider
    {
        /// <summary>
        /// private member.
        /// </summary>
        protected string _serverName;

        /// <summary>
        /// Gets the server name.
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
        }
        /// <summary>
        /// service connection object
        /// </summary>
        protected SMEServiceConnection _conn;
        /// <summary>
        /// FractSpaceReserveProvider's constructor takes this connection type, while the other
        /// providers in this file take SMEServiceConnection, so the two fields serve different
        /// providers.
        /// </summary>
        protected SnapMgrServiceConnection _connSMService;

        /// <summary>
        /// Declare functional providers.
        /// Note: For safety we want these to be declared public as 
        /// it is a public contract. Any remove operation of a contract is a 
        /// break. Clients would have been compiled against these providers and 
        /// adding/removing from here runs the risk of Future breaks.
        /// In case any of the providers needs to be removed, they will still be present 
        /// here with NULL values
        /// Breaking change, only if nulls are not feasible.
        /// </summary>
        public SMEInterfaces.ISMEBackup backup;         // Backup provider class instance
        public SMEInterfaces.ISMERestore restore;       // Restore provider class instance
        public SMEInterfaces.ISMEConfigure configure;   // Configure provider class instance
        public SMEInterfaces.ISMEVerify verify;         // Verify provider class instance
        public SMEInterfaces.ISMEDelete deletion;       // Deletion provider class instance
        public SMEInterfaces.ISMEExchangeAdmin exchangeAdmin;   // ExchangeAdmin provider class instance
        public SMEInterfaces.IFractSpaceReserve fsr;            // Fractional space reservation provider
        /// <summary>
        /// Unlike the other provider fields, this one is typed as the concrete SMEEventsProvider
        /// class rather than an interface.
        /// </summary>
        public SMEEventsProvider events;                // Events provider class instance
    }
}

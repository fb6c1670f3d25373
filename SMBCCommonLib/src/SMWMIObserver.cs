/*
 * Wraps a ManagementOperationObserver so asynchronous WMI calls can be awaited: the resource group
 * wrapper passes m_Listener to InvokeMethod, calls Wait, then compares status with
 * ManagementStatus.NoError. The two constructors that take an operation name subscribe listener
 * events through Initialize; the parameterless one does not.
 */
namespace SMBCCommonLib {
    using System;
    using System.Management;
    using System.Threading;
    using SMBCInterfaces;

    public partial class SMWMIObserver {
        #region Members
        public Enum status;
        /// <summary>
        /// Created unsignaled, so a wait on it blocks until something sets it.
        /// </summary>
        public ManualResetEvent signal;
        public ISMWFEngineEvents events;
        public string m_strOp;
        public ManagementOperationObserver m_Listener;
        #endregion
        #region Constructors
        public SMWMIObserver(string strOp) {
            signal = new ManualResetEvent(false);
            m_Listener = new ManagementOperationObserver();
            Initialize();
            m_strOp = strOp;
        }

        public SMWMIObserver(ISMWFEngineEvents eventSink, string strOp) {
            signal = new ManualResetEvent(false);
            m_Listener = new ManagementOperationObserver();
            Initialize();
            events = eventSink;
            m_strOp = strOp;
        }

        public SMWMIObserver() {
            // No handlers are attached here; call Initialize once before handing m_Listener to an
            // async call, since each Initialize call adds another subscription.
            signal = new ManualResetEvent(false);
            m_Listener = new ManagementOperationObserver();
            m_strOp = string.Empty;
            events = null;
        }
        #endregion
        #region Methods

        public void Initialize() {
            m_Listener.Completed += new CompletedEventHandler(m_Listener_Completed);
            m_Listener.ObjectPut += new ObjectPutEventHandler(m_Listener_ObjectPut);
            m_Listener.ObjectReady += new ObjectReadyEventHandler(m_Listener_ObjectReady);
            m_Listener.Progress += new ProgressEventHandler(m_Listener_Progress);
        }

        /// <summary>
        /// ObjectReady and ObjectPut results are ignored; only Completed and Progress route to
        /// other handlers.
        /// </summary>
        public void m_Listener_ObjectReady(object sender, ObjectReadyEventArgs e) {
        }


        public void m_Listener_ObjectPut(object sender, ObjectPutEventArgs e) {
        }
        #endregion
    }
}

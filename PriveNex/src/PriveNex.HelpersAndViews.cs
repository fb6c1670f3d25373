/*
 * Provides helper routines and Microsoft Management Console pieces for managing
 * business-continuity sites. Static helpers read two yes/no switches from the application
 * settings, look up Exchange server objects in the Active Directory configuration partition over
 * LDAP, check dotted IP address text, and optionally set security on an Exchange DNS record. The
 * scope node registers new sites through a dialog and saves them. On expand, it rebuilds one child
 * plans node per saved site. The plans form view reloads its hosted control on initialize and on
 * refresh. Small data types group mirror volumes by storage name and order validation timestamps,
 * and there are declarations for the COM command-target interop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.ManagementConsole;
using SMBCInterfaces;
using SMBCServiceProxy;
using System.Windows.Forms;
using System.Net;
using SMEUISnapin;
using System.DirectoryServices;
using System.Configuration;
using System.Runtime.InteropServices;
using SMEStrings;

namespace PriveNex
{
    public class SMEBCHelpers
    {
        /// <summary>
        /// Returns false only when the vbsr_check setting is "no" in any letter case. A missing or
        /// empty value, "yes", any other text, or an exception while reading the configuration all
        /// give true, so the check stays on by default.
        /// </summary>
        public static bool DoVbsrCheck()
        {
            try
            {
                // vbsr_check=yes
                string strValue = ConfigurationManager.AppSettings["vbsr_check"];
                if (String.IsNullOrEmpty(strValue))
                    return true;
                if (strValue.ToLower() == "yes".ToLower())
                    return true;
                if (strValue.ToLower() == "no".ToLower())
                    return false;
                return true;
            }
            catch (Exception)
            {
                return true;
            }

        }

        /// <summary>
        /// Follows the same rule as DoVbsrCheck, using the bc_rules_check setting: only "no" in any
        /// case turns the check off.
        /// </summary>
        public static bool DoBcRulesCheck()
        {
            try
            {
                // bc_rules_check=yes
                string strValue = ConfigurationManager.AppSettings["bc_rules_check"];
                if (String.IsNullOrEmpty(strValue))
                    return true;
                if (strValue.ToLower() == "yes".ToLower())
                    return true;
                if (strValue.ToLower() == "no".ToLower())
                    return false;

                return true;
            }
            catch (Exception)
            {
                return true;
            }

        }
        /// <summary>
        /// Uses the local machine's host name as the server to look up, so the result describes the
        /// Exchange server this code runs on, if there is one.
        /// </summary>
        public static void GetExchangeData(out SmExData exData)
        {
            string strServerName = Dns.GetHostName();
            GetExchangeData(strServerName, out exData);

        }

        /// <summary>
        /// exData is always a fresh SmExData, even when nothing matches; then its fields keep their
        /// defaults. Directory errors are not caught here and reach the caller.
        /// </summary>
        public static void GetExchangeData(string strServerName, out SmExData exData)
        {
            exData = new SmExData();

            // Reads rootDSE to find the configuration naming context, so the search below is
            // rooted in the configuration partition rather than the domain partition.
            DirectoryEntry entryrootDSE = new DirectoryEntry(SMEUICommon.SMECommonHelper.GetLdapPath("rootDSE"));
            string strConfigurationContext = (string)entryrootDSE.Properties["configurationNamingContext"].Value;
            string strConfigurationLocation = SMEUICommon.SMECommonHelper.GetLdapPath(strConfigurationContext);

            DirectoryEntry entry = new DirectoryEntry(strConfigurationLocation);
            DirectorySearcher search = new DirectorySearcher(entry);
            // The server name is escaped so that characters such as * or ( match literally instead
            // of acting as a wildcard or filter syntax. For example, "ex*1" becomes "ex\2a1".
            search.Filter = "(&(objectCategory=msExchExchangeServer)(cn=" + EscapeLdapFilterValue(strServerName) + "))";
            SearchResultCollection results = search.FindAll();
            if (results == null)
                return;
            if (results.Count <= 0)
                return;

            // Only the first match is used when several objects share the name.
            SearchResult res = results[0];
            if (res != null)
            {
                exData = new SmExData();
                // Each attribute is copied only when present, and the first value of the
                // multi-valued property is taken. serialNumber is stored as the version text.
                if (res.Properties.Contains("name"))
                    exData.strServer = (string)res.Properties["name"][0];
                if (res.Properties.Contains("distinguishedName"))
                    exData.strDistName = (string)res.Properties["distinguishedName"][0];
                if (res.Properties.Contains("serialNumber"))
                    exData.strVersion = (string)res.Properties["serialNumber"][0];
            }
        }

        /// <summary>
        /// Escapes the five characters that are special in LDAP filter values, writing each as a
        /// backslash and two hex digits; for example "a(b)" becomes "a\28b\29". Each input
        /// character is handled once, so backslashes added to the output are never escaped again.
        /// Null or empty input gives an empty string.
        /// </summary>
        private static string EscapeLdapFilterValue(string strValue)
        {
            if (String.IsNullOrEmpty(strValue))
                return String.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (char c in strValue)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '*':
                        sb.Append("\\2a");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\0':
                        sb.Append("\\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unlike GetExchangeData, this matches every Exchange server object, with no name filter.
        /// The list is created before the try block, so after an error it still holds the entries
        /// added before the failure, and the error is shown in a message box rather than thrown.
        /// </summary>
        public static void GetAllExchangeData(out List<SmExData> exDataList)
        {
            exDataList = new List<SmExData>();
            try
            {

                DirectoryEntry entryrootDSE = new DirectoryEntry(SMEUICommon.SMECommonHelper.GetLdapPath("rootDSE"));
                string strConfigurationContext = (string)entryrootDSE.Properties["configurationNamingContext"].Value;
                string strConfigurationLocation = SMEUICommon.SMECommonHelper.GetLdapPath(strConfigurationContext);

                DirectoryEntry entry = new DirectoryEntry(strConfigurationLocation);
                DirectorySearcher search = new DirectorySearcher(entry);
                search.Filter = "(objectCategory=msExchExchangeServer)";
                SearchResultCollection results = search.FindAll();
                foreach (SearchResult res in results)
                {
                    SmExData exData = new SmExData();
                    if (res.Properties.Contains("name"))
                        exData.strServer = (string)res.Properties["name"][0];
                    if (res.Properties.Contains("distinguishedName"))
                        exData.strDistName = (string)res.Properties["distinguishedName"][0];
                    if (res.Properties.Contains("serialNumber"))
                        exData.strVersion = (string)res.Properties["serialNumber"][0];

                    exDataList.Add(exData);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_352") + StringTable.GetString("SMBCSNAPIN_PLEASESPECIFYT_353")+
                    StringTable.GetString("SMBCSNAPIN_DETAILS_137")+
                    SMBCInterfaces.SMBCMsgHandler.FormatEx(ex),
                                SMEBCConstants._title,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        public static bool CheckIPAddressFormat(string strIp)
        {
            bool bRetVal;
            try
            {
                if (string.IsNullOrEmpty(strIp))
                    return false;
                bRetVal = true;
                string[] arrIp = strIp.Split('.');
                if (arrIp == null || arrIp.Length != 4)
                {
                    bRetVal = false;
                }
                if (bRetVal)
                {
                    foreach (string strIpPart in arrIp)
                    {
                        if (string.IsNullOrEmpty(strIpPart) || strIpPart.Length > 3 || strIpPart.Length <= 0)
                        {
                            bRetVal = false;
                            break;
                        }
                        // -1 is a sentinel that marks a part as not parsed.
                        int iIpPart = -1;
                        try
                        {
                            // Text that is not a number, such as "a1", makes Convert.ToInt32
                            // throw, and the part is rejected rather than the whole method
                            // failing.
                            iIpPart = Convert.ToInt32(strIpPart);
                        }
                        catch (Exception)
                        {
                            bRetVal = false;
                            break;
                        }
                        if (iIpPart == -1 || iIpPart > 255)
                        {
                            bRetVal = false;
                            break;
                        }
                    }
                }
                if (bRetVal == false)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Unexpected errors are reported as a warning and the address is treated as
                // invalid.
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_354") +
                                StringTable.GetString("SMBCSNAPIN_DETAILS_294") +
                                SMBCInterfaces.SMBCMsgHandler.FormatEx(ex),
                                PriveNex.SMEBCConstants._title,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return false;
            }
        }
    }

    public static class SmBcDNSHelper
    {
        /// <summary>
        /// Applies security to the Exchange DNS record for the given plan and host, but only when
        /// SMBCConfigMgr.ConfigureDNSRecordSecurity allows it. Failures are shown as warnings and
        /// are not rethrown, so the caller carries on either way.
        /// </summary>
        public static void ConfigureDNSACL(SMBCPlan plan,
                                           SMHost host)
        {
            try
            {
                bool bConfigureDNSACL = false;
                bConfigureDNSACL = SMBCConfigMgr.ConfigureDNSRecordSecurity();
                if (bConfigureDNSACL == false)
                    return;

                SMBCActiveDirectoryHelpers.SMEBCActiveDirectoryHelper.SetSecurityOnExchangeDNSRecord(plan, host);
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMBCInterfaces.SMBCMsgHandler.FormatEx(ex),
                                SMEBCConstants._title,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            catch
            {
                string msg = "An error occured while configuring the ACL of the Exchange DNS Record.\n" +
                             "Please make sure the ACL of the Exchange DNS recored is configured as per requirement before doing a failover/failback\n";
                MessageBox.Show(msg,
                                SMEBCConstants._title,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
        }
    }

    /// <summary>
    /// Form view that hosts the plans control and loads its data when the view is set up and
    /// whenever MMC asks for a refresh.
    /// </summary>
    public class SMBCPlansView : Microsoft.ManagementConsole.FormView
    {
        #region Constructors

        public SMBCPlansView()
        {
        }
        #endregion


        #region Local Data
        /// <summary>
        /// Set in OnInitialize from the hosted control. It is null before then, so a Refresh call
        /// that early would fail and be reported through the message box in Refresh.
        /// </summary>
        public SMBCPlansCtrl m_ctrl;
        #endregion


        #region Override Methods

        /// <summary>
        /// Errors during setup, including a failed cast, are swallowed, which leaves the view empty
        /// without any message.
        /// </summary>
        protected override void OnInitialize(AsyncStatus status)
        {
            try
            {
                base.OnInitialize(status);
                // The cast requires this view to be registered with SMBCPlansCtrl as its control
                // type.
                m_ctrl = (SMBCPlansCtrl)this.Control;
                Refresh();
            }
            catch (Exception) { }
        }
        #endregion


        #region Functionality Methods

        /// <summary>
        /// Loads the plans into the control; any error is shown with its message text only.
        /// </summary>
        public void Refresh()
        {
            try
            {
                this.m_ctrl.InitializeBcPlansCtrl();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_295") + StringTable.GetString("SMBCSNAPIN_DETAILS_294") + ex.Message,
                                SMEBCConstants._title,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
            base.OnSelectionAction(action, status);
        }

        #endregion

        /// <summary>
        /// Reloads the control before passing the refresh on to the base class.
        /// </summary>
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                Refresh();
                base.OnRefresh(status);
            }
            catch (Exception) { }
        }


    }

    // Utility class for handling how storage are laid out in the DR server
    public class SMStorageLayoutDisplayInfo
    {
        /// <summary>
        /// Maps each storage name, compared case-insensitively, to its volume paths in the order
        /// the mirrors list them.
        /// </summary>
        public Dictionary<string, List<string>> layout = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Groups the plan's mirror volumes by the storage system that holds them. Null or empty
        /// input, or a plan without mirrors, gives an empty layout.
        /// </summary>
        public static SMStorageLayoutDisplayInfo GetStorageLayoutDisplayInfo(SMBCPlan plan, string strStorage)
        {
            SMStorageLayoutDisplayInfo diResult = new SMStorageLayoutDisplayInfo();

            if (String.IsNullOrEmpty(strStorage) || plan == null || plan.mirrors == null || plan.mirrors.listMirrors == null)
                return diResult;

            // Only a name equal to the plan's DR storage, ignoring case, selects the destination
            // side of each mirror; any other name, including one not in the plan, uses the source
            // side.
            bool bLookingAtPrimary = true;
            if (strStorage.ToLower() == plan.mirrors.strDRStorage.ToLower())
                bLookingAtPrimary = false;

            foreach (SMSnapMirror mirror in plan.mirrors.listMirrors)
            {
                string strStorageLocation = mirror.strSourceLocation;
                if (bLookingAtPrimary == false)
                {
                    strStorageLocation = mirror.strDestinationLocation;
                }
                // A location has the form storage:volume. For example, "filer1:/vol/db" adds
                // "/vol/db" under "filer1". Text after a second colon is dropped, and locations
                // without a colon are skipped.
                string[] arrLoc = strStorageLocation.Split(new char[] { ':' });
                if (arrLoc != null && arrLoc.Length >= 2)
                {
                    string strStorageName = arrLoc[0];
                    string strVolumePath = arrLoc[1];

                    List<string> lstVol = null;
                    // Appends to the existing list for this storage name, or starts a new list the
                    // first time the name appears.
                    bool bRetVal = diResult.layout.TryGetValue(strStorageName, out lstVol);

                    if (bRetVal == true && lstVol != null)
                    {
                        lstVol.Add(strVolumePath);
                    }
                    else
                    {
                        lstVol = new List<string>();
                        lstVol.Add(strVolumePath);
                        diResult.layout[strStorageName] = lstVol;
                    }
                }
            }
            return diResult;
        }
    }

    /// <summary>
    /// Holds the time of the last validation; DateTime.MinValue stands for never validated.
    /// </summary>
    public class SMValidationInfo : IComparable
    {
        public DateTime _timeval = DateTime.MinValue;
        public SMValidationInfo(DateTime time)
        {
            _timeval = time;
        }

        public SMValidationInfo()
        {
        }

        /// <summary>
        /// Shows a string-table message instead of the minimum date when no validation has
        /// happened.
        /// </summary>
        public override string ToString()
        {
            if (_timeval == DateTime.MinValue)
                return StringTable.GetString("SMBCSNAPIN_NOTVALIDATED_24");

            return _timeval.ToString();
        }

        /// <summary>
        /// Orders by timestamp, so never-validated entries (MinValue) sort before any real time. A
        /// null argument or one of another type compares as -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            try
            {
                SMValidationInfo vobj = obj as SMValidationInfo;
                if (vobj == null)
                    return -1;
                return this._timeval.CompareTo(vobj._timeval);
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Root scope node that lists registered business-continuity sites as child plans nodes and
    /// offers an action to register a new site.
    /// </summary>
    public class SMBCNode : SMBCUILib.SMScopeNode
    {
        #region Constructor

        public SMBCNode()
        {
            InitializeNode();
        }

        /// <summary>
        /// Enables only the Refresh verb, which routes to OnRefresh. It also adds the manage action
        /// and makes the sites form view the node's only and default view.
        /// </summary>
        public void InitializeNode()
        {
            this.ImageIndex = 33;
            this.SelectedImageIndex = 33;
            this.DisplayName = StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_331");

            this.EnabledStandardVerbs = StandardVerbs.Refresh;

            Microsoft.ManagementConsole.Action actionManage = new
                    Microsoft.ManagementConsole.Action(StringTable.GetString("SMBCSNAPIN_MANAGEBUSINESS_252"),
                                                       StringTable.GetString("SMBCSNAPIN_MANAGEBUSINESS_253"));
            actionManage.ImageIndex = 17;

            actionManage.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionManage_Triggered);
            this.ActionsPaneItems.Add(actionManage);

            Microsoft.ManagementConsole.FormViewDescription fvdInformation = new Microsoft.ManagementConsole.FormViewDescription();
            fvdInformation.DisplayName = StringTable.GetString("SMBCSNAPIN_SNAPMANAGERBUS_327");
            fvdInformation.ViewType = typeof(SMBCSitesView);
            fvdInformation.ControlType = typeof(SMBCSitesCtrl);

            this.ViewDescriptions.Add(fvdInformation);
            this.ViewDescriptions.DefaultIndex = 0;
        }

        #endregion

        #region New BS Site event

        /// <summary>
        /// Raised after a new site has been saved and its node added, carrying the host information
        /// the agent reported.
        /// </summary>
        public delegate void NewBSSiteDelegate(SMHost host);
        public event NewBSSiteDelegate eventNewBCSite;

        #endregion

        /// <summary>
        /// Registers a site. It checks that the name typed in the dialog is not already registered,
        /// asks the agent for the site's host information, confirms with the user if the agent
        /// reports a different name, then saves the site, adds its child node and raises
        /// eventNewBCSite. Errors go to the shared exception handler.
        /// </summary>
        void actionManage_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                SMEManageBCSites frm = new SMEManageBCSites();
                DialogResult res = frm.ShowDialog();
                if (res == DialogResult.OK)
                {
                    bool isRegistered = SMBCUILib.SMBCRegSiteManager.IsRegistered(frm.textServer.Text);
                    if (isRegistered == true)
                    {
                        MessageBox.Show(string.Format(StringTable.GetString("SMBCSNAPIN_THEBUSINESSCON_19"), frm.textServer.Text),
                                         SMEBCConstants._title,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                        return;
                    }
                    SMBCAgent tsc = SMEBCAgentFactory.GetAgent(frm.textServer.Text);
                    if (tsc == null)
                        return;
                    SMHost host = tsc.GetBcSiteInfoEx();
                    if (host == null)
                        return;
                    string strMessage;

                    // If the user typed "node1" but the agent reports "siteA", the user is asked
                    // before going on. Registration is then checked again under "siteA", so the
                    // same site cannot be added twice under two names.
                    if (host.strName.ToLower() != frm.textServer.Text.ToLower())
                    {
                        strMessage = string.Format(StringTable.GetString("SMBCSNAPIN_0ISANODEINTHEW_336"),
                                                    frm.textServer.Text, host.strName, host.strName) + StringTable.GetString("SMBCSNAPIN_DOYOUWISHTOPRO_20");
                        res = MessageBox.Show(strMessage,
                                                SMEBCConstants._title,
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question);
                        if (res == DialogResult.No)
                            return;

                        isRegistered = SMBCUILib.SMBCRegSiteManager.IsRegistered(host.strName);
                        if (isRegistered == true)
                        {
                            MessageBox.Show(string.Format(StringTable.GetString("SMBCSNAPIN_THEBUSINESSCON_19"), host.strName),
                                             SMEBCConstants._title,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                            return;
                        }

                    }
                    // Stores the fetched host on the agent returned by the factory.
                    tsc.smHost = host;

                    // The OS version is saved as empty text when the host reports no OS
                    // information.
                    SMBCUILib.SMBCSiteData siteData = new SMBCUILib.SMBCSiteData(host.strName, host.osInfo == null ? String.Empty : host.osInfo.strOSVersion);
                    // The site is saved before its node is added, so the next OnExpand, which
                    // rebuilds children from the saved list, includes it.
                    SMBCUILib.SMBCRegSiteManager.SaveBCSites(siteData);
                    SMBCPlansNode plansnode = new SMBCPlansNode(host.strName, siteData);
                    this.Children.Add(plansnode);

                    if (eventNewBCSite != null)
                        eventNewBCSite(host);
                }
            }
            catch (Exception ex)
            {
                PriveNex.SMEBCExceptionHandler.ProcessExceptionEx(ex, StringTable.GetString("SMBCSNAPIN_ANERROROCCUEDW_21"),
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds one plans node per saved site. If the saved list is null, the method returns early
        /// and skips base.OnExpand.
        /// </summary>
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {

                SMBCUILib.SMBCSiteDataList bcSiteList = SMBCUILib.SMBCRegSiteManager.LoadBCSites();
                if (bcSiteList == null)
                    return;

                foreach (SMBCUILib.SMBCSiteData siteData in bcSiteList.m_lstSiteData)
                {
                    SMBCPlansNode plansnode = new SMBCPlansNode(siteData.Server, siteData);
                    this.Children.Add(plansnode);
                }

                base.OnExpand(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                     StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_292") + StringTable.GetString("SMBCSNAPIN_DETAILS_209") + ex.Message,
                                SMEBCConstants._title,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
            base.OnAction(action, status);
        }

        protected override void OnSyncAction(SyncAction action, SyncStatus status)
        {
            base.OnSyncAction(action, status);
        }

        #region Refresh Method
        /// <summary>
        /// Subscribers are notified before the base refresh runs, and any exception they throw is
        /// shown in a message box.
        /// </summary>
        public delegate void RefreshEvent();
        public event RefreshEvent eventRefresh;
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                if (eventRefresh != null)
                    eventRefresh();
                base.OnRefresh(status);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_293") + StringTable.GetString("SMBCSNAPIN_DETAILS_294") + ex.Message,
                                SMEBCConstants._title,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion
    }

    /// <summary>
    /// Replication operations; none is 0 and the others follow in order, 1 to 4.
    /// </summary>
    public enum SMRepOperation
    {
        none = 0,
        Refresh,
        Break,
        Resync,
        Release
    }

    #region ole interfaces
    /// <summary>
    /// Managed declaration of the COM IOleCommandTarget interface with an IUnknown-based layout.
    /// The method order must match the native vtable order, because calls are dispatched by
    /// position.
    /// </summary>
    [ComImport(), Guid("b722bccb-4e68-101b-a2bc-00aa00404770"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleCommandTarget
    {
        /// <summary>
        /// SizeParamIndex = 1 tells the marshaller to take the array length from cCmds.
        /// </summary>
        void QueryStatus(ref Guid pguidCmdGroup, uint cCmds,
           [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] OLECMD[] prgCmds,
                            ref OLECMDTEXT CmdText);

        void Exec(ref Guid pguidCmdGroup, uint nCmdId, uint nCmdExecOpt,
                  ref Object pvaIn, ref Object pvaOut);
    };

    /// <summary>
    /// Two 32-bit fields in the same order as the native command entry, so arrays of it marshal
    /// directly.
    /// </summary>
    public struct OLECMD
    {
        public uint cmdID;
        public uint cmdf;
    };

    /// <summary>
    /// Sequential layout with Unicode characters keeps the fields in native order. Only one text
    /// character is carried, so command text longer than that cannot be read through this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct OLECMDTEXT
    {
        public uint cmdtextf;
        public uint cwActual;
        public uint cwBuf;

        /// <summary>
        /// The field is a single char, marshalled as one 16-bit character.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public char rgwz;
    };
    #endregion

    /// <summary>
    /// States of the status dialog in run order: idle at 0, then executing, then done.
    /// </summary>
    public enum SMStatusDlgState
    {
        initialized_idle = 0,
        executing,
        executiondone
    };

}

/*
 * Manages the connection to the server named at construction and reports every problem through
 * modal message boxes. ConnecttoExchangeServer obtains the provider interface through the base
 * class, checks that the launch and server version are acceptable, and fills the shared m_Data
 * record with the host, cluster flags, node name and version values. ExchangeServerTag and
 * ValidateISnapMgr then read that record. Each remote call is wrapped so that WCF faults and other
 * exceptions are turned into a uint HRESULT, and that value decides every later branch.
 * ValidateISnapMgr can call ConnecttoExchangeServer again to reconnect when the cluster reports a
 * failover.
 */
using System;
using System.Text;
using System.Windows.Forms;

using SMEUICommon;

using SMEStrings;


using System.Runtime.InteropServices;

using System.ServiceModel;

using GaldaLor.SnapManager;
using SMEServices = GaldaLor.SnapManager.SMEServices;

namespace SMEUpgradeJobs
{
    /// <summary>
    /// Adds display helpers and connect/validate routines on top of SMESvrAgentBase. The fields
    /// m_strServer, m_Data, m_Provider and m_bIsConnectedToCCRPassiveNode are used here but not
    /// declared in this class.
    /// </summary>
    public class SMEAgent : SMESvrAgentBase
    {
        /// <summary>
        /// Only forwards the server name to the base constructor; no connection is made until
        /// ConnecttoExchangeServer runs.
        /// </summary>
        public SMEAgent( string strServer )
            : base( strServer ) { }

        public string ExchangeServerName()
        {
            return m_strServer;
        }

        /// <summary>
        /// Builds a bracketed label from m_Data, so it is only meaningful after a successful
        /// connect has filled that record. The MSCS check comes first, so a record with both bMSCS
        /// and m_bIsCCR set is labelled as SCC. For example, MSCS node "N1" gives "[SCC: N1]", a
        /// CCR connection to the passive node with host "H" gives "[CCR-Passive: H]", and any other
        /// case gives "[Host: H]".
        /// </summary>
        public string ExchangeServerTag()
        {
            if( m_Data.bMSCS )
                return "[SCC: " + m_Data.strMSCSNode + "]";
            else if( m_Data.m_bIsCCR )
            {
                string strTag = "[CCR-";
                // The Active/Passive word depends only on the connection flag, not on anything in
                // m_Data.
                if( m_bIsConnectedToCCRPassiveNode == false )
                    strTag += "Active: ";
                else
                    strTag += "Passive: ";

                strTag += m_Data.strExchHost + "]";
                return strTag;
            }
            else
                return "[Host: " + m_Data.strExchHost + "]";
        }

        /// <summary>
        /// Joins the name and tag with a single space, for example server "S" on a plain host "H"
        /// gives "S [Host: H]".
        /// </summary>
        public string ExchangeServerNameEx()
        {
            return ExchangeServerName() + " " + ExchangeServerTag();
        }

        /// <summary>
        /// Returns whether the provider connection is still usable. Outside a cluster this is just
        /// a null check on m_Provider. In a cluster it asks the server whether the configured node
        /// is still the effective one and may prompt the user, reconnect, or let them carry on
        /// after an error.
        /// </summary>
        public bool ValidateISnapMgr()
        {
            if( m_Data.bMSCS == false )
            {
                if( m_Provider != null )
                    return true;
                else
                    return false;
            }

            if( m_Provider == null )
                return false;

            // strEffectiveNodeName stays null unless the remote call fills it, so strExNode keeps
            // "unknown" for the warning text when no node name comes back.
            string strEffectiveNodeName = null;
            string strExNode = "unknown";
            uint hr = 0;
            string strMsg = String.Empty;

            // The catch order is forced by the type hierarchy: FaultException<SmException> must
            // come before the plain FaultException it derives from, and the Exception catch-all
            // must come last. Only the typed fault carries a server error code. The other cases
            // take the HRESULT that the runtime maps from the exception.
            try
            {
                // Verify that SnapManager is attached to the current SCC node          
                m_Provider.exchangeAdmin.IsMSCSFailoverConfiguration( m_strServer, m_Data.strMSCSNode, out strEffectiveNodeName );
            }
            catch( System.ServiceModel.ProtocolException ex )
            {
                hr = (uint)Marshal.GetHRForException(ex);
                strMsg = ex.Message;
            }
            catch( FaultException<SMEServices.SmException> ex )
            {
                hr = (uint)ex.Detail.ErrorCode;
                strMsg = ex.Message;
            }
            catch( FaultException ex )
            {
                hr = (uint)Marshal.GetHRForException(ex);
                strMsg = ex.Message;
            }
            catch( Exception ex )
            {
                hr = (uint)Marshal.GetHRForException(ex);
                strMsg = ex.Message;
            }

            if( strEffectiveNodeName != null )
                strExNode = strEffectiveNodeName;

            // A failover result means the server is attached to a different node. The warning
            // names the server, the configured node and the effective node, then asks whether to
            // reconnect.
            if( hr == SMEHResults.SMEERR_MSCS_FAILOVER )
            {
                string strWarning = string.Format( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERHAS_1" ),
                                                   m_strServer, m_Data.strMSCSNode, strExNode ) +
                                    string.Format( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_YOUSHOULDRECON_2" ),
                                                   m_strServer );
                DialogResult dr = MessageBox.Show( strWarning,
                                                    SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question );
                if( dr == DialogResult.Yes )
                {
                    // Reconnects in first-time mode, so a failed interface fetch shows an error
                    // and returns without offering another reconnect prompt. The result counts
                    // only if a provider object exists afterwards.
                    bool b = ConnecttoExchangeServer( true, false, false );
                    if( m_Provider != null )
                        return b;
                    else
                        return false;
                }
                else
                {
                    // Declining the reconnect is final: the user is told to relaunch, and the
                    // method returns false.
                    MessageBox.Show( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_YOUMUSTRELAUNC_31" ),
                                     SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                     MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return false;
                }
            }
            else if( hr == 0 )
                return true;
            else
            {
                // Give a warning to users
                DialogResult dr = MessageBox.Show( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_UNABLETODETERM_55" ),
                                                        SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Error );
                // Any other nonzero code means the node check itself failed. Yes lets the caller
                // continue as if the check had passed.
                if( dr == DialogResult.Yes )
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Connects to m_strServer and decides whether this client may work with it. Returns true
        /// only when the checks pass or a handled warning allows it to go on. bFirstTime selects
        /// launch-time behaviour, where an interface failure ends the method, versus a later
        /// reconnect, where the user is offered one retry. bCheckCCR is passed only to the first
        /// interface request; the retry always passes false.
        /// </summary>
        public bool ConnecttoExchangeServer( bool bFirstTime, bool bInteractive, bool bCheckCCR )
        {
            string strMsg = String.Empty;

            try
            {
                uint hr = 0;

                // Default failure text, replaced below by a more specific message that depends on
                // the HRESULT.
                string reason = SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERINI_48" );

                hr = GetINtapSnapMgrInterface( m_strServer, bCheckCCR );

                if( SMEHResults.FAILED( hr ) )
                {
                    // For a class that is not registered, the message carries the code in hex and
                    // the server name. An unavailable RPC server is matched on the code part of
                    // the HRESULT only, so any facility with that code takes this branch.
                    if( hr == SMEHResults.REGDB_E_CLASSNOTREG )
                    {
                        reason = String.Format(
                                    SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_0RETURNEDFROM1_5" ),
                                     SMEErrorHandler.GetErrorCodeInHex( hr ),
                                                m_strServer );
                    }
                    else if( SMEHResults.HRESULT_CODE( hr ) == SMEHResults.RPC_S_SERVER_UNAVAILABLE )
                    {
                        reason = SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERINI_49" );
                    }
                    else
                    {
                        reason = SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERINI_46" ); ;
                    }

                    // E_FAIL is formatted as a connection problem. Every other code goes through
                    // the general error formatter with the chosen reason.
                    if( hr == SMEHResults.E_FAIL )
                        reason = SMEErrorHandler.FormatConnectionError( hr, reason );
                    else
                        reason = SMEErrorHandler.FormatError( hr, reason );

                    MessageBox.Show(
                        reason,
                        SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error );

                    // After the first launch, the user gets one chance to reconnect. If the retry
                    // succeeds, VerifySmeLaunch2 refills m_Data before the common verification
                    // below runs.
                    if( bFirstTime == false )
                    {
                        DialogResult dr = MessageBox.Show(
                                        string.Format( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_DOYOUWANTTOREC_3" ), m_strServer ),
                                        SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question );

                        if( dr == DialogResult.Yes )
                        {
                            hr = GetINtapSnapMgrInterface( m_strServer, false );
                            if( SMEHResults.FAILED( hr ) )
                            {
                                reason = SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERINI_47" );
                                if( hr == SMEHResults.E_FAIL )
                                    reason = SMEErrorHandler.FormatConnectionError( hr, reason );
                                else
                                    reason += SmeErrors.GetErrorDescription( (int)hr );

                                MessageBox.Show(
                                    reason,
                                    SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error );

                            }
                            else
                            {
                                hr = 0;
                                try
                                {
                                    // The out arguments write straight into the m_Data fields, so
                                    // a successful call replaces the host, cluster flag, node and
                                    // version values that ExchangeServerTag and ValidateISnapMgr
                                    // read.
                                    hr = m_Provider.configure.VerifySmeLaunch2( m_strServer, out m_Data.lUpgradeVersion,
                                                                        out m_Data.strExchHost,
                                                                        false,
                                                                        out m_Data.bMSCS,
                                                                        out m_Data.strMSCSNode,
                                                                        out m_Data.lSpecVersion );
                                }
                                catch( System.ServiceModel.ProtocolException ex )
                                {
                                    hr = (uint)Marshal.GetHRForException(ex);
                                    strMsg = ex.Message;
                                }
                                catch( FaultException<SMEServices.SmException> ex )
                                {
                                    hr = (uint)ex.Detail.ErrorCode;
                                    strMsg = ex.Message;
                                }
                                catch( FaultException ex )
                                {
                                    hr = (uint)Marshal.GetHRForException(ex);
                                    strMsg = ex.Message;
                                }
                                catch( Exception ex )
                                {
                                    hr = (uint)Marshal.GetHRForException(ex);
                                    strMsg = ex.Message;
                                }
                            }
                        }
                    }
                    else // Launch time
                    {
                        // At launch, these two HRESULT values get extra guidance appended to the
                        // reason shown. Any other failure at launch simply returns false after the
                        // error box already shown.
                        if( 0x800706BA == hr || 0x8000401A == hr )
                        {
                            MessageBox.Show( reason + SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_PLEASESETTHELO_33" ),
                                                SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                                 MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning );
                            return false;
                        }
                        else
                        {
                            if( SMEHResults.FAILED( hr ) )
                                return false;
                        }
                    }
                }

                // hr and strMsg are reset so that a value left over from the interface request or
                // the retry cannot be mistaken for the result of VerifySmeLaunch.
                hr = 0;
                strMsg = String.Empty;
                try
                {
                    hr = m_Provider.configure.VerifySmeLaunch( m_strServer );
                }
                catch( System.ServiceModel.ProtocolException ex )
                {
                    hr = (uint)Marshal.GetHRForException(ex);
                    strMsg = ex.Message;
                }
                catch( FaultException<SMEServices.SmException> ex )
                {
                    hr = (uint)ex.Detail.ErrorCode;
                    strMsg = ex.Message;
                }
                catch( FaultException ex )
                {
                    hr = (uint)Marshal.GetHRForException(ex);
                    strMsg = ex.Message;
                }
                catch( Exception ex )
                {
                    hr = (uint)Marshal.GetHRForException(ex);
                    strMsg = ex.Message;
                }

                // When the hr is E_NOTIMPL
                if( hr == SMEHResults.E_NOTIMPL )
                {
                    // Cluster information is loaded before the version query and before
                    // VerifySmeLaunch2 fills m_Data.
                    base.LoadClusterInfo();

                    int nSMEVersion = 0;
                    // This call is not wrapped in its own try, so an exception here goes to the
                    // outer catch, which shows the general error and returns false.
                    m_Provider.configure.GetSmeServerVersion( out nSMEVersion );
                    m_Data.m_nSMEVersion = nSMEVersion;
                    // The server version must equal SME_VERSION_CURRENT exactly. A higher or a
                    // lower version each shows its own error and refuses the connection.
                    if( nSMEVersion > SMEKeyStrings.SME_VERSION_CURRENT )
                    {
                        MessageBox.Show(
                            string.Format( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_YOUARECONNECTI_60" ), m_strServer ),
                            SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error );
                        return false;
                    }
                    else if( nSMEVersion < SMEKeyStrings.SME_VERSION_CURRENT ) {
                        MessageBox.Show(
                            string.Format( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_YOUARECONNECTI_58" ), m_strServer ),
                            SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error );
                        return false;
                    }

                    hr = 0;
                    strMsg = String.Empty;
                    try
                    {
                        hr = m_Provider.configure.VerifySmeLaunch2( m_strServer, out m_Data.lUpgradeVersion,
                                                                        out m_Data.strExchHost,
                                                                        false,
                                                                        out m_Data.bMSCS,
                                                                        out m_Data.strMSCSNode,
                                                                        out m_Data.lSpecVersion );
                    }
                    catch( System.ServiceModel.ProtocolException ex )
                    {
                        hr = (uint)Marshal.GetHRForException(ex);
                        strMsg = ex.Message;
                    }
                    catch( FaultException<SMEServices.SmException> ex )
                    {
                        hr = (uint)ex.Detail.ErrorCode;
                        strMsg = ex.Message;
                    }
                    catch( FaultException ex )
                    {
                        hr = (uint)Marshal.GetHRForException(ex);
                        strMsg = ex.Message;
                    }
                    catch( Exception ex )
                    {
                        hr = (uint)Marshal.GetHRForException(ex);
                        strMsg = ex.Message;
                    }

                    if( m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NO_NEEDED_VSS ||
                        m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_SNAPSHOT_UPGRADE_NEEDED_VSS )
                    {
                        m_Data.m_bVSS = true;
                    }
                    else
                    {
                        m_Data.m_bVSS = true;
                    }

                    // This version check runs before hr is examined, so the refusal happens even
                    // when VerifySmeLaunch2 also reported an error.
                    if( m_Data.lUpgradeVersion == SMEKeyStrings.SME_VERSION_EXCHANGE55 )
                    {
                        // Exchange 5.5 is not supported.
                        MessageBox.Show( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_THISVERSIONOFS_53" ),
                                         SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Error );
                        return false;
                    }

                    // A nonzero launch result is passed to SwitchLaunchResult, which supplies the
                    // message text and whether it is tolerable. Either way the message is shown as
                    // a warning.
                    if( hr != 0 )
                    {
                        string strMsg2 = null;
                        if( SMEErrorHandler.SwitchLaunchResult( hr, m_strServer, m_Data.strExchHost, out strMsg2 ) == false )
                        {
                            MessageBox.Show( strMsg2,
                                SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning );
                            // Even when the result is not tolerable, a missing VSS hardware
                            // provider is accepted on a CCR setup, so the connection goes ahead
                            // after the warning.
                            if( hr == SMEHResults.SMEERR_VSSHWPROV_GALDALOR_NOFOUND && m_Data.m_bIsCCR )
                                return true;
                            else
                                return false;
                        }
                        else
                        {
                            MessageBox.Show( strMsg2,
                                SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning );
                            return true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show( string.Format( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_YOUARECONNECTI_59" ), m_strServer ),
                                    SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error );

                    return false;
                }
                // Reached only through the E_NOTIMPL branch when the version matched, the upgrade
                // version was not the unsupported one, and VerifySmeLaunch2 returned zero.
                return true;
            }
            catch( Exception e )
            {
                // Catches anything not handled by the inner blocks, such as a throw from the
                // interface request, LoadClusterInfo or GetSmeServerVersion. It shows the server
                // name with the exception message and reports failure.
                MessageBox.Show(
                    string.Format( SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_ANERROROCCURRE_4" ), m_strServer, e.Message ),
                    SMEStrings.StringTable.GetString( "SMEUPGRADEJOBS_SNAPMANAGERFOR_73" ),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );
                return false;
            }
        }
    }
}

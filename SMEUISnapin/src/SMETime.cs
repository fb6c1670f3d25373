/*
 * Provides two UI helpers. SMETime turns the parts of a stored DateTime into strings, padding
 * month, day, hour, minute and second to two digits for display or names. SMEConnStatusHelper
 * decides whether an operation may go ahead, given an agent's connection status and the
 * operation's context. When it refuses, it usually shows a message box explaining why. A null
 * agent counts as NotConnected.
 */
using System;
using System.Text;

namespace SMEUISnapin
{
    public class SMETime
    {
        /// <summary>
        /// The class's one constructor always replaces this DateTime.Now default with the time
        /// passed in.
        /// </summary>
        public DateTime m_Time = DateTime.Now;
        public SMETime(DateTime time)
        {
            m_Time = time;
        }
        public string Month
        {
            get
            {
                // A value below 10 gets a leading zero, so March gives "03" and December gives
                // "12"; Day, Minutes, Seconds and Hours use the same rule.
                int month1 = m_Time.Month;
                if (month1 < 10)
                    return "0" + Convert.ToString(month1);
                return Convert.ToString(month1);
            }
        }
        public string Day
        {
            get
            {
                int day1 = m_Time.Day;
                if (day1 < 10)
                    return "0" + Convert.ToString(day1);
                return Convert.ToString(day1);
            }
        }
        public string Minutes
        {
            get
            {
                int minute1 = m_Time.Minute;
                if (minute1 < 10)
                    return "0" + Convert.ToString(minute1);
                return Convert.ToString(minute1);
            }
        }
        public string Seconds
        {
            get
            {
                int second1 = m_Time.Second;
                if (second1 < 10)
                    return "0" + Convert.ToString(second1);
                return Convert.ToString(second1);
            }
        }
        public string Hours
        {
            get
            {
                int hour1 = m_Time.Hour;
                if (hour1 < 10)
                    return "0" + Convert.ToString(hour1);
                return Convert.ToString(hour1);
            }
        }
        public string Year
        {
            get
            {
                // The year is not padded: 2024 gives "2024", but a year below 1000 would give
                // fewer than four digits.
                return Convert.ToString(m_Time.Year);
            }
        }
    }
    public class SMEConnStatusHelper
    {
        /// <summary>
        /// Returns true when the operation may proceed. Most refusals show a modal message box
        /// first, so callers only need to act on the returned value.
        /// </summary>
        public static bool IsConnectionStatusValid(SMEAgent svrAgent, SMEOpContext context)
        {
            SMEConnectionStatus connectionStatus = SMEConnectionStatus.NotConnected;
            // Without an agent the status stays NotConnected, so a ConnRequired check shows the
            // please-connect message and returns false.
            if (null != svrAgent)
            {
                connectionStatus = svrAgent.m_statusConnection;
            }
            // ConnNotRequired ignores the status entirely, including a null agent.
            if (context == SMEOpContext.ConnNotRequired) {
                return true;
            }
            else if (context == SMEOpContext.ConnRequired) {
                // Only a finished connection passes; Connecting, ConnectionFailed and NotConnected
                // each show their own message.
                if (connectionStatus == SMEConnectionStatus.ConnectionDone) {
                    return true;
                } else if (connectionStatus == SMEConnectionStatus.Connecting) {
                    System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ACONNECTIONTOT_1558"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                } else if (connectionStatus == SMEConnectionStatus.ConnectionFailed) {
                     System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THELASTCONNECT_1559"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                } else if (connectionStatus == SMEConnectionStatus.NotConnected) { 
                    System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASECONNECTT_4"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
                // Every status other than ConnectionDone ends here with false.
                return false;
            }else if(context == SMEOpContext.DisConnect)
            {
                // Disconnecting is refused only while a connection is still in progress; any other
                // status allows it.
                if(connectionStatus == SMEConnectionStatus.Connecting)
                {
                    System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ACONNECTIONTOT_1560"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
                return true;
            }else if(context == SMEOpContext.Reconnect)
            {
                // Reconnecting is allowed from any settled state, whether connected, failed or
                // never connected.
                if(connectionStatus == SMEConnectionStatus.ConnectionDone || connectionStatus == SMEConnectionStatus.ConnectionFailed || connectionStatus == SMEConnectionStatus.NotConnected)
                {
                    return true;
                }
                // An in-progress connection blocks a reconnect, and the user is told why before
                // false is returned.
                if(connectionStatus == SMEConnectionStatus.Connecting)
                {
                    System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ACONNECTIONTOT_1561"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
                return false;
            }
            // A context value not matched above is allowed without any check.
            return true;
        }
    }
}

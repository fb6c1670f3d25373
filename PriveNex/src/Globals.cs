/*
 * Supplies three helpers for the surrounding UI: a date-time wrapper that renders its parts as
 * zero-padded text, a printer that lays out an enumeration of status lines page by page, and a
 * callback sink that turns operation notifications into messages and task-state updates on a
 * status dialog. The printer keeps its read position and page geometry in fields between PrintPage
 * events, so a line cut off at the bottom of one page resumes at the top of the next. The sink's
 * non-empty handlers return early when no dialog is attached and catch every exception raised
 * while calling the dialog, so no error flows back to the caller of a notification. A constants
 * class holds one shared title string.
 */
namespace PriveNex
{
	using System;
	using System.Collections;
	using System.Security;
	using System.Security.Permissions;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;
    using System.Security.Policy;

    /// <summary>
    /// Holds one moment and exposes its date and time components as strings, each padded to two
    /// digits except the year.
    /// </summary>
    public class SMETime
    {
        /// <summary>
        /// The initial value is always replaced, because the only declared constructor assigns the
        /// field.
        /// </summary>
        public DateTime m_Time = DateTime.Now;

        public SMETime(DateTime time)
        {
            m_Time = time;
        }

        /// <summary>
        /// Single digits get a leading zero, so March (3) gives "03" and December (12) gives "12";
        /// months run 1 to 12, so the result always has two characters.
        /// </summary>
        public string Month
        {
            get
            {
                int nMonth = m_Time.Month;

                if (nMonth < 10)
                {
                    return "0" + Convert.ToString(nMonth);
                }

                return Convert.ToString(nMonth);
            }
        }

        /// <summary>
        /// Days run 1 to 31, so the result is always two characters, for example the 7th gives
        /// "07".
        /// </summary>
        public string Day
        {
            get
            {
                int nDay = m_Time.Day;
                if (nDay < 10)
                {
                    return "0" + Convert.ToString(nDay);
                }

                return Convert.ToString(nDay);
            }
        }
        /// <summary>
        /// Minutes run 0 to 59, so minute 0 gives "00" and minute 45 gives "45".
        /// </summary>
        public string Minutes
        {
            get
            {
                int nMinutes = m_Time.Minute;
                if (nMinutes < 10)
                {
                    return "0" + Convert.ToString(nMinutes);
                }
                return Convert.ToString(nMinutes);
            }
        }
        /// <summary>
        /// Same padding as the minutes, over the range 0 to 59.
        /// </summary>
        public string Seconds
        {
            get
            {
                int nSeconds = m_Time.Second;
                if (nSeconds < 10)
                {
                    return "0" + Convert.ToString(nSeconds);
                }
                return Convert.ToString(nSeconds);
            }
        }
        /// <summary>
        /// Uses the 24-hour value, so 9 in the morning gives "09" and 9 in the evening gives "21".
        /// </summary>
        public string Hours
        {
            get
            {
                int nHour = m_Time.Hour;
                if (nHour < 10)
                {
                    return "0" + Convert.ToString(nHour);
                }
                return Convert.ToString(nHour);
            }
        }
        /// <summary>
        /// Not padded, so a year below 1000 yields fewer than four characters.
        /// </summary>
        public string Year
        {
            get
            {
                return Convert.ToString(m_Time.Year);
            }
        }
    }

	/// <summary>
	/// Prints the text of each enumerated item, wrapping long items across several rows and rows
	/// across several pages. Reset is never called, so the enumerator is only read forward across
	/// all the page events of a print job.
	/// </summary>
	public class SMBCStatusPrint
	{
		public SMBCStatusPrint(IEnumerator enumLines)
		{
			this.enumLines = enumLines;
			// The document raises PrintPage once per page and keeps raising it while the handler
			// sets HasMorePages to true.
			statusDocToPrint.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.StatusDlgPrintPage);
			// A fixed-pitch font gives every character the same width, which the per-line
			// character count computed in the page handler relies on.
			printFont = new Font("Courier New", 10);
		}

		/// <summary>
		/// Printing starts only when the user confirms the dialog; any other result leaves the
		/// document unprinted.
		/// </summary>
		public void Print()
		{
			DialogResult result = DialogResult.OK;
			PrintDialog printDlg = new PrintDialog();
			printDlg.AllowSomePages = true;
			printDlg.ShowHelp = true;
			printDlg.Document = statusDocToPrint;
			printDlg.UseEXDialog = true;
			result = printDlg.ShowDialog();
			if (result == DialogResult.OK)
				statusDocToPrint.Print();
		}

		/// <summary>
		/// Draws one page and records where to resume. The variable count counts output rows on
		/// this page, not enumerated items, so a wrapped item uses several counts.
		/// </summary>
		private void StatusDlgPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
		{
			float yPos = 0;
			int count = 0;
			float leftMargin = ev.MarginBounds.Left;
			float topMargin = ev.MarginBounds.Top;

            // Geometry is computed on the first page only and cached in fields, so the margins and
            // graphics of the first page decide the layout of every later page.
            if ( 0 == linesPerPage )
            {
                // Truncating division, for example a margin height of 900 with a line height of 16
                // gives 56 rows.
                linesPerPage = (int)((ev.MarginBounds.Height) / printFont.GetHeight(ev.Graphics));

                int iFontSize = (int)printFont.Size;
                if ( 0 > iFontSize ) iFontSize = 10;
                // Treats the point size as the width of one character; with size 10 and a margin
                // width of 650 this gives 65 characters per row.
                charsPerLine = ev.MarginBounds.Size.Width / iFontSize;

                // With two or fewer rows or columns the page is left blank and no further pages
                // are requested.
                if ( 2 >= linesPerPage || 2 >= charsPerLine )
                {
                    ev.HasMorePages = false;
                    return;
                }
            }

            // The pending remainder is tested first so that MoveNext is not called while part of
            // an earlier item is still unprinted, which would skip past it.
            while(count < linesPerPage && (null != strLine || enumLines.MoveNext()))
            {
            	if ( null == strLine )
            	{
            		strLine = enumLines.Current.ToString();
            	}

            	string strRemaining = strLine;
            	
                // Emits one row per pass until the item is used up or the page is full.
                while(count < linesPerPage && null != strRemaining)
                {
                	// Rows are placed from the top margin at fixed steps of the font height.
                	yPos = topMargin + ( count * printFont.GetHeight(ev.Graphics));

                    // A 150-character item with 65 characters per row prints as rows of 65, 65 and
                    // 20; an empty item gives length 0 and still takes one blank row.
                    int nLength = ( charsPerLine < strRemaining.Length ) ? charsPerLine : strRemaining.Length;

                    ev.Graphics.DrawString(strRemaining.Substring(0, nLength),
                            printFont, Brushes.Black,
                                leftMargin, yPos,
                                 StringFormat.GenericTypographic);

                    strRemaining = strRemaining.Substring(nLength);
                    
                    // Turning the empty remainder into null ends the inner loop for this item.
                    if ( string.IsNullOrEmpty(strRemaining) )
                    {
                        strRemaining = null;
                    }

                    ++count;

                }// count loop

            	// Cleared so that the next pass of the outer loop reads a new item; it is restored
            	// just below when part of the item did not fit.
            	strLine = null;

              	// still not finished reading this line (we exited because
            	// we ran out of vertical print space first)
            	if (!String.IsNullOrEmpty(strRemaining))
                {
                        // save off where the printing should stop
                        // so the next page will pick up where we left off
                        strLine = strRemaining;
                }
            	
            }//enum lines loop

            // A page that is exactly filled requests another page even when no items remain; that
            // call draws nothing and then sets HasMorePages to false.
            if (count >= linesPerPage)
                ev.HasMorePages = true;
            else
                ev.HasMorePages = false;
        }

		/// <summary>
		/// Assigned in the constructor and used both for drawing and for measuring row height.
		/// </summary>
		public Font printFont;
		/// <summary>
		/// Enumerator for the lines.
		/// </summary>
		public IEnumerator enumLines;

		/// <summary>
		/// Unprinted rest of an item carried between pages; null when nothing is pending.
		/// </summary>
		public string strLine;
		/// <summary>
		/// Contains number of lines to be printed per page
		/// </summary>
		public int linesPerPage;
		/// <summary>
		/// Containes number chars to be printed per line
		/// </summary>
		public int charsPerLine;
        /// <summary>
        /// The PrintPage handler is attached in the constructor, so this document is printed
        /// through the dialog in Print.
        /// </summary>
        public PrintDocument statusDocToPrint = new System.Drawing.Printing.PrintDocument();
	}

    /// <summary>
    /// Every completion handler follows the same mapping: success reports a success message and
    /// marks the task eSuccess; cancellation reports a cancel message and marks the task eError;
    /// error or warning reports the matching message and marks the task eError. Any other status
    /// value produces no output.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
	class SMEBCEventSink : SMBCInterfaces.ISMBusinessContinuanceCallback
    {
        /// <summary>
        /// The dialog may be null here or replaced later through StatusDlg; while it is null every
        /// handler returns without effect.
        /// </summary>
        public SMEBCEventSink(SMEBCStatusDlg dlg)
        {
            dlgStatus = dlg;
        }

        public SMEBCStatusDlg StatusDlg
        {
            set
            {
                dlgStatus = value;
            }
            get
            {
                return dlgStatus;
            }
        }

        public void BCSiteCleanupCompleted(SMBCInterfaces.SMBCOperationStatus status,
            SMBCInterfaces.SMBCCleanupResults resSiteValidation,
            out bool bAbort)
        {
            // Assigned before the try block so the out parameter has a value on every path,
            // including the early return and a caught exception; this handler and the next two set
            // it to false, the later completion handlers set it to true.
            bAbort = false;
            try
            {
                if ( null == dlgStatus ) return;

                // On success and cancellation the message is reported before the task state
                // changes; in the error branch the order is reversed.
                if ( SMBCInterfaces.SMBCOperationStatus.eSuccess == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.SuccessMsg(SMBCInterfaces.SMEBcActivities._cleanup_site));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._cleanup_site, SMBCInterfaces.SMBCOperationStatus.eSuccess);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eCancelled == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.CancelMsg(SMBCInterfaces.SMEBcActivities._cleanup_site));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._cleanup_site, SMBCInterfaces.SMBCOperationStatus.eError);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eError == status ||
                    SMBCInterfaces.SMBCOperationStatus.eWarning == status  )
                {
                    // A warning starts with the error text and then replaces it with the warning
                    // text, but the task state is still set to eError.
                    string strMsg = SMEBcMsgFormatter.ErrorMsg(SMBCInterfaces.SMEBcActivities._cleanup_site);

                    if(SMBCInterfaces.SMBCOperationStatus.eWarning == status)
                    {
                        strMsg = SMEBcMsgFormatter.WarningMsg(SMBCInterfaces.SMEBcActivities._cleanup_site);
                    }
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._cleanup_site, SMBCInterfaces.SMBCOperationStatus.eError);
                    dlgStatus.Report(strMsg);
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Same status mapping as the cleanup handler, applied to the offline activity key.
        /// </summary>
        public void BCExOfflineCompleted(SMBCInterfaces.SMBCOperationStatus status, 
            SMBCInterfaces.SMBCExOfflineResults resExOffline, 
            out bool bAbort)
        {
            bAbort = false;
            try
            {
                if ( null == dlgStatus ) return;

                if ( SMBCInterfaces.SMBCOperationStatus.eSuccess == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.SuccessMsg(SMBCInterfaces.SMEBcActivities._offline_exchange));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._offline_exchange, SMBCInterfaces.SMBCOperationStatus.eSuccess);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eCancelled == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.CancelMsg(SMBCInterfaces.SMEBcActivities._offline_exchange ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._offline_exchange, SMBCInterfaces.SMBCOperationStatus.eError);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eError == status ||
                    SMBCInterfaces.SMBCOperationStatus.eWarning == status  )
                {
                    string strMsg = SMEBcMsgFormatter.ErrorMsg(SMBCInterfaces.SMEBcActivities._offline_exchange);

                    if(SMBCInterfaces.SMBCOperationStatus.eWarning == status)
                    {
                        strMsg = SMEBcMsgFormatter.WarningMsg(SMBCInterfaces.SMEBcActivities._offline_exchange);
                    }
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._offline_exchange, SMBCInterfaces.SMBCOperationStatus.eError);
                    dlgStatus.Report(strMsg);
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Same status mapping, applied to the site validation activity key.
        /// </summary>
        public void BCSiteValidationCompleted(SMBCInterfaces.SMBCOperationStatus status, 
            SMBCInterfaces.SMBCSiteValidationResults resSiteValidation, 
            out bool bAbort)
        {
            bAbort = false;
            try
            {
                if ( null == dlgStatus ) return;

                if ( SMBCInterfaces.SMBCOperationStatus.eSuccess == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.SuccessMsg(SMBCInterfaces.SMEBcActivities._val_site));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._val_site, SMBCInterfaces.SMBCOperationStatus.eSuccess);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eCancelled == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.CancelMsg(SMBCInterfaces.SMEBcActivities._val_site ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._val_site, SMBCInterfaces.SMBCOperationStatus.eError);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eError == status ||
                    SMBCInterfaces.SMBCOperationStatus.eWarning == status  )
                {
                    string strMsg = SMEBcMsgFormatter.ErrorMsg(SMBCInterfaces.SMEBcActivities._val_site);

                    if(SMBCInterfaces.SMBCOperationStatus.eWarning == status)
                    {
                        strMsg = SMEBcMsgFormatter.WarningMsg(SMBCInterfaces.SMEBcActivities._val_site);
                    }
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._val_site, SMBCInterfaces.SMBCOperationStatus.eError);
                    dlgStatus.Report(strMsg);
                }

            }
            catch(Exception)
            {
            }
        }
		public void BreakMirrorsCompleted(SMBCInterfaces.SMBCOperationStatus status, 
            SMBCInterfaces.SMBCBreakMirrorResults resMirrorValidation, 
            out bool bAbort)
		{
			// Unlike the first three completion handlers, this one returns true in bAbort whatever
			// the status and whether or not a dialog is attached.
			bAbort = true;
			try
			{
               if ( null == dlgStatus ) return;

                if ( SMBCInterfaces.SMBCOperationStatus.eSuccess == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.SuccessMsg(SMBCInterfaces.SMEBcActivities._break_mirrors));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._break_mirrors, SMBCInterfaces.SMBCOperationStatus.eSuccess);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eCancelled == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.CancelMsg(SMBCInterfaces.SMEBcActivities._break_mirrors ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._break_mirrors, SMBCInterfaces.SMBCOperationStatus.eError);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eError == status ||
                    SMBCInterfaces.SMBCOperationStatus.eWarning == status  )
                {
                    string strMsg = SMEBcMsgFormatter.ErrorMsg(SMBCInterfaces.SMEBcActivities._break_mirrors);

                    if(SMBCInterfaces.SMBCOperationStatus.eWarning == status)
                    {
                        strMsg = SMEBcMsgFormatter.WarningMsg(SMBCInterfaces.SMEBcActivities._break_mirrors);
                    }
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._break_mirrors, SMBCInterfaces.SMBCOperationStatus.eError);
                    dlgStatus.Report(strMsg);
                }

			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Same mapping and the same bAbort value of true as the mirror handler, for the LUN
		/// connection activity key.
		/// </summary>
		public void LunConnectionsCompleted(SMBCInterfaces.SMBCOperationStatus status, 
            SMBCInterfaces.SMBCLunConnectionResults resLunConnections, 
            out bool bAbort)
		{
			bAbort = true; 
			try
			{
                if ( null == dlgStatus ) return;

                if ( SMBCInterfaces.SMBCOperationStatus.eSuccess == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.SuccessMsg(SMBCInterfaces.SMEBcActivities._connect_luns ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._connect_luns, SMBCInterfaces.SMBCOperationStatus.eSuccess);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eCancelled == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.CancelMsg(SMBCInterfaces.SMEBcActivities._connect_luns ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._connect_luns, SMBCInterfaces.SMBCOperationStatus.eError);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eError == status ||
                    SMBCInterfaces.SMBCOperationStatus.eWarning == status  )
                {
                    string strMsg = SMEBcMsgFormatter.ErrorMsg(SMBCInterfaces.SMEBcActivities._connect_luns);

                    if(SMBCInterfaces.SMBCOperationStatus.eWarning == status)
                    {
                        strMsg = SMEBcMsgFormatter.WarningMsg(SMBCInterfaces.SMEBcActivities._connect_luns);
                    }
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._connect_luns, SMBCInterfaces.SMBCOperationStatus.eError);
                    dlgStatus.Report(strMsg);
                }

			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Same mapping, with bAbort set to true, for the reinstatement activity key.
		/// </summary>
		public void SMBCExReInstationCompleted(SMBCInterfaces.SMBCOperationStatus status, 
            SMBCInterfaces.SMBCExReInstationResults resExReInstatation, 
            out bool bAbort)
		{
			bAbort = true; 
			try
			{
                if ( null == dlgStatus ) return;

                if ( SMBCInterfaces.SMBCOperationStatus.eSuccess == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.SuccessMsg(SMBCInterfaces.SMEBcActivities._reinst_ex ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._reinst_ex, SMBCInterfaces.SMBCOperationStatus.eSuccess);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eCancelled == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.CancelMsg(SMBCInterfaces.SMEBcActivities._reinst_ex ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._reinst_ex, SMBCInterfaces.SMBCOperationStatus.eError);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eError == status ||
                    SMBCInterfaces.SMBCOperationStatus.eWarning == status  )
                {
                    string strMsg = SMEBcMsgFormatter.ErrorMsg(SMBCInterfaces.SMEBcActivities._reinst_ex);

                    if(SMBCInterfaces.SMBCOperationStatus.eWarning == status)
                    {
                        strMsg = SMEBcMsgFormatter.WarningMsg(SMBCInterfaces.SMEBcActivities._reinst_ex );
                    }
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._reinst_ex, SMBCInterfaces.SMBCOperationStatus.eError);
                    dlgStatus.Report(strMsg);
                }

			}
			catch(Exception)
			{
			}
		}
		
		/// <summary>
		/// Same mapping, with bAbort set to true, for the restore activity key.
		/// </summary>
		public void RestoreCompleted(SMBCInterfaces.SMBCOperationStatus status, 
            SMBCInterfaces.SMBCRestoreResults resExShutdownResults, 
            out bool bAbort)
		{
			bAbort = true; 
			try
			{
                if ( null == dlgStatus ) return;

                if ( SMBCInterfaces.SMBCOperationStatus.eSuccess == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.SuccessMsg(SMBCInterfaces.SMEBcActivities._restore_bkup ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._restore_bkup, SMBCInterfaces.SMBCOperationStatus.eSuccess);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eCancelled == status )
                {
                    dlgStatus.Report(SMEBcMsgFormatter.CancelMsg(SMBCInterfaces.SMEBcActivities._restore_bkup ));
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._restore_bkup, SMBCInterfaces.SMBCOperationStatus.eError);
                }
                else if ( SMBCInterfaces.SMBCOperationStatus.eError == status ||
                    SMBCInterfaces.SMBCOperationStatus.eWarning == status  )
                {
                    string strMsg = SMEBcMsgFormatter.ErrorMsg(SMBCInterfaces.SMEBcActivities._restore_bkup);
                    if(SMBCInterfaces.SMBCOperationStatus.eWarning == status)
                    {
                        strMsg = SMEBcMsgFormatter.WarningMsg(SMBCInterfaces.SMEBcActivities._restore_bkup);
                    }
                    dlgStatus.UpdateTask(SMBCInterfaces.SMEBcActivities._restore_bkup, SMBCInterfaces.SMBCOperationStatus.eError);
                    dlgStatus.Report(strMsg);
                }

			}
			catch(Exception)
			{
			}
		}

        /// <summary>
        /// The activity name serves both as the text of the started message and as the key of the
        /// task marked eExecutionOn; a null or empty name is ignored.
        /// </summary>
        public void BCActivityStarted(string strActivityName)
        {
            try
            {
                if (null == dlgStatus || String.IsNullOrEmpty(strActivityName)) return;
                dlgStatus.Report(SMEBcMsgFormatter.StartedMsg(strActivityName));
                dlgStatus.UpdateTask(strActivityName, SMBCInterfaces.SMBCOperationStatus.eExecutionOn);
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Detailed progress notifications are accepted and ignored.
		/// </summary>
		public void BCProgressNotificationEx(SMBCInterfaces.SMBCProgressInfo infoBCProgress)
		{
		}

		public void BCProgressNotification(string strProgressInfo)
		{
			try
			{
				if ( null == dlgStatus ) return;

				// A null text is reported as an empty string, so the dialog still receives one
				// entry per notification.
				if ( null == strProgressInfo ) strProgressInfo = string.Empty;

				dlgStatus.Report(strProgressInfo);
			}
			catch(Exception)
			{
			}
		}

		#region Other Private Member Properties and Methods

        /// <summary>
        /// LUN connection progress notifications are accepted and ignored.
        /// </summary>
        public void BCLunConnectProgressNotification(SMBCInterfaces.SMBCLunConnectProgressInfo infoBCProgress)
        {
        }

        /// <summary>
        /// Target of every message and task update; set by the constructor or the StatusDlg
        /// property.
        /// </summary>
        private SMEBCStatusDlg dlgStatus;

		#endregion
	}// SMEBCEventSink

	public class SMEBCConstants
	{
        /// <summary>
        /// Static and writable, so any change is seen by every reader in the process.
        /// </summary>
        public static string _title = "SnapManager for Exchange";
    
        public SMEBCConstants()
		{
		}
    }
}

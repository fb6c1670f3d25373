using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using System.Management.Automation;

using SMEStrings;
using SMEUICommon;

namespace SMEJobLauncher
{
    /// <summary>
    /// Exit code 0 means the command ran without reported errors, or ended in a cluster exception.
    /// Every other outcome returns -1.
    /// </summary>
    class SMEJobLauncher
    {
        public static string _SMELAUNCH = "smejoblauncher.exe";
        public static string _SMELAUNCH_EXE = "smejoblauncher.exe";
        public static string _RELAUNCH = "_smejob";

        #region Native Methods

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, WindowShowStyle nCmdShow);

        private enum WindowShowStyle : uint
        {
            /// <summary>Hides the window and activates another window.</summary>
            /// <remarks>See SW_HIDE</remarks>
            Hide = 0,
            /// <summary>Activates and displays a window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position.
            /// An application should specify this flag when displaying the window 
            /// for the first time.</summary>
            /// <remarks>See SW_SHOWNORMAL</remarks>
            ShowNormal = 1,
            /// <summary>Activates the window and displays it as a minimized window.</summary>
            /// <remarks>See SW_SHOWMINIMIZED</remarks>
            ShowMinimized = 2,
            /// <summary>Activates the window and displays it as a maximized window.</summary>        
            /// <remarks>See SW_SHOWMAXIMIZED</remarks>
            ShowMaximized = 3,
            /// <summary>Maximizes the specified window.</summary>
            /// <remarks>See SW_MAXIMIZE</remarks>
            Maximize = 3,
            /// <summary>Displays a window in its most recent size and position. This value 
            /// is similar to <see cref="ShowNormal"/>, except the 
            /// window is not actived.</summary>
            /// <remarks>See SW_SHOWNOACTIVATE</remarks>
            ShowNormalNoActivate = 4,
            /// <summary>Activates the window and displays it in its current size and position.</summary>
            /// <remarks>See SW_SHOW</remarks>
            Show = 5,
            /// <summary>Minimizes the specified window and activates the next top-level 
            /// window in the Z order.</summary>
            /// <remarks>See SW_MINIMIZE</remarks>
            Minimize = 6,
            /// <summary>Displays the window as a minimized window. This value is similar to
            /// <see cref="ShowMinimized"/>, except the 
            /// window is not activated.</summary>
            /// <remarks>See SW_SHOWMINNOACTIVE</remarks>
            ShowMinNoActivate = 7,
            /// <summary>Displays the window in its current size and position. This value is 
            /// similar to <see cref="Show"/>, except the 
            /// window is not activated.</summary>
            /// <remarks>See SW_SHOWNA</remarks>
            ShowNoActivate = 8,
            /// <summary>Activates and displays the window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position. 
            /// An application should specify this flag when restoring a minimized window.</summary>
            /// <remarks>See SW_RESTORE</remarks>
            Restore = 9,
            /// <summary>Sets the show state based on the SW_* value specified in the 
            /// STARTUPINFO structure passed to the CreateProcess function by the program 
            /// that started the application.</summary>
            /// <remarks>See SW_SHOWDEFAULT</remarks>
            ShowDefault = 10,
            /// <summary>Windows 2000/XP: Minimizes a window, even if the thread that owns the 
            /// window is hung. This flag should only be used when minimizing windows 
            /// from a different thread.</summary>
            /// <remarks>See SW_FORCEMINIMIZE</remarks>
            ForceMinimized = 11
        }

        #endregion

        [STAThread]
        static int Main()
        {
            string cmdLine = string.Empty;
            try
            {

                // Hide the console window that gets created when a user mode console app is launched by a service
                try
                {
                    // Get a handle to the console window 
                    Process myProcess = Process.GetCurrentProcess();
                    // MainWindowHandle can be zero when the process has no window. Any failure
                    // here is ignored so that hiding the window never stops the job.
                    IntPtr hWnd = myProcess.MainWindowHandle;

                    // Hide the window 
                    ShowWindow(hWnd, WindowShowStyle.Hide);
                }
                catch (Exception)
                {
                }
                catch
                {
                }

                string strSnapIn = "GaldaLor.SnapManager.Exchange.PS.Admin";
                // Start : This is added to get SMEstrings fields for branding of IBM SME
                StringTable.InitializeCulture(null);
                // End : This is added to get SMEstrings fields for branding of IBM SME
                try
                {
                    SMEKeyStrings.SetBranding(true);
                }
                catch (Exception)
                {
                    // The default snap-in is kept if branding fails. The check below still reads
                    // GaldaLorBrand, so its value at that point decides the snap-in.
                    strSnapIn = "GaldaLor.SnapManager.Exchange.PS.Admin";
                }

                if (!SMEKeyStrings.GaldaLorBrand)
                {
                    strSnapIn = "IBM.SnapManager.Exchange.PS.Admin";
                }

                // This is the raw line including the executable path. FormatArguments strips that
                // part so only the management command is sent to PowerShell.
                string strCommandLine = System.Environment.CommandLine;

                FormatArguments(ref strCommandLine);

                // It is copied before anything runs so the handlers below can log the attempted
                // command. It stays empty if the failure comes earlier.
                cmdLine = strCommandLine;

                SMEPSInvoker psinvoker = new SMEPSInvoker();
                // A failed initialization shows up as an exception from the next call, which the
                // handler below logs as an error.
                psinvoker.InitializeMonadRunSpace(strSnapIn);
                string strError = string.Empty;
                Collection<PSObject> monadResults = null;
                bool bFunc = psinvoker.InvokeMonadCmdlet(strCommandLine, ref monadResults, ref strError);
                if (bFunc == true)
                {
                    return 0;
                }
                else
                    return -1;
            }
            catch (Exception ex)
            {
                // Logging failures are swallowed so that an exit code is still returned.
                try
                {
                    // This is an exact type match on the inner exception, so derived types do not
                    // count. A cluster exception is logged only as a warning and the process exits
                    // with 0.
                    if ((ex.InnerException != null) && (ex.InnerException.GetType() == typeof(SMClusterException)))
                    {
                        EventLog.WriteEntry(StringTable.GetString("SMEJOBLAUNCHER_SNAPMANAGERFOR_1"),
                            String.Format(StringTable.GetString("SMEJOBLAUNCHER_JOB0NNTHEOPERA_3"),
                                cmdLine, ex.Message, ex.StackTrace), EventLogEntryType.Warning);
                        return 0;
                    }
                    else
                        EventLog.WriteEntry(StringTable.GetString("SMEJOBLAUNCHER_SNAPMANAGERFOR_1"),
                                         String.Format(StringTable.GetString("SMEJOBLAUNCHER_JOB0NTHEOPERAT_2"),
                                         cmdLine, ex.Message, ex.StackTrace), EventLogEntryType.Error);
                }
                catch (Exception)
                {
                    //Try to load required resources, if error then 
                    //Supress it and goto ahead.
                }
                catch
                {
                    //Try to load required resources, if error then 
                    //Supress it and goto ahead.
                }
                return -1;

            }
            catch
            {
                try
                {
                    // No exception object is available here, so only the command line is logged.
                    EventLog.WriteEntry(StringTable.GetString("SMEJOBLAUNCHER_SNAPMANAGERFOR_1"),
                                            String.Format(StringTable.GetString("SMEJOBLAUNCHER_JOB0NTHEOPERAT_4"),
                                            cmdLine), EventLogEntryType.Error);
                }
                catch (Exception)
                {
                    //Try to load required resources, if error then 
                    //Supress it and goto ahead.
                }
                catch
                {
                    //Try to load required resources, if error then 
                    //Supress it and goto ahead.
                }
                return -1;
            }
            finally
            {
                //
                // Clean up here so that any channels registered using IPC channel mask will be unregistered when powershell host exits.
                //
                try
                {
                    // This runs after every return above, whether the job succeeded or not.
                    SMCleanup.CleanupChannelResources();
                }
                catch (Exception)
                {
                }
                catch
                {
                }
            }
        }

        //Format the args to skip the first token
        public static void FormatArguments(ref string args)
        {
            // Invalid input is left unchanged.
            if (SMSTR.Valid(args) == false)
            {
                return;
            }
            //
            // Make sure you skipping only the exe name
            //
            string[] argCount = Environment.GetCommandLineArgs();
            if (argCount == null || argCount.Length <= 0)
                return;
            //
            // We don't know when this function is called. So skip the EXE name
            // and then find the proper CommandSet/Command. This way all callers to this
            // function will now be able to have proper arguments removed.
            //
            args = args.Remove(0, argCount[0].Length);
            // The loop stops at the first lowercase n or v, so the command text must begin with
            // one of those letters.
            while ((args.Length > 0) && (args[0] != 'n') && (args[0] != 'v'))
            {
                args = args.Remove(0, 1); ;
            }
            // A line with no such command (for example restore-backup) is refused; Main logs it
            // and exits with -1.
            if (args.Length == 0)
            {
                throw new ArgumentException("The command line holds no new-backup or verify-backup command.");
            }
        }
    }
}

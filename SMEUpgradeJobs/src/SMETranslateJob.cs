using GaldaLor.SnapManager.SMEServices;
using SMEPSSnapin;
using SMEStrings;
using SMEUICommon;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SMEUpgradeJobs
{
    public class SMETranslateJob
    {
        string strServer = String.Empty;
        string strSG = String.Empty;

        /// <summary>
        /// the collection of exchange storage groups
        /// </summary>
        List<string> g_pwszSG = new List<string>();

        public string g_wszExchange = String.Empty;
        private string g_wszEseComputer = String.Empty;
        private string g_wszHost = String.Empty;
        private string g_wszMountPointDir = String.Empty;
        private bool g_bRunEse = false;
        private bool g_bDriveLetter = true;
        private bool g_bUseRecent = true;
        
        /// <summary>
        /// controls whether backups are retained by count or by days
        /// </summary>
        private bool g_bDelExcess = true;

        /// <summary>
        /// controls wether to update mirror during backup
        /// </summary>
        private bool g_bUpdateMirror = true;

        private bool g_bVerbose = false;
        private bool g_bVerifyLog = true;

        /// <summary>
        /// the number of storage groups
        /// </summary>
        private int g_cSG = 0;

        private int g_dwIOPause = 0;
        private bool g_bOnlyRunEse = false;
        private bool g_bDel = false;

        /// <summary>
        /// the number of backup sets to keep
        /// </summary>
        private double g_fKeepShot = 0;

        /// <summary>
        /// the retention type
        /// </summary>
        private EnumRetentionType g_nRetentType = EnumRetentionType.RetentNormal;

        /// <summary>
        ///  control wether to truncate logs during backup by default or not
        /// </summary>
        private bool g_bNoBKTruncateLogs = false;

        /// <summary>
        /// conotrols wether to delete the log files as part of the transaction log backups.
        /// </summary>
        private bool g_bDelLogFiles = false;

        // Command hook feature in 3.0
        private bool g_bRunCmd = false;
        string g_wszCmdServer              = String.Empty;
        string g_wszCmdPath                = String.Empty;
        string g_wstrCmdArgs               = String.Empty;
        private string[] argv;

        public SMEBackup bkJob;
        public SMEVerify verJob;

        #region  public methods

        public SMETranslateJob(string[] args )
        {
            this.argv = args;
        }

        #endregion

        #region private methods

        private void PRINT(string strMsg)
        {
            MessageBox.Show(strMsg, StringTable.GetString("SMEUPGRADEJOBS_SNAPMANAGERFOR_73"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns the serialized job, or an empty string after a parse failure. The
        /// verification-only path is taken only when ParseCommandLine saw -s after -c.
        /// </summary>
        public string Translate()
        {
            string strJob = String.Empty;
            if (!ParseCommandLine())
            {
                PRINT(StringTable.GetString("SMEUPGRADEJOBS_APARSINGERRORO_12"));
                return String.Empty;
            }
            // creating verification job when you click verification only in the command line
            // this means - they are are not looking to backup , but rather they are looking for either verification 
            // alone or combined operations
            if (g_bOnlyRunEse)
            {
                strJob = SynthezizeVerifyJobTokens();
            }
            else
            {
                strJob = SynthezizeBackupJobTokens();
            }
            return strJob;
        }

		/// <summary>
		/// Builds the verification job from the parsed fields and serializes it. It reads only what
		/// ParseCommandLine has set, so it must be called after parsing succeeds.
		/// </summary>
		public string SynthezizeVerifyJobTokens()
		{
            verJob = new SMEVerify();
            verJob.ClusterAware = false;
            
            // CMD related - if requested
            if (g_bRunCmd)
            {
                verJob.Command = g_bRunCmd;
                verJob.CommandServer = g_wszCmdServer;
                verJob.CmdArguments = g_wstrCmdArgs;
                verJob.RunCommand = g_wszCmdPath;
            }

            // Exchange 2000 - show all the backups under the standardmanagementgroup
            verJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_STANDARD_74");
			// The assignment above already sets the default group, so MONTHLY or any unmatched
			// type stays STANDARD. ALL is handled only for verification jobs.
			if(g_nRetentType == EnumRetentionType.RetentNormal)
			{
                verJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_STANDARD_74");
            }
			else if (g_nRetentType == EnumRetentionType.RetentDaily)
			{
                verJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_DAILY_75");
            }
			else if (g_nRetentType == EnumRetentionType.RetentWeekly)
			{
                verJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_WEEKLY_76");
            }
            // 3.1 - verification only job now can filter on all bakups
            else if (g_nRetentType == EnumRetentionType.RetentAll)
            {
                verJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_ALL_77");
            }

			verJob.Server = g_wszExchange;		

			// if a user creates a verification only job	
			// the verification first expects the list of storagegroups and checks to see if they match
			// if there are no storage groups - it checks for just Exchange
			// we need to preserve SG names both in Additions and removals
			// so the collection of storage groups is added to the properties of the verify job

			if(g_pwszSG != null && g_pwszSG.Count > 0)
			{
                verJob.Database = g_pwszSG.ToArray();
            }
            // This one is for all SG's under Exchange    
			else
			{
                // A null Database means the job covers every storage group on the server; an empty
                // list is mapped to null as well.
                verJob.Database = null;
            }				
			
            // This is the override from the command line
			// SE_MEO_THROTTLE
			verJob.Throttle = g_dwIOPause;

            // SE_MEO_ESE_UPDATE_MIRROR
			verJob.UpdateMirror = g_bUpdateMirror;
			
			// SID_SMOLib_VERIFICATION_ON_SRC_VOLUME_WHEN_NO_DEST_VOLUME
			verJob.UseMountPoint = !g_bDriveLetter;
			verJob.MountPointDir = g_wszMountPointDir;
			verJob.VerOnSrcVolWhenNoDestVol = false;

            // write in the dest volume verify management mode
            verJob.VerDestVolume = false;

            // Verification options for 3.0
            verJob.VerifyBackups = (int)g_fKeepShot;
            verJob.VerificationServer = g_wszEseComputer;

            return verJob.ConvertToString();
		}

		/// <summary>
		/// Builds the backup job. Retention is written only when -d was given; otherwise neither
		/// RetainBackups nor RetainDays is set.
		/// </summary>
		public string SynthezizeBackupJobTokens()
		{
            bkJob = new SMEBackup();
            bkJob.ClusterAware = false;

            // CMD related 
            if (g_bRunCmd)
            {
                bkJob.Command = g_bRunCmd;
                bkJob.CommandServer = g_wszCmdServer;
                bkJob.CmdArguments = g_wstrCmdArgs;
                bkJob.RunCommand = g_wszCmdPath;
            }

            bkJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_STANDARD_74");
			if(g_nRetentType == EnumRetentionType.RetentNormal)
			{
                bkJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_STANDARD_74");
            }
			else if (g_nRetentType == EnumRetentionType.RetentDaily)
			{
                bkJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_DAILY_75");
            }
			else if (g_nRetentType == EnumRetentionType.RetentWeekly)
			{
                bkJob.ManagementGroup = StringTable.GetString("SMEUPGRADEJOBS_WEEKLY_76");
            }

			// using a drive path
			// we now export as a mount point
            bkJob.MountPointDir = g_wszMountPointDir;

			// BackupTruncatedLog is actually wrapped as a backward boolean which is slightly confusing
			// so the script has it as -T and internally we have made -T into NoBKTruncateLogs
			bkJob.BackupTruncatedLogs = !g_bNoBKTruncateLogs;

			// perform log file removal
			bkJob.NoUTMRestore = g_bDelLogFiles;
			if(g_bDel)
			{
				// reconcile this in the Snapmanager objects
				if (g_bDelExcess == true)
                {
                    // -rd switches the same number from a backup count to days; for example "-d 5
                    // -rd" gives RetainDays = 5.0 and not 5 backups.
                    bkJob.RetainBackups = (int)g_fKeepShot;
                }
				else
                {
                    // The cast to int comes before the cast to float, so fractional days are
                    // dropped; 2.5 becomes 2.0.
                    bkJob.RetainDays = (float)(int)g_fKeepShot;
                }
                    
            }

			bkJob.Server = g_wszExchange;

			// Job preservation specifies list of storage groups
			if(g_pwszSG != null && g_pwszSG.Count > 0)
            {
                bkJob.Database = g_pwszSG.ToArray();
            }
			else
            {
                bkJob.Database = null;
            }                
			
            // This is the override from the command line
            bkJob.Throttle = g_dwIOPause;
			
			// SE_MEO_ESE_UPDATE_MIRROR
			bkJob.UpdateMirror = g_bUpdateMirror;
            
            // Verification Options for 3.0
            bkJob.Verify = g_bRunEse;
            // Both flags are always false for converted jobs, whatever switches were given.
            bkJob.VerOnSrcVolWhenNoDestVol = false;
            bkJob.VerDestVolume = false;
            bkJob.VerificationServer = g_wszEseComputer;

			// When you use DriveLetter - this switch has priority
            bkJob.UseMountPoint = !g_bDriveLetter;

			// Use extended or standard naming convention
			bkJob.GenericNaming = g_bUseRecent;

            return bkJob.ConvertToString();
		}


		public bool ParseCommandLine() 
        {	
			// An array holding only the program name parses successfully but leaves the server
			// empty.
			if (argv == null || argv.Length <= 0) {
				return false;
			}
			int index = 0;
			int argc = argv.Length;
			string errMsg = String.Empty;
			// we need to do this for each and every server parameter..
			int cSG = 0;

			// Parsing starts at argv[1]; argv[0] is never read, so callers must pass a leading
			// placeholder such as the program name. The for-loop's own index++ runs after every
			// branch, so a branch that already advanced index past a consumed value lands on the
			// next switch.
			for (index = 1; index < argc; index++)
			{
				// The first real argument is always taken as the server name, and it is then also
				// tested against every switch below, so a server literally named like a switch
				// would also set that option.
				if(index == 1) 
				{
					if (argv[index].Length >= (int)SMEKeyStrings.MAX_PATH )  
					{
						MessageBox.Show(StringTable.GetString("SMEUPGRADEJOBS_EXCHANGESERVER_16"), StringTable.GetString("SMEUPGRADEJOBS_SNAPMANAGERFOR_73"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);		
						return false;
					}
					g_wszExchange = argv[index];
				}
						
				if (argv[index].ToLower() == "-b")  
				{
					index++;
				
					// -b reads its count and then advances, so index points at the first storage
					// group name. A non-numeric count makes Convert.ToInt32 throw a
					// FormatException instead of returning false, and a missing count throws an
					// IndexOutOfRangeException.
					g_cSG = System.Convert.ToInt32(argv[index++]);
				
					if (g_cSG == 0)
					{
						MessageBox.Show(StringTable.GetString("SMEUPGRADEJOBS_NOSTORAGEGROUP_42"), StringTable.GetString("SMEUPGRADEJOBS_SNAPMANAGERFOR_73"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}

					// Exactly g_cSG names are consumed; for example "-b 2 SG1 SG2" adds SG1 and
					// SG2 and leaves index at the token after SG2. A negative count adds nothing
					// and passes the zero check above.
					for (cSG = 0; cSG < g_cSG; cSG++)
					{
						if (index < argc)
						{
	                        g_pwszSG.Add(argv[index]);	// Storage group 
						}
						else
						{
							MessageBox.Show(StringTable.GetString("SMEUPGRADEJOBS_NOSTORAGEGROUP_43"), StringTable.GetString("SMEUPGRADEJOBS_SNAPMANAGERFOR_73"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return false;
						}
						index++;
					}

					// After the group names only -c or -nc is recognised here; any other token at
					// this position is skipped by the outer loop's increment without being
					// examined.
					if(index < argc)
					{
	                    // Check if we have the ese computer path after the storage groups have been composed
	                    // basically, we are expecting either -c or -nc
	                    if (argv[index].ToLower() == "-c")
	                    {
	                        g_bRunEse = true;
	                        index++;

							if(index < argc)
							{
								if (argv[index].Length >= (int)SMEKeyStrings.MAX_PATH)  
								{
									PRINT(StringTable.GetString("SMEUPGRADEJOBS_VERIFICATIONSE_57"));
									return false;
								}
								// index is not advanced past the verification server here, so the
								// outer loop's increment steps over it; the -c branch further down
								// advances itself instead.
								g_wszEseComputer = argv[index];
							}
	                    }
	                    else if (argv[index].ToLower() == "-nc")
	                    {
	                        g_bRunEse = false;
	                    }
	                }
					
	                // Add a -d {KeepLast} switch - and change the command line parser to accomdate the change
					// ensure we can support -d zero as the backup specification 
				}

				else if(index < argc)
				{

	                // -d sets g_bDel and the keep count; a value of 0 is accepted here, unlike the
	                // count after -c. The value is parsed as a double but later truncated to int
	                // when written to the job.
	                if (argv[index].ToLower() == "-d")
	                {
	                    g_bDel = true;
	                    index++;
	                    if (index >= argc)    
	                    { 
	                        PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_22")); 
	                        return false; 
	                    }

	                    g_fKeepShot = System.Convert.ToDouble(argv[index]);
	                }
	                else
	                {
	                    if (argv[index].ToLower() == "-c")
	                    {
	                        // The -c form outside -b is strict about order: -c, server, a non-zero
	                        // keep count, then -s with a group count and names. Leaving out -s or
	                        // what follows it fails the parse, so this form always produces a
	                        // verification-only job.
	                        g_bRunEse = true;
	                        index++;

							if(index < argc)
							{
								if (argv[index].Length >= (int)SMEKeyStrings.MAX_PATH )
								{
									PRINT(StringTable.GetString("SMEUPGRADEJOBS_VERIFICATIONSE_57"));
									return false;
								}				
								g_wszEseComputer = argv[index];
								index++;
							}

	                        // Add a -n switch - and change the command line parser to accomdate the change
	                        if (index < argc)
	                        {
	                            // This count overwrites any value given earlier by -d, and it is
	                            // reused as VerifyBackups for the verification job.
	                            g_fKeepShot = System.Convert.ToDouble(argv[index]);
	                            if (g_fKeepShot == 0)
	                            {
	                                PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRECTCOMMA_24"));
	                                return false;
	                            }
	                            index++;
	                        }

	                        // Added option for automatically running a subset of Storage Groups as part of a Backup Job.
	                        if (index < argc)
	                        {
	                            // -nc implies not configuring ese, which may imply
	                            // backing up all storage groups - to just verify a subset of SG's
	                            // we add -s
	                            if (argv[index].ToLower() == "-s")
	                            {
	                                g_bOnlyRunEse = true;
	                                index++;

	                                // Yep, CLI is expected to have errors.
	                                if (index >= argc)
	                                {
	                                    PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_23"));
	                                    return false;
	                                }
	                                // This overwrites g_cSG and appends to g_pwszSG, so names
	                                // given earlier with -b stay in the list alongside these.
	                                g_cSG = System.Convert.ToInt32(argv[index]);
	                                index++;

	                                for (cSG = 0; cSG < g_cSG; cSG++)
	                                {
	                                    if (index < argc)
	                                    {
	                                        g_pwszSG.Add(argv[index]);	// Storage group 
	                                    }
	                                    else
	                                    {
	                                        PRINT(StringTable.GetString("SMEUPGRADEJOBS_NOSTORAGEGROUP_28"));
	                                        return false;
	                                    }
	                                    index++;
	                                }

	                                if (index < argc)
	                                {
	                                    // A leftover token without a '-' means more names were
	                                    // given than the count announced. Because IndexOf finds a
	                                    // hyphen anywhere in the token, a surplus group name that
	                                    // contains a hyphen passes this check.
	                                    if (argv[index].IndexOf('-') == -1)
	                                    {
	                                        errMsg = String.Format(StringTable.GetString("SMEUPGRADEJOBS_THESPECIFIEDGR_34"), g_cSG, g_cSG);
	                                        PRINT(errMsg);
	                                        return false;
	                                    }
	                                }
	                            }
	                            else
	                            {
	                                PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_23"));
	                                return false;
	                            }
	                        }
	                        else
	                        {
	                            PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_23"));
	                            return false;
	                        }
	                    }

	                    // The switches below are tested in turn against the same token, and each
	                    // sets only its own flag. A token that matches none of them is ignored
	                    // silently, and no branch reports an unknown switch.
	                    if  (index < argc)	
						{
							if (argv[index].ToLower()  == "-weekly") 
							{
								g_nRetentType = EnumRetentionType.RetentWeekly;
							}
							if (argv[index].ToLower() == "-daily") 
							{
								g_nRetentType = EnumRetentionType.RetentDaily;
							}
							// MONTHLY is accepted here, but neither synthesize method maps it, so
							// such a job keeps the STANDARD management group it was given by
							// default.
							if (argv[index].ToLower() == "-monthly") 
							{
								g_nRetentType = EnumRetentionType.RetentMonthly;
							}

			                if (argv[index].ToLower() == "-all")
			                {
			                    g_nRetentType = EnumRetentionType.RetentAll;
			                }
			                
							if (argv[index].ToLower() == "-u")
			                {
			                    g_bUseRecent = false;
			                }

			                if (argv[index].ToLower() == "-m")
			                {
			                    g_bUpdateMirror = false;
			                }

			                if (argv[index].ToLower() == "-k")
			                {
			                    g_bDelLogFiles = true;
			                }

			                if (argv[index].ToLower() == "-nt")
			                {
			                    // g_bVerifyLog, like g_bVerbose and g_wszHost set by -h, is never
			                    // copied into either job.
			                    g_bVerifyLog = false;
			                }
							
							// don't break logchain on any user instance
							if (argv[index].ToLower() == "-t") 
							{				
								g_bNoBKTruncateLogs = true;
							}
			                if (argv[index].ToLower() == "-rd")
			                {
			                    g_bDelExcess = false;
			                }
			                // -p, -mpdir and the -mp/-a/-r/-h group form one else-if chain because
			                // each of them may consume the following token. Convert.ToInt32 throws
			                // on a value that is not a number.
			                if (argv[index].ToLower() == "-p")
			                {
			                    index++;
			                    if(index < argc)
			                    {
			                        g_dwIOPause = System.Convert.ToInt32(argv[index]);
			                    }
			                    else
			                    { 
			                        PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_19")); 
			                        return false; 
			                    }
			                }
			                else if (argv[index].ToLower() == "-mpdir")
			                {
			                    index++;
			                    if (index < argc)
			                    {
			                        if (argv[index].Length >= (int)SMEKeyStrings.MAX_PATH )
			                        {
			                            PRINT(StringTable.GetString("SMEUPGRADEJOBS_MOUNTPOINTDIRE_26"));
			                            return false;
			                        }
			                        g_wszMountPointDir = argv[index];
			                    }
			                    else
			                    { 
			                        PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_18")); 
			                        return false; 
			                    }
			                }
			                else
			                {
								if (argv[index].ToLower() == "-mp") 
								{
									g_bDriveLetter = false;
								}
			                    if(argv[index].ToLower() == "-a") 
			                    { 
			                        index++;
			                        if (index < argc)				// set server=
			                        {
										if (argv[index].Length >= (int)SMEKeyStrings.MAX_PATH ) 					// Check for the server
										{
											PRINT(StringTable.GetString("SMEUPGRADEJOBS_RUNCOMMANDAFTE_29"));										
											return false;			  					// error out 
										}

										g_wszCmdServer  = argv[index];
			                        }
			                        else
			                        { 
			                            PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_21")); 
			                            return false; 
			                        }
			                    }
			                    else if(argv[index].ToLower() == "-r") 
			                    { 
			                        index++;
			                        if (index < argc)				// set command path
			                        {
			                            // This check uses SME_MAX_PATH, while the other length
			                            // checks use MAX_PATH.
			                            if (argv[index].Length >= SMEKeyStrings.SME_MAX_PATH )                  // Check for the command path
			                            {
			                                PRINT(StringTable.GetString("SMEUPGRADEJOBS_COMMANDPATHIST_15"));										
			                                return false;			  					// error out 
			                            }

			                            g_wszCmdPath   = argv[index];
			                            g_bRunCmd      = true;
			                            // When the path is missing, index is not advanced, and the
			                            // failure is reported by the argument check below. The
			                            // arguments token is required, so -r always takes exactly
			                            // two values.
			                            index++;
			                        }
			                        if (index < argc)
			                        {
			                            // The arguments token is not skipped here; the loop's
			                            // increment steps over it.
			                            g_wstrCmdArgs = argv[index];
			                        }
			                        else
			                        { 
			                            PRINT(StringTable.GetString("SMEUPGRADEJOBS_INVALIDCOMMAND_25")); 
			                            return false; 
			                        }
			                    }
			                    else if(argv[index].ToLower() == "-h")
			                    {
			                        index++;
			                        if (index < argc)				// set server=
			                        {
										if (argv[index].Length >= (int)SMEKeyStrings.MAX_PATH )					// Check for the server
										{
											PRINT(StringTable.GetString("SMEUPGRADEJOBS_HOSTSERVERNAME_17"));
											return false;			// error out 
										}
			                            g_wszHost = argv[index];							
			                        }
			                        else
			                        { 
			                            PRINT(StringTable.GetString("SMEUPGRADEJOBS_INCORRCTCOMMAN_20")); 
			                            return false; 
			                        }
			                    }
			                }
						}
	                }
	            }
			}

			return true;
		}
		#endregion
    }
}

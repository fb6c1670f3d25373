/*
 * Turns one snap-in cmdlet request into one SnapManager job and reports on it through that cmdlet.
 * A caller fills the public fields directly or through the Set methods. LoadInvoker then writes a
 * verbose summary of the backup, restore or reseed settings and asks ShouldProcess. StartInvoke
 * starts the job on an SMEAsyncAgent, calls ProcessMessages until it returns false, and then
 * writes a result object or an error record. m_nType picks the branch in both calls, and
 * StartInvoke hands the agent whatever m_wszTime holds, which stays null until LoadInvoker runs. A
 * separate pair, LoadBcInvoker then StartBcInvoke, builds a business continuance plan context and
 * runs it on a worker thread while the cmdlet's thread relays queued messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SMEUICommon;
using SMHelper;
using SMEStrings;
using GaldaLor.SnapManager;
using System.Management.Automation;

using GaldaLor.SnapManager.SMEServices;

namespace SMEPSSnapin {
	/// <summary>
	/// Keeps all job inputs in public fields that the Set methods and callers write directly;
	/// StartInvoke reads only the fields that the branch chosen by m_nType needs.
	/// </summary>
	public class SMEAysnchInvoker{
		private DateTime m_timeStart;
		/// <summary>
		/// Set by the one-argument constructor; LoadInvoker, DisplayBackupParameter and StartInvoke
		/// dereference it, so an instance from the parameterless constructor needs m_Agent assigned
		/// before those calls.
		/// </summary>
		public SMEAgent   m_Agent;
		public bool       m_bClusterFailover;
		/// <summary>
		/// Time stamp built by LoadInvoker; it is shown localized in the summaries and passed to
		/// the SMEAsyncAgent constructor.
		/// </summary>
		public String     m_wszTime;
		/// <summary>
		/// Compared against the SMEKeyStrings task types; a value matching none makes LoadInvoker
		/// print no summary and makes StartInvoke start no job after the install check.
		/// </summary>
		public UInt32     m_nType;
		public Boolean m_bTaskShown=true;


		public SmeNotifyInfo m_pNotifyInfo;
		public CONTROL_FILE_SECTION m_eSection;
		public SmwCommonConfigure m_commConfig;

		public SmeExchangeInfo   m_pExInfo;
		/// <summary>
		/// Indexed in parallel with m_pExInfo.rgSG: entry idx is true when storage group idx
		/// belongs to the job, so it needs at least m_pExInfo.cSG entries.
		/// </summary>
		public Boolean[]         m_pCheck;
		public SmeBackupInfo     m_pBkInfo;
		public Boolean           m_bEseOnly;
		public List<String>      m_sTaskList=new List<string>();
		public List<Int32>       m_ulTaskList=new List<Int32>();

		public String            m_strRunCmdPath;
		public String            m_strRunCmdArgs; 
		public String            m_strRunCmdHost;
		public String            m_wszVLDRestoredDir=String.Empty;

		public SmeStorageGroupInfo        m_rgSGInfo;
		public SmeBackupLogInfo           m_rgLogInfo;
		public SmeTruncatedLogInfoSet     m_rgTruncateLogInfo;

		public String             m_strServer;
		public String             m_strSnapShotName;
		public SmeRestoreStorageGroupInfo m_pRestoreIn;

		public Int64   m_dwCookie;
		public Int16   m_iSecond;
		public Int16   m_iMinute;
		public Int16   m_iHour;

		//	SME asynchronous notification object
		public SMEAsyncAgent    m_svrAsyncAgent;

		public int m_lProgRange;
		public int m_lCurrentStep;
		/// <summary>
		/// Set by DisplayBackupParameter to the number of checked storage groups.
		/// </summary>
		public int m_nSG;
		public int m_nCurTaskIndex;
		public int m_nCurEseOnlyIndex;

		public SMEBackup  m_cmdBackup;
		/// <summary>
		/// The cmdlet that receives all output; Text skips writing when it is null, but LoadInvoker
		/// and StartInvoke call it directly and need it set.
		/// </summary>
		public Cmdlet     cmd;
		public SMEAysnchInvoker(SMEAgent svrAgent){
			m_Agent=svrAgent;
		}
		public SMEAysnchInvoker() {
		}
		/// <summary>
		/// Prints the summary for m_nType and then asks the PowerShell ShouldProcess question for
		/// the agent's server; a summary that throws, for example on an unset field, is written as
		/// an output line and the confirmation still follows.
		/// </summary>
		public void LoadInvoker(){
			try{
				DateTime tm=DateTime.Now;
				SMETime today = new SMETime(tm);
				// The fields are joined as month-day-year_hours.minutes.seconds; the format itself
				// adds no padding.
				String  tmpTime=String.Format("{0}-{1}-{2}_{3}.{4}.{5}", 
									today.Month, today.Day, today.Year, today.Hours, today.Minutes, today.Seconds);
				m_wszTime=tmpTime;
                    
				if (m_nType == SMEKeyStrings.TASK_TYPE_BACKUP) {
						DisplayBackupParameter();
				}else if (m_nType == SMEKeyStrings.TASK_TYPE_RESTORE) {
						DisplayRestoreParameter();
				}else if (m_nType == SMEKeyStrings.TASK_TYPE_RESEED)
				{
						DisplayReseedParameter();
				}

			}catch(Exception  exp){
				// Formats the exception message into the localized error text on the output stream
				// instead of rethrowing, so the ShouldProcess check below still runs.
				cmd.WriteObject(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_180"), exp.Message));							
			}

			// When ShouldProcess returns false, as it does for -WhatIf or a declined prompt,
			// ThrowTerminatingError stops the cmdlet before any job is started.
			if (!cmd.ShouldProcess(m_Agent.m_strServer)){
				cmd.ThrowTerminatingError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615")),SMEStrings.StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_183"), ErrorCategory.OperationStopped, this));
				return;
			}
		}//LoadInvoker()

		/// <summary>
		/// Uses only m_pRestoreIn and m_wszTime; only the first entry of strDatabaseNameList is
		/// shown, so an empty or null list throws here and lands in LoadInvoker's catch.
		/// </summary>
		public void DisplayReseedParameter()
		{
			String outtext;

			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESEEDSERVER0_4202"), m_pRestoreIn.bstrServer);
			Text(outtext, 0);

			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESEEDDB_4203"), m_pRestoreIn.strDatabaseNameList[0]);
			Text(outtext, 0);

			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESEEDSNAPSHO_4204"), m_pRestoreIn.strRstrSnapshotName);
			Text(outtext, 0);
			Text("", 0);

			Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESEEDTIMEST_4205"), 0);
			Text(SMEStrings.StringTable.Localize_timestamp(m_wszTime),0);
			Text("", 0);

			Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_TRANSACTIONLOG_4206"), 0);
			Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEPHYSICALINT_4207"), 0);
		}


		/// <summary>
		/// A reseed needs only the restore input; a restore also needs SetRestoreStructure and
		/// SetRestoreInData for the storage group and snapshot name shown in its summary.
		/// </summary>
		public void  SetReeedStructure(SmeRestoreStorageGroupInfo pRestoreIn)
		{
			m_pRestoreIn=pRestoreIn;
		}

		/// <summary>
		/// Reads m_pRestoreIn, m_rgSGInfo and m_strSnapShotName, so both SetRestoreStructure and
		/// SetRestoreInData must have run; each flag of the restore input adds one or two localized
		/// lines.
		/// </summary>
		public void DisplayRestoreParameter(){
			String outtext;

			// A verify run puts the test word into the job description; otherwise the placeholder
			// is filled with an empty string.
			string strTemp=m_pRestoreIn.bVerify?SMEStrings.StringTable.GetString("SMEPSSNAPIN_TEST_830"):"";
			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_0RESTOREJOBDES_468"), strTemp);
			Text(outtext,0);
            

			if (m_pRestoreIn.bArcMode) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREFROMUNM_837"), 0);
			}

			if (m_pRestoreIn.bUseRemoteBackup){
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREFROMREM_838"), 0);
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEARCHIVEDBAC_469"),0);
			}
            
			if (m_pRestoreIn.bSingleMailbox) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREFORMAIL_839"), 0);
			}

			// Exactly one restore-type block is printed: recovery storage group, alternate
			// location and recovery server name their targets, and any other type is reported as a
			// normal restore.
			if (m_pRestoreIn.eRestoreType==EnumSMERestoreType.SME_RESTORE_TYPE_RSG) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_470"),0);
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_IFARECOVERYSTO_428"),0);
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYSTORAG_471")+m_pRestoreIn.strTargetSGName);
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREDESTINA_222") + m_pRestoreIn.strTargetExchangeName);
			}else if (m_pRestoreIn.eRestoreType==EnumSMERestoreType.SME_RESTORE_TYPE_ALTERNATE_LOCATION) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_221"),0);
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DESTINATIONSTO_220") + m_pRestoreIn.strTargetSGName);
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREDESTINA_222") + m_pRestoreIn.strTargetExchangeName);
			}else if (m_pRestoreIn.eRestoreType==EnumSMERestoreType.SME_RESTORE_TYPE_RECOVERY_SERVER) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_472"),0);
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREDESTINA_222")+m_pRestoreIn.strTargetExchangeName);
			}else{
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISANORMALR_473"), 0);
			}
			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTORESERVER0_474"), m_pRestoreIn.bstrServer);
			Text(outtext, 0);
			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTORESTORAGE_475"), m_rgSGInfo.strSGName);
			Text(outtext,0);
			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTORESNAPSHO_476"), m_strSnapShotName);
			Text(outtext,0);
			// cDBs of zero makes both the count and the list below fall back to every database of
			// the storage group. For example, cDBs 0 with cDatabase 3 reports 3 and lists
			// rgDatabase[0..2], while cDBs 2 reports 2 and lists strDatabaseNameList[0] and [1].
			if (m_pRestoreIn.cDBs == 0) {
				outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTORETOTAL0D_477"), m_rgSGInfo.cDatabase);
			}else{
				outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTORETOTAL0D_477"), m_pRestoreIn.cDBs);
			}
			Text(outtext,0);
			outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREINAN0SY_478"), m_rgSGInfo.bMSCS?SMEStrings.StringTable.GetString("SMEPSSNAPIN_MSCS_946"):SMEStrings.StringTable.GetString("SMEPSSNAPIN_NONMSCS_947"));
			Text(outtext, 0);

			Text("",0);
			Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTORETIMESTA_479"),0);
			Text(SMEStrings.StringTable.Localize_timestamp(m_wszTime),0);
			Text("",0);

			if (m_pRestoreIn.cDBs==0) {
				for (UInt32 i=0; i<m_rgSGInfo.cDatabase; i++){
					// Items are numbered from 1, so i+1 turns index 0 into item 1.
					outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREDATABAS_480"), i+1, m_rgSGInfo.rgDatabase[i].strDatabaseDisplayName);
					Text(outtext,0);
				}
			}else {
				for (UInt32 i=0; i<m_pRestoreIn.cDBs; i++){
					outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RESTOREDATABAS_480"), i+1, m_pRestoreIn.strDatabaseNameList[i]);
					Text(outtext,0);
				}
			}

			// Point-in-time takes precedence; without it, a recovery storage group restore still
			// gets its own line rather than the line used for every other type.
			if (m_pRestoreIn.bPointToTime) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISAPOINTIN_259"),0);
			}else {
				if (m_pRestoreIn.eRestoreType==EnumSMERestoreType.SME_RESTORE_TYPE_RSG) {
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISAPOINTIN_481"),0);
				}else{
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISNOTAPOIN_482"),0);
				}
			}
			
			// The recovery point line needs point-in-time plus a non-empty log name and a
			// non-empty log creation time; if either is missing, the line is dropped rather than
			// printed with blanks.
			if (m_pRestoreIn.bPointToTime && m_pRestoreIn.strRPLogName!=null 
				&& m_pRestoreIn.strRPLogName != String.Empty && m_pRestoreIn.strRPLogCreateTime!=null && m_pRestoreIn.strRPLogCreateTime != String.Empty) {
				Text(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINT0_840"), m_pRestoreIn.strRPLogCreateTime, m_pRestoreIn.strRPLogName));
			}

			if (m_pRestoreIn.bVerify) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISATESTLOG_804"),0);
				// The current-log check line can only appear inside a verify run.
				if (m_pRestoreIn.bCheckCurrLog) {
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_CURRENTLIVELOG_211"),0);
				}
			} else {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISNOTATEST_483"),0);
			}

			if (m_pRestoreIn.bCheckBackup) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_TRANSACTIONLOG_484"),0);                
			}else{
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_TRANSACTIONLOG_485"),0);                
			}

			// bFastCheck picks one of two verification lines; false selects the first.
			if(m_pRestoreIn.bFastCheck == false )
			{
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXHAUSTIVEVERI_367"),0);
			}
			else
			{
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXHAUSTIVEVERI_366"),0);
			}


			if (m_pRestoreIn.bRunEse) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEPHYSICALINT_486"),0);
                // Override selects a single warning line instead of the two lines that name the
                // verification computer bstrEsePC.
                if (m_pRestoreIn.bOverrideEse) {
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGDATABAS_487"),0);
                } else {
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESNAPSHOTWIL_488"),0);
                    outtext=String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_489"), m_pRestoreIn.bstrEsePC);
                    Text(outtext,0);
                }
            } else {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESNAPSHOTHAS_490"), 0);
            }
		}//DisplayRestoreParameter()

		/// <summary>
		/// Supplies the storage group shown by DisplayRestoreParameter; the two log sets are only
		/// stored here.
		/// </summary>
		public void  SetRestoreStructure(SmeStorageGroupInfo rgSGInfo, SmeBackupLogInfo rgLogInfo, SmeTruncatedLogInfoSet rgTruncateLogInfo){
			m_rgSGInfo=rgSGInfo;
			m_rgLogInfo=rgLogInfo;
			m_rgTruncateLogInfo=rgTruncateLogInfo;		
		}
		public void SetRestoreInData(SmeRestoreStorageGroupInfo pRestoreIn,String strSnapShotName){
			m_pRestoreIn=pRestoreIn;
			m_strSnapShotName = strSnapShotName;
		}
		/// <summary>
		/// Backup inputs read by DisplayBackupParameter and later passed by StartInvoke to
		/// StartBackup, including any bUseRecent reset made by DisplayArchivalParameters.
		/// </summary>
		public void SetDataStructure(SmeExchangeInfo pExInfo,Boolean[]pCheck, SmeBackupInfo pBkInfo,Boolean bEseOnly,String strRunCmdHost,String strRunCmdPath,String strRunCmdArgs){
			m_pExInfo = pExInfo;
			m_pCheck  = pCheck;
			m_pBkInfo = pBkInfo;
			m_bEseOnly= bEseOnly;
			m_strRunCmdPath = strRunCmdPath;
			m_strRunCmdArgs = strRunCmdArgs; 
			m_strRunCmdHost = strRunCmdHost;
		}

		/// <summary>
		/// A config job needs pExInfo and pNotifyInfo non-null, which StartInvoke checks before
		/// calling StartConfig.
		/// </summary>
		public void SetConfigureStructure(SmeExchangeInfo pExInfo, SmeNotifyInfo pNotifyInfo, CONTROL_FILE_SECTION eSection, SmwCommonConfigure commConfig)
		{
			m_pExInfo = pExInfo;
			m_pNotifyInfo = pNotifyInfo;
			m_eSection = eSection;
			m_commConfig = commConfig;
		}
        
		/// <summary>
		/// Returns without output when m_pBkInfo is null; any exception ends the section without a
		/// message.
		/// </summary>
		public void DisplayArchivalParameters(){
			
			try {
				if (m_pBkInfo == null) return;

				if (m_pBkInfo.bRemoteBackup) {
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEBACKUPSWILL_491"));
					if (m_pBkInfo.bUseRecent) {
                        Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGGENERIC_492"));
                        Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERISC_493"));
                        // The reset writes into m_pBkInfo itself, so StartBackup later gets
                        // bUseRecent false for a remote backup, while the bUseRecent line
                        // DisplayBackupParameter printed earlier showed the value from before the
                        // reset.
                        m_pBkInfo.bUseRecent = false;
                    }
                }

                if (m_pBkInfo.bVerifyOnRemoteBackup) {
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEARCHIVEDBAC_494"));
                }

                // Retention is shown when either remote backup or remote verification is on;
                // RemoteRetentionType turns the enum into its display text.
                if (m_pBkInfo.bRemoteBackup || m_pBkInfo.bVerifyOnRemoteBackup) {
                    String strRetentionType = SMEUICommon.SMESvrAgentBase.RemoteRetentionType(m_pBkInfo.remoteRetentType);
                    Text(String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_REMOTERETENTIO_495"), strRetentionType));
                }
            } catch (Exception) {
            }
        }//DisplayArchivalParameters()

        /// <summary>
        /// There is no null check here, so a null m_pBkInfo or a null strBackupTargetServer throws,
        /// and the catch drops the rest of the section.
        /// </summary>
        public void DisplayDAGParameters(){

            try {
                if (m_pBkInfo.bActiveDBOnly) {
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_ACTIVEDB_992"), 0);
                }

                if (m_pBkInfo.bPassiveDBOnly) {
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_PASSIVEDB_993"), 0);
                }

                String strMsg;
                // An empty target server prints nothing; the second format is chosen when
                // bDoCCRSecondary is set.
                if (m_pBkInfo.strBackupTargetServer.Length > 0) {
                    if (!m_pBkInfo.bDoCCRSecondary) {
                        strMsg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_DBONTARGETSERVER_994"), m_pBkInfo.strBackupTargetServer);
                    } else {
                        strMsg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_DBONTARGETSERVER_994_1"), m_pBkInfo.strBackupTargetServer);
                    }
                    Text(strMsg, 0);
                }

                // A preference of zero or less prints nothing.
                if (m_pBkInfo.nBackOnActivationPreference > 0) {
                    strMsg = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_DBONPREFERENCE_995"), m_pBkInfo.nBackOnActivationPreference);
                    Text(strMsg, 0);
                }
            } catch (Exception) {
            }
        }//DisplayDAGParameters()

		/// <summary>
		/// Needs m_pExInfo, m_pCheck, m_pBkInfo and m_Agent set. Verification-only runs
		/// (m_bEseOnly) use verification wording and return after the retention and throttling
		/// lines, so the later backup, deletion, archive and DAG lines appear only for backups.
		/// </summary>
		public void DisplayBackupParameter(){
			Text("",0);
			String outtext;
			outtext = m_bEseOnly?SMEStrings.StringTable.GetString("SMEPSSNAPIN_VERIFICATIONOV_496") : SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPOVERALLJ_937");
			Text(outtext, 0);
			outtext = String.Format(m_bEseOnly?SMEStrings.StringTable.GetString("SMEPSSNAPIN_SERVER0_938") : SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPSERVER0_817"), m_pExInfo.strServer);
			Text(outtext, 0);

			Int32 i = 1;
			int cDBs = 0;
			UInt64 idx;
            														
			// i counts only checked groups, so the numbering stays consecutive: with three groups
			// checked true, false, true, the lines read 1 and 2, and m_nSG ends as 2.
			for (idx = 0; idx < m_pExInfo.cSG; idx++){
				if(m_pCheck[idx]){
					outtext = String.Format(m_bEseOnly?SMEStrings.StringTable.GetString("SMEPSSNAPIN_VERIFYSTORAGEG_497") : SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPSTORAGEG_939"), i, 
						m_pExInfo.rgSG[idx].strSGName);
					Text(outtext, 0);
					outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEREARE0DATAB_498"), 
									m_pExInfo.rgSG[idx].cDatabase);
					Text(outtext, 0);
					i++;
					cDBs += (Int32)m_pExInfo.rgSG[idx].cDatabase;
				}
			}
			m_nSG = (Int32)(i-1);
			Text("",0);

			// The CCR secondary line is shown only for a CCR setup in a run that is not
			// verification-only.
			if (m_Agent.m_Data.m_bIsCCR && !m_bEseOnly) { // CCR!
				if (m_pBkInfo.bDoCCRSecondary) {
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ACOPYDATABASEB_257"), 0);
				}
			}

			// Backup Type
			if(m_pBkInfo.eBackupType == EnumBackupType.FullBackup)
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTYPEFULL_4135"),0);
			// Two independent ifs, so a backup type other than full or copy prints no type line.
			if(m_pBkInfo.eBackupType == EnumBackupType.CopyBackup)
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTYPECOPY_4136"),0);
			

			if (m_pBkInfo.bFRPBackup) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTYPEFREQ_296"), 0);
			}

			// Retention-Type:
			String[] rgstrRetentType = { SMEStrings.StringTable.GetString("SMEPSSNAPIN_STANDARD_819"),SMEStrings.StringTable.GetString("SMEPSSNAPIN_DAILY_823"),
											SMEStrings.StringTable.GetString("SMEPSSNAPIN_WEEKLY_821"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_ALL_1345")};
			// Parallel by index to rgstrRetentType, so both arrays must keep the same order and
			// the loop bound of 4 must match their length; a retention type not in the list prints
			// nothing.
			EnumRetentionType[] rgRetentTypeList = { EnumRetentionType.RetentNormal /*no retention-Type*/, EnumRetentionType.RetentDaily,
											EnumRetentionType.RetentWeekly, EnumRetentionType.RetentAll};
			for(int index=0;index<4;index++)
			{
				if(m_pBkInfo.retentType == rgRetentTypeList[index])
				{
					outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPMANAGEME_283"), rgstrRetentType[index]);
					Text(outtext,0);
					break;
				}
			}

			if (m_bEseOnly) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THISISANOPERAT_499"),0);
				// fKeep is passed as it is here, unlike the deletion branch below, which splits it
				// into units.
				outtext=String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEMOST0RECENT_500"),m_pBkInfo.fKeep);
				Text(outtext,0);
				outtext=String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_489"), m_pBkInfo.strEseComputer);
				Text(outtext,0);
				// With throttling on, the enabled line is written inside the branch and the pause
				// value by the shared Text call after it; without throttling, only the disabled
				// line is written.
				if (m_Agent.m_VerData.m_bEseUtilThrottlingEnabled) {
					outtext=SMEStrings.StringTable.GetString("SMEPSSNAPIN_VERIFICATIONTH_501");
					Text(outtext,0);
					outtext=String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PAUSETHROTTLE1_502"), m_Agent.m_VerData.m_nEseUtilThrottling);
				}else{
					outtext=SMEStrings.StringTable.GetString("SMEPSSNAPIN_VERIFICATIONTH_503");
				}
				Text(outtext,0);
				return;
			}

			if (m_pBkInfo.bUseRecent) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPWILLUSET_298"), 0);
			}else{
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPWILLUSET_299"), 0);
			}

			// Nobacotr and Incremental
			if( m_pBkInfo.bNoBackTruncateLog || m_pBkInfo.bFRPBackup )
			{
				// Log truncation turned off or a frequent recovery point backup selects the first
				// pair of lines, and otherwise the second; within each pair the full or copy type
				// picks the line.
				if(m_pBkInfo.eBackupType == EnumBackupType.FullBackup){
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTRANSACT_294"),0);
				}else if(m_pBkInfo.eBackupType == EnumBackupType.CopyBackup){
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_1346"),0);
				}
			}else{
				if(m_pBkInfo.eBackupType == EnumBackupType.FullBackup){
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTRANSACT_295"),0);
				}else if(m_pBkInfo.eBackupType == EnumBackupType.CopyBackup){
					Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_1347"),0);
				}
			}

            outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_VERIFICATIONMO_504"), m_pBkInfo.strMountPointDir);
			Text(outtext,0);

			if (m_pBkInfo.bUpdateMirror) {
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_UPDATESNAPMIRR_505"), 0);
			}
			else
			{
				Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_NOSNAPMIRRORUP_506"), 0);
			}

            // Run-command details are listed only when both host and path are non-empty; the
            // arguments may be empty.
            if (m_strRunCmdHost != null && m_strRunCmdHost != String.Empty && m_strRunCmdPath != null && m_strRunCmdPath != String.Empty) {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RUNCOMMANDAFTE_507"), 0);
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RUNCOMMANDHOST_508"), 0);
                Text(m_strRunCmdHost, 0);
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_COMMANDPATH_461"), 0);
                Text(m_strRunCmdPath, 0);
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_COMMANDARGUMEN_462"), 0);
                Text(m_strRunCmdArgs, 0);
            } else {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RUNCOMMANDAFTE_509"), 0);
            }
            Text("", 0);

			// Read per server from the SnapManager configuration with false as the default; when
			// true, the summary also fetches and lists the backup sub-jobs from the agent.
			Boolean bGetSubJobsForDebug = SMConfig.GetBoolCfgSetting(m_Agent.m_strServer,"EnableDebugGetBackupProgress",false);
			Int32 nCPBkSubJobs;

			if (bGetSubJobsForDebug){
				GetBackupSetNumber(out nCPBkSubJobs);
			}

            if (m_pBkInfo.bRunEse) {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESNAPSHOTWIL_510"), 0);
                outtext=String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_489"), m_pBkInfo.strEseComputer);
                Text(outtext,0);
                if (m_Agent.m_VerData.m_bEseUtilThrottlingEnabled) {
                    outtext=SMEStrings.StringTable.GetString("SMEPSSNAPIN_VERIFICATIONTH_501");
                    Text(outtext,0);
                    outtext=String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_PAUSETHROTTLE1_502"), m_Agent.m_VerData.m_nEseUtilThrottling);
                } else {
                    outtext=SMEStrings.StringTable.GetString("SMEPSSNAPIN_VERIFICATIONTH_503");
                }
                Text(outtext,0);
            } else {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THESNAPSHOTWIL_511"), 0);
            }

            if (m_pBkInfo.bRunLogEse) {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEBACKEDUPTRA_512"), 0);
            } else {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEBACKEDUPTRA_513"), 0);
            }

            Boolean bVolType = m_Agent.m_Data.m_bVSS;

            if (m_pBkInfo.bDel) {
                if (m_pBkInfo.bDelExcess) {
                    // Delete-excess keeps a count of snapshots, so fKeep is cast to UInt64 and any
                    // fraction is truncated; for example, 7.9 shows as 7.
                    outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEOLDESTSNAPS_514"), (UInt64)m_pBkInfo.fKeep);
                    Text(outtext, 0);
                } else {
                    float fDays;
                    float fHours;
                    float fMinutes;
                    float fSeconds;

                    // Otherwise fKeep is split by the Mod chain into day, hour, minute and second
                    // outputs, with each returned part scaled by 24, 60 and 60 for the next unit;
                    // the shorter format is used when the minute and second parts are both 0.
                    float fTempt = SMHelper.SMHelper.Mod(m_pBkInfo.fKeep, out fDays);
                    float fTempt1 = SMHelper.SMHelper.Mod(fTempt * 24, out fHours);
                    float fTempt2 = SMHelper.SMHelper.Mod(fTempt1 * 60, out fMinutes);

                    SMHelper.SMHelper.Mod(fTempt2 * 60, out fSeconds);
                    if (fMinutes == 0 && fSeconds == 0) {
                        outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEOLDESTSNAPS_515"), fDays, fHours);
                    } else {
                        outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEOLDESTSNAPS_516"), fDays, fHours, fMinutes, fSeconds);
                    }
                    Text(outtext, 0);
                }
                // UTM 166257, string should be different from retentType
                if (m_pBkInfo.bNewUtm) {
                    // New retention takes precedence over the log-file flag; a count is shown when
                    // bUtmDays is false, and otherwise fUtmKeep is split into units the same way
                    // as fKeep above.
                    if (!m_pBkInfo.bUtmDays) {
                        outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THELATESTSNAPS_4124"), (UInt64)m_pBkInfo.fUtmKeep);
                        Text(outtext, 0);
                    }else { // UTM is specified in Days
                        float fUtmDays;
                        float fUtmHours;
                        float fUtmMinutes;
                        float fUtmSeconds;

                        float fUtmTempt = SMHelper.SMHelper.Mod(m_pBkInfo.fUtmKeep, out fUtmDays);
                        float fUtmTempt1 = SMHelper.SMHelper.Mod(fUtmTempt * 24, out fUtmHours);
                        float fUtmTempt2 = SMHelper.SMHelper.Mod(fUtmTempt1 * 60, out fUtmMinutes);

                        SMHelper.SMHelper.Mod(fUtmTempt2 * 60, out fUtmSeconds);
                        if (fUtmMinutes == 0 && fUtmSeconds == 0) {
                            outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THELATESTSNAPS_4125"), fUtmDays, fUtmHours);
                        } else {
                            outtext = String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THELATESTSNAPS_4126"), fUtmDays, fUtmHours, fUtmMinutes, fUtmSeconds);
                        }
                        Text(outtext, 0);
                    }
                } else if (m_pBkInfo.bDelLogFiles) {
                    // Without new retention, bDelLogFiles picks between the two minimum-retention
                    // lines.
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RETAINUPTOMINU_517"), 0);
                } else {
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RETAINUPTOMINU_518"), 0);
                }
            } else {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_NOOLDERBACKUPS_519"), 0);
            }

            // Send the notice for Archiving. (3.5)
            DisplayArchivalParameters();

            //. Send the notice for DAG
            if (m_pExInfo.bDAG) {
                // DAG settings are described only when the Exchange info reports a DAG.
                DisplayDAGParameters();
            }
		}//DisplayBackupParameter()

        /// <summary>
        /// Fetches backup sub-jobs from the agent for the checked storage groups and lists each as
        /// a numbered header followed by its items, indented four spaces; m_pBkInfo is passed by
        /// ref, so the agent may replace it. For example, two sub-jobs of 2 and 3 items give
        /// headers 1 and 2, five indented lines, a blank line after each sub-job, one more at the
        /// end, and a count of 2.
        /// </summary>
        public void GetBackupSetNumber(out int bkSubJobsCount)
        {

            // Level 1 marks the two bracketing debug lines; Text writes every level the same way.
            Text("Getting the backup sets", 1);
            List<List<string>> bkSubJobsList;
            m_Agent.GetBackupSubJobs(out bkSubJobsList, ref m_pBkInfo, m_pCheck, m_pExInfo, true);
            
            int count = 0;
            string outtext = string.Empty;
            foreach (List<string> bkSubJob in bkSubJobsList)
            {
                count++;
                outtext = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPLIST0_1965"), count);
                Text(outtext, 0);
                foreach (string item in bkSubJob)
                {
                    outtext = string.Format("    {0}", item);
                    Text(outtext, 0);
                }

                Text("", 0);
            }

            Text("", 0);

            // A null list from the agent would already have thrown in the foreach above.
            bkSubJobsCount = bkSubJobsList.Count;

            Text(string.Format("Finished retrieval of the backup sets, job count:{0}", bkSubJobsCount), 1);
        }//GetBackupSetNumber()

        /// <summary>
        /// Shorthand for level 0.
        /// </summary>
        public void Text(String strText) {
            Text(strText, 0);
        }
        #region Text
        /// <summary>
        /// Output goes to the cmdlet's verbose stream, so it shows only with -Verbose or a matching
        /// preference; a null cmd or a failed write is ignored, which lets the display methods run
        /// without a cmdlet.
        /// </summary>
        public void Text(String strText, int dwType) {
            try {
                if( cmd != null )
                    cmd.WriteVerbose(strText);            
            } catch (Exception ) {
            }
        }
        #endregion

        //	Set Task Type
        public void SetType(UInt32 nType) {
            m_nType = nType;
        }

        // Main Invoker.../
        #region Main Fucntion
        public void StartInvoke() {
            // Runs the job chosen by m_nType and blocks until the async agent's ProcessMessages
            // returns false; any exception is reported both as an output line and as a
            // non-terminating error record.
            try{
                // First verify if the Snap Manager is installed on this machine.
                if( ! m_Agent.ValidateISnapMgr()  ) {
                    // If the SnapManager check fails, only a message is written and nothing is
                    // started.
                    cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERISN_191"));
                    return;
                }

                // The agent gets the time stamp from LoadInvoker and the same cmdlet for its own
                // output.
                m_svrAsyncAgent = new SMEAsyncAgent(m_Agent, m_wszTime);
                m_svrAsyncAgent.cmd = cmd;
                if (m_nType == SMEKeyStrings.TASK_TYPE_BACKUP) {
                    // Invoke the backup task..
                    m_svrAsyncAgent.StartBackup(m_pExInfo, m_pCheck, m_pBkInfo, m_bEseOnly, m_strRunCmdHost, m_strRunCmdPath, m_strRunCmdArgs, true);
                    // The loop body is empty, so the wait lasts as long as ProcessMessages keeps
                    // returning true.
                    do{
					}
					while (m_svrAsyncAgent.ProcessMessages() == true);
					// bErrorInJob, read after the wait, picks a success object or an error record,
					// each worded for verification or for backup.
					if (m_svrAsyncAgent.bErrorInJob == false){
                        if (m_bEseOnly) {
                            cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEVERIFYBACKU_196"));
                        }else{
                            cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THENEWBACKUPCM_194"));                            
                        }
                    }else{
                        if (m_bEseOnly) {
                            cmd.WriteError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEVERIFYBACKU_188")),
                                    SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORVERIFYBAC_189"), ErrorCategory.InvalidResult, cmd));
                        }else{
                            cmd.WriteError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THENEWBACKUPHA_186")),
                                    SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORNEWBACKUP_187"), ErrorCategory.InvalidResult, cmd));
                        }
                    }
                }
                else if (m_nType == SMEKeyStrings.TASK_TYPE_RESTORE) {
                    // A null restore input writes only a verbose line, so without -Verbose the
                    // cmdlet ends with no visible output.
                    if (m_pRestoreIn == null) {
                        Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORTHERESTOR_355"));							
                        return;
                    }

                    // A point-in-time restore that is neither a verify run nor a recovery storage
                    // group restore asks for a second confirmation; declining returns before any
                    // restore starts.
                    if (m_pRestoreIn.bPointToTime && !m_pRestoreIn.bVerify && m_pRestoreIn.eRestoreType != EnumSMERestoreType.SME_RESTORE_TYPE_RSG) {
                        
                        if(!cmd.ShouldProcess(SMEStrings.StringTable.GetString("SMEPSSNAPIN_AREYOUSURETHAT_841"),
                                SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGAPOINTI_842"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827"))){
						
                            return;
                        }							
                    }

                    // Both flags are cleared before StartRestore, whereas the reseed branch below
                    // sets bReseed true on the same structure type.
                    m_pRestoreIn.bDAGInternalCall = false;
                    m_pRestoreIn.bReseed = false; //restore


                    m_svrAsyncAgent.StartRestore(m_pRestoreIn);
                    // This blocks until the restore ends. The success message below is written
                    // only when bErrorInJob is not set, as in the backup branch.
                    do{
                    }while (m_svrAsyncAgent.ProcessMessages() == true);

                    if (m_svrAsyncAgent.bErrorInJob == false){
                        cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THERESTOREBACK_195"));
                    }else{
                        cmd.WriteError(new ErrorRecord(new Exception("The restore job did not complete successfully."),
                                "ErrorRestore", ErrorCategory.InvalidResult, cmd));
                    }
                }else if (m_nType == SMEKeyStrings.TASK_TYPE_RESEED){
                    if (m_pRestoreIn == null) {
                        Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORTHERESEED_4214"));							
                        return;
                    }

                    m_pRestoreIn.bDAGInternalCall = false;
                    m_pRestoreIn.bReseed = true; //this is reseed command

                    m_svrAsyncAgent.StartReseed(m_pRestoreIn);
                    // This blocks until the reseed ends. The completion message below is written
                    // only when bErrorInJob is not set.
                    do{
                    }while (m_svrAsyncAgent.ProcessMessages() == true);

                    if (m_svrAsyncAgent.bErrorInJob == false){
                        cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THERESEEDCMPLE_4215"));
                    }else{
                        cmd.WriteError(new ErrorRecord(new Exception("The reseed job did not complete successfully."),
                                "ErrorReseed", ErrorCategory.InvalidResult, cmd));
                    }
                }else if (m_nType == SMEKeyStrings.TASK_TYPE_CONFIG) {
                    // A config job needs both the Exchange and the notification info; if one is
                    // missing, only a verbose line is written.
                    if (m_pExInfo == null) {
                        Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_INVALIDEXCHANG_444"));
                        return;
                    }
                    if (m_pNotifyInfo == null) {
                        Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_INVALIDNOTIFYI_448"));
                        return;
                    }
                    m_svrAsyncAgent.StartConfig(m_pExInfo, m_pNotifyInfo, m_eSection, m_commConfig);
                    do {
                    } while (m_svrAsyncAgent.ProcessMessages() == true);

                    // Only the storage section writes a completion object; no success or error
                    // object is written for other sections.
                    if (m_eSection == CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE) {
                        cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_THEIMPORTCONFI_193"));
                    }
                }
            }catch(Exception exp){
                // The failure goes out twice: as text on the output stream and as an
                // InvalidOperation error record.
                cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANEXCEPTIONHAS_20")+
                    String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DETAILS0_17"), exp.Message));
                cmd.WriteError(new ErrorRecord(new Exception(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_19") +
                    String.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DETAILS0_843"), exp.Message)),
                     SMEStrings.StringTable.GetString("SMEPSSNAPIN_ERRORINVOKINGS_21"), ErrorCategory.InvalidOperation, cmd));
            }
        }//StartInvoke()
        #endregion

        #region Business continuance
        //  business continuance plan run by exec-bc
        public SMBCInterfaces.SMBCPlanContextInfo m_bcContext;
        /// <summary>
        /// The node whose BC service StartBcInvoke connects to: the one chosen by GetNode, or
        /// bcCmd.BcServer when GetNode returns null or empty.
        /// </summary>
        public String m_strBcNode;

        /// <summary>
        /// Builds the workflow context of the exec-bc cmdlet in cmd (its validated plan, sites and
        /// tasks) and finds the node that runs it. Runs on the cmdlet's thread, as GetNode writes
        /// to the cmdlet.
        /// </summary>
        public void LoadBcInvoker()
        {
            // cmd must be an SMEBCFailover here; any other cmdlet makes this cast throw
            // InvalidCastException.
            SMEBCFailover bcCmd = (SMEBCFailover)cmd;
            SMBCInterfaces.SMBCPlanContextInfo context = bcCmd.context;
            // The workflow type, plan path, end names, storage sets and task list all go into the
            // context that the BC service's Initialize later receives.
            context.eWkflowType = bcCmd.drInfo.GetWkFlowType();
            context.strPlanPath = bcCmd.plan.strPlanPath;
            bool bStorageOnly = SMBCInterfaces.SMBCPlan.IsStorageOnlyFailover(bcCmd.plan);
            // For each end the host name is used when there is no application name or the plan
            // moves storage only; otherwise the application name.
            context.strFrom = BcSiteName(bcCmd.siteFrom, bStorageOnly);
            context.strTo = BcSiteName(bcCmd.siteTo, bStorageOnly);
            context.strDestination = bcCmd.siteTo.strStorageSet;
            context.strSource = bcCmd.siteFrom.strStorageSet;
            // The List constructor copies the cmdlet's task list, so the context does not share
            // that list instance.
            context.lstActivities = new List<String>(bcCmd.drInfo.lstTasks);
            m_bcContext = context;

            m_strBcNode = bcCmd.GetNode(bcCmd.plan, context);
            if (String.IsNullOrEmpty(m_strBcNode))
            {
                m_strBcNode = bcCmd.BcServer;
            }
            // The plan's task description is written to the verbose stream.
            Text(SMBCInterfaces.SMBCPlanContextInfo.GetTaskDescriptionForPlan(context), 0);
        }

        private static String BcSiteName(SMBCInterfaces.SMSite site, bool bStorageOnly)
        {
            if (site.appInfo == null || String.IsNullOrEmpty(site.appInfo.strAppName) || bStorageOnly)
            {
                return site.host.strName;
            }
            return site.appInfo.strAppName;
        }

        /// <summary>
        /// Runs the workflow on the BC service of the node found by LoadBcInvoker
        /// (Initialize, then Execute) on a worker thread, and writes its progress and result from
        /// the cmdlet's thread until it ends.
        /// </summary>
        public void StartBcInvoke()
        {
            // Same cast as in LoadBcInvoker; the agent connects to m_strBcNode, so LoadBcInvoker
            // must have run first.
            SMEBCFailover bcCmd = (SMEBCFailover)cmd;
            SMBCPSAgent agent = new SMBCPSAgent(m_strBcNode);
            agent.Initialize();
            // The cmdlet's own sink is reused when it has one; otherwise a new SMEBCSink bound to
            // cmd receives the service's events.
            agent.RegisterBcEventSink((bcCmd.sink != null) ? bcCmd.sink : new SMEBCSink(cmd));

            SMBCInterfaces.SMBCWorkflowResults results = null;
            Exception error = null;
            // Messages already queued are written before the worker starts, and a leftover
            // terminate marker is dropped so it cannot end the wait loop below early.
            foreach (String strMsg in SMEMsgQueue.Pop())
            {
                if (strMsg != SMEMsgQueue._TERMINATE_MSG)
                {
                    cmd.WriteObject(strMsg);
                }
            }
            // The worker's results and error are captured variables that are read after the loop;
            // only the cmdlet's thread writes to cmd, because PowerShell rejects WriteObject calls
            // from other threads.
            System.Threading.Thread worker = new System.Threading.Thread(delegate()
            {
                try
                {
                    agent.iBCMgmt.Initialize(m_bcContext);
                    agent.iBCMgmt.Execute(out results);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    // Pushing the marker before setting the event means the Pop after the wake-up
                    // sees it; the finally runs on success and on exception alike, so the wait
                    // loop gets its marker either way.
                    SMEMsgQueue.Push(SMEMsgQueue._TERMINATE_MSG);
                    SMEMsgQueue.evtSync.Set();
                }
            });
            // A background thread does not keep the process alive if the service call never
            // returns.
            worker.IsBackground = true;
            worker.Start();

            bool bRunning = true;
            while (bRunning)
            {
                // The one-second timeout makes the loop poll even when no Set arrives; messages
                // that follow the marker in the same batch are still written before the loop
                // stops.
                SMEMsgQueue.evtSync.WaitOne(1000, false);
                foreach (String strMsg in SMEMsgQueue.Pop())
                {
                    if (strMsg == SMEMsgQueue._TERMINATE_MSG)
                    {
                        bRunning = false;
                    }
                    else
                    {
                        cmd.WriteObject(strMsg);
                    }
                }
            }
            try
            {
                // Dispose failures are ignored so they cannot replace the workflow's own error or
                // result.
                agent.Dispose();
            }
            catch (Exception)
            {
            }
            if (error != null)
            {
                // The worker's exception is rethrown on the cmdlet's thread; throwing the variable
                // restarts its stack trace here.
                throw error;
            }
            // No results and no exception means Execute returned without filling results; the
            // error text is the plan's task description.
            if (results == null)
            {
                cmd.WriteError(new ErrorRecord(new Exception(SMBCInterfaces.SMBCPlanContextInfo.GetTaskDescriptionForPlan(m_bcContext)),
                    SMEPSErrors.INVOKE_FAILED, ErrorCategory.InvalidResult, cmd));
                return;
            }
            // Source and message are written whatever the status.
            cmd.WriteObject(results.strSource);
            cmd.WriteObject(results.strMessage);
            // A run ends eExecutionDone when no task failed (the task states are in the message).
            if (results.eStatus != SMBCInterfaces.SMBCOperationStatus.eExecutionDone)
            {
                cmd.WriteError(new ErrorRecord(new Exception(results.strMessage), SMEPSErrors.INVOKE_FAILED, ErrorCategory.InvalidResult, cmd));
            }
        }
        #endregion
	}

}

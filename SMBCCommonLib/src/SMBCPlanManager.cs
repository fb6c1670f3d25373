/*
 * Stores, lists and removes Business Continuance plans as XML-serialized SMBCPlan files on the
 * SMEBCFolder share of each host. GetBCPlans deserializes every *.xml file on the local machine's
 * share, and GetPlanInfo loads a single copy by path. CreateBCPlan and DeleteBCPlan both derive
 * the copy locations from the plan's contents through SMBCPlanHelper.GetBCPaths, so a plan's app,
 * source host, destination host and plan name fix where each copy lives. DeleteBCPlan reads the
 * plan with GetPlanInfo first to learn those values. Failures surface as SMException, and create
 * and delete also report outcomes to the Windows event log.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

using SMBCInterfaces;
using SMStrings;
using SMHelpers;

namespace SMBCCommonLib
{
    public partial class SMBCPlanManager
    {
        /// <summary>
        /// Returns a list of Business Continuance plans present on local storage.
        /// </summary>
        /// <param name="listDRPlans">List of Business Continuance plans, retrieved upon a succesful execution</param>
        /// <throws>SMException</throws>
        public static void GetBCPlans(out List<SMBCPlan> listDRPlans)
        {
            string strPlanPath = null;
            string[] fileEntries = null;
            FileStream strm = null;
            SMException smEx = null;
            Exception ex = null;
            string strPlan = null;
            XmlSerializer xmlSer = null;
            SMBCPlan infoDRPlan = null;

            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::GetBCPlans" + " - Begin");

                // The out list is assigned before any file access, so a normal return with no
                // matching files hands the caller an empty list.
                listDRPlans = new List<SMBCPlan>();
                // GetBCShare builds the local UNC path from the machine name, so on a machine
                // named HOSTA the scan reads \\HOSTA\SMEBCFolder; the search is not recursive, and
                // the .smeconfig companion files do not match *.xml.
                strPlanPath = SMBCPlanHelper.GetBCShare();
                fileEntries = Directory.GetFiles(strPlanPath, "*.xml");
                if ((fileEntries != null) && (fileEntries.Length > 0))
                {
                    for (int i = 0; i < fileEntries.Length; i++)
                    {
                        strPlan = fileEntries[i];

                        // Each file gets its own try, so a missing, locked or malformed plan is
                        // only logged and skipped; the remaining files are still read, and the
                        // caller is not told which ones were dropped.
                        try
                        {
                            strm = new FileStream(strPlan, FileMode.Open);
                            xmlSer = new XmlSerializer(typeof(SMBCPlan));
                            infoDRPlan = (SMBCPlan)xmlSer.Deserialize(strm);
                            strm.Close();
                            strm.Dispose();
                            strm = null;
                            // Only plans that deserialized without error are added, in the order
                            // Directory.GetFiles returned them.
                            listDRPlans.Add(infoDRPlan);
                        }
                        catch (Exception)
                        {
                            SMLogMgr.Log("An Error occurred while reading the Business Continuance Plan - " + strPlan);
                            continue;
                        }
                    }
                }
            }
            catch (SMException ssme)
            {
                // An SMException is passed on unchanged; any other failure, such as an absent
                // share or denied access in GetFiles, is wrapped below with the original message
                // appended.
                smEx = ssme;
                throw smEx;
            }
            catch (Exception exc)
            {
                ex = exc;
                smEx = new SMException(ex);
                smEx.Message = "An Error occurred while retrieving list of Business Continuance Plans.\n" +
                               "Details: " + ex.Message;
                throw smEx;
            }
            finally
            {
                // Logged on every exit, including thrown ones, pairing with the Begin entry.
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::GetBCPlans" + " - End");

            }
        }

        /// <summary>
        /// Creates the Business Continuance Plan on the share of every host of the plan's sites.
        /// </summary>
        /// <param name="infoDRPlan">The Business Continuance Plan to be created</param>
        /// <param name="bUpdate">true = update paths = false = new paths</param>
        /// <throws>SMException</throws>
        public static void CreateBCPlan(SMBCPlan infoDRPlan , bool bUpdate)
        {
            string msg = null;
            string lstNodes = null;
            string strDetails = null;
            FileStream wr = null;
            List<SMBcPathInfo> listPaths = null;
            SMException smEx = null;
            Exception ex = null;
            int cnt = 0;
            XmlSerializer xmlSer = null;
            SMException errEx = null;
            SMException smeception = null;

            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::CreateBCPlan" + " - Begin");

                // A null plan raises an SMException, which the SMException handler below turns
                // into an error event before rethrowing; that handler leaves out the plan
                // description because there is no plan.
                if (null == infoDRPlan)
                {
                    errEx = new SMException("The input Business Continuance Plan is empty/null.");
                    throw errEx;
                }
                
                // GetBCPaths returns one plan/config pair per host of each site, expanding a
                // non-standalone host that has nodes into one entry per node, and it stops after
                // the first site for a storage-only failover plan. For app SQL, sites HOSTA and
                // HOSTB and plan P1, the plan copies are
                // \\HOSTA\SMEBCFolder\SQL#HOSTA#HOSTB#P1.xml and the same file name under \\HOSTB.
                listPaths = SMBCPlanHelper.GetBCPaths(infoDRPlan);
                // An empty path list counts as failure, so the method never returns normally
                // without writing at least one copy.
                if (listPaths == null || listPaths.Count <= 0)
                {
                    smEx = new SMException();
                    smEx.Message = "The retrieval of paths to store the Business Continuance Plan failed.";
                    smEx.Description = "The retrieval of paths to store the Business Continuance Plan from the input Plan failed.";
                    smEx.Resolution = "Please check the validity of the Business Continuance Plan";
                    throw smEx;
                }
                // Update mode uses FileMode.Create, which overwrites an existing file. A new plan
                // uses FileMode.CreateNew, which throws an IOException when a copy with the same
                // derived name already exists; that is why the error text below asks for a unique
                // plan name.
                FileMode mode = bUpdate ? FileMode.Create : FileMode.CreateNew;
                
                msg = string.Empty;
                // Copies are written one at a time, and the first failure throws out of the loop,
                // so copies written earlier stay on disk and later hosts get none.
                for (cnt = 0; cnt < listPaths.Count; cnt++)
                {
                    SMBcPathInfo info = listPaths[cnt];
                    try
                    {
                        // The shared plan object is stamped with this copy's own locations before
                        // serializing, so each file records where it lives; after the loop the
                        // caller's object holds the last copy's paths. Only the plan XML is
                        // written here, and strConfig is just recorded in it.
                        infoDRPlan.strPlanPath = info.strDRPlanPath;
                        infoDRPlan.strConfig = info.strConfigPath;
                        wr = new FileStream(info.strDRPlanPath, mode);
                        xmlSer = new XmlSerializer(typeof(SMBCPlan));
                        xmlSer.Serialize(wr, infoDRPlan);
                        wr.Close();
                        wr.Dispose();
                        wr = null;
                        // msg collects every path written so far, one per line, for the success
                        // event.
                        msg += infoDRPlan.strPlanPath + "\n";
                    }
                    catch (Exception exc)
                    {
                        ex = exc;
                        // The per-copy error is thrown as an SMException, so it reaches the
                        // SMException handler below, which adds the plan description and writes
                        // the error event.
                        lstNodes = "An Error occurred while saving the Business Continuance Plan [" +
                                   infoDRPlan.strPlanPath + "]\n";
                        lstNodes = lstNodes + "Please make sure that the Business Continuance Plan name is unique.";
                        strDetails = SMBCInterfaces.SMBCMsgHandler.Format(ex);
                        if (!string.IsNullOrEmpty(strDetails))
                        {
                            lstNodes += Environment.NewLine + strDetails;
                        }
                        SMLogMgr.Log(lstNodes);
                        errEx = new SMException(lstNodes);
                        throw errEx;
                    }
                    // This check sits inside the loop, and msg already holds the path just
                    // appended, so one information event is written per copy, each listing all
                    // copies written so far; with two hosts the first event names one path and the
                    // second names both.
                    if (false == string.IsNullOrEmpty(msg))
                    {
                        string strTemp = " created.";
                        if (bUpdate)
                        {
                            strTemp = " updated.";
                        }
                        lstNodes = "Business Continuance Plan: [" +
                                     infoDRPlan.strPlan + "] has been successfully" + strTemp +
                                     "\n" + "The Plan is also stored in the following network locations for redundancy.\n\n" +
                                     msg;
                        EventLog.WriteEntry("SnapManager-Business Continuance" , lstNodes , EventLogEntryType.Information , SMBCEvents._drplan_creation_success);
                    }
                }
            }
            catch (SMException smex)
            {
                // Catches the deliberate errors above as well as per-copy write failures, writes
                // one error event that includes the plan description when a plan was given, and
                // rethrows the same exception.
                smeception = smex;
                lstNodes = "An error occurred while creating the Business Continuance Plan\n";
                if (null != infoDRPlan)
                {
                    lstNodes = lstNodes + infoDRPlan.GetPlanDesc() + "\n\n";
                }
                lstNodes = lstNodes + SMBCMsgHandler.FormatEx(smeception);
                EventLog.WriteEntry("SnapManager-Business Continuance" , lstNodes, EventLogEntryType.Error, SMBCEvents._drplan_creation_error);
                throw smeception;
            }
            catch (Exception exec)
            {
                // Any exception that is not an SMException, such as one thrown by
                // EventLog.WriteEntry, is wrapped in a new SMException whose message carries the
                // original text.
                ex = exec;
                smEx = new SMException(ex);
                smEx.Message = "An Error occurred while creating the Business Continuance Plan.\n" +
                               "Details: " + ex.Message;
                lstNodes = "An Error occurred while creating the Business Continuance Plan.\n";
                if (null != infoDRPlan)
                {
                    lstNodes = lstNodes + infoDRPlan.GetPlanDesc() + "\n\n";
                }
                lstNodes = lstNodes + SMBCMsgHandler.FormatEx(smEx);
                EventLog.WriteEntry("SnapManager-Business Continuance", lstNodes, EventLogEntryType.Error, SMBCEvents._drplan_creation_error);
                throw smEx;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::CreateBCPlan" + " - End");

            }
        }

        /// <summary>
        /// Delete the Business Continuance plan present on storage systems.
        /// </summary>
        /// <param name="strPlanPath">Current path of this plan copy</param>
        /// <param name="bDeleteAllCopies">Delete flag. true - Delete all copies</param>
        /// <throws>SMException</throws>
        public static void DeleteBCPlan(string strPlanPath , bool bDeleteAllCopies)
        {
            List<SMBcPathInfo> listPaths = null;
            bool bLocalDeleteFlag = false;
            string strInfo = null;
            SMException smEx = null;
            Exception ex = null;
            SMException errEx = null;
            string strPlan = null;
            SMException smeception = null;
           
            strInfo = null;
            SMBCPlan infoDRPlan = null;
            errEx = null;
            listPaths = null;
            smeception = null;

            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::DeleteBCPlan" + " - Begin");

                // An empty path is rejected before any file access; the resulting SMException is
                // logged here and then reported to the event log by the handler below.
                if (!SMSTR.Valid(strPlanPath))
                {
                    errEx = new SMException("The input specified for Business Continuance Plan deletion is invalid.");
                    errEx.Description = "Business Continuance Plan Path is empty or null";
                    SMLogMgr.Log(errEx);
                    throw errEx;
                }
                infoDRPlan = null;
                // The given copy is read first because the other copies' locations can only be
                // derived from the plan's contents. GetPlanInfo itself throws SMException when the
                // file is missing or unreadable, so the null check covers only a null
                // deserialization result.
                GetPlanInfo(strPlanPath , out infoDRPlan);
                if (null == infoDRPlan)
                {
                    errEx = new SMException("Failed to retrive the specified Business Continuance Plan for deletion.[" + strPlanPath + "]");
                    errEx.Resolution = "Please refresh / restart the mmc and try again.";
                    SMLogMgr.Log(errEx);
                    throw errEx;
                }
                // Paths are recomputed from the plan's app, host and plan names rather than from a
                // directory listing, so a copy whose file name differs from that derivation is not
                // found.
                listPaths = SMBCPlanHelper.GetBCPaths(infoDRPlan);
                if (listPaths == null || listPaths.Count <= 0)
                {
                    smEx = new SMException();
                    smEx.Message = "Error: The retrieval of paths to the Business Continuance Plan copies for deletion failed.";
                    SMLogMgr.Log(smEx);
                    throw smEx;
                }
                // The flag starts true, and only a DeletePlanFiles call that returns false clears
                // it; such failures end in an error event while the method still returns normally.
                bLocalDeleteFlag = true;
                for (int i = 0; i < listPaths.Count; ++i)
                {
                    strPlan = listPaths[i].strDRPlanPath;
                    bool b = false;
                    // With bDeleteAllCopies false, only the derived path equal to strPlanPath
                    // (compared case-insensitively through ToLower) is deleted, and the loop stops
                    // there. If no derived path matches, nothing is deleted and the flag stays
                    // true, so the success event is still written.
                    if (!bDeleteAllCopies && strPlan.ToLower() == strPlanPath.ToLower())
                    {
                        b = DeletePlanFiles(listPaths[i]);
                        if (b == false)
                        {
                            bLocalDeleteFlag = false;
                        }
                        break;
                    }
                    else if (bDeleteAllCopies)
                    {
                        // With bDeleteAllCopies true, every derived copy is attempted and a
                        // failure on one host does not stop the others; any single failure turns
                        // the whole result into an error event.
                        b = DeletePlanFiles(listPaths[i]);
                        if (b == false)
                        {
                            bLocalDeleteFlag = false;
                        }
                        continue;
                    }
                }
                if (bLocalDeleteFlag)
                {
                    strInfo = infoDRPlan.GetPlanDesc() + " has been deleted successfully.";
                    SMLogMgr.Log(strInfo);
                    EventLog.WriteEntry("SnapManager-Business Continuance", strInfo, EventLogEntryType.Information, SMBCEvents._drplan_deletion_success);
                }
                else
                {
                    strInfo = infoDRPlan.GetPlanDesc();
                    strInfo = "An Error occurred while deleting Business Continuance Plan.\n" + strInfo +
                                    "\nPlease verify the results.\n" +
                                    "[Please check if the particular Plan is being opened by any other programs and please close them and try deleting again.\n]";
                    SMLogMgr.Log(strInfo);
                    EventLog.WriteEntry("SnapManager-Business Continuance",strInfo, EventLogEntryType.Error, SMBCEvents._drplan_deletion_error);
                }
            }
            catch (SMException smexEx)
            {
                // SMExceptions from validation, GetPlanInfo or GetBCPaths get an event log entry
                // here, and then the same exception is rethrown.
                errEx = smexEx;
                strInfo = "An Error occurred while deleting Business Continuance Plan.\n" +
                           "[Please check if the particular Plan is being opened by any other programs and please close them and try deleting again.\n]" +
                           SMBCMsgHandler.FormatEx(errEx);
                EventLog.WriteEntry("SnapManager-Business Continuance", strInfo , EventLogEntryType.Error, SMBCEvents._drplan_deletion_error);
                throw errEx ;
            }
            catch (Exception exec)
            {
                ex = exec;
                smEx = new SMException(ex);
                smEx.Message = "An Error occurred while deleting the Business Continuance Plan.\n" +
                               "Details: " + ex.Message + "\n" +
                               "[Please check if the particular Plan is being opened by any other programs and please close them and try deleting again.\n]";
                strInfo = SMBCMsgHandler.FormatEx(smEx);
                EventLog.WriteEntry("SnapManager-Business Continuance", strInfo, EventLogEntryType.Error, SMBCEvents._drplan_deletion_error);
                throw smEx;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::DeleteBCPlan" + " - End");

            }
        }

        /// <summary>
        /// Read the Business Continuance Plan settings from local store
        /// </summary>
        /// <param name="strPlanPath">The Business Continuance Plan path</param>
        /// <param name="planInfo">Returns the plan object</param>
        /// <throws>SMException</throws>
        public static void GetPlanInfo(string strPlanPath , out SMBCPlan planInfo)
        {
            FileStream strm = null;
            XmlSerializer xmlSer = null;
            SMBCInterfaces.SMBCPlan plan = null;
            SMException exception = null;
            Exception ex = null;
            SMException fileException = null;
            SMException smEx = null;

            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::GetPlanInfo" + " - Begin");

                // planInfo is assigned before validation, so every normal return path has set the
                // out parameter.
                planInfo = null;
                if (!SMSTR.Valid(strPlanPath))
                {
                    exception = new SMException("The Business Continuance Plan Information is empty/invalid.");
                    exception.Description = "Initialization of the Workflow failed as the Business Continuance Plan is empty/invalid.";
                    throw exception;
                }
                // File.Exists also returns false for an invalid path or one the caller cannot
                // access, and all of these produce the same SMException as an empty path.
                bool bisFileExists = File.Exists(strPlanPath);
                if (!bisFileExists)
                {
                    fileException = new SMException("The Business Continuance Plan Information is empty/invalid.");
                    fileException.Description = "Initialization of the Workflow failed as the Business Continuance Plan is empty/invalid.";
                    throw fileException;
                }
                // Any failure while opening, deserializing or closing is logged with the plan path
                // and rethrown as an SMException carrying the original message.
                strm = new FileStream(strPlanPath, FileMode.Open);
                xmlSer = new XmlSerializer(typeof(SMBCPlan));
                planInfo = (SMBCPlan)xmlSer.Deserialize(strm);
                strm.Close();
                strm.Dispose();
                strm = null;
                xmlSer = null;
            }
            catch (SMException ssme)
            {
                // SMExceptions raised above for an empty or missing path are passed on unchanged.
                smEx = ssme;
                throw smEx;
            }
            catch (Exception exc)
            {
                ex = exc;
                SMLogMgr.Log("An Error occurred while reading the Business Continuance Plan - " + strPlanPath);
                smEx = new SMException(ex);
                smEx.Message = "An Error occurred while retrieving the Business Continuance Plan." +
                               "Plan:" + strPlanPath + "\n" +
                               "Details: " + ex.Message;
                SMLogMgr.Log(smEx);
                throw smEx;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanManager::GetPlanInfo" + " - End");

            }
        }
    }
}

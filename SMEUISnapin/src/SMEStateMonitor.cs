/*
 * Finds the most recently created report file for a backup, configuration or restore operation in
 * a report folder on a remote host's share. It returns that file's path, a localized operation
 * label and a timestamp taken from the file name, and signals through its boolean result whether
 * any report was found.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SMEUICommon;
using SMEStrings;

namespace SMEUISnapin
{
    public static class SMEStateMonitor
    {
        private static Dictionary<string, FileSystemWatcher> mapListeners = new Dictionary<string, FileSystemWatcher>();

        /// <summary>
        /// Returns true only when the report folder can be read and holds at least one file; the
        /// out values are filled as far as the method got before returning.
        /// </summary>
        public static bool GetLastOperation(string strHost,
            string szServer, SMEOp op, out string strOp, 
            out string strTimeStamp, out string strPath)
        {
            strTimeStamp = String.Empty;
            strPath = String.Empty;
            // Setting the label first means strOp always has a value, even when the operation is
            // not recognized and false is returned.
            strOp = StringTable.GetString("SMEUISNAPIN_INVALIDOPERATI_1205");
            try
            {
                string strReportFolder = String.Empty;
                if (op == SMEOp.bk)
                {
                    strReportFolder = SMEKeyStrings.CLIENT_REPORT_FOLDER_BACKUP;
                    strOp = StringTable.GetString("SMEUISNAPIN_BACKUP_1206");
                }
                else if (op == SMEOp.cfg)
                {
                    strReportFolder = SMEKeyStrings.CLIENT_REPORT_FOLDER_CONFIG;
                    strOp = StringTable.GetString("SMEUISNAPIN_CONFIGURATION_1207");
                }
                else if (op == SMEOp.rst)
                {
                    strReportFolder = SMEKeyStrings.CLIENT_REPORT_FOLDER_RESTORE;
                    strOp = StringTable.GetString("SMEUISNAPIN_RESTORE_1208");
                }
                else
                {
                    return false;
                }
                // The folder constant is appended with no separator, so host "srv1" and server "A"
                // give \\srv1\SMEReportFolder followed by the constant, then " [A]".
                string strFolderPath = "\\\\" + strHost + "\\SMEReportFolder" + strReportFolder;

                strFolderPath += " [" + szServer + "]";

                string[] strFiles = Directory.GetFiles(strFolderPath);
                if(strFiles == null || strFiles.Length <= 0)
                {
                    return false;
                }

                // The first file seeds the search; because the comparison is >=, a later file with
                // the same creation time replaces it.
                DateTime dateTime = File.GetCreationTime(strFiles[0]);
                string strFilePath = strFiles[0];
                foreach(string strFile in strFiles)
                {
                    DateTime tmp = File.GetCreationTime(strFile);
                    if(tmp >= dateTime)
                    {
                        dateTime = tmp;
                        strFilePath = strFile;
                    }
                }
                strPath = strFilePath;
                string[] strFileName = (strFilePath.Split("\\".ToCharArray()));
                if (strFileName != null && strFileName.Length > 0)
                {
                    strTimeStamp = strFileName[strFileName.Length-1];
                    // Trim removes any of the characters '.', 't' and 'x' from both ends rather
                    // than the exact suffix, so "t1530.txt" becomes "1530".
                    strTimeStamp = strTimeStamp.Trim(".txt".ToCharArray());
                    strTimeStamp = StringTable.Localize_timestamp(strTimeStamp);
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Keeps a list of directory strings in insertion order, ignoring null or empty input and any
 * string already present ignoring letter case.
 */
using System;
using System.Collections.Generic;

namespace PriveNex
{
  /// <summary>
  /// Maintain a list of report directories without case-insensitive duplicates
  /// </summary>
    public class SMReportDirectoryInfo
    {
        public List<string> lstRepDir = new List<String>();
        public void Add(string strDir)
        {
            if (string.IsNullOrEmpty(strDir))
            {
                return;
            }
            foreach (string str in lstRepDir)
            {
                // Lowercased copies are compared, so adding "Logs" after "LOGS" leaves only
                // "LOGS".
                if (str.ToLower() == strDir.ToLower())
                {
                    return;
                }
            }
            lstRepDir.Add(strDir);
        }

    }



}

/*
 * Saves a job's argument list as XML to a file named after the job in the folder of the calling
 * assembly, and reads it back later. Initialize must run first, because GetUpgFolder builds the
 * path from the job name it stores. Serialize writes m_Job to that file. DeSerialize replaces
 * m_Job with the file's contents and then deletes the file. Both report errors by returning false
 * instead of throwing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using SMEUICommon;

namespace SMEPSSnapin
{
    public class SMJobSerializer
    {
        public SMJobInfo m_Job = new SMJobInfo();       // this is the job instance
        [XmlIgnore]
        public string m_szJob = string.Empty;           // this is the name of the job

        public static string UPGFOLDER = "upgrade";

        public void Initialize(string strJob, string[] lstArgs)
        {
            m_szJob = strJob;
            // Clearing first stops a repeated Initialize from adding to the previous job's
            // arguments.
            m_Job.m_lstSvrData.Clear();

            // With null or empty arguments the name is still set and the list stays empty, so an
            // empty job can still be saved.
            if (lstArgs == null) return;
            if (lstArgs.Length <= 0) return;

            for (int index = 0; index < lstArgs.Length; index++)
            {
                m_Job.m_lstSvrData.Add(lstArgs[index]);
            }
        }

        public bool Serialize()
        {
            try
            {
                string strupg = GetUpgFolder();

                // FileMode.Create overwrites any earlier file for the same job name.
                FileStream fs = new FileStream(strupg, FileMode.Create);
                XmlSerializer serializer = new XmlSerializer(typeof(SMJobInfo));
                serializer.Serialize(fs, m_Job);

                fs.Close();
                fs.Dispose();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeSerialize()
        {
            try
            {
                string strupg = GetUpgFolder();

                FileStream fs = new FileStream(strupg, FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(typeof(SMJobInfo));
                // m_Job is replaced only when the whole file parses, so a failed read leaves the
                // current job as it was.
                m_Job = (SMJobInfo)serializer.Deserialize(fs);

                fs.Close();
                fs.Dispose();

                try
                {
                    // Once the file is gone, a second DeSerialize returns false until Serialize
                    // writes it again; a failed delete still returns true.
                    File.Delete(strupg);
                }
                catch (Exception)
                {
                    // okay if we can't
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetUpgFolder()
        {
            string codeBase = Assembly.GetCallingAssembly().CodeBase;
            string strFullPath = Path.GetDirectoryName(codeBase);

            string upgFolder = strFullPath;

            upgFolder = Path.Combine(upgFolder, m_szJob + ".smejob");
            // CodeBase is a URI, so the first URI_FORMAT.Length characters are cut off to leave a
            // plain file path.
            upgFolder = upgFolder.Substring(SMEKeyStrings.URI_FORMAT.Length);
            return upgFolder;
        }
    }

    public class SMJobInfo
    {
        /// <summary>
        /// Each string in the list is written as its own jobargument element.
        /// </summary>
        [XmlElement(ElementName = "jobargument")]
        public List<string> m_lstSvrData = new List<string>();
    }
}

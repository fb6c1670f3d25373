/*
 * Loads three tree metadata sets (backup, restore and FSR) from embedded XML resources, each on
 * its own thread. LoadUIMetadata starts the three loaders. Each loader deserializes its resource
 * text into a static field and then sets its ManualResetEvent in a finally block. Each Get method
 * blocks on the matching event, then returns the field. A Get call made before its loader has run
 * waits indefinitely.
 */
using System.Threading;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;
using SMUIBaseLib;
using SmCommonData;
using SMEStrings;

namespace SMEUISnapin
{
    #region SMEUIMetaData Class
    class SMEUIMetaData
    {
        public static SMTreeMetadata bkupMetaData;
        public static SMTreeMetadata rstMetaData;
        public static SMTreeMetadata fsrMetaData;

        /// <summary>
        /// Manual reset events stay signalled once set, so every later Get call returns at once
        /// without blocking.
        /// </summary>
        public static ManualResetEvent bkupEvent = new ManualResetEvent(false);
        public static ManualResetEvent rstEvent = new ManualResetEvent(false);
        public static ManualResetEvent fsrEvent = new ManualResetEvent(false);

        /// <summary>
        /// Static delegates shared by every LoadUIMetadata call; each call starts three new threads
        /// from them.
        /// </summary>
        public static ThreadStart bkTS = new ThreadStart(SMEUIMetaData.LoadBkupUIMetadata);
        public static ThreadStart rtTS = new ThreadStart(SMEUIMetaData.LoadRstUIMetadata);
        public static ThreadStart fsrTS = new ThreadStart(SMEUIMetaData.LoadFSRUIMetadata);

        /// <summary>
        /// Returns null if loading failed or returned early, because the event is set either way.
        /// </summary>
        public static SMTreeMetadata GetBkUpMetadata()
        {
            bkupEvent.WaitOne();
            return bkupMetaData;
        }

        public static SMTreeMetadata GetRstMetadata()
        {
            rstEvent.WaitOne();
            return rstMetaData;
        }

        public static SMTreeMetadata GetFSRMetadata()
        {
            fsrEvent.WaitOne();
            return fsrMetaData;
        }

        /// <summary>
        /// Starts the loaders without joining them; callers synchronize only through the Get
        /// methods.
        /// </summary>
        public static void LoadUIMetadata()
        {
            Thread bThreadObj = new Thread(bkTS);
            bThreadObj.Start();
            Thread rThreadObj = new Thread(rtTS);
            rThreadObj.Start();
            Thread fThreadObj = new Thread(fsrTS);
            fThreadObj.Start();
        }

        // backup
        public static void LoadBkupUIMetadata()
        {
            try
            {
                // The tree XML comes from the resource string, not from a file.
                TextReader reader = new StringReader(Resources.SMEResources.SMBackUpTree);
                if (reader == null)
                {
                    Logger.Write(StringTable.GetString("SMEUISNAPIN_THETREEMETADAT_1041"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }

                // Deserialize throws on malformed XML; the exception leaves the method only after
                // finally has released waiting callers.
                XmlSerializer serializer = new XmlSerializer(typeof(SMTreeMetadata));
                bkupMetaData = (SMTreeMetadata)serializer.Deserialize(reader);
                // A null result is logged as critical, and the field stays null for
                // GetBkUpMetadata.
                if (bkupMetaData == null)
                {
                    Logger.Write(StringTable.GetString("SMEUISNAPIN_THEDESERIALIZA_1224"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }
                reader.Close();
                reader.Dispose();
                reader = null;
            }
            finally
            {
                // Runs on every exit path so GetBkUpMetadata never waits on a loader that has
                // finished.
                bkupEvent.Set();
            }
        }

        // restore
        
        public static void LoadRstUIMetadata()
        {
            // Same steps as the backup loader, for the restore tree resource and rstEvent.
            try
            {
                TextReader reader = new StringReader(Resources.SMEResources.SMRestoreTree);
                if (reader == null)
                {
                    Logger.Write(StringTable.GetString("SMEUISNAPIN_THETREEMETADAT_1042"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }

                XmlSerializer serializer = new XmlSerializer(typeof(SMTreeMetadata));
                rstMetaData = (SMTreeMetadata)serializer.Deserialize(reader);
                if (rstMetaData == null)
                {
                    Logger.Write(StringTable.GetString("SMEUISNAPIN_THEDESERIALIZA_1225"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }
                reader.Close();
                reader.Dispose();
                reader = null;
            }
            finally
            {
                // Releases GetRstMetadata callers whether or not the load succeeded.
                rstEvent.Set();
            }
        }

        // FSR
        public static void LoadFSRUIMetadata()
        {
            // Same steps again, for the FSR tree resource and fsrEvent.
            try
            {
                TextReader reader = new StringReader(Resources.SMEResources.SMFSRTree);
                if (reader == null)
                {
                    Logger.Write(StringTable.GetString("SMEUISNAPIN_THETREEMETADAT_1043"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }

                XmlSerializer serializer = new XmlSerializer(typeof(SMTreeMetadata));
                fsrMetaData = (SMTreeMetadata)serializer.Deserialize(reader);
                if (fsrMetaData == null)
                {
                    Logger.Write(StringTable.GetString("SMEUISNAPIN_THEDESERIALIZA_1226"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }
                reader.Close();
                reader.Dispose();
                reader = null;
            }
            finally
            {
                // Releases GetFSRMetadata callers on every exit path, including early returns and
                // exceptions.
                fsrEvent.Set();
            }
        }
    }
}
#endregion

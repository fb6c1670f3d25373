using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using SMFW;
using System.Threading;
using SMEStrings;

namespace SMEPSSnapin
{
    /// <summary>
    /// Class which will hold the configuration for the snapin
    /// 
    /// This class should contain the basic skeleton methods and variable 
    /// required for creating all the other objects
    /// </summary>
    /// 
    class SMEPSSnapinConfig
    {

        #region Members

        /// <summary>
        /// Stores the configuration file contents.
        /// </summary>
        /// 
        private static SMConfiguration m_configuration;

        /// <summary>
        /// Stores the configuratio file path.
        /// </summary>
        /// 
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]

        public static string ConfigurationFile;

        /// <summary>
        /// Lock object to prevent multiple threads from constructing the configuration
        /// object. The .NET Monitor class is used to acquire and release the lock.
        /// </summary>
        /// 
        private static readonly Object m_lockObject = new Object();

        #endregion

        #region Constructors

        /// <summary>
        /// Construct the configuration related details. This method is called just
        /// once, the first time a command of the snap-in is called. 
        /// </summary>
        static SMEPSSnapinConfig()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // The config path is the full assembly path with ".config" appended. For example,
            // C:\x\SMEPSSnapin.dll gives C:\x\SMEPSSnapin.dll.config.
            ConfigurationFile = assembly.Location + ".config";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the configuration file that lies beside the snap-in assembly
        /// into memory. This method is locked. One can only 
        /// construct one of these objects at one time. 
        /// </summary>
        /// 
        /// <returns>
        /// SMConfiguration containing details from the config file.
        /// </returns>
        ///
        /// <exceptions cref="System.InvalidOperationException">
        /// If the configuration file is not present.
        /// </exceptions>
        /// 
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public static SMConfiguration GetPSSnapinConfiguration()
        {
            try
            {
                // Monitor.Enter sits inside the try, so if it threw, the finally would call Exit
                // on a lock that was never taken, raising SynchronizationLockException.
                Monitor.Enter(m_lockObject);
                //Check for the configuration location.
                if (!File.Exists(SMEPSSnapinConfig.ConfigurationFile))
                {
                    throw new InvalidOperationException(String.Format(StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_680"), ConfigurationFile));
                }

                // The configuration is built only once per process and then reused. Later changes
                // to the file are not reread.
                if (m_configuration == null)
                {
                    SMConfiguration configuration =
                        new SMConfiguration();

                    configuration.Init(ConfigurationFile);
                    m_configuration = configuration;
                }
            }
            catch (Exception e)
            {
                // Using "throw e" resets the stack trace to this line. Callers see the same
                // exception object but lose the original frames.
                throw e;
            }
            finally
            {
                //Release the lock
                Monitor.Exit(m_lockObject);
            }
            return m_configuration;
        }
        #endregion //Methods
    }

}

/*
 * Chooses an Exchange recreation strategy object from a plan's application type, and holds message
 * texts about recovering an Exchange 2007 clustered mailbox server. GetExRecreationStrategy
 * returns a new SMEx03ReCreationStrategy for Exchange2003, a new SMEx07ReCreationStrategy for
 * Exchange2007, and null for any other type, so callers must handle a null strategy.
 */
using SMBCCommonLib;
using SMBCInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace SMBCExchangeLib
{
    //Custom Strategy class.
    public class SMBCStrategyManager
    {
        /// <summary>
        /// Every call builds a new strategy object. A null plan throws NullReferenceException when
        /// eAppType is read.
        /// </summary>
        public static ISMStrategy GetExRecreationStrategy(SMBCPlan plan)
        {
            SMEx07ReCreationStrategy s7 = null; ;
            SMEx03ReCreationStrategy s3 = null;
            if (plan.eAppType == SMAppType.Exchange2003)
            {
                s3 = new SMEx03ReCreationStrategy();
                return s3;
            }
            else if (plan.eAppType == SMAppType.Exchange2007)
            {
                s7 = new SMEx07ReCreationStrategy();
                return s7;
            }
            else
                return null;
        }             
    }

    public class SMEx03ReCreationStrategy : ISMStrategy
    {
        public SMEx03ReCreationStrategy() { }        
    }

    /// <summary>
    /// Has no access modifier, so it is internal to this assembly, and outside callers reach it
    /// only through ISMStrategy.
    /// </summary>
    class SMEx07ReCreationStrategy : ISMStrategy
    {
        public SMEx07ReCreationStrategy() { }
        /// <summary>
        /// These messages are public static fields, not constants, so any code in the assembly can
        /// replace them at run time.
        /// </summary>
        public static string msgRetry =
            "An error occurred while retrying the Recovery of Clustered Mailbox Server.\n" +
            "Please check the Reports/Window Event Logs for more details.\n";
        public static string msgAdLag =
             "Please check the state of intra-site and inter-site Active Directory Replication." +
              "Please take action if you find the AD replication lagging.";
        public static string msgRecCMS = "An error occurred while recovering Clustered Mailbox Server.\n";
        public static string msg =
            "An error occurred while recovering Exchange 2007 Clustered Mailbox Server.\n" +
            "Please check the Reports/Window Event Logs for more details.\n" +
            "SnapManager will attempt to online the Exchange Resources.\n" +
            "If the error is not critical, the online operation may succeed.";
    }
}

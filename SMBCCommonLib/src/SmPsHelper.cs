/*
 * Holds protected PowerShell runspace fields, all null, for subclasses; the constructor only
 * creates and disposes an SmLog object named after itself.
 */
using SMStrings;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Management.Automation.Host;


namespace SMBCCommonLib
{
	public class SmPsHelper
	{
        public SmPsHelper()
        {
            using( SmLog objLog = new SmLog("SMBCCommonLib::SmPsHelper::SmPsHelper"))
            {
            }
        }

        protected RunspaceConfiguration m_RunSpaceConfig = null;
        protected Runspace m_RunSpace = null;
        protected RunspaceInvoke m_RSInvoker = null;
 }
}

/*
 * Declares a contract for an object that holds a settable Context of any type and offers a
 * parameterless Initialize step.
 */
using System.DirectoryServices;
using System.Net.NetworkInformation;
using System.Management.Automation;
using SmCommonData;
using SMUIBaseLib;
using SMEUICommon;
using System.Management.Automation.Runspaces;

namespace SMEUISnapin
{
    public interface ISMEUIDataProvider
    {
        object Context
        {
            get;
            set;
        }

        void Initialize();
    }
}

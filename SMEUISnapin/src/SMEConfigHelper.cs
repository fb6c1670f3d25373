/*
 * Declares three small classes: two with only empty constructors and no members, and one that
 * stores an integer index.
 */
using System;
using System.Management.Automation;
using Microsoft.ManagementConsole;

using SMHelper;

namespace SMEUISnapin
{
    public class SMESMTPMTATag
    {
        public SMESMTPMTATag() { }
    }

    class SMEConfigHelper
    {
        public SMEConfigHelper() { }
    }

    public class SMESIFTag
    {
        public int Index;
        public SMESIFTag(int nIndex)
        {
            Index = nIndex;
        }
    }
}

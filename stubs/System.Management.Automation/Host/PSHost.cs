// Stand-in for Windows PowerShell 1/2 (System.Management.Automation.Host): the host program a
// runspace talks to for verbose/debug/warning text and for questions to the user.
using System;

namespace System.Management.Automation.Host
{
    public abstract class PSHost
    {
        protected PSHost()
        {
        }

        public abstract string Name { get; }

        /// <summary>Null for a host that cannot talk to a user.</summary>
        public abstract PSHostUserInterface UI { get; }
    }

    public abstract class PSHostUserInterface
    {
        protected PSHostUserInterface()
        {
        }

        public abstract string ReadLine();
        public abstract void Write(string value);
        public abstract void WriteLine(string value);
        public abstract void WriteErrorLine(string value);
        public abstract void WriteDebugLine(string message);
        public abstract void WriteVerboseLine(string message);
        public abstract void WriteWarningLine(string message);
    }

    /// <summary>The host cannot do what the command asked (e.g. a prompt without a user).</summary>
    [Serializable]
    public class HostException : RuntimeException
    {
        public HostException(string message) : base(message) { }
    }
}

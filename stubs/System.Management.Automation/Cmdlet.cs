// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): the base classes of cmdlets.
// The engine (Engine/) creates the cmdlet, sets its parameters, runs Begin/Process/End and collects
// what the cmdlet writes.
using System;
using System.Collections;
using System.Management.Automation.Host;

namespace System.Management.Automation
{
    public abstract class Cmdlet
    {
        private CommandRuntime runtime;

        protected Cmdlet()
        {
        }

        /// <summary>The engine's state for this run; a cmdlet made outside the engine gets a detached one.</summary>
        internal CommandRuntime Runtime
        {
            get
            {
                if (runtime == null)
                    runtime = new CommandRuntime(new PipelineContext(null), GetType(), GetType().Name);
                return runtime;
            }
            set { runtime = value; }
        }

        protected virtual void BeginProcessing() { }
        protected virtual void ProcessRecord() { }
        protected virtual void EndProcessing() { }
        protected virtual void StopProcessing() { }

        internal void DoBeginProcessing() { BeginProcessing(); }
        internal void DoProcessRecord() { ProcessRecord(); }
        internal void DoEndProcessing() { EndProcessing(); }
        internal void DoStopProcessing() { StopProcessing(); }

        /// <summary>True once the pipeline is being stopped (Ctrl+C, Pipeline.Stop, or a terminating error).</summary>
        public bool Stopping
        {
            get { return Runtime.IsStopping; }
        }

        /// <summary>The parameter set picked from the parameters that were typed.</summary>
        public string ParameterSetName
        {
            get { return Runtime.ParameterSetName; }
        }

        public void WriteObject(object sendToPipeline)
        {
            Runtime.ThrowIfStopping();
            Runtime.AddOutput(sendToPipeline);
        }

        public void WriteObject(object sendToPipeline, bool enumerateCollection)
        {
            IEnumerable collection = sendToPipeline as IEnumerable;
            if (!enumerateCollection || collection == null || sendToPipeline is string || sendToPipeline is IDictionary)
            {
                WriteObject(sendToPipeline);
                return;
            }
            foreach (object element in collection)
                WriteObject(element);
        }

        /// <summary>A non-terminating error: the cmdlet goes on (unless -ErrorAction Stop).</summary>
        public void WriteError(ErrorRecord errorRecord)
        {
            if (errorRecord == null) throw new ArgumentNullException("errorRecord");
            Runtime.ThrowIfStopping();
            Runtime.WriteError(errorRecord);
        }

        public void WriteVerbose(string text)
        {
            Runtime.ThrowIfStopping();
            if (Runtime.Verbose && Runtime.Context.Host != null && Runtime.Context.Host.UI != null)
                Runtime.Context.Host.UI.WriteVerboseLine(text);
        }

        public void WriteDebug(string text)
        {
            Runtime.ThrowIfStopping();
            if (Runtime.Debug && Runtime.Context.Host != null && Runtime.Context.Host.UI != null)
                Runtime.Context.Host.UI.WriteDebugLine(text);
        }

        public void WriteWarning(string text)
        {
            Runtime.ThrowIfStopping();
            if (Runtime.WarningAction != ActionPreference.SilentlyContinue && Runtime.Context.Host != null && Runtime.Context.Host.UI != null)
                Runtime.Context.Host.UI.WriteWarningLine(text);
        }

        /// <summary>
        /// Ends the command with this error. As in PowerShell, the cmdlet's own code then sees a
        /// PipelineStoppedException; the error itself goes to the caller.
        /// </summary>
        public void ThrowTerminatingError(ErrorRecord errorRecord)
        {
            if (errorRecord == null) throw new ArgumentNullException("errorRecord");
            Runtime.SetTerminatingError(errorRecord);
            throw new PipelineStoppedException();
        }

        public bool ShouldProcess(string target)
        {
            return ShouldProcess(target, Runtime.InvocationName);
        }

        public bool ShouldProcess(string target, string action)
        {
            string text = string.Format("Performing operation \"{0}\" on Target \"{1}\".", action, target);
            return Runtime.ShouldProcess(text, text, "Confirm");
        }

        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption)
        {
            return Runtime.ShouldProcess(verboseDescription, verboseWarning, caption);
        }

        /// <summary>Asks the user; without an interactive host this fails as in PowerShell.</summary>
        public bool ShouldContinue(string query, string caption)
        {
            Runtime.ThrowIfStopping();
            return Runtime.Prompt(query, caption);
        }
    }

    public abstract class PSCmdlet : Cmdlet
    {
        protected PSCmdlet()
        {
        }

        public PSHost Host
        {
            get { return Runtime.Context.Host; }
        }
    }
}

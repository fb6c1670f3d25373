// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): engine state of one pipeline
// run (PipelineContext) and of one cmdlet in it (CommandRuntime): output, errors, common
// parameters (-Verbose, -Debug, -WhatIf, -Confirm, -ErrorAction, -WarningAction) and prompts.
using System;
using System.Collections.Generic;
using System.Management.Automation.Host;

namespace System.Management.Automation
{
    internal enum ActionPreference
    {
        SilentlyContinue = 0,
        Stop = 1,
        Continue = 2,
        Inquire = 3,
    }

    internal sealed class PipelineContext
    {
        internal readonly PSHost Host;
        internal readonly List<object> Errors = new List<object>();
        private volatile bool stopping;
        private Cmdlet running;

        internal PipelineContext(PSHost host)
        {
            Host = host;
        }

        internal bool Stopping { get { return stopping; } }

        internal void SetRunning(Cmdlet cmdlet)
        {
            lock (this) running = cmdlet;
        }

        internal void Stop()
        {
            Cmdlet cmdlet;
            lock (this)
            {
                stopping = true;
                cmdlet = running;
            }
            if (cmdlet != null)
            {
                try { cmdlet.DoStopProcessing(); }
                catch (Exception) { }
            }
        }

        internal void AddError(ErrorRecord record)
        {
            lock (Errors) Errors.Add(new PSObject(record));
        }
    }

    internal sealed class CommandRuntime
    {
        internal readonly PipelineContext Context;
        internal readonly Type CmdletType;
        internal readonly string InvocationName;
        internal readonly List<object> Output = new List<object>();
        internal bool Verbose, Debug, WhatIf, Confirm, SupportsShouldProcess;
        internal ActionPreference ErrorAction = ActionPreference.Continue;
        internal ActionPreference WarningAction = ActionPreference.Continue;
        internal string ParameterSetName = ParameterAttribute.AllParameterSets;
        internal ErrorRecord TerminatingError;

        internal CommandRuntime(PipelineContext context, Type cmdletType, string invocationName)
        {
            Context = context;
            CmdletType = cmdletType;
            InvocationName = invocationName;
        }

        internal bool IsStopping { get { return Context.Stopping || TerminatingError != null; } }

        internal void ThrowIfStopping()
        {
            if (IsStopping)
                throw new PipelineStoppedException();
        }

        internal void AddOutput(object value)
        {
            lock (Output) Output.Add(value);
        }

        internal void Tag(ErrorRecord record)
        {
            if (record.CommandTypeName == null)
            {
                record.CommandTypeName = CmdletType.FullName;
                record.InvocationName = InvocationName;
            }
        }

        /// <summary>
        /// With ErrorAction Stop this stub records the error as terminating and throws
        /// PipelineStoppedException, where PowerShell throws ActionPreferenceStopException. Inquire
        /// is treated like Continue here and never prompts the user.
        /// </summary>
        internal void WriteError(ErrorRecord record)
        {
            Tag(record);
            if (ErrorAction == ActionPreference.Stop)
            {
                SetTerminatingError(record);
                throw new PipelineStoppedException();
            }
            if (ErrorAction != ActionPreference.SilentlyContinue)
                Context.AddError(record);
        }

        internal void SetTerminatingError(ErrorRecord record)
        {
            Tag(record);
            if (TerminatingError == null)
                TerminatingError = record;
        }

        internal bool ShouldProcess(string verboseDescription, string verboseWarning, string caption)
        {
            ThrowIfStopping();
            if (!SupportsShouldProcess)
                return true;
            if (WhatIf)
            {
                if (Context.Host != null && Context.Host.UI != null)
                    Context.Host.UI.WriteLine("What if: " + verboseDescription);
                return false;
            }
            if (Confirm)
                return Prompt(verboseWarning, caption);
            if (Verbose && Context.Host != null && Context.Host.UI != null)
                Context.Host.UI.WriteVerboseLine(verboseDescription);
            return true;
        }

        /// <summary>Yes/No question to the user through the host.</summary>
        internal bool Prompt(string query, string caption)
        {
            PSHostUserInterface ui = Context.Host != null ? Context.Host.UI : null;
            if (ui == null)
                throw new HostException("A command that prompts the user failed because the host program or the command type does not support user interaction. "
                    + "Try a host program that supports user interaction, such as the Windows PowerShell Console, and remove prompt-related commands from command types that do not support user interaction.");
            ui.WriteLine(string.Empty);
            ui.WriteLine(caption);
            ui.WriteLine(query);
            while (true)
            {
                // Only Yes and No are offered here, unlike PowerShell's confirmation prompt, which
                // also offers Yes to All and No to All.
                ui.Write("[Y] Yes  [N] No  (default is \"Y\"): ");
                string answer = ui.ReadLine();
                if (answer == null)
                    throw new PipelineStoppedException();
                answer = answer.Trim();
                if (answer.Length == 0 || answer.Equals("Y", StringComparison.OrdinalIgnoreCase) || answer.Equals("Yes", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (answer.Equals("N", StringComparison.OrdinalIgnoreCase) || answer.Equals("No", StringComparison.OrdinalIgnoreCase))
                    return false;
            }
        }
    }
}

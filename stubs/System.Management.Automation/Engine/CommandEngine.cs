// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): runs the commands of a
// pipeline. Each command is bound to its cmdlet class (named and positional parameters, common
// parameters, mandatory check), then run: BeginProcessing, ProcessRecord once per input object
// (or once without input), EndProcessing; what it writes is the next command's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation.Runspaces;

namespace System.Management.Automation
{
    internal sealed class CommandEngine
    {
        private readonly RunspaceConfiguration configuration;
        private readonly PipelineContext context;

        internal CommandEngine(RunspaceConfiguration configuration, PipelineContext context)
        {
            this.configuration = configuration;
            this.context = context;
        }

        internal Collection<PSObject> Run(CommandCollection commands, IEnumerable input)
        {
            Collection<PSObject> results = new Collection<PSObject>();
            if (commands.Count == 1 && commands[0].IsScript)
            {
                // A typed line: an error ends its statement only; the next statement still runs.
                bool first = true;
                foreach (List<CommandElement> statement in CommandLineParser.Parse(commands[0].CommandText))
                {
                    List<CommandProcessor> processors = new List<CommandProcessor>();
                    try
                    {
                        AddResults(results, RunPipeline(statement, first ? input : null, processors));
                    }
                    catch (RuntimeException e)
                    {
                        // What the statement's last command wrote before its error stays in the output.
                        if (processors.Count == statement.Count)
                            AddResults(results, processors[processors.Count - 1].Output);
                        if (context.Stopping)
                            throw new PipelineStoppedException();
                        if (e is PipelineStoppedException)
                            continue;
                        context.AddError(e.ErrorRecord);
                    }
                    first = false;
                }
                return results;
            }

            List<CommandElement> elements = new List<CommandElement>();
            foreach (Command command in commands)
            {
                if (command.IsScript)
                {
                    List<List<CommandElement>> statements = CommandLineParser.Parse(command.CommandText);
                    if (statements.Count != 1)
                        throw new ParseException("A script in a pipeline of several commands must be one statement.");
                    elements.AddRange(statements[0]);
                    continue;
                }
                CommandElement element = new CommandElement();
                element.Name = command.CommandText;
                foreach (CommandParameter parameter in command.Parameters)
                {
                    CommandArgument argument = new CommandArgument();
                    argument.ParameterName = parameter.Name;
                    argument.HasValue = true;
                    argument.Value = parameter.Value;
                    argument.Text = "-" + parameter.Name;
                    if (string.IsNullOrEmpty(parameter.Name))
                        argument.ParameterName = null;
                    element.Arguments.Add(argument);
                }
                elements.Add(element);
            }
            try
            {
                AddResults(results, RunPipeline(elements, input, new List<CommandProcessor>()));
            }
            catch (PipelineStoppedException)
            {
                throw;
            }
            catch (RuntimeException)
            {
                if (context.Stopping)
                    throw new PipelineStoppedException();
                throw;
            }
            return results;
        }

        private static void AddResults(Collection<PSObject> results, List<object> output)
        {
            foreach (object value in output)
                if (value != null)
                    results.Add(PSObject.AsPSObject(value));
        }

        private List<object> RunPipeline(List<CommandElement> elements, IEnumerable input, List<CommandProcessor> processors)
        {
            // As in PowerShell, every command of the pipeline is bound before any of them runs.
            for (int i = 0; i < elements.Count; i++)
            {
                CommandElement element = elements[i];
                Type type = configuration.FindCmdlet(element.Name);
                if (type == null)
                    throw new CommandNotFoundException(string.Format(
                        "The term '{0}' is not recognized as the name of a cmdlet, function, script file, or operable program. "
                        + "Check the spelling of the name, or if a path was included, verify that the path is correct and try again.", element.Name));
                processors.Add(new CommandProcessor(type, element, context, i > 0 || input != null));
            }

            List<object> current = null;
            if (input != null)
            {
                current = new List<object>();
                foreach (object value in input)
                    current.Add(value);
            }
            // Each command runs BeginProcessing through EndProcessing over the whole list its
            // predecessor returned before the next command starts. PowerShell streams instead: it
            // calls every command's BeginProcessing first and hands each written object to the
            // next command's ProcessRecord at once, so the order in which the commands' code runs
            // differs.
            foreach (CommandProcessor processor in processors)
                current = processor.Run(current);
            return current;
        }
    }

    internal sealed class CommandProcessor
    {
        private readonly CommandMetadata metadata;
        private readonly Cmdlet cmdlet;
        private readonly CommandRuntime runtime;
        private readonly PipelineContext context;
        private readonly HashSet<ParameterMetadata> bound = new HashSet<ParameterMetadata>();
        private readonly bool expectsInput;

        internal List<object> Output { get { return runtime.Output; } }

        internal CommandProcessor(Type type, CommandElement element, PipelineContext context, bool expectsInput)
        {
            this.context = context;
            this.expectsInput = expectsInput;
            metadata = CommandMetadata.Get(type);
            runtime = new CommandRuntime(context, type, element.Name);
            runtime.SupportsShouldProcess = metadata.SupportsShouldProcess;
            try
            {
                cmdlet = (Cmdlet)Activator.CreateInstance(type);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw Failure(e.InnerException ?? e);
            }
            cmdlet.Runtime = runtime;
            BindArguments(element);
        }

        private void BindArguments(CommandElement element)
        {
            List<CommandArgument> positional = new List<CommandArgument>();
            List<CommandArgument> arguments = element.Arguments;
            for (int i = 0; i < arguments.Count; i++)
            {
                CommandArgument argument = arguments[i];
                if (argument.ParameterName == null)
                {
                    positional.Add(argument);
                    continue;
                }
                ParameterMetadata parameter = metadata.Find(argument.ParameterName);
                object value;
                if (argument.HasValue)
                    value = argument.Value;
                else if (parameter.IsSwitch)
                    value = true;
                else if (i + 1 < arguments.Count && arguments[i + 1].ParameterName == null)
                    value = arguments[++i].Value;
                else
                    throw new ParameterBindingException(string.Format("Missing an argument for parameter '{0}'. Specify a parameter of type '{1}' and try again.",
                        parameter.Name, parameter.Type.FullName));
                Bind(parameter, value);
            }

            // Positions from all parameter sets are merged into one sorted list, so a second
            // positional argument can land on another set's parameter that has the same position.
            // PowerShell resolves positions within the candidate parameter sets.
            List<ParameterMetadata> byPosition = metadata.Parameters.FindAll(p => p.Position >= 0 && !bound.Contains(p));
            byPosition.Sort((a, b) => a.Position.CompareTo(b.Position));
            ParameterMetadata remaining = metadata.Parameters.Find(p => p.FromRemainingArguments && !bound.Contains(p));
            List<object> rest = new List<object>();
            foreach (CommandArgument argument in positional)
            {
                if (byPosition.Count > 0)
                {
                    Bind(byPosition[0], argument.Value);
                    byPosition.RemoveAt(0);
                }
                else if (remaining != null)
                    rest.Add(argument.Value);
                else
                    throw new ParameterBindingException(string.Format("A positional parameter cannot be found that accepts argument '{0}'.", argument.Text));
            }
            if (rest.Count > 0)
                Bind(remaining, rest.ToArray());

            runtime.ParameterSetName = PickParameterSet();
        }

        private void Bind(ParameterMetadata parameter, object value)
        {
            if (bound.Contains(parameter))
                throw new ParameterBindingException(string.Format("Cannot bind parameter because parameter '{0}' is specified more than once. "
                    + "To provide multiple values to parameters that can accept multiple values, use the array syntax.", parameter.Name));
            object converted;
            try
            {
                converted = ArgumentConverter.Convert(value, parameter.Type);
            }
            catch (Exception e)
            {
                Exception inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                throw new ParameterBindingException(string.Format("Cannot bind parameter '{0}'. Cannot convert value \"{1}\" to type \"{2}\". Error: \"{3}\"",
                    parameter.Name, ValueText(value), parameter.Type.FullName, inner.Message), inner);
            }
            SetValue(parameter, converted);
            bound.Add(parameter);
        }

        private static string ValueText(object value)
        {
            if (value == null) return "$null";
            object[] list = value as object[];
            if (list != null) return string.Join(",", Array.ConvertAll(list, v => v == null ? "$null" : v.ToString()));
            return value.ToString();
        }

        private void SetValue(ParameterMetadata parameter, object value)
        {
            switch (parameter.Common)
            {
                case CommonParameter.None:
                    parameter.SetValue(cmdlet, value);
                    break;
                case CommonParameter.Verbose: runtime.Verbose = ((SwitchParameter)value).IsPresent; break;
                case CommonParameter.Debug: runtime.Debug = ((SwitchParameter)value).IsPresent; break;
                case CommonParameter.WhatIf: runtime.WhatIf = ((SwitchParameter)value).IsPresent; break;
                case CommonParameter.Confirm: runtime.Confirm = ((SwitchParameter)value).IsPresent; break;
                case CommonParameter.ErrorAction: runtime.ErrorAction = (ActionPreference)value; break;
                case CommonParameter.WarningAction: runtime.WarningAction = (ActionPreference)value; break;
                default:
                    // Variables do not exist in the stand-in; these are accepted and have no effect.
                    break;
            }
        }

        private string PickParameterSet()
        {
            HashSet<string> sets = null;
            foreach (ParameterMetadata parameter in bound)
            {
                HashSet<string> named = new HashSet<string>();
                foreach (ParameterAttribute attribute in parameter.Attributes)
                    if (attribute.ParameterSetName != ParameterAttribute.AllParameterSets)
                        named.Add(attribute.ParameterSetName);
                if (named.Count == 0 || parameter.Attributes.Exists(a => a.ParameterSetName == ParameterAttribute.AllParameterSets))
                    continue;
                if (sets == null)
                    sets = named;
                else
                    sets.IntersectWith(named);
            }
            if (sets != null)
            {
                if (sets.Count == 0)
                    throw new ParameterBindingException("Parameter set cannot be resolved using the specified named parameters.");
                if (metadata.DefaultParameterSetName != null && sets.Contains(metadata.DefaultParameterSetName))
                    return metadata.DefaultParameterSetName;
                // When several sets remain and none is the default, this takes whichever set the
                // HashSet yields first, an order it does not fix. PowerShell narrows the remaining
                // sets by their mandatory parameters and pipeline input, and reports an ambiguous
                // parameter set if more than one is left.
                foreach (string set in sets)
                    return set;
            }
            return metadata.DefaultParameterSetName ?? ParameterAttribute.AllParameterSets;
        }

        /// <summary>
        /// Mandatory parameters that nothing set. With input coming, those the input can set are
        /// checked per input object instead.
        /// </summary>
        private void CheckMandatory(bool allowPipeline)
        {
            List<string> missing = new List<string>();
            foreach (ParameterMetadata parameter in metadata.Parameters)
            {
                if (bound.Contains(parameter) || !parameter.MandatoryIn(runtime.ParameterSetName))
                    continue;
                if (allowPipeline && (parameter.FromPipeline || parameter.FromPipelineByPropertyName))
                    continue;
                missing.Add(parameter.Name);
            }
            if (missing.Count > 0)
                throw new ParameterBindingException(string.Format("Cannot process command because of one or more missing mandatory parameters: {0}.",
                    string.Join(" ", missing.ToArray())));
        }

        /// <summary>Binds one input object; false (and an error) when it fits no parameter.</summary>
        private bool BindInput(object input, HashSet<ParameterMetadata> fromInput)
        {
            bool any = false;
            // Pipeline-value parameters are tried with type conversion straight away, in
            // declaration order, before any by-property-name ones. PowerShell first tries both
            // kinds without conversion and only then with it, so a different parameter can win the
            // input object.
            foreach (ParameterMetadata parameter in metadata.Parameters)
            {
                if (!parameter.FromPipeline || bound.Contains(parameter) || fromInput.Contains(parameter))
                    continue;
                object converted;
                try { converted = ArgumentConverter.Convert(input, parameter.Type); }
                catch (Exception) { continue; }
                SetValue(parameter, converted);
                fromInput.Add(parameter);
                any = true;
                break;
            }
            PSObject record = input == null ? null : PSObject.AsPSObject(input);
            foreach (ParameterMetadata parameter in metadata.Parameters)
            {
                if (record == null || !parameter.FromPipelineByPropertyName || bound.Contains(parameter) || fromInput.Contains(parameter))
                    continue;
                PSPropertyInfo property = record.Properties[parameter.Name];
                for (int i = 0; property == null && i < parameter.Aliases.Length; i++)
                    property = record.Properties[parameter.Aliases[i]];
                if (property == null)
                    continue;
                SetValue(parameter, ArgumentConverter.Convert(property.Value, parameter.Type));
                fromInput.Add(parameter);
                any = true;
            }
            return any;
        }

        internal List<object> Run(List<object> input)
        {
            context.SetRunning(cmdlet);
            try
            {
                CheckMandatory(expectsInput);
                cmdlet.DoBeginProcessing();
                ThrowIfFailed();
                if (input == null)
                {
                    cmdlet.DoProcessRecord();
                    ThrowIfFailed();
                }
                else
                {
                    foreach (object value in input)
                    {
                        if (context.Stopping)
                            throw new PipelineStoppedException();
                        HashSet<ParameterMetadata> fromInput = new HashSet<ParameterMetadata>();
                        try
                        {
                            if (!BindInput(value, fromInput))
                                throw new ParameterBindingException("The input object cannot be bound to any parameters for the command either because the command "
                                    + "does not take pipeline input or the input and its properties do not match any of the parameters that take pipeline input.");
                            bound.UnionWith(fromInput);
                            CheckMandatory(false);
                        }
                        catch (RuntimeException e)
                        {
                            bound.ExceptWith(fromInput);
                            ErrorRecord record = new ErrorRecord(e, "InputObjectNotBound", ErrorCategory.InvalidArgument, value);
                            runtime.WriteError(record);
                            continue;
                        }
                        catch (Exception e)
                        {
                            bound.ExceptWith(fromInput);
                            runtime.WriteError(new ErrorRecord(e, "InputObjectNotBound", ErrorCategory.InvalidArgument, value));
                            continue;
                        }
                        cmdlet.DoProcessRecord();
                        ThrowIfFailed();
                        bound.ExceptWith(fromInput);
                    }
                }
                cmdlet.DoEndProcessing();
                ThrowIfFailed();
                return runtime.Output;
            }
            catch (PipelineStoppedException)
            {
                if (runtime.TerminatingError != null)
                    throw new CmdletInvocationException(runtime.TerminatingError);
                throw;
            }
            catch (RuntimeException e)
            {
                if (runtime.TerminatingError != null)
                    throw new CmdletInvocationException(runtime.TerminatingError);
                if (e is ParameterBindingException)
                    throw;
                throw Failure(e);
            }
            catch (Exception e)
            {
                if (runtime.TerminatingError != null)
                    throw new CmdletInvocationException(runtime.TerminatingError);
                throw Failure(e);
            }
            finally
            {
                context.SetRunning(null);
                IDisposable disposable = cmdlet as IDisposable;
                if (disposable != null)
                {
                    try { disposable.Dispose(); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>A terminating error the cmdlet's own code caught (as PipelineStoppedException) still ends it.</summary>
        private void ThrowIfFailed()
        {
            if (runtime.TerminatingError != null)
                throw new CmdletInvocationException(runtime.TerminatingError);
        }

        /// <summary>An exception that left the cmdlet's code.</summary>
        private CmdletInvocationException Failure(Exception e)
        {
            RuntimeException runtimeException = e as RuntimeException;
            ErrorRecord record = runtimeException != null && !(e is CmdletInvocationException)
                ? runtimeException.ErrorRecord
                : new ErrorRecord(e, e.GetType().Name, ErrorCategory.NotSpecified, null);
            runtime.Tag(record);
            return new CmdletInvocationException(record);
        }
    }
}

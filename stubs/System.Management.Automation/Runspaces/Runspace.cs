// Stand-in for Windows PowerShell 1/2 (System.Management.Automation.Runspaces): a runspace runs
// pipelines of typed command lines against the cmdlets of its configuration's snap-ins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation.Host;

namespace System.Management.Automation.Runspaces
{
    public enum RunspaceState
    {
        BeforeOpen = 0,
        Opening = 1,
        Opened = 2,
        Closed = 3,
        Closing = 4,
        Broken = 5,
    }

    public class Runspace : IDisposable
    {
        private readonly RunspaceConfiguration configuration;
        private readonly PSHost host;

        internal Runspace(RunspaceConfiguration configuration, PSHost host)
        {
            this.configuration = configuration ?? RunspaceConfiguration.Create();
            this.host = host;
            State = RunspaceState.BeforeOpen;
        }

        public RunspaceConfiguration RunspaceConfiguration { get { return configuration; } }
        public RunspaceState State { get; private set; }
        internal PSHost Host { get { return host; } }

        public void Open()
        {
            // A second Open throws InvalidOperationException in this stub, where PowerShell throws
            // InvalidRunspaceStateException. The stub also goes straight to Opened without passing
            // through Opening.
            if (State != RunspaceState.BeforeOpen)
                throw new InvalidOperationException("The runspace can be opened only once.");
            State = RunspaceState.Opened;
        }

        public void Close()
        {
            State = RunspaceState.Closed;
        }

        public Pipeline CreatePipeline()
        {
            return new Pipeline(this);
        }

        public Pipeline CreatePipeline(string command)
        {
            Pipeline pipeline = new Pipeline(this);
            pipeline.Commands.AddScript(command);
            return pipeline;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace()
        {
            return new Runspace(RunspaceConfiguration.Create(), null);
        }

        public static Runspace CreateRunspace(RunspaceConfiguration runspaceConfiguration)
        {
            if (runspaceConfiguration == null) throw new ArgumentNullException("runspaceConfiguration");
            return new Runspace(runspaceConfiguration, null);
        }

        public static Runspace CreateRunspace(PSHost host, RunspaceConfiguration runspaceConfiguration)
        {
            if (runspaceConfiguration == null) throw new ArgumentNullException("runspaceConfiguration");
            return new Runspace(runspaceConfiguration, host);
        }

        public static RunspacePool CreateRunspacePool(int minRunspaces, int maxRunspaces, RunspaceConnectionInfo connectionInfo)
        {
            if (connectionInfo == null) throw new ArgumentNullException("connectionInfo");
            return new RunspacePool(minRunspaces, maxRunspaces, connectionInfo);
        }
    }

    /// <summary>One invocation of the commands in Commands.</summary>
    public class Pipeline : IDisposable
    {
        private readonly Runspace runspace;
        private readonly CommandCollection commands = new CommandCollection();
        private PipelineContext context;
        private PipelineReader<object> error = new PipelineReader<object>(new List<object>());

        internal Pipeline(Runspace runspace)
        {
            this.runspace = runspace;
        }

        public Runspace Runspace { get { return runspace; } }
        public CommandCollection Commands { get { return commands; } }

        /// <summary>The non-terminating errors of the last Invoke (each an ErrorRecord in a PSObject).</summary>
        public PipelineReader<object> Error { get { return error; } }

        public Collection<PSObject> Invoke()
        {
            return Invoke(null);
        }

        /// <summary>
        /// Runs the commands. A script command (a typed line) reports the errors of each statement in
        /// Error and goes on with the next statement; a command given by name throws its
        /// terminating error. A stopped pipeline throws PipelineStoppedException.
        /// </summary>
        public Collection<PSObject> Invoke(IEnumerable input)
        {
            // PowerShell throws InvalidRunspaceStateException here, while this stub throws
            // InvalidOperationException.
            if (runspace.State != RunspaceState.Opened)
                throw new InvalidOperationException("The runspace is not open.");
            if (commands.Count == 0)
                throw new InvalidOperationException("The pipeline has no commands.");
            // Each call builds a new context, so this stub lets the same Pipeline run any number
            // of times, while PowerShell runs a pipeline only once.
            PipelineContext current = new PipelineContext(runspace.Host);
            context = current;
            try
            {
                Collection<PSObject> results = new CommandEngine(runspace.RunspaceConfiguration, current).Run(commands, input);
                return results;
            }
            finally
            {
                error = new PipelineReader<object>(current.Errors);
            }
        }

        /// <summary>Stops a running Invoke (from another thread); the running cmdlet sees Stopping.</summary>
        public void Stop()
        {
            PipelineContext current = context;
            if (current != null)
                current.Stop();
        }

        public void Dispose()
        {
        }
    }

    public sealed class PipelineReader<T>
    {
        private readonly Queue<T> items;

        internal PipelineReader(IEnumerable<T> items)
        {
            this.items = new Queue<T>(items);
        }

        public int Count { get { return items.Count; } }

        public T Read()
        {
            return items.Count > 0 ? items.Dequeue() : default(T);
        }

        public Collection<T> ReadToEnd()
        {
            Collection<T> all = new Collection<T>();
            while (items.Count > 0)
                all.Add(items.Dequeue());
            return all;
        }
    }

    public sealed class CommandCollection : Collection<Command>
    {
        internal CommandCollection()
        {
        }

        public void Add(string command)
        {
            Add(new Command(command));
        }

        public void AddScript(string scriptContents)
        {
            Add(new Command(scriptContents, true));
        }
    }

    /// <summary>A cmdlet by name with its parameters, or (IsScript) a typed command line.</summary>
    public sealed class Command
    {
        private readonly CommandParameterCollection parameters = new CommandParameterCollection();

        public Command(string command) : this(command, false)
        {
        }

        public Command(string command, bool isScript)
        {
            if (command == null) throw new ArgumentNullException("command");
            CommandText = command;
            IsScript = isScript;
        }

        public string CommandText { get; private set; }
        public bool IsScript { get; private set; }
        public CommandParameterCollection Parameters { get { return parameters; } }

        public override string ToString() { return CommandText; }
    }

    public sealed class CommandParameter
    {
        public CommandParameter(string name) : this(name, null)
        {
        }

        public CommandParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public sealed class CommandParameterCollection : Collection<CommandParameter>
    {
        internal CommandParameterCollection()
        {
        }

        /// <summary>A switch parameter that is on.</summary>
        public void Add(string name)
        {
            Add(new CommandParameter(name, true));
        }

        public void Add(string name, object value)
        {
            Add(new CommandParameter(name, value));
        }
    }

    /// <summary>Runs a typed command line in a runspace and returns its output.</summary>
    public class RunspaceInvoke : IDisposable
    {
        private readonly Runspace runspace;
        private readonly bool ownsRunspace;

        public RunspaceInvoke()
        {
            runspace = RunspaceFactory.CreateRunspace();
            runspace.Open();
            ownsRunspace = true;
        }

        public RunspaceInvoke(RunspaceConfiguration runspaceConfiguration)
        {
            runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
            runspace.Open();
            ownsRunspace = true;
        }

        public RunspaceInvoke(Runspace runspace)
        {
            if (runspace == null) throw new ArgumentNullException("runspace");
            this.runspace = runspace;
        }

        public Collection<PSObject> Invoke(string script)
        {
            return Invoke(script, null);
        }

        public Collection<PSObject> Invoke(string script, IEnumerable input)
        {
            IList errors;
            return Invoke(script, input, out errors);
        }

        /// <summary>errors receives each non-terminating and statement-ending error (an ErrorRecord in a PSObject).</summary>
        public Collection<PSObject> Invoke(string script, IEnumerable input, out IList errors)
        {
            if (script == null) throw new ArgumentNullException("script");
            Pipeline pipeline = runspace.CreatePipeline(script);
            try
            {
                return pipeline.Invoke(input);
            }
            finally
            {
                errors = pipeline.Error.ReadToEnd();
            }
        }

        public void Dispose()
        {
            if (ownsRunspace)
                runspace.Dispose();
        }
    }

    public abstract class RunspaceConnectionInfo
    {
        internal RunspaceConnectionInfo()
        {
        }
    }

    /// <summary>Where a remote runspace would connect; the stand-in cannot open remote sessions.</summary>
    public sealed class WSManConnectionInfo : RunspaceConnectionInfo
    {
        public WSManConnectionInfo(Uri uri, string shellUri, PSCredential credential)
        {
            if (uri == null) throw new ArgumentNullException("uri");
            ConnectionUri = uri;
            ShellUri = shellUri;
            Credential = credential;
        }

        public Uri ConnectionUri { get; private set; }
        public string ShellUri { get; private set; }
        public PSCredential Credential { get; private set; }
    }

    public enum RunspacePoolState
    {
        BeforeOpen = 0,
        Opening = 1,
        Opened = 2,
        Closed = 3,
        Closing = 4,
        Broken = 5,
    }

    public sealed class RunspacePoolStateInfo
    {
        internal RunspacePoolStateInfo(RunspacePoolState state, Exception reason)
        {
            State = state;
            Reason = reason;
        }

        public RunspacePoolState State { get; private set; }
        public Exception Reason { get; private set; }
    }

    /// <summary>A pool of remote runspaces. Remote sessions are not part of the stand-in, so Open fails.</summary>
    public sealed class RunspacePool : IDisposable
    {
        private readonly RunspaceConnectionInfo connectionInfo;

        /// <summary>
        /// minRunspaces and maxRunspaces are ignored in this stub, while PowerShell uses them to
        /// size the pool.
        /// </summary>
        internal RunspacePool(int minRunspaces, int maxRunspaces, RunspaceConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
            RunspacePoolStateInfo = new RunspacePoolStateInfo(RunspacePoolState.BeforeOpen, null);
        }

        public RunspacePoolStateInfo RunspacePoolStateInfo { get; private set; }

        public void Open()
        {
            WSManConnectionInfo wsman = connectionInfo as WSManConnectionInfo;
            RuntimeException reason = new RuntimeException(string.Format(
                "Connecting to remote server {0} failed: remote sessions are not available in this PowerShell stand-in.",
                wsman != null ? wsman.ConnectionUri.ToString() : string.Empty));
            RunspacePoolStateInfo = new RunspacePoolStateInfo(RunspacePoolState.Broken, reason);
            throw reason;
        }

        public void Close()
        {
            RunspacePoolStateInfo = new RunspacePoolStateInfo(RunspacePoolState.Closed, null);
        }

        public void Dispose()
        {
            Close();
        }
    }
}

// Stand-in for the Windows PowerShell console (powershell.exe): loads a snap-in by name (or by the
// path of its .dll) into a runspace of the System.Management.Automation stand-in, then runs each
// command line given after it on the command line, or else each line typed at its prompt, and
// prints the objects and errors that come back.
//   mono PSShell.exe <snap-in name or .dll> ["command line" ...]
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Host;
using System.Management.Automation.Runspaces;

namespace PSShell
{
    internal static class Program
    {
        private static Pipeline running;

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: PSShell.exe <snap-in name or .dll> [\"command line\" ...]");
                return 2;
            }

            RunspaceConfiguration configuration = RunspaceConfiguration.Create();
            try
            {
                PSSnapInException warning;
                PSSnapInInfo info = configuration.AddPSSnapIn(args[0], out warning);
                if (warning != null)
                    Console.Error.WriteLine("WARNING: " + warning.Message);
                Console.Error.WriteLine("Snap-in loaded: " + info.Name);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ERROR: " + e.Message);
                return 1;
            }

            Runspace runspace = RunspaceFactory.CreateRunspace(new ConsoleHost(), configuration);
            runspace.Open();
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                Pipeline pipeline = running;
                if (pipeline != null)
                {
                    e.Cancel = true;
                    pipeline.Stop();
                }
            };

            bool failed = false;
            if (args.Length > 1)
            {
                for (int i = 1; i < args.Length; i++)
                    failed |= !RunLine(runspace, args[i]);
            }
            else
            {
                while (true)
                {
                    Console.Write("PS> ");
                    string line = Console.ReadLine();
                    if (line == null)
                        break;
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;
                    // PowerShell itself ends on the exit keyword but knows no quit; here either
                    // word ends the loop, in any case.
                    if (line.Equals("exit", StringComparison.OrdinalIgnoreCase) || line.Equals("quit", StringComparison.OrdinalIgnoreCase))
                        break;
                    failed = !RunLine(runspace, line);
                }
            }
            runspace.Close();
            return failed ? 1 : 0;
        }

        /// <summary>Runs one line; false when it gave an error.</summary>
        private static bool RunLine(Runspace runspace, string line)
        {
            Pipeline pipeline = runspace.CreatePipeline(line);
            running = pipeline;
            bool ok = true;
            try
            {
                Collection<PSObject> results = pipeline.Invoke();
                foreach (PSObject result in results)
                    Print(result);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ERROR: " + e.Message);
                ok = false;
            }
            finally
            {
                running = null;
            }
            foreach (object error in pipeline.Error.ReadToEnd())
            {
                PSObject wrapped = error as PSObject;
                ErrorRecord record = (wrapped != null ? wrapped.BaseObject : error) as ErrorRecord;
                Console.Error.WriteLine("ERROR: " + error);
                if (record != null)
                    Console.Error.WriteLine("    + " + record.CategoryInfo + "  FullyQualifiedErrorId : " + record.FullyQualifiedErrorId);
                ok = false;
            }
            return ok;
        }

        /// <summary>Simple values as text; other objects as a list of their properties.</summary>
        private static void Print(PSObject result)
        {
            object value = result.BaseObject;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime || value is Guid || value is TimeSpan)
            {
                Console.WriteLine(result.ToString());
                return;
            }
            // As PowerShell's formatter does, a collection written as one object shows its items.
            if (value is IEnumerable && !(value is IDictionary))
            {
                foreach (object item in (IEnumerable)value)
                    if (item != null)
                        Print(PSObject.AsPSObject(item));
                return;
            }
            // PowerShell's formatter uses the type's format data, or shows an object with at most
            // four properties as a table; here every object that is not a simple value or a
            // collection is listed property by property.
            bool any = false;
            int width = 0;
            foreach (PSPropertyInfo property in result.Properties)
                width = Math.Max(width, property.Name.Length);
            foreach (PSPropertyInfo property in result.Properties)
            {
                string text;
                try { text = Format(property.Value); }
                catch (Exception e) { text = "(" + e.Message + ")"; }
                Console.WriteLine(property.Name.PadRight(width) + " : " + text);
                any = true;
            }
            if (!any)
                Console.WriteLine(result.ToString());
            Console.WriteLine();
        }

        private static string Format(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is string)
                return (string)value;
            IEnumerable list = value as IEnumerable;
            if (list != null)
            {
                System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
                foreach (object item in list)
                    items.Add(item == null ? string.Empty : item.ToString());
                return "{" + string.Join(", ", items.ToArray()) + "}";
            }
            return value.ToString();
        }
    }

    /// <summary>The console as the runspace's host: prompts and verbose/debug/warning text.</summary>
    internal sealed class ConsoleHost : PSHost
    {
        private readonly ConsoleUI ui = new ConsoleUI();

        public override string Name { get { return "PSShell"; } }
        public override PSHostUserInterface UI { get { return ui; } }
    }

    internal sealed class ConsoleUI : PSHostUserInterface
    {
        public override string ReadLine() { return Console.ReadLine(); }
        public override void Write(string value) { Console.Write(value); }
        public override void WriteLine(string value) { Console.WriteLine(value); }
        public override void WriteErrorLine(string value) { Console.Error.WriteLine(value); }
        public override void WriteDebugLine(string message) { Console.WriteLine("DEBUG: " + message); }
        public override void WriteVerboseLine(string message) { Console.WriteLine("VERBOSE: " + message); }
        public override void WriteWarningLine(string message) { Console.WriteLine("WARNING: " + message); }
    }
}

// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): reads a typed command line in
// PowerShell's command syntax: statements split by ';' or new lines, commands by '|', each
// "verb-noun -Name value -Switch -Name:value -List a,b,'c d' ..." with '...' and "..." strings
// (backtick escapes), $true/$false/$null and (a,b) / @(a,b) lists.
using System;
using System.Collections.Generic;
using System.Text;

namespace System.Management.Automation
{
    internal sealed class CommandArgument
    {
        /// <summary>Null for a plain value (positional, or the value of the parameter before it).</summary>
        internal string ParameterName;
        /// <summary>True for -Name:value and for a value.</summary>
        internal bool HasValue;
        internal object Value;
        internal string Text;
    }

    internal sealed class CommandElement
    {
        internal string Name;
        internal readonly List<CommandArgument> Arguments = new List<CommandArgument>();
    }

    internal sealed class CommandLineParser
    {
        private readonly string text;
        private int pos;

        private CommandLineParser(string text)
        {
            this.text = text;
        }

        /// <summary>The statements of the line; each is a pipeline of one or more commands.</summary>
        internal static List<List<CommandElement>> Parse(string text)
        {
            return new CommandLineParser(text ?? string.Empty).ParseStatements();
        }

        private char Current { get { return pos < text.Length ? text[pos] : '\0'; } }
        private char Next { get { return pos + 1 < text.Length ? text[pos + 1] : '\0'; } }
        private bool AtEnd { get { return pos >= text.Length; } }

        private static bool IsStatementEnd(char c) { return c == ';' || c == '\n' || c == '\r'; }

        private ParseException Error(string message)
        {
            return new ParseException(string.Format("At char:{0} {1}", pos + 1, message));
        }

        private void SkipBlanks()
        {
            while (!AtEnd)
            {
                char c = Current;
                if (c == ' ' || c == '\t')
                    pos++;
                else if (c == '`' && (Next == '\n' || Next == '\r'))
                {
                    pos++;
                    while (Current == '\r' || Current == '\n') pos++;
                }
                else if (c == '#')
                {
                    while (!AtEnd && Current != '\n' && Current != '\r') pos++;
                }
                else
                    break;
            }
        }

        private List<List<CommandElement>> ParseStatements()
        {
            List<List<CommandElement>> statements = new List<List<CommandElement>>();
            while (true)
            {
                SkipBlanks();
                if (AtEnd)
                    break;
                if (IsStatementEnd(Current))
                {
                    pos++;
                    continue;
                }
                List<CommandElement> pipeline = new List<CommandElement>();
                while (true)
                {
                    pipeline.Add(ParseCommand());
                    SkipBlanks();
                    if (Current == '|')
                    {
                        pos++;
                        SkipBlanks();
                        if (AtEnd || IsStatementEnd(Current) || Current == '|')
                            throw Error("An empty pipe element is not allowed.");
                        continue;
                    }
                    break;
                }
                statements.Add(pipeline);
            }
            return statements;
        }

        private CommandElement ParseCommand()
        {
            SkipBlanks();
            if (Current == '&')
            {
                pos++;
                SkipBlanks();
            }
            CommandElement element = new CommandElement();
            object name = ParsePrimary();
            if (!(name is string) || ((string)name).Length == 0)
                throw Error("Expected a command name.");
            element.Name = (string)name;
            while (true)
            {
                SkipBlanks();
                if (AtEnd || IsStatementEnd(Current) || Current == '|')
                    break;
                if (Current == ')')
                    throw Error("Unexpected token ')'.");
                if (Current == '-' && (char.IsLetter(Next) || Next == '_' || Next == '?'))
                {
                    pos++;
                    int start = pos;
                    while (!AtEnd && (char.IsLetterOrDigit(Current) || Current == '_' || Current == '?'))
                        pos++;
                    CommandArgument parameter = new CommandArgument();
                    parameter.ParameterName = text.Substring(start, pos - start);
                    parameter.Text = "-" + parameter.ParameterName;
                    if (Current == ':')
                    {
                        pos++;
                        SkipBlanks();
                        if (AtEnd || IsStatementEnd(Current) || Current == '|')
                            throw Error(string.Format("Missing an argument for parameter '{0}'.", parameter.ParameterName));
                        parameter.HasValue = true;
                        int valueStart = pos;
                        parameter.Value = ParseValueList();
                        parameter.Text += ":" + text.Substring(valueStart, pos - valueStart);
                    }
                    element.Arguments.Add(parameter);
                }
                else
                {
                    CommandArgument value = new CommandArgument();
                    int valueStart = pos;
                    value.HasValue = true;
                    value.Value = ParseValueList();
                    value.Text = text.Substring(valueStart, pos - valueStart);
                    element.Arguments.Add(value);
                }
            }
            return element;
        }

        /// <summary>A value, or values separated by commas (an object[]).</summary>
        private object ParseValueList()
        {
            object first = ParsePrimary();
            SkipBlanks();
            if (Current != ',')
                return first;
            List<object> values = new List<object>();
            values.Add(first);
            while (Current == ',')
            {
                pos++;
                SkipBlanks();
                if (AtEnd || IsStatementEnd(Current) || Current == '|' || Current == ')')
                    throw Error("Missing expression after ','.");
                values.Add(ParsePrimary());
                SkipBlanks();
            }
            return values.ToArray();
        }

        private object ParsePrimary()
        {
            char c = Current;
            if (c == '{')
                throw Error("Script blocks are not supported by this PowerShell stand-in.");
            if (c == '$' && (char.IsLetter(Next) || Next == '_'))
            {
                pos++;
                int start = pos;
                while (!AtEnd && (char.IsLetterOrDigit(Current) || Current == '_'))
                    pos++;
                string variable = text.Substring(start, pos - start);
                if (variable.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
                if (variable.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
                // No other variables exist in the stand-in; like an unset variable they are $null.
                return null;
            }
            // Parentheses here hold only a comma list of words, strings and $true/$false/$null.
            // Real PowerShell evaluates any expression or pipeline inside ( ) and @( ), but in
            // this stub (1+2) or (get-date) come back as plain strings.
            if (c == '(' || (c == '@' && Next == '('))
            {
                pos += c == '@' ? 2 : 1;
                SkipBlanks();
                object inner;
                if (Current == ')')
                    inner = new object[0];
                else
                {
                    inner = ParseValueList();
                    if (c == '@' && !(inner is object[]))
                        inner = new object[] { inner };
                }
                SkipBlanks();
                if (Current != ')')
                    throw Error("Missing closing ')' in expression.");
                pos++;
                return inner;
            }
            // Every bare word, numbers included, comes back as a string in this stub. Real
            // PowerShell passes numeric arguments such as 5 or 0x10 as numbers.
            return ParseWord();
        }

        /// <summary>A bare word or quoted string; adjacent parts join ("a"'b'c is abc).</summary>
        private string ParseWord()
        {
            StringBuilder word = new StringBuilder();
            bool any = false;
            while (!AtEnd)
            {
                char c = Current;
                if (c == '\'')
                {
                    pos++;
                    while (true)
                    {
                        if (AtEnd) throw Error("The string is missing the terminator: '.");
                        if (Current == '\'')
                        {
                            if (Next == '\'') { word.Append('\''); pos += 2; continue; }
                            pos++;
                            break;
                        }
                        word.Append(Current);
                        pos++;
                    }
                    any = true;
                }
                else if (c == '"')
                {
                    pos++;
                    while (true)
                    {
                        if (AtEnd) throw Error("The string is missing the terminator: \".");
                        char d = Current;
                        if (d == '`' && pos + 1 < text.Length)
                        {
                            word.Append(Escape(Next));
                            pos += 2;
                            continue;
                        }
                        // Double-quoted text is kept literally in this stub. Real PowerShell
                        // expands $name variables and $(...) subexpressions inside double quotes.
                        if (d == '"')
                        {
                            if (Next == '"') { word.Append('"'); pos += 2; continue; }
                            pos++;
                            break;
                        }
                        word.Append(d);
                        pos++;
                    }
                    any = true;
                }
                else if (c == '`' && pos + 1 < text.Length)
                {
                    word.Append(Escape(Next));
                    pos += 2;
                    any = true;
                }
                else if (c == ' ' || c == '\t' || IsStatementEnd(c) || c == '|' || c == ',' || c == ')' || c == '(' || c == '{' || c == '}')
                    break;
                else
                {
                    word.Append(c);
                    pos++;
                    any = true;
                }
            }
            if (!any)
                throw Error(string.Format("Unexpected token '{0}'.", Current));
            return word.ToString();
        }

        private static char Escape(char c)
        {
            switch (c)
            {
                case '0': return '\0';
                case 'a': return '\a';
                case 'b': return '\b';
                case 'f': return '\f';
                case 'n': return '\n';
                case 'r': return '\r';
                case 't': return '\t';
                case 'v': return '\v';
                default: return c;
            }
        }
    }
}

// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): the attributes that declare
// cmdlets and their parameters, and the standard verb names.
using System;

namespace System.Management.Automation
{
    /// <summary>Marks a Cmdlet class; the command is typed as verb-noun.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CmdletAttribute : Attribute
    {
        public CmdletAttribute(string verbName, string nounName)
        {
            if (string.IsNullOrEmpty(verbName)) throw new ArgumentNullException("verbName");
            if (string.IsNullOrEmpty(nounName)) throw new ArgumentNullException("nounName");
            VerbName = verbName;
            NounName = nounName;
        }

        public string VerbName { get; private set; }
        public string NounName { get; private set; }
        public bool SupportsShouldProcess { get; set; }
        public string DefaultParameterSetName { get; set; }
    }

    /// <summary>Marks a property or field of a cmdlet as a parameter.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class ParameterAttribute : Attribute
    {
        public const string AllParameterSets = "__AllParameterSets";

        public ParameterAttribute()
        {
            Position = int.MinValue;
            ParameterSetName = AllParameterSets;
        }

        public bool Mandatory { get; set; }
        public int Position { get; set; }
        public string ParameterSetName { get; set; }
        public bool ValueFromPipeline { get; set; }
        public bool ValueFromPipelineByPropertyName { get; set; }
        public bool ValueFromRemainingArguments { get; set; }
        public string HelpMessage { get; set; }
    }

    /// <summary>Other names a parameter can be typed by.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AliasAttribute : Attribute
    {
        public AliasAttribute(params string[] aliasNames)
        {
            AliasNames = aliasNames ?? new string[0];
        }

        public System.Collections.Generic.IList<string> AliasNames { get; private set; }
    }

    /// <summary>The bound value may not be null, an empty string or an empty collection.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValidateNotNullOrEmptyAttribute : Attribute
    {
        /// <summary>
        /// Throws ParameterBindingException itself; PowerShell's attribute throws
        /// ValidationMetadataException, which the binder then reports as a
        /// ParameterBindingValidationException.
        /// </summary>
        internal void Validate(string parameterName, object value)
        {
            bool empty = value == null || (value is string && ((string)value).Length == 0);
            if (!empty && !(value is string) && value is System.Collections.IEnumerable)
            {
                empty = true;
                foreach (object element in (System.Collections.IEnumerable)value)
                {
                    if (element == null || (element is string && ((string)element).Length == 0))
                        throw new ParameterBindingException(string.Format(
                            "Cannot validate argument on parameter '{0}'. The argument is null, empty, or an element of the argument collection contains a null value.", parameterName));
                    empty = false;
                }
            }
            if (empty)
                throw new ParameterBindingException(string.Format(
                    "Cannot validate argument on parameter '{0}'. The argument is null or empty. Supply an argument that is not null or empty and then try the command again.", parameterName));
        }
    }

    /// <summary>
    /// Holds only Get, and VerbsData below only Import; PowerShell's classes list every standard
    /// verb of their group, such as Set, New and Remove in VerbsCommon.
    /// </summary>
    public static class VerbsCommon
    {
        public const string Get = "Get";
    }

    public static class VerbsData
    {
        public const string Import = "Import";
    }
}

// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): what the engine reads off a
// cmdlet class: its [Cmdlet] attribute and its [Parameter]/[Alias]/[ValidateNotNullOrEmpty]
// properties and fields, plus the common parameters every cmdlet takes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace System.Management.Automation
{
    internal enum CommonParameter
    {
        None, Verbose, Debug, ErrorAction, WarningAction, ErrorVariable, WarningVariable, OutVariable, OutBuffer, WhatIf, Confirm,
    }

    internal sealed class ParameterMetadata
    {
        internal string Name;
        internal string[] Aliases = new string[0];
        internal Type Type;
        internal MemberInfo Member;
        internal CommonParameter Common;
        internal readonly List<ParameterAttribute> Attributes = new List<ParameterAttribute>();
        internal ValidateNotNullOrEmptyAttribute NotNullOrEmpty;

        internal bool IsSwitch { get { return Type == typeof(SwitchParameter); } }

        internal int Position
        {
            get
            {
                int position = int.MinValue;
                foreach (ParameterAttribute attribute in Attributes)
                    if (attribute.Position >= 0 && (position < 0 || attribute.Position < position))
                        position = attribute.Position;
                return position;
            }
        }

        internal bool FromPipeline { get { return Attributes.Exists(a => a.ValueFromPipeline); } }
        internal bool FromPipelineByPropertyName { get { return Attributes.Exists(a => a.ValueFromPipelineByPropertyName); } }
        internal bool FromRemainingArguments { get { return Attributes.Exists(a => a.ValueFromRemainingArguments); } }

        internal bool InSet(string set)
        {
            return Attributes.Exists(a => a.ParameterSetName == ParameterAttribute.AllParameterSets || a.ParameterSetName == set);
        }

        internal bool MandatoryIn(string set)
        {
            return Attributes.Exists(a => a.Mandatory && (a.ParameterSetName == ParameterAttribute.AllParameterSets || a.ParameterSetName == set));
        }

        internal bool Matches(string typed)
        {
            if (string.Equals(Name, typed, StringComparison.OrdinalIgnoreCase))
                return true;
            return Array.Exists(Aliases, alias => string.Equals(alias, typed, StringComparison.OrdinalIgnoreCase));
        }

        internal void SetValue(Cmdlet cmdlet, object value)
        {
            if (NotNullOrEmpty != null)
                NotNullOrEmpty.Validate(Name, value);
            try
            {
                PropertyInfo property = Member as PropertyInfo;
                if (property != null)
                    property.SetValue(cmdlet, value, null);
                else
                    ((FieldInfo)Member).SetValue(cmdlet, value);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                throw new ParameterBindingException(string.Format("Cannot bind parameter '{0}'. {1}", Name, inner.Message), inner);
            }
        }
    }

    internal sealed class CommandMetadata
    {
        private static readonly Dictionary<Type, CommandMetadata> cache = new Dictionary<Type, CommandMetadata>();

        internal Type Type;
        internal string Name;
        internal bool SupportsShouldProcess;
        internal string DefaultParameterSetName;
        internal readonly List<ParameterMetadata> Parameters = new List<ParameterMetadata>();

        internal static CommandMetadata Get(Type type)
        {
            lock (cache)
            {
                CommandMetadata metadata;
                if (!cache.TryGetValue(type, out metadata))
                {
                    metadata = new CommandMetadata(type);
                    cache[type] = metadata;
                }
                return metadata;
            }
        }

        private CommandMetadata(Type type)
        {
            Type = type;
            CmdletAttribute cmdlet = (CmdletAttribute)Attribute.GetCustomAttribute(type, typeof(CmdletAttribute));
            Name = cmdlet != null ? cmdlet.VerbName + "-" + cmdlet.NounName : type.Name;
            SupportsShouldProcess = cmdlet != null && cmdlet.SupportsShouldProcess;
            DefaultParameterSetName = cmdlet != null ? cmdlet.DefaultParameterSetName : null;

            List<MemberInfo> members = new List<MemberInfo>();
            members.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance));
            members.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            foreach (MemberInfo member in members)
            {
                object[] attributes = member.GetCustomAttributes(typeof(ParameterAttribute), true);
                if (attributes.Length == 0)
                    continue;
                ParameterMetadata parameter = new ParameterMetadata();
                parameter.Name = member.Name;
                parameter.Member = member;
                parameter.Type = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
                foreach (ParameterAttribute attribute in attributes)
                    parameter.Attributes.Add(attribute);
                AliasAttribute alias = (AliasAttribute)Attribute.GetCustomAttribute(member, typeof(AliasAttribute));
                if (alias != null)
                    parameter.Aliases = new List<string>(alias.AliasNames).ToArray();
                // Of the validation attributes, only ValidateNotNullOrEmpty is read. Real
                // PowerShell also enforces others on a parameter, such as ValidateSet,
                // ValidateRange or ValidateNotNull, which this stub ignores.
                parameter.NotNullOrEmpty = (ValidateNotNullOrEmptyAttribute)Attribute.GetCustomAttribute(member, typeof(ValidateNotNullOrEmptyAttribute));
                if (Parameters.Exists(p => p.Name.Equals(parameter.Name, StringComparison.OrdinalIgnoreCase)))
                    continue;
                Parameters.Add(parameter);
            }

            AddCommon(CommonParameter.Verbose, typeof(SwitchParameter), "vb");
            AddCommon(CommonParameter.Debug, typeof(SwitchParameter), "db");
            AddCommon(CommonParameter.ErrorAction, typeof(ActionPreference), "ea");
            AddCommon(CommonParameter.WarningAction, typeof(ActionPreference), "wa");
            AddCommon(CommonParameter.ErrorVariable, typeof(string), "ev");
            AddCommon(CommonParameter.WarningVariable, typeof(string), "wv");
            AddCommon(CommonParameter.OutVariable, typeof(string), "ov");
            AddCommon(CommonParameter.OutBuffer, typeof(int), "ob");
            if (SupportsShouldProcess)
            {
                AddCommon(CommonParameter.WhatIf, typeof(SwitchParameter), "wi");
                AddCommon(CommonParameter.Confirm, typeof(SwitchParameter), "cf");
            }
        }

        private void AddCommon(CommonParameter common, Type type, string alias)
        {
            // Real PowerShell rejects a cmdlet that declares a parameter with a common parameter's
            // name, reporting it as defined multiple times. This stub instead keeps the cmdlet's
            // own parameter and silently drops the common one.
            string name = common.ToString();
            // A cmdlet's own parameter of the same name wins.
            if (Parameters.Exists(p => p.Matches(name)))
                return;
            ParameterMetadata parameter = new ParameterMetadata();
            parameter.Name = name;
            parameter.Aliases = new string[] { alias };
            parameter.Type = type;
            parameter.Common = common;
            ParameterAttribute attribute = new ParameterAttribute();
            parameter.Attributes.Add(attribute);
            Parameters.Add(parameter);
        }

        /// <summary>By exact name or alias, else by a unique prefix of a name (case-insensitive).</summary>
        internal ParameterMetadata Find(string typed)
        {
            ParameterMetadata exact = Parameters.Find(p => p.Matches(typed));
            if (exact != null)
                return exact;
            List<ParameterMetadata> prefixed = Parameters.FindAll(p => p.Name.StartsWith(typed, StringComparison.OrdinalIgnoreCase));
            if (prefixed.Count == 0)
                prefixed = Parameters.FindAll(p => Array.Exists(p.Aliases, a => a.StartsWith(typed, StringComparison.OrdinalIgnoreCase)));
            if (prefixed.Count == 1)
                return prefixed[0];
            if (prefixed.Count == 0)
                throw new ParameterBindingException(string.Format("A parameter cannot be found that matches parameter name '{0}'.", typed));
            throw new ParameterBindingException(string.Format("Parameter cannot be processed because the parameter name '{0}' is ambiguous. Possible matches include: {1}.",
                typed, string.Join(" ", prefixed.ConvertAll(p => "-" + p.Name).ToArray())));
        }
    }
}

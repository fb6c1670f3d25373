// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): converts typed values to the
// type of the parameter they bind to (strings, numbers, bool, SwitchParameter, enums, DateTime,
// arrays, List<T>, Nullable and anything with a TypeConverter, a string constructor or a Parse method).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Management.Automation
{
    internal static class ArgumentConverter
    {
        internal static object Convert(object value, Type type)
        {
            if (type == typeof(PSObject))
                return value == null ? null : PSObject.AsPSObject(value);
            PSObject wrapped = value as PSObject;
            if (wrapped != null)
                value = wrapped.BaseObject;
            if (type == typeof(object))
                return value;

            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
                return value == null ? null : Convert(value, underlying);

            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;

            if (type == typeof(SwitchParameter))
                return new SwitchParameter(ToBool(value));
            if (type == typeof(bool))
                return ToBool(value);

            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (type.IsArray || list)
            {
                Type elementType = list ? type.GetGenericArguments()[0] : type.GetElementType();
                List<object> items = new List<object>();
                if (value is IEnumerable && !(value is string))
                {
                    foreach (object item in (IEnumerable)value)
                        items.Add(item);
                }
                else
                    items.Add(value);
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(Convert(items[i], elementType), i);
                return list ? Activator.CreateInstance(type, array) : array;
            }

            if (value is IEnumerable && !(value is string))
            {
                List<object> items = new List<object>();
                foreach (object item in (IEnumerable)value)
                    items.Add(item);
                if (items.Count == 1)
                    return Convert(items[0], type);
                if (type != typeof(string))
                    throw new InvalidCastException("Cannot convert a list of values to a single value.");
                List<string> texts = items.ConvertAll(item => (string)Convert(item, typeof(string)));
                return string.Join(" ", texts.ToArray());
            }

            if (type == typeof(string))
            {
                if (value is bool)
                    return (bool)value ? "True" : "False";
                IFormattable formattable = value as IFormattable;
                return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
            }

            string text = value as string;
            if (type.IsEnum)
            {
                if (text == null)
                    return Enum.ToObject(type, value);
                object parsed = Enum.Parse(type, text.Trim(), true);
                if (!Attribute.IsDefined(type, typeof(FlagsAttribute)) && !Enum.IsDefined(type, parsed))
                    throw new InvalidCastException(string.Format("The possible enumeration values are \"{0}\".",
                        string.Join(", ", Enum.GetNames(type))));
                return parsed;
            }
            if (type == typeof(DateTime) && text != null)
            {
                DateTime time;
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                    return time;
                return DateTime.Parse(text, CultureInfo.CurrentCulture);
            }
            if ((type.IsPrimitive || type == typeof(decimal)) && value is IConvertible)
            {
                if (text != null && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    return System.Convert.ChangeType(long.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }

            TypeConverter converter = TypeDescriptor.GetConverter(type);
            if (converter != null && converter.CanConvertFrom(value.GetType()))
                return converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
            ConstructorInfo constructor = type.GetConstructor(new Type[] { value.GetType() });
            if (constructor != null)
                return constructor.Invoke(new object[] { value });
            if (text != null)
            {
                MethodInfo parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
                if (parse != null)
                    return parse.Invoke(null, new object[] { text });
            }
            throw new InvalidCastException(string.Format("No conversion from {0} to {1}.", value.GetType().FullName, type.FullName));
        }

        internal static bool ToBool(object value)
        {
            PSObject wrapped = value as PSObject;
            if (wrapped != null)
                value = wrapped.BaseObject;
            if (value == null) return false;
            if (value is bool) return (bool)value;
            if (value is SwitchParameter) return ((SwitchParameter)value).IsPresent;
            string text = value as string;
            // Strings such as "true", "$False", "1" or "0" are accepted here for Boolean and
            // switch targets alike; PowerShell's binder rejects a string bound to a Boolean
            // parameter with the error below, since $true and $false reach it already evaluated.
            if (text != null)
            {
                text = text.Trim();
                if (text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("$true", StringComparison.OrdinalIgnoreCase) || text == "1")
                    return true;
                if (text.Equals("false", StringComparison.OrdinalIgnoreCase) || text.Equals("$false", StringComparison.OrdinalIgnoreCase) || text == "0")
                    return false;
            }
            else if (value.GetType().IsPrimitive && value is IConvertible)
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            throw new InvalidCastException("Boolean parameters accept only Boolean values and numbers, such as $True, $False, 1 or 0.");
        }
    }
}

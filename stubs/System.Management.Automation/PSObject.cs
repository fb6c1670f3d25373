// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): PSObject wraps each object a
// command returns and shows the public properties and fields of the wrapped object as its members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace System.Management.Automation
{
    public class PSObject
    {
        private readonly object baseObject;
        private PSMemberInfoCollection<PSPropertyInfo> properties;
        private PSMemberInfoCollection<PSMemberInfo> members;

        public PSObject()
        {
            baseObject = this;
        }

        public PSObject(object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            PSObject wrapped = obj as PSObject;
            baseObject = wrapped != null ? wrapped.baseObject : obj;
        }

        public static PSObject AsPSObject(object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return obj as PSObject ?? new PSObject(obj);
        }

        public object BaseObject { get { return baseObject; } }

        public PSMemberInfoCollection<PSPropertyInfo> Properties
        {
            get
            {
                if (properties == null)
                    properties = new PSMemberInfoCollection<PSPropertyInfo>(ReadProperties());
                return properties;
            }
        }

        public PSMemberInfoCollection<PSMemberInfo> Members
        {
            get
            {
                if (members == null)
                {
                    // Members here holds only the adapted properties and fields, while
                    // PowerShell's PSObject also lists the methods of the wrapped object.
                    List<PSMemberInfo> list = new List<PSMemberInfo>();
                    foreach (PSPropertyInfo property in Properties)
                        list.Add(property);
                    members = new PSMemberInfoCollection<PSMemberInfo>(list);
                }
                return members;
            }
        }

        private List<PSPropertyInfo> ReadProperties()
        {
            List<PSPropertyInfo> list = new List<PSPropertyInfo>();
            if (ReferenceEquals(baseObject, this))
                return list;
            Type type = baseObject.GetType();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.CanRead)
                    list.Add(new PSAdaptedProperty(baseObject, property.Name, property.PropertyType, delegate(object o) { return property.GetValue(o, null); }));
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                list.Add(new PSAdaptedProperty(baseObject, field.Name, field.FieldType, field.GetValue));
            return list;
        }

        public override string ToString()
        {
            if (ReferenceEquals(baseObject, this))
                return string.Empty;
            return baseObject.ToString();
        }

        public override bool Equals(object obj)
        {
            PSObject other = obj as PSObject;
            return Equals(baseObject, other != null ? other.baseObject : obj);
        }

        public override int GetHashCode() { return baseObject.GetHashCode(); }
    }

    /// <summary>Kinds of members; the stand-in shows an object's properties and fields as Property.</summary>
    [Flags]
    public enum PSMemberTypes
    {
        Property = 4,
    }

    public abstract class PSMemberInfo
    {
        public string Name { get; protected set; }
        public abstract PSMemberTypes MemberType { get; }
        public abstract object Value { get; set; }
        public abstract string TypeNameOfValue { get; }

        public override string ToString() { return TypeNameOfValue + " " + Name; }
    }

    public abstract class PSPropertyInfo : PSMemberInfo
    {
        public override PSMemberTypes MemberType { get { return PSMemberTypes.Property; } }
    }

    internal sealed class PSAdaptedProperty : PSPropertyInfo
    {
        private readonly object instance;
        private readonly Type type;
        private readonly Func<object, object> getter;

        internal PSAdaptedProperty(object instance, string name, Type type, Func<object, object> getter)
        {
            this.instance = instance;
            this.type = type;
            this.getter = getter;
            Name = name;
        }

        public override object Value
        {
            get
            {
                try { return getter(instance); }
                catch (TargetInvocationException e) { throw new GetValueInvocationException(Name, e.InnerException ?? e); }
            }
            // Every property is read-only in this stub, even a writable property or field of the
            // wrapped object, which PowerShell's adapted property would set.
            set { throw new PSInvalidOperationException(string.Format("'{0}' is a ReadOnly property.", Name)); }
        }

        public override string TypeNameOfValue { get { return type.FullName; } }
    }

    /// <summary>Reading a property of the wrapped object threw.</summary>
    [Serializable]
    public class GetValueInvocationException : RuntimeException
    {
        internal GetValueInvocationException(string name, Exception inner)
            : base(string.Format("Exception getting \"{0}\": \"{1}\"", name, inner.Message), inner) { }
    }

    /// <summary>Members by name (case-insensitive; a missing name gives null) or in order.</summary>
    public class PSMemberInfoCollection<T> : IEnumerable<T> where T : PSMemberInfo
    {
        private readonly List<T> items;

        internal PSMemberInfoCollection(List<T> items)
        {
            this.items = items;
        }

        public T this[string name]
        {
            get
            {
                if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
                foreach (T item in items)
                    if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                        return item;
                return null;
            }
        }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}

// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): a parameter that is on when
// it is typed (-Name) and off otherwise (or when typed as -Name:$false).
using System;

namespace System.Management.Automation
{
    public struct SwitchParameter
    {
        private bool isPresent;

        public SwitchParameter(bool isPresent)
        {
            this.isPresent = isPresent;
        }

        public bool IsPresent { get { return isPresent; } }

        public static SwitchParameter Present { get { return new SwitchParameter(true); } }

        public bool ToBool() { return isPresent; }

        public static implicit operator bool(SwitchParameter switchParameter) { return switchParameter.isPresent; }
        public static implicit operator SwitchParameter(bool value) { return new SwitchParameter(value); }

        public static bool operator ==(SwitchParameter first, SwitchParameter second) { return first.isPresent == second.isPresent; }
        public static bool operator !=(SwitchParameter first, SwitchParameter second) { return first.isPresent != second.isPresent; }
        public static bool operator ==(SwitchParameter first, bool second) { return first.isPresent == second; }
        public static bool operator !=(SwitchParameter first, bool second) { return first.isPresent != second; }
        public static bool operator ==(bool first, SwitchParameter second) { return first == second.isPresent; }
        public static bool operator !=(bool first, SwitchParameter second) { return first != second.isPresent; }

        public override bool Equals(object obj)
        {
            if (obj is bool) return isPresent == (bool)obj;
            if (obj is SwitchParameter) return isPresent == ((SwitchParameter)obj).isPresent;
            return false;
        }

        public override int GetHashCode() { return isPresent.GetHashCode(); }

        public override string ToString() { return isPresent.ToString(); }
    }
}

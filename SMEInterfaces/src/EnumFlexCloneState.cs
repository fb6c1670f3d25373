/*
 * Maps each FlexClone outcome to a fixed display string. GetDescription switches on the value and
 * returns "FlexClone Unknown" for any integer cast to the enum that is not one of the five
 * members.
 */
using System;

namespace SMEInterfaces
{
    /// <summary>
    /// The members have no explicit values, so they number 0 to 4 in order, and an unset field of
    /// this type reads as FlexCloneState_Success.
    /// </summary>
    public enum EnumFlexCloneState
    {
        FlexCloneState_Success,
        FlexCloneState_NoLicense,
        FlexCloneState_InvalidVolume,
        FlexCloneState_FilerVersion,
        FlexCloneState_AggrNoSpace
    }
    public static class EnumFlexCloneStateHelper
    {
        public static string GetDescription(EnumFlexCloneState flexCloneState)
        {
            switch (flexCloneState)
            {
                case EnumFlexCloneState.FlexCloneState_Success:
                    return "FlexClone Success";
                case EnumFlexCloneState.FlexCloneState_NoLicense:
                    return "FlexClone NoLicense";
                case EnumFlexCloneState.FlexCloneState_InvalidVolume:
                    return "FlexClone InvalidVolume";
                case EnumFlexCloneState.FlexCloneState_FilerVersion:
                    return "FlexClone Invalid Filer Version";
                case EnumFlexCloneState.FlexCloneState_AggrNoSpace:
                    return "FlexClone AggrNoSpace";
                // This branch is reached only by out-of-range values such as
                // (EnumFlexCloneState)7.
                default:
                    return "FlexClone Unknown";

            }
        }
    }
}

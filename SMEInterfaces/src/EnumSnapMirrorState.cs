/*
 * Maps each SnapMirror relationship state to a short display string through one switch in
 * GetDescription.
 */
namespace SMEInterfaces
{
    public enum EnumSnapMirrorState
    {
        /// <summary>
        /// SnapMirrorState_Unknown is 0, so a field of this type that was never assigned reads as
        /// Unknown.
        /// </summary>
        SnapMirrorState_Unknown,
        SnapMirrorState_Uninitialized,
        SnapMirrorState_SnapMirrored,
        SnapMirrorState_BrokenOff,
        SnapMirrorState_Quiesced,
        SnapMirrorState_Source
    }
    public static class EnumSnapMirrorStateHelper
    {
        public static string GetDescription(EnumSnapMirrorState snapMirrorState)
        {
            switch (snapMirrorState)
            {
                case EnumSnapMirrorState.SnapMirrorState_Uninitialized:
                    return "Uninitialized";
                case EnumSnapMirrorState.SnapMirrorState_BrokenOff:
                    return "BrokenOff";
                case EnumSnapMirrorState.SnapMirrorState_Quiesced:
                    return "Quiesced";
                case EnumSnapMirrorState.SnapMirrorState_SnapMirrored:
                    return "SnapMirrored";
                case EnumSnapMirrorState.SnapMirrorState_Source:
                    return "Source";
                // SnapMirrorState_Unknown has no case of its own and lands here, along with any
                // out-of-range integer cast to the enum.
                default:
                    return "Unknown";
            }
        }
    }
}

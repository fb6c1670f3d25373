using System;
using System.Runtime.InteropServices;

namespace SMEUISnapin
{
    /// <summary>
    /// Layouts are sequential so that they match the native structures this COM interface passes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct OLECMD
    {
        public uint cmdID;
        public uint cmdf;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct OLECMDTEXT
    {
        public uint cmdtextf;
        public uint cwActual;
        public uint cwBuf;
        /// <summary>
        /// The field is a single char, marshalled as one 16-bit character; fields and marshalling
        /// must stay in step with the native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public char rgwz;
    }

    [ComImportAttribute()]
    [GuidAttribute("b722bccb-4e68-101b-a2bc-00aa00404770")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleCommandTarget
    {
        /// <summary>
        /// SizeParamIndex = 1 makes cCmds the length of prgCmds when marshalling.
        /// </summary>
        void QueryStatus(
            ref System.Guid pguidCmdGroup,
            uint cCmds,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
            OLECMD[] prgCmds,
            ref OLECMDTEXT CmdText);

        void Exec(
            ref System.Guid pguidCmdGroup,
            uint nCmdId,
            uint nCmdExecOpt,
            ref object pvaIn,
            ref object pvaOut);
    }
}

/*
 * Exposes Windows path functions from shlwapi.dll and GetVolumePathName from kernel32.dll through
 * P/Invoke, mostly as direct extern declarations on StringBuilder. Native calls that return a
 * pointer into their input are declared privately as char* and wrapped. The wrapper pins a
 * character buffer, calls the native function, and copies the result into a new StringBuilder
 * while the buffer is still pinned. The other two classes hold argument strings for external
 * commands.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace SMBCCommonLib
{
    public class SMBCHelpers
    {
        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern bool PathIsUNCW([In] StringBuilder lpszPath);

        /// <summary>
        /// Pins the string's characters, and the native call returns a pointer to the extension
        /// inside them. The copy is made inside the fixed block, where that pointer is valid:
        /// "a\b.txt" yields ".txt", and a name with no extension yields an empty string.
        /// </summary>
        public unsafe static StringBuilder PathFindExtensionW([In] StringBuilder lpszPath)
        {
            fixed (char* p = lpszPath.ToString())
            {
                return new StringBuilder(new string(PathFindExtensionPtr(p)));
            }
        }

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "PathFindExtensionW")]
        private unsafe static extern char* PathFindExtensionPtr(char* lpszPath);

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern bool PathAppendW([In, Out] StringBuilder lpszPath, [In] StringBuilder pszMore);

        /// <summary>
        /// Works on a zero-filled copy made by ToBuffer, since the native call edits in place.
        /// lpszPath is then refilled with the text up to the first null, so "C:\dir\" becomes
        /// "C:\dir". The return value is copied from the pointer the native call hands back, or is
        /// null if that pointer is null.
        /// </summary>
        public unsafe static StringBuilder PathRemoveBackslashW([In, Out] StringBuilder lpszPath)
        {
            char[] buf = ToBuffer(lpszPath);
            fixed (char* p = buf)
            {
                char* r = PathRemoveBackslashPtr(p);
                lpszPath.Length = 0;
                lpszPath.Append(new string(p));
                return r == null ? null : new StringBuilder(new string(r));
            }
        }

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "PathRemoveBackslashW")]
        private unsafe static extern char* PathRemoveBackslashPtr(char* lpszPath);

        /// <summary>
        /// Allocates Capacity + 2 chars. Because Capacity is at least Length, the chars after the
        /// copied text are zero, which gives a null terminator plus spare room for a native call
        /// that appends a character. For example, Length 6 and Capacity 16 give 18 chars, with
        /// positions 6 to 17 zero.
        /// </summary>
        private static char[] ToBuffer(StringBuilder sb)
        {
            char[] buf = new char[sb.Capacity + 2];
            sb.CopyTo(0, buf, 0, sb.Length);
            return buf;
        }

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern bool PathIsDirectoryW([In] StringBuilder lpszPath);

        /// <summary>
        /// Same pattern as PathRemoveBackslashW. The spare zeros from ToBuffer leave room for the
        /// appended backslash, so "C:\dir" comes back in lpszPath as "C:\dir\".
        /// </summary>
        public unsafe static StringBuilder PathAddBackslashW([In, Out] StringBuilder lpszPath)
        {
            char[] buf = ToBuffer(lpszPath);
            fixed (char* p = buf)
            {
                char* r = PathAddBackslashPtr(p);
                lpszPath.Length = 0;
                lpszPath.Append(new string(p));
                return r == null ? null : new StringBuilder(new string(r));
            }
        }

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "PathAddBackslashW")]
        private unsafe static extern char* PathAddBackslashPtr(char* lpszPath);

        /// <summary>
        /// cchFullyQualifiedPath must not exceed the capacity of the output StringBuilder, since
        /// the native call writes up to that many characters into it.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern bool PathSearchAndQualifyW([In] StringBuilder lpszPath, [Out] StringBuilder lpszFullyQualifiedPath, [In]uint cchFullyQualifiedPath);

        [DllImport("Kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern bool GetVolumePathName([In] StringBuilder lpszFileName, [Out] StringBuilder lpszVolumePathName, [In] uint cchBufferLength);

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern bool PathIsRootW([In] StringBuilder pszPath);

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern int PathGetDriveNumberW([In] StringBuilder pszPath);

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern bool PathRemoveFileSpecW([In, Out] StringBuilder pszPath);

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern void PathRemoveExtensionW([In, Out] StringBuilder pszPath);

        /// <summary>
        /// Same pinned-pointer pattern as PathFindExtensionW; "C:\dir\file.txt" yields "file.txt".
        /// </summary>
        public unsafe static StringBuilder PathFindFileNameW([In] StringBuilder pszPath)
        {
            fixed (char* p = pszPath.ToString())
            {
                return new StringBuilder(new string(PathFindFileNamePtr(p)));
            }
        }

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "PathFindFileNameW")]
        private unsafe static extern char* PathFindFileNamePtr(char* pszPath);

        [DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public unsafe static extern void PathStripPathW([In, Out] StringBuilder pszPath);

        public static string _mount_vol_args = "/r";
    }

    public class SMBCActiveDirectoryHelper
    {
        public static string _pop3 = "pop3";
        public static string _imap4 = "imap4";
        /// <summary>
        /// Format templates whose {0} is filled by string.Format with a name; _net_clear and
        /// _net_set differ only in setting RequireKerberos to 0 or 1.
        /// </summary>
        public static string _dsmod_args = "computer {0} -reset";
        public static string _net_clear = "res \"{0}\" /priv RequireKerberos=0";
        public static string _net_set = "res \"{0}\" /priv RequireKerberos=1";
        public static string _cluster = "cluster.exe";
    }

    public class SMBCDNSHelper
    {
        public static string _flushdns = "/flushdns";
    }
}

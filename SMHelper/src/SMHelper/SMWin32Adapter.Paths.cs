/*
 * Mimics the Win32 shell path functions on StringBuilder paths. Two private scanners find where
 * the last component and its extension start, and the public helpers build on them and on each
 * other: appending adds a backslash, file-spec removal falls back to backslash removal, and
 * backslash removal defers to the root test. Builders passed by ref are changed in place, not
 * replaced. Both '\' and '/' end a component, but backslash is the only one added, trimmed from
 * the end, or recognised in roots and UNC prefixes.
 */
using System;
using System.IO;
using System.Text;

namespace SMHelper
{
	/// <summary>
	/// Path helpers with the behaviour of the Win32 shell path functions of the same names,
	/// working on backslash paths.
	/// </summary>
	public partial class SMWin32Adapter
	{
		private static bool IsSeparator(char c)
		{
			return c == '\\' || c == '/';
		}

		// Index where the last path component starts.
		private static int FileNameStart(string path)
		{
			int i = path.Length;
			// A ':' also ends the scan, so "C:a.txt" gives 2 and "C:\dir\a.txt" gives 7.
			while (i > 0 && !IsSeparator(path[i - 1]) && path[i - 1] != ':')
				i--;
			return i;
		}

		// Index of the extension's '.' in the last component, or -1.
		private static int ExtensionStart(string path)
		{
			int start = FileNameStart(path);
			int dot = path.LastIndexOf('.');
			// A dot before the last component, or one followed by a space, is no extension:
			// "dir.x\file" and "a.b c" both give -1.
			if (dot < start || path.IndexOf(' ', dot) >= 0)
				return -1;
			return dot;
		}

		public static bool _PathIsUNC(StringBuilder lpszPath)
		{
			string path = lpszPath.ToString();
			return path.Length >= 2 && path[0] == '\\' && path[1] == '\\';
		}

		public static StringBuilder _PathFindExtension(StringBuilder lpszPath)
		{
			string path = lpszPath.ToString();
			int dot = ExtensionStart(path);
			return new StringBuilder(dot < 0 ? String.Empty : path.Substring(dot));
		}

		public static bool _PathAppend(ref StringBuilder lpszPath, StringBuilder pszMore)
		{
			string more = pszMore.ToString();
			// A more part that starts with a backslash is still appended under the path.
			while (more.Length > 0 && IsSeparator(more[0]) && !(more.Length > 1 && IsSeparator(more[1])))
				more = more.Substring(1);
			// An empty path or an empty remainder gets no backslash, so appending to "" yields
			// just the remainder.
			if (lpszPath.Length > 0 && more.Length > 0)
				_PathAddBackslash(ref lpszPath);
			lpszPath.Append(more);
			return true;
		}

		public static void _PathRemoveBackslash(ref StringBuilder lpszPath)
		{
			int len = lpszPath.Length;
			// Roots keep their backslash: "C:\" stays as it is, while "C:\dir\" becomes "C:\dir".
			if (len > 0 && lpszPath[len - 1] == '\\' && !_PathIsRoot(lpszPath))
				lpszPath.Length = len - 1;
		}

		public static bool _PathIsDirectory(StringBuilder lpszPath)
		{
			return Directory.Exists(lpszPath.ToString());
		}

		public static void _PathAddBackslash(ref StringBuilder lpszPath)
		{
			int len = lpszPath.Length;
			if (len > 0 && lpszPath[len - 1] != '\\')
				lpszPath.Append('\\');
		}

		public static bool _PathSearchAndQualify(StringBuilder lpszPath, out StringBuilder lpszFullyQualifiedPath, UInt32 cchFullyQualifiedPath)
		{
			lpszFullyQualifiedPath = new StringBuilder();
			try
			{
				// The buffer needs room for the terminator, so a 10-character full path needs a
				// count of at least 11. On either failure the out builder is left empty.
				string full = Path.GetFullPath(lpszPath.ToString());
				// The buffer must hold the path and its terminating null.
				if ((uint)full.Length + 1 > cchFullyQualifiedPath)
					return false;
				lpszFullyQualifiedPath.Append(full);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool _PathIsRoot(StringBuilder pszPath)
		{
			string path = pszPath.ToString();
			if (path == "\\")
				return true;
			// "C:\"
			if (path.Length == 3 && Char.IsLetter(path[0]) && path[1] == ':' && path[2] == '\\')
				return true;
			// "\\server", "\\server\share" and "\\server\share\"
			if (_PathIsUNC(pszPath))
			{
				string rest = path.Substring(2);
				if (rest.EndsWith("\\"))
					rest = rest.Substring(0, rest.Length - 1);
				string[] parts = rest.Split('\\');
				// "\\server\share\" leaves "server\share", which has two parts and is a root.
				// "\\server\share\dir" (three parts), a bare "\\" and a doubled inner backslash
				// (an empty part) are not roots.
				return rest.Length > 0 && parts.Length <= 2 && Array.IndexOf(parts, String.Empty) < 0;
			}
			return false;
		}

		public static int _PathGetDriveNumber(StringBuilder pszPath)
		{
			string path = pszPath.ToString();
			if (path.Length >= 2 && path[1] == ':')
			{
				// Case is ignored: "c:\x" gives 2.
				char letter = Char.ToUpperInvariant(path[0]);
				if (letter >= 'A' && letter <= 'Z')
					return letter - 'A';
			}
			return -1;
		}

		public static bool _PathRemoveFileSpec(ref StringBuilder pszPath)
		{
			string path = pszPath.ToString();
			int start = FileNameStart(path);
			// For "C:\dir\" only the trailing backslash goes and true is returned. For the root
			// "C:\" nothing changes and false is returned.
			if (start >= path.Length)
			{
				// Nothing after the last separator: only a trailing backslash may go.
				int before = pszPath.Length;
				_PathRemoveBackslash(ref pszPath);
				return pszPath.Length != before;
			}
			int cut = start;
			// Keep the backslash of a root ("C:\", "\") but drop any other one.
			if (cut > 0 && path[cut - 1] == '\\')
			{
				// "C:\dir\file" becomes "C:\dir", while "C:\file" becomes "C:\" and "\file"
				// becomes "\".
				bool rootSlash = cut == 1 || (cut == 3 && path[1] == ':');
				if (!rootSlash)
					cut--;
			}
			pszPath.Length = cut;
			return true;
		}

		public static void _PathRemoveExtension(ref StringBuilder pszPath)
		{
			int dot = ExtensionStart(pszPath.ToString());
			if (dot >= 0)
				pszPath.Length = dot;
		}

		public static StringBuilder _PathFindFileName(StringBuilder pszPath)
		{
			string path = pszPath.ToString();
			// Trailing backslashes are skipped to find the start but kept in the result: "C:\dir\"
			// gives "dir\". A path made only of backslashes comes back whole.
			string trimmed = path.TrimEnd('\\');
			if (trimmed.Length == 0)
				return new StringBuilder(path);
			int start = FileNameStart(trimmed);
			return new StringBuilder(path.Substring(start));
		}

		public static void _PathStripPath(ref StringBuilder pszPath)
		{
			// The name must be read before the builder is cleared, since it comes from the same
			// builder's contents.
			StringBuilder name = _PathFindFileName(pszPath);
			pszPath.Length = 0;
			pszPath.Append(name.ToString());
		}
	}
}

/*
 * Resolves Windows file paths and demands code access security file permissions on them. Demand
 * turns a path into its full form and demands the requested access on it. The DemandSpecial and
 * DemandIfSpecial overloads first split off a trailing colon suffix, demand only on the part
 * before it, and rejoin the two. GetLongPath expands short names through the Win32 GetLongPathName
 * call and returns the input whenever that call fails.
 */
namespace WebAlvetor.ABCpdf8.Internal {
	
	using System;
	using System.IO;
	using System.Security.Permissions;
	using System.Runtime.InteropServices;
    using System.Security;

    internal static class XPath {

        // Kernel32: See http://msdn.microsoft.com/library/en-us/fileio/fs/getlongpathname.asp
        [SuppressUnmanagedCodeSecurity, DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetLongPathName")]
        private static extern uint GetLongPathName(string inShortName, System.Text.StringBuilder inLongBuff, uint inLongSize);

        /// <summary>
        /// The assert lets path resolution go ahead without the caller holding path-discovery
        /// permission. If resolution still raises a security or too-long error, the input path is
        /// returned unchanged.
        /// </summary>
        [FileIOPermission(SecurityAction.Assert, AllFiles = FileIOPermissionAccess.PathDiscovery)]
        public static string GetFullPath(string path) {
            try {
                return Path.GetFullPath(path);
            } catch (SecurityException) {
            } catch (PathTooLongException) {
            }
            return path;    // Can happen in PT
        }

        /// <summary>
        /// The ref argument is replaced by the full path even when access is NoAccess, in which
        /// case nothing is demanded.
        /// </summary>
        public static void Demand(FileIOPermissionAccess access, ref string path) {
            string fullPath = GetFullPath(path);
            if (access != FileIOPermissionAccess.NoAccess) {
                new FileIOPermission(access, fullPath).Demand();
            }
            path = fullPath;
        }

		private static bool DemandSpecial(FileIOPermissionAccess access, ref string path, bool specialOnly) {
			// [<drive>:][\][<path>\][<filename>]
			int slashPos = path.LastIndexOfAny(new char[]{ ':', '\\' });
            // A path is special only when the last ':' or '\' is a colon past index 2. In
            // "C:\a\b.dll:x" the colon is at index 10, so "C:\a\b.dll" is demanded and ":x" is
            // appended back. The drive colon at index 1 of "C:b.dll" does not count.
            if (slashPos <= 2 || path[slashPos] != ':') {
				// With specialOnly set, an ordinary path is only made full and no permission is
				// demanded.
				if (specialOnly) {
					path = GetFullPath(path);
				} else {
					Demand(access, ref path);
				}
                return false;
            }
            // This is a special csc.exe-style path
            string sSlashPath = path.Substring(0, slashPos);
            Demand(access, ref sSlashPath);
            path = sSlashPath+path.Substring(slashPos);
            return true;
        }

        public static bool DemandSpecial(FileIOPermissionAccess access, ref string path) {
            return DemandSpecial(access, ref path, false);
        }

        // Same as DemandSpecial, but only demands for special paths
        public static bool DemandIfSpecial(FileIOPermissionAccess access, ref string path) {
            return DemandSpecial(access, ref path, true);
        }

        public static bool DemandIfSpecial(FileMode mode, FileAccess access, ref string path) {
            // [<drive>:][\][<path>\][<filename>]
            int slashPos = path.LastIndexOfAny(new char[] { ':', '\\' });
            if (slashPos <= 2 || path[slashPos] != ':') {
                path = GetFullPath(path);
                return false;
            }
            FileIOPermissionAccess sAccess = FileIOPermissionAccess.NoAccess;
            // Maps the open mode to a permission. Append demands only Append. Creating modes
            // demand Write, plus Read unless access is Write alone, so Create with ReadWrite
            // demands both. Open modes follow access. Any other mode stays NoAccess, so only the
            // path is resolved.
            switch (mode) {
                case FileMode.Append:
                    sAccess = FileIOPermissionAccess.Append;
                    break;
                case FileMode.Create:
                case FileMode.CreateNew:
                case FileMode.Truncate:
                    sAccess = FileIOPermissionAccess.Write;
                    if (access != FileAccess.Write) {
                        sAccess |= FileIOPermissionAccess.Read;
                    }
                    break;
                case FileMode.Open:
                case FileMode.OpenOrCreate:
                    switch (access) {
                        case FileAccess.Read:
                            sAccess = FileIOPermissionAccess.Read;
                            break;
                        case FileAccess.Write:
                            sAccess = FileIOPermissionAccess.Write;
                            break;
                        default:
                            sAccess = FileIOPermissionAccess.Read | FileIOPermissionAccess.Write;
                            break;
                    }
                    break;
            }
            // This is a special csc.exe-style path
            string sSlashPath = path.Substring(0, slashPos);
            Demand(sAccess, ref sSlashPath);
            path = sSlashPath + path.Substring(slashPos);
            return true;
        }

        public static string GetLongPath(string inShortPath) {
            // See http://msdn.microsoft.com/library/en-us/fileio/fs/getlongpathname.asp
            // We pass one-extra to ensure that we are notified of truncation
            // Don't use FileIOPermission; all paths processed should already
            // have been validated and converted to long paths
            System.Text.StringBuilder longBuffer = new System.Text.StringBuilder(Math.Max(512, inShortPath.Length + 1));
            uint longSize = (uint)longBuffer.Capacity;
            uint result = GetLongPathName(inShortPath, longBuffer, longSize);
            if (result <= 0) {
                return inShortPath; // An error, like ERROR_FILE_NOT_FOUND
            }
            // A result larger than the buffer is the size the long name needs, so the buffer is
            // grown to that size and the call is repeated once.
            if (result > longSize) {
                longSize = (uint)longBuffer.EnsureCapacity((int)result);
                result = GetLongPathName(inShortPath, longBuffer, longSize);
                if (result <= 0 || result > longSize) {
                    // Multithreaded filesystem changes?
                    // Lets take the defensive approach
                    return inShortPath;
                }
            }
            return longBuffer.ToString();
        }
    }
}

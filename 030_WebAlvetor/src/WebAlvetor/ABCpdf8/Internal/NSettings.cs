/*
 * Exposes a native library's engine lifecycle, license, logging, directory and IE-compatibility
 * calls as static members, each a thin forwarder to a pair of P/Invoke imports in the nested class
 * N. On every call, each member checks Product.Uses32Bit and calls either the _32 import, bound to
 * the 32-bit library, or the _64 import, bound to the 64-bit library; both use the same native
 * entry point name. Fifteen members pass ManagedInvoke.Data as the first native argument, so they
 * read or write native state reached through that one pointer. The other eight (Version, the three
 * CoreEngine members and the four IE members) do not. No member validates, caches or converts
 * anything beyond what the marshaler does.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// Static, with no fields of its own: the only shared inputs are Product.Uses32Bit and
	/// ManagedInvoke.Data, both read fresh on every call, so a change to either takes effect on the
	/// next call.
	/// </summary>
	internal static class NSettings
	{
		/// <summary>
		/// Passes no handle argument, unlike the license and logging members, and returns the
		/// native int as it is.
		/// </summary>
		public static int Version
		{
			// The getter makes a native call each time it is read; nothing is stored, so reading
			// it twice crosses into native code twice.
			get
			{
				// The branch matters because P/Invoke binds each extern lazily on its first call,
				// so only the library for the chosen bitness is ever loaded. A process cannot load
				// a library built for the other bitness, so calling the wrong import would fail at
				// load time rather than return a value.
				if (Product.Uses32Bit)
					return N.get_Version_32();
				// The 64-bit import is taken whenever Uses32Bit is false; there is no third case
				// and no check that the 64-bit library exists.
				return N.get_Version_64();
			}
		}

        /// <summary>
        /// Hands both structs to the native side by reference, and the imports mark them [In], so
        /// they are input to the native call. The returned IntPtr comes back unchanged; its type
        /// matches the invoke parameter that FinalizeCoreEngine and the other imports take.
        /// </summary>
        public static IntPtr InitializeCoreEngine(int appDomainId, ref ManagedMethodList methodList, ref StructSizeList structSizeList)
        {
            // Passing the caller's variables on by ref keeps the wrapper from taking copies of the
            // structs; the import receives the caller's variables themselves.
            if (Product.Uses32Bit)
                return N.InitializeCoreEngine_32(appDomainId, ref methodList, ref structSizeList);
            // Same call with the 64-bit library; the struct layouts must suit whichever bitness is
            // loaded, since pointer-sized members change size between the two.
            return N.InitializeCoreEngine_64(appDomainId, ref methodList, ref structSizeList);
        }

        /// <summary>
        /// Takes the pointer as an explicit argument instead of reading ManagedInvoke.Data, so the
        /// caller chooses which pointer is passed along with the app-domain id.
        /// </summary>
        public static void FinalizeCoreEngine(int appDomainId, IntPtr invoke)
        {
            // Both branches return nothing; any failure inside the native call is not reported
            // back through this method.
            if (Product.Uses32Bit)
                N.FinalizeCoreEngine_32(appDomainId, invoke);
            else
                N.FinalizeCoreEngine_64(appDomainId, invoke);
        }

        /// <summary>
        /// Passes only the app-domain id, with no pointer, unlike FinalizeCoreEngine.
        /// </summary>
        public static void DestructCoreEngine(int appDomainId)
        {
            // Like the other void members, this uses an if/else rather than an early return,
            // because neither branch has a value to return.
            if (Product.Uses32Bit)
                N.DestructCoreEngine_32(appDomainId);
            else
                N.DestructCoreEngine_64(appDomainId);
        }

        /// <summary>
        /// The native side returns a BSTR. The return MarshalAs(UnmanagedType.BStr) on the import
        /// makes the marshaler build the managed string and free the BSTR, so nothing has to be
        /// released here.
        /// </summary>
        public static string get_License()
		{
			// ManagedInvoke.Data is read at the moment of the call, so whatever pointer it holds
			// then is what the native getter sees.
			if (Product.Uses32Bit)
                return N.get_License_32(ManagedInvoke.Data);
            // A null BSTR from the native side comes back as a null string, and the result is
            // returned without any null check.
            return N.get_License_64(ManagedInvoke.Data);
		}

        /// <summary>
        /// CharSet.Unicode on the import sends val as a null-terminated UTF-16 pointer. A null
        /// string goes across as a null pointer, and this wrapper leaves any check of that to the
        /// native side.
        /// </summary>
        public static void put_License(string val)
		{
			// Writes through the same ManagedInvoke.Data pointer that get_License reads, which is
			// what lets the pair act as one setting.
			if (Product.Uses32Bit)
                N.put_License_32(ManagedInvoke.Data, val);
            else
                N.put_License_64(ManagedInvoke.Data, val);
		}

		/// <summary>
		/// Read-only: this class has no put_Licensee, so the value can only change through the
		/// native side, for example after a license call.
		/// </summary>
		public static string get_Licensee()
		{
			// The BSTR result is converted and freed by the marshaler, as in get_License.
			if (Product.Uses32Bit)
                return N.get_Licensee_32(ManagedInvoke.Data);
            return N.get_Licensee_64(ManagedInvoke.Data);
		}

        /// <summary>
        /// Returned as a raw int; this class maps the values to no enum, so their meaning is
        /// defined only by the native side.
        /// </summary>
        public static int LicenseType
		{
			get
			{
				// Both branches pass the same ManagedInvoke.Data pointer, so the answer depends on
				// which handle is current.
				if (Product.Uses32Bit)
                    return N.get_LicenseType_32(ManagedInvoke.Data);
                return N.get_LicenseType_64(ManagedInvoke.Data);
			}
		}


        /// <summary>
        /// Uses the default P/Invoke bool marshalling, a 4-byte Win32 BOOL, in both directions: any
        /// nonzero native value reads as true, and true is sent as a nonzero value.
        /// </summary>
        public static bool LogErrors
        {
            // Each read calls into native code; nothing is cached, so a value changed on the
            // native side shows up on the next read.
            get
            {
                if (Product.Uses32Bit)
                    return N.get_LogErrors_32(ManagedInvoke.Data);
                return N.get_LogErrors_64(ManagedInvoke.Data);
            }
            // No change check: every assignment makes a native call, even when the value is
            // already set.
            set
            {
                // The setter writes through ManagedInvoke.Data, the same pointer the getter reads,
                // so a set followed by a get reaches the same native setting.
                if (Product.Uses32Bit)
                    N.put_LogErrors_32(ManagedInvoke.Data, value);
                else
                    N.put_LogErrors_64(ManagedInvoke.Data, value);
            }
        }

        /// <summary>
        /// Sends message as a UTF-16 pointer, with no formatting or length limit applied here.
        /// </summary>
        public static void LogEvent(string message)
        {
            // Forwards to the native logger through the current ManagedInvoke.Data pointer; the
            // method gives the caller no result.
            if (Product.Uses32Bit)
                N.LogEvent_32(ManagedInvoke.Data, message);
            else
                N.LogEvent_64(ManagedInvoke.Data, message);
        }
        /// <summary>
        /// Read-only string, marshalled from a BSTR like get_License; nothing is parsed or compared
        /// here, so callers get the raw text.
        /// </summary>
        public static string QuickTimeVersion
        {
            get
            {
                // Like the other getters, this makes a fresh native call on each read.
                if (Product.Uses32Bit)
                    return N.QuickTimeVersion_32(ManagedInvoke.Data);
                return N.QuickTimeVersion_64(ManagedInvoke.Data);
            }
        }
        /// <summary>
        /// Reads the directory setting that put_ColorProfileDirectory writes through the same
        /// handle; the BSTR result is freed by the marshaler.
        /// </summary>
        public static string get_ColorProfileDirectory()
		{
			if (Product.Uses32Bit)
                return N.get_ColorProfileDirectory_32(ManagedInvoke.Data);
            return N.get_ColorProfileDirectory_64(ManagedInvoke.Data);
		}

        /// <summary>
        /// Passes val through unchanged. This code does not check that the path exists, trim it or
        /// normalise its separators.
        /// </summary>
        public static void put_ColorProfileDirectory(string val)
		{
			// A null val reaches the native side as a null pointer; what that means is decided
			// there.
			if (Product.Uses32Bit)
                N.put_ColorProfileDirectory_32(ManagedInvoke.Data, val);
            else
                N.put_ColorProfileDirectory_64(ManagedInvoke.Data, val);
		}
        /// <summary>
        /// Returns the native int unchanged. The values are not interpreted here, so callers must
        /// compare them against whatever the native side defines.
        /// </summary>
        public static int Register()
		{
			// Uses the current ManagedInvoke.Data pointer, so the call acts on that pointer's
			// license state.
			if (Product.Uses32Bit)
                return N.Register_32(ManagedInvoke.Data);
            return N.Register_64(ManagedInvoke.Data);
		}

        /// <summary>
        /// Read-only BSTR result, converted and freed by the marshaler; this class has no setter
        /// for it.
        /// </summary>
        public static string get_Key()
		{
			if (Product.Uses32Bit)
                return N.get_Key_32(ManagedInvoke.Data);
            return N.get_Key_64(ManagedInvoke.Data);
		}

        /// <summary>
        /// Returns the native temporary-directory string as is; this code neither creates the
        /// directory nor checks it.
        /// </summary>
        public static string get_TempDir()
		{
			// The value comes from the native side through ManagedInvoke.Data, not from
			// System.IO.Path.GetTempPath.
			if (Product.Uses32Bit)
                return N.get_TempDir_32(ManagedInvoke.Data);
            return N.get_TempDir_64(ManagedInvoke.Data);
		}

        /// <summary>
        /// Sends license as UTF-16 and permanent as a 4-byte BOOL. The bool result is the native
        /// BOOL converted by the default rule, so any nonzero value means true.
        /// </summary>
        public static bool InstallLicense(string license, bool permanent)
		{
			// Both branches pass the arguments in the same order, handle first, matching the
			// import signature; reordering them would send the wrong values across.
			if (Product.Uses32Bit)
                return N.InstallLicense_32(ManagedInvoke.Data, license, permanent);
            return N.InstallLicense_64(ManagedInvoke.Data, license, permanent);
		}

        /// <summary>
        /// Same shape as InstallLicense but without the permanent flag; the bool result comes
        /// straight from the native side.
        /// </summary>
        public static bool InstallTrialLicense(string license)
		{
			if (Product.Uses32Bit)
                return N.InstallTrialLicense_32(ManagedInvoke.Data, license);
            return N.InstallTrialLicense_64(ManagedInvoke.Data, license);
		}

        /// <summary>
        /// Each call asks the native side again, so the answer can change after InstallLicense,
        /// InstallTrialLicense or put_License.
        /// </summary>
        public static bool get_LicenseValid()
		{
			// The BOOL comes back through default bool marshalling: zero is false and any other
			// value is true.
			if (Product.Uses32Bit)
                return N.get_LicenseValid_32(ManagedInvoke.Data);
            return N.get_LicenseValid_64(ManagedInvoke.Data);
		}

		#region IE

		/// <summary>
		/// The four IE members take no ManagedInvoke.Data handle and report through an out IntPtr
		/// err instead. The pointer is handed to the caller as is, and this class neither reads nor
		/// frees it. Their imports omit SetLastError, so Marshal.GetLastWin32Error after these
		/// calls does not reflect them.
		/// </summary>
		public static void ActivateIECompatibility(out IntPtr err)
		{
			// An out parameter must be assigned on every path; each branch assigns err through the
			// import's own out argument, so the method compiles without a default value.
			if (Product.Uses32Bit)
				N.ActivateIECompatibility_32(out err);
			else
				N.ActivateIECompatibility_64(out err);
		}

        /// <summary>
        /// Returns the native BOOL and also hands back err; both come from a single native call.
        /// </summary>
        public static bool CanActivateIECompatibility(out IntPtr err)
        {
            // As with every member here, the bitness choice is made per call, not once at startup.
            if (Product.Uses32Bit)
                return N.CanActivateIECompatibility_32(out err);
            return N.CanActivateIECompatibility_64(out err);
        }

        /// <summary>
        /// Returns a native pointer of the kind ReleaseIE9GdiRegistryHack takes as its hack
        /// argument, so the two methods are used as a pair around the work that needs it.
        /// </summary>
        public static IntPtr NewIE9GdiRegistryHack(out IntPtr err)
        {
            // The wrapper's name spells Gdi while the imports spell GDI; only the EntryPoint
            // string has to match the native export.
            if (Product.Uses32Bit)
                return N.NewIE9GDIRegistryHack_32(out err);
            return N.NewIE9GDIRegistryHack_64(out err);
        }

        /// <summary>
        /// The imports return a bool, but this wrapper returns void and discards it, so err is the
        /// only output a caller gets.
        /// </summary>
        public static void ReleaseIE9GdiRegistryHack(IntPtr hack, out IntPtr err)
        {
            // hack is passed through unchanged; this code does not check it for IntPtr.Zero before
            // the native call.
            if (Product.Uses32Bit)
                N.ReleaseIE9GDIRegistryHack_32(hack, out err);
            else
                N.ReleaseIE9GDIRegistryHack_64(hack, out err);
        }


        #endregion

        /// <summary>
        /// Holds the raw imports, one per native entry point and bitness, and is private so only
        /// the bitness-checking wrappers above can reach them. SuppressUnmanagedCodeSecurity skips
        /// the security stack walk that code access security would otherwise do before each
        /// unmanaged call. All imports use Cdecl, so the caller pops the arguments, and
        /// ExactSpelling, so the entry point is looked up exactly as written without A or W
        /// suffixes.
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
		private static class N
		{
			#region DLLImport Declarations
			/// <summary>
			///		Import of NSettings_get_Version (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_Version", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern int get_Version_32();
			
			/// <summary>
			///		Import of NSettings_get_Version (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_Version", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern int get_Version_64();

			/// <summary>
            ///		Import of NSettings_InitializeCoreEngine (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_InitializeCoreEngine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern IntPtr InitializeCoreEngine_32(int appDomainId, [In] ref ManagedMethodList methodList, [In] ref StructSizeList structSizeList);

			/// <summary>
            ///		Import of NSettings_InitializeCoreEngine (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_InitializeCoreEngine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern IntPtr InitializeCoreEngine_64(int appDomainId, [In] ref ManagedMethodList methodList, [In] ref StructSizeList structSizeList);

			/// <summary>
            ///		Import of NSettings_FinalizeCoreEngine (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_FinalizeCoreEngine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void FinalizeCoreEngine_32(int appDomainId, IntPtr invoke);

			/// <summary>
            ///		Import of NSettings_FinalizeCoreEngine (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_FinalizeCoreEngine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void FinalizeCoreEngine_64(int appDomainId, IntPtr invoke);

			/// <summary>
            ///		Import of NSettings_DestructCoreEngine (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_DestructCoreEngine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void DestructCoreEngine_32(int appDomainId);

			/// <summary>
            ///		Import of NSettings_DestructCoreEngine (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_DestructCoreEngine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void DestructCoreEngine_64(int appDomainId);

			/// <summary>
			///		Import of NSettings_get_License (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_License", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_License_32(IntPtr invoke);
			
			/// <summary>
			///		Import of NSettings_get_License (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_License", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_License_64(IntPtr invoke);

			/// <summary>
			///		Import of NSettings_put_License (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_put_License", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void put_License_32(IntPtr invoke, string val);
			
			/// <summary>
			///		Import of NSettings_put_License (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_put_License", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void put_License_64(IntPtr invoke, string val);

			/// <summary>
			///		Import of NSettings_get_Licensee (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_Licensee", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_Licensee_32(IntPtr invoke);
			
			/// <summary>
			///		Import of NSettings_get_Licensee (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_Licensee", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_Licensee_64(IntPtr invoke);

			/// <summary>
			///		Import of NSettings_get_LicenseType (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_LicenseType", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern int get_LicenseType_32(IntPtr invoke);
			
			/// <summary>
			///		Import of NSettings_get_LicenseType (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_LicenseType", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern int get_LicenseType_64(IntPtr invoke);

            /// <summary>
            ///		Import of NSettings_get_LogErrors (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_LogErrors", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern bool get_LogErrors_32(IntPtr invoke);

            /// <summary>
            ///		Import of NSettings_get_LogErrors (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_LogErrors", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern bool get_LogErrors_64(IntPtr invoke);
            
            /// <summary>
			///		Import of NSettings_put_LogErrors (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_put_LogErrors", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern void put_LogErrors_32(IntPtr invoke, bool val);
			
			/// <summary>
			///		Import of NSettings_put_LogErrors (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_put_LogErrors", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void put_LogErrors_64(IntPtr invoke, bool val);

            /// <summary>
            ///		Import of NSettings_LogEvent (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_LogEvent", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void LogEvent_32(IntPtr invoke, string message);

            /// <summary>
            ///		Import of NSettings_LogEvent (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_LogEvent", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void LogEvent_64(IntPtr invoke, string message);
            /// <summary>
            ///		Import of NSettings_QuickTimeVersion (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_QuickTimeVersion", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string QuickTimeVersion_32(IntPtr invoke);

            /// <summary>
            ///		Import of NSettings_QuickTimeVersion (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_QuickTimeVersion", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string QuickTimeVersion_64(IntPtr invoke);
            /// <summary>
            ///		Import of NSettings_get_ColorProfileDirectory (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_ColorProfileDirectory", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_ColorProfileDirectory_32(IntPtr invoke);

            /// <summary>
            ///		Import of NSettings_get_ColorProfileDirectory (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_ColorProfileDirectory", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_ColorProfileDirectory_64(IntPtr invoke);

            /// <summary>
            ///		Import of NSettings_put_ColorProfileDirectory (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_put_ColorProfileDirectory", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void put_ColorProfileDirectory_32(IntPtr invoke, string val);

            /// <summary>
            ///		Import of NSettings_put_ColorProfileDirectory (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_put_ColorProfileDirectory", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void put_ColorProfileDirectory_64(IntPtr invoke, string val);
            /// <summary>
            ///		Import of NSettings_Register (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_Register", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern int Register_32(IntPtr invoke);
			
			/// <summary>
            ///		Import of NSettings_Register (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_Register", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern int Register_64(IntPtr invoke);

			/// <summary>
            ///		Import of NSettings_get_Key (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_Key", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_Key_32(IntPtr invoke);
			
			/// <summary>
            ///		Import of NSettings_get_Key (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_Key", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_Key_64(IntPtr invoke);

			/// <summary>
            ///		Import of NSettings_get_TempDir (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_TempDir", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_TempDir_32(IntPtr invoke);

			/// <summary>
            ///		Import of NSettings_get_TempDir (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_TempDir", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_TempDir_64(IntPtr invoke);
			
			/// <summary>
			///		Import of NSettings_InstallLicense (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_InstallLicense", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern bool InstallLicense_32(IntPtr invoke, string license, bool permanent);
			
			/// <summary>
			///		Import of NSettings_InstallLicense (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_InstallLicense", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern bool InstallLicense_64(IntPtr invoke, string license, bool permanent);

            /// <summary>
            ///		Import of NSettings_InstallTrialLicense (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_InstallTrialLicense", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern bool InstallTrialLicense_32(IntPtr invoke, string license);
			
			/// <summary>
            ///		Import of NSettings_InstallTrialLicense (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_InstallTrialLicense", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern bool InstallTrialLicense_64(IntPtr invoke, string license);

			/// <summary>
			///		Import of NSettings_get_LicenseValid (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_get_LicenseValid", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern bool get_LicenseValid_32(IntPtr invoke);
			
			/// <summary>
			///		Import of NSettings_get_LicenseValid (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_get_LicenseValid", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
			public static extern bool get_LicenseValid_64(IntPtr invoke);

			// IE

			/// <summary>
			///		Import of NSettings_ActivateIECompatibility (32-bit)
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_ActivateIECompatibility", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
			public static extern void ActivateIECompatibility_32(out IntPtr err);

			/// <summary>
			///		Import of NSettings_ActivateIECompatibility (64-bit)
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_ActivateIECompatibility", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
			public static extern void ActivateIECompatibility_64(out IntPtr err);

            /// <summary>
            ///		Import of NSettings_CanActivateIECompatibility (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_CanActivateIECompatibility", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern bool CanActivateIECompatibility_32(out IntPtr err);

            /// <summary>
            ///		Import of NSettings_CanActivateIECompatibility (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_CanActivateIECompatibility", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern bool CanActivateIECompatibility_64(out IntPtr err);

            /// <summary>
            ///		Import of NSettings_NewIE9GDIRegistryHack (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_NewIE9GDIRegistryHack", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern IntPtr NewIE9GDIRegistryHack_32(out IntPtr err);

            /// <summary>
            ///		Import of NSettings_NewIE9GDIRegistryHack (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_NewIE9GDIRegistryHack", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern IntPtr NewIE9GDIRegistryHack_64(out IntPtr err);

            /// <summary>
            ///		Import of NSettings_ReleaseIE9GDIRegistryHack (32-bit)
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSettings_ReleaseIE9GDIRegistryHack", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern bool ReleaseIE9GDIRegistryHack_32(IntPtr hack, out IntPtr err);

            /// <summary>
            ///		Import of NSettings_ReleaseIE9GDIRegistryHack (64-bit)
            /// </summary>
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSettings_ReleaseIE9GDIRegistryHack", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern bool ReleaseIE9GDIRegistryHack_64(IntPtr hack, out IntPtr err);
			#endregion
		}
	}
}

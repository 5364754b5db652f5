[global::System.Security.SecuritySafeCritical]
internal static partial class LicenseBridge
{
	/// <summary>
	/// Returns the version integer reported by the native library's NSettings_get_Version export.
	/// It needs no engine handle and does not call AtomHandles.GetCoreEngine(), so it reaches the
	/// native side without touching the core engine.
	/// </summary>
	public static int GetVersion()
	{
		// The test is negated, so the 64-bit import is the true branch here, while
		// FinalizeCoreEngine and SetLicense test the flag directly. Both forms send Uses32Bit ==
		// true to the 32-bit DLL and false to the 64-bit DLL, so keep that mapping if this
		// condition is rewritten.
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			// Loads ImageGlue9-64.dll on first use. A 32-bit process that reached this branch
			// would fail to load the 64-bit image and throw from the P/Invoke call instead of
			// returning.
			return LicenseBridge.NativeMethods.GetVersion64();
		}
		// Only reached when Uses32Bit is true, so ImageGlue9-32.dll is the DLL loaded on this
		// path.
		return LicenseBridge.NativeMethods.GetVersion32();
	}

	/// <summary>
	/// Releases an engine through NSettings_FinalizeCoreEngine. Unlike the other wrappers, it does
	/// not fetch AtomHandles.GetCoreEngine(). The caller supplies the handle, and mode is passed
	/// through unchanged.
	/// </summary>
	public static void FinalizeCoreEngine(int mode, global::System.IntPtr engine)
	{
		// Runs before any native dispatch, so if it throws, the finalize export is never called
		// and the engine handle is left as it was.
		ProductGuard.Check();
		// The early return after the 32-bit call keeps the two imports exclusive, so exactly one
		// DLL's finalize runs for a given engine.
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			LicenseBridge.NativeMethods.FinalizeCoreEngine32(mode, engine);
			return;
		}
		// Fallthrough for 64-bit processes, reached only when Uses32Bit is false.
		LicenseBridge.NativeMethods.FinalizeCoreEngine64(mode, engine);
	}

	/// <summary>
	/// Pushes a license string into the current core engine via NSettings_put_License. The engine
	/// handle is looked up fresh from AtomHandles on every call rather than cached here, so this
	/// always targets whatever engine AtomHandles currently reports.
	/// </summary>
	public static void SetLicense(string license)
	{
		// Placed ahead of both branches, so the guard runs once per call whichever bitness is
		// chosen.
		ProductGuard.Check();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			// With CharSet.Unicode, license is marshalled as a UTF-16 pointer. A null string
			// reaches native code as a null pointer rather than as an empty string.
			LicenseBridge.NativeMethods.SetLicense32(AtomHandles.GetCoreEngine(), license);
			return;
		}
		LicenseBridge.NativeMethods.SetLicense64(AtomHandles.GetCoreEngine(), license);
	}

	/// <summary>
	/// Maps the integer from GetLicenseStatus onto a yes/no answer. Only two named states count as
	/// licensed.
	/// </summary>
	public static bool IsLicensed()
	{
		// The cast to LicenseStatus never fails. An integer with no matching enum member still
		// produces a LicenseStatus value; it simply matches neither comparison below.
		LicenseStatus status = (LicenseStatus)LicenseBridge.GetLicenseStatus();
		// Returns true for Trial or Licensed and false for every other status, including
		// out-of-range integers. For example, if GetLicenseStatus returns a value that equals
		// neither member, the result is false.
		return status == LicenseStatus.Trial || status == LicenseStatus.Licensed;
	}

	/// <summary>
	/// Decides a PlatformSupport level, first from a stored integer preference and, when that
	/// preference holds no recognised value, from the running OS version.
	/// </summary>
	public static PlatformSupport GetOsSupportLevel()
	{
		// The preference name is fetched from StringTable by numeric ID, so the name only exists
		// at run time. The value read here fully decides the result when it is 1 or 2.
		int pref = LicenseBridge.GetPrefInt(StringTable.GetString(1402655718));
		// An explicit preference value overrides OS detection. Only 1 and 2 are recognised, and
		// every other integer falls through to the detection branch.
		switch (pref)
		{
		// A preference of 1 forces Legacy even on a newer OS.
		case 1:
			return PlatformSupport.Legacy;
		// A preference of 2 forces Standard even on an older NT release.
		case 2:
			return PlatformSupport.Standard;
		// Covers any preference other than 1 or 2, such as 0 or a negative number. The level is
		// then decided from Environment.OSVersion.
		default:
		{
			// Standard is the starting value, so it is the result whenever the OS check below does
			// not set Legacy or fails part-way.
			PlatformSupport level = PlatformSupport.Standard;
			// Any exception from reading the OS version is swallowed by the empty catch, which
			// leaves level at Standard rather than propagating.
			try
			{
				// Environment.OSVersion reports the platform ID and a Version whose Major part is
				// compared below.
				global::System.OperatingSystem operatingSystem = global::System.Environment.OSVersion;
				// Both conditions must hold. Only an NT-family platform with major version below 6
				// becomes Legacy. For example, NT 5.1 gives Legacy, NT 10.0 gives Standard, and a
				// non-NT platform gives Standard whatever its version.
				if (operatingSystem.Platform == global::System.PlatformID.Win32NT && operatingSystem.Version.Major < 6)
				{
					level = PlatformSupport.Legacy;
				}
			}
			catch
			{
			}
			// Returns Standard unless the NT major-version check set Legacy.
			return level;
		}
		}
	}

	/// <summary>
	/// Sends a message to the current core engine's NSettings_LogEvent export. The handle comes
	/// from AtomHandles each time.
	/// </summary>
	public static void LogEvent(string message)
	{
		// Guard check precedes the native call, as in SetLicense and FinalizeCoreEngine.
		ProductGuard.Check();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			LicenseBridge.NativeMethods.LogEvent32(AtomHandles.GetCoreEngine(), message);
			return;
		}
		LicenseBridge.NativeMethods.LogEvent64(AtomHandles.GetCoreEngine(), message);
	}

	/// <summary>
	/// Reads a string preference by a name taken from StringTable, delegating the lookup and its
	/// null or missing-value behaviour to GetPrefString.
	/// </summary>
	public static string GetLicenseText()
	{
		// Uses a different StringTable ID from GetKeyText, so the two getters read different
		// preference names.
		return LicenseBridge.GetPrefString(StringTable.GetString(1402655689));
	}

	/// <summary>
	/// Reads the string preference whose name comes from StringTable entry 1402655696. This is the
	/// same entry SetKeyText writes, so a value stored by SetKeyText is what this reads back.
	/// </summary>
	public static string GetKeyText()
	{
		// Any change to this ID must be matched in SetKeyText, or reads and writes would address
		// different preferences.
		return LicenseBridge.GetPrefString(StringTable.GetString(1402655696));
	}

	/// <summary>
	/// Stores key under the same preference name that GetKeyText reads, delegating the write to
	/// SetPrefString.
	/// </summary>
	public static void SetKeyText(string key)
	{
		// The key string is passed unchanged to SetPrefString.
		LicenseBridge.SetPrefString(StringTable.GetString(1402655696), key);
	}

	/// <summary>
	/// Asks the native library for a file's four-part version through the current engine. The four
	/// ref integers are passed by address, so the native call writes the version parts straight
	/// into the caller's variables. The bool result comes from the native export.
	/// </summary>
	public static bool GetFileVersion(string path, ref int major, ref int minor, ref int build, ref int revision)
	{
		// Uses the same negated test as GetVersion, so the 64-bit import is the first branch.
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			// The ref int arguments are blittable and are passed as pointers to the caller's
			// variables. Anything the export writes to them is visible to the caller once the call
			// returns.
			return LicenseBridge.NativeMethods.GetFileVersion64(AtomHandles.GetCoreEngine(), path, ref major, ref minor, ref build, ref revision);
		}
		return LicenseBridge.NativeMethods.GetFileVersion32(AtomHandles.GetCoreEngine(), path, ref major, ref minor, ref build, ref revision);
	}

	/// <summary>
	/// Forwards a precision value to NSettings_SetPrecision on the current core engine and returns
	/// the native bool. No range check is made here, so any int, including zero or a negative
	/// value, goes straight to native code.
	/// </summary>
	public static bool SetPrecision(int precision)
	{
		// Same bitness dispatch as the other wrappers: the 64-bit DLL when Uses32Bit is false.
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			return LicenseBridge.NativeMethods.SetPrecision64(AtomHandles.GetCoreEngine(), precision);
		}
		return LicenseBridge.NativeMethods.SetPrecision32(AtomHandles.GetCoreEngine(), precision);
	}

	/// <summary>
	/// Under code access security, this attribute replaces the per-call stack walk for unmanaged
	/// code permission with a one-time link-time demand. Every import declared below is affected.
	/// </summary>
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		/// <summary>
		/// Each export is declared twice, once per DLL with the same EntryPoint. The public
		/// wrappers pick one at run time with Uses32Bit. ExactSpelling = true stops the marshaler
		/// from trying A or W suffixed names. Cdecl means the caller pops the arguments, so a
		/// calling convention that disagreed with the native export would corrupt the stack.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_Version", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetVersion32();

		/// <summary>
		/// The 64-bit twin of GetVersion32. The DLL name is the only difference, and the two
		/// declarations must stay in step.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_Version", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetVersion64();

		/// <summary>
		/// callbacks and options are passed by [In] ref, so native code receives pointers to the
		/// structs but field changes are not marshalled back. The error text comes back as a BSTR,
		/// which the marshaler copies into a managed string and then frees. The returned IntPtr is
		/// the engine handle that the other imports take as their first argument.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_InitializeCoreEngine", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern global::System.IntPtr InitializeCoreEngine32(int version, [global::System.Runtime.InteropServices.In] ref CallbackTable callbacks, [global::System.Runtime.InteropServices.In] ref EngineOptions options, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_InitializeCoreEngine", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern global::System.IntPtr InitializeCoreEngine64(int version, [global::System.Runtime.InteropServices.In] ref CallbackTable callbacks, [global::System.Runtime.InteropServices.In] ref EngineOptions options, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

		/// <summary>
		/// mode is an int passed through as-is. The wrapper FinalizeCoreEngine is the only shown
		/// caller.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_FinalizeCoreEngine", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void FinalizeCoreEngine32(int mode, global::System.IntPtr engine);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_FinalizeCoreEngine", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void FinalizeCoreEngine64(int mode, global::System.IntPtr engine);

		/// <summary>
		/// bool parameters without MarshalAs are marshalled as 4-byte Win32 BOOL values, not as
		/// 1-byte C++ bool.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_AddRefCoreEngine", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int AddRefCoreEngine32(global::System.IntPtr engine, bool addRef);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_AddRefCoreEngine", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int AddRefCoreEngine64(global::System.IntPtr engine, bool addRef);

		/// <summary>
		/// For a BStr return, the marshaler copies the BSTR into a managed string and releases the
		/// native allocation, so callers never free it themselves.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_License", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetLicense32(global::System.IntPtr engine);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_License", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetLicense64(global::System.IntPtr engine);

		/// <summary>
		/// license is sent as a UTF-16 pointer valid only for the duration of the call. Native code
		/// that kept the pointer afterwards would be holding memory the marshaler no longer
		/// guarantees.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_put_License", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void SetLicense32(global::System.IntPtr engine, string license);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_put_License", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void SetLicense64(global::System.IntPtr engine, string license);

		/// <summary>
		/// Returns a BSTR string, marshalled like GetLicense32.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_Licensee", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetLicensee32(global::System.IntPtr engine);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_Licensee", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetLicensee64(global::System.IntPtr engine);

		/// <summary>
		/// Returns a raw int with no enum mapping at this level.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_LicenseType", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetLicenseType32(global::System.IntPtr engine);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_LicenseType", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetLicenseType64(global::System.IntPtr engine);

		/// <summary>
		/// A bool return without MarshalAs is read as a 4-byte Win32 BOOL, where any nonzero value
		/// becomes true.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_LogErrors", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool GetLogErrors32(global::System.IntPtr engine);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_LogErrors", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool GetLogErrors64(global::System.IntPtr engine);

		/// <summary>
		/// The MarshalAs return attribute appears after DllImport here but before it on the 64-bit
		/// twin. Attribute order has no effect, so both return the result as a BSTR string.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_put_LogErrors", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		public static extern string SetLogErrors32(global::System.IntPtr engine, bool logErrors);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_put_LogErrors", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string SetLogErrors64(global::System.IntPtr engine, bool logErrors);

		/// <summary>
		/// Target of the LogEvent wrapper. message is marshalled as UTF-16.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_LogEvent", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void LogEvent32(global::System.IntPtr engine, string message);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_LogEvent", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void LogEvent64(global::System.IntPtr engine, string message);

		/// <summary>
		/// Returns a native int that is passed back unchanged.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_Register", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int Register32(global::System.IntPtr engine);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_Register", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int Register64(global::System.IntPtr engine);

		/// <summary>
		/// The key is returned as a BSTR copied into a managed string.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_Key", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetKey32(global::System.IntPtr engine);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_Key", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetKey64(global::System.IntPtr engine);

		/// <summary>
		/// Returns the directory text as a BSTR string, with no path normalisation done on the
		/// managed side.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_TempDir", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetTempDir32(global::System.IntPtr engine);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_TempDir", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetTempDir64(global::System.IntPtr engine);

		/// <summary>
		/// name is UTF-16, and the native result comes back as a BSTR string.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_DeletePref", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string DeletePref32(global::System.IntPtr engine, string name);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_DeletePref", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string DeletePref64(global::System.IntPtr engine, string name);

		/// <summary>
		/// One of two overloads bound to the same NSettings_GetPrefString export. This one takes
		/// the third argument as a raw IntPtr, so a caller can pass IntPtr.Zero to send a null
		/// pointer.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetPrefString32(global::System.IntPtr engine, string name, global::System.IntPtr value);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetPrefString64(global::System.IntPtr engine, string name, global::System.IntPtr value);

		/// <summary>
		/// This overload sends the third argument as a UTF-16 string pointer. Overload resolution
		/// on the argument type decides which marshalling is used, and both reach the same export.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetPrefString32(global::System.IntPtr engine, string name, string value);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefString", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string GetPrefString64(global::System.IntPtr engine, string name, string value);

		/// <summary>
		/// IntPtr overload of NSettings_GetPrefInt. Passing IntPtr.Zero sends a null pointer in the
		/// third position.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetPrefInt32(global::System.IntPtr engine, string name, global::System.IntPtr value);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetPrefInt64(global::System.IntPtr engine, string name, global::System.IntPtr value);

		/// <summary>
		/// The [In] ref int overload passes the address of a caller-owned int to the same export,
		/// instead of a raw pointer.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetPrefInt32(global::System.IntPtr engine, string name, [global::System.Runtime.InteropServices.In] ref int value);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetPrefInt", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetPrefInt64(global::System.IntPtr engine, string name, [global::System.Runtime.InteropServices.In] ref int value);

		/// <summary>
		/// Target of GetFileVersion. The four version parts are passed by address in the order
		/// major, minor, build, revision, and that order must match the native signature.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetFileVersion", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool GetFileVersion32(global::System.IntPtr engine, string path, ref int major, ref int minor, ref int build, ref int revision);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetFileVersion", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool GetFileVersion64(global::System.IntPtr engine, string path, ref int major, ref int minor, ref int build, ref int revision);

		/// <summary>
		/// path goes in as UTF-16, and error returns as a BSTR through the out parameter, so error
		/// is assigned on return even when the bool result is false.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_FileSignatureOK", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool FileSignatureOK32(global::System.IntPtr engine, string path, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_FileSignatureOK", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool FileSignatureOK64(global::System.IntPtr engine, string path, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

		/// <summary>
		/// allUsers is marshalled as a 4-byte BOOL alongside the UTF-16 license string.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_InstallLicense", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool InstallLicense32(global::System.IntPtr engine, string license, bool allUsers);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_InstallLicense", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool InstallLicense64(global::System.IntPtr engine, string license, bool allUsers);

		/// <summary>
		/// Same shape as InstallLicense but without the allUsers flag.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_InstallTrialLicense", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool InstallTrialLicense32(global::System.IntPtr engine, string license);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_InstallTrialLicense", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool InstallTrialLicense64(global::System.IntPtr engine, string license);

		/// <summary>
		/// A 4-byte BOOL return read as bool.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_get_LicenseValid", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool GetLicenseValid32(global::System.IntPtr engine);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_get_LicenseValid", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool GetLicenseValid64(global::System.IntPtr engine);

		/// <summary>
		/// This pair omits SetLastError, unlike every other import here. Marshal.GetLastWin32Error
		/// after these calls therefore does not report a value captured from this export. error is
		/// returned as a BSTR out parameter.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_ConfigureMSHtml", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int ConfigureMSHtml32(global::System.IntPtr engine, int mode, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

		/// <summary>
		/// 64-bit twin of ConfigureMSHtml32, also without SetLastError.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_ConfigureMSHtml", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int ConfigureMSHtml64(global::System.IntPtr engine, int mode, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

		/// <summary>
		/// buffer is a blittable byte array, pinned and passed as a pointer to its first element.
		/// size is passed separately, so the native side relies on that number rather than the
		/// array's real length. A null buffer is passed as a null pointer.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_GetEmbeddedFile", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetEmbeddedFile32(global::System.IntPtr engine, string name, string type, byte[] buffer, int size);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_GetEmbeddedFile", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int GetEmbeddedFile64(global::System.IntPtr engine, string name, string type, byte[] buffer, int size);

		/// <summary>
		/// Target of SetPrecision. The int is passed by value, and the BOOL result is converted to
		/// bool.
		/// </summary>
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_SetPrecision", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool SetPrecision32(global::System.IntPtr engine, int precision);

		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_SetPrecision", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool SetPrecision64(global::System.IntPtr engine, int precision);

		/// <summary>
		/// value goes in as UTF-16, and the expanded text comes back as a BSTR copied into a
		/// managed string.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NSettings_ExpandEnvironmentString", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string ExpandEnvironmentString32(global::System.IntPtr engine, string value);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NSettings_ExpandEnvironmentString", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern string ExpandEnvironmentString64(global::System.IntPtr engine, string value);
	}
}

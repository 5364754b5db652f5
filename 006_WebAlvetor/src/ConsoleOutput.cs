using System;

/// <summary>
/// Opens a console device and makes it the standard output.
/// </summary>
internal static partial class ConsoleOutput {
	#region static fields

	// Handle of the opened output device.
	private static Microsoft.Win32.SafeHandles.SafeFileHandle outputHandle;
	#endregion
	#region static methods

	/// <summary>
	/// Opens the output device once and sets it as the standard output handle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	public static void OpenConsoleOutput() {
		// Already opened.
		if (ConsoleOutput.outputHandle != null)
			return;

		try {
			ConsoleOutput.outputHandle = NativeMethods.OpenFile(
				ManifestStrings.ResolveString(-42357301),
				// GENERIC_READ | GENERIC_WRITE.
				NativeMethods.FileAccessRights.GenericRead | NativeMethods.FileAccessRights.GenericWrite,
				// FILE_SHARE_READ | FILE_SHARE_WRITE.
				NativeMethods.FileShareMode.Read | NativeMethods.FileShareMode.Write,
				System.IntPtr.Zero,
				// OPEN_EXISTING.
				NativeMethods.FileCreationMode.OpenExisting,
				NativeMethods.FileAttributeFlags.None,
				System.IntPtr.Zero);

			// An invalid handle throws so the catch below closes it and leaves the field null for
			// a later retry.
			if (ConsoleOutput.outputHandle.IsInvalid) {
				throw new System.Exception(ManifestStrings.ResolveString(-42357311));
			}

			if (!NativeMethods.SetStandardHandle(
				// STD_OUTPUT_HANDLE.
				NativeMethods.StandardHandleKind.Output,
				ConsoleOutput.outputHandle)) {
				throw new System.Exception(ManifestStrings.ResolveString(-42360283), new System.ComponentModel.Win32Exception());
			}
		}

		catch {
			if (ConsoleOutput.outputHandle != null) {
				ConsoleOutput.outputHandle.Close();
				ConsoleOutput.outputHandle = null;
			}

			throw;
		}
	}
	#endregion
}

/*
 * Fills a sequentially laid out header with the unmanaged sizes of itself and three other
 * structures, the four version parts of its own assembly, and the runtime directory.
 */
using System;
using System.Drawing.Imaging;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualBasic;

internal struct NativeInitHeader
{
	public int HeaderSize;

	public int InfoStructSize;

	public int Reserved;

	public int OptionsStructSize;

	public int VersionMajor;

	public int VersionMinor;

	public int VersionBuild;

	public int VersionRevision;

	/// <summary>
	/// Marshaled as a pointer to a UTF-16 string, so this field's width, and so HeaderSize, depends
	/// on whether the process is 32- or 64-bit.
	/// </summary>
	[MarshalAs(UnmanagedType.LPWStr)]
	public string RuntimeDirectory;

	public int ExtraStructSize;

	public NativeInitHeader(bool initialize)
	{
		// Marshal.SizeOf gives the unmanaged layout size, not the managed one.
		HeaderSize = Marshal.SizeOf(typeof(NativeInitHeader));
		InfoStructSize = Marshal.SizeOf(typeof(dje_zB3JTC6Y4KF79LE28VLQJXS5VYZ9SEV6NYQR6AEST_ejd));
		Reserved = 0;
		OptionsStructSize = Marshal.SizeOf(typeof(dje_zDUGDZLJMN6P9FPCG5W6NYNUZT63AZZFU5PB6XALG_ejd));
		// This is the assembly that holds this struct, not the calling program.
		System.Version version = Assembly.GetExecutingAssembly().GetName().Version;
		VersionMajor = version.Major;
		VersionMinor = version.Minor;
		VersionBuild = version.Build;
		VersionRevision = version.Revision;
		RuntimeDirectory = RuntimeEnvironment.GetRuntimeDirectory();
		ExtraStructSize = Marshal.SizeOf(typeof(dje_zTVXMBQJP9FZMW9KUGQL3W5XX7NXBKGT3J6DCHCZU_ejd));
	}
}

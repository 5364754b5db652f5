/*
 * Fills a record with the unmanaged sizes of itself and three other record types, the four parts
 * of the executing assembly's version, and the runtime directory. C# structs use sequential layout
 * by default, so a native reader sees these fields in declared order.
 */
using System;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Configuration.Assemblies;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

internal struct EnvironmentInfo
{
    public EnvironmentInfo(bool initialize)
    {
        this.SelfSize = Marshal.SizeOf(typeof(EnvironmentInfo));
        this.ChildSize = Marshal.SizeOf(typeof(dje_zVFM3QPSTEE6MS6MSG46KCXXAR566PLBWTRSCTMCX_ejd));
        this.Reserved = 0;
        this.ThirdSize = Marshal.SizeOf(typeof(ThirdRecord));
        Version version = Assembly.GetExecutingAssembly().GetName().Version;
        this.VersionMajor = version.Major;
        this.VersionMinor = version.Minor;
        this.VersionBuild = version.Build;
        this.VersionRevision = version.Revision;
        this.RuntimeDirectory = RuntimeEnvironment.GetRuntimeDirectory();
        this.FinalSize = Marshal.SizeOf(typeof(FinalRecord));
    }

    public int SelfSize;

    public int ChildSize;

    public int Reserved;

    public int ThirdSize;

    public int VersionMajor;

    public int VersionMinor;

    public int VersionBuild;

    public int VersionRevision;

    /// <summary>
    /// Marshaled as a pointer to a null-terminated UTF-16 string, so it adds one pointer to
    /// SelfSize: 4 bytes in a 32-bit process, 8 in a 64-bit one.
    /// </summary>
    [MarshalAs(UnmanagedType.LPWStr)]
    public string RuntimeDirectory;

    public int FinalSize;
}

/*
 * Thin wrappers that open a native module by path through NativeLoader, one with standard access
 * and one with generic-all access and no extra options.
 */
using System;
using System.Security;

  [SecuritySafeCritical]
  internal static class ModuleOpener
  {
    public static NativeModuleHandle OpenModule(
      string path)
    {
      return NativeLoader.Open(path, 0U, NativeLoader.NativeLoadFlags.StandardAccess, IntPtr.Zero);
    }

    public static NativeOptionsHandle OpenModuleWithOptions(
      string path)
    {
      return NativeLoader.OpenWithOptions(path, (string) null, null, 0U, NativeLoader.NativeLoadFlags.GenericAll, IntPtr.Zero);
    }
  }

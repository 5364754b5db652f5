/*
 * Hands a source buffer and a data buffer to the native NIrb_EmbedData entry point, which returns
 * an output pointer and length or an error string through out parameters. Product.Uses32Bit picks
 * the 32-bit or 64-bit library. NativeStateGuard.Check runs before either call, and
 * ComRuntime.GetContext supplies the context handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal static class ImageEmbedder
{
  public static void EmbedData(
    byte[] source,
    int sourceLength,
    byte[] data,
    int dataLength,
    out nint output,
    out int outputLength,
    out string error)
  {
    NativeStateGuard.Check();
    if (Product.Uses32Bit)
      ImageEmbedder.NativeImageGlue.NIrb_EmbedData2(ComRuntime.GetContext(), source, sourceLength, data, dataLength, out output, out outputLength, out error);
    else
      ImageEmbedder.NativeImageGlue.NIrb_EmbedData(ComRuntime.GetContext(), source, sourceLength, data, dataLength, out output, out outputLength, out error);
  }

  [SuppressUnmanagedCodeSecurity]
  private static class NativeImageGlue
  {
    /// <summary>
    /// Both declarations bind the same entry point in different DLLs and differ in C# name only so
    /// they can coexist. P/Invoke resolves a library on its first call, so only the selected one is
    /// loaded. The error is marshaled from a BSTR into a managed string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIrb_EmbedData", ExactSpelling = true, SetLastError = true)]
    public static extern void NIrb_EmbedData2(
      nint context,
      byte[] source,
      int sourceLength,
      byte[] data,
      int dataLength,
      out nint output,
      out int outputLength,
      [MarshalAs(UnmanagedType.BStr)] out string error);

    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIrb_EmbedData", ExactSpelling = true, SetLastError = true)]
    public static extern void NIrb_EmbedData(
      nint context,
      byte[] source,
      int sourceLength,
      byte[] data,
      int dataLength,
      out nint output,
      out int outputLength,
      [MarshalAs(UnmanagedType.BStr)] out string error);
  }
}

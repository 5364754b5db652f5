/*
 * Static wrappers around Marshal, BitConverter, GC, GCHandle, Environment and Type, plus two
 * factories for NativeMemoryStream over native memory. Nearly each method forwards its arguments
 * to one framework call and returns its result; a few reinterpret bits between floating-point and
 * integer values or cast a 16-bit read to char. The class keeps no state, so calls need no order,
 * but each allocation must be released with its matching method.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

[System.Security.SecuritySafeCritical]
internal static class NativeInterop {

	/// <summary>
	/// Reads the error saved by the last P/Invoke call declared with SetLastError; other such calls
	/// in between overwrite it.
	/// </summary>
	public static int GetLastWin32Error(){ 
		return Marshal.GetLastWin32Error();
	}

	/// <summary>
	/// Converts that same last error to an HRESULT, so it must run before any other P/Invoke call.
	/// </summary>
	public static int GetHResultForLastError(){
		return Marshal.GetHRForLastWin32Error();
	}

	/// <summary>
	/// Returns the matching exception instead of throwing it; a success code gives null.
	/// </summary>
	public static Exception GetExceptionForHResult(int errorCode){
		return Marshal.GetExceptionForHR(errorCode);
	}

	public static string GetPInvokeErrorMessage(int errorCode){
		return Marshal.GetPInvokeErrorMessage(errorCode); 
	}

	/// <summary>
	/// Returns the remaining reference count of the runtime callable wrapper.
	/// </summary>
	public static int ReleaseComObject(Object o){ 
		return Marshal.ReleaseComObject(o) ; 
	}

	/// <summary>
	/// Zeroes and then frees memory from SecureStringToUnicodeMemory, so the plaintext copy is
	/// wiped.
	/// </summary>
	public static void ZeroFreeUnicodeString(IntPtr s){
		Marshal.ZeroFreeCoTaskMemUnicode(s);
	}

	public static IntPtr SecureStringToUnicodeMemory(System.Security.SecureString s){ 
		return Marshal.SecureStringToCoTaskMemUnicode(s);
	}

	/// <summary>
	/// The GC never frees this block; release it, and blocks from StringToHGlobalAnsi, with
	/// FreeHGlobalMemory.
	/// </summary>
	public static IntPtr AllocHGlobalBytes(int size){
		return Marshal.AllocHGlobal(size);
	}

	public static void FreeHGlobalMemory(IntPtr ptr){
		Marshal.FreeHGlobal(ptr);
	}

	public static IntPtr StringToHGlobalAnsi(string s){
		return Marshal.StringToHGlobalAnsi(s);
	}

	/// <summary>
	/// Reads up to the first zero byte; the overload with len reads exactly len characters.
	/// </summary>
	public static string ReadAnsiString(IntPtr ptr){
		return Marshal.PtrToStringAnsi(ptr);
	}

	public static string ReadAnsiString(IntPtr ptr, int len){
		return Marshal.PtrToStringAnsi(ptr, len);
	}

	public static string ReadUnicodeString(IntPtr ptr){ 
		return Marshal.PtrToStringUni(ptr);
	}

	public static string ReadUnicodeString(IntPtr ptr, int len){ 
		return Marshal.PtrToStringUni(ptr, len);
	}

	public static string ReadUtf8String(IntPtr ptr){
		return Marshal.PtrToStringUTF8(ptr);
	}

	/// <summary>
	/// byteLen counts bytes, not characters, so one character may take 1 to 4 of them.
	/// </summary>
	public static string ReadUtf8String(IntPtr ptr, int byteLen){
		return Marshal.PtrToStringUTF8(ptr, byteLen);
	}

	/// <summary>
	/// The BSTR must be released with FreeBstr.
	/// </summary>
	public static IntPtr StringToBstr(string s){
		return Marshal.StringToBSTR(s);
	}

	public static void FreeBstr(IntPtr ptr){
		Marshal.FreeBSTR(ptr);
	}

	public static Delegate GetDelegateFromFunctionPointer(IntPtr ptr, Type t){
		return Marshal.GetDelegateForFunctionPointer(ptr, t);
	}

	public static DelegateT GetDelegateFromFunctionPointer<DelegateT>(IntPtr ptr) where DelegateT: class {
		return Marshal.GetDelegateForFunctionPointer<DelegateT>(ptr);
	}

	/// <summary>
	/// The pointer works only while the delegate stays reachable, so the caller must keep a
	/// reference to it.
	/// </summary>
	public static IntPtr GetFunctionPointerForDelegate(Delegate d){
		return Marshal.GetFunctionPointerForDelegate(d);
	}

	public static object PtrToStructure(IntPtr ptr, Type t){
		return Marshal.PtrToStructure(ptr, t);
	}

	/// <summary>
	/// With b true, nested unmanaged data already at ptr is freed before writing, so ptr must then
	/// hold a valid structure.
	/// </summary>
	public static void StructureToPtr(object s, IntPtr ptr, bool b){
		Marshal.StructureToPtr(s, ptr, b);
	}

	public static byte ReadByteAt(IntPtr p){
		return Marshal.ReadByte(p);
	}

	/// <summary>
	/// In every offset overload n is a byte offset from p, not an element index.
	/// </summary>
	public static byte ReadByteAt(IntPtr p, int n){
		return Marshal.ReadByte(p, n);
	}

	/// <summary>
	/// Reads two bytes at offset n as one UTF-16 code unit.
	/// </summary>
	public static char ReadCharAt(IntPtr p, int n){
		return (char)Marshal.ReadInt16(p, n);
	}

	public static Int16 ReadInt16At(IntPtr p){
		return Marshal.ReadInt16(p);
	}

	public static Int16 ReadInt16At(IntPtr p, int n){
		return Marshal.ReadInt16(p, n);
	}

	public static int ReadInt32At(IntPtr p){
		return Marshal.ReadInt32(p);
	}

	public static int ReadInt32At(IntPtr p, int n){
		return Marshal.ReadInt32(p, n);
	}

	public static long ReadInt64At(IntPtr p){
		return Marshal.ReadInt64(p);
	}

	public static long ReadInt64At(IntPtr p, int n){
		return Marshal.ReadInt64(p, n);
	}
	
	/// <summary>
	/// Reinterprets the 64 bits without numeric conversion: bits 0x3FF0000000000000 read as 1.0.
	/// </summary>
	public static double ReadDoubleAt(IntPtr p, int n){
		return BitConverter.Int64BitsToDouble(Marshal.ReadInt64(p, n)); 
	}

	public static IntPtr ReadIntPtrAt(IntPtr p){
		return Marshal.ReadIntPtr(p);
	}

	public static IntPtr ReadIntPtrAt(IntPtr p, int n){
		return Marshal.ReadIntPtr(p, n);
	}

	public static void WriteByteAt(IntPtr p, byte b){
		Marshal.WriteByte(p, b);
	}

	public static void WriteByteAt(IntPtr p, int n, byte b){
		Marshal.WriteByte(p, n, b);
	}

	public static void WriteInt16At(IntPtr p, Int16 x){
		Marshal.WriteInt16(p, x);
	}

	public static void WriteInt16At(IntPtr p, int n, Int16 x){
		Marshal.WriteInt16(p, n, x);
	}

	public static void WriteInt16At(IntPtr p, int n, char c){
		Marshal.WriteInt16(p, n, c);
	}

	public static void WriteInt32At(IntPtr p, Int32 x){
		Marshal.WriteInt32(p, x);
	}

	public static void WriteInt32At(IntPtr p, int n, Int32 x){
		Marshal.WriteInt32(p, n, x);
	}

	public static void WriteInt64At(IntPtr p, Int64 x){
		Marshal.WriteInt64(p, x);
	}

	public static void WriteInt64At(IntPtr p, int n, Int64 x){
		Marshal.WriteInt64(p, n, x);
	}

	/// <summary>
	/// Stores the IEEE bit pattern, so 1.0f is written as 0x3F800000.
	/// </summary>
	public static void WriteSingleAt(IntPtr p, Single f){
		Marshal.WriteInt32(p, System.BitConverter.SingleToInt32Bits(f)); 
	}

	public static void WriteSingleAt(IntPtr p, int n, float f){
		Marshal.WriteInt32(p, n, System.BitConverter.SingleToInt32Bits(f)); 
	}

	public static void WriteDoubleAt(IntPtr p, Double f){
		Marshal.WriteInt64(p, System.BitConverter.DoubleToInt64Bits(f)); 
	}

	public static void WriteDoubleAt(IntPtr p, int n, double f){
		Marshal.WriteInt64(p, n, System.BitConverter.DoubleToInt64Bits(f)); 
	}

	public static void WriteIntPtrAt(IntPtr p, IntPtr x){
		Marshal.WriteIntPtr(p, x);
	}

	public static void WriteIntPtrAt(IntPtr p, int n, IntPtr x){
		Marshal.WriteIntPtr(p, n, x);
	}

	///Copy from managed array to native array
	public static void CopyArray(byte[] src, int src_idx, IntPtr dest, int len){
		Marshal.Copy(src, src_idx, dest, len);
	}

	public static void CopyArray(IntPtr[] src, int src_idx, IntPtr dest, int len){
		Marshal.Copy(src, src_idx, dest, len);
	}

	/// <summary>
	/// These overloads copy from native memory into a managed array; len counts array elements, not
	/// bytes.
	/// </summary>
	public static void CopyArray(IntPtr src, byte[] dest, int dest_idx, int len){
		Marshal.Copy(src, dest, dest_idx, len);
	}

	public static void CopyArray(IntPtr src, char[] dest, int dest_idx, int len){
		Marshal.Copy(src, dest, dest_idx, len);
	}

	public static void CopyArray(IntPtr src, int[] dest, int dest_idx, int len){
		Marshal.Copy(src, dest, dest_idx, len);
	}

	public static void CopyArray(IntPtr src, IntPtr[] dest, int dest_idx, int len){
		Marshal.Copy(src, dest, dest_idx, len);
	}

	public static void CopyArray(IntPtr src, float[] dest, int dest_idx, int len){
		Marshal.Copy(src, dest, dest_idx, len);
	}

	public static void CopyArray(IntPtr src, double[] dest, int dest_idx, int len){
		Marshal.Copy(src, dest, dest_idx, len);
	}

	/// <summary>
	/// Returns null when the ProgID is not registered.
	/// </summary>
	public static Type GetTypeFromProgId(string s){
		return Type.GetTypeFromProgID(s);
	}

	/// <summary>
	/// The same amount should later be passed to RemoveMemoryPressure.
	/// </summary>
	public static void AddMemoryPressure(long s){
		GC.AddMemoryPressure(s);
	}

	public static void RemoveMemoryPressure(long s){
		GC.RemoveMemoryPressure(s);
	}

	public static GCHandle AllocGCHandle(Object o, GCHandleType gct){
		return GCHandle.Alloc(o, gct);
	}

	/// <summary>
	/// Taken by ref so Free clears the caller's own handle; freeing it again throws
	/// InvalidOperationException.
	/// </summary>
	public static void FreeGCHandle(ref GCHandle gch){
		gch.Free();
	}

	/// <summary>
	/// Works only for handles of type Pinned; other types throw InvalidOperationException.
	/// </summary>
	public static IntPtr GetPinnedObjectAddress(ref GCHandle gch){
		return gch.AddrOfPinnedObject() ;
	}

	public static Object GetHandleTarget(ref GCHandle gch){
		return gch.Target;
	}

	public static void SetHandleTarget(ref GCHandle gch, Object o){
		gch.Target = o;
	}

	/// <summary>
	/// ptr must come from GCHandle.ToIntPtr of a handle that is still allocated.
	/// </summary>
	public static GCHandle GCHandleFromIntPtr(IntPtr ptr) {
		return GCHandle.FromIntPtr(ptr);
	}

	/// <summary>
	/// Returns null when the variable is not set.
	/// </summary>
	public static string GetEnvironmentVariableValue(string var) {
		return Environment.GetEnvironmentVariable(var);
	}

	/// <summary>
	/// A null or empty value removes the variable for this process.
	/// </summary>
	public static void SetEnvironmentVariableValue(string pname, string value) {
		Environment.SetEnvironmentVariable(pname, value);
	}

	public static string ExpandEnvironmentVariables(string name, string value) {
		return Environment.ExpandEnvironmentVariables(value);
	}

	public static string GetSpecialFolderPath(Environment.SpecialFolder folder) {
		return Environment.GetFolderPath(folder);
	}

	/// <summary>
	/// Read-only stream over cData bytes at pData; OpenWriteStream gives the same view with write
	/// access.
	/// </summary>
	public static NativeMemoryStream OpenReadStream(IntPtr pData, long cData) {
		return new NativeMemoryStream(pData, cData, FileAccess.Read);
	}

	public static NativeMemoryStream OpenWriteStream(IntPtr pData, long cData) {
		return new NativeMemoryStream(pData, cData, FileAccess.Write);
	}

}

/*
 * Fills a sequential struct of six delegate fields, each marshalled as a native function pointer.
 * The constructor takes five delegates from static getters and leaves the progress slot null,
 * which marshals as a null pointer. The write, seek and error getters create their delegate once
 * and keep it in a static field of the nested holder, so every later table reuses that same
 * delegate object. The read and close delegates are fetched anew from NativeItems.qrr on each
 * call.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout keeps the field order below as the slot order that native code reads.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
struct CallbackTable {
	[MarshalAs(UnmanagedType.FunctionPtr)]
	public NativeItems.aob ReadCallback;
	[MarshalAs(UnmanagedType.FunctionPtr)]
	public NativeStringCallback WriteCallback;
	[MarshalAs(UnmanagedType.FunctionPtr)]
	public ObjectStore.bm SeekCallback;
	[MarshalAs(UnmanagedType.FunctionPtr)]
	public NativeItems.ItemKey CloseCallback;
	[MarshalAs(UnmanagedType.FunctionPtr)]
	public ProductGuard.dmm ErrorCallback;
	[MarshalAs(UnmanagedType.FunctionPtr)]
	public dky ProgressCallback;

	public CallbackTable(bool unused) {
		ReadCallback = GetReadCallback();
		WriteCallback = GetWriteCallback();
		SeekCallback = GetSeekCallback();
		CloseCallback = GetCloseCallback();
		ErrorCallback = GetErrorCallback();
		ProgressCallback = null;
	}

	private static NativeItems.aob GetReadCallback() {
		return NativeItems.qrr.qse;
	}

	private static NativeStringCallback GetWriteCallback() {
		NativeStringCallback callback = DefaultCallbacks.DefaultWriteCallback;
		if (callback == null) {
			callback = awc.tcg;
			DefaultCallbacks.DefaultWriteCallback = callback;
		}
		return callback;
	}

	private static ObjectStore.bm GetSeekCallback() {
		ObjectStore.bm callback = DefaultCallbacks.DefaultSeekCallback;
		if (callback == null) {
			callback = ObjectStore.eop;
			DefaultCallbacks.DefaultSeekCallback = callback;
		}
		return callback;
	}

	private static NativeItems.ItemKey GetCloseCallback() {
		return NativeItems.qrr.qrz;
	}

	private static ProductGuard.dmm GetErrorCallback() {
		ProductGuard.dmm callback = DefaultCallbacks.DefaultErrorCallback;
		if (callback == null) {
			callback = ProductGuard.apfo;
			DefaultCallbacks.DefaultErrorCallback = callback;
		}
		return callback;
	}

	/// <summary>
	/// Holds the delegates that the getters create on first use. Nothing in this struct clears
	/// them, so once set they stay referenced for as long as the type is loaded.
	/// </summary>
	private static class DefaultCallbacks {
		public static NativeStringCallback DefaultWriteCallback;
		public static ObjectStore.bm DefaultSeekCallback;
		public static ProductGuard.dmm DefaultErrorCallback;
	}
}

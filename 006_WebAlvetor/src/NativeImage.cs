/*
 * Wraps a native library whose entry points are reached through a descriptor string. The
 * constructor parses the descriptor into a shared string buffer and checks the version. It then
 * turns the entry pointer into invokeProc and asks invokeProc for ten more function pointers by
 * index, wrapping each one as a typed delegate. The public methods call those delegates. Strings
 * come back through NativeStringCapture callbacks and notification text through MessageCollector,
 * and native error strings are thrown as exceptions.
 */
using System;
using System.Runtime.InteropServices;
using static WebAlvetor.IG.Internal.Gecko.GeckoWorker;
using WebAlvetor.ImageGlue.Internal;

internal sealed class NativeImage
{
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate IntPtr InvokeProc(IntPtr handle, NativeCommand command, int index, StringCallback callback, IntPtr context, [MarshalAs(UnmanagedType.BStr)] out string error);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate BrowserKind ResetProc();

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate BrowserKind ProcessProc([MarshalAs(UnmanagedType.LPWStr)] string url, double width, double height, byte[] data, uint length, DataCallback dataCallback, IntPtr dataContext, NotifyCallback notifyCallback, IntPtr notifyContext);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate BrowserKind GetInfoProc(out int first, out int second, out int third, out int fourth, NotifyCallback callback, IntPtr context);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void ReleaseProc(StringCallback callback, IntPtr context);

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	[return: MarshalAs(UnmanagedType.U1)]
	private delegate bool IsReadyProc();

	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate BrowserKind LookupProc([MarshalAs(UnmanagedType.LPWStr)] string value);

	private enum NativeCommand
	{
		ListNames = 0,
		GetFunction = 1
	}

	/// <summary>
	/// Describes native memory at Pointer that holds Capacity two-byte characters; the NativeImage
	/// constructor fills in both fields from the descriptor.
	/// </summary>
	internal struct StringBuffer
	{
		public IntPtr Pointer;

		public int Capacity;

		/// <summary>
		/// Writes at most Capacity - 1 characters, two bytes each, and then a zero terminator, so
		/// the text always fits. For example, with Capacity 64 a 100-character text writes 63
		/// characters and puts the terminator at byte offset 126. A zero Pointer makes this a
		/// no-op.
		/// </summary>
		public void SetText(string text)
		{
			if (Pointer != IntPtr.Zero)
			{
				int num;
				for (num = 0; num < Math.Min(text.Length, Capacity - 1); num++)
				{
					NativeInterop.WriteInt16At(Pointer, 2 * num, text[num]);
				}
				NativeInterop.WriteInt16At(Pointer, 2 * num, '\0');
			}
		}
	}

	private InvokeProc invokeProc;

	private IntPtr handle;

	private GetInfoProc getInfoProc;

	private ProcessProc processProc;

	private ResetProc resetProc;

	private ReleaseProc getNameProc;

	private LookupProc openProc;

	private ReleaseProc getDescriptionProc;

	private LookupProc selectProc;

	private ReleaseProc getPathProc;

	private LookupProc removeProc;

	private IsReadyProc isValidProc;

	/// <summary>
	/// The descriptor has the form "pointer capacity|version|entry|handle", with a space before the
	/// capacity and '|' between the later fields. Both pointers must be nonzero, the capacity must
	/// be 64 to 32768, and the version must be exactly 14003. Any bad field throws an
	/// ArgumentException or an ArgumentNullException.
	/// </summary>
	public NativeImage(string descriptor, ref StringBuffer buffer)
	{
		if (descriptor == null)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42184167));
		}
		int num = descriptor.IndexOf('|');
		// A '|' at position 0, or no '|' at all, makes num2 -1, which fails the check below.
		int num2 = ((num <= 0) ? (-1) : descriptor.IndexOf(' ', 0, num));
		IntPtr result;
		if (num2 < 0 || !Utilities.TryParseHexPointer(descriptor, 0, num2, out result))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42184172));
		}
		if (result == IntPtr.Zero)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42184069));
		}
		if (!Utilities.TryParseInt(descriptor.Substring(num2 + 1, num - (num2 + 1)), out buffer.Capacity))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42184079));
		}
		if (buffer.Capacity < 64 || buffer.Capacity > 32768)
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42184103));
		}
		buffer.Pointer = result;
		// num now sits just past the first '|', where the version starts.
		num++;
		num2 = descriptor.IndexOf('|', num);
		int version = 0;
		if (num2 < 0 || !Utilities.TryParseInt(descriptor.Substring(num, num2 - num), out version))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42184031));
		}
		if (version != 14003)
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42184034) + version + ManifestStrings.ResolveString(-42183944) + 14003 + ManifestStrings.ResolveString(-42183986));
		}
		int startIndex = num2 + 1;
		num = descriptor.IndexOf('|', startIndex);
		if (!Utilities.TryParseHexPointer(descriptor, startIndex, num - startIndex, out result))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42183993));
		}
		if (result == IntPtr.Zero)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42183904));
		}
		startIndex = num + 1;
		// The handle is everything after the third '|', and it is passed to every invokeProc call.
		if (!Utilities.TryParseHexPointer(descriptor, startIndex, descriptor.Length - startIndex, out handle))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42183886));
		}
		invokeProc = (InvokeProc)(object)NativeInterop.GetDelegateFromFunctionPointer(result, typeof(InvokeProc));
		// invokeProc must be set before these calls, because LoadFunction goes through it. Each
		// index selects one native function, so these indexes must stay matched to their fields.
		LoadFunction(out getInfoProc, 2);
		LoadFunction(out processProc, 3);
		LoadFunction(out resetProc, 4);
		LoadFunction(out getNameProc, 5);
		LoadFunction(out openProc, 6);
		LoadFunction(out getDescriptionProc, 7);
		LoadFunction(out selectProc, 8);
		LoadFunction(out getPathProc, 9);
		LoadFunction(out removeProc, 10);
		LoadFunction(out isValidProc, 11);
	}

	private IGException.ExceptionFactory CreateExceptionFactory()
	{
		return new IGException.ExceptionFactory
		{
			SkipLog = true
		};
	}

	/// <summary>
	/// Asks the native side for function number index. A returned error string is thrown through
	/// CreateExceptionFactory, which sets SkipLog, and a zero pointer throws ArgumentNullException.
	/// </summary>
	private void LoadFunction<T>(out T function, int index) where T : class
	{
		string s = null;
		IntPtr intPtr = invokeProc(handle, NativeCommand.GetFunction, index, null, IntPtr.Zero, out s);
		if (s != null)
		{
			throw CreateExceptionFactory().CreateException(s);
		}
		if (intPtr == IntPtr.Zero)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42183908));
		}
		function = (T)(object)NativeInterop.GetDelegateFromFunctionPointer(intPtr, typeof(T));
	}

	/// <summary>
	/// A first call with index -1 returns the name count as the pointer value, and each name is
	/// then fetched by index through the capture callback. For example, a count of 3 leads to calls
	/// with indexes 0, 1 and 2. An error string stops the loop and is thrown after it, and a
	/// missing name throws ArgumentNullException.
	/// </summary>
	public string[] GetNames()
	{
		string s = null;
		IntPtr intPtr = invokeProc(handle, NativeCommand.ListNames, -1, null, IntPtr.Zero, out s);
		string[] stringArray = null;
		if (s == null)
		{
			NativeStringCapture capture = new NativeStringCapture();
			stringArray = new string[intPtr.ToInt32()];
			for (int i = 0; i < stringArray.Length; i++)
			{
				intPtr = invokeProc(handle, NativeCommand.ListNames, i, capture.GetCallback(), IntPtr.Zero, out s);
				if (s != null)
				{
					break;
				}
				if (capture.Result == null)
				{
					throw new ArgumentNullException(ManifestStrings.ResolveString(-42183829));
				}
				stringArray[i] = capture.Result;
			}
		}
		if (s != null)
		{
			throw CreateExceptionFactory().CreateException(s);
		}
		return stringArray;
	}

	/// <summary>
	/// The native call reports through the notify callback, and all the collected text is returned
	/// in message together with the native result.
	/// </summary>
	public BrowserKind GetDimensions(out int first, out int second, out int third, out int fourth, out string message)
	{
		MessageCollector notify = new MessageCollector();
		BrowserKind result = getInfoProc(out first, out second, out third, out fourth, notify.CreateCallback(), IntPtr.Zero);
		message = notify.Messages;
		return result;
	}

	public BrowserKind Process(string url, double width, double height, byte[] data, DataCallback callback, IntPtr context, out string message)
	{
		MessageCollector notify = new MessageCollector();
		// data.Length is read here, so a null data array throws before the native call is made.
		BrowserKind result = processProc(url, width, height, data, (uint)data.Length, callback, context, notify.CreateCallback(), IntPtr.Zero);
		message = notify.Messages;
		return result;
	}

	public BrowserKind Reset()
	{
		return resetProc();
	}

	public string GetName()
	{
		NativeStringCapture capture = new NativeStringCapture();
		getNameProc(capture.GetCallback(), IntPtr.Zero);
		return capture.Result;
	}

	public BrowserKind Open(string value)
	{
		return openProc(value);
	}

	public string GetDescription()
	{
		NativeStringCapture capture = new NativeStringCapture();
		getDescriptionProc(capture.GetCallback(), IntPtr.Zero);
		return capture.Result;
	}

	public BrowserKind Select(string value)
	{
		return selectProc(value);
	}

	public string GetPath()
	{
		NativeStringCapture capture = new NativeStringCapture();
		getPathProc(capture.GetCallback(), IntPtr.Zero);
		return capture.Result;
	}

	public BrowserKind Remove(string value)
	{
		return removeProc(value);
	}

	public bool IsValid()
	{
		return isValidProc();
	}
}

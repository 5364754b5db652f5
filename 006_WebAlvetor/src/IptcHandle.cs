/*
 * Holds several small internal types: a byte-backed set of exception-block flags, an equatable
 * pair of ints, a font resource description with shared preset instances, a source that encodes a
 * string into a chunk, and a handle to a native IPTC metadata object. The IPTC handle wraps an
 * IntPtr and sends every operation to the 32-bit or 64-bit build of a native library, chosen by
 * Product.Uses32Bit. Its constructor registers the pointer with NativeHandleHolder. Free, reached
 * directly or through Commit, releases the native object and then that registration.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using WebAlvetor.IG.Internal;

internal partial struct ExceptionBlockFlags
{
	/// <summary>
	/// Bit flags packed into one byte, so HasCatch | HasFinally (3) and CatchInRegister (4) combine
	/// into a single raw value such as 7.
	/// </summary>
	[Flags]
	private enum ExceptionBlockFlag : byte
	{
		HasCatch = 1,
		HasFinally = 2,
		CatchInRegister = 4
	}

	private ExceptionBlockFlags.ExceptionBlockFlag flags;

	/// <summary>
	/// Sets or clears one bit and leaves the others alone: with flags 3, clearing HasCatch leaves
	/// 2.
	/// </summary>
	private void SetFlag(ExceptionBlockFlags.ExceptionBlockFlag flag, bool value)
	{
		if (value)
		{
			flags |= flag;
			return;
		}
		flags &= ~flag;
	}

	/// <summary>
	/// Uses Flags-enum formatting, so a value of 3 prints as "HasCatch, HasFinally".
	/// </summary>
	public override string ToString()
	{
		return flags.ToString();
	}

	public byte GetValue()
	{
		return (byte)flags;
	}

	/// <summary>
	/// Stores the byte as given, undefined bits included, so GetValue returns exactly what was set.
	/// </summary>
	public void SetValue(byte value)
	{
		flags = (ExceptionBlockFlags.ExceptionBlockFlag)value;
	}

	public bool HasCatchBlock()
	{
		return (flags & ExceptionBlockFlags.ExceptionBlockFlag.HasCatch) != 0;
	}

	public void SetHasCatch(bool value)
	{
		SetFlag(ExceptionBlockFlags.ExceptionBlockFlag.HasCatch, value);
	}

	public bool HasFinallyBlock()
	{
		return (flags & ExceptionBlockFlags.ExceptionBlockFlag.HasFinally) != 0;
	}

	public void SetHasFinally(bool value)
	{
		SetFlag(ExceptionBlockFlags.ExceptionBlockFlag.HasFinally, value);
	}

	public bool IsCatchInRegister()
	{
		return (flags & ExceptionBlockFlags.ExceptionBlockFlag.CatchInRegister) != 0;
	}

	public void SetCatchInRegister(bool value)
	{
		SetFlag(ExceptionBlockFlags.ExceptionBlockFlag.CatchInRegister, value);
	}
}
[StructLayout(LayoutKind.Auto)]
internal partial struct IntPair : IEquatable<IntPair>
{
	/// <summary>
	/// Equality and both operators compare First before Second and need both to match.
	/// </summary>
	public int First;

	public int Second;

	public IntPair(int first, int second)
	{
		First = first;
		Second = second;
	}

	public override bool Equals(object obj)
	{
		// Falls back to ValueType equality, which compares the fields and gives false for anything
		// that is not an IntPair; the typed Equals avoids boxing.
		return base.Equals(obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public bool Equals(IntPair other)
	{
		if (First.Equals(other.First))
		{
			return Second.Equals(other.Second);
		}
		return false;
	}

	/// <summary>
	/// Example: (1, 2) == (1, 3) finds First equal, then fails on Second, giving false.
	/// </summary>
	public static bool operator ==(IntPair left, IntPair right)
	{
		int leftFirst = left.First;
		int rightFirst = right.First;
		if (leftFirst == rightFirst)
		{
			return left.Second == right.Second;
		}
		return false;
	}

	/// <summary>
	/// Mirror of ==: a First mismatch returns true at once without reading Second.
	/// </summary>
	public static bool operator !=(IntPair left, IntPair right)
	{
		int leftFirst = left.First;
		int rightFirst = right.First;
		if (leftFirst == rightFirst)
		{
			return !(left.Second == right.Second);
		}
		return true;
	}
}
internal sealed partial class FontResource : ColorSpaceBase2
{
	/// <summary>
	/// Every constructor except the entries-only one sets this explicitly; that one leaves it at
	/// the enum's default, and the name-only constructor fixes it to Standard.
	/// </summary>
	public readonly DefinitionKind Mode;

	public readonly LabeledNode[] Operands2;

	/// <summary>
	/// Only the entries-taking, full public and copy constructors fill this; otherwise it stays
	/// null.
	/// </summary>
	public readonly KeyValuePair<string, ExpressionBuilder3>[] Entries;

	public readonly ExpressionBuilder3 Primary;

	public readonly ExpressionBuilder3 Secondary;

	public static readonly ExpressionBuilder3 PlainNormal;

	public static readonly ExpressionBuilder3 PlainAlternate;

	public static readonly ExpressionBuilder3 FormNormal;

	public static readonly ExpressionBuilder3 FormAlternate;

	[SpecialName]
	public override AtomKind CreateWriter()
	{
		// Reports the font atom kind for this resource.
		return AtomKind.Font;
	}

	/// <summary>
	/// Every Create overload builds an unwrapped FontResource and returns it inside a
	/// ColorSpaceWrapper that carries the given AtomFlag.
	/// </summary>
	public static ExpressionBuilder3 Create(SpecVersion version, string name, AtomFlag flag, KeyValuePair<string, ExpressionBuilder3>[] entries)
	{
		return new ColorSpaceWrapper(new FontResource(version, name, entries), flag);
	}

	public static ExpressionBuilder3 Create(SpecVersion version, AtomFlag flag, ExpressionBuilder3 primary, ExpressionBuilder3 secondary)
	{
		// Without an explicit name, this uses the same fixed resolved name as the version-and-flag
		// overload, with Default mode.
		return new ColorSpaceWrapper(new FontResource(version, ManifestStrings.ResolveString(-42206457), DefinitionKind.Default, primary, secondary), flag);
	}

	public static ExpressionBuilder3 Create(SpecVersion version, string name, AtomFlag flag, ExpressionBuilder3 primary, ExpressionBuilder3 secondary)
	{
		return new ColorSpaceWrapper(new FontResource(version, name, DefinitionKind.Default, primary, secondary), flag);
	}

	public static ExpressionBuilder3 Create(SpecVersion version, string name, DefinitionKind mode, AtomFlag flag, ExpressionBuilder3 primary, ExpressionBuilder3 secondary)
	{
		return new ColorSpaceWrapper(new FontResource(version, name, mode, primary, secondary), flag);
	}

	public static ExpressionBuilder3 Create(SpecVersion version, AtomFlag flag)
	{
		return new ColorSpaceWrapper(new FontResource(version, ManifestStrings.ResolveString(-42206457)), flag);
	}

	public FontResource(SpecVersion version, PdfObjectKind kind, string name, DefinitionKind mode, LabeledNode[] operands, ExpressionBuilder3 primary, ExpressionBuilder3 secondary, KeyValuePair<string, ExpressionBuilder3>[] entries)
		: base(version, kind, name)
	{
		Mode = mode;
		Operands2 = operands;
		Entries = entries;
		Primary = primary;
		Secondary = secondary;
	}

	private FontResource(SpecVersion version, string name)
		: base(version, name)
	{
		Mode = DefinitionKind.Standard;
	}

	private FontResource(SpecVersion version, string name, KeyValuePair<string, ExpressionBuilder3>[] entries)
		: base(version, name)
	{
		Entries = entries;
	}

	private FontResource(SpecVersion version, string name, DefinitionKind mode, ExpressionBuilder3 primary, ExpressionBuilder3 secondary)
		: base(version, name)
	{
		Mode = mode;
		Primary = primary;
		Secondary = secondary;
	}

	/// <summary>
	/// Copies the fields by reference, so the Operands2 and Entries arrays are shared with the
	/// source; only the base receives the new nodes.
	/// </summary>
	private FontResource(FontResource source, NumberedNode[] nodes)
		: base(source, nodes)
	{
		Mode = source.Mode;
		Operands2 = source.Operands2;
		Entries = source.Entries;
		Primary = source.Primary;
		Secondary = source.Secondary;
	}

	static FontResource()
	{
		// Builds four shared presets. The Plain pair uses the fixed default name. The Form pair
		// uses a second fixed name, LookupTableNode.Secondary as primary and an indirect
		// FormXObject DerivedStyleNode as secondary. Within each pair the two differ only by
		// AtomFlag None versus Indirect.
		PlainNormal = Create(ColorSpaceBase2.CreateMinValue(), AtomFlag.None);
		PlainAlternate = Create(ColorSpaceBase2.CreateMinValue(), AtomFlag.Indirect);
		FormNormal = Create(ColorSpaceBase2.CreateMinValue(), ManifestStrings.ResolveString(-42206414), AtomFlag.None, LookupTableNode.Secondary, new DerivedStyleNode(ColorSpaceBase2.CreateMinValue(), PdfObjectKind.FormXObject, AtomFlag.Indirect, null, null));
		FormAlternate = Create(ColorSpaceBase2.CreateMinValue(), ManifestStrings.ResolveString(-42206414), AtomFlag.Indirect, LookupTableNode.Secondary, new DerivedStyleNode(ColorSpaceBase2.CreateMinValue(), PdfObjectKind.FormXObject, AtomFlag.Indirect, null, null));
	}
}
internal partial class StringStreamSource : ByteRangeLocatorBase
{
	private string text;

	public StringStreamSource(string text)
	{
		this.text = text;
	}

	/// <summary>
	/// Only data.Length is read from the array and is passed for both size arguments; the payload
	/// is the stored text in the given encoding, so a null text throws ArgumentNullException.
	/// </summary>
	public OrderedChunk Encode(byte[] data, Encoding encoding)
	{
		return new OrderedChunk(data.Length, data.Length, encoding.GetBytes(text));
	}
}
[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct IptcHandle : IStateCommittable, IValidatable
{
	/// <summary>
	/// Each native entry point is declared twice, once per library bitness, and the wrappers below
	/// choose one with Product.Uses32Bit; strings marshal as UTF-16 and error outputs come back as
	/// BSTRs.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_create", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr Create32(IntPtr image);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_create", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr Create64(IntPtr image);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_release", ExactSpelling = true, SetLastError = true)]
		public static extern void Release32(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_release", ExactSpelling = true, SetLastError = true)]
		public static extern void Release64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_loadInfo", ExactSpelling = true, SetLastError = true)]
		public static extern void LoadInfo32(IntPtr handle, IntPtr image, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_loadInfo", ExactSpelling = true, SetLastError = true)]
		public static extern void LoadInfo64(IntPtr handle, IntPtr image, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_get_PropInt", ExactSpelling = true, SetLastError = true)]
		public static extern int GetPropInt32(IntPtr handle, int property);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_get_PropInt", ExactSpelling = true, SetLastError = true)]
		public static extern int GetPropInt64(IntPtr handle, int property);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_get_IPTCItemInt", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr GetItem32(IntPtr handle, int index);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_get_IPTCItemInt", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr GetItem64(IntPtr handle, int index);

		/// <summary>
		/// Shares its name with the index overload but binds a different entry point: this one
		/// looks an item up by name and returns an int.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_get_IPTCItemString", ExactSpelling = true, SetLastError = true)]
		public static extern int GetItem32(IntPtr handle, string name);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_get_IPTCItemString", ExactSpelling = true, SetLastError = true)]
		public static extern int GetItem64(IntPtr handle, string name);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Add", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr Add32(IntPtr handle, string key, bool flag);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Add", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr Add64(IntPtr handle, string key, bool flag);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Delete", ExactSpelling = true, SetLastError = true)]
		public static extern void Delete32(IntPtr handle, string key);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Delete", ExactSpelling = true, SetLastError = true)]
		public static extern void Delete64(IntPtr handle, string key);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Value", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Value32(IntPtr handle, string key);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Value", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Value64(IntPtr handle, string key);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Values", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Values32(IntPtr handle, string key, string separator);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_Values", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Values64(IntPtr handle, string key, string separator);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_EmbedString", ExactSpelling = true, SetLastError = true)]
		public static extern void Embed32(IntPtr handle, string path, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_EmbedString", ExactSpelling = true, SetLastError = true)]
		public static extern void Embed64(IntPtr handle, string path, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Takes a byte buffer and its length, and returns a native buffer pointer and a size
		/// through out parameters.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_EmbedData", ExactSpelling = true, SetLastError = true)]
		public static extern void Embed32(IntPtr handle, byte[] data, int length, out IntPtr buffer, out int size, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NIptc_EmbedData", ExactSpelling = true, SetLastError = true)]
		public static extern void Embed64(IntPtr handle, byte[] data, int length, out IntPtr buffer, out int size, [MarshalAs(UnmanagedType.BStr)] out string error);
	}

	/// <summary>
	/// Raw native pointer. IptcHandle is a struct, so every copy carries the same pointer, and Free
	/// on one copy releases it for all of them.
	/// </summary>
	private IntPtr handle;

	private IptcHandle(IntPtr handle)
	{
		this.handle = handle;
		// Paired with ReleaseReference in Free.
		NativeHandleHolder.AddReference(this.handle);
	}

	[SpecialName]
	public bool IsSatisfied()
	{
		// True for default(IptcHandle), whose pointer is zero.
		return handle == IntPtr.Zero;
	}

	public override bool Equals(object obj)
	{
		// Two handles are equal exactly when they hold the same pointer, which matches
		// GetHashCode.
		if (obj is IptcHandle && this == (IptcHandle)obj)
		{
			return true;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return handle.GetHashCode();
	}

	public static bool operator ==(IptcHandle left, IptcHandle right)
	{
		return left.handle == right.handle;
	}

	public static bool operator !=(IptcHandle left, IptcHandle right)
	{
		return !(left.handle == right.handle);
	}

	void IStateCommittable.Commit()
	{
		// Committing the handle's state frees it.
		Free();
	}

	public void Free()
	{
		// The native release comes first and the holder's reference is dropped after it; the
		// pointer field itself is not cleared, so this copy still compares equal to the others
		// afterwards.
		if (Product.Uses32Bit)
		{
			NativeMethods.Release32(handle);
		}
		else
		{
			NativeMethods.Release64(handle);
		}
		NativeHandleHolder.ReleaseReference(handle);
	}

	public void LoadInfo(ImageHandle2 image, out string error)
	{
		// ErrorThrower.Default() runs before the native call here, in DeleteItem and in both embed
		// methods; GetInt and GetItem skip it.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			// Any error text from the native side arrives in error instead of as an exception.
			NativeMethods.LoadInfo32(handle, image.GetHandle(), out error);
		}
		else
		{
			NativeMethods.LoadInfo64(handle, image.GetHandle(), out error);
		}
	}

	public int GetInt(int property)
	{
		if (!Product.Uses32Bit)
		{
			return NativeMethods.GetPropInt64(handle, property);
		}
		return NativeMethods.GetPropInt32(handle, property);
	}

	public IptcItemHandle GetItem(int index)
	{
		// The returned item handle wraps the native pointer for the given index as it comes back.
		return new IptcItemHandle(Product.Uses32Bit ? NativeMethods.GetItem32(handle, index) : NativeMethods.GetItem64(handle, index));
	}

	public void DeleteItem(string key)
	{
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			NativeMethods.Delete32(handle, key);
		}
		else
		{
			NativeMethods.Delete64(handle, key);
		}
	}

	public void EmbedString(string path, out string error)
	{
		// Demands read and write file access to path first; if that is not granted, a
		// SecurityException is thrown before any native code runs.
		new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write, path).Demand();
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			NativeMethods.Embed32(handle, path, out error);
		}
		else
		{
			NativeMethods.Embed64(handle, path, out error);
		}
	}

	public void EmbedData(byte[] data, int length, out IntPtr buffer, out int size, out string error)
	{
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			// The native call supplies buffer and size, and error carries any failure text.
			NativeMethods.Embed32(handle, data, length, out buffer, out size, out error);
		}
		else
		{
			NativeMethods.Embed64(handle, data, length, out buffer, out size, out error);
		}
	}
}

/*
 * Gathers several small helpers used by the image code. StringAtom wraps a native atom handle,
 * keeps its text or raw bytes in one handle property, and offers static conversions between atom
 * strings, mapped characters and dates. GradientState packs a gradient's record count, colour
 * interpolation mode and spread method into one byte, and each setter replaces only its own bits.
 * StreamMemoryCopier moves data between a managed stream and unmanaged memory through one reusable
 * 8192-byte buffer. ColorRgba holds a colour as four doubles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>String atom.</summary>
[Category("Component")]
internal sealed class StringAtom : Atom, System.IEquatable<StringAtom>, System.IComparable<StringAtom>
{
	internal StringAtom(AtomHandle a) : base(a) { }

	/******** Constructors ********/

	/// <summary>Create a string atom.</summary>
	[Category("Settings")]
	[Description("Create a string atom.")]
	public StringAtom()
	{
		this.Handle = AtomHandle.Create(AtomFlags.String);
	}

	/// <summary>Create a string atom from a string.</summary>
	[Category("Settings")]
	[Description("Create a string atom from a string.")]
	public StringAtom(string text)
	{
		this.Handle = AtomHandle.Create(AtomFlags.String);
		this.Handle.SetStringProp(LookupKeys.LookupKey15, 0, text);
		// Keeps this atom reachable until the native property write above has finished, so the
		// wrapper cannot be collected mid-call.
		GC.KeepAlive(this);
	}

	/// <summary>Create a string atom from an array of bytes.</summary>
	[Category("Settings")]
	[Description("Create a string atom from an array of bytes.")]
	public StringAtom(byte[] bytes)
	{
		this.Handle = AtomHandle.Create(AtomFlags.String);
		// A null array leaves a string atom with no data written, although the handle is still
		// created.
		if (bytes == null) return;
		this.Handle.SetDataProp(LookupKeys.LookupKey15, 0, bytes, bytes.Length);
		GC.KeepAlive(this);
	}

	/******** Properties ********/

	/// <summary>The text of the string.</summary>
	[Category("Settings")]
	[Description("The text of the string.")]
	public string Text
	{
		// Text and RawBytes read and write the same property at index 0, so setting either one
		// replaces what the other returns.
		get { return this.Handle.GetStringProp(LookupKeys.LookupKey15, 0); } set { this.Handle.SetStringProp(LookupKeys.LookupKey15, 0, value); GC.KeepAlive(this); }
	}

	/// <summary>The raw un-encoded bytes of the string.</summary>
	[Category("Settings")]
	[Description("The raw un-encoded bytes of the string.")]
	public byte[] RawBytes
	{
		get { byte[] bytes = ImageGlueHelpers2.ReadBytesSkipping(this.Handle, LookupKeys.LookupKey15, 0, 0, 0); GC.KeepAlive(this); return bytes; }
		// value.Length is read directly, so a null value throws instead of clearing the bytes.
		set { this.Handle.SetDataProp(LookupKeys.LookupKey15, 0, value, value.Length); GC.KeepAlive(this); }
	}

	/******** Functions ********/

	/// <summary>Test whether the two StringAtoms are the same.</summary>
	[Category("Settings")]
	[Description("Test whether the two StringAtoms are the same.")]
	public bool Equals(StringAtom sat)
	{
		// Equality and comparison are both left to the Atom base class; nothing specific to
		// strings is compared here.
		return base.Equals(sat);
	}

	/// <summary>Test whether <c>this</c> comes before, after, or is equal to the provided <c>StringAtom</c>. Returns a value less than, greater than, or equal to 0.</summary>
	public int CompareTo(StringAtom other)
	{
		return base.CompareTo(other);
	}

	[Category("Settings")]
	public static StringBuilder Translate(string text, IDictionary<char, char> character_map, StringBuilder result)
	{
		// A null builder is replaced by a new one, so callers can pass null and use the returned
		// builder.
		if (result == null) result = new StringBuilder();
		return ImageGlueHelpers2.AppendLiteral(text, character_map, result);
	}

	[Category("Settings")]
	public static StringBuilder TranslateReverse(string text, IDictionary<char, char> character_map, StringBuilder result)
	{
		if (result == null) result = new StringBuilder();
		return ImageGlueHelpers2.AppendAngleCodes(text, character_map, result);
	}

	/// <summary>Convert a single atom to its text.</summary>
	[Category("Settings")]
	public static StringBuilder AppendAtomText(string atom_string, StringBuilder result)
	{
		if (result == null) result = new StringBuilder();
		// The parsed atom is disposed when the block exits, after its text has been copied into
		// the builder; an atom that is not a string atom throws.
		using (Atom atom = Atom.FromString(atom_string))
		{
			StringAtom satom = atom as StringAtom;
			if (satom == null) throw IGException.Create(ManifestStrings.ResolveString(-42060139));
			result.Append(satom.Text);
			return result;
		}
	}

	/// <summary>Convert a single atom to a unicode character string, reading two characters per code.</summary>
	[Category("Settings")]
	public static StringBuilder AppendUnicodeText(string atom_string, StringBuilder result)
	{
		if (result == null) result = new StringBuilder();
		using (Atom atom = Atom.FromString(atom_string))
		{
			StringAtom satom = atom as StringAtom;
			if (atom as StringAtom == null) throw IGException.Create(ManifestStrings.ResolveString(-42060139));
			string str = satom.Text;
			// Integer division drops a trailing odd character, so a 5-character string yields two
			// characters.
			for (int count = str.Length / 2, i = 0; i < count; i++)
			{
				// Each pair forms one code as high*256 + low: the pair (0x00, 0x41) gives 0x41,
				// which is 'A', and (0x01, 0x02) gives 0x0102.
				int characterCode = (str[i * 2] * 256) + str[i * 2 + 1];
				result.Append((char)characterCode);
			}
			return result;
		}
	}

	/// <summary>Convert a DateTime to a supported atom string.</summary>

	[Category("Settings")]
	public static string FormatDate(DateTime dt)
	{
		return Utilities.FormatDateWithOffset(dt);
	}

	/// <summary>Convert an atom string to a DateTime.</summary>
	[Category("Settings")]
	public static DateTime ParseDate(string text)
	{
		return Utilities.ParsePdfDate(text, false);
	}
}

/// <summary>
/// Auto layout lets the runtime order the two fields, so this struct is not meant to be marshalled
/// to native code with a fixed layout.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct IntPoint2
{
	public int X;
	public int Y;

	public IntPoint2(int x, int y)
	{
		X = x;
		Y = y;
	}
}

internal partial struct GradientState
{
	// bits 0-3 = record count, bits 4-5 = color interpolation mode, bits 6-7 = spread method

	[Flags]
	private enum GradientFlags : byte
	{
		/// <summary>
		/// The zero-valued members mark the defaults of their fields: sRGB interpolation and pad
		/// spread are what read back when those bits are clear.
		/// </summary>
		RecordCountMask = 0x0F,
		SRgbLinearInterpolation = 0,
		ScRgbLinearInterpolation = 0x10,
		ColorInterpolationModeMask = 0x30,
		PadSpread = 0,
		ReflectSpread = 0x40,
		RepeatSpread = 0x80,
		SpreadMethodMask = 0xC0
	}

	public byte ToByte()
	{
		return (byte)this.flags;
	}

	public void FromByte(byte value)
	{
		this.flags = (GradientFlags)value;
	}

	public byte GetRecordCount()
	{
		// Masks off the mode bits, so for 0x43 (reflect spread, three records) this returns 3.
		return (byte)((byte)this.flags & 0x0F);
	}

	public void SetRecordCount(byte value)
	{
		// Keeps the mode and spread bits and ORs in value without masking it, so value must be 0
		// to 15; with flags 0x45 and value 3 the result is 0x43.
		this.flags = (GradientFlags)((byte)(this.flags & (GradientFlags.ColorInterpolationModeMask | GradientFlags.SpreadMethodMask)) | value);
	}

	public GradientSpreadMethod GetSpreadMethod()
	{
		// 0xC0 reads as pad, because only an exact reflect (0x40) or repeat (0x80) matches a case.
		switch (this.flags & GradientFlags.SpreadMethodMask)
		{
		case GradientFlags.ReflectSpread:
			return GradientSpreadMethod.spreadReflect;
		case GradientFlags.RepeatSpread:
			return GradientSpreadMethod.spreadRepeat;
		default:
			return GradientSpreadMethod.spreadPad;
		}
	}

	public void SetSpreadMethod(GradientSpreadMethod spreadMethod)
	{
		GradientFlags bits;
		switch (spreadMethod)
		{
		// An unrecognised spread method returns early and leaves flags unchanged.
		default:
			return;
		case GradientSpreadMethod.spreadPad:
			bits = GradientFlags.PadSpread;
			break;
		case GradientSpreadMethod.spreadReflect:
			bits = GradientFlags.ReflectSpread;
			break;
		case GradientSpreadMethod.spreadRepeat:
			bits = GradientFlags.RepeatSpread;
			break;
		}
		// The record count and interpolation bits are kept, so only the spread bits change.
		this.flags = (this.flags & (GradientFlags.RecordCountMask | GradientFlags.ColorInterpolationModeMask)) | bits;
	}

	public ColorInterpolationMode GetColorInterpolation()
	{
		// Only the exact value 0x10 means scRGB; 0x00, 0x20 and 0x30 all read as sRGB.
		if ((this.flags & GradientFlags.ColorInterpolationModeMask) == GradientFlags.ScRgbLinearInterpolation)
		{
			return ColorInterpolationMode.scRGBLinearInterpolation;
		}
		return ColorInterpolationMode.sRGBLinearInterpolation;
	}

	public void SetColorInterpolation(ColorInterpolationMode interpolationMode)
	{
		GradientFlags bits;
		switch (interpolationMode)
		{
		case ColorInterpolationMode.sRGBLinearInterpolation:
			bits = GradientFlags.SRgbLinearInterpolation;
			break;
		case ColorInterpolationMode.scRGBLinearInterpolation:
			bits = GradientFlags.ScRgbLinearInterpolation;
			break;
		default:
			return;
		}
		this.flags = (this.flags & (GradientFlags.RecordCountMask | GradientFlags.SpreadMethodMask)) | bits;
	}

	public override string ToString()
	{
		return flags.ToString();
	}

	// data
	private GradientFlags flags;
}

#pragma warning disable CS0675, CS0693
internal sealed class ImageResources : OpcodeBase
{
	public ImageResources() { }
	public Bounds2 Palette;
	public StrokeFlags Filter;

	public override ElementKind2 Holder()
	{
		return ElementKind2.ImageResources;
	}
}
#pragma warning restore CS0675, CS0693

internal abstract class BaseResource
{
	protected BaseResource() { }
}

/// <summary>
/// Not threadsafe.
/// </summary>
internal sealed class StreamMemoryCopier
{
	private Stream stream;
	/// <summary>
	/// The buffer is allocated on first use at 8192 bytes and reused by every later copy, which is
	/// why one instance must not be shared across threads.
	/// </summary>
	private byte[] buffer;

	public StreamMemoryCopier(Stream stream)
	{
		this.stream = stream;
	}

	public Stream GetStream()
	{
		return this.stream;
	}

	public int ProcessRegion(NativeContext2 context, NativeSource source, IntPtr piDestImageData, IntPtr piDestTransform, int destRowStride, IntPtr piSourceImageData, IntPtr piSourceTransform, int sourceRowStride)
	{
		NativeArray[] destTransform = NativeCallDispatcher.ReadTypeArray(piDestTransform, destRowStride);
		NativeArray[] sourceTransform = NativeCallDispatcher.ReadTypeArray(piSourceTransform, sourceRowStride);
		return StreamInterop.InvokeStream(this, piDestImageData, destTransform, piSourceImageData, sourceTransform);
	}

	/// <summary>Copies a stream. It is the caller's responsibility to seek if necessary.</summary>
	public long ReadIntoMemory(IntPtr piDestBuffer, long byteCount)
	{
		// Returns the number of bytes copied, which can be less than byteCount when the stream
		// runs short.
		if (byteCount <= 0) return 0;
		if (this.buffer == null) this.buffer = new byte[8192];
		long copied = 0;
		int bytesRead;
		do
		{
			// Each pass asks for a full buffer or the remainder: with byteCount 10000, the first
			// pass requests 8192 bytes and the second 1808.
			bytesRead = byteCount - copied >= this.buffer.Length ? this.buffer.Length : (int)(byteCount - copied);
			bytesRead = this.stream.Read(this.buffer, 0, bytesRead);
			if (bytesRead > 0)
			{
				// The first chunk goes to the start of the destination, and each later chunk is
				// offset by the bytes already copied.
				NativeInterop.CopyArray(this.buffer, 0, copied <= 0 ? piDestBuffer : NumericHelper.OffsetPointer(piDestBuffer, copied), bytesRead);
			}
			copied += (uint)bytesRead;
		}
		while (bytesRead >= this.buffer.Length && copied < byteCount);
		return copied;
	}

	/// <summary>Copies a stream. It is the caller's responsibility to seek if necessary.</summary>
	public void WriteFromMemory(IntPtr piSourceBuffer, long byteCount)
	{
		if (byteCount <= 0) return;
		if (this.buffer == null) this.buffer = new byte[8192];
		long copied = 0;
		do
		{
			int bytesToRead = byteCount - copied >= this.buffer.Length ? this.buffer.Length : (int)(byteCount - copied);
			// Copies the next chunk out of unmanaged memory at the running offset, so 10000 bytes
			// are written as 8192 and then 1808.
			NativeInterop.CopyArray(copied <= 0 ? piSourceBuffer : NumericHelper.OffsetPointer(piSourceBuffer, copied), this.buffer, 0, bytesToRead);
			this.stream.Write(this.buffer, 0, bytesToRead);
			copied += bytesToRead;
		}
		while (copied < byteCount);
	}

}
/// <summary>Manipulation of colors.</summary>
internal sealed class ColorRgba
{
	public double Alpha;
	public double Blue;
	public double Green;
	public double Red;

	/******** Creation ********/

	public ColorRgba(ColorRgba color)
	{
		this.Red = color.Red;
		this.Green = color.Green;
		this.Blue = color.Blue;
		this.Alpha = color.Alpha;
	}

	public ColorRgba(double red, double green, double blue, double alpha)
	{
		this.Red = red;
		this.Green = green;
		this.Blue = blue;
		this.Alpha = alpha;
	}

	public ColorRgba(Color32 color)
	{
		this.Red = color.G / 255D;
		this.Green = color.B / 255D;
		this.Blue = color.A / 255D;
		this.Alpha = color.R / 255D;
	}

	/// <summary>Test for color equality.</summary>
	public bool IsEqualTo(ColorRgba color)
	{
		if (color == null) return false;
		// The channels are compared with exact double equality, so values that differ only by
		// rounding count as unequal.
		if (this.Red == color.Red && this.Green == color.Green && this.Blue == color.Blue && this.Alpha == color.Alpha) return true;
		return false;
	}

}

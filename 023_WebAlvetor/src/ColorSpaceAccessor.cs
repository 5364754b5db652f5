/*
 * Reads and writes a color space through a NativeDocument's shared data buffer. Each access holds
 * the document's sync root and pairs a numbered Execute call with a MediaWriter byte or structure
 * read or write. Native codes map onto ColorSpace values many-to-one, so a value read back may not
 * name the exact code stored. Stream data is loaded once and cached, and any real color space
 * change clears that cache.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

sealed partial class ColorSpaceAccessor {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeDocument document;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool streamLoaded;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StreamResult streamResult;
	/// <summary>
	/// Pack = 1 leaves no padding between the 4-byte count and the pointer, so the layout matches
	/// the bytes read back from the document buffer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	private struct RawStreamData {
		public int ByteCount;

		public IntPtr DataPointer;
	}

	internal ColorSpaceAccessor(NativeDocument document) {
		this.document = document;
	}

	/// <summary>
	/// Several codes collapse onto one value: Ycck gives DeviceCMYK, YCbCr and Rgba give DeviceRGB,
	/// and every Icc code gives ICCBased.
	/// </summary>
	private static ColorSpace ToColorSpace(ColorSpaceAccessor.ColorSpaceCode code) {
		switch (code) {
			case ColorSpaceCode.Gray:
				return ColorSpace.DeviceGray;
			case ColorSpaceCode.Rgb:
				return ColorSpace.DeviceRGB;
			case ColorSpaceCode.Cmyk:
				return ColorSpace.DeviceCMYK;
			case ColorSpaceCode.Lab:
				return ColorSpace.Lab;
			case ColorSpaceCode.Ycck:
				return ColorSpace.DeviceCMYK;
			case ColorSpaceCode.YCbCr:
				return ColorSpace.DeviceRGB;
			case ColorSpaceCode.CalGray:
				return ColorSpace.CalGray;
			case ColorSpaceCode.CalRgb:
				return ColorSpace.CalRGB;
			case ColorSpaceCode.IccGray:
			case ColorSpaceCode.IccRgb:
			case ColorSpaceCode.IccCmyk:
			case ColorSpaceCode.IccLab:
			case ColorSpaceCode.IccN:
				return ColorSpace.ICCBased;
			case ColorSpaceCode.Rgba:
				return ColorSpace.DeviceRGB;
			case ColorSpaceCode.Indexed:
				return ColorSpace.Indexed;
			case ColorSpaceCode.Separation:
				return ColorSpace.Separation;
			case ColorSpaceCode.DeviceN:
				return ColorSpace.DeviceN;
			case ColorSpaceCode.Pattern:
				return ColorSpace.Pattern;
			case ColorSpaceCode.IccBased:
				return ColorSpace.ICCBased;
			case ColorSpaceCode.Unknown:
			default:
				// Unknown and any undefined code throw, so ReadColorSpace and ColorSpaceFromByte
				// throw on a byte with no mapping.
				throw new ArgumentException(ResourceStrings.Get(-1749468420));
		}
	}

	/// <summary>
	/// ICCBased always maps to the generic IccBased code, never to one of the specific Icc
	/// variants.
	/// </summary>
	private static ColorSpaceCode ToColorSpaceCode(ColorSpace colorSpace) {
		switch (colorSpace) {
			case ColorSpace.DeviceGray:
				return ColorSpaceCode.Gray;
			case ColorSpace.DeviceRGB:
				return ColorSpaceCode.Rgb;
			case ColorSpace.DeviceCMYK:
				return ColorSpaceCode.Cmyk;
			case ColorSpace.CalGray:
				return ColorSpaceCode.CalGray;
			case ColorSpace.CalRGB:
				return ColorSpaceCode.CalRgb;
			case ColorSpace.ICCBased:
				return ColorSpaceCode.IccBased;
			case ColorSpace.Lab:
				return ColorSpaceCode.Lab;
			case ColorSpace.Indexed:
				return ColorSpaceCode.Indexed;
			case ColorSpace.Pattern:
				return ColorSpaceCode.Pattern;
			case ColorSpace.Separation:
				return ColorSpaceCode.Separation;
			case ColorSpace.DeviceN:
				return ColorSpaceCode.DeviceN;
			case ColorSpace.None:
			default:
				throw new ArgumentException(ResourceStrings.Get(-1749468451));
		}
	}

	/// <summary>
	/// Any byte is accepted by the cast; values outside the enum reach the default branch and
	/// throw.
	/// </summary>
	internal static ColorSpace ColorSpaceFromByte(byte value) {
		return ToColorSpace((ColorSpaceCode)value);
	}

	public ColorSpace ReadColorSpace() {
		ColorSpace result;
		lock (document.GetSyncRoot()) {
			document.Execute(1);
			result = ToColorSpace((ColorSpaceCode)MediaWriter.ReadByte(document.GetData()));
		}

		return result;
	}

	public void WriteColorSpace(ColorSpace colorSpace) {
		SetColorSpace(colorSpace, readBack: false);
	}

	/// <summary>
	/// Worked case: if the stored code is Rgba, the current value is DeviceRGB, so asking for
	/// DeviceRGB returns at once without writing the Rgb code.
	/// </summary>
	internal ColorSpace SetColorSpace(ColorSpace colorSpace, bool readBack) {
		ColorSpaceCode code;
		lock (document.GetSyncRoot()) {
			document.Execute(1);
			code = (ColorSpaceCode)MediaWriter.ReadByte(document.GetData());
			ColorSpace current = ToColorSpace(code);
			if (colorSpace == current) {
				// Returning inside the lock skips the write and keeps the cached stream, since
				// nothing changed.
				return colorSpace;
			}

			code = ToColorSpaceCode(colorSpace);
			MediaWriter.WriteByte(document.GetData(), (byte)code);
			// With readBack, the result is taken from the code the document reports after the
			// write, not from the value that was asked for.
			document.Execute(3);
			if (readBack) {
				document.Execute(1);
				code = (ColorSpaceCode)MediaWriter.ReadByte(document.GetData());
			}
		}

		// Clearing both fields makes the next GetStream or GetStreamText call LoadStreamData
		// again.
		streamLoaded = false;
		streamResult = null;
		if (!readBack) {
			return colorSpace;
		}

		return ToColorSpace(code);
	}

	public Stream GetStream() {
		// The separate flag lets a null result be cached too, so a document with no stream bytes
		// is not queried again.
		if (!streamLoaded) {
			streamLoaded = true;
			streamResult = LoadStreamData();
		}

		if (streamResult == null) {
			return null;
		}

		return streamResult.Stream;
	}

	public String GetStreamText() {
		if (!streamLoaded) {
			streamLoaded = true;
			streamResult = LoadStreamData();
		}

		if (streamResult == null) {
			return null;
		}

		return streamResult.Text;
	}

	/// <summary>
	/// The lock covers only the execute and read, so the stream is built after the lock is
	/// released.
	/// </summary>
	internal StreamResult LoadStreamData() {
		RawStreamData rawData;
		lock (document.GetSyncRoot()) {
			document.Execute(2);
			rawData = (RawStreamData)MediaWriter.ReadStructure(document.GetData(), typeof(RawStreamData));
		}

		StreamResult result = null;
		// A count of zero or below gives null rather than an empty stream.
		if (rawData.ByteCount > 0) {
			result = new StreamResult();
			// Text is the pointer value formatted as a number, not the stream content.
			result.Text = rawData.DataPointer.ToString();
			result.Stream = MediaWriter.CreateStream(rawData.DataPointer, rawData.ByteCount);
		}

		return result;
	}
}

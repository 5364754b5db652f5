/*
 * Image pattern whose data is fetched lazily through a NativeCallSite. Each fetch locks the site's
 * object, invokes a numbered native entry, and reads the result through NativeReader from the
 * pointer the site resolves. Bytes, resources and a pattern flag are cached in fields.
 * CheckColorSpace drops all three, plus the base loaded state and decode buffer, whenever the
 * descriptor's colour-space kind differs from the last one seen. The constructors only store
 * values; the second also records an owner and a shape.
 */
using System;
using System.Diagnostics;

sealed class DeferredTag:PatternBase {
	/// <summary>
	/// Leaves Owner and Shape null, so HasShape is false and GetShapeData returns null.
	/// </summary>
	internal DeferredTag (AffineTransform transform_, int componentCount_, int bitsPerComponent_, string spaceName_, bool enabled_, bool hidden_, double ratio_, ColorSpaceMap descriptor_, int index_, PinnedBufferBinding softMask_, NativeCallSite nativeSite_) {
		SetFilter (transform_);
		SetComponentCount (componentCount_);
		SetBitsPerComponent (bitsPerComponent_);
		SetSpaceName (spaceName_);
		IsEnabled = enabled_;
		IsHidden = hidden_;
		Ratio = ratio_;
		Descriptor = descriptor_;
		Index = index_;
		SetSoftMask (softMask_);
		nativeSite = nativeSite_;
	}
	internal DeferredTag (AffineTransform transform_, int componentCount_, int bitsPerComponent_, string spaceName_, bool enabled_, bool hidden_, StrokeParameters owner_, RectOptions shape_, double ratio_, ColorSpaceMap descriptor_, int index_, PinnedBufferBinding softMask_, NativeCallSite nativeSite_) {
		SetFilter (transform_);
		SetComponentCount (componentCount_);
		SetBitsPerComponent (bitsPerComponent_);
		SetSpaceName (spaceName_);
		IsEnabled = enabled_;
		IsHidden = hidden_;
		Owner = owner_;
		Shape = shape_;
		Ratio = ratio_;
		Descriptor = descriptor_;
		Index = index_;
		SetSoftMask (softMask_);
		nativeSite = nativeSite_;
	}
	/// <summary>
	/// Not cached, so every call invokes the native entry again. The lock keeps the invoke and the
	/// pointer read together, so no other call on the same site runs between them.
	/// </summary>
	public string[] GetNames () {
		string[] names_;
		lock (nativeSite.AsObject ()) {
			nativeSite.InvokeNative (1);
			names_ = NativeReader.ReadUnicodeStrings (nativeSite.ResolvePointer ());
		}
		return names_;
	}
	/// <summary>
	/// Returns null when the pointer yields no reader, unlike GetResources and HasPatternFlag,
	/// which throw.
	/// </summary>
	internal override PixelBuffer2 CreateDecodeSource () {
		PixelBuffer2 result_ = null;
		lock (nativeSite.AsObject ()) {
			nativeSite.InvokeNative (2);
			NativeReader? reader_ = NativeReader.FromPointer (nativeSite.ResolvePointer ());
			if (reader_.HasValue) result_ = reader_.GetValueOrDefault ().ReadMatrix ();
		}
		return result_;
	}
	public override PdfColor[] GetDecodeArray () {
		CheckColorSpace ();
		return base.GetDecodeArray ();
	}
	/// <summary>
	/// The cache is checked only after CheckColorSpace, so bytes read under an earlier colour space
	/// are not returned.
	/// </summary>
	public byte[] GetBytes () {
		CheckColorSpace ();
		if (bytes == null) {
			lock (nativeSite.AsObject ()) {
				nativeSite.InvokeNative (3);
				bytes = NativeReader.ReadByteArray (nativeSite.ResolvePointer ());
			}
		}
		return bytes;
	}
	/// <summary>
	/// Clears the base loaded state and decode buffer, but leaves bytes, resources and patternFlag
	/// cached.
	/// </summary>
	public void Reset () {
		lock (nativeSite.AsObject ()) {
			nativeSite.InvokeNative (6);
			SetLoaded (false);
			SetDecodeBuffer (null);
		}
	}
	public override ColorSpaceKind GetColorSpace () {
		return Descriptor.GetKind ();
	}
	/// <summary>
	/// Throws DataSourceException if the native result yields no reader; otherwise the frame is
	/// kept until the colour space changes.
	/// </summary>
	public override PixelBuffer GetResources () {
		CheckColorSpace ();
		if (resources == null) {
			lock (nativeSite.AsObject ()) {
				nativeSite.InvokeNative (5);
				NativeReader? reader_ = NativeReader.FromPointer (nativeSite.ResolvePointer ());
				if (!reader_.HasValue) throw new DataSourceException (ManifestStrings.ResolveString (-42025472));
				resources = reader_.GetValueOrDefault ().ReadFrame ();
			}
		}
		return resources;
	}
	internal override bool HasPatternFlag () {
		// Checked first, as in GetResources, so resources or a flag cached for an earlier colour
		// space are dropped before either is used.
		CheckColorSpace ();
		// Once resources are loaded, their Packed value is used in place of both the cached flag
		// and the native call.
		if (resources != null) return resources.Packed;
		bool result_;
		bool? cached_ = patternFlag;
		if (cached_.HasValue) {
			result_ = cached_.GetValueOrDefault ();
			return result_;
		}
		lock (nativeSite.AsObject ()) {
			nativeSite.InvokeNative (4);
			NativeReader? reader_ = NativeReader.FromPointer (nativeSite.ResolvePointer ());
			if (!reader_.HasValue) throw new DataSourceException (ManifestStrings.ResolveString (-42025472));
			// Stored so later calls skip the native entry until CheckColorSpace clears it.
			patternFlag = new bool? (result_ = reader_.GetValueOrDefault ().ReadBool ());
		}
		return result_;
	}
	/// <summary>
	/// colorSpaceKind starts at the enum default, so the first call resets state only if the
	/// descriptor's kind differs from that default.
	/// </summary>
	void CheckColorSpace () {
		ColorSpaceKind kind_ = GetColorSpace ();
		if (colorSpaceKind != kind_) {
			bytes = null;
			resources = null;
			patternFlag = null;
			colorSpaceKind = kind_;
			SetLoaded (false);
			SetDecodeBuffer (null);
		}
	}
	public bool HasShape () {
		return Shape != null;
	}
	public PathSegment2 GetShapeData () {
		if (Shape == null) return null;
		return Shape.GetContext ();
	}
	public readonly ColorSpaceMap Descriptor;
	public readonly bool IsEnabled;
	public readonly double Ratio;
	public readonly int Index;
	public readonly bool IsHidden;
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	internal readonly RectOptions Shape;
	public readonly StrokeParameters Owner;
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	NativeCallSite nativeSite;
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	byte[] bytes;
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	PixelBuffer resources;
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	bool? patternFlag;
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	ColorSpaceKind colorSpaceKind;
}

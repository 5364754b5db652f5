/*
 * IntRect is a plain integer rectangle. NativeBitmapBuffer copies a bitmap-data description (size,
 * format, stride, first scanline pointer, handle) from a BitmapBufferInfo and holds its
 * BitmapDataHandle. Reset and the finalizer are the two ways that handle is let go.
 */
using System;

internal struct IntRect {
	public int X;
	public int Y;
	public int Width;
	public int Height;
	public IntRect(int x, int y, int width, int height) {
		X = x;
		Y = y;
		Width = width;
		Height = height;
	}
}
internal sealed class NativeBitmapBuffer {
	internal struct BitmapBufferInfo {
		public int Width;
		public int Height;
		public ImageFormat Format;
		public int Stride;
		public IntPtr Scan0;
		public BitmapDataHandle Handle;
	}

	public int Width;

	public int Height;

	public ImageFormat Format;

	public int Stride;

	public IntPtr Scan0;

	internal BitmapDataHandle Handle;

	public NativeBitmapBuffer(in BitmapBufferInfo info) {
		Width = info.Width;
		Height = info.Height;
		Format = info.Format;
		Stride = info.Stride;
		Scan0 = info.Scan0;
		Handle = info.Handle;
	}

	/// <summary>
	/// Reset only untracks the pointer and does not delete the native data; clearing Handle then
	/// makes the finalizer skip Release.
	/// </summary>
	internal void Reset() {
		Width = 0;
		Height = 0;
		Format = default(ImageFormat);
		Stride = 0;
		Scan0 = IntPtr.Zero;
		AtomLifetime.Untrack(Handle.GetHandle());
		Handle = default(BitmapDataHandle);
	}

	/// <summary>
	/// Release runs only while Handle still holds a non-zero pointer.
	/// </summary>
	~NativeBitmapBuffer() {
		if (!Handle.IsInvalid()) {
			Handle.Release();
			Handle = default(BitmapDataHandle);
		}

		GC.SuppressFinalize(this);
	}
}

/*
 * Wraps a native image handle so an image can be loaded from a file, a byte array or a stream,
 * then queried for its type, frame count, size, resolution and selection. Every member forwards to
 * the handle and then calls GC.KeepAlive(this), so the finalizer, which deletes the handle, cannot
 * run while a native call is still using it. Native load errors come back as a message string and
 * are rethrown as PDFException.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Security.Permissions;
using WebAlvetor.ABCpdf5.Atoms;
using WebAlvetor.ABCpdf5.Objects;
using WebAlvetor.ABCpdf8.SVG.Elements;

namespace WebAlvetor.ABCpdf {
	[Description("Image class.")]
	[Category("Component")]
	internal class XImage {
		/// <summary>
		/// Native handle owned by this wrapper; the finalizer deletes it and leaves an empty handle
		/// behind.
		/// </summary>
		internal WebAlvetor.ABCpdf8.Internal.NImage mImage;
		
		[Category("Settings")]
		[Description("Image constructor.")]
		public XImage() { mImage = WebAlvetor.ABCpdf8.Internal.NImage.New(); }

		[Category("Settings")]
		[Description("XPoint destructor.")]
		~XImage() {
			// Skipped when the handle is already null, so it is deleted at most once; the empty
			// replacement keeps IsNull true afterwards.
			if (!mImage.IsNull) {
				mImage.Delete(); mImage = new WebAlvetor.ABCpdf8.Internal.NImage();
			}
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Load an image from a file.")]
		public virtual void SetFile(string path) {
		    string errMsg = null;
			mImage.SetFile(path, out errMsg);
			GC.KeepAlive(this);
			// The native call reports failure through errMsg rather than throwing; a non-null
			// message becomes a PDFException.
			if (errMsg != null) { throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(errMsg); }
		}

		[Category("Settings")]
		[Description("Load an image from data.")]
		public virtual void SetData(byte[] data) {
		    string errMsg = null;
			// A null array fails on data.Length before the native call is reached.
			mImage.SetData(data, data.Length, out errMsg);
			GC.KeepAlive(this);
			if (errMsg != null) { throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(errMsg); }
		}

		[Category("Settings")]
		[Description("Load an image from a stream.")]
		public virtual void SetStream(Stream stream) {
			// The whole stream is read from its start whatever the caller's position, so it must
			// support Seek and Length; a Seek failure here is not wrapped.
			if (stream.Position != 0) { stream.Seek(0, System.IO.SeekOrigin.Begin); }
			byte[] data = null;
			// With throwOnEndOfStream false, a stream shorter than its Length stops early and
			// leaves the rest of the buffer zero; allocation or read errors become PDFException.
			try { data = new byte[stream.Length]; stream.ReadAtLeast(data, data.Length, false); }
			catch (System.Exception ex) { throw WebAlvetor.ABCpdf8.Internal.PDFException.Transcode(ex); }
			SetData(data);
		}

		[Category("Settings")]
		[Description("The type of image.")]
		public virtual string Type { get {
			string value = mImage.Type;
			GC.KeepAlive(this);
			return value;
		} }
		
		[Category("Settings")]
		[Description("The number of frames in the image.")]
		public virtual int FrameCount { get {
			int value = mImage.FrameCount;
			GC.KeepAlive(this);
			return value;
		} }
		
		[Category("Settings")]
		[Description("The currently selected frame.")]
		public virtual int Frame { 
			set {
				mImage.Frame = value;
				GC.KeepAlive(this);
			}
			get {
				int value = mImage.Frame;
				GC.KeepAlive(this);
				return value;
			}
		}

		[Category("Settings")]
		[Description("The width of the current frame (pixels).")]
		public virtual int Width { get {
			int value = mImage.Width;
			GC.KeepAlive(this);
			return value;
		} }
		
		[Category("Settings")]
		[Description("The height of the current frame (pixels).")]
		public virtual int Height { get {
			int value = mImage.Height;
			GC.KeepAlive(this);
			return value;
		} }
		
		[Category("Settings")]
		[Description("The horizontal resolution of the current frame (DPI).")]
		public virtual double HRes { get { 
			double value = mImage.HRes;
			GC.KeepAlive(this);
			return value;
		} }
		
		[Category("Settings")]
		[Description("The vertical resolution of the current frame (DPI).")]
		public virtual double VRes { get {
			double value = mImage.VRes;
			GC.KeepAlive(this);
			return value;
		} }
		
		[Category("Settings")]
		[Description("The current selection rectangle.")]
		public virtual XRect Selection {
			get {
				XRect value = new XRect(mImage.get_Selection(), Height, this);
				GC.KeepAlive(this);
				return value;
			}
		}

		[Category("Operation")]
		[Description("Clears the image freeing up resources.")]
		public virtual void Clear() {
			mImage.Clear();
			GC.KeepAlive(this);
		}
	}
}

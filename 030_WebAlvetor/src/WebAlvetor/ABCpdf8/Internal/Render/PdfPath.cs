/*
 * Reads a path in stream order: the base region geometry, then blend info, an operation byte, any
 * fill and stroke data that byte selects, and finally managed info. The reads must keep the
 * writer's order, because each part starts where the previous one ended.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
	internal sealed class PdfPath : PdfRegion
	{
		[Flags]
		private enum OperationFlags : byte
		{
			None					= 0x0,
			Fill					= 0x1,
			Stroke					= 0x2
		}
		private PdfBlendInfo				_blendInfo = new PdfBlendInfo();
		private PdfManagedInfo				_managedInfo = new PdfManagedInfo();
		private PdfBrush					_fill;
		private PdfBrush					_stroke;
		private PdfStrokeInfo				_strokeInfo;
		public override void Dispose()
		{
			if (_fill != null)
				_fill.Dispose();
			if (_stroke != null)
				_stroke.Dispose();
			if (_strokeInfo != null)
				_strokeInfo.Dispose();
			if (_blendInfo != null)
				_blendInfo.Dispose();
			if (_managedInfo != null)
				_managedInfo.Dispose();
			base.Dispose();
		}
		public override void Deserialize(MessageReader reader)
		{
			base.Deserialize(reader);
			_blendInfo.Deserialize(reader);
			// Bit 0x1 selects a fill brush and bit 0x2 a stroke. With both bits set (value 3) the
			// order is fill brush, then stroke info, then stroke brush; with 0 neither is read and
			// both stay null.
			OperationFlags opFlags		= (OperationFlags)reader.ReadByte();
			if (((byte)opFlags & 0x1) == 0x1)
			{
				_fill = new PdfBrush();
				Fill.Deserialize(reader);
			}
			if (((byte)opFlags & 0x2) == 0x2)
			{
				_stroke = new PdfBrush();
				_strokeInfo = new PdfStrokeInfo();
				// Stroke info comes before the stroke brush in the stream.
				StrokeInfo.Deserialize(reader);
				Stroke.Deserialize(reader);
			}
			_managedInfo.Deserialize(reader);
		}
		public PdfBrush Fill
		{
			get { return _fill; }
		}
		public PdfBrush Stroke
		{
			get { return _stroke; }
		}
		public PdfStrokeInfo StrokeInfo
		{
			get { return _strokeInfo; }
		}
		/// <summary>
		/// Hands the stroke info to the caller, who must then dispose it: afterwards StrokeInfo
		/// returns null and Dispose skips it.
		/// </summary>
		public PdfStrokeInfo ReleaseStrokeInfo()
		{
			PdfStrokeInfo strokeInfo = _strokeInfo;
			_strokeInfo	= null;
			return strokeInfo;
		}
		public PdfBlendInfo BlendInfo
		{
			get { return _blendInfo; }
		}
		public double Alpha
		{
			get { return (BlendInfo == null ? 1.0 : BlendInfo.Alpha); }
		}
		public int SoftMaskId
		{
			get { return (BlendInfo == null ? -1 : BlendInfo.SoftMaskId); }
		}
		public PdfManagedInfo ManagedInfo
		{
			get { return _managedInfo; }
		}
	}
}

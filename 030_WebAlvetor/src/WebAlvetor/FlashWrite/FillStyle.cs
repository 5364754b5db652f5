/*
 * Holds one shape fill and writes it out, with each write returning its byte count so callers can
 * add up record lengths. The properties and gradient accessors set the fill up, ShapeVersion
 * reports whether any colour that will be written needs alpha, and WriteTo writes the style byte
 * and its data, passing gradient and bitmap matrices through a ShapeTransform. StyleType must be
 * set before GradientFlags, because the gradient array is only created at that point.
 */
using System.Drawing;

using WebAlvetor.FlashEngine;

#nullable disable

namespace WebAlvetor.FlashWrite
{
	internal sealed class FillStyle
	{
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct GradientRecord
		{
			public byte Ratio;
			public Color Color;
		}

		private SwfFillStyleType	_styleType;
		private Color				_color;

		private MatrixD				_matrix;

		private SwfGradientFlags	_gradientFlags;
		/// <summary>
		/// Created once with 15 slots, so gradient indices 0 to 14 are usable; it stays null for
		/// non-gradient style types.
		/// </summary>
		private GradientRecord[]	_gradientRecordList;

		private Fixed16				_focalPoint;

		private DefineBitsId		_defineBitsId;

		/// <summary>
		/// Opaque black, so a solid fill that is never changed reports version 2.
		/// </summary>
		public FillStyle()
		{
			_color = Color.Black;
		}

		public SwfFillStyleType StyleType
		{
			get
			{
				return _styleType;
			}
			set
			{
				_styleType = value;
			}
		}

		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}

		public MatrixD Matrix
		{
			get
			{
				return _matrix;
			}
			set
			{
				_matrix = value;
			}
		}

		public SwfGradientFlags GradientFlags
		{
			get
			{
				return _gradientFlags;
			}
			set
			{
				_gradientFlags = value;

				// Reads _styleType as it is at this moment; an existing array is kept, so gradient
				// stops survive a later change of flags.
				if (value.RecordCount > 0 && _gradientRecordList == null)
				{
					switch (_styleType)
					{
						case SwfFillStyleType.LinearGradient:
						case SwfFillStyleType.RadialGradient:
						case SwfFillStyleType.FocalGradient:
							_gradientRecordList = new GradientRecord[15];
							break;
					}
				}
			}
		}

		public Fixed16 FocalPoint
		{
			get
			{
				return _focalPoint;
			}
			set
			{
				_focalPoint = value;
			}
		}

		public DefineBitsId DefineBitsId
		{
			get
			{
				return _defineBitsId;
			}
			set
			{
				_defineBitsId = value;
			}
		}

		public byte GetGradientRatio(int i)
		{
			return _gradientRecordList[i].Ratio;
		}

		public void SetGradientRatio(int i, byte v)
		{
			_gradientRecordList[i].Ratio = v;
		}

		public Color GetGradientColor(int i)
		{
			return _gradientRecordList[i].Color;
		}

		public void SetGradientColor(int i, Color v)
		{
			_gradientRecordList[i].Color = v;
		}

		/// <summary>
		/// Returns 3 when a colour that WriteTo writes is not opaque, because
		/// DefineShape.WriteColorTo writes alpha only for version 3 and asserts opacity otherwise.
		/// </summary>
		public int ShapeVersion
		{
			get
			{
				switch (_styleType)
				{
					case SwfFillStyleType.Solid:
						if (_color.A < 255)
							return 3;
						break;
					case SwfFillStyleType.LinearGradient:
					case SwfFillStyleType.RadialGradient:
					case SwfFillStyleType.FocalGradient:
						for (int i = 0, n = _gradientFlags.RecordCount; i < n; i++)
						{
							if (_gradientRecordList[i].Color.A < 255)
								return 3;
						}
						break;
				}

				return 2;
			}
		}

		/// <summary>
		/// Counts the style byte plus the data after it; a focal gradient adds 2 focal-point bytes,
		/// hence 3 + byteCount, and a bitmap fill adds 2 id bytes before its matrix.
		/// </summary>
		public uint WriteTo(SwfWriter writer, int shapeVersion, ref ShapeTransform transform)
		{
			switch (_styleType)
			{
				case SwfFillStyleType.Solid:
					writer.WriteByte((byte)_styleType);
					return 1 + DefineShape.WriteColorTo(writer, shapeVersion, _color);

				case SwfFillStyleType.LinearGradient:
				case SwfFillStyleType.RadialGradient:
					writer.WriteByte((byte)_styleType);
					return 1 + WriteGradientTo(writer, shapeVersion, ref transform);

				case SwfFillStyleType.FocalGradient:
					writer.WriteByte((byte)_styleType);
					var byteCount = WriteGradientTo(writer, shapeVersion, ref transform);
					writer.WriteInt16(_focalPoint.RawInt16);
					return 3 + byteCount;

				case SwfFillStyleType.AntiAliasedBitmapTile:
				case SwfFillStyleType.AntiAliasedBitmap:
				case SwfFillStyleType.AliasedBitmapTile:
				case SwfFillStyleType.AliasedBitmap:
					writer.WriteByte((byte)_styleType);
					writer.WriteUInt16(_defineBitsId.Id);

					SwfMatrix matrix;
					transform.Transform(_matrix, out matrix);
					return 3 + writer.WriteMatrix(ref matrix);
			}

			// Any other style type is written as byte 0 followed by black.
			writer.WriteByte(0);
			return 1 + DefineShape.WriteColorTo(writer, shapeVersion, System.Drawing.Color.Black);
		}

		/// <summary>
		/// Adds the matrix bytes, one flags byte, then for each record one ratio byte plus its
		/// colour bytes; two records give matrix + 1 + 2 × (1 + colour).
		/// </summary>
		private uint WriteGradientTo(SwfWriter writer, int shapeVersion, ref ShapeTransform transform)
		{
			SwfMatrix matrix;
			transform.Transform(_matrix, out matrix);

			uint byteCount = writer.WriteMatrix(ref matrix);

			writer.WriteByte(_gradientFlags.RawByte);

			for (int i = 0, n = _gradientFlags.RecordCount; i < n; i++)
			{
				writer.WriteByte(_gradientRecordList[i].Ratio);

				byteCount += 1 + DefineShape.WriteColorTo(writer, shapeVersion, _gradientRecordList[i].Color);
			}

			return 1 + byteCount;
		}
	}
}

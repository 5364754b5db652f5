/*
 * A color transform that scales and offsets red, green and blue and never changes alpha. The same
 * six fields feed three outputs: a GDI+ ColorMatrix, a per-pixel Transform of a Color, and an
 * RgbaTransformD built from a reference to this struct. Because alpha is left alone, the interface
 * members report the transform as opaque with alpha 1, and as independent in both color and alpha.
 */
using System;

using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Imaging;

namespace WebAlvetor.FlashEngine {
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfRgbTransform : ISwfColorTransform {
		public Fixed16 ScaleRed;
		public Fixed16 ScaleGreen;
		public Fixed16 ScaleBlue;
		public short TranslateRed;
		public short TranslateGreen;
		public short TranslateBlue;

		public SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.Rgb;
			}
		}
		
		public AlphaColorTransformD ToAlphaColorTransformD() {
			return new RgbaTransformD(ref this);
		}
		
		public ColorMatrix ToColorMatrix() {
			ColorMatrix colorMatrix = new ColorMatrix();
			colorMatrix.Matrix00 = (float)ScaleRed.Single;
			colorMatrix.Matrix11 = (float)ScaleGreen.Single;
			colorMatrix.Matrix22 = (float)ScaleBlue.Single;
			// Translations are in 0–255 color units while ColorMatrix works in 0–1, so each offset
			// is divided by 255; a TranslateRed of 51 becomes 0.2.
			colorMatrix.Matrix40 = (float)TranslateRed / 255f;
			colorMatrix.Matrix41 = (float)TranslateGreen / 255f;
			colorMatrix.Matrix42 = (float)TranslateBlue / 255f;
			return colorMatrix;
		}

		public Color Transform(Color v) {
			// Each channel is scale times value plus offset, clamped to a byte. For example, scale
			// 0.5 on red 200 with offset 10 gives 110. Alpha is copied unchanged.
			return Color.FromArgb((int)v.A, (int)StaticMath.ClampToByte(ScaleRed.Float * (float)v.R + (float)TranslateRed), (int)StaticMath.ClampToByte(ScaleGreen.Float * (float)v.G + (float)TranslateGreen), (int)StaticMath.ClampToByte(ScaleBlue.Float * (float)v.B + (float)TranslateBlue));
		}

		public bool IsIdentity {
			get {
				return this.TranslateRed == (short)(0) && this.TranslateGreen == (short)(0) && this.TranslateBlue == (short)(0) && this.ScaleRed.IsOne && this.ScaleGreen.IsOne && this.ScaleBlue.IsOne;
			}
		}
		
		bool ISwfColorTransform.IsOpaque {
			get {
				return true;
			}
		}
		
		bool ISwfColorTransform.ColorIsIndependent {
			get {
				return true;
			}
		}
		
		bool ISwfColorTransform.AlphaIsIndependent {
			get {
				return true;
			}
		}
		
		double ISwfColorTransform.Alpha {
			get {
				return 1
			;
			}
		}
	}
}

/*
 * Scales and offsets all four channels of a color: red, green, blue and alpha. Like the RGB-only
 * transform, it yields a GDI+ ColorMatrix, a per-pixel Transform and an RgbaTransformD, with an
 * alpha entry added to each. The effective alpha factor, scale plus offset divided by 255, drives
 * both IsOpaque and Alpha. SetIdentity resets every scale to one and every offset to zero.
 */
using System;

using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Imaging;

namespace WebAlvetor.FlashEngine {
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfRgbaTransform : ISwfColorTransform {
		public Fixed16 ScaleRed;
		public Fixed16 ScaleGreen;
		public Fixed16 ScaleBlue;
		public Fixed16 ScaleAlpha;
		public short TranslateRed;
		public short TranslateGreen;
		public short TranslateBlue;
		public short TranslateAlpha;
		
		public SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.Rgba;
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
			colorMatrix.Matrix33 = (float)ScaleAlpha.Single;
			colorMatrix.Matrix40 = (float)TranslateRed / 255f;
			colorMatrix.Matrix41 = (float)TranslateGreen / 255f;
			colorMatrix.Matrix42 = (float)TranslateBlue / 255f;
			colorMatrix.Matrix43 = (float)TranslateAlpha / 255f;
			return colorMatrix;
		}
		
		public Color Transform(Color v) {
			// Alpha is transformed and clamped like the other channels, so scale 1 with a
			// translate of -255 turns any pixel fully transparent.
			return Color.FromArgb((int)StaticMath.ClampToByte(ScaleAlpha.Float * (float)v.A + (float)TranslateAlpha), (int)StaticMath.ClampToByte(ScaleRed.Float * (float)v.R + (float)TranslateRed), (int)StaticMath.ClampToByte(ScaleGreen.Float * (float)v.G + (float)TranslateGreen), (int)StaticMath.ClampToByte(ScaleBlue.Float * (float)v.B + (float)TranslateBlue));
		}

		public bool IsIdentity {
			get {
				return this.TranslateRed == (short)(0) && this.TranslateGreen == (short)(0) && this.TranslateBlue == (short)(0) && this.TranslateAlpha == (short)(0) && this.ScaleRed.IsOne && this.ScaleGreen.IsOne && this.ScaleBlue.IsOne && this.ScaleAlpha.IsOne;
			}
		}
		
		public bool IsOpaque {
			get {
				// Counts as opaque once the effective alpha factor reaches 1, less a tiny rounding
				// margin. For example, scale 0.5 with translate 128 gives 0.5 + 0.502 = 1.002,
				// which is opaque.
				return (double)this.ScaleAlpha.Float + (double)this.TranslateAlpha / (double)255 >= 0.9999999999999998
			;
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
		
		public double Alpha {
			get {
				// Uses the same factor as IsOpaque, clamped to the range 0 to 1; scale 0 with
				// translate -10 gives a negative value and returns 0.
				double a = (double)this.ScaleAlpha.Float + (double)this.TranslateAlpha / (double)255;
				if (!(a >= 1)) {
					if (!(a <= 0)) {
						return a;
					}
					return 0
				;
				}
				return 1
			;
			}
		}
		
		public void SetIdentity() {
			this.ScaleRed.SetToOne();
			this.ScaleGreen.SetToOne();
			this.ScaleBlue.SetToOne();
			this.ScaleAlpha.SetToOne();
			this.TranslateRed = (short)0;
			this.TranslateGreen = (short)0;
			this.TranslateBlue = (short)0;
			this.TranslateAlpha = (short)0;
		}
	}
}

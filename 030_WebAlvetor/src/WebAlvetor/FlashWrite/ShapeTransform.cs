/*
 * Maps shape coordinates by adding a translation first and then multiplying by one scale factor,
 * both for single points and for whole matrices.
 */
using WebAlvetor.FlashEngine;

#nullable disable

namespace WebAlvetor.FlashWrite
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct ShapeTransform
	{
		public double Scale;
		public double TranslateX;
		public double TranslateY;

		public ShapeTransform(double scale, double translateX, double translateY)
		{
			Scale = scale;
			TranslateX = translateX;
			TranslateY = translateY;
		}

		public bool IsIdentity
		{
			get
			{
				return Scale == 1.0 &&
					   TranslateX == 0.0 &&
					   TranslateY == 0.0;
			}
		}

		/// <summary>
		/// Translates, then scales: Scale 20, TranslateX 1.5 and v 2 give 20 × 3.5 = 70.
		/// </summary>
		public double TransformX(double v)
		{
			return Scale * (TranslateX + v);
		}

		public double TransformY(double v)
		{
			return Scale * (TranslateY + v);
		}

		/// <summary>
		/// Uses the same order on a matrix before converting it to the SwfMatrix that gets written.
		/// </summary>
		public void Transform(MatrixD v, out SwfMatrix outV)
		{
			v = v.Clone();
			v.PostTranslate(TranslateX, TranslateY);
			v.PostScale(Scale, Scale);

			outV = new SwfMatrix(v);
		}
	}
}

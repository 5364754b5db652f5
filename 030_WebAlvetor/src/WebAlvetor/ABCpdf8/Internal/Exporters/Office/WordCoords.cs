/*
 * Converts measures in PDF points into the units that Word XML uses, and maps points through a PDF
 * matrix.
 */
using System;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office
{
    internal sealed class WordCoords
    {
        /// <summary>
        /// Defaults to 792 points, which is 11 inches at 72 points per inch, unless a height is
        /// passed to the constructor.
        /// </summary>
        public readonly double PDF_HEIGHT = 72 * 11;
        /// <summary>
        /// EMUs per point; for example, 1.5 points gives 19050.
        /// </summary>
        public const int PDF2EMU = 12700;

        public WordCoords()
        {
        }

        public WordCoords(double pdfHeight)
        {
            PDF_HEIGHT = pdfHeight;
        }

        public static long ToEMUs(double inVal)
        {
            return (long)System.Math.Round(inVal * PDF2EMU);
        }

        /// <summary>
        /// Math.Round rounds halves to even, and negative results are clamped to 0 before the cast;
        /// for example, -3.2 gives 0 and 10.26 gives 205.
        /// </summary>
        public static ulong ToTwipsU(double inVal)
        {
            return (ulong)System.Math.Max(0.0, System.Math.Round(inVal * 20));
        }

        public static long ToTwips(double inVal)
        {
            return (long)System.Math.Round(inVal * 20);
        }

        /// <summary>
        /// Half points: 1.25 doubles to 2.5, which rounds to the even value 2.
        /// </summary>
        public static ulong ToHalfPtrU(double inVal)
        {
            return (ulong)System.Math.Max(0.0, System.Math.Round(inVal * 2));
        }

        public static long ToHalfPts(double inVal)
        {
            return (long)System.Math.Round(inVal * 2);
        }

        /// <summary>
        /// Returns a new two-element array {x, y} and skips the matrix when it is the identity.
        /// </summary>
        public static double[] Map(double inX, double inY, PdfMatrix inMatrix)
        {
            double[] ret = new double[2];
            if (!inMatrix.IsIdentitiy)
            {
                inMatrix.Map(inX, inY, out ret[0], out ret[1]);
            }
            else
            {
                ret[0] = inX;
                ret[1] = inY;
            }
            return ret;
        }
    }
}

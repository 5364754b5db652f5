/*
 * Converts points, sizes and rectangles between the ImageGlue space and PDF space for a fixed 612
 * by 792 point page. Both scale factors are 1, so X and width pass through unchanged. While mFlipY
 * is set, Y is mirrored as PDF_HEIGHT minus y and heights change sign. The rectangle overloads
 * feed each edge to the single-axis helpers, and on the way in from PDF they swap top and bottom
 * so each keeps its role after the mirror.
 */
using System;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ImageGlue.Internal {
    internal static class CoordUtils {
        /// <summary>
        /// Resolutions in units per inch; PDF uses 72 points per inch.
        /// </summary>
        public const double WIN_RES = 96;
        public const double PDF_RES = 72;
        public const double IG_RES = 72;
        public const double PDF_FONT_RES = 72;
        public const double IG_FONT_RES = 96;
        
        /// <summary>
        /// Both factors are 1, so ToPdfScale and FromPdfScale return their input unchanged.
        /// </summary>
        public const double IG2PDF = 1;
        public const double PDF2IG = 1;
        
        /// <summary>
        /// Page size in points, a US Letter page at 72 per inch; the Y mirror reflects about
        /// PDF_HEIGHT.
        /// </summary>
        public const double PDF_HEIGHT = 792;
        public const double PDF_WIDTH = 612;
        /// <summary>
        /// Returns a new transform on each call, with a Y scale of -1 and a Y offset of PDF_HEIGHT,
        /// the matrix form of the mirror in ToPdfY.
        /// </summary>
        public static XTransform FlipY {
            get {
                return new XTransform(1, 0, 0, -1, 0, PDF_HEIGHT);
            }
        }

        /// <summary>
        /// Selects the mirrored branch in every Y conversion; nothing in this class reassigns it.
        /// </summary>
        private static bool mFlipY = true;

        public static XRect FromPdf(String inRect) {
            XRect rect = new XRect(inRect);
            if (rect != null) {
                rect.Left = (int)FromPdfX(rect.Left);
                rect.Right = (int)FromPdfX(rect.Right);

                // Mirroring reverses the Y order, so the old Bottom feeds the new Top: Bottom 100
                // and Top 700 become Top 692 and Bottom 92. The int casts truncate toward zero.
                if (mFlipY) {
                    double tmp = rect.Top;
                    rect.Top = (int)FromPdfY(rect.Bottom);
                    rect.Bottom = (int)FromPdfY(tmp);
                } else {
                    rect.Top = (int)FromPdfY(rect.Top);
                    rect.Bottom = (int)FromPdfY(rect.Bottom);
                }
            }
            return rect;
        }
        /// <summary>
        /// Changes the passed rectangle in place, then returns a new IGRect parsed from its String
        /// form.
        /// </summary>
        public static IGRect FromPdf(IGRect rect) {
            if (rect != null) {
                rect.Left = (int)FromPdfX(rect.Left);
                rect.Right = (int)FromPdfX(rect.Right);

                if (mFlipY) {
                    double tmp = rect.Top;
                    rect.Top = (int)FromPdfY(rect.Bottom);
                    rect.Bottom = (int)FromPdfY(tmp);
                } else {
                    rect.Top = (int)FromPdfY(rect.Top);
                    rect.Bottom = (int)FromPdfY(rect.Bottom);
                }
            }
            return new IGRect(rect.String);
        }

        public static XRect ToPdf(String rectString) {
            XRect rect = new XRect(rectString);
            // Writes left, mirrored top, right and mirrored bottom as invariant comma-separated
            // text, so a decimal comma from the current culture cannot break the four-field
            // format.
            if (mFlipY) {
                return new XRect(String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", ToPdfX(rect.Left), ToPdfY(rect.Top), ToPdfX(rect.Right), ToPdfY(rect.Bottom)));
            } else {
                return new XRect(String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", ToPdfX(rect.Left), ToPdfY(rect.Bottom), ToPdfX(rect.Right), ToPdfY(rect.Top)));
            }
        }

        /// <summary>
        /// Under mirroring the second field holds the converted Bottom and the fourth the converted
        /// Top, the reverse of the string overload's order.
        /// </summary>
        public static IGRect ToPdf(IGRect rect) {
            if (mFlipY) {
                return new IGRect(String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", ToPdfX(rect.Left), ToPdfY(rect.Bottom), ToPdfX(rect.Right), ToPdfY(rect.Top)));
            } else {
                return new IGRect(String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", ToPdfX(rect.Left), ToPdfY(rect.Top), ToPdfX(rect.Right), ToPdfY(rect.Bottom)));
            }
        }

        public static XPoint ToPdf(double x, double y) {
            return new XPoint() { X = ToPdfX(x), Y = ToPdfY(y) };
        }
        public static IGPoint ToPdf(IGPoint inPoint) {
            return new IGPoint(ToPdfX(inPoint.X), ToPdfY(inPoint.Y));
        }

        public static double ToPdfX(double inVal) {
            return ToPdfScale(inVal);
        }
        public static double FromPdfX(double inVal) {
            return FromPdfScale(inVal);
        }

        /// <summary>
        /// Mirroring maps y to PDF_HEIGHT minus y, so 100 becomes 692; the same formula applied
        /// again gives back 100, which is why FromPdfY uses it too.
        /// </summary>
        public static double ToPdfY(double inVal) {
            if (mFlipY) {
                return PDF_HEIGHT - ToPdfScale(inVal);
            } else {
                return ToPdfScale(inVal);
            }
        }
        public static double FromPdfY(double inVal) {
            if (mFlipY) {
                return PDF_HEIGHT - FromPdfScale(inVal);
            } else {
                return FromPdfScale(inVal);
            }
        }

        public static double ToPdfW(double inVal) {
            return ToPdfScale(inVal);
        }
        /// <summary>
        /// Mirroring flips the axis direction, so a height of 50 becomes -50.
        /// </summary>
        public static double ToPdfH(double inVal) {
            if (mFlipY) {
                return ToPdfScale(inVal) * -1;
            } else {
                return ToPdfScale(inVal);
            }
        }
        public static double ToPdfScale(double inVal) {
            return inVal * IG2PDF;
        }

        public static double FromPdfW(double inVal) {
            return FromPdfScale(inVal);
        }
        public static double FromPdfH(double inVal) {
            if (mFlipY) {
                return FromPdfScale(inVal) * -1;
            } else {
                return FromPdfScale(inVal);
            }
        }
        public static double FromPdfScale(double inVal) {
            return inVal * PDF2IG;
        }
    }
}

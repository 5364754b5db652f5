/*
 * Holds a PDF minor version together with an extension level, and orders them by minor version
 * first, then by extension level.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.PdfValidation
{
    internal struct PdfVers
    {
        public Int32 MinorVersion;
        public Int32 AdbeExtLevel;
        public PdfVers(Int32 minorVers, Int32 adbeExtLevel)
        {
            MinorVersion = minorVers;
            AdbeExtLevel = adbeExtLevel;
        }
        /// <summary>
        /// The comparison is lexicographic: (6, 9) &lt; (7, 0) and (7, 3) &lt; (7, 5). No == is
        /// defined, so two values are equal when neither operator holds.
        /// </summary>
        public static bool operator <(PdfVers v0, PdfVers v1)
        {
            return v0.MinorVersion < v1.MinorVersion ||
                (v0.MinorVersion == v1.MinorVersion &&
                v0.AdbeExtLevel < v1.AdbeExtLevel);
        }
        public static bool operator >(PdfVers v0, PdfVers v1)
        {
            return v0.MinorVersion > v1.MinorVersion ||
                (v0.MinorVersion == v1.MinorVersion &&
                v0.AdbeExtLevel > v1.AdbeExtLevel);
        }
    }
}

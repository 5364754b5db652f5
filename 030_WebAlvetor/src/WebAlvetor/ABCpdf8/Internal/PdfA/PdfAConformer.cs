/*
 * Configures a conformer for one PDF/A level and collects the errors found. The constructor maps
 * the level to an index, fetches up to three flag words from the native validator, and keeps the
 * one for that level, which UnmanagedFlags then exposes. The identification getters return part
 * "1" with conformance "A" or "B" for the Part1 levels, and null otherwise. Native code reports
 * problems through ReportError, which appends them to the Errors list; that list must be assigned
 * before any error is reported.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    /// <summary>
    /// A PdfAConformer.
    /// </summary>
    sealed class PdfAConformer : PdfConformer
    {
        /// <summary>
        /// The structure used to take snap-shot of references.
        /// </summary>
        struct Cache
        {
            /// <summary>
            /// Invoke method.
            /// </summary>
            public readonly ManagedResourceManager.InvokeDelegate Invoke;

            /// <summary>
            /// Constructor.
            /// </summary>
            public Cache(PdfAConformer conformer)
            {
                // Binding the Invoke method group once stores a single delegate instance in this
                // conformer. InvokeDelegate then returns that same object on every read, and the
                // object stays reachable for as long as the conformer does.
                Invoke = conformer.Invoke;
            }
        }

        private PdfALevel _pdfALevel;
        private long _unmanagedFlags;
        private Cache _cache;
        private List<string> _errorList;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfAConformer(Doc doc, PdfALevel pdfALevel) :
            base(doc)
        {
            _pdfALevel = pdfALevel;

            // Maps conformance level to what native should check.
            int levelIndex;
            // Example: Part1b maps to index 1, which selects flags[1] below. Any other enum value
            // throws.
            switch (_pdfALevel)
            {
                case PdfALevel.Pdf:
                    levelIndex = 0;
                    break;
                case PdfALevel.Part1b:
                    levelIndex = 1;
                    break;
                case PdfALevel.Part1a:
                    levelIndex = 2;
                    break;
                default:
                    throw new ArgumentException("Invalid PdfALevel.", "pdfALevel");
            }
            // The native call fills the array and returns how many levels it supports. If that
            // count does not exceed the index, the level is rejected. Example: a return of 2
            // accepts Pdf and Part1b but rejects Part1a, whose index is 2.
            long[] flags = new long[3];
            if (levelIndex >= NValidation.GetConformityFlags(flags, flags.Length)) throw PDFException.Create("Conformity conformance not supported.");
            _unmanagedFlags = flags[levelIndex];

            // Built last, once the fields are set, so the cached delegate is bound to this fully
            // initialised instance.
            _cache = new Cache(this);
        }

        /// <summary>
        /// Conformance requirements.
        /// </summary>
        public override long UnmanagedFlags
        {
            get { return _unmanagedFlags; }
        }

        /// <summary>
        /// Collected errors.
        /// </summary>
        public List<string> Errors
        {
            get { return _errorList; }
            set { _errorList = value; }
        }

        /// <summary>
        /// ManagedResourceStatic InvokeDelegate delegate for NPdfConformer.
        /// </summary>
        public override ManagedResourceManager.InvokeDelegate InvokeDelegate
        {
            get { return _cache.Invoke; }
        }

        /// <summary>
        /// Identification part.
        /// </summary>
        public override string GetIdentificationPart(out string outKeep)
        {
            // The Pdf level falls through and returns null, meaning no part number. outKeep is
            // null in every case.
            switch (_pdfALevel)
            {
                case PdfALevel.Part1b:
                case PdfALevel.Part1a:
                    outKeep = null;
                    return "1";
            }
            outKeep = null;
            return null;
        }
        /// <summary>
        /// Identification amendment.
        /// </summary>
        public override string GetIdentificationAmd(out string outKeep)
        {
            // No amendment is reported for any level.
            outKeep = null;
            return null;
        }
        /// <summary>
        /// Identification conformance. A or B depending on level.
        /// </summary>
        public override string GetIdentificationConformance(out string outKeep)
        {
            // Pdf returns null, so only the two Part1 levels carry a conformance letter.
            switch (_pdfALevel)
            {
                case PdfALevel.Part1b:
                    outKeep = null;
                    return "B";
                case PdfALevel.Part1a:
                    outKeep = null;
                    return "A";
            }
            outKeep = null;
            return null;
        }

        private void AddError(string s)
        {
            // Throws NullReferenceException if Errors was never assigned.
            _errorList.Add(s);
        }

        /// <summary>
        /// CPdfConformer::ReportError native callback.
        /// </summary>
        public override void ReportError(string s)
        {
            // The base handler runs first, then the message is recorded in Errors.
            base.ReportError(s);
            AddError(s);
        }
    }
}

/*
 * Abstract base for validators that a native PDF parser calls back into while it reads a file.
 * Native calls arrive through Invoke, which hands this instance and the marshalled parameter lists
 * to PdfValidatorResource. The Report* virtual methods are the callbacks subclasses override, and
 * they are no-ops by default. Where a default receives a DictAtom, StreamObject or IndirectObject
 * it disposes it, so an override that skips the base call takes over that disposal. Static helpers
 * give invariant number formatting, ordinal name comparison, null-atom handling, unwrapped-handle
 * comparison and byte-level PDF tokenising over unmanaged memory.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Operations;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal.ManagedResource;
using WebAlvetor.ABCpdf8.Internal.Render;


namespace WebAlvetor.ABCpdf8.Internal
{
    abstract internal class PdfValidator : IDisposable
    {
        public static CultureInfo Culture       { get { return  CultureInfo.InvariantCulture; } }
        public static NumberFormatInfo NumberFormat { get { return NumberFormatInfo.InvariantInfo; } }
        public static StringComparer NameComparer { get { return StringComparer.Ordinal; } }

        /// <summary>
        /// Maps a PDF null atom to a null reference so callers can treat an explicit null and a
        /// missing entry alike; any other atom is returned unchanged.
        /// </summary>
        public static Atom SanitizeNull (Atom atom)
        {
            return atom is NullAtom ? null : atom;
        }
        public static bool IsNull (Atom atom)
        {
            return atom == null || atom is NullAtom;
        }
        /// <summary>
        /// A NullAtom counts as null only when inDict is true, since &amp;&amp; binds tighter than
        /// ||; a NullAtom with inDict false gives false, while a null reference always gives true.
        /// </summary>
        public static bool IsNull (Atom atom, bool inDict)
        {
            return atom == null || inDict && atom is NullAtom;
        }
        public static IntPtr GetUnwrappedAtom (Atom atom)
        {
            return atom == null ? IntPtr.Zero : atom.UnwrappedAtom;
        }
        public static IntPtr GetUnwrappedObject (IndirectObject obj)
        {
            return obj == null ? IntPtr.Zero : obj.UnwrappedObject;
        }

        /// <summary>
        /// True for the same reference, or for two non-null wrappers over the same unmanaged atom
        /// pointer, so two distinct wrapper instances can compare equal; exactly one null gives
        /// false.
        /// </summary>
        public static bool AtomsEqual (Atom atom0, Atom atom1)
        {
            return atom0 == atom1 || atom0 != null && atom1 != null && (IntPtr) atom0.UnwrappedAtom == atom1.UnwrappedAtom;
        }
        public static bool ObjectsEqual (IndirectObject obj0, IndirectObject obj1)
        {
            return obj0 == obj1 || obj0 != null && obj1 != null && (IntPtr) obj0.UnwrappedObject == obj1.UnwrappedObject;
        }

        /// <summary>
        /// PDF whitespace: space, tab, line feed, carriage return, form feed and NUL.
        /// </summary>
        protected static bool IsWSpace (byte ch)
        {
            return ch == '\x20' || ch == '\x09' || ch == '\x0A' || ch == '\x0D' || ch == '\x0C' || ch == '\x00';
        }
        /// <summary>
        /// The PDF delimiter set, including '%', which starts a comment.
        /// </summary>
        protected static bool IsDelimiter (byte ch)
        {
            return ch == '/' || ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == '[' || ch == ']' || ch == '{' || ch == '}' || ch == '%';
        }
        protected static bool IsRegular (byte ch)
        {
            return !IsWSpace (ch) && !IsDelimiter (ch);
        }
        /// <summary>
        /// Moves i forward by one only if it is below len, then reports whether the new i is still
        /// below len; with len 5, i 4 becomes 5 and returns false, and i 5 is left unchanged and
        /// returns false.
        /// </summary>
        protected static bool SkipChar (int len, ref int i)
        {
            return i < len && ++i < len;
        }
        /// <summary>
        /// Advances i past whitespace and returns the byte that stopped it. If the run reaches len,
        /// the result is the last whitespace byte read, or 0x20 if nothing was read, so callers
        /// must test i against len rather than trust the returned byte.
        /// </summary>
        protected static byte SkipWSpace (IntPtr p, int len, ref int i)
        {
            byte ch = 0x20;
            while (i < len && IsWSpace (ch = Marshal.ReadByte (p, i)))
                ++i;
            return ch;
        }
        /// <summary>
        /// At the end or on whitespace, i does not move, and the result is '0' at the end or the
        /// whitespace byte otherwise. A delimiter is consumed as a single byte, so "&lt;&lt;"
        /// advances by one. A run of regular bytes is skipped whole, and the stopping byte is
        /// returned, or the last regular byte if the run reaches len.
        /// </summary>
        protected static byte SkipToken (IntPtr p, int len, ref int i)
        {
            byte ch = (byte) '0';
            if (i >= len || IsWSpace (ch = Marshal.ReadByte (p, i)))
                return ch;
            if (!IsRegular (ch))
            {
                i++;
                return ch;
            }
            while (++i < len && IsRegular (ch = Marshal.ReadByte (p, i))) {}
            return ch;
        }

        protected PdfValidator (Doc doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// GC.KeepAlive keeps this instance reachable up to the Dispose call.
        /// </summary>
        public virtual void Dispose ()
        {
            GC.KeepAlive (this);
        }

        public Doc Doc { get { return _doc; } }
        /// <summary>
        /// Subclasses may supply a different delegate; the default is bound to Invoke.
        /// </summary>
        public virtual ManagedResourceManager.InvokeDelegate InvokeDelegate { get { return Invoke; } }

        /// <summary>
        /// Resource type, command and the two counts are ignored; only the parameter and type lists
        /// are forwarded.
        /// </summary>
        public int Invoke (
            ResourceType type, ResourceCommand command,
            IntPtr paramList, MarshalType[] typeList, int typeCount,
            IntPtr outParamList, MarshalType[] outTypeList, int outTypeCount
            )
        {
            return PdfValidatorResource.Invoke (this, paramList, typeList, outParamList, outTypeList);
        }

        protected Doc _doc;

        public abstract long UnmanagedFlags { get; }
        public abstract bool GetTargetContainer (out int outId, out int outGen, out AtomContainer outContainer);

        public virtual void ReportStreamRawDataFailure (IndirectObject obj) {}

        public virtual void ReportFileHeader (uint offset, int majorVers, int minorVers) {}
        public virtual void ReportFileHeaderSecondLine (IntPtr p, uint len) {}
        public virtual void ReportEOF (IntPtr p, uint len) {}
        public virtual void ReportStartXRef (IntPtr p) {}
        /// <summary>
        /// The dictionary is disposed here, so an override that keeps it must not call the base.
        /// </summary>
        public virtual void ReportFileTrailerDict (uint offset, DictAtom dict, bool terminal) { if (dict != null) dict.Dispose (); }
        public virtual void ReportXRefStream (uint offset, StreamObject stream, bool terminal) { if (stream != null) stream.Dispose (); }
        public virtual void ReportXRefSection (IntPtr p, IntPtr pOriginal) {}
        public virtual void ReportXRefSubsection (IntPtr p, uint headerLen, int id, int count) {}
        public virtual void ReportObjectBoundary (int objId, int objGen, IntPtr p, uint len) {}
        public virtual void ReportStreamBoundary (int objId, int objGen, DictAtom dict, IntPtr p, uint len) { if (dict != null) dict.Dispose (); }
        public virtual void ReportAtomError (AtomError error, int objId, int objGen, AtomContainer container, uint streamOffset) {}
        public virtual void ReportFirstObject (IndirectObject obj, uint offset, uint len) { DisposeOf (obj); }
        public virtual void ReportObjectFix (IndirectObject obj, PdfObjectType type, string key) { DisposeOf (obj); }
        public virtual void ReportObjectFix (IndirectObject obj, PdfObjectType type, string key, string value) { DisposeOf (obj); }
        public virtual void ReportObjectFix (IndirectObject obj, PdfObjectType type, string key, int value) { DisposeOf (obj); }
        public virtual void ReportObjectFix (IndirectObject obj, PdfObjectType type, string key, double value) { DisposeOf (obj); }
        public virtual void ReportObjectFixRef (IndirectObject obj, PdfObjectType type, string key, int valueId, int valueGen) { DisposeOf (obj); }

        private static void DisposeOf (IndirectObject obj) { if (obj != null) obj.Dispose (); }

        /// <summary>
        /// Kinds of atom parse failure passed to ReportAtomError.
        /// </summary>
        public enum AtomError
        {
            IntegerInvalidChar,
            IntegerOverflow,
            IntegerUnderflow,
            RealInvalidChar,
            RealOverflow,
            RealUnderflow,
            RealPrecisionTooHigh,
            StringNotTerminated,
            StringTooLong,
            StringTooLongInContentStream,
            HexStringOddCharCount,
            HexStringInvalidChar,
            NameInvalidPrefix,
            NameInvalidChar,
            NameTooLong,
            ArrayNotTerminated,
            ArraySyntaxError,
            ArrayTooBig,
            DictNotTerminated,
            DictSyntaxError,
            DictTooBig,
            InlineImageNotTerminated,
            InlineImageSyntaxError,
            InlineImagePrematurelyTerminated,
        }

        public virtual void ReportStreamError (ContentStream stream, StreamError error, string v) {}
        public virtual void ReportOperatorError (ContentStream stream, string opStr, string error) {}
        public virtual void ReportOperandError (ContentStream stream, string opStr) {}

        public enum StreamError
        {
            OperatorError,
            NotAnOperator,
            UnknownOperator,
        }

        /// <summary>
        /// Where a reported atom was found; also the out value of GetTargetContainer.
        /// </summary>
        public enum AtomContainer
        {
            IndirectObj,
            InlineImage,
            ContentStreamDict,
            ContentStreamArray,
        }
    }
}

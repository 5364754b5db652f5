/*
 * Checks a PDF's raw file structure against plain PDF or PDF/A-1a/1b rules, overriding the
 * PdfValidator report hooks and turning each failed check into an error or warning message. The
 * byte-level hooks read the unmanaged buffer at the pointer they receive through Marshal, so they
 * rely on that buffer holding every byte they read. Checks that only Part 1 requires run only when
 * IsPdfAPart1 is true. Errors raised under a Part 1 clause get a "PDF/A-1 <clause>: " prefix.
 * SuppressMessage silences both message lists. The trailer and cross-reference hooks also record
 * counts, IDs and encryption flags in fields.
 */
namespace WebAlvetor.ABCpdf8.Internal.PdfA {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using WebAlvetor.ABCpdf8;
    using WebAlvetor.ABCpdf8.Atoms;
    using WebAlvetor.ABCpdf8.Internal;
    using WebAlvetor.ABCpdf8.Internal.PdfValidation;
    using WebAlvetor.ABCpdf8.Objects;

    internal partial class PdfAValidator : PdfValidator {
        private const string _msgIsMissing = " is missing.";
        private const string _msgIsRef = " is an indirect reference.";
        private const string _msgIsNotRef = " is not an indirect reference.";
        private const string _msgIsInvalid = " is invalid.";
        private const string _msgWidthsInconsistent = "'s Widths is inconsistent with the embedded font program.";
        private const string _formatRequiredMissing = "'s required {0} is missing.";
        private const string _formatRequiredMissingValue = "'s required {0} is missing ({1}).";
        private const string _formatIsNot = " is not {0}.";
        private const string _formatValueIsNot = "'s {0} is not {1}.";
        /// <summary>
        /// The doubled braces survive the first formatting pass as placeholders for a second one;
        /// formatting this with "Dict" gives "Dict {0}{2}", which is then filled with an object
        /// reference and a suffix.
        /// </summary>
        private const string _formatGeneric = "{0} {{0}}{{2}}";
        private const string _formatObj = "Object {0}{2}";
        /// <summary>
        /// The first pass fills only the type name, leaving {0}, {1} and {2} for the object, the
        /// entry name and the suffix; with "Page" it yields "Page {0}'s {1}{2}".
        /// </summary>
        private const string _formatEntry = "{0} {{0}}'s {{1}}{{2}}";
        private const string _formatIndex = "[{0}]";
        private const string _formatIsTooShort = " is too short ({0} found, {1} expected).";
        private const string _formatIsTooLong = " is too long ({0} found, {1} expected).";
        private const string _formatContains = " contains {0}.";
        private const string _formatUses = " uses {0}.";
        private const string _formatIsInvalid = " \"{0}\" is invalid.";
        private const string _formatPredicateAsInteger = " (integer {0}) {1}.";
        private const string _formatHasElements = " has {0} elements ({1} required).";
        /// <summary>
        /// {0} and {1} form the subject and verb, and {2} is only the minor version digit, because
        /// the text already supplies "1."; arguments "uses", "Group" and 4 read " uses Group in PDF
        /// of version below 1.4."
        /// </summary>
        private const string _formatUsesVersionBelow = " {0} {1} in PDF of version below 1.{2}.";
        private const string _formatUsesVersionExtLevelBelow = " {0} {1} in PDF of version below 1.{2} ExtensionLevel {3}.";
        private const string _formatUsesVersionValue = " {0} PDF 1.{2} {1}.";
        private const string _formatUsesVersionExtLevelValue = " {0} PDF 1.{2} ExtensionLevel {3} {1}.";
        private const string _formatContainsVersionBelow = " contains {0} in PDF of version below 1.{1}.";
        private const string _formatContainsVersionExtLevelBelow = " contains {0} in PDF of version below 1.{1} ExtensionLevel {2}.";
        private const string _formatContainsVersionEntry = " contains PDF 1.{1} entry {0}.";
        private const string _formatContainsVersionExtLevelEntry = " contains PDF 1.{1} ExtensionLevel {2} entry {0}.";

        /// <summary>
        /// Fixed in the constructor and selects both the Flags set and which slot of the unmanaged
        /// flag array is used.
        /// </summary>
        private PdfALevel _pdfALevel;
        /// <summary>
        /// Unmanaged validation flags for the chosen level, read from NValidation in the
        /// constructor.
        /// </summary>
        private long _unmanagedFlags;
        protected Cache _cache;
        /// <summary>
        /// When true, AddError, AddErrorFormat, AddWarning and AddWarningFormat drop their messages
        /// without recording them.
        /// </summary>
        private bool _suppressMessage;
        private List<PdfAObjectDefinitions.MessageInfo> _errorList;
        private List<PdfAObjectDefinitions.MessageInfo> _warningList;
        /// <summary>
        /// The header version numbers stay -1 until ReportFileHeader stores them, and they also
        /// stay negative when the header lacks them.
        /// </summary>
        private int _majorVers;
        private int _minorVers;
        private int _adbeExtLevel;
        /// <summary>
        /// Counts the trailer dictionaries reported, but stops growing after it reaches 3.
        /// </summary>
        private int _trailerDictCount;
        private int _xrefStreamCount;
        private bool _linearized;
        private Atom _lastTrailerId;
        private bool _lastTrailerHasEncrypt;
        /// <summary>
        /// Zero means no trailer has been recorded yet; otherwise it is the lowest offset seen,
        /// whose ID and Encrypt flag are kept in the two fields below.
        /// </summary>
        private uint _firstTrailerOffset;
        private Atom _firstTrailerId;
        private bool _firstTrailerHasEncrypt;
        private bool _hasXRefStream;
        private Atom _lastXRefStreamId;
        private bool _lastXRefStreamHasEncrypt;
        /// <summary>
        /// Zero means no non-terminal cross-reference stream has been recorded yet; otherwise it is
        /// the lowest such offset seen.
        /// </summary>
        private uint _firstXRefStreamOffset;
        private Atom _firstXRefStreamId;
        private bool _firstXRefStreamHasEncrypt;
        /// <summary>
        /// Set when ReportObjectBoundary receives an object with a null pointer.
        /// </summary>
        private bool _hasObjectStream;
        private SortedDictionary<int, ValidationObject> _objList;
        private Queue<ValidationObject> _validationList;
        private int[] _uniqueIndirectObjList;
        private Signal[] _globalSignalList;
        private List<Type3FontInfo> _type3FontInfoList;
        private List<ContentsData> _contentsDataList;
        private List<ContentStreamData> _contentStreamDataList;
        private SortedDictionary<int, bool> _metadataList;
        /// <summary>
        /// Selects the list that GetTargetContainer reads: 1 for _contentsDataList, 2 for
        /// _contentStreamDataList, and any other value for no target. _containerIndex indexes that
        /// list.
        /// </summary>
        private int _containerList;
        private int _containerIndex;
        private PdfAContentStreamValidator _contentStreamValidator;

        /// <summary>
        /// Repeatedly asks the current definition for the concrete type of the atom and switches to
        /// that type's definition. It stops only when a definition's concrete type equals its own
        /// Type, so the result is the most specific definition reached along that chain.
        /// </summary>
        protected static ObjectDef GetDef(ObjectDef def, IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
            for (PdfObjectType cType; (cType = def.GetConcreteType(resolver, obj, atom, parent)) != def.Type; ) {
                def = PdfAObjectDefinitions.GetDef(cType);
            }
            return def;
        }

        public PdfAValidator(Doc doc, PdfALevel pdfALevel)
            : base(doc) {
            this._pdfALevel = pdfALevel;
            // Maps the level onto a slot of the unmanaged flag array: Pdf 0, Part1b 1, Part1a 2.
            int levelIndex;
            switch(this._pdfALevel) {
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
            long[] unmanagedFlags = new long[3];
            // The return value of GetValidationFlags is compared with the slot index, so a level
            // whose slot is not below that value is rejected as unsupported.
            if (levelIndex >= NValidation.GetValidationFlags(unmanagedFlags, unmanagedFlags.Length)) {
                throw PDFException.Create("Validation conformance not supported.");
            }
            this._unmanagedFlags = unmanagedFlags[levelIndex];
            // Every managed flag this level needs must also be set in the unmanaged flags; if any
            // bit is missing, construction fails.
            long flags = (int)this.Flags;
            if ((this._unmanagedFlags & flags) != flags) {
                throw PDFException.Create("Incompatible conformance.");
            }
            // The shared object definitions are initialised before the cache and lists, ahead of
            // any validation work.
            PdfAObjectDefinitions.Init();
            this._cache = new Cache(this);
            this._errorList = new List<PdfAObjectDefinitions.MessageInfo>();
            this._warningList = new List<PdfAObjectDefinitions.MessageInfo>();
            // -1 marks the versions and extension level as not yet known, since zero could be a
            // real value.
            this._majorVers = -1;
            this._minorVers = -1;
            this._adbeExtLevel = -1;
            this._objList = new SortedDictionary<int, ValidationObject>();
            this._validationList = new Queue<ValidationObject>();
            this._type3FontInfoList = new List<Type3FontInfo>();
            this._contentsDataList = new List<ContentsData>();
            this._contentStreamDataList = new List<ContentStreamData>();
            this._metadataList = new SortedDictionary<int, bool>();
        }

        /// <summary>
        /// Releases the content stream validator first and clears it, so a second Dispose does not
        /// release it twice, and then lets the base class clean up.
        /// </summary>
        public override void Dispose() {
            if (this._contentStreamValidator != null) {
                this._contentStreamValidator.Dispose();
                this._contentStreamValidator = null;
            }
            base.Dispose();
        }

        public PdfValidationFlags Flags {
            get {
                // The Part 1 set adds five flags to the plain set: FileHeaderSecondLine and the
                // 1.5 range and limit checks for reals, strings, arrays and dictionaries. The
                // constructor requires every bit of the chosen set to be supported by the
                // unmanaged flags.
                return this.IsPdfAPart1 ?
                    PdfValidationFlags.FileHeader
                    | PdfValidationFlags.FileHeaderSecondLine
                    | PdfValidationFlags.EOF
                    | PdfValidationFlags.StartXRef
                    | PdfValidationFlags.FileTrailerDict
                    | PdfValidationFlags.FileTrailerDictPrev
                    | PdfValidationFlags.XRefStream
                    | PdfValidationFlags.XRefStreamPrev
                    | PdfValidationFlags.XRefSection
                    | PdfValidationFlags.XRefSubsection
                    | PdfValidationFlags.ObjectBoundary
                    | PdfValidationFlags.StreamBoundary
                    | PdfValidationFlags.Number
                    | PdfValidationFlags.String
                    | PdfValidationFlags.Name
                    | PdfValidationFlags.Array
                    | PdfValidationFlags.Dict
                    | PdfValidationFlags.HexString
                    | PdfValidationFlags.IntegerRange
                    | PdfValidationFlags.RealRange1_5
                    | PdfValidationFlags.StringLimit1_5
                    | PdfValidationFlags.NameLimit
                    | PdfValidationFlags.ArrayLimit1_5
                    | PdfValidationFlags.DictLimit1_5
                    | PdfValidationFlags.InlineImage
                    | PdfValidationFlags.FirstObject
                    | PdfValidationFlags.ObjectFix
                : PdfValidationFlags.FileHeader
                    | PdfValidationFlags.EOF
                    | PdfValidationFlags.StartXRef
                    | PdfValidationFlags.FileTrailerDict
                    | PdfValidationFlags.FileTrailerDictPrev
                    | PdfValidationFlags.XRefStream
                    | PdfValidationFlags.XRefStreamPrev
                    | PdfValidationFlags.XRefSection
                    | PdfValidationFlags.XRefSubsection
                    | PdfValidationFlags.ObjectBoundary
                    | PdfValidationFlags.StreamBoundary
                    | PdfValidationFlags.Number
                    | PdfValidationFlags.String
                    | PdfValidationFlags.Name
                    | PdfValidationFlags.Array
                    | PdfValidationFlags.Dict
                    | PdfValidationFlags.HexString
                    | PdfValidationFlags.IntegerRange
                    | PdfValidationFlags.NameLimit
                    | PdfValidationFlags.InlineImage
                    | PdfValidationFlags.FirstObject
                    | PdfValidationFlags.ObjectFix;
            }
        }

        public override long UnmanagedFlags {
            get { return this._unmanagedFlags; }
        }

        /// <summary>
        /// Reports the indirect object that holds the current content being checked, chosen by
        /// _containerList and _containerIndex. The index must be in range for the selected list.
        /// When neither list is selected, it returns false with zeroed outputs.
        /// </summary>
        public override bool GetTargetContainer(out int outId, out int outGen, out PdfValidator.AtomContainer outContainer) {
            IndirectObject io;
            switch(this._containerList) {
            case 1:     // Contents
                io = this._contentsDataList[this._containerIndex].Container;
                outContainer = AtomContainer.ContentStreamArray;
                break;
            case 2:     // ContentStream
                io = this._contentStreamDataList[this._containerIndex].VObj.Object;
                outContainer = AtomContainer.ContentStreamDict;
                break;
            default:
                outId = 0;
                outGen = 0;
                outContainer = AtomContainer.IndirectObj;
                return false;
            }
            outId = io.ID;
            outGen = io.Gen;
            return true;
        }

        public override ManagedResource.ManagedResourceManager.InvokeDelegate InvokeDelegate {
            get {
                return this._cache.Invoke;
            }
        }

        public bool IsPdfAPart1 {
            get { return PdfAClause.LevelIsPart1(this._pdfALevel); }
        }
        public bool IsPdfAPart1a {
            get { return PdfAClause.LevelIsPart1a(this._pdfALevel); }
        }

        protected bool SuppressMessage {
            get { return this._suppressMessage; }
            set { this._suppressMessage = value; }
        }

        protected int MajorVersion {
            get { return this._majorVers; }
            set { this._majorVers = value; }
        }

        protected int MinorVersion {
            get { return this._minorVers; }
            set { this._minorVers = value; }
        }

        protected int AdbeExtLevel {
            get { return this._adbeExtLevel; }
            set { this._adbeExtLevel = value; }
        }

        protected bool Linearized {
            get { return this._linearized; }
            set { this._linearized = value; }
        }

        protected int ValidationCount {
            get { return this._validationList.Count; }
        }
        protected void ClearValidation() {
            this._validationList.Clear();
        }
        protected ValidationObject PeekValidation() {
            return this._validationList.Peek();
        }
        protected ValidationObject DequeueValidation() {
            return this._validationList.Dequeue();
        }
        /// <summary>
        /// Queue.Contains scans every queued entry, so a repeated enqueue costs time linear in the
        /// queue length but keeps each object queued only once.
        /// </summary>
        protected void EnqueueValidation(ValidationObject vobj) {
            if (!this._validationList.Contains(vobj)) {
                this._validationList.Enqueue(vobj);
            }
        }
        /// <summary>
        /// A caller that knows the object is new passes true to skip the linear duplicate scan.
        /// </summary>
        protected void EnqueueValidation(ValidationObject vobj, bool isNew) {
            if (isNew || !this._validationList.Contains(vobj)) {
                this._validationList.Enqueue(vobj);
            }
        }

        public void AddErrorsTo(List<string> list) {
            // Grows the capacity once, so that adding all messages does not trigger repeated
            // reallocation.
            if (list.Capacity < list.Count + this._errorList.Count) {
                list.Capacity = list.Count + this._errorList.Count;
            }
            for (int i = 0; i < this._errorList.Count; i++) {
                list.Add(this._errorList[i].Message);
            }
        }

        public void AddWarningsTo(List<string> list) {
            if (list.Capacity < list.Count + this._warningList.Count) {
                list.Capacity = list.Count + this._warningList.Count;
            }
            for (int i = 0; i < this._warningList.Count; i++) {
                list.Add(this._warningList[i].Message);
            }
        }

        protected IResolver NewResolver(ValidationContext context) {
            return new Resolver(this, context.TreeScope);
        }

        /// <summary>
        /// All message formatting goes through Culture, so numbers in messages do not depend on the
        /// thread's culture.
        /// </summary>
        private static string StringFormat(string format, params object[] args) {
            return string.Format(Culture, format, args);
        }

        /// <summary>
        /// The message info is built from the unprefixed text. For Part 1 clauses, a prefix is
        /// added to Message and TypeNameStart and TypeNameEnd are shifted by its length, so they
        /// still mark the type name inside the longer string; a five-character clause number shifts
        /// them by 8 + 5 + 2 = 15.
        /// </summary>
        private void AddError(PdfAClause clause, string s) {
            if (this._suppressMessage) {
                return;
            }
            PdfAObjectDefinitions.MessageInfo info = PdfAObjectDefinitions.GetMessage(s);
            PdfALevel level = clause.Level;
            switch (level) {
            case PdfALevel.Part1b:
            case PdfALevel.Part1a:
                int diff = "PDF/A-1 ".Length + clause.ClauseNumber.Length + ": ".Length;
                info.TypeNameStart += diff;
                info.TypeNameEnd += diff;
                info.Message = "PDF/A-1 " + clause.ClauseNumber + ": " + s;
                break;
            // For plain PDF clauses, the info is stored as GetMessage returned it, with no prefix.
            case PdfALevel.Pdf:
                break;
            }
            this._errorList.Add(info);
        }
        /// <summary>
        /// Checks the suppression flag before formatting, so suppressed messages cost no string
        /// work.
        /// </summary>
        internal void AddErrorFormat(PdfAClause clause, string format, params object[] args) {
            if (!this._suppressMessage) {
                this.AddError(clause, StringFormat(format, args));
            }
        }

        private void AddWarning(string s) {
            if (this._suppressMessage) {
                return;
            }
            this._warningList.Add(PdfAObjectDefinitions.GetMessage(s));
        }
        internal void AddWarningFormat(string format, params object[] args) {
            if (!this._suppressMessage) {
                this._warningList.Add(PdfAObjectDefinitions.GetMessage(StringFormat(format, args)));
            }
        }

        public override void ReportStreamRawDataFailure(IndirectObject obj) {
            this.AddErrorFormat(PdfAClause.None, "Failed to get raw data of stream {0} {1}.", new object[] { obj.ID, obj.Gen });
        }

        /// <summary>
        /// The version numbers are stored even when they are reported as invalid. A negative major
        /// version means no version number was found, and a negative minor version means no minor
        /// number was found.
        /// </summary>
        public override void ReportFileHeader(uint offset, int majorVers, int minorVers) {
            // Part 1 requires the header to start at byte 0; other levels accept any offset.
            if (offset != 0 && this.IsPdfAPart1) {
                this.AddErrorFormat(PdfAClause.Part1_1_2, "The file header is at {0} (at 0 required).", new object[] { offset });
            }
            if (majorVers != 1) {
                this.AddError(PdfAClause.None, ((majorVers < 0)
                    ? "The file header does not contain version number."
                    : ((minorVers < 0)
                    ? string.Format(NumberFormat,
                        "The file header contains nonsupported version number {0}.", majorVers)
                    : string.Format(NumberFormat,
                        "The file header contains nonsupported version number {0}.{1}", majorVers, minorVers))));
            } else if (minorVers < 0) {
                this.AddError(PdfAClause.None, "The file header does not contain minor version number.");
            }
            this._majorVers = majorVers;
            this._minorVers = minorVers;
        }

        /// <summary>
        /// Only Part 1 checks this line, and each check returns at the first failure. Order
        /// matters: the pointer and length are checked before any byte is read at offsets 0 to 4.
        /// </summary>
        public override void ReportFileHeaderSecondLine(IntPtr p, uint len) {
            if (this.IsPdfAPart1) {
                if (p == IntPtr.Zero) {
                    this.AddError(PdfAClause.Part1_1_2, "The file header line is not followed by a line.");
                    return;
                }
                if (len < 5) {
                    this.AddErrorFormat(PdfAClause.Part1_1_2, "The line following the file header line contains {0} character(s) (5 required).", len);
                    return;
                }
                if (Marshal.ReadByte(p) != 37) {
                    this.AddError(PdfAClause.Part1_1_2, "The file header line is not followed by a comment (% character required).");
                    return;
                }
                // Reads the four bytes after the percent sign as one Int32 and masks the top bit
                // of each byte. All four bits must be set, meaning each byte is above 127.
                if ((Marshal.ReadInt32(p, 1) & 0x80808080L) != 0x80808080L) {
                    this.AddError(PdfAClause.Part1_1_2, "The comment following the file header line does not start with 4 characters whose values are each above 127.");
                }
            }
        }

        /// <summary>
        /// Checks are ordered so that no byte is read before the pointer is known to be non-null
        /// and at least five bytes are known to be present.
        /// </summary>
        public override void ReportEOF(IntPtr p, uint len) {
            if (p == IntPtr.Zero) {
                this.AddError(PdfAClause.None, "The last end-of-file marker is not obtainable.");
                return;
            }
            if (len < 5) {
                this.AddError(PdfAClause.None, "The last end-of-file marker is incomplete.");
                return;
            }
            // Compares the first five bytes with the end-of-file marker and stops at the first
            // mismatch.
            if (Marshal.ReadByte(p) != 37
                || Marshal.ReadByte(p, 1) != 37
                || Marshal.ReadByte(p, 2) != 69
                || Marshal.ReadByte(p, 3) != 79
                || Marshal.ReadByte(p, 4) != 70) {
                this.AddError(PdfAClause.None, "The last end-of-file marker is corrupt.");
                return;
            }
            // Part 1 accepts at most seven bytes in total. Within that limit, it accepts nothing
            // after the marker, an LF as the sixth byte, or a CR as the sixth byte followed either
            // by nothing or by LF. Every other tail is reported.
            if (this.IsPdfAPart1) {
                if (!(len > 7)) {
                    byte ch;
                    if ((len <= 5) || (((ch = Marshal.ReadByte(p, 5))
                            == '\n'
                        ) || ((ch == '\r')
                            && ((len <= 6) || (Marshal.ReadByte(p, 6) == '\n')
                        )))) {
                        return;
                    }
                }
                this.AddError(PdfAClause.Part1_1_3, "The last end-of-file marker is followed by data other than a single end-of-line marker.");
            }
        }

        /// <summary>
        /// Reads ten bytes with no length check: the nine keyword bytes plus one byte that must not
        /// be regular, so text that runs on straight after the keyword counts as corrupt.
        /// </summary>
        public override void ReportStartXRef(IntPtr p) {
            if (Marshal.ReadByte(p) != 's'
                || Marshal.ReadByte(p, 1) != 't'
                || Marshal.ReadByte(p, 2) != 'a'
                || Marshal.ReadByte(p, 3) != 'r'
                || Marshal.ReadByte(p, 4) != 't'
                || Marshal.ReadByte(p, 5) != 'x'
                || Marshal.ReadByte(p, 6) != 'r'
                || Marshal.ReadByte(p, 7) != 'e'
                || Marshal.ReadByte(p, 8) != 'f' 
                || IsRegular(Marshal.ReadByte(p, 9))) {
                this.AddError(PdfAClause.None, "The startxref keyword is corrupt.");
            }
        }

        public override void ReportFileTrailerDict(uint offset, DictAtom dict, bool terminal) {
            // The count grows only while it is at most 2, so it ends at 3 at most. A null dict
            // still counts when it is not the terminal one.
            if (this._trailerDictCount <= 2 && (dict != null || terminal == false)) {
                this._trailerDictCount++;
            }
            if (dict == null) {
                return;
            }
            // The ID and the presence of Encrypt are recorded for the terminal trailer and
            // separately for the trailer at the lowest offset, and one trailer can fill both.
            Atom id = SanitizeNull(dict["ID"]);
            bool hasEncrypt = !IsNull(dict["Encrypt"]);
            if (terminal) {
                this._lastTrailerId = id;
                this._lastTrailerHasEncrypt = hasEncrypt;
            }
            // A zero offset means nothing has been recorded yet; after that, only a trailer at a
            // lower offset replaces the first-trailer values.
            if (this._firstTrailerOffset <= 0 || this._firstTrailerOffset > offset) {
                this._firstTrailerOffset = offset;
                this._firstTrailerId = id;
                this._firstTrailerHasEncrypt = hasEncrypt;
            }
            base.ReportFileTrailerDict(offset, dict, terminal);
        }

        /// <summary>
        /// Mirrors ReportFileTrailerDict, except that the first-stream fields are updated only for
        /// non-terminal streams and any non-null stream sets _hasXRefStream.
        /// </summary>
        public override void ReportXRefStream(uint offset, StreamObject stream, bool terminal) {
            if (this._xrefStreamCount <= 2 && (stream != null || terminal == false)) {
                this._xrefStreamCount++;
            }
            if (stream == null) {
                return;
            }
            this._hasXRefStream = true;
            DictAtom dict = (DictAtom)stream.Atom;
            Atom id = SanitizeNull(dict["ID"]);
            bool hasEncrypt = !IsNull(dict["Encrypt"]);
            if (terminal) {
                this._lastXRefStreamId = id;
                this._lastXRefStreamHasEncrypt = hasEncrypt;
            } else if (this._firstXRefStreamOffset <= 0 || this._firstXRefStreamOffset > offset) {
                this._firstXRefStreamOffset = offset;
                this._firstXRefStreamId = id;
                this._firstXRefStreamHasEncrypt = hasEncrypt;
            }
            base.ReportXRefStream(offset, stream, terminal);
        }

        public override void ReportXRefSection(IntPtr p, IntPtr pOriginal) {
            // A pointer that differs from the original location means the recorded cross-reference
            // offset did not land on the section.
            if (p != pOriginal) {
                this.AddError(PdfAClause.None, "The cross-reference section offset is incorrect.");
            }
            byte ch;
            // The byte after the keyword is kept in ch, because the Part 1 check below looks at it
            // again.
            if (Marshal.ReadByte(p) != 'x'
                || Marshal.ReadByte(p, 1) != 'r'
                || Marshal.ReadByte(p, 2) != 'e'
                || Marshal.ReadByte(p, 3) != 'f' 
                || IsRegular(ch = Marshal.ReadByte(p, 4))) {
                this.AddError(PdfAClause.None, "The xref keyword is corrupt.");
                return;
            }
            if (this.IsPdfAPart1) {
                // Accepts the keyword followed by LF, CR, or CR LF, each directly followed by a
                // regular byte. Anything else, such as extra blank space or a second line break,
                // is reported.
                if ((ch == '\n')
                    ? (!IsRegular(Marshal.ReadByte(p, 5)))
                    : ((ch != '\r')
                        || ((!IsRegular(ch = Marshal.ReadByte(p, 5)))
                            && ((ch != '\n') || (!IsRegular(Marshal.ReadByte(p, 6))))
                        )
                    )) {
                    this.AddError(PdfAClause.Part1_1_4, "The xref keyword and the cross-reference subsection header is not separated by a single end-of-line marker.");
                }
            }
        }

        public override void ReportXRefSubsection(IntPtr p, uint headerLen, int id, int count) {
            int len = (int)headerLen;
            // Lengths above int.MaxValue are reported and clamped, so the byte scans below work
            // with an int bound.
            if (headerLen > (((uint)int.MaxValue))) {
                this.AddError(PdfAClause.None, "The cross-reference subsection header is too long.");
                len = int.MaxValue;
            }
            if (this.IsPdfAPart1) {
                int i = 0;
                // After the first token the next byte must be a single space, and the byte after
                // that must be regular, so two spaces or a tab between the numbers are reported.
                byte ch = SkipToken(p, len, ref i);
                if ((ch != ' ')
                    || (!SkipChar(len, ref i))
                    || (!IsRegular(Marshal.ReadByte(p, i)))) {
                    this.AddError(PdfAClause.Part1_1_4, "The starting object number and the range of  a cross-reference subsection header is not separated by a single space characer.");
                }
            }
        }

        public override void ReportObjectBoundary(int objId, int objGen, IntPtr p, uint len) {
            // A null pointer means the object has no byte range of its own; the object is noted in
            // _hasObjectStream and none of the byte checks run.
            if (p == IntPtr.Zero) {
                this._hasObjectStream = true;
                return;
            }
            byte ch;
            if (this.IsPdfAPart1) {
                // Reads the byte before the pointer, so the caller must pass a position that is
                // not the start of the buffer.
                ch = Marshal.ReadByte(p, -1);
                switch (ch) {
                case (byte)'\n':
                case (byte)'\r':
                    break;
                default:
                    this.AddErrorFormat(PdfAClause.Part1_1_8, "The object number ({0} with generation number {1}) is not preceded by an end-of-line marker.", objId, objGen);
                    break;
                }
            }
            int maxLen = (int)len;
            if (len > (((uint)int.MaxValue))) {
                this.AddErrorFormat(PdfAClause.None, "Object {0} {1} is too long.", objId, objGen);
                maxLen = int.MaxValue;
            }
            int i = 0;
            // Walks the object header token by token: object number, one white-space byte,
            // generation number, one white-space byte, then the obj keyword. Each separator must
            // be exactly one white-space byte followed by a regular byte.
            ch = SkipToken(p, maxLen, ref i);
            if (!IsWSpace(ch) || !SkipChar(maxLen, ref i) || !IsRegular(Marshal.ReadByte(p, i))) {
                if (this.IsPdfAPart1) {
                    this.AddErrorFormat(PdfAClause.Part1_1_8, "The object number ({0}) and the generation number ({1}) are not separated by a single white-space character.", objId, objGen);
                }
            }
            ch = SkipWSpace(p, maxLen, ref i);
            ch = SkipToken(p, maxLen, ref i);
            if (!IsWSpace(ch) || !SkipChar(maxLen, ref i) || !IsRegular(Marshal.ReadByte(p, i))) {
                if (this.IsPdfAPart1) {
                    this.AddErrorFormat(PdfAClause.Part1_1_8, "The generation number ({1}) and the obj keyword of object {0} are not separated by a single white-space character.", objId, objGen);
                }
            }
            ch = SkipWSpace(p, maxLen, ref i);
            // The bounds check comes first, so the keyword bytes are read only when at least three
            // remain. The pre-increments leave i on the last keyword byte, so SkipChar then moves
            // to the byte after the keyword.
            if ((i + 3 > maxLen) || (ch != 'o'
                || (Marshal.ReadByte(p, ++i) != 'b'
                || (Marshal.ReadByte(p, ++i) != 'j'
                )))) {
                this.AddErrorFormat(PdfAClause.None, "The obj keyword of object {0} {1} is corrupt.", objId, objGen);                
            } else if (this.IsPdfAPart1) {
                if ((SkipChar(maxLen, ref i))
                    ? (((ch = Marshal.ReadByte(p, i)) == '\r') || ((ch == '\n')))
                    : (false)) {
                } else {
                    this.AddErrorFormat(PdfAClause.Part1_1_8, "The obj keyword of object {0} {1} is not followed by an end-of-line marker.", objId, objGen);
                }
            }
            // The trailing checks run only when the length was not clamped. When the last byte is
            // regular, which means nothing follows endobj, i is moved one past the end so the
            // backward scan starts at the keyword's last letter.
            if (len <= (((uint)int.MaxValue))) {
                i = maxLen - 1;
                if ((i >= 6) && (IsRegular(Marshal.ReadByte(p, i))))
                    i++;
                // Reads the keyword backwards from its last letter. The byte before it is left in
                // ch and must not be regular, and a range shorter than seven bytes is reported as
                // corrupt.
                if ((i < 7) || (((Marshal.ReadByte(p, --i) != 'j')
                        || ((Marshal.ReadByte(p, --i) != 'b')
                            || ((Marshal.ReadByte(p, --i) != 'o')
                                || ((Marshal.ReadByte(p, --i) != 'd')
                                    || ((Marshal.ReadByte(p, --i) != 'n')
                                        || ((Marshal.ReadByte(p, --i) != 'e')
                                            || (IsRegular(ch = Marshal.ReadByte(p, --i)))
                                )))))))) {
                    this.AddErrorFormat(PdfAClause.None, "The endobj keyword of object {0} {1} is corrupt.", objId, objGen);
                    return;
                }
                if ((this.IsPdfAPart1) && (ch != '\n') && (ch != '\r')) {
                    this.AddErrorFormat(PdfAClause.Part1_1_8, "The endobj keyword of object {0} {1} is not preceded by an end-of-line marker.", objId, objGen);
                }
                // A regular last byte means the keyword is not followed by any end-of-line byte.
                // This case is reported as corrupt, even when the backward scan above succeeded.
                ch = Marshal.ReadByte(p, maxLen - 1);
                if (IsRegular(ch)) {
                    this.AddErrorFormat(PdfAClause.None, "The endobj keyword of object {0} {1} is corrupt.", objId, objGen);
                    return;
                }
                if ((this.IsPdfAPart1) && (ch != '\n') && (ch != '\r')) {
                    this.AddErrorFormat(PdfAClause.Part1_1_8, "The endobj keyword of object {0} {1} is not followed by an end-of-line marker.", objId, objGen);
                }
            }
        }

        /// <summary>
        /// The range starts at the stream keyword and ends with endstream. dataLen starts as the
        /// full length and has the keyword and its line break removed: 7 bytes for LF, 8 for CR LF.
        /// </summary>
        public override void ReportStreamBoundary(int objId, int objGen, DictAtom dict, IntPtr p, uint len) {
            int dataLen = (int)len;
            int i = dataLen;
            byte ch = 0;
            if (len < 6 || Marshal.ReadByte(p) != 's'
                || Marshal.ReadByte(p, 1) != 't'
                || Marshal.ReadByte(p, 2) != 'r'
                || Marshal.ReadByte(p, 3) != 'e'
                || Marshal.ReadByte(p, 4) != 'a'
                || Marshal.ReadByte(p, 5) != 'm') {
                this.AddErrorFormat(PdfAClause.None, "The stream keyword of object {0} {1} is corrupt.", objId, objGen);
            } else {
                bool eolFollows = false;
                if (!(len < 7)) {
                    ch = Marshal.ReadByte(p, 6);
                    // LF alone, or CR followed by LF, counts as the required break; a lone CR does
                    // not.
                    eolFollows = ch == '\n' || (ch == '\r' && !(len < 8) && Marshal.ReadByte(p, 7) == '\n');
                }
                if (!eolFollows && this.IsPdfAPart1) {
                    this.AddErrorFormat(PdfAClause.Part1_1_7, "The stream keyword of object {0} {1} is not followed by" + "LF or CR-LF.", objId, objGen);
                } else {
                    dataLen -= ch == '\n' ? 7 : 8;
                }
            }
            if (len > (((uint)int.MaxValue))) {
                this.AddErrorFormat(PdfAClause.None, "Object {0} {1} is too long.", objId, objGen);
            } else if (i < 9 || (Marshal.ReadByte(p, --i) != 'm'
                || (Marshal.ReadByte(p, --i) != 'a'
                || (Marshal.ReadByte(p, --i) != 'e'
                || (Marshal.ReadByte(p, --i) != 'r'
                || (Marshal.ReadByte(p, --i) != 't'
                || (Marshal.ReadByte(p, --i) != 's'
                || (Marshal.ReadByte(p, --i) != 'd'
                || (Marshal.ReadByte(p, --i) != 'n'
                || (Marshal.ReadByte(p, --i) != 'e')))))))))) {
                this.AddErrorFormat(PdfAClause.None, "The endstream keyword of object {0} {1} is corrupt.", objId, objGen);
            } else if (this.IsPdfAPart1) {
                // d holds both the LF character and the count 10: nine bytes for endstream plus
                // one for its preceding end-of-line. It drops to 9 when no end-of-line precedes
                // the keyword.
                int d = '\n';
                if ((i > 0)
                    ? (((ch = Marshal.ReadByte(p, --i)) == '\r') || ((ch == '\n'))) 
                    : (false)) {
                } else {
                    this.AddErrorFormat(PdfAClause.Part1_1_7, "The endstream keyword of object {0} {1} is not preceded" + " by an end-of-line marker.", objId, objGen);
                    d--;
                }
                // Holds only when the stream keyword and its line break were removed from dataLen;
                // otherwise dataLen still equals len and the Length comparison is skipped.
                if (dataLen + 7 <= (int)len) {
                    NumAtom length = dict["Length"] as NumAtom;
                    int strmLen = 0;
                    // dataLen becomes the raw data length. For example, len 30 made of a 7-byte
                    // keyword and LF, 13 data bytes and a 10-byte LF plus endstream gives 30 - 7 -
                    // 10 = 13, matching a Length of 13. A CR LF before endstream makes dataLen one
                    // larger, which is accepted when Length is one less and the byte before the LF
                    // is CR.
                    if (length == null || (strmLen = length.Num) != (dataLen = dataLen - d) && (ch != '\n' || strmLen + 1 != dataLen || Marshal.ReadByte(p, --i) != '\r')) {
                        // A Length one greater than the measured data, with an end-of-line
                        // present, means the end-of-line byte was counted as data, so a more
                        // specific message is given.
                        if (length != null && d == '\n' && strmLen == dataLen + 1) {
                            this.AddErrorFormat(PdfAClause.Part1_1_7, "The end-of-line marker preceding the endstream keyword of object {0} {1} is part of the data.", objId, objGen);
                        } else {
                            this.AddErrorFormat(PdfAClause.Part1_1_7, "The Length of object {0} {1} does not match the length of the stream data.", objId, objGen);
                        }
                    }
                }
            }
            base.ReportStreamBoundary(objId, objGen, dict, p, len);
        }

        /// <summary>
        /// Gives the wording used in messages for each container kind; any unlisted kind is called
        /// "object".
        /// </summary>
        private static string GetContainerName(PdfValidator.AtomContainer container) {
            switch (container) {
            case AtomContainer.InlineImage:
                return "inline image";
            case AtomContainer.ContentStreamDict:
                return "content stream";
            case AtomContainer.ContentStreamArray:
                return "content stream fragment";
            default:
                return "object";
            }
        }

        /// <summary>
        /// The same problem is an error under Part 1 and only a warning otherwise. The format
        /// receives the container name, object number, generation and stream offset as arguments 0
        /// to 3.
        /// </summary>
        private void AddErrorOrWarning(PdfAClause clause, string format, string container, int objId, int objGen, uint streamOffset) {
            if (this.IsPdfAPart1) {
                this.AddErrorFormat(clause, format, container, objId, objGen, streamOffset);
                return;
            }
            this.AddWarningFormat(format, container, objId, objGen, streamOffset);
        }
    }
}

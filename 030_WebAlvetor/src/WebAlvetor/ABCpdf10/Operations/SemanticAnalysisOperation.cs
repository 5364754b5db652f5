/*
 * Turns a document's laid-out text into a structured reading of it. bgqo runs a fixed pipeline: it
 * splits layout text into sub-lines, groups them into lines, adds marked text and annotations as
 * extra lines, sorts them by page order and builds one block tree per page. It can then mark
 * headers, footers and residual runs, names each font's style, and can assign outline levels. Each
 * stage reads fields filled by earlier stages, so the order inside bgqo matters; bgqm and bgqn run
 * the pipeline on first use, bgrb writes the results as markup text and bgrd dumps the page block
 * trees. The layout and font scan objects are created lazily from mSource and dropped whenever
 * bgqj installs a different source.
 */
using System;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Operations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using WebAlvetor.ABCpdf10;
namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// All intermediate and final results live in instance fields, so one instance holds a single
    /// analysis; each bgqo call builds most of them anew, while the residual dictionaries are only
    /// replaced when residual finding is on.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    
    sealed class SemanticAnalysisOperation
    {
        /// <summary>
        /// Consulted only by bgqo; when true, AddMarkedText appends one line per marked character.
        /// No member of this class assigns it after initialisation.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mIncludeMarkedText = true;
        /// <summary>
        /// When true, bgqo calls AddAnnotations so each annotation that passes the flag test
        /// becomes a line of its own.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mIncludeAnnotations = true;
        /// <summary>
        /// Passed unchanged to biv.abrn in GroupLines as the tolerance for letting a sub-line join
        /// the line being built.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double mMergeTolerance = 0.15;

        /// <summary>
        /// Set by the constructor or bgqj; every page, annotation and layout access goes through
        /// its akwq() document.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private cft mSource;
        /// <summary>
        /// Cache filled by bgqk; null means it must be rebuilt from the current source.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ale mLayout;
        /// <summary>
        /// Cache filled by bgql, cleared together with mLayout when the source changes.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private po mFontScan;

        /// <summary>
        /// Wraps the given document in a new cft and calls akxa(false) on it before anything else
        /// uses the source; no analysis runs until bgqo, bgqm or bgqn is called.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Default constructor.")]
        
        public SemanticAnalysisOperation(cue oXDoc)
        {
            this.mSource = new cft(oXDoc);
            this.mSource.akxa(false);
        }

        /// <summary>
        /// These getter and setter pairs expose flags that bgqo reads as it reaches each stage, so
        /// a change only affects the next bgqo run.
        /// </summary>
        public bool bgpw() { return mComputePositions; }
        public void bgpx(bool value) { mComputePositions = value; }
        /// <summary>
        /// After FindResiduals, mResiduals and mResidualsByPage refer to the same dictionary, so
        /// bgpy and bgqb return the same object; both stay null until residual finding has run.
        /// </summary>
        public Dictionary<int, List<TextBlock>> bgpy() { return mResiduals; }
        public bool bgpz() { return mFindResiduals; }
        public void bgqa(bool value) { mFindResiduals = value; }
        public Dictionary<int, List<TextBlock>> bgqb() { return mResidualsByPage; }
        public bool bgqc() { return mDetectHeaders; }
        public void bgqd(bool value) { mDetectHeaders = value; }
        public bool bgqe() { return mDetectFooters; }
        public void bgqf(bool value) { mDetectFooters = value; }
        /// <summary>
        /// Turns on the ComputePositions stage in bgqo.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mComputePositions;
        /// <summary>
        /// One akx per non-blank piece of layout text, in layout order. Its Count is also where
        /// line numbers for marked text and annotations begin.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<akx> mSubLines;
        /// <summary>
        /// Keyed by layout line index; only layout lines that split into two or more pieces get an
        /// entry, holding their non-blank pieces in order. bgrb reads it to write one combined box
        /// per such line.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dictionary<int, List<akx>> mSubLinesByLayoutLine;
        /// <summary>
        /// Grouped lines; each biv's abrj is its position in this list when it was added, which
        /// makes abrj unique and serves as the tie-break when sorting.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<biv> mLines;
        /// <summary>
        /// Lengths of consecutive runs of sorted lines sharing one abrp value; they add up to
        /// mLines.Count, and BuildBlocks slices mLines by them in order.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<int> mParagraphLengths;
        /// <summary>
        /// Maps each font key returned by biv.absi to its style name: a category prefix followed by
        /// a 1-based rank within that category.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dictionary<string, string> mFontStyles;
        /// <summary>
        /// One root block per paragraph run whose first block maps to a bti page, in
        /// mParagraphLengths order.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<TextBlock> mPageRoots;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dictionary<int, List<TextBlock>> mResiduals;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mFindResiduals;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dictionary<int, List<TextBlock>> mResidualsByPage;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mDetectHeaders;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mDetectFooters;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mBuildOutline;
        /// <summary>
        /// Lines in the order the combined page tree yields them; positions in this list index
        /// mLineFonts, mLineTexts and mOutlineLevels alike.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<biv> mSortedLines;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<string> mLineFonts;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<string> mLineTexts;
        /// <summary>
        /// Fonts placed in the text-block, line-annotation or token-annotation category;
        /// BuildOutline gives lines in these fonts a null type.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private HashSet<string> mSpecialFonts;
        /// <summary>
        /// One entry per sorted line, filled by BuildOutline; entries that AssignLevels never
        /// reaches keep the default 0.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] mOutlineLevels;

        /// <summary>
        /// Enables BuildOutline as the last stage of bgqo; when off, mOutlineLevels is not rebuilt.
        /// </summary>
        internal bool bgqg() { return mBuildOutline; }

        internal void bgqh(bool value) { mBuildOutline = value; }

        public cft bgqi() { return mSource; }

        /// <summary>
        /// Assigning the same instance keeps the cached layout and font scan; a different instance
        /// clears both so bgqk and bgql rebuild from it. Results of an earlier bgqo are left in
        /// place until bgqo runs again.
        /// </summary>
        public void bgqj(cft value)
        {
            if (!object.ReferenceEquals(this.mSource, value))
            {
                this.mSource = value;
                this.mLayout = null;
                this.mFontScan = null;
            }
        }

        /// <summary>
        /// Builds the layout from the source's akwq() document, then hands it the source through
        /// svc; later calls return the same object until bgqj changes the source.
        /// </summary>
        public ale bgqk()
        {
            if (this.mLayout == null)
            {
                this.mLayout = new ale(this.mSource.akwq());
                this.mLayout.svc(this.mSource);
            }
            return this.mLayout;
        }

        /// <summary>
        /// Same lazy pattern as bgqk: the font scan is built on the source's document, given the
        /// source through kht, and cached.
        /// </summary>
        public po bgql()
        {
            if (this.mFontScan == null)
            {
                this.mFontScan = new po(this.mSource.akwq());
                this.mFontScan.kht(this.mSource);
            }
            return this.mFontScan;
        }

        /// <summary>
        /// Runs the whole pipeline on first use; once mSortedLines exists it is returned as is,
        /// even if flags have changed since.
        /// </summary>
        public List<biv> bgqm()
        {
            if (mSortedLines == null)
            {
                bgqo();
            }
            return mSortedLines;
        }

        /// <summary>
        /// Also runs the pipeline when nothing is sorted yet, but mOutlineLevels is only set by
        /// BuildOutline, so the result is null unless bgqh(true) was called before the run that
        /// produced mSortedLines.
        /// </summary>
        public int[] bgqn()
        {
            if (mSortedLines == null)
            {
                bgqo();
            }
            return mOutlineLevels;
        }

        /// <summary>
        /// Stages run in a fixed order because each reads what earlier ones wrote: grouping needs
        /// the sub-lines, block building needs the sorted lines and paragraph lengths, marginal and
        /// residual passes walk the page roots, ClassifyFonts needs mSortedLines, and BuildOutline
        /// needs the font styles and special fonts.
        /// </summary>
        public void bgqo()
        {
            // Fails before touching any field when the source's akwz() reports true, throwing what
            // cff.akrf builds from that message.
            if (this.mSource.akwz())
                throw cff.akrf(car.aive(-715252502));
            BuildSubLines();
            // Reset before grouping so marked text and annotations are appended after the grouped
            // layout lines rather than to an earlier run's list.
            mLines = new List<biv>();
            GroupLines();
            if (mIncludeMarkedText)
            {
                AddMarkedText();
            }
            if (mIncludeAnnotations)
            {
                AddAnnotations();
            }
            SortLines();
            BuildBlocks();
            if ((mDetectHeaders || mDetectFooters))
            {
                FindMarginals();
            }
            if (mFindResiduals)
            {
                FindResiduals();
            }
            if (mComputePositions)
            {
                ComputePositions();
            }
            ClassifyFonts();
            if (mBuildOutline)
            {
                BuildOutline();
            }
        }

        /// <summary>
        /// Splits the layout text into lines and, unless cpj.apml keeps a line whole, into
        /// tab-separated pieces, then trims each piece and records its start offset in the full
        /// layout text.
        /// </summary>
        private void BuildSubLines()
        {
            ale oLayout = bgqk();
            // The layout is configured with svk(false) and a tab through svi before svz() produces
            // the text that is split below.
            oLayout.svk(false);
            oLayout.svi('\t');
            // RemoveEmptyEntries drops blank lines and keeps a \r\n pair from producing an empty
            // entry, so l counts only non-empty lines.
            string[] vLines = oLayout.svz().Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            mSubLines = new List<akx>();
            mSubLinesByLayoutLine = new Dictionary<int, List<akx>>();
            // Running character offset into the layout text; after each line it has grown by the
            // line's length plus one per tab, and two more are added for the line break.
            int textOffset = 0;
            string[] vTexts;
            
            // Shared by every akx built here.
            Dictionary<string, edd[]> dFonts = new Dictionary<string, edd[]>();
            for (int l = 0; l < vLines.Length; l++)
            {
                vTexts = cpj.apml(vLines[l], true) ? new string[] {vLines[l]} : vLines[l].Split('\t');
                // i and j are the counts of characters cut from the front and back of each piece;
                // when they cover the whole piece it is blank and actualChars, the number of
                // non-blank pieces, drops by one.
                int[] vActualLeadings = new int[vTexts.Length];
                int[] vActualTrailings = new int[vTexts.Length];
                int actualChars = vTexts.Length;
                for (int t = 0; t < vTexts.Length; t++)
                {
                    string sText = vTexts[t];
                    int i = cpj.apmh(sText);
                    int j = cpj.apmi(sText, i);
                    vActualLeadings[t] = i;
                    vActualTrailings[t] = j;
                    if ((i + j) >= sText.Length)
                        actualChars--;
                }
                int textIndex = 0;
                // Only multi-piece lines get a list, so single-piece lines have no entry in
                // mSubLinesByLayoutLine.
                List<akx> vSubLines = (vTexts.Length > 1) ? new List<akx>(vTexts.Length) : null;
                if (vSubLines != null)
                    mSubLinesByLayoutLine[l] = vSubLines;
                for (int t = 0; t < vTexts.Length; t++)
                {
                    string sText = vTexts[t];
                    int i = vActualLeadings[t];
                    int j = vActualTrailings[t];
                    // Example: for piece "  ab " with i=2 and j=1, Substring(2, 5-1-2) gives "ab",
                    // and its offset is textOffset+2.
                    string sActualText = ((i + j) < sText.Length) ? sText.Substring(i, sText.Length - j - i) : null;
                    // textIndex advances only for non-blank pieces, so the akx on one line are
                    // numbered 0 to actualChars-1.
                    akx subLine = (sActualText != null) ? new akx(dFonts, oLayout, l, textIndex, actualChars, sActualText, textOffset + i) : null;
                    if (subLine != null)
                        textIndex++;
                    // Example: line "ab\tcd" starting at offset 0 puts "ab" at 0, moves to 3 after
                    // the tab, puts "cd" at 3 and ends at 5; with the +2 below, the next line
                    // starts at 7.
                    textOffset += sText.Length;
                    if (t != vTexts.Length - 1)
                        textOffset++;
                    if (subLine != null)
                    {
                        mSubLines.Add(subLine);
                        if (vSubLines != null)
                            vSubLines.Add(subLine);
                    }
                }
                textOffset += 2;
            }
        }

        /// <summary>
        /// Walks sub-lines in order, giving biv.abrn the current line, the candidate and the next
        /// sub-line as lookahead; nothing is added here when abrn returns true, so any merging
        /// happens inside abrn.
        /// </summary>
        private void GroupLines()
        {
            biv oCurrent = null;
            for (int l = 0; l < mSubLines.Count; l++)
            {
                akx oSubLine = mSubLines[l];
                akx oAfter = (l < mSubLines.Count - 1) ? mSubLines[l + 1] : null;
                if (oCurrent == null || !oCurrent.abrn(oSubLine, oAfter, mMergeTolerance))
                {
                    // A new line starts when there is none yet or abrn rejects the sub-line; the
                    // sub-line then seeds the new biv.
                    oCurrent = new biv(oSubLine);
                    oCurrent.abrj = mLines.Count;
                    mLines.Add(oCurrent);
                }
            }
        }

        /// <summary>
        /// Appends one single-sub-line entry per character instance of every text instance that
        /// carries a non-empty value under the looked-up key. Numbering starts at mSubLines.Count,
        /// after the layout sub-lines.
        /// </summary>
        private void AddMarkedText()
        {
            int oLine = mSubLines.Count;
            po oKnownFonts = bgql();
            // khr(false) is set on the font scan before its text instances are enumerated.
            oKnownFonts.khr(false);
            foreach (diz textInstance in oKnownFonts.khu())
            {
                // The value is read from the text instance's own dictionary through aatd and aiij
                // and converted by aasy; a null or empty result skips the whole instance.
                string sound = bge.aasy(textInstance.axxt().aiij(bge.aatd(textInstance.axxt().aiig(), car.aive(-715252522))));
                if ((sound != null && sound.Length > 0))
                {
                    foreach (dlj characterInstance in textInstance.axxu())
                    {
                        // The corners (0,0) and (1,1) go through the character's transform via
                        // avjt, and apt.upm then builds the bounds from that same array.
                        dqe[] points = new dqe[] {new dqe(0, 0), new dqe(1, 1)};
                        characterInstance.ayzm().avjt(points);
                        apt vTransformedBounds = apt.upm(points);
                        biv oCurrentSubLine2;
                        // Every character of the instance gets its own line carrying the
                        // instance's full value and its character data.
                        oCurrentSubLine2 = new biv(new akx(oLine++, characterInstance.ayzh(), characterInstance.ayzi(), characterInstance.ayzk(), textInstance.axxt(), vTransformedBounds, sound));
                        oCurrentSubLine2.abrj = mLines.Count;
                        mLines.Add(oCurrentSubLine2);
                    }
                }
            }
        }

        /// <summary>
        /// For each page key of akwr(), makes that page current, reads its annotations and appends
        /// one line per kept annotation. The document is left on the last visited page.
        /// </summary>
        private void AddAnnotations()
        {
            bti oAnnotationPage;
            int oLine = mSubLines.Count;
            foreach (int pageNumber in bgqi().akwr().Keys)
            {
                mSource.akwq().asac(pageNumber);
                // The page is read at the index aruz() reports after asac(pageNumber) has run.
                oAnnotationPage = mSource.akwq().asbf()[mSource.akwq().aruz()] as bti;
                Annotation[] annotations = oAnnotationPage.afpn();
                // A page with annotations has one entry of its dictionary set before they are
                // processed.
                if ((annotations.Length > 0))
                    bge.aatg(oAnnotationPage.aiig(), car.aive(-715252574), new bgd(car.aive(-715249476)));
                for (int i = 0; i < annotations.Length; i++)
                {
                    Annotation annotation = annotations[i];
                    // Annotations whose bgky flags include aihn are skipped and produce no line.
                    if ((annotation.bgky() & Annotation.efz.aihn) == Annotation.efz.aihn)
                        continue;
                    // A stored text for the annotation is used when present; otherwise a fallback
                    // is built from its fields and written back with arzp, so the next run reads
                    // the stored value instead.
                    string sSignificantAnnotationText = mSource.akwq().arxt(annotation.aihy(), car.aive(-715252545));
                    if ((string.IsNullOrEmpty(sSignificantAnnotationText)))
                    {
                        string subType = annotation.bgjy();
                        // One subtype gets bgkb and bgkc joined by a separator; every other
                        // subtype gets its subtype name plus a fixed suffix.
                        if ((subType == car.aive(-715256050)))
                        {
                            sSignificantAnnotationText = (annotation.bgkb().ToString() + (car.aive(-715252606) + annotation.bgkc()));
                        }
                        else
                        {
                            sSignificantAnnotationText = (annotation.bgjy() + car.aive(-715251859));
                        }
                        mSource.akwq().arzp(annotation.aihy(), car.aive(-715252545), sSignificantAnnotationText);
                    }
                    biv oCurrentSubLine;
                    // Each annotation becomes a one-sub-line entry tied to its page's aihy id.
                    oCurrentSubLine = new biv(new akx(oLine++, oAnnotationPage.aihy(), annotation, sSignificantAnnotationText));
                    oCurrentSubLine.abrj = mLines.Count;
                    mLines.Add(oCurrentSubLine);
                }
            }
        }

        /// <summary>
        /// Sorts lines by page position and then by insertion order, then measures runs of equal
        /// abrp for BuildBlocks.
        /// </summary>
        private void SortLines()
        {
            ///Sort the lines
            PageOrderComparer oComp = new PageOrderComparer();
            // Maps each page's aihy id to its 1-based position in the page enumeration. Example:
            // pages with ids 12 then 7 give {12:1, 7:2}, so every line on page 12 sorts before any
            // line on page 7.
            oComp.PageOrder = new SortedDictionary<int, int>();
            int oPageIndex = 0;
            foreach (bti oPage in mSource.akwq().asbf().bayy().bgcw().bfup())
            {
                oComp.PageOrder[oPage.aihy()] = (int) (oPageIndex + 1);
                oPageIndex ++;
            }
            // Because abrj values are unique, the comparer returns 0 only for a line compared with
            // itself, so the unstable List.Sort still gives one defined order. A line whose abrp
            // is missing from the map makes the comparer throw KeyNotFoundException.
            mLines.Sort(oComp.Compare);
            ///Calculate paragraph breakpoints
            mParagraphLengths = new List<int>();
            // Example: abrp values 3,3,5,5,5 produce lengths [2,3]; an empty mLines produces no
            // lengths.
            int lastParagraphIndex = 0;
            int thisParagraphLen = 0;
            foreach (biv p in mLines)
            {
                if (lastParagraphIndex == 0)
                    lastParagraphIndex = p.abrp();
                if (p.abrp() == lastParagraphIndex)
                    thisParagraphLen ++;
                else
                {
                    mParagraphLengths.Add(thisParagraphLen);
                    lastParagraphIndex = p.abrp();
                    thisParagraphLen = 1;
                }
            }
            // Closes the final run, which the loop only records when the value changes.
            if (thisParagraphLen > 0)
                mParagraphLengths.Add(thisParagraphLen);
        }

        /// <summary>
        /// Cuts the sorted lines into runs, builds one page root per run and flattens all roots
        /// into mSortedLines.
        /// </summary>
        private void BuildBlocks()
        {
            mPageRoots = new List<TextBlock>();
            List<TextBlock> vRaw;
            int vStart = 0;
            foreach (int vLength in mParagraphLengths)
            {
                // TextBlock.bgsn turns the slice of vLength lines from vStart into raw blocks.
                vRaw = TextBlock.bgsn(mLines, vStart, vLength);
                // The page is looked up through the first block's bgsp; a run with no blocks or no
                // bti page adds no root, but vStart still advances so later slices stay aligned.
                bti vPage = (vRaw.Count > 0) ? mSource.akwq().asbf()[vRaw[0].bgsp()] as bti : null;
                if (vPage != null)
                    mPageRoots.Add(BuildPageBlock(vPage, vRaw));
                vStart += vLength;
            }
            // A temporary root over all page roots lets bgtj collect every line in tree order into
            // the list it is given.
            TextBlock vPrime = new TextBlock(mPageRoots, true);
            mSortedLines = vPrime.bgtj(new List<biv>());
        }


        /// <summary>
        /// Builds one page's block tree bottom-up: repeated passes merge the remaining blocks into
        /// groups, which become the inputs of the next pass, until passes stop reducing their
        /// number. Blocks that have a host are held aside and reinserted at the end.
        /// </summary>
        private TextBlock BuildPageBlock(bti p, List<TextBlock> s)
        {
            LinkedList<TextBlock> vRemaining = new LinkedList<TextBlock>(s);
            int vPageRotation = (p != null) ? p.afph() : 0;
            // Page rotations 0 and 180 build the final root with reverses; other rotations start
            // the passes with mirrored reverses, and the flag flips after every pass.
            bool vComputeReverses = (vPageRotation == 0) || (vPageRotation == 180);
            bool vMirrorReverses = !vComputeReverses;            
            bool vAllowVertical = true;
            bool vInternalRunMerge = true;
            List<int> vRemainingCounts = new List<int>();
            // First entry is the block count before any pass; each pass appends its result count
            // for the stall test below.
            vRemainingCounts.Add(vRemaining.Count);
            int vNextFeatureIndex = 0;

            Dictionary<TextBlock, TextBlock> vExtFeatures = new Dictionary<TextBlock, TextBlock>();
            List<TextBlock> vExtFeaturesPending = new List<TextBlock>();
            // Blocks whose line has a non-null abrx() are taken out before grouping when bgsy
            // finds them a host among the remaining blocks; those without a host stay in and are
            // grouped like any other.
            foreach (TextBlock vTempInput in vRemaining)
            {
                if (vTempInput.bgsa != null && vTempInput.bgsa.abrx() != null)
                    vExtFeaturesPending.Add(vTempInput);
            }
            foreach (TextBlock vTempInput in vExtFeaturesPending)
            {
                TextBlock vHost = vTempInput.bgsy(vRemaining, null);
                if (vHost !=  null)
                {
                    vExtFeatures[vTempInput] = vHost;
                    vRemaining.Remove(vTempInput);
                }                
            }

            TextBlock oCurrent;
            while (true)
            {
                // Snapshot of this pass's inputs, handed to bgsx while run merging is on; it keeps
                // every block even after it leaves vRemaining.
                List<TextBlock> vRemainingMaster = new List<TextBlock>(vRemaining);
                List<TextBlock> vFinished = new List<TextBlock>();
                int vCurrentRemaining = 0;
                oCurrent = null;
                while (vRemaining.Count > 0)
                {
                    // A new group starts at the beginning of each pass and whenever the previous
                    // sweep moved nothing, since Count is then not below the count taken before
                    // that sweep. Each sweep may move several blocks into the same group.
                    if (oCurrent == null || vRemaining.Count >= vCurrentRemaining)
                    {
                        oCurrent = new TextBlock(vMirrorReverses);
                        oCurrent.bgry = vNextFeatureIndex ++;
                        vFinished.Add(oCurrent);
                    }
                    vCurrentRemaining = vRemaining.Count;
                    LinkedListNode<TextBlock> vWalk = vRemaining.First;
                    while (vWalk != null)
                    {
                        // A candidate is refused for this sweep when qv.kss on the group's bgrz,
                        // the last member's bgsd and the candidate's bgsd exceeds the group's
                        // bgsu() times cpj.apmd.
                        bool GroupHeightVariance = false;
                        if (oCurrent.bgsb.Count > 0)
                        {
                            TextBlock vGroupPrime = oCurrent.bgsb[oCurrent.bgsb.Count - 1];
                            double vGroupHeightThreshold = oCurrent.bgsu() * cpj.apmd;
                            GroupHeightVariance = (qv.kss(oCurrent.bgrz, vGroupPrime.bgsd, vWalk.Value.bgsd) > vGroupHeightThreshold);
                        }
                        LinkedListNode<TextBlock> vMoveToCurrent = (!GroupHeightVariance && oCurrent.bgsx(vWalk.Value, vInternalRunMerge ? vRemainingMaster : null)) ? vWalk : null;
                        // The walk steps ahead before removing the node, so removal never cuts off
                        // the rest of the list.
                        vWalk = vWalk.Next;
                        if (vMoveToCurrent != null)
                            vRemaining.Remove(vMoveToCurrent);
                    }
                }
                // Groups become the next pass's inputs: single-member groups are unwrapped and
                // their parent link cleared.
                vRemaining = new LinkedList<TextBlock>();
                foreach (TextBlock vGroup in vFinished)
                {
                    // Only in the first pass, a group of several members where none has bgsq()
                    // above 1 is dissolved, and its members go back as separate inputs with no
                    // parent.
                    if (vAllowVertical && vGroup.bgsb != null && vGroup.bgsb.Count > 1)
                    {
                        bool vAllHorizontal = false;
                        foreach (TextBlock vRun in vGroup.bgsb)
                        {
                            vAllHorizontal = vAllHorizontal || (vRun.bgsq() > 1);
                            if (vAllHorizontal)
                                break;
                        }
                        if (!vAllHorizontal)
                        {
                            foreach (TextBlock vRun in vGroup.bgsb)
                                vRun.bgsc = null;
                            foreach (TextBlock vRun in vGroup.bgsb)
                                vRemaining.AddLast(vRun);
                            continue;
                        }
                    }
                    TextBlock vTemp = vGroup;
                    if (vTemp.bgsb != null && vTemp.bgsb.Count == 1)
                    {
                        vTemp = vGroup.bgsb[0];
                        vTemp.bgsc = null;
                    }
                    vRemaining.AddLast(vTemp);
                }
                vRemainingCounts.Add(vRemaining.Count);
                // Stall test: with more than three counts recorded, a pass made no progress when
                // the current count is not below either of the two before it. Example: counts
                // 10,6,4,4,4 stall, while 10,6,4,4 do not. The first stall turns run merging off;
                // a stall with it already off ends the loop.
                if (vRemainingCounts.Count > 3)
                {
                    bool vNoChange = false;
                    int vOffset;
                    for (vOffset = vRemainingCounts.Count - 3; vOffset < vRemainingCounts.Count; vOffset++)
                    {
                        vNoChange = (vRemaining.Count >= vRemainingCounts[vOffset]);
                        if (!vNoChange)
                            break;
                    }
                    if (vNoChange && vInternalRunMerge)
                        vInternalRunMerge = false;
                    else if (vNoChange && !vInternalRunMerge)
                        break;
                }
                vMirrorReverses = !vMirrorReverses;
                // Dissolving groups of vertical runs is only allowed in the first pass.
                vAllowVertical = false;
            }

            // The final root wraps whatever groups remain, with reverses computed from the page
            // rotation.
            oCurrent = new TextBlock(new List<TextBlock>(vRemaining), vComputeReverses);

            foreach (KeyValuePair<TextBlock, TextBlock> vPair in vExtFeatures)
            {
                TextBlock vRoot = vPair.Value.bgsc;
                if (vRoot == null)
                    vRoot = oCurrent;
                // A held-aside block goes to the front of its host's parent, or of the page root
                // when the host has none; when several share a parent, the one inserted last comes
                // first.
                vRoot.bgsb.Insert(0, vPair.Key);
            }
            
            // Quad flags start from cpj.apme and cpj.apmf: rotation 90 toggles reverses, 180
            // toggles both, 270 toggles flips, and any other rotation keeps the defaults.
            bool vQuadReverses = cpj.apme;
            bool vQuadFlips = cpj.apmf;
            if (vPageRotation == 90)
                vQuadReverses = !vQuadReverses;
            if (vPageRotation == 180)
            {
                vQuadReverses = !vQuadReverses;
                vQuadFlips = !vQuadFlips;
            }
            if (vPageRotation == 270)
                vQuadFlips = !vQuadFlips;
            oCurrent.bgtd(vQuadFlips, vQuadReverses);
            return oCurrent;
        }

        /// <summary>
        /// Flattens each page root, keeps blocks whose first sub-line has null srm and srn, and has
        /// MarkMarginals mark matching blocks from the top for headers and from the bottom for
        /// footers.
        /// </summary>
        private void FindMarginals()
        {
            // With fewer page roots than cpj.aplz, the number of pages MarkMarginals compares at
            // once, nothing is marked.
            if (mPageRoots.Count < cpj.aplz)
                return;
            List<List<TextBlock>> vMarginalBlocks = new List<List<TextBlock>>();

            for (int i = 0; i < mPageRoots.Count; i++)
            {
                List<TextBlock> vAll = new List<TextBlock>();
                mPageRoots[i].bgtl(null, vAll);
                // bgtf(vAll, 1) runs on the flattened list before the blocks are filtered.
                TextBlock.bgtf(vAll, 1);
                List<TextBlock> vInteresting = new List<TextBlock>();
                foreach (TextBlock v in vAll)
                {
                    // Blocks whose line has no sub-line are skipped.
                    if (v.bgsa.abrk.Count > 0)
                    {
                        akx vOfInterest = v.bgsa.abrk[0];
                        if ((vOfInterest.srm == null) && (vOfInterest.srn == null))
                            vInteresting.Add(v);
                    }
                }
                vMarginalBlocks.Add(vInteresting);
            }
            if (mDetectHeaders)
                MarkMarginals(vMarginalBlocks, car.aive(-715251841));
            if (mDetectFooters)
            {
                // Each page list is reversed in place after header marking, so index 0 then means
                // the last candidate on the page.
                foreach (List<TextBlock> v in vMarginalBlocks)
                    v.Reverse();
                MarkMarginals(vMarginalBlocks, car.aive(-715251909));
            }
        }

        /// <summary>
        /// For each page root, collects runs of consecutive flattened blocks that share a run
        /// direction other than abzh, keeps runs of at least cpj.aplx blocks, and gives their lines
        /// a shared abrl.
        /// </summary>
        private void FindResiduals()
        {
            mResidualsByPage = new Dictionary<int, List<TextBlock>>();
            mResiduals = mResidualsByPage;
            List<TextBlock> vSortedRoots;
            foreach (TextBlock vRoot in mPageRoots)
            {
                vSortedRoots = new List<TextBlock>();
                vRoot.bgtl(null, vSortedRoots);
                List<TextBlock> vResiduals = new List<TextBlock>();
                mResidualsByPage[vRoot.bgsp()] = vResiduals;
                // A change of direction closes the current run; abzh blocks close runs but are
                // never added to one.
                cpj.cpk vActiveDirection = cpj.cpk.abzh;
                TextBlock vResidual = new TextBlock(true);
                cpj.cpk vRunDirection;

                foreach (TextBlock vGroup in vSortedRoots)
                {
                    vRunDirection = vGroup.bgsa.abro();
                    if (vRunDirection != vActiveDirection)
                    {
                        if (vResidual.bgsb.Count >= cpj.aplx)
                            vResiduals.Add(vResidual);
                        vResidual = new TextBlock(true);
                    }
                    if (vRunDirection != cpj.cpk.abzh)                    
                        vResidual.bgsz(vGroup);

                    vActiveDirection = vRunDirection;
                }

                if (vResidual.bgsb.Count >= cpj.aplx)
                    vResiduals.Add(vResidual);
                
                foreach (TextBlock vResolveResidual in vResiduals)
                {
                    List<double> vVariances = new List<double>(vResolveResidual.bgsb.Count);
                    foreach (TextBlock v in vResolveResidual.bgsb)
                    {
                        if (v.bgsa.abrk.Count > 1)
                            vVariances.Add(v.bgsa.abrl);
                    }
                    vVariances.Sort();
                    // Median of the abrl values of members whose line has more than one sub-line;
                    // for an even count it takes the upper middle. Example: [2,5,9,11] gives index
                    // 2, value 9; no such members gives 0.
                    double vMagicOffsetInGap = (vVariances.Count > 0) ? vVariances[vVariances.Count / 2] : 0;
                    foreach (TextBlock v in vResolveResidual.bgsb)
                    {
                        // Every member's line then points back to its block through abrm and takes
                        // the shared abrl.
                        v.bgsa.abrm = v;
                        v.bgsa.abrl = vMagicOffsetInGap;
                    }
                }
            }
        }

        private void ComputePositions()
        {
        }
        /// <summary>
        /// Finds each font's typical abrl, fills it in for single-sub-line lines, sorts fonts into
        /// four categories and names each font by category and frequency rank.
        /// </summary>
        private void ClassifyFonts()
        {
            ///First identify the unique fonts
            mFontStyles = new Dictionary<string, string>();
            string vFont;
            mLineFonts = new List<string>(mSortedLines.Count);
            // Per font, a histogram of rounded abrl values over lines with more than one sub-line.
            Dictionary<string, Dictionary<int, int>> vSyncVariances = new Dictionary<string, Dictionary<int, int>>();
            foreach (biv vLine in mSortedLines)
            {
                vFont = vLine.absi();
                mLineFonts.Add(vFont);
                if (vLine.abrk.Count > 1)
                {
                    Dictionary<int, int> vMap = null;
                    vSyncVariances.TryGetValue(vFont, out vMap);
                    if (vMap == null)
                    {
                        vMap = new Dictionary<int, int>();
                        vSyncVariances[vFont] = vMap;
                    }
                    // Math.Round rounds halves to even here: 2.5 goes to 2 and 3.5 to 4.
                    int i = (int) System.Math.Round(vLine.abrl);
                    int vValue = 0;
                    vMap.TryGetValue(i, out vValue);
                    vMap[i] = vValue + 1;
                }
            }
            Dictionary<string, int> vTypeVariance = new Dictionary<string, int>();
            int vCandidateCount;
            int vCandidateValue;
            foreach (KeyValuePair<string, Dictionary<int, int>> vEntry in vSyncVariances)
            {
                // Picks the most frequent rounded value per font; the strict comparison keeps the
                // first value enumerated on a tie, and the start value is below any real count.
                vCandidateCount = -32768;
                vCandidateValue = 0;
                foreach (KeyValuePair<int, int> vKVP in vEntry.Value)
                {
                    if (vKVP.Value > vCandidateCount)
                    {
                        vCandidateCount = vKVP.Value;
                        vCandidateValue = vKVP.Key;
                    }
                }                
                vTypeVariance[vEntry.Key] = vCandidateValue;
            }
            for (int n = 0; n < mSortedLines.Count; n++)
            {
                biv vLine = mSortedLines[n];
                if (vLine.abrk.Count <= 1)
                {
                    string sTrueFont = mLineFonts[n];
                    int vX = 0;
                    vTypeVariance.TryGetValue(sTrueFont, out vX);
                    // Lines with at most one sub-line take their font's typical value unless it is
                    // 0 or the font has none, in which case abrl stays. Example: rounded values
                    // 3,3,7 give 3, so such a line in that font gets abrl 3.
                    if (vX != 0)
                        vLine.abrl = vX;
                }
            }
            Dictionary<string, int> vGrossTypeFrequency = new Dictionary<string, int>();
            mLineTexts = new List<string>(mSortedLines.Count);
            mSpecialFonts = new HashSet<string>();
            HashSet<string> vTextBlockFonts = new HashSet<string>();
            HashSet<string> vLineAnnotationFonts = new HashSet<string>();
            HashSet<string> vTokenAnnotationFonts = new HashSet<string>();
            string sLastFont = null;
            int vLastFontRunCount = 0;
            int vCounter;
            int vRunCount;
            for (vCounter = 0; vCounter < mSortedLines.Count; vCounter ++)
            {
                biv vLine = mSortedLines[vCounter];
                vFont = mLineFonts[vCounter];
                mLineTexts.Add(vLine.absb());
                int vTypeFrequency = 0;
                vGrossTypeFrequency.TryGetValue(vFont, out vTypeFrequency);
                vGrossTypeFrequency[vFont] = vTypeFrequency + vLine.abrz();
                // A line's category comes from its abrm block: a direction other than abzh means
                // text block; else a non-null bgse means line annotation; otherwise its sub-lines
                // count towards a run.
                TextBlock oRoot = vLine.abrm;
                if (oRoot != null && oRoot.bgss() != cpj.cpk.abzh)
                    vTextBlockFonts.Add(vFont);
                else if (oRoot != null && oRoot.bgse != null)
                    vLineAnnotationFonts.Add(vFont);
                else
                {
                    // sLastFont only changes in this branch, so lines of the other two categories
                    // do not break a run. A run is consecutive such lines in one font; once its
                    // sub-line total exceeds cpj.aplo the font becomes a token-annotation font.
                    if (vFont != sLastFont)
                        vLastFontRunCount = 0;
                    vRunCount = vLine.abrk.Count;
                    vLastFontRunCount += vRunCount;
                    if (vLastFontRunCount > cpj.aplo)
                        vTokenAnnotationFonts.Add(vFont);
                    sLastFont = vFont;
                }
            }
            mSpecialFonts.UnionWith(vTextBlockFonts);
            mSpecialFonts.UnionWith(vLineAnnotationFonts);
            mSpecialFonts.UnionWith(vTokenAnnotationFonts);
            HashSet<string> vTrue = new HashSet<string>(vGrossTypeFrequency.Keys);
            vTrue.ExceptWith(mSpecialFonts);
            List<KeyValuePair<string, int>> vRank = new List<KeyValuePair<string, int>>(vGrossTypeFrequency.Count);
            foreach (KeyValuePair<string, int> vPair in vGrossTypeFrequency)
                vRank.Add(vPair);
            // Ascending by abrz total, then by key; the Reverse below makes it descending, with
            // equal totals in descending key order. Example: totals A=50, B=30, C=30 rank A, C, B.
            vRank.Sort(delegate(KeyValuePair<string, int> vFirst, KeyValuePair<string, int> vSecond)
            {
                int vScore = vFirst.Value - vSecond.Value;
                if (vScore == 0)
                    return vFirst.Key.CompareTo(vSecond.Key);
                else
                    return vScore;
            });
            vRank.Reverse();
            int vTextBlockType = 1;
            int vLineAnnotationType = 1;
            int vTokenAnnotationType = 1;
            int vDocumentType = 1;
            // A font in several categories takes the first that matches in this order; document
            // fonts are those in none, and every counted font gets a name.
            foreach (KeyValuePair<string, int> vPair in vRank)
            {
                if (vTextBlockFonts.Contains(vPair.Key))
                {
                    mFontStyles[vPair.Key] = (car.aive(-715251737) + vTextBlockType.ToString());
                    vTextBlockType ++;
                }
                else if (vLineAnnotationFonts.Contains(vPair.Key))
                {
                    mFontStyles[vPair.Key] = (car.aive(-715251728) + vLineAnnotationType.ToString());
                    vLineAnnotationType ++;
                }
                else if (vTokenAnnotationFonts.Contains(vPair.Key))
                {
                    mFontStyles[vPair.Key] = (car.aive(-715251764) + vTokenAnnotationType.ToString());
                    vTokenAnnotationType ++;
                }
                else
                {
                    mFontStyles[vPair.Key] = (car.aive(-715251751) + vDocumentType.ToString());
                    vDocumentType ++;
                }
            }
        }

        /// <summary>
        /// Builds an outline tree over the sorted lines, prunes leaves, then writes each kept
        /// line's depth into mOutlineLevels, capped at cpj.apmc.
        /// </summary>
        private void BuildOutline()
        {
            int vIndex;
            Dictionary<string, List<OutlineNode>> vComponents = new Dictionary<string, List<OutlineNode>>();
            // The root's size of double.MaxValue lets the size search in Add stop at the root when
            // no closer ancestor is large enough, and its Count of 0 means it writes no level for
            // itself.
            OutlineNode vRoot = OutlineNode.Create(car.aive(-715251758), double.MaxValue, null);
            vRoot.Count = 0;
            OutlineNode vLastNode = vRoot;
            for (vIndex = 0; vIndex < mLineFonts.Count; vIndex ++)
            {
                biv vTestSubItem = mSortedLines[vIndex];
                // Lines with any of abrw, abrx or abry set lose their text in mLineTexts and add
                // no node.
                if (vTestSubItem.abrw() != null || vTestSubItem.abrx() != null || vTestSubItem.abry() != null)
                    mLineTexts[vIndex] = null;
                else
                {
                    string sType = mLineFonts[vIndex];
                    // Special-font lines get a null type, so they become untyped nodes that Prune
                    // keeps and AssignLevels stops at.
                    if (mSpecialFonts.Contains(sType))
                        sType = null;
                    else
                        sType = mFontStyles[mLineFonts[vIndex]];
                    // Add returns the node the line joined or created, which becomes the starting
                    // point for the next line.
                    vLastNode = vLastNode.Add(sType, vIndex, vTestSubItem.absg(), vComponents);
                }
            }
            vRoot.Prune();
            mOutlineLevels = new int[mLineFonts.Count];
            vRoot.AssignLevels(mOutlineLevels, 0, cpj.apmc);
        }

        /// <summary>
        /// Writes the analysis as markup text: a font style table, the page 1 origin, then every
        /// line in block order grouped by page, with residuals and buffered per-page box entries
        /// written at each page end.
        /// </summary>
        public string bgrb()
        {
            // Nothing is written unless bgqo has produced lines and page roots.
            if (mLines == null || mPageRoots == null)
                return string.Empty;
            System.Text.StringBuilder oOut;
            int oIndex;
            // The current page and view flag are saved here and restored in the finally block,
            // since writing switches pages.
            int vCurrentPage = mSource.akwq().aruz();
            bool vCurrentView = mSource.akwq().asan();
            try
            {
                oOut = new System.Text.StringBuilder(car.aive(-715251793));
                oOut.AppendLine();
                oOut.AppendLine(car.aive(-715251782));
                oOut.AppendLine(car.aive(-715251831));
                foreach (KeyValuePair<string, string> vPair in mFontStyles)
                {
                    oOut.Append(car.aive(-715251817));
                    oOut.Append(vPair.Value);
                    oOut.Append(car.aive(-715252114));
                    oOut.Append(vPair.Key);
                    oOut.AppendLine(car.aive(-715252103));
                }

                // Page 1's origin is the reference; a later page with the same origin gets the
                // short page opening.
                mSource.akwq().asac(1);
                int vCutOriginX = (int) mSource.akwq().arvo().uqd();
                int vCutOriginY = (int) mSource.akwq().arvo().uqf();

                oOut.AppendLine(string.Format(car.aive(-715252112), vCutOriginX, vCutOriginY));

                oOut.AppendLine(car.aive(-715252174));
                oOut.AppendLine(car.aive(-715252221));
                oOut.AppendLine(car.aive(-715252207));
                oIndex = 0;
                HashSet<int> vUsedXY = new HashSet<int>();
                cpj.cpk vLastRotation = cpj.cpk.abzh;
                System.Text.StringBuilder oPageText = new System.Text.StringBuilder();
                List<biv> oSortedItems = mLines;

                // The order is rebuilt from mPageRoots through bgtj rather than taken from mLines.
                TextBlock vSortRoot = new TextBlock(mPageRoots, true);
                oSortedItems = vSortRoot.bgtj(new List<biv>());

                foreach (biv vSubItem in oSortedItems)
                {
                    // A change of abrp closes the previous page with its residuals, then its
                    // buffered box entries and closing line; the first page starts with oIndex 0,
                    // so no page text is closed before it.
                    if (oIndex != vSubItem.abrp())
                    {
                        if (mResiduals != null)
                        {
                            AppendResiduals(oOut, oIndex);
                        }
                        if (oIndex != 0)
                        {
                            oOut.Append(oPageText);
                            oPageText.Clear();
                            
                            oOut.AppendLine(car.aive(-715251983));
                        }
                        oIndex = vSubItem.abrp();
                        mSource.akwq().arva(vSubItem.abrp());

                        if ((int) mSource.akwq().arvo().uqd() == vCutOriginX && (int) mSource.akwq().arvo().uqf() == vCutOriginY)
                            oOut.AppendLine(string.Format(car.aive(-715252018)));
                        else
                            oOut.AppendLine(string.Format(car.aive(-715252056), (int) mSource.akwq().arvo().uqd(), (int) mSource.akwq().arvo().uqf()));

                        // Box entries for this page's roots go into oPageText and reach oOut only
                        // when the page closes, after the page's line entries.
                        foreach (TextBlock v in mPageRoots)
                        {
                            if (v.bgsp() == oIndex)
                                cpj.apmx(oPageText, v, vCutOriginY, 0, v.bgto());
                        }
                    }
                    List<akx> vRemainingTokensOnThisLine = null;
                    apt vRemainingBounds = null;
                    if (vSubItem.abrk.Count > 0)
                    {
                        int vLayoutLine = vSubItem.abrk[0].srh;
                        // A layout line that was split into pieces gets one combined box of all
                        // its pieces, written with the first line that refers to it; vUsedXY stops
                        // repeats.
                        if (mSubLinesByLayoutLine.TryGetValue(vLayoutLine, out vRemainingTokensOnThisLine) && !vUsedXY.Contains(vLayoutLine))
                        {
                            vRemainingBounds = new apt();
                            foreach (akx r in vRemainingTokensOnThisLine)
                                vRemainingBounds.uqy(r.srk);
                            vUsedXY.Add(vLayoutLine);
                        }
                    }
                    // A rotation change closes the previous rotation wrapper and opens a new one
                    // unless the new rotation is abzh.
                    if ((vLastRotation != vSubItem.abro()))
                    {
                        oOut.AppendLine(cpj.apmk(vLastRotation, false));
                        vLastRotation = vSubItem.abro();
                        if ((vLastRotation != cpj.cpk.abzh))
                        {
                            oOut.AppendLine(cpj.apmk(vLastRotation, true));
                        }
                    }
                    if (vRemainingBounds != null)
                    {
                        oPageText.AppendLine(string.Format(car.aive(-715252073), (int) vRemainingBounds.upx(), (int) (mSource.akwq().arvo().uqf() - vRemainingBounds.upv()), (int) vRemainingBounds.uqd(), (int) vRemainingBounds.uqf()));
                    }
                    apt oTransformedBounds = vSubItem.absa();
                    oPageText.AppendLine(string.Format(car.aive(-715235042), (int) oTransformedBounds.upx(), (int) (vCutOriginY - oTransformedBounds.upv()), (int) oTransformedBounds.uqd(), (int) oTransformedBounds.uqf(), vSubItem.abrj));
                    
                    oOut.Append((vLastRotation == cpj.cpk.abzh) ? car.aive(-715235241) : car.aive(-715235235));
                    oOut.Append(string.Format(car.aive(-715235296), mFontStyles[vSubItem.absi()]));
                    oOut.Append(car.aive(-715235275));
                    oOut.Append(vSubItem.absj());
                    cpj.apmw(oOut, oTransformedBounds, mSource.akwq().arvo().uqf(), vSubItem.abrv());
                    cpj.apmu(oOut, vSubItem.absq(true), false);
                    oOut.Append('\'');
                    oOut.AppendLine(car.aive(-715235326));

                    foreach (akx vSubLine in vSubItem.abrk)
                    {
                        string vStart = (vSubLine.srv == null) ? string.Empty : vSubLine.srv;
                        string vText = (vSubLine.srv == null) ? vSubLine.sri : vSubLine.sri.Substring(vSubLine.srv.Length);

                        // A sub-line whose sry, srz, ssa or sru differ from its line's values is
                        // wrapped in an override listing only the properties that differ.
                        bool vNoXRef = ((vSubLine.sry != vSubItem.absd()) || ((vSubLine.srz != vSubItem.abse()) || ((vSubLine.ssa != vSubItem.absf()) || (vSubLine.sru != vSubItem.absh()))));
                        if (vNoXRef)
                        {
                            oOut.Append(car.aive(-715235302));
                            ///Properties that are being updated
                            if (((vSubLine.sry != vSubItem.absd()) || (vSubLine.srz != vSubItem.abse())))
                            {
                                cpj.apmr(oOut, vSubLine.sry, vSubLine.srz, true);
                            }
                            if ((vSubLine.ssa != vSubItem.absf()))
                            {
                                cpj.apmt(oOut, vSubLine.ssa, true);
                            }
                            if ((vSubLine.sru != vSubItem.absh()))
                            {
                                cpj.apmq(oOut, vSubLine.sru, true);
                            }
                            oOut.Append(car.aive(-715235090));
                        }
                        // The prefix srv, when present, is cut off the front of sri and written
                        // first; both parts are escaped by cgt.alku.
                        oOut.Append(cgt.alku(vStart));
                        oOut.Append(cgt.alku(vText));
                        if (vNoXRef)
                            oOut.Append(car.aive(-715235079));
                        oOut.AppendLine(car.aive(-715235081));
                    }
                    oOut.AppendLine((vLastRotation == cpj.cpk.abzh) ? car.aive(-715235108) : car.aive(-715235136));
                }
                // After the last line, an open rotation wrapper and the last page are closed the
                // same way as in the loop.
                if ((vLastRotation != cpj.cpk.abzh))
                {
                    oOut.AppendLine(cpj.apmk(vLastRotation, false));
                }
                if (oIndex != 0)
                {
                    if (mResiduals != null)
                    {
                        AppendResiduals(oOut, oIndex);
                    }
                    oOut.Append(oPageText);
                    oPageText.Clear();
                    oOut.AppendLine(car.aive(-715235108));
                }
                oOut.AppendLine(car.aive(-715235157));
                oOut.AppendLine(car.aive(-715235143));
            }
            finally
            {
                mSource.akwq().arva(vCurrentPage);
                mSource.akwq().asao(vCurrentView);
            }

            return oOut.ToString();
        }

        /// <summary>
        /// Writes the residuals stored for page oIndex; a page without an entry writes nothing.
        /// </summary>
        private void AppendResiduals(System.Text.StringBuilder oOut, int oIndex)
        {
            List<TextBlock> vResiduals;
            mResiduals.TryGetValue(oIndex, out vResiduals);
            if (vResiduals != null)
            {
                int outer;
                int inner;
                TextBlock oResidual;

                for (outer = 0; outer < vResiduals.Count; outer++)
                {
                    oResidual = vResiduals[outer];
                    oOut.AppendLine(car.aive(-715235145));
                    // Residuals with bgse write their own box, one box per bgse entry, then each
                    // member with an id made from page, residual index, member index and bgsr();
                    // others write only their box.
                    if (oResidual.bgse != null)
                    {
                        string sLRCode = car.aive(-715235184);
                        oOut.AppendLine(string.Format(car.aive(-715234449), (int) oResidual.bgsd.ksf(), (int) (mSource.akwq().arvo().uqf() - oResidual.bgsd.ksh()), (int) oResidual.bgsd.ksj(), (int) oResidual.bgsd.ksk(), sLRCode));
                        oOut.AppendLine(car.aive(-715234346));
                        foreach (qv vLine in oResidual.bgse)
                            oOut.AppendLine(string.Format(car.aive(-715234369), car.aive(-715234797), (int) vLine.ksf(), (int) (mSource.akwq().arvo().uqf() - vLine.ksh()), (int) vLine.ksj(), (int) vLine.ksk(), car.aive(-715235184)));
                        oOut.AppendLine(car.aive(-715234591));
                        for (inner = 0; inner < oResidual.bgsb.Count; inner++)
                        {
                            TextBlock v = oResidual.bgsb[inner];
                            string vXID = car.aive(-715234571) + oIndex.ToString() + car.aive(-715234621) + outer.ToString() + car.aive(-715234594) + inner.ToString() + car.aive(-715234645) + v.bgsr();
                            // Members before index bgsf get one marker, the rest the other.
                            string vNL = (inner < oResidual.bgsf) ? car.aive(-715234635) : car.aive(-715234654);                           
                            oOut.AppendLine(string.Format(car.aive(-715234685), cgt.alku(vXID)));
                            oOut.AppendLine(string.Format(car.aive(-715234668), vNL, (int) v.bgsd.ksf(), (int) (mSource.akwq().arvo().uqf() - v.bgsd.ksh()), (int) v.bgsd.ksj(), (int) v.bgsd.ksk(), car.aive(-715235184)));
                        }
                    }
                    else
                    {
                        oOut.AppendLine(car.aive(-715233832));
                        oOut.AppendLine(string.Format(car.aive(-715234192), car.aive(-715234049), (int) oResidual.bgsd.ksf(), (int) (mSource.akwq().arvo().uqf() - oResidual.bgsd.ksh()), (int) oResidual.bgsd.ksj(), (int) oResidual.bgsd.ksk()));
                    }
                    oOut.AppendLine(car.aive(-715234104));
                }
            }
        }

        /// <summary>
        /// Writes each page root as a 1-based numbered heading followed by the tree text from bgtg,
        /// restoring the saved page and view flag afterwards.
        /// </summary>
        public string bgrd()
        {
            if (mLines == null)
                return string.Empty;
            int vCurrentPage = mSource.akwq().aruz();
            bool vCurrentView = mSource.akwq().asan();
            try
            {
                System.Text.StringBuilder oOut = new System.Text.StringBuilder();
                int vNumber = 1;
                foreach (TextBlock v in mPageRoots)
                {
                    oOut.AppendLine(string.Format(car.aive(-715234093), vNumber++));
                    oOut.AppendLine();
                    v.bgtg(oOut);
                    oOut.AppendLine();
                    oOut.AppendLine();
                }
                return oOut.ToString();
            }
            finally
            {
                mSource.akwq().arva(vCurrentPage);
                mSource.akwq().asao(vCurrentView);
            }            
        }

        /// <summary>
        /// For every stride j from 1 to cpj.apma and every start page i, finds how many leading
        /// candidate blocks match across the aplz pages i, i+j, i+2j and so on, keeps the largest
        /// such depth for each page, then marks that many leading blocks per page.
        /// </summary>
        private void MarkMarginals(List<List<TextBlock>> blocks, string marginalType)
        {
            int vDepth;
            bool vMatch;
            int vMaxOutputLength = cpj.aplz;
            int i, j, v, w, x, y;
            int[] vDepths = new int[mPageRoots.Count];
            for (j = 1; j <= cpj.apma; j++)
            {
                for (i = 0; i < mPageRoots.Count; i++)
                {
                    vDepth = 0;
                    while (true)
                    {
                        vMatch = true;
                        for (v = 0; v < vMaxOutputLength; v ++)
                        {
                            // Example: stride 2 from page 1 checks pages 1, 3, 5 and onward, one
                            // per v; a window that runs past the last page matches nothing.
                            y = i + v * j;
                            
                            vMatch = (y < blocks.Count);
                            if (!vMatch)
                                break;
                            
                            // Each page in the window must have more than vDepth candidates, and
                            // block vDepth on each must match page i's block vDepth; v = 0 is page
                            // i itself.
                            vMatch = (blocks[y].Count > vDepth);
                            if (!vMatch)
                                break;

                            vMatch = (v == 0) || IsMatchingMarginal(blocks[i][vDepth], blocks[y][vDepth], mPageRoots.Count);
                            if (!vMatch)
                                break;
                        }
                        // The depth grows one level at a time until any page in the window fails.
                        if (!vMatch)
                            break;
                        vDepth++;
                    }
                    for (x = 0; x < vMaxOutputLength; x++)
                    {
                        w = i + x * j;
                        // Each page in the window keeps the largest depth found by any window
                        // covering it.
                        if (w < vDepths.Length && vDepths[w] < vDepth)
                            vDepths[w] = vDepth;
                    }
                }
            }
            // The first vDepths[y] candidates of page y get marginalType, and their lines point
            // back to them through abrm.
            for (y = 0; y < mPageRoots.Count; y++)
            {
                int vCount = vDepths[y];
                if (vCount > 0)
                {
                    List<TextBlock> vBlocks = blocks[y];
                    for (w = 0; w < vCount; w++)
                    {
                        TextBlock vBlock = vBlocks[w];
                        vBlock.bgsg = marginalType;
                        vBlock.bgsa.abrm = vBlock;
                    }
                }
            }
        }

        /// <summary>
        /// Blocks match when their bgsr() strings are equal, or when both parse as integers from 1
        /// to pageCount, so differing page numbers still match. Example: with 10 pages, "3" and "4"
        /// match, while "0", "11" or "iv" do not.
        /// </summary>
        private bool IsMatchingMarginal(TextBlock first, TextBlock second, int pageCount)
        {
            if (first.bgsr() == second.bgsr())
                return true;
            int vFirst = 0; 
            int vSecond = 0;
            if (!int.TryParse(first.bgsr(), out vFirst))
                return false;
            if (vFirst < 1 || vFirst > pageCount)
                return false;
            if (!int.TryParse(second.bgsr(), out vSecond))
                return false;
            if (vSecond < 1 || vSecond > pageCount)
                return false;
            return true;
        }

        /// <summary>
        /// A node covers Count consecutive sorted lines from Index with one type and size; Parent
        /// and Children form the outline tree built line by line through Add.
        /// </summary>
        private sealed class OutlineNode
        {
            public string Type = null;
            public double Size = 0;
            public int Count = 0;
            public int Index;
            public OutlineNode Parent = null;
            public List<OutlineNode> Children = new List<OutlineNode>();

            /// <summary>
            /// A line in the same type as this node that directly follows it joins it. Otherwise
            /// the node goes under the nearest ancestor of the same type. Failing that, it goes
            /// under the first ancestor whose size is larger by more than the threshold. Failing
            /// that, it goes under this node. An untyped parent is skipped in favour of its own
            /// parent.
            /// </summary>
            public OutlineNode Add(string type, int index, double size, Dictionary<string, List<OutlineNode>> components)
            {
                // A line joins this node only when it is the next index after the ones it already
                // covers. Example: Index 4 with Count 2 takes index 6.
                if (type == this.Type && index == this.Index + this.Count)
                {
                    this.Count++;
                    return this;
                }

                // The same-type search returns the parent of the match, so the new node becomes
                // its sibling. Example: adding "H1" from an "H2" node whose parent is "H1" places
                // the new node under that "H1" node's parent.
                OutlineNode vNode = (type == this.Type) ? this : this.Parent;
                while (vNode != null)
                {
                    bool vFound = vNode.Type == type;
                    vNode = vNode.Parent;
                    if (vFound)
                        break;
                }
                if (vNode == null && type != null)
                {
                    // The threshold is the new line's size times cpj.apmb, and the size search
                    // starts at this node's parent.
                    double vThreshold = size * cpj.apmb;
                    vNode = this.Parent;
                    while (vNode != null)
                    {
                        if (vNode.Size - size > vThreshold)
                            break;
                        vNode = vNode.Parent;
                    }
                }
                if (vNode == null)
                    vNode = this;
                // Only one step is taken, so an untyped grandparent can still be chosen.
                if (vNode.Type == null && vNode.Parent != null)
                    vNode = vNode.Parent;
                OutlineNode vNew = Create(type, size, vNode);
                // Every typed new node is also listed under its type in components.
                if (type != null && components != null)
                {
                    List<OutlineNode> vList = null;
                    components.TryGetValue(type, out vList);
                    if (vList == null)
                    {
                        vList = new List<OutlineNode>();
                        components[type] = vList;
                    }
                    vList.Add(vNew);
                }
                vNew.Index = index;
                return vNew;
            }

            /// <summary>
            /// Count starts at 1 because a created node covers the line it was made for.
            /// </summary>
            public static OutlineNode Create(string type, double size, OutlineNode parent)
            {
                OutlineNode vNode = new OutlineNode();
                vNode.Type = type;
                vNode.Size = size;
                vNode.Count = 1;
                if (parent != null)
                {
                    vNode.Parent = parent;
                    parent.Children.Add(vNode);
                }
                return vNode;
            }

            public void Prune()
            {
                // Iterates backwards so removing a child does not skip the next one. Typed
                // children with no children are removed; typed children with children are pruned
                // in turn but kept even if that leaves them empty; untyped children and their
                // subtrees are left alone.
                for (int i = this.Children.Count - 1; i >= 0; i--)
                {
                    OutlineNode vChild = this.Children[i];
                    if (vChild.Type != null)
                    {
                        if (vChild.Children.Count > 0)
                            vChild.Prune();
                        else
                            this.Children.Remove(vChild);
                    }
                }
            }

            public void AssignLevels(int[] levels, int level, int maxLevel)
            {
                // An untyped node or one deeper than maxLevel stops the recursion, so its whole
                // subtree keeps whatever levels were already there.
                if (this.Type == null)
                    return;
                if (level > maxLevel)
                {
                    return;
                }
                // Example: Index 4, Count 2 at level 1 sets levels[4] and levels[5] to 1, and its
                // children get level 2.
                for (int i = 0; i < this.Count; i ++)
                    levels[this.Index + i] = level;
                foreach (OutlineNode vChild in this.Children)
                    vChild.AssignLevels(levels, level + 1, maxLevel);
            }

            /// <summary>
            /// Returns 1 for a leaf and otherwise one more than the deepest child.
            /// </summary>
            public int Depth()
            {
                int vDepth = 0;
                foreach (OutlineNode vChild in this.Children)
                {
                    vDepth = Math.Max(vDepth, vChild.Depth());
                }
                return vDepth + 1;
            }

            public void CollectPaths(List<string> paths)
            {
                CollectPathsFrom(string.Empty, paths);
            }

            public void CollectPathsFrom(string prefix, List<string> paths)
            {
            }
        }
        /// <summary>
        /// Orders lines by their page's position, then by abrj; PageOrder must hold every page a
        /// sorted line refers to.
        /// </summary>
        private sealed class PageOrderComparer
        {
            public SortedDictionary<int, int> PageOrder;

            public int Compare(biv first, biv second)
            {
                int vFirst = this.PageOrder[first.abrp()];
                int vSecond = this.PageOrder[second.abrp()];
                int vDiff = vFirst - vSecond;
                if (vDiff == 0)
                {
                    vDiff = first.abrj - second.abrj;
                }
                return vDiff;
            }
        }
    }
}

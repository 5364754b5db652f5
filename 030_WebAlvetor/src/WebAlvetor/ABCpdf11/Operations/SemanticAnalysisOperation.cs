/*
 * Turns the text of a document's pages into ordered, styled blocks, and can also detect headers,
 * footers, direction runs, tables and a heading hierarchy. birw runs the stages in a fixed order.
 * Words are pulled from a text operation and grouped into blocks, table-cell and annotation blocks
 * are appended, and everything is sorted by page and arranged into one tree per page. That tree is
 * then flattened into orderedBlocks, whose indexes are shared by styleKeys, fingerprints and
 * levels. biru and birv run the pipeline lazily on first use. bisj and bisl write the results as
 * text, switching the document's current page as they go and restoring it in a finally block.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>
	/// Holds the analysis switches and every intermediate result. Each result field is rebuilt only
	/// when birw runs, so changing a switch has no effect on results already computed.
	/// </summary>
	[Category("Component")]
	internal sealed class SemanticAnalysisOperation
	{
	    /// <summary>
	    /// Gates AddTableCells in birw, so table cells that carry a tag become blocks of their own.
	    /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private bool includeTableCells = true;
	    /// <summary>
	    /// Gates AddAnnotations in birw, which adds one block per annotation that is not skipped by
	    /// its flag test.
	    /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private bool includeAnnotations = true;
	    /// <summary>
	    /// Passed to bqe.aesg in GroupWords when deciding whether a word joins the block currently
	    /// being built.
	    /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private double mergeTolerance = 0.15d;
	    /// <summary>
	    /// In ExtractWords, a line that splits into at most this many tab-separated parts is kept
	    /// as a single word when bus.agdu accepts it. For example, "a\tb" has two parts, so with
	    /// the value 2 it can stay whole.
	    /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private int maxColumnsForLine = 2;
	    /// <summary>
	    /// Supplies the document (apvs) and the set of page ids (apvt). Replacing it through birr
	    /// discards the cached text and table operations.
	    /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private cqk options;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private TextOperation textOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private al tableOperation;
        /// <summary>
        /// All kept words in extraction order. Its count is also the first numeric id given to the
        /// synthetic words made by AddTableCells and AddAnnotations, so ids never collide with
        /// extracted words.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<dsn> extractedWords;
        /// <summary>
        /// Maps a line index to its words, only for lines that split into more than one part. bisj
        /// uses it to write a rectangle for each such line once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, List<dsn>> lineWords;
        /// <summary>
        /// Working block list. Each bqe's aesb is its insertion position here, which SortBlocks
        /// uses to break ties within a page.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<bqe> blocks;
        /// <summary>
        /// Number of consecutive blocks per page after sorting. BuildPageBlocks slices blocks in
        /// exactly these amounts.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> pageBlockCounts;
        /// <summary>
        /// Maps a style key (bqe.aetb) to the generated style name that bisj writes out and
        /// BuildHierarchy uses as a node name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, string> styleNames;
        /// <summary>
        /// One arranged TextBlock tree per page that had a page object, in page order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextBlock> pageBlocks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool detectHeaders;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool detectFooters;
        /// <summary>
        /// Per page id, the groups of consecutive cells that share a direction other than
        /// bus.but.agen. It stays null unless detectRuns was set when birw ran.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, List<TextBlock>> runs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool detectRuns;
        /// <summary>
        /// Per page id, the detected table blocks. It is null until DetectTables has run, and
        /// AppendTables is only called when it is non-null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, List<TextBlock>> tables;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool detectHierarchy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool detectTables;
        /// <summary>
        /// Chooses how BuildPageBlocks builds each page tree. The default aoiq uses ArrangeBlocks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byg.byh layoutMode = byg.byh.aoiq;
        /// <summary>
        /// Leaf blocks of all pages in final reading order. Index i here matches index i in
        /// styleKeys, fingerprints and levels.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<bqe> orderedBlocks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> styleKeys;
        /// <summary>
        /// aesu of each ordered block. BuildHierarchy sets entries to null for blocks it leaves out
        /// of the hierarchy.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> fingerprints;
        /// <summary>
        /// Style keys classed as formatted, tabular or body. BuildHierarchy treats these as unnamed
        /// nodes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<string> complexStyles;
        /// <summary>
        /// Hierarchy level per ordered block. Entries for skipped blocks stay 0, and the array
        /// stays null when detectHierarchy is false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] levels;

		[Description("Default constructor.")]
        [Category("Settings")]
        public SemanticAnalysisOperation(ctt doc)
        {
            options = new cqk(doc);
            options.apwc(false);
        }

        /// <summary>
        /// Getter and setter for table detection. The flag is read only when birw runs.
        /// </summary>
        public bool birc()
        {
            return this.detectTables;
        }

        public void bird(bool value)
        {
            this.detectTables = value;
        }

        /// <summary>
        /// Returns null until DetectTables has run. After it runs, each page id maps to that page's
        /// surviving tables.
        /// </summary>
        public Dictionary<int, List<TextBlock>> bire()
        {
            return this.tables;
        }

        public bool birf()
        {
            return this.detectRuns;
        }

        public void birg(bool value)
        {
            this.detectRuns = value;
        }

        /// <summary>
        /// Returns null unless DetectRuns ran during the last birw.
        /// </summary>
        public Dictionary<int, List<TextBlock>> birh()
        {
            return this.runs;
        }

        /// <summary>
        /// Header and footer switches. If either is set, birw calls DetectRepeatedBlocks, which
        /// then marks only the enabled kinds.
        /// </summary>
        public bool biri()
        {
            return this.detectHeaders;
        }

        public void birj(bool value)
        {
            this.detectHeaders = value;
        }

        public bool birk()
        {
            return this.detectFooters;
        }

        public void birl(bool value)
        {
            this.detectFooters = value;
        }

        internal bool birm()
        {
            return this.detectHierarchy;
        }

        internal void birn(bool value)
        {
            this.detectHierarchy = value;
        }

        /// <summary>
        /// Layout mode getter and setter. The value is read by BuildPageBlocks.
        /// </summary>
        internal byg.byh biro()
        {
            return layoutMode;
        }

        internal void birp(byg.byh value)
        {
            layoutMode = value;
        }

        public cqk birq()
        {
            return this.options;
        }

        /// <summary>
        /// The check uses reference equality, so passing the same instance keeps the cached
        /// operations. A new instance clears them, so birs and birt rebuild them from the new
        /// options.
        /// </summary>
        public void birr(cqk value)
        {
            if (!object.ReferenceEquals(this.options, value))
            {
                this.options = value;
                this.textOperation = null;
                this.tableOperation = null;
            }
        }

        /// <summary>
        /// Creates the text operation on first use and hands it the current options through bixu.
        /// Later calls return the same instance until birr replaces the options.
        /// </summary>
        public TextOperation birs()
        {
            if (this.textOperation == null)
            {
                this.textOperation = new TextOperation(this.options.apvs());
                this.textOperation.bixu(this.options);
            }
            return this.textOperation;
        }

        /// <summary>
        /// Creates the table operation lazily from the same document and options, and caches it the
        /// same way birs does.
        /// </summary>
        public al birt()
        {
            if (this.tableOperation == null)
            {
                this.tableOperation = new al(this.options.apvs());
                this.tableOperation.fap(this.options);
            }
            return this.tableOperation;
        }

        /// <summary>
        /// Runs birw only if orderedBlocks is null. Later calls return the cached list even if the
        /// switches have changed since; only an explicit birw refreshes it.
        /// </summary>
        public List<bqe> biru()
        {
            if (this.orderedBlocks == null) { this.birw(); }
            return this.orderedBlocks;
        }

        /// <summary>
        /// Triggers the pipeline the same way as biru. The result can be null when detectHierarchy
        /// was off during the run.
        /// </summary>
        public int[] birv()
        {
            if (this.orderedBlocks == null) { this.birw(); }
            return this.levels;
        }

        /// <summary>
        /// Every detection step reads pageBlocks, so those steps must follow BuildPageBlocks.
        /// AssignStyles runs unconditionally because BuildHierarchy needs styleKeys, styleNames and
        /// complexStyles.
        /// </summary>
        public void birw()
        {
            // If apwb reports true, birw throws before any result field is touched.
            if (this.options.apwb())
            {
                throw cff.akrf(car.aive(-715252502));
            }
            this.ExtractWords();
            // blocks is reset here, so results from an earlier run do not accumulate. The later
            // add steps append to it and use its count as the next aesb.
            this.blocks = new List<bqe>();
            this.GroupWords();
            if (this.includeTableCells)
            {
                this.AddTableCells();
            }
            if (this.includeAnnotations)
            {
                this.AddAnnotations();
            }
            // Sorting has to happen before BuildPageBlocks, because the per-page counts it
            // produces are what BuildPageBlocks uses to slice blocks.
            this.SortBlocks();
            this.BuildPageBlocks();
            if (this.detectHeaders || this.detectFooters)
            {
                this.DetectRepeatedBlocks();
            }
            if (this.detectRuns)
            {
                this.DetectRuns();
            }
            if (this.detectTables)
            {
                this.DetectTables();
            }
            this.AssignStyles();
            if (this.detectHierarchy)
            {
                this.BuildHierarchy();
            }
        }

        /// <summary>
        /// Reads the whole text, splits it into lines and then into tab-separated parts, and makes
        /// one dsn per non-blank part. index tracks each part's character offset in the text: it
        /// grows by the part's length, by 1 for each tab between parts, and by 2 after each line.
        /// For "ab\tcd" the parts start at 0 and 3, and index ends at 7.
        /// </summary>
        private void ExtractWords()
        {
            var textOp = this.birs();
            // These two settings are made before biyt produces the text. The tab separator is what
            // the Split('\t') below relies on.
            textOp.biye(false);
            textOp.biyc('\t');
            // Splitting on both '\r' and '\n' with RemoveEmptyEntries means a "\r\n" pair produces
            // no empty line entries.
            var lines = textOp.biyt().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            this.extractedWords = new List<dsn>();
            this.lineWords = new Dictionary<int, List<dsn>>();
            // A single description cache is shared by every dsn built in this pass.
            var description = new Dictionary<string, dkw[]>();
            int index = 0;
            for (int i = 0; i < lines.Length; i++)
            {
	            var words = lines[i].Split('\t');
                // Lines with few parts that bus.agdu accepts are kept as one word, tabs included.
                if (words.Length <= maxColumnsForLine && bus.agdu(lines[i], true))
                {
                    words = new string[] { lines[i] };
                }

                // Measure whitespace at beginning and end of each word
                var prefixLen = new int[words.Length];
                // Leading and trailing whitespace lengths come from bus.agdq and bus.agdr. The
                // suffix is measured with the prefix length already known.
                var suffixLen = new int[words.Length];
                // Starts at the part count and loses one for each whitespace-only part. For "a\t
                // \tb" there are 3 parts and wordCount ends at 2. The value is passed to every dsn
                // of the line.
                var wordCount = words.Length;
                for (int j = 0; j < words.Length; j++)
                {
	                var wholeWord = words[j];
	                var prefixLength = bus.agdq(wholeWord);
	                var suffixLength = bus.agdr(wholeWord, prefixLength);
                    prefixLen[j] = prefixLength;
                    suffixLen[j] = suffixLength;
                    if (prefixLength + suffixLength >= wholeWord.Length)
                    {
                        // Word is only whitespace
                        wordCount--;
                    }
                }

                // col counts only the words actually kept, so whitespace-only parts and words with
                // an empty bbhf do not use up a column number.
                var col = 0;
                // Only lines with more than one part get a lineWords entry; a single-part line
                // gets none.
                List<dsn> ret = (words.Length > 1) ? new List<dsn>(words.Length) : null;
                if (ret != null) { this.lineWords[i] = ret; }
                for (int j = 0; j < words.Length; j++)
                {
                    string word = words[j];
                    var isWhitespace = prefixLen[j] + suffixLen[j] >= word.Length;
                    // When bus.agdo is true, the content is trimmed and its offset moves past the
                    // leading whitespace. Otherwise the whole part is used and the last
                    // constructor argument is true.
                    var start = bus.agdo ? prefixLen[j] : 0;
                    var end = bus.agdo ? suffixLen[j] : 0;
                    var content = isWhitespace ? null : word.Substring(start, word.Length - end - start);
                    var obj = (content != null) ? new dsn(description, textOp, i, col, wordCount, content, index + start, !bus.agdo) : null;
                    // A dsn whose bbhf list comes out empty is dropped as if it were blank.
                    if (obj != null && obj.bbhf.Count == 0)
                    {
                        obj = null;
                    }
                    if (obj != null)
                    {
                        col++;
                    }
                    // The offset advances by the full part length whether or not a word was kept,
                    // so later offsets stay aligned with the text.
                    index += word.Length;
                    if (j != words.Length - 1) { index++; }
                    if (obj != null)
                    {
                        this.extractedWords.Add(obj);
                        if (ret != null) { ret.Add(obj); }
                    }
                }
                // Each line adds 2 to the offset, counting a line break pair.
                index += 2;
            }
        }

        /// <summary>
        /// Walks the words in order. The current block's aesg decides, with the following word as
        /// lookahead and mergeTolerance, whether a word joins it; if not, a new block starts with
        /// that word. The first word always starts a block because value is still null.
        /// </summary>
        private void GroupWords()
        {
            bqe value = null;
            for (int i = 0; i < this.extractedWords.Count; i++)
            {
                dsn word = this.extractedWords[i];
                dsn next = (i < this.extractedWords.Count - 1) ? this.extractedWords[i + 1] : null;
                if (value == null || !value.aesg(word, next, this.mergeTolerance))
                {
                    value = new bqe(word);
                    // aese is true unless the text operation's bixv is apxb, and every block built
                    // in this class sets it the same way.
                    value.aese = (this.birs().bixv() != bdy.bdz.apxb);
                    value.aesb = this.blocks.Count;
                    this.blocks.Add(value);
                }
            }
        }

        /// <summary>
        /// Works in two phases. First, if the document has arim boxes, each table cell is matched
        /// to the box on its page with the largest area ratio above 0.1. Then, for each row, a
        /// synthetic block is made per cell, using the cell's box tag or else the row's tag.
        /// </summary>
        private void AddTableCells()
        {
            al env = this.birt();
            // fan(false) is applied before faq fetches the rows.
            env.fan(false);

            IList<ws> table = env.faq();
            Dictionary<bor, string> cellTags = new Dictionary<bor, string>();
            if (this.options.apvs().arim != null)
            {
                var boxes = this.options.apvs().arim.aegg();
                if (boxes.Count > 0)
                {
                    // Boxes are bucketed by page (aeht), so each cell is only compared with boxes
                    // on its own page (aeeh).
                    var boxesByPage = new Dictionary<int, List<bot.box>>();
                    foreach (var box in boxes)
                    {
                        List<bot.box> newList = null;
                        boxesByPage.TryGetValue(box.aeht, out newList);
                        if (newList == null) { newList = new List<bot.box>(); boxesByPage[box.aeht] = newList; }
                        newList.Add(box);
                    }

                    foreach (var row in table)
                    {
                        foreach (var cell in row.myc())
                        {
                            List<bot.box> candidates = null;
                            if (boxesByPage.TryGetValue(cell.aeeh(), out candidates))
                            {
                                // The corners (0,0) and (1,1) are passed through the cell's
                                // aeem().jhi, and csu.aqya builds the cell rectangle from the
                                // resulting points.
                                var rawRec = new cnn[] { new cnn(0.0d, 0.0d), new cnn(1.0d, 1.0d) };
                                cell.aeem().jhi(rawRec);
                                var cellRect = csu.aqya(rawRec);
                                bot.box best = null;
                                // Starting at 0.1 means a box must score above 10% to be chosen.
                                // For example, a cell area of 2000, a box area of 4000 and an area
                                // of 2000 after aqzl give 0.5, so that box is chosen.
                                double bestRatio = 0.1d;
                                foreach (var candidate in candidates)
                                {
                                    var candidateRect = new csu(candidate.aehq.aqyh());
                                    var maxArea = Math.Max(Math.Abs(cellRect.aqyr() * cellRect.aqyt()), Math.Abs(candidateRect.aqyr() * candidateRect.aqyt()));
                                    // Pairs whose larger area is under 4 are skipped, so a
                                    // near-zero denominator is never used.
                                    if (maxArea < 4d) { continue; }
                                    // candidateRect is changed by aqzl with the cell rectangle,
                                    // and its area afterwards is divided by the larger of the two
                                    // original areas.
                                    candidateRect.aqzl(cellRect);
                                    var ratio = Math.Abs(candidateRect.aqyr() * candidateRect.aqyt()) / maxArea;
                                    if (ratio > bestRatio)
                                    {
                                        bestRatio = ratio;
                                        best = candidate;
                                    }
                                }
                                if (best != null) { cellTags[cell] = best.aehp; }
                            }
                        }
                    }
                }
            }

            int count = this.extractedWords.Count;
            foreach (var row in table)
            {
                var tag = Atom.bhcy(row.myb().gpt(Atom.bhdd(row.myb().gpq(), car.aive(-715252522))));
                // A row is skipped only when it has no tag of its own and no cell anywhere matched
                // a box.
                if ((tag == null || tag.Length == 0) && cellTags.Count == 0) { continue; }
                foreach (var cell in row.myc())
                {
                    string id = null;
                    cellTags.TryGetValue(cell, out id);
                    // A cell's matched box tag takes precedence over the row's tag.
                    var content = string.IsNullOrEmpty(id) ? tag : id;
                    if (!string.IsNullOrEmpty(content))
                    {
                        var rawRec = new cnn[] { new cnn(0.0d, 0.0d), new cnn(1.0d, 1.0d) };
                        cell.aeem().jhi(rawRec);
                        var cellRect = csu.aqya(rawRec);

                        // Synthetic word ids continue from the extracted word count and increase
                        // per cell, so they stay unique.
                        var block = new bqe(new dsn(count++, cell.aeeh(), cell.aeei(), cell.aeek(), row.myb(), cellRect, content));
                        block.aese = (this.birs().bixv() != bdy.bdz.apxb);
                        block.aesb = this.blocks.Count;
                        this.blocks.Add(block);
                    }
                }
            }
        }

        /// <summary>
        /// Visits every page id in apvt and makes that page current via arob. It then makes sure
        /// the page dictionary has the checked entry, and adds one block per annotation that is not
        /// excluded by the aoce flag. Each annotation's tag is read from its dictionary or derived
        /// and written back. The synthetic word ids continue from the extracted word count.
        /// </summary>
        private void AddAnnotations()
        {
            int count = this.extractedWords.Count;

            foreach (int pageId in this.birq().apvt().Keys)
            {
                this.options.apvs().arob(pageId);
                // arir returns the page that arob just made current, and that index is used to
                // fetch the page object.
                var pg = this.options.apvs().arpd()[this.options.apvs().arir()] as bvc;
                var annots = pg.agmk();
                // The entry is written only when it is missing, so an existing value is left as it
                // is.
                if (Atom.bhdd(pg.gpq(), car.aive(-715252574)) == null)
                {
                    Atom.bhdg(pg.gpq(), car.aive(-715252574), new hs(car.aive(-715249476)));
                }

                foreach (var annotation in annots)
                {
                    // Annotations with the aoce flag bit set are skipped entirely and get no
                    // block.
                    if ((annotation.bimc() & Annotation.eix.aoce) == Annotation.eix.aoce) { continue; }
                    var tag = this.options.apvs().arls(annotation.gpi(), car.aive(-715252545));
                    // A derived tag is stored through arno, so a later analysis reads it back
                    // through arls instead of deriving it again.
                    if (string.IsNullOrEmpty(tag))
                    {
                        var subtype = annotation.bilc();
                        // One subtype builds its tag from bilf and bilg; every other subtype uses
                        // its own subtype name plus a fixed suffix.
                        if (subtype == car.aive(-715256050))
                        {
                            tag = annotation.bilf().ToString() + car.aive(-715252606) + annotation.bilg();
                        }
                        else
                        {
                            tag = annotation.bilc() + car.aive(-715251859);
                        }
                        this.options.apvs().arno(annotation.gpi(), car.aive(-715252545), tag);
                    }

                    var block = new bqe(new dsn(count++, pg.gpi(), annotation, tag));
                    block.aese = (this.birs().bixv() != bdy.bdz.apxb);
                    block.aesb = this.blocks.Count;
                    this.blocks.Add(block);
                }
            }
        }

        /// <summary>
        /// Orders blocks by the page's 1-based position in the document's page list, then by aesb
        /// within a page. It then counts the run of blocks on each page: for pages [A, A, B] the
        /// counts are [2, 1].
        /// </summary>
        private void SortBlocks()
        {
            bvc[] pages = this.options.apvs().arpd().bcuc().beoa().hrm();
            var pageOrder = new SortedDictionary<int, int>();
            int pageCount = pages.Length;
            for (int j = 0; j < pageCount; j++)
            {
                pageOrder[pages[j].gpi()] = j + 1;
            }
            this.blocks.Sort(delegate (bqe first, bqe second)
            {
                // A block whose page id is not in the document's page list makes the indexer throw
                // KeyNotFoundException.
                int result = pageOrder[first.aesi()] - pageOrder[second.aesi()];
                if (result == 0)
                {
                    result = first.aesb - second.aesb;
                }
                return result;
            });

            this.pageBlockCounts = new List<int>();
            int pageId = 0;
            int count = 0;
            foreach (var block in this.blocks)
            {
                // A pageId of 0 means no page has been seen yet, so the first block sets it.
                if (pageId == 0) { pageId = block.aesi(); }
                if (block.aesi() == pageId)
                {
                    count++;
                }
                else
                {
                    this.pageBlockCounts.Add(count);
                    pageId = block.aesi();
                    count = 1;
                }
            }
            // With no blocks, count stays 0 and the list stays empty.
            if (count > 0)
            {
                this.pageBlockCounts.Add(count);
            }
        }

        /// <summary>
        /// Slices blocks per page with TextBlock.bitx and finds the page object from the first
        /// slice element's bitz. It builds one tree per page according to the layout mode, then
        /// wraps all page trees in a root block and flattens it with biuv into orderedBlocks.
        /// </summary>
        private void BuildPageBlocks()
        {
            this.pageBlocks = new List<TextBlock>();
            List<TextBlock> list;
            TextBlock block;
            int num = 0;

            bvc page;
            foreach (int count in this.pageBlockCounts)
            {
                list = TextBlock.bitx(this.blocks, num, count);
                // An empty slice, or a page id that does not resolve to a bvc, adds no tree. num
                // still advances, so the following slices stay aligned.
                page = (list.Count > 0) ? this.options.apvs().arpd()[list[0].bitz()] as bvc : null;
                if (page != null)
                {
                    block = null;
                    switch (this.biro())
                    {
                        // aoip keeps the slice order. aoir and aois build the same block and then
                        // run biur on the list, with false and true respectively.
                        case byg.byh.aoip:
                            block = new TextBlock(list, false);
                            break;
                        case byg.byh.aoiq:
                            block = this.ArrangeBlocks(page, list);
                            break;
                        case byg.byh.aoir:
                            block = new TextBlock(list, false);
                            TextBlock.biur(list, 1d, false);
                            break;
                        case byg.byh.aois:
                            block = new TextBlock(list, false);
                            TextBlock.biur(list, 1d, true);
                            break;
                    }
                    this.pageBlocks.Add(block);
                }
                num += count;
            }
            {
                // Combining all page trees under one root lets biuv return a single list across
                // all pages.
                block = new TextBlock(this.pageBlocks, true);
                this.orderedBlocks = block.biuv(new List<bqe>());
            }
        }

        /// <summary>
        /// Builds a page tree by grouping blocks repeatedly, switching direction on each pass.
        /// Blocks whose bitk.aesq is non-null are taken out first and re-inserted into their
        /// target's parent at the end. Each pass groups the remaining items, then either dissolves
        /// or unwraps the groups. The loop stops after the item count has stayed at or above its
        /// last three values twice: the first time turns the backup off, the second time ends the
        /// loop. The result is then ordered by biup, with flags that depend on the page rotation.
        /// </summary>
        private TextBlock ArrangeBlocks(bvc pg, List<TextBlock> words)
        {
            var run = new LinkedList<TextBlock>(words);
            var rot = pg != null ? pg.agme() : 0;
            // Only rotations 0 and 180 count as upright, so the first pass groups with vertical
            // set only for 90 or 270.
            var upright = (rot == 0) || (rot == 180);
            bool vertical = !upright;
            bool firstPass = true;
            bool useBackup = true;
            var counts = new List<int>();
            counts.Add(run.Count);
            int idInd = 0;
            var attached = new Dictionary<TextBlock, TextBlock>();

            var meta = new List<TextBlock>();
            // These blocks are collected before any are removed, because removing from the
            // LinkedList inside the foreach over it would throw InvalidOperationException.
            foreach (var word in run)
            {
                if (word.bitk != null && word.bitk.aesq() != null)
                {
                    meta.Add(word);
                }
            }
            foreach (var mt in meta)
            {
                // If biui finds no target, the block stays in run and is grouped like any other.
                var target = mt.biui(run, null);
                if (target != null)
                {
                    attached[mt] = target;
                    run.Remove(mt);
                }
            }

            while (true)
            {
                // A snapshot of run at the start of each pass is passed to biuh while useBackup is
                // true.
                var backup = new List<TextBlock>(run);
                var groups = new List<TextBlock>();
                var lastCount = 0;
                var group = null as TextBlock;
                while (run.Count > 0)
                {
                    // A new group starts only when the previous sweep took nothing. For example,
                    // if run drops from 5 to 3, the next sweep keeps filling the same group; if it
                    // then stays at 3, 3 >= 3 opens a new group.
                    if (group == null || run.Count >= lastCount)
                    {
                        group = new TextBlock(vertical);
                        group.biti = idInd++;
                        groups.Add(group);
                    }
                    lastCount = run.Count;
                    var node = run.First;
                    while (node != null)
                    {
                        var tooFar = false;
                        // The distance check applies only once the group has a child. It measures
                        // from the last child added with aio.rwu against biue() times bus.agdm.
                        if (group.bitl.Count != 0)
                        {
                            TextBlock last = group.bitl[group.bitl.Count - 1];
                            double wordDist = group.biue() * bus.agdm;
                            tooFar = aio.rwu(group.bitj, last.bitn, node.Value.bitn) > wordDist;
                        }
                        var taken = (!tooFar && group.biuh(node.Value, useBackup ? backup : null)) ? node : null;
                        // The node is advanced before its predecessor is removed, so the traversal
                        // does not depend on a removed node.
                        node = node.Next;
                        if (taken != null)
                        {
                            run.Remove(taken);
                        }
                    }
                }

                run = new LinkedList<TextBlock>();
                foreach (var grp in groups)
                {
                    // Only on the first pass is a multi-child group whose children all have biua()
                    // of 1 or less dissolved. Its children go straight back into run.
                    if (firstPass && grp.bitl != null && grp.bitl.Count > 1)
                    {
                        var nested = false;
                        foreach (var child in grp.bitl)
                        {
                            nested |= child.biua() > 1;
                            if (nested)
                            {
                                break;
                            }
                        }
                        if (!nested)
                        {
                            foreach (var child in grp.bitl)
                            {
                                // bitm is cleared so the children no longer point at the group
                                // being dissolved.
                                child.bitm = null;
                            }
                            foreach (var child in grp.bitl)
                            {
                                run.AddLast(child);
                            }
                            continue;
                        }
                    }
                    TextBlock item = grp;
                    // A group with a single child is replaced by that child, which avoids
                    // one-child nesting.
                    if (item.bitl != null && item.bitl.Count == 1)
                    {
                        item = grp.bitl[0];
                        item.bitm = null;
                    }
                    run.AddLast(item);
                }
                counts.Add(run.Count);
                // After at least four counts, the pass is stable when the current count is at
                // least each of the last three counts (the current one included). For counts [10,
                // 6, 4, 4, 4] it is stable; for [10, 6, 4, 4] it is not, because 4 < 6.
                if (counts.Count > 3)
                {
                    var stable = false;
                    for (int i2 = counts.Count - 3; i2 < counts.Count; i2++)
                    {
                        stable = run.Count >= counts[i2];
                        if (!stable)
                        {
                            break;
                        }
                    }
                    if (stable && useBackup)
                    {
                        useBackup = false;
                    }
                    else if (stable && !useBackup) { break; }
                }
                vertical = !vertical;
                firstPass = false;
            }

            var result = new TextBlock(new List<TextBlock>(run), upright);

            foreach (var keyValuePair in attached)
            {
                // Each set-aside block is inserted at the front of its target's bitm children, or
                // of the result when the target has no bitm.
                var targetNode = keyValuePair.Value.bitm;
                if (targetNode == null) { targetNode = result; }
                targetNode.bitl.Insert(0, keyValuePair.Key);
            }

            // Starting from the bus defaults, rotation 90 flips the column order, 180 flips both
            // orders, and 270 flips the line order, before biup orders the result.
            bool columnOrder = bus.agdn;
            var lineOrder = bus.agdo;
            if (rot == 90)
            {
                columnOrder = !columnOrder;
            }
            if (rot == 180)
            {
                columnOrder = !columnOrder;
                lineOrder = !lineOrder;
            }
            if (rot == 270)
            {
                lineOrder = !lineOrder;
            }
            result.biup(lineOrder, columnOrder);
            return result;
        }

        /// <summary>
        /// Needs at least bus.agdi pages. For each page, the leaf cells are collected through biux,
        /// sorted with biur, and kept as candidates when their first word has null bbhg and bbhh.
        /// Headers are matched from the start of each list. For footers the same lists are then
        /// reversed in place, so matching counts from the end.
        /// </summary>
        private void DetectRepeatedBlocks()
        {
            if (this.pageBlocks.Count < bus.agdi) { return; }
            var list = new List<List<TextBlock>>();
            for (int i = 0; i < this.pageBlocks.Count; i++)
            {
	            var cells = new List<TextBlock>();
                this.pageBlocks[i].biux(null, cells);
                TextBlock.biur(cells, 1d, false);
                var candidates = new List<TextBlock>();
                foreach (var cell in cells)
                {
                    if (cell.bitk.aesc.Count > 0)
                    {
                        var firstWord = cell.bitk.aesc[0];
                        if (firstWord.bbhg == null && firstWord.bbhh == null)
                        {
                            candidates.Add(cell);
                        }
                    }
                }
                list.Add(candidates);
            }
            if (this.detectHeaders)
            {
                this.MarkRepeated(list, car.aive(-715251841));
            }
            if (this.detectFooters)
            {
                foreach (var candidates in list)
                {
                    candidates.Reverse();
                }
                this.MarkRepeated(list, car.aive(-715251909));
            }
        }

        /// <summary>
        /// For each page, consecutive leaf cells with the same aesh direction form a run. Cells
        /// with direction agen break a run and are never added, and runs shorter than bus.agdg are
        /// dropped. Each run then gets the median aesd of its multi-word items as its shared aesd,
        /// and every item's aesf is set to itself.
        /// </summary>
        private void DetectRuns()
        {
            this.runs = new Dictionary<int, List<TextBlock>>();
            foreach (TextBlock pageBlock in this.pageBlocks)
            {
                var cells = new List<TextBlock>();
                pageBlock.biux(null, cells);
                var pageRuns = new List<TextBlock>();
                this.runs[pageBlock.bitz()] = pageRuns;
                bus.but previous = bus.but.agen;
                var current = new TextBlock(true);
                foreach (var cell in cells)
                {
                    var direction = cell.bitk.aesh();
                    if (direction != previous)
                    {
	                    // When the direction changes, the current run is closed and kept only if
	                    // it is long enough.
	                    if (current.bitl.Count >= bus.agdg) { pageRuns.Add(current); }
                        current = new TextBlock(true);
                    }
	                if (direction != bus.but.agen) { current.biul(cell); }
                    previous = direction;
                }
                if (current.bitl.Count >= bus.agdg) { pageRuns.Add(current); }
                foreach (var pageRun in pageRuns)
                {
                    var sizes = new List<double>(pageRun.bitl.Count);
                    foreach (var item in pageRun.bitl)
                    {
                        if (item.bitk.aesc.Count > 1)
                        {
                            sizes.Add(item.bitk.aesd);
                        }
                    }
                    sizes.Sort();
                    // Takes the upper median: sorted sizes [10, 11, 12] give 11, and [10, 12]
                    // gives 12. If no item has more than one word, the median is 0.
                    var median = sizes.Count > 0 ? sizes[sizes.Count / 2] : 0.0d;
                    foreach (var item in pageRun.bitl)
                    {
                        item.bitk.aesf = item;
                        item.bitk.aesd = median;
                    }
                }
            }
        }

        /// <summary>
        /// Gets candidate tables and free blocks per page from biuy. Overlapping candidates are
        /// merged, free blocks that pass the rwt test are attached, and small tables are dropped.
        /// Each table's children are then regrouped into lines and columns, tables with too few
        /// full columns are removed, and the rest are split into parts with biuk. Tables with more
        /// than one column then get row blocks, column rectangles in bito and a header row count in
        /// bitp.
        /// </summary>
        private void DetectTables()
        {
	        var root = new TextBlock(this.pageBlocks, true);
            this.tables = new Dictionary<int, List<TextBlock>>();
            var freeBlocks = new Dictionary<int, List<TextBlock>>();
            root.biuy(this.tables, freeBlocks);
            var merged = new Dictionary<int, List<TextBlock>>();
            foreach (var pageTables in this.tables)
            {
                var candidates = pageTables.Value;
                int count;
                while (true)
                {
                    count = candidates.Count;
                    var joined = new List<TextBlock>();
                    for (int k = 0; k < candidates.Count; k++)
                    {
                        var current = candidates[k];
                        // The current candidate is cleared before the inner scan, so it is never
                        // compared with itself and is used only once.
                        if (current != null) { candidates[k] = null; } else { continue; }
                        joined.Add(current);
                        for (int l = 0; l < candidates.Count; l++)
                        {
                            var other = candidates[l];
                            // A candidate whose bitn passes rwp with the current one is absorbed;
                            // its children move into the current table.
                            if (other != null && current.bitn.rwp(other.bitn))
                            {
                                candidates[l] = null;
                                foreach (TextBlock child in other.bitl)
                                {
                                    current.biul(child);
                                }
                            }
                        }
                    }
                    merged[pageTables.Key] = joined;
                    // Merging repeats until a pass removes nothing. With three candidates where
                    // the first and third merge, the pass yields 2, which is below 3, so the loop
                    // runs again on those 2.
                    if (joined.Count >= count) { break; }
                    candidates = joined;
                }
            }
            this.tables = merged;

            foreach (var pageTables in this.tables)
            {
                var pageList = pageTables.Value;
                for (int m = 0; m < pageList.Count; m++)
                {
                    var table = pageList[m];
                    if (table == null) { continue; }
                    List<TextBlock> extras = null;
                    freeBlocks.TryGetValue(table.bitz(), out extras);
                    if (extras == null) { continue; }
                    for (int n = 0; n < extras.Count; n++)
                    {
                        var extra = extras[n];
                        // A free block on the table's page is attached when rwt with the table
                        // rectangle exceeds bus.agdd.
                        if (extra.bitn.rwt(table.bitn) > bus.agdd)
                        {
                            table.biul(extra);
                        }
                    }
                }
            }

            foreach (var pageList in this.tables.Values)
            {
                // Tables with fewer than bus.agde times bus.agdf children are removed. The list is
                // walked backwards so that RemoveAt does not skip an entry.
                for (int index = pageList.Count - 1; index >= 0; index--)
                {
                    if (pageList[index].bitl.Count < bus.agde * bus.agdf)
                    {
                        pageList.RemoveAt(index);
                    }
                }
            }

            foreach (var pageTables in this.tables)
            {
                var pageList = pageTables.Value;
                for (int i = pageList.Count - 1; i >= 0; i--)
                {
                    var table = pageList[i];
                    // bitj is set only for this biup call and is cleared right after it.
                    table.bitj = true;
                    table.biup(true, true);
                    table.bitj = false;
                    var lines = table.bitl;
                    var lineGroups = new List<TextBlock>();
                    for (int j = 0; j < lines.Count; j++)
                    {
                        var line = lines[j];
                        bool added = false;
                        for (int k = 0; k < lineGroups.Count; k++)
                        {
                            // Each child joins the first line group whose biuh accepts it, or
                            // starts a new group.
                            added = lineGroups[k].biuh(line, lines);
                            if (added) { break; }
                        }
                        if (added) { continue; }
                        var lineGroup = new TextBlock(true);
                        added = lineGroup.biuh(line, lines);
                        lineGroups.Add(lineGroup);
                    }
                    table.bitl = lineGroups;
                    // Each pass sorts by bivb descending and merges items into columns with biuj.
                    // It stops once a pass produces as many columns as it had items, meaning
                    // nothing merged.
                    while (true)
                    {
                        table.bitl.Sort(delegate (TextBlock first, TextBlock second)
                        {
                            // diff = second - first, so a larger bivb sorts first. With values 5
                            // and 3, diff is -2, the comparer returns -1, and 5 comes first.
                            double diff = second.bivb() - first.bivb();
                            if (diff < 0.0)
                            {
                                return -1;
                            }
                            if (diff > 0.0)
                            {
                                return 1;
                            }
                            return 0;
                        });
                        var cells = table.bitl;
                        var columns = new List<TextBlock>();
                        int cellCount = cells.Count;
                        foreach (var cell in cells)
                        {
                            bool joinedColumn = false;
                            for (int m = 0; m < columns.Count; m++)
                            {
                                joinedColumn = columns[m].biuj(cell, columns);
                                if (joinedColumn) { break; }
                            }
                            if (joinedColumn) { continue; }
                            var column = new TextBlock(true);
                            joinedColumn = column.biuj(cell, columns);
                            columns.Add(column);
                        }
                        table.bitl = columns;
                        if (table.bitl.Count == cellCount) { break; }
                    }
                    foreach (var column in table.bitl)
                    {
                        column.biuw();
                    }
                    int fullColumns = 0;
                    foreach (var column in table.bitl)
                    {
                        // A column with fewer than bus.agdf children is not full and gets bitj
                        // false, which keeps it out of shared parts below.
                        if (column.bitl.Count < bus.agdf)
                        {
                            column.bitj = false;
                        }
                        else
                        {
                            fullColumns++;
                        }
                    }
                    // A table with fewer than bus.agde full columns is dropped.
                    if (fullColumns < bus.agde)
                    {
                        pageList.RemoveAt(i);
                    }
                    else
                    {
                        var dictionary = new Dictionary<TextBlock, HashSet<int>>();
                        table.bitj = false;
                        table.biup(true, true);
                        var tableColumns = table.bitl;
                        var parts = new List<TextBlock>();

                        for (int j = 0; j < tableColumns.Count; j++)
                        {
                            var column = tableColumns[j];
                            bool joinedPart = false;
                            // Only columns with bitj true may join an existing part; all others
                            // start a new part. The dictionary is shared across this table's biuk
                            // calls.
                            if (column.bitj)
                            {
                                for (int k = 0; k < parts.Count; k++)
                                {
                                    joinedPart = parts[k].biuk(column, tableColumns, dictionary);
                                    if (joinedPart) { break; }
                                }
                            }
                            if (joinedPart) { continue; }
                            var part = new TextBlock(true);
                            part.bitm = root;
                            joinedPart = part.biuk(column, tableColumns, dictionary);
                            parts.Add(part);
                        }
                        for (int m = 0; m < parts.Count; m++)
                        {
                            var part = parts[m];
                            // The first part takes the table's slot. Extra parts are appended past
                            // the backwards index, so this loop does not visit them.
                            if (m == 0)
                            {
                                pageList[i] = part;
                            }
                            else
                            {
                                pageList.Add(part);
                            }
                        }
                    }
                }

                for (int t = pageList.Count - 1; t >= 0; t--)
                {
                    var table = pageList[t];
                    // Tables with one column or none get no rows, and bito stays unset.
                    if (table.bitl.Count <= 1) { continue; }
                    var columnRects = new aio[table.bitl.Count];
                    // Maps each cell to its column number. A cell missing from this map is put in
                    // column 0 by TryGetValue.
                    var columnIndex = new Dictionary<TextBlock, int>();
                    for (int c = 0; c < table.bitl.Count; c++)
                    {
                        var column = table.bitl[c];
                        columnRects[c] = column.bitn;
                        foreach (TextBlock child in column.bitl)
                        {
                            columnIndex[child] = c;
                        }
                    }
                    table.biuw();
                    table.bitj = true;
                    table.biup(true, true);
                    var rows = new List<TextBlock>();
                    for (int m = 0; m < table.bitl.Count; m++)
                    {
                        var item = table.bitl[m];
                        bool joinedRow = false;
                        for (int n = 0; n < rows.Count; n++)
                        {
                            joinedRow = rows[n].biuh(item, rows);
                            if (joinedRow) { break; }
                        }
                        if (joinedRow) { continue; }
                        // Row groups are built with false where column groups use true, and each
                        // row is then ordered by biup.
                        var row = new TextBlock(false);
                        joinedRow = row.biuh(item, rows);
                        rows.Add(row);
                    }
                    for (int a = 0; a < rows.Count; a++)
                    {
                        rows[a].biup(true, true);
                    }
                    table.biun();
                    for (int r = 0; r < rows.Count; r++)
                    {
                        var row = rows[r];
                        var newRow = table.bium();
                        for (int a = 0; a < columnRects.Length; a++)
                        {
                            newRow.bium().bito = columnRects;
                        }
                        for (int c = 0; c < row.bitl.Count; c++)
                        {
                            int target = 0;
                            var cellB = row.bitl[c];
                            columnIndex.TryGetValue(cellB, out target);
                            cellB.bito = columnRects;
                            // Each cell goes under the child of the new row at its column index
                            // and is given the column rectangles.
                            newRow.bitl[target].biul(cellB);
                        }
                        newRow.biuo();
                    }
                    // A non-null bito marks the table as gridded. AppendTables writes columns and
                    // rows only in that case, and AssignStyles classes styles of such blocks as
                    // tabular.
                    table.bito = columnRects;
                    table.biuo();
                    // For each column, counts how many leading rows share the style text (aetb
                    // plus aetc) of the cell block with the longest aesu. A column stops counting
                    // at its first mismatch, and the scan ends once every column has stopped. An
                    // empty cell leaves b null, so the next row is treated as the first again
                    // while the count still grows.
                    var cacheStr = new string[table.bito.Length];
                    var cacheCount = new int[table.bito.Length];
                    var hashSet = new HashSet<int>();
                    for (int n = 0; n < table.bitl.Count; n++)
                    {
                        if (hashSet.Count >= table.bito.Length) { break; }
                        var row = table.bitl[n];
                        for (int c = 0; c < row.bitl.Count; c++)
                        {
                            if (!hashSet.Contains(c))
                            {
                                var cellBlocks = row.bitl[c].biuv(new List<bqe>());
                                int longest = 0;
                                string b = null;
                                foreach (var cellBlock in cellBlocks)
                                {
                                    if (cellBlock.aesu().Length > longest)
                                    {
                                        longest = cellBlock.aesu().Length;
                                        b = cellBlock.aetb() + cellBlock.aetc();
                                    }
                                }
                                if (cacheStr[c] == null)
                                {
                                    cacheStr[c] = b;
                                    cacheCount[c]++;
                                }
                                else
                                {
                                    if (cacheStr[c] == b)
                                    {
                                        cacheCount[c]++;
                                    }
                                    else
                                    {
                                        hashSet.Add(c);
                                    }
                                }
                            }
                        }
                    }
                    var sortedCounts = new List<int>(cacheCount);
                    sortedCounts.Sort();
                    // The header row count is the upper median of the per-column counts. Counts
                    // [2, 1, 2] give 2, which is kept for a 10-row table because it does not
                    // exceed half the rows. It is reset to 0 above bus.agcy.
                    int headerRows = sortedCounts[sortedCounts.Count / 2];
                    if (headerRows > bus.agcy || headerRows > table.bitl.Count / 2)
                    {
                        headerRows = 0;
                    }
                    table.bitp = headerRows;
                    for (int r = 0; r < table.bitl.Count; r++)
                    {
                        var row = table.bitl[r];
                        for (int c = 0; c < row.bitl.Count; c++)
                        {
                            // Every leaf block of the table points its bitk.aesf back at itself.
                            foreach (var trvCell in row.bitl[c].bitl)
                            {
                                if (trvCell.bitk == null) { continue; }
                                trvCell.bitk.aesf = trvCell;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each block's aesd to the dominant rounded aesd of its style key when the block has
        /// only one word. Style keys are classed as formatted, tabular, body or plain, and named
        /// with a class prefix plus a counter, ranked by their total aess in descending order.
        /// </summary>
        private void AssignStyles()
        {
            this.styleNames = new Dictionary<string, string>();
            this.styleKeys = new List<string>(this.orderedBlocks.Count);
            var widths = new Dictionary<string, Dictionary<int, int>>();
            foreach (bqe block in this.orderedBlocks)
            {
                var name = block.aetb();
                this.styleKeys.Add(name);

                //// Treat blocks of length 1 as special.
                //// Having such short fingerprints is very common and causes a lot of noise.
                if (block.aesc.Count > 1)
                {
                    Dictionary<int, int> statistic = null;
                    widths.TryGetValue(name, out statistic);
                    if (statistic == null) { statistic = new Dictionary<int, int>(); widths[name] = statistic; }
                    // Math.Round uses banker's rounding here: 11.6 becomes 12 and 10.5 becomes 10.
                    var roundWidth = (int)Math.Round(block.aesd);
                    int num = 0;
                    statistic.TryGetValue(roundWidth, out num);
                    statistic[roundWidth] = num + 1;
                }
            }

            var dominant = new Dictionary<string, int>();
            foreach (var keyValuePair in widths)
            {
                //// Find dominant value
                var max = int.MinValue;
                var result = 0;
                foreach (var keyValuePair2 in keyValuePair.Value)
                {
                    // A strict comparison keeps the first width found among equal counts.
                    if (keyValuePair2.Value > max)
                    {
                        max = keyValuePair2.Value;
                        result = keyValuePair2.Key;
                    }
                }
                dominant[keyValuePair.Key] = result;
            }

            for (int i = 0; i < this.orderedBlocks.Count; i++)
            {
                var block = this.orderedBlocks[i];
                if (block.aesc.Count <= 1)
                {
                    var name = this.styleKeys[i];
                    int value = 0;
                    dominant.TryGetValue(name, out value);
                    // A dominant width of 0 is treated the same as having no statistics, so aesd
                    // is left unchanged.
                    if (value != 0) { block.aesd = value; }
                }
            }

            var totals = new Dictionary<string, int>();
            this.fingerprints = new List<string>(this.orderedBlocks.Count);
            this.complexStyles = new HashSet<string>();
            var formatted = new HashSet<string>();
            var tabular = new HashSet<string>();
            var body = new HashSet<string>();

            string lastName = null;
            int count = 0;

            for (int i = 0; i < this.orderedBlocks.Count; i++)
            {
                var block = this.orderedBlocks[i];
                var name = this.styleKeys[i];

                this.fingerprints.Add(block.aesu());
                int total = 0;
                totals.TryGetValue(name, out total);
                totals[name] = total + block.aess();
                var selfBlock = block.aesf;
                // A block whose aesf has a non-default direction makes its key formatted. A block
                // whose aesf has column rectangles makes it tabular. Both skip the body count
                // without updating lastName.
                if (selfBlock != null && selfBlock.biuc() != bus.but.agen)
                {
                    formatted.Add(name);
                    continue;
                }
                else if (selfBlock != null && selfBlock.bito != null)
                {
                    tabular.Add(name);
                    continue;
                }

                // Word counts add up across consecutive blocks with the same key. When the running
                // sum exceeds bus.agcx, the key counts as body text.
                if (name != lastName)
                {
                    count = 0;
                }
                count += block.aesc.Count;
                if (count > bus.agcx) { body.Add(name); }
                lastName = name;
            }

            this.complexStyles.UnionWith(formatted);
            this.complexStyles.UnionWith(tabular);
            this.complexStyles.UnionWith(body);
            var list = new List<KeyValuePair<string, int>>(totals.Count);
            foreach (var keyValuePair3 in totals)
            {
                list.Add(keyValuePair3);
            }
            // The sort is ascending by total and then by key, and the list is then reversed.
            // Totals {A:5, B:9, C:5} sort to A, C, B and end up as B, C, A.
            list.Sort(delegate (KeyValuePair<string, int> first, KeyValuePair<string, int> second)
            {
                var num = first.Value - second.Value;
                if (num == 0)
                {
                    return first.Key.CompareTo(second.Key);
                }
                return num;
            });
            list.Reverse();
            int formattedIndex = 1;
            int tabularIndex = 1;
            int plainIndex = 1;
            int bodyIndex = 1;
            // Each class has its own counter, so the first formatted key and the first plain key
            // both get the number 1.
            foreach (var keyValuePair4 in list)
            {
                if (formatted.Contains(keyValuePair4.Key))
                {
                    this.styleNames[keyValuePair4.Key] = car.aive(-715251737) + formattedIndex.ToString();
                    formattedIndex++;
                }
                else if (tabular.Contains(keyValuePair4.Key))
                {
                    this.styleNames[keyValuePair4.Key] = car.aive(-715251728) + tabularIndex.ToString();
                    tabularIndex++;
                }
                else if (body.Contains(keyValuePair4.Key))
                {
                    this.styleNames[keyValuePair4.Key] = car.aive(-715251764) + bodyIndex.ToString();
                    bodyIndex++;
                }
                else
                {
                    this.styleNames[keyValuePair4.Key] = car.aive(-715251751) + plainIndex.ToString();
                    plainIndex++;
                }
            }
        }

        /// <summary>
        /// Walks the ordered blocks and skips any with aesp, aesq or aesr set. Complex styles
        /// become unnamed nodes, and every other block uses its style name. Each block is added to
        /// the tree with its aesz indent, starting from the node the previous block produced. The
        /// tree is then pruned, and levels are assigned down to bus.agdl.
        /// </summary>
        private void BuildHierarchy()
        {
            var forward = new Dictionary<string, List<HierarchyNode>>(); // Fingerprint mapper
            // The root has the largest possible indent, so it always satisfies the indent test in
            // Add. Its Count of 0 means it writes no level itself.
            var root = HierarchyNode.Create(car.aive(-715251758), double.MaxValue, null); // Root node
            root.Count = 0;
            var cur = root;
            for (int i = 0; i < this.styleKeys.Count; i++)
            {
                var block = this.orderedBlocks[i];

                if (block.aesp() != null || block.aesq() != null || block.aesr() != null) { this.fingerprints[i] = null; continue; }

                string fingerprint = this.styleKeys[i];
                if (this.complexStyles.Contains(fingerprint))
                {
                    fingerprint = null;
                }
                else
                {
                    fingerprint = this.styleNames[this.styleKeys[i]];
                }
                cur = cur.Add(fingerprint, i, block.aesz(), forward);
            }

            root.Prune();
            this.levels = new int[this.styleKeys.Count];
            root.AssignLevels(this.levels, 0, bus.agdl);
        }

        /// <summary>
        /// Writes a text description of the analysis. It starts with a header and one line per
        /// style name, and the size of page 1 serves as the reference size. For each leaf block it
        /// handles page changes, direction changes, a line rectangle, a block rectangle, and the
        /// block text with per-word attribute overrides. Rectangle lines collect in sb and are
        /// added after each page's tables. Returns empty when no analysis has run.
        /// </summary>
        public string bisj()
        {
            if (this.blocks == null || this.pageBlocks == null) { return string.Empty; }
            var stringBuilder = new StringBuilder();
            var sb = new StringBuilder();
            //// Store initial page state
            int pageIndex = this.options.apvs().arir();
            bool rotatedText = this.options.apvs().arol();

            try
            {
                stringBuilder.Append(car.aive(-715251793));
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(car.aive(-715251782));
                stringBuilder.AppendLine(car.aive(-715251831));

                foreach (KeyValuePair<string, string> item in this.styleNames)
                {
	                stringBuilder.Append(car.aive(-715251817));
                    stringBuilder.Append(item.Value);
                    stringBuilder.Append(car.aive(-715252114));
                    stringBuilder.Append(item.Key);
                    stringBuilder.AppendLine(car.aive(-715252103));
                }

                // Page 1 is made current so that arjg gives the reference width and height. Later
                // pages of the same size get the short page line.
                this.options.apvs().arob(1);
                var width = (int)this.options.apvs().arjg().aqyr();
                var height = (int)this.options.apvs().arjg().aqyt();
                stringBuilder.AppendLine(string.Format(car.aive(-715252112), width, height));
                stringBuilder.AppendLine(car.aive(-715252174));
                stringBuilder.AppendLine(car.aive(-715252221));
                stringBuilder.AppendLine(car.aive(-715252207));

	            // num 0 means no page is open yet, so nothing is closed before the first page.
	            int num = 0;
                var hashSet = new HashSet<int>();
                var rot = bus.but.agen;
                TextBlock root = new TextBlock(pageBlocks, true);
                var words = root.biuv(new List<bqe>());
                foreach (bqe rt in words)
                {
                    // On a page change, the previous page's tables are written, its buffered
                    // rectangles are flushed, and it is closed. The new page is then made current
                    // and opened.
                    if (num != rt.aesi())
                    {
                        if (this.tables != null)
                        {
                            this.AppendTables(stringBuilder, num);
                        }
                        if (num != 0)
                        {
                            stringBuilder.Append((object)sb);
                            sb.Clear();
                        }
                        if (num != 0)
                        {
	                        stringBuilder.AppendLine(car.aive(-715251983));
                        }
                        num = rt.aesi();
                        // The page switch comes before the size test, so arjg reports the new
                        // page.
                        this.options.apvs().aris(rt.aesi());

                        if ((int)this.options.apvs().arjg().aqyr() == width && (int)this.options.apvs().arjg().aqyt() == height)
                        {
	                        stringBuilder.AppendLine(string.Format(car.aive(-715252018)));
                        }
                        else
                        {
	                        stringBuilder.AppendLine(string.Format(car.aive(-715252056), (int)this.options.apvs().arjg().aqyr(), (int)this.options.apvs().arjg().aqyt()));
                        }

                        foreach (var tb in this.pageBlocks)
                        {
                            if (tb.bitz() == num)
                            {
                                bus.ageg(sb, tb, height, 0, tb.biva());
                            }
                        }
                    }
                    List<dsn> list = null;
					csu rec = null;
                    if (rt.aesc.Count > 0)
                    {
                        var line = rt.aesc[0].bbhb;
                        // A line rectangle is written only once per multi-part line, even when
                        // that line's words are split over several blocks. It is the union (aqzn)
                        // of its words' bbhe rectangles.
                        if (this.lineWords.TryGetValue(line, out list) && !hashSet.Contains(line))
                        {
                            rec = new csu();
                            foreach (dsn word in list)
                            {
                                rec.aqzn(word.bbhe);
                            }
                            hashSet.Add(line);
                        }
                    }
                    // On a change of direction, the previous direction is closed with agdt false
                    // and the new one is opened with agdt true, unless the new one is the default
                    // agen.
                    if (rot != rt.aesh())
                    {
	                    stringBuilder.AppendLine(bus.agdt(rot, false));
                        rot = rt.aesh();
                        if (rot != bus.but.agen)
                        {
	                        stringBuilder.AppendLine(bus.agdt(rot, true));
                        }
                    }
                    if (rec != null)
                    {
	                    // Vertical positions are written as the current page height minus aqyj.
	                    sb.AppendLine(string.Format(car.aive(-715252073), (int)rec.aqyl(), (int)(this.options.apvs().arjg().aqyt() - rec.aqyj()), (int)rec.aqyr(), (int)rec.aqyt()));
                    }

                    var bounds = rt.aest();
                    sb.AppendLine(string.Format(car.aive(-715235042), (int)bounds.aqyl(), (int)(height - bounds.aqyj()), (int)bounds.aqyr(), (int)bounds.aqyt(), rt.aesb));
                    stringBuilder.Append((rot == bus.but.agen) ? car.aive(-715235241) : car.aive(-715235235));
					stringBuilder.Append(string.Format(car.aive(-715235296), this.styleNames[rt.aetb()]));
					stringBuilder.Append(car.aive(-715235275));
					stringBuilder.Append(rt.aetc());
                    bus.agef(stringBuilder, bounds, this.options.apvs().arjg().aqyt(), rt.aeso());
                    bus.aged(stringBuilder, rt.aetj(true), false);
					stringBuilder.Append('\'');
					stringBuilder.AppendLine(car.aive(-715235326));
                    foreach (var item3 in rt.aesc)
                    {
						// Each word is written as its bbhp prefix followed by the rest of bbhc,
						// both escaped with cgt.alku.
						var text = (item3.bbhp == null) ? string.Empty : item3.bbhp;
                        var text2 = (item3.bbhp == null) ? item3.bbhc : item3.bbhc.Substring(item3.bbhp.Length);
                        // A word gets a wrapper only when one of its four attributes differs from
                        // the block's. Inside the wrapper, only the differing attributes are
                        // written.
                        bool flag = item3.bbhs != rt.aesw() || item3.bbht != rt.aesx() || item3.bbhu != rt.aesy() || item3.bbho != rt.aeta();
                        if (flag)
                        {
	                        stringBuilder.Append(car.aive(-715235302));
                            if (item3.bbhs != rt.aesw() || item3.bbht != rt.aesx())
                            {
	                            bus.agea(stringBuilder, item3.bbhs, item3.bbht, true);
                            }
                            if (item3.bbhu != rt.aesy())
                            {
	                            bus.agec(stringBuilder, item3.bbhu, true);
                            }
                            if (item3.bbho != rt.aeta())
                            {
	                            bus.agdz(stringBuilder, item3.bbho, true);
                            }
							stringBuilder.Append(car.aive(-715235090));
                        }
                        stringBuilder.Append(cgt.alku(text));
						stringBuilder.Append(cgt.alku(text2));
						if (flag) { stringBuilder.Append(car.aive(-715235079)); }
						stringBuilder.AppendLine(car.aive(-715235081));
                    }
                    stringBuilder.AppendLine((rot == bus.but.agen) ? car.aive(-715235108) : car.aive(-715235136));
                }
                // After the last block, any open direction is closed and the last page is finished
                // in the same order as on a page change.
                if (rot != bus.but.agen)
                {
	                stringBuilder.AppendLine(bus.agdt(rot, false));
                }
                if (num != 0)
                {
	                if (this.tables != null)
                    {
	                    this.AppendTables(stringBuilder, num);
                    }
                    stringBuilder.Append((object)sb);
                    sb.Clear();
                }
                if (num != 0)
                {
	                stringBuilder.AppendLine(car.aive(-715235108));
                }

                stringBuilder.AppendLine(car.aive(-715235157));
                stringBuilder.AppendLine(car.aive(-715235143));
            }
            finally
            {
                // The page index and flag read on entry are written back even if building the text
                // throws.
                this.options.apvs().aris(pageIndex);
                this.options.apvs().arom(rotatedText);
            }
            return stringBuilder.ToString();
        }

		/// <summary>
		/// Writes the page's tables. A gridded table gets its rectangle, one line per column
		/// rectangle, and per row an id built from the page, table index, row index and the row's
		/// biub text. Rows with index below bitp get the first kind. Other tables get only their
		/// rectangle. Vertical positions use the height of whichever page is current.
		/// </summary>
		private void AppendTables(StringBuilder sb, int page)
        {
            List<TextBlock> list = null;
            this.tables.TryGetValue(page, out list);
			if (list != null)
            {
                for (int tableIndex = 0; tableIndex < list.Count; tableIndex++)
                {
	                var table = list[tableIndex];
                    sb.AppendLine(car.aive(-715235145));
                    if (table.bito != null)
                    {
                        var text = car.aive(-715235184);
                        sb.AppendLine(string.Format(car.aive(-715234449), (int)table.bitn.rwh(), (int)(this.options.apvs().arjg().aqyt() - table.bitn.rwj()), (int)table.bitn.rwl(), (int)table.bitn.rwm(), text));
                        sb.AppendLine(car.aive(-715234346));
                        foreach (aio column in table.bito)
                        {
							sb.AppendLine(string.Format(car.aive(-715234369), car.aive(-715234797), (int)column.rwh(), (int)(this.options.apvs().arjg().aqyt() - column.rwj()), (int)column.rwl(), (int)column.rwm(), car.aive(-715235184)));
                        }
                        sb.AppendLine(car.aive(-715234591));
						for (var k = 0; k < table.bitl.Count; k++)
                        {
                            var row = table.bitl[k];
                            var id = car.aive(-715234571) + page.ToString() + car.aive(-715234621) + tableIndex.ToString() + car.aive(-715234594) + k.ToString() + car.aive(-715234645) + row.biub();
                            var kind = (k < table.bitp) ? car.aive(-715234635) : car.aive(-715234654);
                            sb.AppendLine(string.Format(car.aive(-715234685), cgt.alku(id)));
                            sb.AppendLine(string.Format(car.aive(-715234668), kind, (int)row.bitn.rwh(), (int)(this.options.apvs().arjg().aqyt() - row.bitn.rwj()), (int)row.bitn.rwl(), (int)row.bitn.rwm(), car.aive(-715235184)));
                        }
                    }
                    else
                    {
                        sb.AppendLine(car.aive(-715233832));
						sb.AppendLine(string.Format(car.aive(-715234192), car.aive(-715234049), (int)table.bitn.rwh(), (int)(this.options.apvs().arjg().aqyt() - table.bitn.rwj()), (int)table.bitn.rwl(), (int)table.bitn.rwm()));
                    }
                    sb.AppendLine(car.aive(-715234104));
                }
            }
        }

        /// <summary>
        /// Writes each page tree through bius under a heading numbered from 1, and restores the
        /// page state in finally the same way bisj does.
        /// </summary>
        public string bisl()
        {
            if (this.blocks == null) { return string.Empty; }

            //// Store initial page state
            int pageIndex = this.options.apvs().arir();
            bool rotatedText = this.options.apvs().arol();
            try
            {
                var stringBuilder = new StringBuilder();
                int count = 1;
                foreach (var tb in this.pageBlocks)
                {
	                stringBuilder.AppendLine(string.Format(car.aive(-715234093), count++));
                    stringBuilder.AppendLine();
                    tb.bius(stringBuilder);
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine();
                }
                return stringBuilder.ToString();
            }
            finally
            {
                this.options.apvs().aris(pageIndex);
                this.options.apvs().arom(rotatedText);
            }
        }

        /// <summary>
        /// For each stride from 1 to bus.agdj and each start page i, compares pages i, i+stride,
        /// and so on, bus.agdi pages in all. It counts how many leading candidates match page i's
        /// candidates position by position. Each compared page keeps the largest count it gets, and
        /// that many leading candidates per page get the tag and their aesf set. With stride 2 and
        /// start 0, pages 0 and 2 are compared.
        /// </summary>
        private void MarkRepeated(List<List<TextBlock>> allWords, string tag)
        {
            var matched = new int[this.pageBlocks.Count];
            int repeatCount = bus.agdi;
            for (int times = 1; times <= bus.agdj; times++)
            {
                for (int i = 0; i < this.pageBlocks.Count; i++)
                {
                    int j = 0;
                    bool flag;
                    while (true)
                    {
                        flag = true;
                        int step = 0;
                        while (step < repeatCount)
                        {
                            var n = i + step * times;
                            // A compared page that is out of range, or shorter than position j,
                            // ends the count at j.
                            flag = n < allWords.Count;
                            if (!flag) { break; }
                            flag = allWords[n].Count > j;
                            if (!flag) { break; }

                            // Step 0 is page i itself, so it is not compared.
                            flag = (step == 0) || IsSameOrPageNumber(allWords[i][j], allWords[n][j], this.pageBlocks.Count);
                            if (!flag) { break; }

                            step++;
                        }
                        if (!flag) { break; }
                        j++;
                    }
                    for (int step2 = 0; step2 < repeatCount; step2++)
                    {
	                    int o = i + step2 * times;
                        // o can point past the last page, so it is checked against matched.Length
                        // before writing.
                        if (o < matched.Length && matched[o] < j) { matched[o] = j; }
                    }
                }
            }
            for (int i = 0; i < this.pageBlocks.Count; i++)
            {
                int matchCount = matched[i];
                if (matchCount <= 0) { continue; }
                var pageWords = allWords[i];
                for (int k = 0; k < matchCount; k++)
                {
                    var f = pageWords[k];
                    f.bitq = tag;
                    f.bitk.aesf = f;
                }
            }
        }

        /// <summary>
        /// Equal biub text matches. Otherwise both texts must parse as integers from 1 to docs.
        /// With 10 pages, "3" and "4" match, while "0", "11" or "Page 3" do not.
        /// </summary>
        private bool IsSameOrPageNumber(TextBlock word1, TextBlock word2, int docs)
        { 
            if (word1.biub() == word2.biub()) { return true; }
            int result = 0;
            int result2 = 0;
            if (!int.TryParse(word1.biub(), out result)) { return false; }
            if (result < 1 || result > docs) { return false; }
            if (!int.TryParse(word2.biub(), out result2)) { return false; }
            if (result2 < 1 || result2 > docs) { return false; }
            return true;
        }

            #region HierarchyNode
            /// <summary>
            /// A tree node covering Count consecutive ordered blocks starting at Index. Name is a
            /// style name or null for unnamed nodes, and Indent is the aesz of the block that
            /// created the node.
            /// </summary>
            private sealed class HierarchyNode
            {
	            public string Name;
	            public double Indent;
	            public int Count;
	            public int Index;
	            public HierarchyNode Parent;
                public List<HierarchyNode> Children = new List<HierarchyNode>();
                public HierarchyNode Add(string name, int i, double d, Dictionary<string, List<HierarchyNode>> nodesByName)
                {
                    //// The same block
                    if (name == this.Name && i == this.Index + this.Count)
                    {
                        // Extends the node's range, so a run of same-style blocks becomes one
                        // node.
                        this.Count++;
                        return this;
                    }

                    //// Step past the nearest ancestor with the same fingerprint
                    HierarchyNode node = (name == this.Name) ? this : this.Parent;
                    while (node != null)
                    {
                        bool flag = node.Name == name;
                        node = node.Parent;
                        if (flag)
                        {
                            break;
                        }
                    }

                    // If no ancestor has the same name, a named block walks up from the parent to
                    // the first ancestor whose Indent exceeds d by more than d times bus.agdk. For
                    // d = 40, that means Indent minus 40 must exceed 40 times bus.agdk.
                    if (node == null && name != null)
                    {
                        //// Find the first ancestor indented far enough
	                    var place = d * bus.agdk;
                        node = this.Parent;
                        while (node != null)
                        {
                            if ((node.Indent - d) > place)
                            {
                                break;
                            }
	                        node = node.Parent;
                        }
                    }

                    //// Use the current node
                    if (node == null) { node = this; }
                    // An unnamed node cannot take children while it has a parent, so the new node
                    // is attached to that parent instead.
                    if (node.Name == null && node.Parent != null)
                    {
                        node = node.Parent;
                    }

                    HierarchyNode res = Create(name, d, node);
                    if (name != null && nodesByName != null)
                    {
                        List<HierarchyNode> list2 = null;
                        nodesByName.TryGetValue(name, out list2);
                        if (list2 == null) { list2 = new List<HierarchyNode>(); nodesByName[name] = list2; }
                        list2.Add(res);
                    }
                    res.Index = i;
                    return res;
                }

				/// <summary>
				/// A new node covers one block, and is linked into its parent's Children when a
				/// parent is given.
				/// </summary>
				public static HierarchyNode Create(string name, double d, HierarchyNode parent)
		        {
					var i = new HierarchyNode();
                    i.Name = name;
                    i.Indent = d;
                    i.Count = 1;
                    if (parent != null)
                    {
	                    i.Parent = parent;
	                    parent.Children.Add(i);
                    }
                    return i;
		        }

                /// <summary>
                /// Removes named children that have no children of their own and recurses into
                /// named children that do. Unnamed children are kept and not visited. Walking
                /// backwards keeps removal from skipping siblings.
                /// </summary>
                public void Prune()
	            {
                    for (int i = this.Children.Count - 1; i >= 0; i--)
                    {
	                    var ele = this.Children[i];
                        if (ele.Name != null)
                        {
                            if (ele.Children.Count > 0)
                            {
	                            ele.Prune();
                            }
                            else
                            {
                                this.Children.Remove(ele);
                            }
                        }
                    }
	            }

                /// <summary>
                /// Writes the level for all Count indexes starting at Index; a node at Index 5 with
                /// Count 3 sets entries 5 to 7. An unnamed node stops its whole subtree, as does
                /// any level beyond deepLevel.
                /// </summary>
                public void AssignLevels(int[] list, int level, int deepLevel)
                {
                    if (this.Name == null) { return; }
                    if (level > deepLevel) { return; }
                    for (int i = 0; i < this.Count; i++)
                    {
                        list[this.Index + i] = level;
                    }
                    foreach (var ele in this.Children)
                    {
                        ele.AssignLevels(list, level + 1, deepLevel);
                    }
                }
            }
            #endregion
    }
}

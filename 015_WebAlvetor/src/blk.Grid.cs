/*
 * Turns parsed page content operators into indented text buffers, resolves named page resources
 * through a context, page and ancestor chain, and defines several annotation and form-field
 * element wrappers. ContentStreamWriter3 is driven by ApplyState, which switches the active
 * buffer, and by WriteOperator for each operator; WriteOperator either emits replacement runs
 * found in RunsByKey or writes the operator line with block or wrapper lines around it.
 * FontResolver answers resource lookups first from the current ParseContext, then from the page,
 * then by walking parent links. The element classes validate their atom on construction and write
 * their properties through an ElementWriter, reporting failures to the writer instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Keeps one StringBuilder per buffer id and a shared indent count (tzq), so lines written between
/// ApplyState switches land in the buffer selected last; AppendText and AppendIndentedLine need
/// current set, so ApplyState with a non-zero id must come before any write.
/// </summary>
internal sealed class ContentStreamWriter3 : ContentWriterBase {

  /// <summary>
  /// Operators whose (index, position) key appears here are not written as-is: a lone RenderSlot
  /// entry becomes a slot wrapper and any other list is rendered by WriteRuns.
  /// </summary>
  public Dictionary<PositionKey, List<PageItem>> RunsByKey;
  /// <summary>
  /// ApplyState adds any missing id here mapped to itself.
  /// </summary>
  public IDictionary<int, int> IndexMap;

  /// <summary>
  /// Sorted by id, so enumerating the buffers yields them in ascending id order regardless of
  /// creation order.
  /// </summary>
  public IDictionary<int, StringBuilder> builders = new SortedDictionary<int, StringBuilder>();
  /// <summary>
  /// Operator indexes seen while the marking flag was set; the set absorbs duplicates.
  /// </summary>
  public ISet<int> markedIds = new HashSet<int>();

  StringBuilder current;
  /// <summary>
  /// Holds the marking and inTextBlock flags of a buffer when it is switched away from, so they are
  /// restored when it becomes current again.
  /// </summary>
  IDictionary<int, bool[]> bufferStates = new Dictionary<int, bool[]>();
  bool marking;
  bool inTextBlock;

  /// <summary>
  /// Both sets are filled by splitting comma-separated table strings.
  /// </summary>
  public ContentStreamWriter3(PageContents contents, HashSet<string> names) : base(contents, names) {
    string list = StringTable.adwg( 1990442486);
    tzo = new HashSet<string>(StringTable.adwg( 1990441988).Split(','));
    tzp = new HashSet<string>(list.Split(','));
  }

  /// <summary>
  /// Zero for either argument means no buffer on that side. Leaving a buffer lowers the indent by
  /// one and saves its flags; entering raises it by one, so a switch from buffer 3 to buffer 5
  /// keeps the indent level while the target buffer changes.
  /// </summary>
  public override void ApplyState(int previous, int next) {
    if (previous != 0) {
      tzq--;
      // The indexer throws KeyNotFoundException for an id never entered, so previous must be an id
      // earlier passed as next.
      int mapped = IndexMap[previous];
      bufferStates[previous] = new[] { marking, inTextBlock };
    }
    if (next != 0) {
      int index = 0;
      if (!IndexMap.TryGetValue(next, out index)) {
        index = next;
        IndexMap[next] = index;
      }
      // A first visit creates the buffer with both flags cleared; a return visit keeps the
      // existing text and restores the saved flags if any were saved.
      builders.TryGetValue(next, out current);
      if (current == null) {
        current = new StringBuilder();
        builders[next] = current;
        marking = false;
        inTextBlock = false;
      }
      else {
        bool[] saved;
        if (bufferStates.TryGetValue(next, out saved)) {
          marking = saved[0];
          inTextBlock = saved[1];
        }
      }
      tzq++;
    }
  }

  /// <summary>
  /// Order of checks matters: a keyed replacement wins over everything, then opening and closing of
  /// a text block, then marking bookkeeping, and finally the plain write with optional wrapper
  /// lines. The marking step is reached only when no earlier branch consumed the operator.
  /// </summary>
  public override void WriteOperator(Document3 document, string text, string op, int index, int position, int level) {
    PositionKey key = new PositionKey(index, position);
    List<PageItem> items = null;
    if (RunsByKey.TryGetValue(key, out items)) {
      // A single item that is a RenderSlot is treated as a slot; a single item of another type, or
      // several items, goes to WriteRuns.
      RenderSlot slot = (items.Count == 1) ? items[0] as RenderSlot : null;
      if (slot != null) {
        WriteSlot(document, key, text, slot.vrj);
      }
      else {
        WriteRuns(text, items);
      }
      return;
    }
    // An opening operator opens a block only when none is open: the opening line is written at the
    // current indent, then the indent grows so the operator and following lines sit one level
    // deeper. Inside an open block it falls through to the plain write.
    if ((op == StringTable.adwg( 1990524221) || op == StringTable.adwg( 1990524229) ||
      op == StringTable.adwg( 1990524237) || op == StringTable.adwg( 1990467432) ||
      op == StringTable.adwg( 1990520518) || op == StringTable.adwg( 1990524213) ||
      op == StringTable.adwg( 1990524245) || op == StringTable.adwg( 1990524254) ||
      op == StringTable.adwg( 1990524262)) && !inTextBlock) {
      AppendIndentedLine(StringTable.adwg( 1990441994));
      tzq++;
      AppendIndentedLine(text);
      inTextBlock = true;
      return;
    }
    // Mirror of the opening case: the operator is written at the inner indent, then the indent
    // shrinks before the closing line, so both lines align. With no block open the operator is
    // written plainly.
    if ((op == StringTable.adwg( 1990520743) || op == StringTable.adwg( 1990515635) ||
      op == StringTable.adwg( 1990500557) || op == StringTable.adwg( 1990500566) ||
      op == StringTable.adwg( 1990524271) || op == StringTable.adwg( 1990499796) ||
      op == StringTable.adwg( 1990524279) || op == StringTable.adwg( 1990524280) ||
      op == StringTable.adwg( 1990524646) || op == StringTable.adwg( 1990524205)) && inTextBlock) {
      AppendIndentedLine(text);
      tzq--;
      AppendIndentedLine(StringTable.adwg( 1990502309));
      inTextBlock = false;
      return;
    }
    {
      // Begin and end operators toggle marking; the third operator records its index only while
      // marking is on.
      bool begins = StringTable.adwg( 1990524383) == op;
      if (begins) {
        marking = true;
      } else {
        bool ends = StringTable.adwg( 1990524384) == op;
        if (ends) {
          marking = false;
        } else {
          bool marks = StringTable.adwg( 1990524170) == op;
          if (marks) {
            if (marking) {
              markedIds.Add(index);
            }
          }
        }
      }
    }
    bool wrap = false;
    // These operators get the same opening and closing lines as a text block around them, but
    // without changing the indent or inTextBlock.
    if (op == StringTable.adwg( 1990524196) || op == StringTable.adwg( 1990502174) ||
      op == StringTable.adwg( 1990502237) || op == StringTable.adwg( 1990502228) ||
      op == StringTable.adwg( 1990515295) || op == StringTable.adwg( 1990508831)) {
      wrap = true;
    }
    if (wrap) {
      AppendIndentedLine(StringTable.adwg( 1990441994));
    }
    AppendIndentedLine(text);
    if (wrap) {
      AppendIndentedLine(StringTable.adwg( 1990502309));
    }
  }

  /// <summary>
  /// Consecutive runs sharing a vrk value share one opening line (the vrk text) and one closing
  /// line, written when the value changes or after the last item; a null vrk opens and closes
  /// nothing. Items that are not ChainRun are skipped.
  /// </summary>
  void WriteRuns(string text, List<PageItem> items) {
    ChainRun run = null;
    int i;
    double[] widths = null;
    int j;
    List<string> parts;
    bool[] isString = null;
    string prefix = null;
    double total = 0;
    prefix = null;
    foreach (var item in items) {
      run = item as ChainRun;
      if (run != null) {
        if (run.vrk != prefix) {
          if (prefix != null) {
            AppendIndentedLine(StringTable.adwg( 1990502309));
          }
          if (run.vrk != null) {
            AppendIndentedLine(run.vrk);
          }
          prefix = run.vrk;
        }
        // An incomplete run rewrites the operand list: string operands whose sibling series Count
        // lies within the run's part range are kept, and every other operand is written as a
        // number.
        if (run.IsIncomplete) {
          if (run.vrj >= 0) {
            AppendIndentedLine(string.Format(StringTable.adwg( 1990442034),run.vrj));
          }
          AppendText(StringTable.adwg( 1990501209));
          parts = SplitOperands(text);
          // Widths and the string/number pattern come from the first incomplete run and are reused
          // for later ones, since the parts come from the same text. Example: text (ab) -120 (cd)
          // gives parts (ab), -120, (cd); the number gets width 120 and each string the SumRange
          // of its sibling series.
          if (widths == null) {
            widths = new double[parts.Count];
            isString = new bool[parts.Count];
            int sibling = 0;
            for (i = 0; i < parts.Count; ++i) {
              string part = parts[i];
              // An operand starting with ( or < is a string; each string takes the next sibling
              // series in order, so the sibling list needs at least as many entries as there are
              // strings.
              isString[i] = (part[0] == '(') || (part[0] == '<');
              if (isString[i]) {
                SeriesData series = run.GetSiblings()[sibling++];
                widths[i] = series.SumRange(0, series.aait.Length);
              }
              else {
                double value = 0;
                // Number widths are stored negated, so writing -widths[j] reproduces the number:
                // -120 gives width 120 and writes -120 again.
                NumberParser.gdk(part, out value);
                widths[i] = value * -1;
              }
              total += widths[i];
            }
          }
          else {
            // From the second incomplete run on, the summed width of all operands is written
            // before the operand list; the first run writes none.
            AppendText(AtomValue.FormatNumber(total));
            AppendText(StringTable.adwg( 1990514570));
          }
          int first = run.GetFirstIndex();
          // first and last bound the inclusive part range of this run; with first 4 and three
          // parts, last is 6.
          int last = first + run.Parts.Count - 1;
          int siblingIndex = 0;
          for (j = 0; j < parts.Count; ++j) {
            string part = parts[j];
            if (isString[j]) {
              SeriesData series = run.GetSiblings()[siblingIndex];
              // A string operand is kept only when its series Count falls between first and last;
              // otherwise its summed width is written negated in place of the text.
              if (series.Count >= first && series.Count <= last) {
                AppendText(part);
              }
              else {
                AppendText(AtomValue.FormatNumber(-widths[j]));
              }
              siblingIndex++;
            }
            else {
              AppendText(AtomValue.FormatNumber(-widths[j]));
            }
            AppendText(StringTable.adwg( 1990514570));
          }
          AppendIndentedLine(StringTable.adwg( 1990442066));
          if (run.vrj >= 0) {
            AppendIndentedLine(StringTable.adwg( 1990502309));
          }
        }
        else {
          // A complete run writes the operator text unchanged, wrapped in lines only when vrj is
          // non-negative.
          if (run.vrj >= 0) {
            AppendIndentedLine(string.Format(StringTable.adwg( 1990442034),run.vrj));
          }
          AppendIndentedLine(text);
          if (run.vrj >= 0) {
            AppendIndentedLine(StringTable.adwg( 1990502309));
          }
        }
      }
    }
    if (prefix != null) {
      AppendIndentedLine(StringTable.adwg( 1990502309));
    }
  }

  /// <summary>
  /// Writes the operator between an opening line carrying slotId and the shared closing line;
  /// document and key are not used here.
  /// </summary>
  void WriteSlot(Document3 document, PositionKey key, string text, int slotId) {
    AppendIndentedLine(string.Format(StringTable.adwg( 1990442085),slotId));
    AppendIndentedLine(text);
    AppendIndentedLine(StringTable.adwg( 1990502309));
  }

  void AppendText(string text) {
    current.Append(text);
  }

  /// <summary>
  /// Indents by tzq spaces, one per nesting level; a zero or negative tzq writes none.
  /// </summary>
  void AppendIndentedLine(string text) {
    for (int k = 0; k < tzq; ++k) {
      current.Append(' ');
    }
    current.AppendLine(text);
  }

  /// <summary>
  /// Splits an operand string into literal, hex and number tokens in order, skipping any other
  /// character such as spaces. A token whose end search reports a position before its start stops
  /// the scan with the tokens found so far. Example: (a\)b) &lt;0F&gt; 12.5 yields (a\)b),
  /// &lt;0F&gt; and 12.5.
  /// </summary>
  static List<string> SplitOperands(string text) {
    var result = new List<string>();
    for (int start = 0; start < text.Length; ++start) {
      int end = -1;
      char c = text[start];
      if (c == '(') {
        end = FindStringEnd(start, text);
        if (end < start) {
          break;
        }
      }
      else if (c == '<') {
        end = FindHexEnd(start, text);
        if (end < start) {
          break;
        }
      }
      else if ((c >= '0' && c <= '9') || c == '.' || c == '-') {
        end = FindNumberEnd(start, text);
        if (end < start) {
          break;
        }
      }
      if (end >= 0 && end >= start) {
        result.Add(text.Substring(start, end - start + 1));
        // Moves start to the token's last character; the loop increment then resumes just after
        // it.
        start = end;
      }
    }
    return result;
  }

  /// <summary>
  /// Tracks nesting so (a(b)c) ends at the outer parenthesis, and skips the character after a
  /// backslash so an escaped parenthesis neither opens nor closes. Returns 0 when no closing
  /// parenthesis is found.
  /// </summary>
  static int FindStringEnd(int start, string text) {
    int pos = start + 1;
    int depth = 1;
    while (pos < text.Length) {
      switch (text[pos]) {
        case '(':
          ++depth;
          break;
        case ')':
          --depth;
          if (depth <= 0) {
            return pos;
          }
          break;
        case '\\':
          ++pos;
          break;
      }
      ++pos;
    }
    return 0;
  }

  /// <summary>
  /// Returns the index of the first &gt; after start, or 0 if there is none.
  /// </summary>
  static int FindHexEnd(int start, string text) {
    for (int pos = start + 1; pos < text.Length; ++pos) {
      if (text[pos] == '>') {
        return pos;
      }
    }
    return 0;
  }

  /// <summary>
  /// Scans digits and dots after the first character and returns the index of the last one; a lone
  /// - or . returns start itself, giving a one-character token, and a second minus sign ends the
  /// token.
  /// </summary>
  static int FindNumberEnd(int start, string text) {
    int pos = start + 1;
    while (pos < text.Length) {
      if ((text[pos] < '0' || text[pos] > '9') &&
        text[pos] != '.') {
        break;
      }
      ++pos;
    }
    return pos - 1;
  }

}

/// <summary>
/// Resolves named resources in three tiers: the current ParseContext's resource dictionary, the
/// page's own, then up to c_MaxTraversal ancestor nodes reached through parent links. Ancestor
/// levels are cached in ancestors and entries, and exhausted records that the chain has ended so
/// later lookups stop early.
/// </summary>
internal sealed class FontResolver : ResourceResolver {

  const int c_MaxTraversal = 100;

  ResourceCache<ParseContext> contextCache;
  ResourceCache<Page2> pageCache;
  FontObject2[] ancestors;
  ResourceEntry[] entries;
  bool exhausted;

  public FontResolver(Page2 page) {
    pageCache = new ResourceCache<Page2>(page);
  }

  /// <summary>
  /// The returned state captures the context cache in force before the call so the state-restoring
  /// override can put it back. A new cache is built only when the context differs by reference,
  /// which keeps the loaded dictionary across calls with the same context.
  /// </summary>
  public override ResourceResolver Resolve(ParseContext context, out PendingState state) {
    state = new PendingState(this, contextCache);
    if (context == null) {
      contextCache = null;
    }
    else if (contextCache == null || object.ReferenceEquals(contextCache.GetOwner(), context) == false) {
      contextCache = new ResourceCache<ParseContext>(context);
    }
    return this;
  }

  protected override void __n223c85395ccecfa69fb94ca2(object state) {
    contextCache = (ResourceCache<ParseContext>)state;
  }

  protected override ParseContext ResolveObject(ref Atom atom) {
    return pageCache.TryResolve(ref atom);
  }

  /// <summary>
  /// If the context has a resource dictionary, its answer is final even when the name is absent
  /// there; only a context without one falls through to the page. A page miss, with or without a
  /// page dictionary, continues to the ancestors.
  /// </summary>
  protected override Atom FindAtom(NameToken type, string name, out ResourceName resourceName) {
    bool missing;
    if (contextCache != null) {
      var found = contextCache.LookupAtom(type, name, out resourceName, out missing);
      if (missing == false) {
        return found;
      }
    }
    return pageCache.LookupAtom(type, name, out resourceName, out missing) ?? FindInAncestors(type, name, ref resourceName);
  }

  /// <summary>
  /// Lazily starts at the page's Parent and extends ancestors one level at a time through anqa, up
  /// to c_MaxTraversal levels; filled levels are reused on later calls instead of walking the chain
  /// again.
  /// </summary>
  Atom FindInAncestors(NameToken type, string name, ref ResourceName resourceName) {
    FontObject2 node;
    if (entries == null) {
      if (exhausted) {
        return null;
      }
      node = pageCache.GetOwner().Parent;
      if (node == null) {
        exhausted = true;
        return null;
      }
      ancestors = new FontObject2[c_MaxTraversal];
      ancestors[0] = node;
      entries = new ResourceEntry[c_MaxTraversal];
    }
    for (int i = 0; (i < c_MaxTraversal); ++i) {
      AtomDictionary resources = entries[i].resource;
      if (resources == null) {
        node = ancestors[i];
        if (node == null) {
          if (exhausted) {
            return null;
          }
          // i is at least 1 here because ancestors[0] is set when the arrays are created.
          node = ancestors[i - 1].anqa;
          if (node == null) {
            exhausted = true;
            return null;
          }
          ancestors[i] = node;
        }
        {
          var dict = node.amuj as AtomDictionary;
          // A level's dictionary is read once, while its slot is still zero. When TryResolve
          // returns an object the slot is that object's amud; otherwise the slot is the node's
          // amud and the key records the entry name.
          if (dict != null && entries[i].slot == 0) {
            Atom atom = dict[StringTable.adwg( 1990524530)];
            ParseContext resolved = pageCache.TryResolve(ref atom);
            if (resolved != null) {
              entries[i].slot = resolved.amud;
            }
            else {
              entries[i].slot = node.amud;
              entries[i].key = StringTable.adwg( 1990524530);
            }
            resources = atom as AtomDictionary;
            entries[i].resource = resources;
          }
        }
      }
      // Levels without a resource dictionary are skipped and the search moves to the next
      // ancestor.
      if (resources != null) {
        string typeName = ResourceResolver.ResourceTypeName(type);
        Atom atom = resources[typeName];
        ParseContext resolved = pageCache.TryResolve(ref atom);
        {
          var group = atom as AtomDictionary;
          if (group != null) {
            atom = group[name];
            if (atom != null) {
              // The name is reported by the resolved type group's amud when TryResolve returned an
              // object, else by this level's slot, key and type name.
              if (resolved != null) {
                resourceName = new ResourceName(resolved.amud);
              }
              else {
                resourceName = new ResourceName(entries[i].slot, entries[i].key, typeName);
              }
              return atom;
            }
          }
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Loads one owner's resource dictionary at most once, because loaded is set before the attempt,
  /// so a failed load is not retried.
  /// </summary>
  sealed class ResourceCache<T> where T : ParseContext {
    T owner;
    ResourceEntry entry;
    bool loaded;

    public ResourceCache(T owner) {
      this.owner = owner;
    }
    public T GetOwner() {
      return this.owner;
    }
    public ParseContext TryResolve(ref Atom atom) {
      ReferenceAtom reference;
      return this.owner.nwk.wci(ref atom, out reference);
    }
    /// <summary>
    /// missing is true only when the owner has no resource dictionary; a dictionary lacking the
    /// type group or the name gives missing false, a null result and a ResourceName without a type
    /// name.
    /// </summary>
    public Atom LookupAtom(NameToken type, string name, out ResourceName resourceName, out bool missing) {
      if (entry.resource == null) {
        if (!loaded) {
          loaded = true;
          {
            var dict = this.owner.amuj as AtomDictionary;
            if (dict != null && entry.slot == 0) {
              var atom = dict[StringTable.adwg( 1990524530)];
              var resolved = TryResolve(ref atom);
              if (resolved != null) {
                entry.slot = resolved.amud;
              }
              else {
                entry.slot = this.owner.amud;
                entry.key = StringTable.adwg( 1990524530);
              }
              entry.resource = atom as AtomDictionary;
            }
          }
        }
        if (entry.resource == null) {
          resourceName = new ResourceName(entry.slot, entry.key, null);
          missing = true;
          return null;
        }
      }
      missing = false;
      var typeName = ResourceResolver.ResourceTypeName(type);
      var found = entry.resource[typeName];
      var foundContext = TryResolve(ref found);
      {
        var group = found as AtomDictionary;
        if (group != null) {
          found = group[name];
          if (found != null) {
            if (foundContext != null) {
              resourceName = new ResourceName(foundContext.amud);
            }
            else {
              resourceName = new ResourceName(entry.slot, entry.key, typeName);
            }
            return found;
          }
        }
      }
      resourceName = new ResourceName(entry.slot, entry.key, null);
      return null;
    }
  }

}

/// <summary>
/// Walks the list by index up to the count taken at creation; MoveNext throws
/// InvalidOperationException once the list holds fewer items than that count, while items added
/// later are not visited.
/// </summary>
sealed class ObjectListEnumerator : IEnumerator<ParseContext> {

  AtomResolver2 list;
  int index;
  int count;
  ParseContext current;

  public ObjectListEnumerator(AtomResolver2 source) {
    list = source;
    index = -1;
    count = list.Count;
    current = null;
  }

  void System.IDisposable.Dispose() {}

  public ParseContext Current {
    get {
      return current;
    }
  }

  object IEnumerator.Current {
    get {
      return Current;
    }
  }

  public bool MoveNext() {
    index++;
    current = null;
    if (count > list.Count) {
      throw new InvalidOperationException();
    }
    // index starts at -1, so the first MoveNext reads item 0; past the end current is null.
    if (index < 0 || index >= count) {
      return false;
    }
    current = list[index];
    return true;
  }

  /// <summary>
  /// The count is not refreshed, so a list that grew is still enumerated only up to the original
  /// count.
  /// </summary>
  public void Reset() {
    index = -1;
    current = null;
  }

}

/// <summary>
/// Wraps a LineStyleElement; the public constructor builds a new shape from a fresh atom state,
/// while the internal one wraps this existing annotation.
/// </summary>
sealed class LineAnnotation : Annotation3 {

  LineStyleElement shape;

  public LineAnnotation(Document3 document, PagePoint start, PagePoint end, ChildItem style) : base(document,
    StringTable.adwg( 1990458700)) {
    SetShape(new LineStyleElement(GetAtomState().algq()));
    // The rectangle is the bounding box of the two points, and the coordinates are stored start
    // first as X, Y, X, Y.
    GetShape().spw(new RectangleElement(AtomList.jxz(Rectangle2.vlz(new[] { start, end })), this));
    GetShape().aipl(new[] { start.X, start.Y, end.X, end.Y });
    GetShape().sqo(style.anqn);
  }

  internal LineAnnotation(ElementContextKey key, AtomResolver2 resolver) : base(key,
    resolver) {
    SetShape(new LineStyleElement(this));
  }

  public LineStyleElement GetShape() {
    return shape;
  }

  void SetShape(LineStyleElement value) {
    shape = value;
  }

  /// <summary>
  /// Only text splitting into exactly two pieces on single spaces is applied; other input,
  /// including doubled spaces that produce empty pieces, is ignored.
  /// </summary>
  public void ApplyParts(string text) {
    var parts = text.Split(' ');
    if (parts.Length == 2) {
      GetShape().aipp(parts);
    }
  }

  public void SetName(string name) {
    // The closed flag follows whether a name is given, so null clears it along with the caption.
    GetShape().SetIsClosed(name != null);
    GetShape().SetCaption(name);
  }

  public void SetValueElement(string value) {
    GetShape().SetIsClosed(value != null);
    // The value is wrapped in a TextAtom even when null, after the closed flag is cleared.
    GetShape().afjv(new Element(new TextAtom(value), this));
  }

  public void SetStyleFrom(ChildItem item) {
    GetShape().aipr(item.anqn);
  }

}

/// <summary>
/// Wraps a ChoiceFormField; the public constructor sets its rectangle, a default value from the
/// string table and a caption, and adds an image node only when imageBounds is non-null.
/// </summary>
sealed class TextAnnotation : Annotation3 {

  ChoiceFormField content;

  public TextAnnotation(Document3 document, Rectangle2 bounds, Rectangle2 imageBounds, string caption) : base(document,
    StringTable.adwg( 1990453682)) {
    SetContent(new ChoiceFormField(GetAtomState().algq()));
    GetContent().spw(new RectangleElement(AtomList.jxz(bounds), this));
    GetContent().SetDefaultValue(StringTable.adwg( 1990453711));
    GetContent().SetCaption(caption);
    if (imageBounds != null) {
      // The image is created under the amud of this annotation's new atom state.
      PageImage image = new PageImage(document, imageBounds, GetAtomState().algq().amud);
      GetContent().afjt(image.GetContentNode());
    }
  }

  internal TextAnnotation(ElementContextKey key, AtomResolver2 resolver) : base(key,
    resolver) {
    SetContent(new ChoiceFormField(this));
  }

  public ChoiceFormField GetContent() {
    return content;
  }

  void SetContent(ChoiceFormField value) {
    content = value;
  }

}

internal sealed partial class FormFieldBase : Annotation {

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected RangeCheckElement childOutline;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected FormField childAppearance;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected LayoutElement childExtras;

  static class DefaultStyleHolder {
    public static Element.ElementDefault sharedStyle;
  }

  /// <summary>
  /// Every constructor passes through here, so algc(true) is the default before any other setup.
  /// </summary>
  public FormFieldBase() {
    algc(true);
  }

  /// <summary>
  /// Throws ArgumentException when the atom and context fail validation.
  /// </summary>
  public FormFieldBase(Atom atom, ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(atom, context)) {
      throw new ArgumentException(StringTable.adwg( 1990498551));
    }
  }

  public FormFieldBase(ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(context)) {
      throw new ArgumentException(StringTable.adwg( 1990500139));
    }
  }

  /// <summary>
  /// Immediate repeats the default algc(true), Eventual overrides it with algc(false), and None
  /// keeps the default.
  /// </summary>
  public FormFieldBase(Element element, InitMode mode = InitMode.None) : this() {
    if (mode == InitMode.Immediate) {
      algc(true);
    }
    if (mode == InitMode.Eventual) {
      algc(false);
    }
    __ne206b58d82add01ce440cdd3(element.algm());
  }

  internal override void CollectPropertyNames(List<string> names) {
    base.CollectPropertyNames(names);
    names.AddRange(new string[] { StringTable.adwg( 1990499613) });
  }

  /// <summary>
  /// Base codes take precedence; only names the base reports as NotFound are matched here, and an
  /// unmatched name keeps NotFound.
  /// </summary>
  public override ElementFlags GetPropertyCode(string name) {
    ElementFlags code = base.GetPropertyCode(name);
    if (code != ElementFlags.NotFound) {
      return code;
    }
    if (name == StringTable.adwg( 1990499613)) {
      code = ElementFlags.Dword;
    }
    else if (name == StringTable.adwg( 1990515627)) {
      code = ElementFlags.Dword;
    }
    else if (name == StringTable.adwg( 1990474174)) {
      code = ElementFlags.Dword;
    }
    else if (name == StringTable.adwg( 1990494997)) {
      code = ElementFlags.Array;
    }
    else if (name == StringTable.adwg( 1990496384)) {
      code = ElementFlags.String;
    }
    return code;
  }

  /// <summary>
  /// Writes each property under its name in a fixed order. Failures go to the writer's error method
  /// instead of propagating, and the finally block clears algk and ends the element even when the
  /// first writer call returned false.
  /// </summary>
  public override void Serialize(ElementWriter writer) {
    try {
      if (writer.__n44b977c5a62e178b77d1971d(this) == false) {
        return;
      }
      base.Serialize(writer);
      algk(writer);
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg( 1990499613));
      var kind = GetKind();
      // A null kind writes the writer's null form, and a kind equal to one string-table value
      // writes nothing after its name.
      if (kind == null) {
        writer.__n939bf9a9f8b22deef6899a7c();
      }
      else if (kind != StringTable.adwg( 1990523988)) {
        writer.__nb37deacc37298ade0c624e89(kind);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg( 1990515627));
      GetSubtype();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg( 1990474174));
      var outline = ahlu();
      if (outline != null) {
        outline.__nb9b449f3254bc431ac4e9941(writer);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg( 1990494997));
      var appearance = ahlw();
      if (appearance != null) {
        appearance.Write(writer);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg( 1990496384));
      var extras = ahly();
      if (extras != null) {
        extras.WriteTo(writer);
      }
    }
    catch (Exception ex) {
      writer.__n5af374e949600c2c55db5594(this, ex);
    }
    finally {
      algk(null);
      writer.__nc727bfa483894b81e42e2a03(this);
    }
  }

  public string GetSubtype() {
    return alhh(StringTable.adwg( 1990515627));
  }

  public void SetSubtype(string value) {
    alhi(StringTable.adwg( 1990515627), value);
  }

  public override void Reset() {
    base.Reset();
    childOutline = null;
    childAppearance = null;
    childExtras = null;
  }

}

internal partial class ChoiceFieldBase : Element {

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<ContentElement7> childItems;

  static class ChoiceStyleHolder {
    public static Element.ElementDefault sharedStyle;
  }

  public ChoiceFieldBase() {
    algc(true);
  }

  public ChoiceFieldBase(Atom atom, ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(atom, context)) {
      throw new ArgumentException(StringTable.adwg( 1990498551));
    }
  }

  public ChoiceFieldBase(ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(context)) {
      throw new ArgumentException(StringTable.adwg( 1990500139));
    }
  }

  public ChoiceFieldBase(Element element, InitMode mode = InitMode.None) : this() {
    if (mode == InitMode.Immediate) {
      algc(true);
    }
    if (mode == InitMode.Eventual) {
      algc(false);
    }
    __ne206b58d82add01ce440cdd3(element.algm());
  }

  /// <summary>
  /// Validates a new ContentStream built from context.amul rather than the context itself; the
  /// boolean result is discarded.
  /// </summary>
  protected override void __ne206b58d82add01ce440cdd3(ParseContext context) {
    __nd9102399f31803ef01d79549(new ContentStream(context.amul));
  }

  /// <summary>
  /// Accepts only when base validation passes and algq() is a ContentStream, so the
  /// atom-and-context constructor throws otherwise.
  /// </summary>
  public override bool __nd9102399f31803ef01d79549(Atom atom, ParseContext context) {
    return base.__nd9102399f31803ef01d79549(atom, context) && (algq() is ContentStream);
  }

  /// <summary>
  /// Lookup order is base, then the child element, then this class's own two names.
  /// </summary>
  public override ElementFlags ResolveFlags(string name) {
    ElementFlags flags = base.ResolveFlags(name);
    if (flags != ElementFlags.NotFound) {
      return flags;
    }
    var child = GetChild();
    if (child != null) {
      flags = child.GetFlagsForName(name);
      if (flags != ElementFlags.NotFound) {
        return flags;
      }
    }
    if (name == StringTable.adwg( 1990524616)) {
      flags = ElementFlags.Dword;
    }
    else if (name == StringTable.adwg( 1990499703)) {
      flags = ElementFlags.Object;
    }
    return flags;
  }

  /// <summary>
  /// Same error and finally handling as the form field writer; the child is written when present,
  /// or the null form otherwise.
  /// </summary>
  public override void WriteElement(ElementWriter writer) {
    try {
      if (writer.__n44b977c5a62e178b77d1971d(this) == false) {
        return;
      }
      base.WriteElement(writer);
      algk(writer);
      var child = GetChild();
      if (child != null) {
        child.WriteTo(writer);
      }
      if (child == null) {
        writer.__n939bf9a9f8b22deef6899a7c();
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg( 1990524616));
      var optionName = GetOptionName();
      // The option name is left out when null or equal to one string-table value.
      if (optionName != StringTable.adwg( 1990506439) && optionName != null) {
        writer.__nb37deacc37298ade0c624e89(optionName);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg( 1990499703));
      var items = ahmf();
      if (items != null) {
        int count = items.Count;
        try {
          // childItems.algk is set only around the item loop and cleared in finally even if an
          // item write throws; null items are skipped.
          childItems.algk(algj());
          for (int k = 0; k < count; ++k) {
            var item = items[k];
            if (item != null) {
              item.__nb9b449f3254bc431ac4e9941(writer);
            }
          }
        }
        finally {
          childItems.algk(null);
        }
      }
    }
    catch (Exception ex) {
      writer.__n5af374e949600c2c55db5594(this, ex);
    }
    finally {
      algk(null);
      writer.__nc727bfa483894b81e42e2a03(this);
    }
  }

  public ElementGroup6 GetChild() {
    return alht();
  }

  public string GetOptionName() {
    return alhb(StringTable.adwg( 1990524616));
  }

  public void SetOptionName(string value) {
    alhc(StringTable.adwg( 1990524616), value);
  }

  public override void ResetState() {
    base.ResetState();
    childItems = null;
  }

}

/// <summary>
/// Reports ObjectKind.MANUAL for every instance.
/// </summary>
sealed class ObjectKindProvider : ObjectBase {

  [System.Runtime.CompilerServices.SpecialName]
  public override ObjectKind GetKind() {
    return ObjectKind.MANUAL;
  }

}

/*
 * Automates a Word instance over COM wrappers and also holds several small, unrelated helper
 * types. OfficeSession launches the application and turns off alerts and automation macros. It
 * finds the application window by giving it a fresh GUID caption, then binds itself to the owning
 * process id. OpenSession goes through DocumentHandle.Create, which opens a file under a security
 * guard and retries once with a different third open argument. ProcessLinks turns hyperlinks and
 * ranges into numbered reference slots. The remaining types serialize fills, evaluate comparison
 * operators, write jump records and carry plain data.
 */
#pragma warning disable 1591
#pragma warning disable 168

internal sealed partial class OfficeSession : OptionsHandle, ISettingsStore
{
  // Types
  private sealed partial class DocumentHandle : IScopedSession, System.IDisposable
  {
   // Types
   internal sealed class RangeGroup
   {
    
    // Fields
    public RangeSplitter.SortedRangeList primary;
    /// <summary>
    /// When set, holds every range of primary for the same story type plus the ranges found through
    /// the second collection. The body pass prefers it over primary.
    /// </summary>
    public RangeSplitter.SortedRangeList secondary;
   }
   
   /// <summary>
   /// Sort key for the items that ProcessLinks gathers. Items order by story type, then by start
   /// offset, then by Order, the item's position before sorting. Order breaks ties so that equal
   /// keys keep their gathered order.
   /// </summary>
   internal struct SortEntry : System.IComparable<SortEntry>
   {
    // Types
    internal enum EntryRole
    {
     Body,
     End
    }
    
    // Fields
    public Office.WdStoryType Category;
    /// <summary>
    /// Read from the same range property that ProcessLinks reads as a range's start.
    /// </summary>
    public int Offset;
    public EntryRole Role;
    /// <summary>
    /// Set by the caller after Load, which leaves it untouched.
    /// </summary>
    public int Order;
    
    // Methods
    public void Load(ComObjectWrapper range, EntryRole role)
    {
     // Category and Offset come from the given range. The caller owns the range and disposes it
     // after this call.
     this.Category = (Office.WdStoryType)range.GetProperty(ManifestStrings.ResolveString(-42422154));
     this.Offset = (int)range.GetProperty(ManifestStrings.ResolveString(-42010681));
     this.Role = role;
    }
    /// <summary>
    /// Order is compared last, so two entries only compare equal when both have the same Order.
    /// </summary>
    public int CompareTo(SortEntry other) {
     if (this.Category < other.Category)
      return -1;
     if (this.Category > other.Category)
      return 1;
     int r = this.Offset.CompareTo(other.Offset);
     if (r != 0)
      return r;
     return this.Order.CompareTo(other.Order);
    }
    /// <summary>
    /// Records in rank whether the gathered sequence needs a sort. Rank starts at 0. The first
    /// category rise sets -1 and the first category fall sets -2. A later move in the other
    /// direction sets 1, and so does a backward offset inside one category. For example, categories
    /// 1, 2, 1 give 0, then -1, then 1. Offsets 10 then 5 in one category give 1 at once. A run
    /// whose categories only fall stays at -2.
    /// </summary>
    public void UpdateRank(ref int rank, SortEntry next)
    {
     if (this.Category < next.Category) {
      if (rank != -1)
       rank = ((rank == 0) ? -1 : 1);
     } else if (this.Category > next.Category) {
      if (rank != -2)
       rank = ((rank == 0) ? -2 : 1);
     } else
      if (this.Offset > next.Offset)
       rank = 1;
    }
   }
   
   // Fields
   private ComObjectWrapper document;
   /// <summary>
   /// Supplies the running application and the security guard factory used while opening.
   /// </summary>
   private OfficeSession owner;
   /// <summary>
   /// Set whenever ProcessLinks changes a hyperlink or reports a changed slot.
   /// </summary>
   private bool modified;
   
   // Methods
   public DocumentHandle(OfficeSession owner, string path, string password, int outputIndex, bool retry)
   {
    this.owner = owner;
    // Held outside the try so that the finally block can release it whatever the outcome.
    ComObjectWrapper documents = null;
    NativeSecurity.SecurityGuard guard;
    // Passed as the third argument of the open call. It is TrueValue on a retry or on versions
    // below 15, and FalseValue otherwise.
    object readOnlyFlag = Office.TrueValue;
    if (!retry && OfficeInstallLocator.GetInstallInfo(ProductKind.Word).MajorVersion >= 15)
      readOnlyFlag = Office.FalseValue;
    // pending is true only while the open is in progress. The finally block ends the guard with
    // Abandon when the open failed and with Dispose when it succeeded.
    bool pending = false;
    // Every COM call that opens the file runs between Enter and the end of this guard.
    guard = this.owner.CreateGuard();
    // Network access is enabled on the guard only for UNC paths. A relative or malformed path
    // makes the Uri constructor throw before the guard is entered.
    if ((new System.Uri(path)).IsUnc)
     guard.AllowNetworkAccess(true);
    object name;
    try {
     guard.Enter();
     pending = true;
     // A null collection is turned into a library exception instead of failing on the method call
     // below.
     documents = this.owner.application.GetChild(ManifestStrings.ResolveString(-42422202));
     if (documents == null)
      throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42422186));
     // A null password is replaced by a resolved default string, so the password slot is never
     // null.
     this.document = documents.InvokeMethodWrapped(ManifestStrings.ResolveString(-42017063), new System.Object[] { path, Office.FalseValue, readOnlyFlag, Office.FalseValue, ((password != null) ? password : ManifestStrings.ResolveString(-42186863)), Office.MissingValue(), Office.TrueValue, Office.MissingValue(), Office.MissingValue(), Office.MissingValue(), Office.MissingValue(), Office.MissingValue(),
      Office.FalseValue, Office.MissingValue(), Office.TrueValue, Office.MissingValue() });
     // A null document leaves name null, which is rejected after the finally block.
     name = ((this.document == null) ? (null) : (this.document.GetProperty(ManifestStrings.ResolveString(-42422130))));
     pending = false;
    } catch (System.Exception ex) {
     // Only a failure whose guard error text holds the resolved marker, raised while readOnlyFlag
     // is FalseValue, is wrapped under the message that Create checks before retrying. Every other
     // exception is rethrown unchanged.
     if (guard.GetErrorText().Contains(ManifestStrings.ResolveString(-42030640)) && readOnlyFlag.Equals(Office.FalseValue))
      throw new System.Exception(ManifestStrings.ResolveString(-42422119), ex);
     throw;
    } finally {
     if (pending)
      guard.Abandon();
     else
      guard.Dispose();
     if (documents != null)
      documents.Dispose();
    }
    // An open that returned no document, or a document whose name property is empty, counts as a
    // failure. Any document wrapper is closed before the exception that names the path is thrown.
    if ((name == null) || System.String.IsNullOrEmpty(name.ToString())) {
     if (this.document != null) {
      this.document.Dispose();
      this.document = null;
     }
     throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42422063) + path + ManifestStrings.ResolveString(-42182077));
    }
   }
   
   // Properties
   private bool IsWritable {
    get {
     // False only when the property reads exactly msoTrue. Any other tri-state value counts as
     // writable.
     return !(((Office.MsoTriState)this.document.GetProperty(ManifestStrings.ResolveString(-42421967))).Equals(Office.MsoTriState.msoTrue));
    }
   }
   
   // Methods
   public static DocumentHandle Create(OfficeSession owner, string path, string password, int outputIndex)
   {
    // Tries the open with retry false first. On versions 15 and above, that passes FalseValue as
    // the third open argument.
    DocumentHandle handle = null;
    try {
     handle = new DocumentHandle(owner, path, password, outputIndex, false);
    } catch (System.Exception ex) {
     // Only the wrapped failure from the constructor leads to a second attempt. That attempt runs
     // with retry true, so readOnlyFlag is TrueValue. Any other exception, and any failure of the
     // second attempt, reaches the caller.
     if (ex.Message != ManifestStrings.ResolveString(-42422119))
      throw;
     try {
      handle = new DocumentHandle(owner, path, password, outputIndex, true);
     } catch {
      throw;
     }
    }
    return handle;
   }
   /// <summary>
   /// Null addresses and addresses that ReferenceSlot already recognises as references are never
   /// local. Any other address is local if it contains one resolved marker or starts with another,
   /// ignoring case.
   /// </summary>
   private static bool IsLocalLink(string address) {
    if ((address == null) || ReferenceSlot.IsReference(address))
     return false;
    return ((address.Contains(ManifestStrings.ResolveString(-42421990))) || (address.StartsWith(ManifestStrings.ResolveString(-42422000), System.StringComparison.OrdinalIgnoreCase)));
   }
   /// <summary>
   /// Rejects null and reference addresses, and local ones through IsLocalLink. It also rejects
   /// addresses that contain the first resolved marker but neither of the two exception markers.
   /// </summary>
   private static bool IsRewritableLink(string address) {
    if ((address == null) || ReferenceSlot.IsReference(address))
     return false;
    if
     ((address.Contains(ManifestStrings.ResolveString(-42028225)))
      && !((address.Contains(ManifestStrings.ResolveString(-42421918))) || (address.Contains(ManifestStrings.ResolveString(-42421893)))))
     return false;
    return !IsLocalLink(address);
   }
   private System.Collections.Generic.List<ParsedElement> GetEmbeddedObjects()
   {
    System.Collections.Generic.List<ParsedElement> elements = new System.Collections.Generic.List<ParsedElement>();
    // Walks the same document collection that ProcessLinks uses as its first range source. Only
    // three inline shape types are kept, and shapes for which WordFrameReader returns null are
    // dropped.
    foreach (ComObjectWrapper shape in (this.document.GetChild(ManifestStrings.ResolveString(-42421904))).EnumerateItems()) {
     Office.WdInlineShapeType shapeType = (Office.WdInlineShapeType)shape.GetProperty(ManifestStrings.ResolveString(-42045466));
     if ((shapeType != Office.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject)
      && ((shapeType != Office.WdInlineShapeType.wdInlineShapeOLEControlObject)
       && (shapeType != Office.WdInlineShapeType.wdInlineShapeHorizontalLine)))
      continue;
     ParsedElement element = WordFrameReader.CreateResult(shapeType, shape);
     if (element != null)
      elements.Add(element);
    }
    return elements;
   }
   /// <summary>
   /// Rewrites hyperlinks as reference slots and, unless hyperlinksOnly is set, does the same for
   /// the items of two further document collections. The slots are resolved against each other
   /// before the list is returned. Every COM wrapper taken here is released in the finally block.
   /// Shared ranges are disposed only once.
   /// </summary>
   private IdSequenceList ProcessLinks(bool hyperlinksOnly) {
    ComObjectWrapper range = null;
    int count;
    SortEntry[] entries;
    RangeGroup group;
    ComObjectWrapper temp = null;
    ComObjectWrapper hyperlinks = null;
    ComObjectWrapper[] items = null;
    System.Collections.Generic.SortedList<Office.WdStoryType, RangeGroup> groups = null;
    ComObjectWrapper collection = null;
    ComObjectWrapper bodyCollection = null;
    ComObjectWrapper endCollection = null;
    ComObjectWrapper paragraphs = null;
    ReferenceSlot slot;
    int limit;
    // Both the hyperlink pass and the splitter draw new slots from this list, so slot ids follow
    // the order in which they are created.
    IdSequenceList slots = new IdSequenceList();
    RangeSplitter splitter = default(RangeSplitter);
    splitter.Factory = slots;
    try {
     hyperlinks = this.document.GetChild(ManifestStrings.ResolveString(-42300813));
     foreach (ComObjectWrapper hyperlink in hyperlinks.EnumerateItems()) {
      // Each qualifying hyperlink gets a new slot. The slot's fileName is the address with
      // backslashes turned into forward slashes. Two hyperlink properties are then overwritten,
      // one with the slot's text and one with null.
      string address = RangeSplitter.ReadText(hyperlink);
      if (!IsRewritableLink(address))
       continue;
      ReferenceSlot linkSlot = slots.CreateNext();
      linkSlot.GetAttributes().fileName = address.Replace('\\', '/');
      hyperlink.SetProperty(ManifestStrings.ResolveString(-42300847), linkSlot.ToString());
      hyperlink.SetProperty(ManifestStrings.ResolveString(-42300765), null);
      this.modified = true;
     }
     // Released here and fetched again later, only when a slot has to be reported.
     hyperlinks.Dispose();
     hyperlinks = null;
     if (!hyperlinksOnly) {
      bodyCollection = this.document.GetChild(ManifestStrings.ResolveString(-42421951));
      endCollection = this.document.GetChild(ManifestStrings.ResolveString(-42026131));
      // Negative counts are clamped to 0, so the arrays below are never sized from a negative
      // number.
      int bodyCount = System.Math.Max(0, bodyCollection.GetCount());
      int endCount = System.Math.Max(0, endCollection.GetCount());
      // items and entries run in parallel. Body items fill the first bodyCount slots and end items
      // the rest, so count ends equal to entries.Length.
      items = new ComObjectWrapper[bodyCount + endCount];
      entries = new SortEntry[items.Length];
      int rank = 0;
      count = 0;
      for (int i = 1; i <= bodyCount; i++) {
       items[count] = bodyCollection.ItemAt(i);
       range = items[count].GetChild(ManifestStrings.ResolveString(-42064412));
       entries[count].Load(range, SortEntry.EntryRole.Body);
       entries[count].Order = count;
       // Comparisons stop once rank turns positive, because a sort is then certain.
       if ((rank <= 0) && (count > 0))
        entries[count - 1].UpdateRank(ref rank, entries[count]);
       range.Dispose();
       count++;
      }
      for (int i = 1; i <= endCount; i++) {
       items[count] = endCollection.ItemAt(i);
       range = items[count].GetChild(ManifestStrings.ResolveString(-42032223));
       entries[count].Load(range, SortEntry.EntryRole.End);
       entries[count].Order = count;
       if ((rank <= 0) && (count > 0))
        entries[count - 1].UpdateRank(ref rank, entries[count]);
       range.Dispose();
       count++;
      }
      range = null;
      // Sorts items by the entries keys, over the first count elements only, keeping the two
      // arrays aligned.
      if (rank > 0)
       System.Array.Sort(entries, items, 0, count);
      if (count > 0) {
       // The first collection gives ranges directly. The second reaches each range through a
       // method call on the item and a chain of document children. The second collection is
       // skipped when there were no body items.
       string[] collectionNames = new string[] { ManifestStrings.ResolveString(-42421904), ManifestStrings.ResolveString(-42024209) };
       bool[] useWordRanges = new bool[] { false, true };
       for (int set = 0, setCount = collectionNames.Length; set < setCount; set++) {
        if ((set == 1) && (bodyCount <= 0))
         continue;
        collection = this.document.GetChild(collectionNames[set]);
        int itemCount = collection.GetCount();
        if ((groups == null) && (itemCount > 0))
         groups = new System.Collections.Generic.SortedList<Office.WdStoryType, RangeGroup>();
        for (int i = 1; i <= itemCount; i++) {
         ComObjectWrapper item = collection.ItemAt(i);
         // Only the set whose flag is true in useWordRanges takes the indirect path.
         if ((set >= useWordRanges.Length) || !useWordRanges[set]) {
          range = item.GetChild(ManifestStrings.ResolveString(-42064412));
         } else {
          item.InvokeMethod(ManifestStrings.ResolveString(-42299506));
          temp = this.document.GetChild(ManifestStrings.ResolveString(-42208643));
          range = temp.GetChild(ManifestStrings.ResolveString(-42299493));
          temp.Dispose();
          temp = range.GetChild(ManifestStrings.ResolveString(-42064412));
          range.Dispose();
          range = temp.GetChild(ManifestStrings.ResolveString(-42300912));
          temp.Dispose();
         }
         // Ranges with start >= end are disposed at once and never grouped.
         int start = (int)range.GetProperty(ManifestStrings.ResolveString(-42010681));
         int end = (int)range.GetProperty(ManifestStrings.ResolveString(-42063711));
         if (start < end) {
          Office.WdStoryType storyType = (Office.WdStoryType)range.GetProperty(ManifestStrings.ResolveString(-42422154));
          // groups was created above on the first collection with a positive count, so it exists
          // whenever this line runs.
          if (!groups.TryGetValue(storyType, out group)) {
           group = new RangeGroup();
           groups.Add(storyType, group);
          }
          if (set == 1) {
           // The secondary list starts as a copy of the primary items, so it can hold the same
           // wrappers twice over. The finally block relies on this when it skips wrappers already
           // disposed through primary.
           if (group.secondary == null) {
            group.secondary = new RangeSplitter.SortedRangeList();
            if (group.primary != null)
             group.secondary.Items.AddRange(group.primary.Items);
           }
          } else if (group.primary == null)
           group.primary = new RangeSplitter.SortedRangeList();
          if (set == 1)
           group.secondary.Items.Add(range);
          else
           group.primary.Items.Add(range);
         } else
          range.Dispose();
         item.Dispose();
        }
        collection.Dispose();
       }
       collection = null;
       range = null;
       temp = null;
      }
      System.Text.StringBuilder text = null;
      // Visits the items in sorted order and splits each item's range into a slot, using the
      // ranges grouped for its story type.
      for (int index = 0; index < count; index++) {
       ComObjectWrapper item = items[index];
       switch (entries[index].Role) {
       case SortEntry.EntryRole.Body:
        range = item.GetChild(ManifestStrings.ResolveString(-42064412));
        // limit caps the split at the distance to the next entry in the same story type. For
        // example, offsets 100 and 250 give a limit of 150. The last entry, or one followed by
        // another story type, has no cap.
        limit = int.MaxValue;
        if (((index + 1) < entries.Length) && (entries[index + 1].Category == entries[index].Category))
         limit = (entries[index + 1].Offset - entries[index].Offset);
        if (groups != null) {
         groups.TryGetValue(entries[index].Category, out group);
         RangeSplitter.SortedRangeList ranges;
         // Body items prefer the secondary list when one exists for their story type. A missing
         // group clears the splitter's entries.
         if (group == null)
          ranges = null;
         else
          ranges = ((group.secondary == null) ? (group.primary) : (group.secondary));
         splitter.Entries = ranges;
        }
        // A null slot means nothing was split, so the item is left unmarked.
        slot = splitter.SplitRange(range, false, limit, ReferenceSlot.ReferenceField.TableOfContents);
        if (slot != null) {
         slot.GetAttributes().filePath = (string)item.GetProperty(ManifestStrings.ResolveString(-42008641));
         // Fetched lazily because the hyperlink collection was released after the first pass.
         if (hyperlinks == null)
          hyperlinks = this.document.GetChild(ManifestStrings.ResolveString(-42300813));
         splitter.ReportChange(hyperlinks, slot);
         this.modified = true;
        }
        // Frees the ranges the split produced before the next item reuses the splitter.
        splitter.ReleaseRanges();
        range.Dispose();
        break;
       case SortEntry.EntryRole.End:
        range = item.GetChild(ManifestStrings.ResolveString(-42032223));
        limit = int.MaxValue;
        if (((index + 1) < entries.Length) && (entries[index + 1].Category == entries[index].Category))
         limit = (entries[index + 1].Offset - entries[index].Offset);
        if (groups != null) {
         groups.TryGetValue(entries[index].Category, out group);
         // End items use only the primary list of their story type, even when a secondary list
         // exists.
         splitter.Entries = ((group == null) ? (null) : (group.primary));
        }
        slot = splitter.SplitRange(range, false, limit, ReferenceSlot.ReferenceField.Illustrations);
        if (slot != null) {
         // Fills the slot's metadata from two item properties and a label. The label is the text
         // of every paragraph in the item's range, joined with no separator.
         slot.GetAttributes().metadata = new FileEntryInfo();
         slot.GetAttributes().metadata.Name = (string)item.GetProperty(ManifestStrings.ResolveString(-42010803));
         slot.GetAttributes().metadata.Modified = (System.DateTime)item.GetProperty(ManifestStrings.ResolveString(-42042809));
         // One builder is reused across end items and cleared before each label.
         if (text == null)
          text = new System.Text.StringBuilder();
         else
          text.Clear();
         temp = item.GetChild(ManifestStrings.ResolveString(-42064412));
         paragraphs = temp.GetChild(ManifestStrings.ResolveString(-42421935));
         temp.Dispose();
         foreach (ComObjectWrapper paragraph in paragraphs.EnumerateItems()) {
          temp = paragraph.GetChild(ManifestStrings.ResolveString(-42064412));
          text.Append((temp.GetProperty(ManifestStrings.ResolveString(-42022451))).ToString());
          temp.Dispose();
         }
         paragraphs.Dispose();
         slot.GetAttributes().metadata.Label = text.ToString();
         if (hyperlinks == null)
          hyperlinks = this.document.GetChild(ManifestStrings.ResolveString(-42300813));
         splitter.ReportChange(hyperlinks, slot);
         this.modified = true;
        }
        break;
       }
      }
      range = null;
     }
    } finally {
     // Runs whether the method finished or threw, so partly built groups and arrays are still
     // released.
     splitter.ReleaseRanges();
     if (groups != null) {
      for (int i = 0; i < groups.Count; i++) {
       group = groups.Values[i];
       int rangeCount = ((group.primary == null) ? (0) : (group.primary.Items.Count));
       for (int j = 0; j < rangeCount; j++)
        group.primary.Items[j].Dispose();
       rangeCount = ((group.secondary == null) ? (0) : (group.secondary.Items.Count));
       for (int j = 0; j < rangeCount; j++) {
        // A secondary wrapper is skipped when it also sits in primary, so each wrapper is disposed
        // once.
        if ((group.primary == null) || !group.primary.Items.Contains(group.secondary.Items[j]))
         group.secondary.Items[j].Dispose();
       }
      }
     }
     if (items != null) {
      for (int i = 0; i < items.Length; i++) {
       if (items[i] != null)
        items[i].Dispose();
      }
     }
     if (collection != null)
      collection.Dispose();
     if (endCollection != null)
      endCollection.Dispose();
     if (bodyCollection != null)
      bodyCollection.Dispose();
     if (hyperlinks != null)
      hyperlinks.Dispose();
     if (range != null)
      range.Dispose();
     if (temp != null)
      temp.Dispose();
     if (paragraphs != null)
      paragraphs.Dispose();
    }
    // Resolution runs after every slot exists, so a slot can refer to one created after it.
    foreach (ReferenceSlot entry in slots)
     entry.Resolve(slots);
    return slots;
   }
   /// <summary>
   /// Closes the document with FalseValue as the first argument, so no save is requested, and
   /// releases its wrapper.
   /// </summary>
   public void Dispose()
   {
    if (this.document != null) {
     // The document is closed with FalseValue as the first argument and its wrapper is
     // released. A second call does nothing.
     this.document.InvokeMethod(ManifestStrings.ResolveString(-42187646), new System.Object[] { Office.FalseValue, Office.MissingValue(), Office.MissingValue() });
     this.document.Dispose();
     this.document = null;
    }
   }
  }
  
  
  // Fields
  private ComObjectWrapper application;
  /// <summary>
  /// Found through the GUID caption in the constructor and passed to every security guard this
  /// session creates.
  /// </summary>
  private System.IntPtr windowHandle;
  
  // Methods
  public OfficeSession(ParserOptions options) : base (options)
  {
   // Starts the application and receives its root automation object. The three properties that
   // follow turn alerts off, set visibility from the source options and set a third flag to true.
   this.application = new RunningInstanceLauncher(ManifestStrings.ResolveString(-42420612), ProductKind.Word, OfficeInstallLocator.GetInstallInfo(ProductKind.Word).GetExecutablePath(), options).Launch();
   this.application.SetProperty(ManifestStrings.ResolveString(-42187546), Office.WdAlertLevel.wdAlertsNone);
   this.application.SetProperty(ManifestStrings.ResolveString(-42187574), this.GetSource().IsVisible());
   this.application.SetProperty(ManifestStrings.ResolveString(-42187580), true);
   // Automation security is forced off before any document is opened.
   this.CommitChanges();
   // A new GUID as caption lets FindWindowByCaption pick out this instance's window among others
   // that are running.
   System.String caption = System.Guid.NewGuid().ToString();
   this.application.SetProperty(ManifestStrings.ResolveString(-42019059), caption);
   this.windowHandle = NativeSecurity.FindWindowByCaption(caption);
   if (this.windowHandle == System.IntPtr.Zero)
    throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42207067));
   // The window's owning process id becomes this handle. A zero id, like a zero window handle,
   // ends the constructor with an exception.
   uint processId = 0;
   ExcelNativeMethods.GetWindowThreadProcessId(this.windowHandle, out processId);
   if (processId == 0)
    throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42187416));
   this.SetHandle((int)processId);
   NativeSecurity.FinishLaunch(ProductKind.Word);
  }
  [System.Runtime.CompilerServices.SpecialName]
  public System.Object GetState() {
    return this;
  }
  /// <summary>
  /// Lowers automation security to its low level. CommitChanges sets it back to force-disable.
  /// </summary>
  public void Reset() {
    this.application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityLow);
  }
  public void CommitChanges() {
    this.application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityForceDisable);
  }
  /// <summary>
  /// outputIndex is passed through to DocumentHandle unchanged.
  /// </summary>
  public IScopedSession OpenSession(string uri, string password, int outputIndex) {
    return DocumentHandle.Create(this, uri, password, outputIndex);
  }
  /// <summary>
  /// Quits the application with FalseValue as the first argument and drops the wrapper. Later calls
  /// do nothing.
  /// </summary>
  public void Shutdown() {
    if (this.application != null) {
     this.application.InvokeMethod(ManifestStrings.ResolveString(-42187349), new System.Object[] { Office.FalseValue, Office.MissingValue(), Office.MissingValue() });
     this.application.Dispose();
     this.application = null;
    }
  }
  /// <summary>
  /// True while the collection used for opening documents holds at least one item.
  /// </summary>
  public bool IsCommitted() {
    return this.application.GetChild(ManifestStrings.ResolveString(-42422202)).GetCount() > 0;
  }
  /// <summary>
  /// Each guard is bound to Word and to the window found at launch.
  /// </summary>
  private NativeSecurity.SecurityGuard CreateGuard() {
    return this.CreateSession(ProductKind.Word, this.windowHandle);
  }
  /// <summary>
  /// Matches the extension against nine resolved strings, ignoring case. A null extension throws.
  /// </summary>
  public static bool IsSupportedExtension(string extension) {
    return ((extension.Equals(ManifestStrings.ResolveString(-42420665), System.StringComparison.OrdinalIgnoreCase))
     || ((extension.Equals(ManifestStrings.ResolveString(-42420653), System.StringComparison.OrdinalIgnoreCase))
      || ((extension.Equals(ManifestStrings.ResolveString(-42420561), System.StringComparison.OrdinalIgnoreCase))
       || ((extension.Equals(ManifestStrings.ResolveString(-42420549), System.StringComparison.OrdinalIgnoreCase))
        || ((extension.Equals(ManifestStrings.ResolveString(-42420553), System.StringComparison.OrdinalIgnoreCase))
         || ((extension.Equals(ManifestStrings.ResolveString(-42420606), System.StringComparison.OrdinalIgnoreCase))
          || ((extension.Equals(ManifestStrings.ResolveString(-42420583), System.StringComparison.OrdinalIgnoreCase))
           || ((extension.Equals(ManifestStrings.ResolveString(-42420588), System.StringComparison.OrdinalIgnoreCase))
            || (extension.Equals(ManifestStrings.ResolveString(-42420509), System.StringComparison.OrdinalIgnoreCase))))))))));
  }
}

internal sealed class DocumentInfo
{
  // Fields
  public int index;
  /// <summary>
  /// The string fields start empty rather than null, so readers need not check for null.
  /// </summary>
  public SharedFileCache.SharedInfo status;
  public string title = string.Empty;
  public string author = string.Empty;
  public string company = string.Empty;
  public string category = string.Empty;
}

internal class ItemData
{
  // Fields
  public string fileName;
  public string filePath;
  public FileEntryInfo metadata;
  public EntryInfo2 style;
  public FlaggedText layout;
  public Annotation comment;
}

internal class ContextBase
{
  // Fields
  public ExportBase owner;
  /// <summary>
  /// Not set by the constructor. Only owner is assigned there.
  /// </summary>
  public VisionClient context;
  
  // Methods
  public ContextBase(ExportBase owner)
  {
   this.owner = owner;
  }
  /// <summary>
  /// Does nothing here. Derived contexts override it.
  /// </summary>
  public virtual void Finish() {
  }
}

/// <summary>
/// Describes one fill and writes it to a packed bit stream. WriteRecord and WriteGradient return
/// the number of bytes written, and GetHeaderSize gives 2 or 3 depending on the colors used.
/// </summary>
internal sealed class FillDescriptor
{
  // Types
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  private struct GradientStop
  {
   /// <summary>
   /// Per-stop alpha and color. They are read only for the first GetRecordCount stops of the
   /// gradient.
   /// </summary>
   public byte alpha;
   public Color32 color;
  }
  
  // Fields
  private PaintKind kind;
  private Color32 color;
  private AffineMatrix3 transform;
  private GradientState gradient;
  private GradientStop[] stops;
  private FixedPoint focalPoint;
  private CompactId patternRef;
  
  // Methods
  public FillDescriptor()
  {
   // A new descriptor starts as black with the default kind.
   this.color = Color32.Black();
  }
  public PaintKind GetFillKind() {
   return this.kind;
  }
  public void SetFillKind(PaintKind value) {
   this.kind = value;
  }
  public Color32 GetFillColor() {
   return this.color;
  }
  public void SetFillColor(Color32 value) {
   this.color = value;
  }
  public AffineMatrix3 GetTransform() {
   return this.transform;
  }
  public void SetTransform(AffineMatrix3 value) {
   this.transform = value;
  }
  public GradientState GetStops() {
   return this.gradient;
  }
  /// <summary>
  /// Allocates the 15-slot stop array once, only when records exist and the kind is already a
  /// gradient. SetFillKind therefore has to come first. Later calls keep the existing array.
  /// </summary>
  public void SetStops(GradientState value) {
   this.gradient = value;
   if (value.GetRecordCount() > 0 && this.stops == null) {
    if (this.kind == PaintKind.LinearGradient || this.kind == PaintKind.RadialGradient || this.kind == PaintKind.FocalGradient)
     this.stops = new GradientStop[15];
   }
  }
  public FixedPoint GetFocalPoint() {
   return this.focalPoint;
  }
  public void SetFocalPoint(FixedPoint value) {
   this.focalPoint = value;
  }
  public CompactId GetPatternRef() {
   return this.patternRef;
  }
  public void SetPatternRef(CompactId value) {
   this.patternRef = value;
  }
  public byte GetStopAlpha(int index) {
   return this.stops[index].alpha;
  }
  public void SetStopAlpha(int index, byte value) {
   this.stops[index].alpha = value;
  }
  public Color32 GetStopColor(int index) {
   return this.stops[index].color;
  }
  public void SetStopColor(int index, Color32 value) {
   this.stops[index].color = value;
  }
  public int GetHeaderSize() {
   switch (this.kind) {
   case PaintKind.Solid:
    // For solid fills, the header is 2 when the color's R channel is 255 and 3 otherwise.
    // Gradients return 3 as soon as any used stop has R below 255. Every other kind returns 2.
    if (this.color.R >= 255)
     return 2;
    return 3;
   case PaintKind.LinearGradient:
   case PaintKind.RadialGradient:
   case PaintKind.FocalGradient:
    for (int i = 0, count = this.gradient.GetRecordCount(); i < count; i++) {
     if (this.stops[i].color.R < 255)
      return 3;
    }
    break;
   }
   return 2;
  }
  /// <summary>
  /// Each case writes the kind byte first and counts it in the returned size. Unknown kinds write 0
  /// followed by black.
  /// </summary>
  public uint WriteRecord(PackedBitWriter writer, int version, ref AffineMap map) {
   switch (this.kind) {
   case PaintKind.Solid:
    writer.WriteByte((byte)this.kind);
    return 1u + LayerStack.WriteElementRef(writer, version, this.color);
   case PaintKind.LinearGradient:
   case PaintKind.RadialGradient:
    writer.WriteByte((byte)this.kind);
    return 1u + this.WriteGradient(writer, version, ref map);
   // The focal point is written as 16 bits after the gradient. That makes 3, the kind byte plus
   // two bytes, on top of the gradient size.
   case PaintKind.FocalGradient:
    writer.WriteByte((byte)this.kind);
    uint size = this.WriteGradient(writer, version, ref map);
    writer.WriteInt16(this.focalPoint.Raw);
    return 3u + size;
   // Bitmap kinds write the kind byte and a 16-bit pattern kind, which accounts for the 3. The
   // fill transform, mapped through map, follows in compact form.
   case PaintKind.AntiAliasedBitmapTile:
   case PaintKind.AntiAliasedBitmap:
   case PaintKind.AliasedBitmapTile:
   case PaintKind.AliasedBitmap:
    writer.WriteByte((byte)this.kind);
    writer.WriteUInt16(this.patternRef.GetKind());
    TransformState state;
    map.Transform(this.transform, out state);
    return 3u + writer.WriteCompact(ref state);
   }
   writer.WriteByte(0);
   return 1u + LayerStack.WriteElementRef(writer, version, Color32.Black());
  }
  private uint WriteGradient(PackedBitWriter writer, int version, ref AffineMap map) {
   TransformState state;
   map.Transform(this.transform, out state);
   uint size = writer.WriteCompact(ref state);
   writer.WriteByte(this.gradient.ToByte());
   for (int i = 0, count = this.gradient.GetRecordCount(); i < count; i++) {
    writer.WriteByte(this.stops[i].alpha);
    size += 1u + LayerStack.WriteElementRef(writer, version, this.stops[i].color);
   }
   // The 1 covers the gradient byte. For example, a 5-byte transform and two stops whose color
   // references take 4 bytes each give 5 + 5 + 5 + 1 = 16. A linear fill with that gradient
   // returns 17.
   return 1u + size;
  }
}

internal sealed class LessThanOperator : Operation
{
  // Methods
  public override string ToString() {
   return ManifestStrings.ResolveString(-42062848);
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override OperatorKind Kind() {
   return OperatorKind.Less2;
  }
  public override Expression2 Accept(Evaluator2 evaluator) {
   Expression2.PrimitiveValue left, right;
   // Both operands are popped as numbers. A non-null error is returned, after NullToUndefined, in
   // place of a comparison result.
   Expression2 error = evaluator.PopTwoFieldsWithMode(out left, out right, ValueKind2.Number, ManifestStrings.ResolveString(-42053623));
   if (error != null)
    return evaluator.NullToUndefined(error);
   return CompareValues(evaluator, left, right);
  }
  public static Expression2 CompareValues(Evaluator2 evaluator, Expression2.PrimitiveValue left, Expression2.PrimitiveValue right) {
   // Two strings compare ordinally, so "B" < "a" is true. Mixed operands compare as numbers.
   if (left is Expression2.StringValue && right is Expression2.StringValue)
    return evaluator.PushBool(string.CompareOrdinal(left.GetText(evaluator.GetEnvironment()), right.GetText(evaluator.GetEnvironment())) < 0);
   double leftNumber = left.GetNumber(evaluator.GetEnvironment());
   double rightNumber = right.GetNumber(evaluator.GetEnvironment());
   if (leftNumber < rightNumber)
    return evaluator.PushBool(true);
   if (leftNumber >= rightNumber)
    return evaluator.PushBool(false);
   // Reached only when neither test holds, which happens when either number is NaN. The result is
   // then null rather than a boolean.
   return evaluator.PushNull();
  }
}

/// <summary>
/// Writes a jump element. It uses the long form, with both halves, when low is nonzero, and the
/// short form with only high otherwise.
/// </summary>
internal sealed class JumpRecord : ValueResolver
{
  // Types
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  internal struct ShortPair
  {
   /// <summary>
   /// A zero low selects the short jump form.
   /// </summary>
   public ushort low;
   public ushort high;
   
   public ShortPair(ushort low, ushort high)
   {
    this.low = low;
    this.high = high;
   }
  }
  
  // Fields
  public ShortPair segment;
  
  // Methods
  public override uint Evaluate(PackedBitWriter writer, ItemSequence items) {
   if (this.segment.low != 0) {
    writer.WriteInt16WithOperand(4u, ElementKind2.Jump);
    writer.WriteUInt16(this.segment.low);
   } else
    writer.WriteInt16WithOperand(2u, ElementKind2.ShortJump);
   writer.WriteUInt16(this.segment.high);
   // Byte counts: a 2-byte header plus high makes 4. The long form adds low for 6.
   if (this.segment.low == 0)
    return 4u;
   return 6u;
  }
}

internal sealed class GreaterThanOperator : Operation
{
  // Methods
  public override string ToString() {
   return ManifestStrings.ResolveString(-42061893);
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override OperatorKind Kind() {
   return OperatorKind.Greater;
  }
  public override Expression2 Accept(Evaluator2 evaluator) {
   Expression2.PrimitiveValue left, right;
   Expression2 error = evaluator.PopTwoFieldsWithMode(out left, out right, ValueKind2.Number, ManifestStrings.ResolveString(-42053631));
   if (error != null)
    return evaluator.NullToUndefined(error);
   // a > b is evaluated as b < a, so the string, number and NaN rules of CompareValues apply
   // unchanged.
   return LessThanOperator.CompareValues(evaluator, right, left);
  }
}

internal sealed class CellOptions
{
  // Fields
  private int level;
  private bool isHidden;
  private bool isLocked;
  private bool isReadOnly;
  private bool isVisible;
  private ImageColor state;
  
  // Methods
  internal CellOptions(int level, bool isHidden, bool isLocked, bool isReadOnly, bool isVisible, ImageColor state)
  {
   // Every value is fixed here, because the setters are private.
   SetLevel(level);
   SetIsHidden(isHidden);
   SetIsLocked(isLocked);
   SetIsReadOnly(isReadOnly);
   SetIsVisible(isVisible);
   SetState(state);
  }
  public int GetLevel() {
   return this.level;
  }
  private void SetLevel(int value) {
   this.level = value;
  }
  public bool GetIsHidden() {
   return this.isHidden;
  }
  private void SetIsHidden(bool value) {
   this.isHidden = value;
  }
  public bool GetIsLocked() {
   return this.isLocked;
  }
  private void SetIsLocked(bool value) {
   this.isLocked = value;
  }
  public bool GetIsReadOnly() {
   return this.isReadOnly;
  }
  private void SetIsReadOnly(bool value) {
   this.isReadOnly = value;
  }
  public bool GetIsVisible() {
   return this.isVisible;
  }
  private void SetIsVisible(bool value) {
   this.isVisible = value;
  }
  public ImageColor GetState() {
   return this.state;
  }
  private void SetState(ImageColor value) {
   this.state = value;
  }
}

internal abstract class XmlElement2
{
  // Fields
  private string label;
  private RectElementBase shape;
  /// <summary>
  /// Defaults to 1.
  /// </summary>
  private double scale = 1d;
  
  // Methods
  public abstract void WriteElement(XpsResourceCache cache, System.Xml.XmlWriter writer);
  protected XmlElement2()
  {
  }
  protected void WriteLabel(XpsResourceCache cache, System.Xml.XmlWriter writer) {
   // The attribute is written with a null namespace, and only when a label is set.
   if (GetLabel() != null)
    writer.WriteAttributeString(ManifestStrings.ResolveString(-42041456), ManifestStrings.ResolveString(-42186202), null, GetLabel());
  }
  protected static void WriteHeader(System.Xml.XmlWriter writer) {
  }
  public string GetLabel() {
   return this.label;
  }
  public void SetLabel(string value) {
   this.label = value;
  }
  public double GetScale() {
   return this.scale;
  }
  public void SetScale(double value) {
   this.scale = value;
  }
  public RectElementBase GetShape() {
   return this.shape;
  }
  public void SetShape(RectElementBase value) {
   this.shape = value;
  }
}

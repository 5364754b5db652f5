/*
 * Renders HTML, given as a URL or as content, into a separate PDF through one of two engine
 * session pools, cleans that PDF, and places its pages into the main Document2. Placement either
 * lays the pages out through an EvaluationContext or, in print layout, registers the main
 * document's own pages. Each rendered source becomes a PageEntry indexed by every page id it
 * produced, and RegisterPDF turns its link annotations into JumpLink and UriLink records. Call
 * RenderPage or LoadContent first, then AdvancePage while HasMorePages holds, and ResolveLinks
 * once every source is placed, because it rewires link annotations across all entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class PageRenderer : IDisposable
{
  /// <summary>
  /// Target document that rendered pages are placed into; disposed by Dispose only when
  /// attachMainPDFToGroup is true.
  /// </summary>
  private Document2 mainPDF;
  private bool attachMainPDFToGroup;
  /// <summary>
  /// Entries in registration order; ResolveLinks walks this list, and RenderPage uses its count as
  /// the id for a new entry's key. In print layout the same entry is added once per page.
  /// </summary>
  private List<PageRenderer.PageEntry> loadedPdfFiles;
  /// <summary>
  /// Maps each page id returned by a layout pass (or a main-document page id in print layout) to
  /// the entry that produced it; several ids can share one entry.
  /// </summary>
  private Dictionary<int, PageRenderer.PageEntry> loadedPages;
  /// <summary>
  /// Maps an annotation's object id to the entry it came from, filled by RegisterPDF only when
  /// LiveHyperlinks2 is on, and read by ResolveLinks for destination-name links.
  /// </summary>
  private Dictionary<int, PageRenderer.PageEntry> renderedPages;
  /// <summary>
  /// Lower-cased key of entry url, separator and anchor target, mapped to the page where that
  /// anchor was first seen; later duplicates do not overwrite it.
  /// </summary>
  private Dictionary<string, PageRenderer.PageBinding> linksByUrl;
  public bool UsePrintLayout = false;
  /// <summary>
  /// Static cache from PostScript font name to a symbolic classification, shared by every instance
  /// and only touched under a lock on itself.
  /// </summary>
  private static Dictionary<string, PageRenderer.FontFlag> _fontTextRenderMap = new Dictionary<string, PageRenderer.FontFlag>();

  public PageRenderer(Document2 _mainPDF, bool _attachMainPDFToGroup)
  {
    // Neither collection is populated here; the renderer starts empty and grows through RenderPage
    // and AdvancePage.
    this.mainPDF = _mainPDF;
    this.attachMainPDFToGroup = _attachMainPDFToGroup;
    this.loadedPdfFiles = new List<PageRenderer.PageEntry>();
    this.loadedPages = new Dictionary<int, PageRenderer.PageEntry>();
    this.renderedPages = new Dictionary<int, PageRenderer.PageEntry>();
    this.linksByUrl = new Dictionary<string, PageRenderer.PageBinding>();
  }

  public void Dispose()
  {
    // An entry registered for several page ids is disposed once per id; PageEntry.Dispose nulls
    // its document and layout, so repeat calls do nothing more.
    if (this.loadedPages != null && this.loadedPages.Count > 0)
    {
      foreach (KeyValuePair<int, PageRenderer.PageEntry> loadedPage in this.loadedPages)
      {
        if (loadedPage.Value != null)
          loadedPage.Value.Dispose();
      }
      this.loadedPages.Clear();
    }
    // Entries created in print layout wrap mainPDF without owning it, so the main document is
    // released only through this flag.
    if (!this.attachMainPDFToGroup || this.mainPDF == null)
      return;
    this.mainPDF.Dispose();
    this.mainPDF = null;
  }

  /// <summary>
  /// The url argument is treated as HTML content here, not as an address. It is either written to a
  /// temp file or embedded as base64, then passed on to RenderPage.
  /// </summary>
  public int LoadContent(string url, int requiredDPI)
  {
    HtmlEngine engine = this.mainPDF.HtmlOptionsProperty.Engine;
    // The default engine value and Gecko are rejected before any work is done; RenderPage repeats
    // the same check inside its retry loop.
    if (engine == default(HtmlEngine) || engine == HtmlEngine.Gecko)
      throw new Exception(ManifestStrings.ResolveString(-42174659));
    if (this.mainPDF.HtmlOptionsProperty.Engine == HtmlEngine.WebKit)
    {
      // The temp file is deleted in the finally block whether rendering succeeds or throws, so it
      // only has to exist for the duration of RenderPage.
      string path = ConversionSession.WriteTempFile(url);
      try
      {
        return this.RenderPage(ManifestStrings.ResolveString(-42176188) + path, requiredDPI);
      }
      finally
      {
        TempFile.DeleteFile(path);
      }
    }
    else
    {
      // Content goes in as base64 of its UTF-8 bytes, so any characters in the HTML survive being
      // appended to the prefix string.
      string s = Convert.ToBase64String(Encoding.UTF8.GetBytes(url));
      return this.RenderPage(ManifestStrings.ResolveString(-42174691) + s, requiredDPI);
    }
  }

  /// <summary>
  /// Converts a URL through the configured engine, loads the resulting PDF into a new PageEntry,
  /// cleans it, and places its first page or pages into mainPDF. It returns the placed page id, the
  /// main root catalog id in print layout, or 0 when the layout pass placed nothing.
  /// </summary>
  public int RenderPage(string url, int requiredDPI)
  {
    DocumentInfo imageResult1 = null;
    PageRenderer.PageEntry loadedPdf1 = null;
    try
    {
      HtmlConverterSettings settings = this.mainPDF.HtmlOptionsProperty;
      // Input without the prefix is normalized through UriBuilder, which adds a scheme when none
      // is given, so AbsoluteUri is always a full address.
      if (!url.StartsWith(ManifestStrings.ResolveString(-42174648)))
        url = new UriBuilder(url).Uri.AbsoluteUri;
      // ratio = requiredDPI / draw width, or 1.0 when requiredDPI is 0. A zero width with a
      // nonzero DPI gives infinity and is rejected below.
      double ratio = requiredDPI != 0 ? requiredDPI / this.mainPDF.DrawRectangle.Width : 1.0;
      if (double.IsInfinity(ratio) || double.IsNaN(ratio))
        throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42174627));
      // Example: UsePrintLayout off, requiredDPI 0, draw width 100 gives ratio 1.0, scale 264.5835
      // and filledWidth 26458.35.
      double scale = this.UsePrintLayout ? 352.778 : ratio * 264.5835;
      double filledWidth = this.mainPDF.DrawRectangle.Width * scale;
      double filledHeight = this.mainPDF.DrawRectangle.Height * scale;
      // The negated comparisons also reject NaN. The upper bound equals int.MaxValue, so the size
      // can be handed on as a 32-bit value.
      if (!(filledWidth > 0.0) || !(filledWidth <= 2.147483647E+09))
        throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42174567));
      if (!(filledHeight > 0.0) || !(filledHeight <= 2.147483647E+09))
        throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42174525));
      HtmlToPdfConverter.ConversionResult result = default(HtmlToPdfConverter.ConversionResult);
      int num1 = settings.RetryCount3;
      // Makes RetryCount3 + 1 attempts in total; the attempt index is compared with RetryCount3 to
      // decide whether a failure is rethrown.
      for (int num2 = 0; num2 < num1 + 1; ++num2)
      {
        string logFile = null;
        ConversionSession session = null;
        LeaseHandle lease = null;
        try
        {
          try
          {
            if (settings.Engine == default(HtmlEngine) || settings.Engine == HtmlEngine.Gecko)
              throw new Exception(ManifestStrings.ResolveString(-42174659));
            if (settings.Engine == HtmlEngine.WebKit)
            {
              // WebKit path: a pooled native session converts the URL directly, and no log file is
              // involved.
              session = NativeSessionPool.Instance.Acquire(settings.Options, requiredDPI, settings.GetEngineSettings());
              imageResult1 = session.Convert(url, filledWidth, filledHeight);
            }
            else
            {
              lease = CodecSessionPool.Instance.AcquireSession(settings.Options, settings.GetEngineSettings());
              // The output path is created before converting so the finally block can read and
              // delete the log it points to.
              logFile = lease.GetLease().CreateOutputFilePath();
              result = lease.GetLease().ConvertHtml(url, settings.Options, requiredDPI, settings.GetEngineSettings(), filledWidth, filledHeight, this.UsePrintLayout, scale);
              // An aborted conversion leaves the loop at once without retrying; the abort is
              // turned into an exception after the loop.
              if (result.IsAborted())
                break;
              imageResult1 = result.Response;
            }
            // Keeps the settings object reachable until the conversion call has returned.
            GC.KeepAlive(settings);
            break;
          }
          catch
          {
            if (lease != null)
              CodecSessionPool.Instance.Invalidate(lease);
            if (num2 == num1)
              throw;
            // Each failure before the last one waits 50 ms before the next attempt.
            Thread.Sleep(50);
          }
        }
        finally
        {
          if (session != null)
            session.Dispose();
          if (lease != null)
            lease.Dispose();
          // The engine handle is cleared on every attempt, then refilled from the response status
          // when one exists. Otherwise it falls back to reading the log file into the access log.
          settings.GetEngineHandle().Name = string.Empty;
          settings.GetEngineHandle().Context = null;
          if (imageResult1 != null && imageResult1.status != null)
          {
            settings.GetEngineHandle().Name = imageResult1.status.Contents;
            settings.GetEngineHandle().Context = imageResult1.status;
          }
          else if (logFile != null && File.Exists(logFile))
          {
            settings.FireShield.AccessLog = File.ReadAllText(logFile);
            TempFile.DeleteFile(logFile);
          }
        }
      }
      if (result.IsAborted())
        throw new Exception(result.ErrorMessage);
      // With WebKit and access mode Error, any non-blank access log turns into an exception before
      // the PDF is loaded.
      if (settings.Engine == HtmlEngine.WebKit && settings.FireShield.AccessMode == FileAccessSettings.FileAccessMode.Error && !string.IsNullOrWhiteSpace(settings.FireShield.AccessLog))
        throw new Exception(ManifestStrings.ResolveString(-42175478) + settings.FireShield.AccessLog);
      // Print layout wraps mainPDF itself without ownership; otherwise the entry owns a fresh
      // Document2. The current registration count becomes part of its key.
      loadedPdf1 = this.UsePrintLayout ? new PageRenderer.PageEntry(this.loadedPdfFiles.Count, this.mainPDF, false) : new PageRenderer.PageEntry(this.loadedPdfFiles.Count);
      loadedPdf1.url = url;
      // title holds the path of the rendered PDF file; a missing path means the conversion
      // produced no output.
      if (imageResult1.title == null)
        throw new Exception(ManifestStrings.ResolveString(-42175423));
      loadedPdf1.result = imageResult1;
      // LiveHyperlinks2 is captured before Read and written back after it, so later steps see the
      // value held before loading.
      bool flag = loadedPdf1.document.HtmlOptionsProperty.LiveHyperlinks2;
      // Retries Read every 20 ms until the accumulated wait passes 3000, which is 152 attempts at
      // most.
      loadedPdf1.LoadWithRetry(imageResult1.title, 3000, 20);
      loadedPdf1.document.HtmlOptionsProperty.LiveHyperlinks2 = flag;
      // The file path is handed to the document's temp-file registry and title is cleared. A later
      // exception then cannot make the catch block delete a file the document now tracks.
      loadedPdf1.document.EnsureTempFiles().RegisterPath(imageResult1.title);
      imageResult1.title = null;
      // The cleanup steps each reset PageNumber to 1 when they finish, so the layout below starts
      // from the first page.
      this.optimizeGlyphSizing(loadedPdf1.document);
      this.removeHiddenText(loadedPdf1.document);
      this.unflattenDocumentRenderings(loadedPdf1.document);
      if (this.UsePrintLayout)
      {
        // Each main page is registered as both source and placed page with no fields skipped, and
        // is mapped to the same entry.
        for (int passNum = 1; passNum <= this.mainPDF.PageCount; ++passNum)
        {
          this.mainPDF.PageNumber = passNum;
          PageRef amojPdo = (PageRef) this.mainPDF.IndirectObjectStore[this.mainPDF.CurrentPage];
          RegisterPDF(loadedPdf1, amojPdo, amojPdo, this.mainPDF.CurrentPage, 0);
          loadedPdfFiles.Add(loadedPdf1);
          loadedPages[this.mainPDF.CurrentPage] = loadedPdf1;
          loadedPdf1.pages.Add(amojPdo);
        }
        PostScriptRegistration(this.mainPDF);
        this.mainPDF.PageNumber = 1;
        return this.mainPDF.RootCatalogId;
      }
      // Ensures the target has a page to lay onto before the evaluation context is created.
      if (this.mainPDF.PageCount == 0)
        this.mainPDF.CurrentPage = this.mainPDF.AddPage();
      loadedPdf1.layout = new EvaluationContext(loadedPdf1.document, this.mainPDF);
      loadedPdf1.layout.SetLooping(true);
      loadedPdf1.layout.GetTarget().PageNumber = 1;
      PageRef pAuc = loadedPdf1.layout.GetTargetSprite();
      PageRef pdoCur = loadedPdf1.layout.GetRootSprite();
      if (pAuc == null)
        throw new Exception(ManifestStrings.ResolveString(-42175319));
      if (pdoCur == null)
        throw new Exception(ManifestStrings.ResolveString(-42175354));
      // Counts the fields already on the root page before Execute, so RegisterPDF only handles
      // annotations the layout pass appended.
      int skipPages = pdoCur.GetFormFields().Length;
      int pageId = loadedPdf1.layout.Execute();
      if (pageId != 0)
      {
        RegisterPDF(loadedPdf1, pAuc, pdoCur, pageId, skipPages);
        loadedPdfFiles.Add(loadedPdf1);
        loadedPages[pageId] = loadedPdf1;
        loadedPdf1.pages.Add(pdoCur);
      }
      else
      {
        // A pass that placed nothing returns 0, and its entry is disposed because no page
        // references it.
        loadedPdf1.Dispose();
      }
      return pageId;
    }
    catch (Exception)
    {
      // Cleans up only what is not owned elsewhere: the output file if its path was not yet handed
      // over, and the entry if it was never registered.
      if (imageResult1 != null && !string.IsNullOrEmpty(imageResult1.title))
        TempFile.DeleteFile(imageResult1.title);
      if (loadedPdf1 != null && !this.loadedPdfFiles.Contains(loadedPdf1))
        loadedPdf1.Dispose();
      throw;
    }
  }

  public bool HasEntry(int page)
  {
    return this.FindEntry(page) != null;
  }

  public PageRenderer.PageEntry FindEntry(int page)
  {
    PageRenderer.PageEntry loadedPdf = null;
    this.loadedPages.TryGetValue(page, out loadedPdf);
    return loadedPdf;
  }

  /// <summary>
  /// True while the entry's document has pages beyond its current PageNumber; false for an unknown
  /// page id.
  /// </summary>
  public bool HasMorePages(int page)
  {
    PageRenderer.PageEntry loadedPageById = this.FindEntry(page);
    return loadedPageById != null && loadedPageById.document.PageNumber < this.loadedPages[page].document.PageCount;
  }

  /// <summary>
  /// Lays out the next page of the entry that produced page, using the same context as RenderPage.
  /// It returns the new page id, or 0 when the id is unknown, the source is exhausted, or Execute
  /// placed nothing.
  /// </summary>
  public int AdvancePage(int page)
  {
    int num = 0;
    PageRenderer.PageEntry loadedPageById = this.FindEntry(page);
    if (loadedPageById != null)
    {
      if (loadedPageById.document.PageNumber >= loadedPageById.document.PageCount)
        return 0;
      ++loadedPageById.document.PageNumber;
      PageRef pAuc = loadedPageById.layout.GetTargetSprite();
      PageRef pdo = loadedPageById.layout.GetRootSprite();
      int skipPages = pdo.GetFormFields().Length;
      num = loadedPageById.layout.Execute();
      if (num != 0)
      {
        RegisterPDF(loadedPageById, pAuc, pdo, num, skipPages);
        this.loadedPages[num] = loadedPageById;
        loadedPageById.pages.Add(pdo);
      }
    }
    return num;
  }

  /// <summary>
  /// Rewrites link annotations from every entry to point at pages in the main document. Link
  /// targets are looked up first in bindings built here, then in linksByUrl from RegisterPDF.
  /// keepDestinations keeps the view values of a matching named destination instead of nulls.
  /// </summary>
  public void ResolveLinks(bool keepDestinations)
  {
    List<Annotation2> annotations = new List<Annotation2>();
    Dictionary<string, PageRenderer.PageBinding> bindings = new Dictionary<string, PageRenderer.PageBinding>();
    foreach (PageRenderer.PageEntry entry in this.loadedPdfFiles)
    {
      foreach (Annotation2 annotation in entry.annotations)
        annotations.Add(annotation);
      // Each entry's own url, lower-cased, binds to its first placed page with no destination
      // array.
      bindings[entry.url.ToLowerInvariant()] = new PageRenderer.PageBinding(entry.pages[0], null);
      Catalog catalog = entry.document.IndirectObjectStore.Catalog;
      DictAtom names = catalog.ResolveAtom(Atom.GetChild(catalog.Content, ManifestStrings.ResolveString(-42073821))) as DictAtom;
      if (names != null && names.Count > 0)
      {
        // Maps each page object id of the source document to its 1-based page number, so a
        // destination's target object can be turned into an index into entry.pages.
        Dictionary<int, int> pageNumbers = new Dictionary<int, int>();
        for (int index = 0; index < entry.document.PageCount; ++index)
        {
          entry.document.PageNumber = index + 1;
          pageNumbers[entry.document.CurrentPage] = index + 1;
        }
        DictAtom.PairEnumerator enumerator = names.GetPairEnumerator();
        try
        {
          while (enumerator.MoveNext())
          {
            KeyValuePair<string, Atom> pair = enumerator.Current;
            Atom destination = catalog.ResolveAtom(pair.Value);
            IndirectObject target = catalog.ResolveObject(Atom.GetChild(destination, 0));
            if (target != null)
            {
              int pageNumber = 0;
              // Only destinations whose page was actually placed (pageNumber - 1 within pages) get
              // a binding. The key is entry.key plus the raw name, not lower-cased.
              if (pageNumbers.TryGetValue(target.ObjectId, out pageNumber) && pageNumber > 0 && pageNumber - 1 < entry.pages.Count)
                bindings[entry.key + pair.Key] = new PageRenderer.PageBinding(entry.pages[pageNumber - 1], destination);
            }
          }
        }
        finally
        {
          enumerator.Dispose();
        }
      }
    }
    foreach (Annotation2 annotation in annotations)
    {
      // Annotations whose type name differs from the resolved link name are left untouched.
      if (Atom.GetNameText(annotation.ResolveAtom(Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42070989)))) != ManifestStrings.ResolveString(-42070748))
        continue;
      Atom action = annotation.ResolveAtom(Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42067397)));
      PageRenderer.PageBinding binding = null;
      if (action != null)
      {
        // Action links are matched by their lower-cased target string against bindings, then
        // linksByUrl.
        string target = Atom.GetTextValue(annotation.ResolveAtom(Atom.GetChild(action, ManifestStrings.ResolveString(-42070235))) as StringAtom);
        if (string.IsNullOrEmpty(target))
          continue;
        bindings.TryGetValue(target.ToLowerInvariant(), out binding);
        if (binding == null)
          this.linksByUrl.TryGetValue(target.ToLowerInvariant(), out binding);
      }
      else
      {
        NameAtom destinationName = annotation.ResolveAtom(Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42018501))) as NameAtom;
        if (destinationName != null)
        {
          PageRenderer.PageEntry owner = null;
          // Named-destination links are qualified by the key of the entry that produced the
          // annotation, found through renderedPages.
          this.renderedPages.TryGetValue(annotation.ObjectId, out owner);
          if (owner != null)
          {
            string key = owner.key + destinationName.Text;
            bindings.TryGetValue(key, out binding);
            if (binding == null)
              this.linksByUrl.TryGetValue(key.ToLowerInvariant(), out binding);
          }
        }
      }
      if (binding != null)
      {
        // New destination array: page reference, a fixed name, and three values copied from the
        // source destination or set to null.
        ArrayAtom bacVar = new ArrayAtom();
        bacVar.Append(new ReferenceAtom2(binding.page));
        bacVar.Append(new NameAtom(ManifestStrings.ResolveString(-42012667)));
        if (keepDestinations && Atom.GetNameText(annotation.ResolveAtom(Atom.GetChild(binding.annotation, 1))) == ManifestStrings.ResolveString(-42012667) && binding.annotation.Count >= 5)
        {
          bacVar.Append(binding.annotation[2].Duplicate());
          bacVar.Append(binding.annotation[3].Duplicate());
          bacVar.Append(binding.annotation[4].Duplicate());
        }
        else
        {
          bacVar.Append(new AtomNull());
          bacVar.Append(new AtomNull());
          bacVar.Append(new AtomNull());
        }
        // The action entry is removed before the destination is set, so the annotation carries
        // only the direct destination.
        Atom.RemoveChild(annotation.Content, ManifestStrings.ResolveString(-42067397));
        Atom.SetChild(annotation.Content, ManifestStrings.ResolveString(-42018501), bacVar);
      }
    }
  }

  /// <summary>
  /// Builds the link records for one placed page and strips handled link annotations from pdo. It
  /// maps each new rect from the source page into the target layout through resolvedRects. Any
  /// exception ends registration silently, leaving whatever was added so far.
  /// </summary>
  private void RegisterPDF(PageRenderer.PageEntry loadedPdf, PageRef pAuc, PageRef pdo, int pageId, int skipPages)
  {
    try
    {
      List<XRect2> resolvedRects = new List<XRect2>();
      AffineTransform transform;
      // Without a layout (print layout) the transform is default-constructed, so resolvedRects are
      // produced through it unchanged in form.
      if (loadedPdf.layout == null)
        transform = new AffineTransform();
      else
        transform = new AffineTransform(new XRect2(loadedPdf.layout.GetTarget().PageSize.Text), loadedPdf.layout.GetRoot().DrawRectangle);
      foreach (Annotation2 annotation in pAuc.GetFormFields())
        resolvedRects.Add(XRect2.FromPoints(transform.TransformPoints(annotation.Rect.GetCorners())));
      AffineTransform style;
      if (loadedPdf.layout == null)
        style = new AffineTransform();
      else
        style = loadedPdf.layout.GetRoot().DefaultTransformation.Clone();
      List<PageRenderer.JumpLink> jumpLinks = new List<PageRenderer.JumpLink>();
      // Lists are stored under pageId before filling, so a page with no links still gets empty
      // lists.
      loadedPdf.jumpLinksByPage[pageId] = jumpLinks;
      List<PageRenderer.UriLink> uriLinks = new List<PageRenderer.UriLink>();
      loadedPdf.uriLinksByPage[pageId] = uriLinks;
      this.mainPDF.GetInfo(this.mainPDF.CurrentPage, ManifestStrings.ResolveString(-42175291));
      ArrayAtom annots = pdo.ResolveAtom(Atom.GetChild(pdo.Content, ManifestStrings.ResolveString(-42024203))) as ArrayAtom;
      if (annots != null)
      {
        // Walks backwards so RemoveAt never shifts an index not yet visited, and stops at
        // skipPages so pre-existing annotations stay. resolvedRects[index - skipPages] pairs each
        // annotation with the source field at the same offset.
        for (int index = annots.Count - 1; index >= skipPages; --index)
        {
          Annotation2 annotation = pdo.ResolveObject(annots[index]) as Annotation2;
          string uri = GetLinkUri(annotation);
          if (uri != null)
          {
            if (uri.StartsWith(ManifestStrings.ResolveString(-42175194)))
            {
              PageRenderer.JumpLink jumpLink = new PageRenderer.JumpLink();
              // Drops the first nine characters of the URI and URL-decodes the rest as the jump
              // target.
              jumpLink.destination = UrlCodec.UrlDecode(uri.Substring(9));
              jumpLink.origin = annotation.Rect;
              jumpLink.resolved = resolvedRects[index - skipPages];
              jumpLink.style = style;
              // pageNumber is filled with the page object id, not a 1-based number.
              jumpLink.pageNumber = pdo.ObjectId;
              jumpLinks.Add(jumpLink);
              annots.RemoveAt(index);
            }
            else if (uri.StartsWith(ManifestStrings.ResolveString(-42175178)))
            {
              PageRenderer.UriLink uriLink = new PageRenderer.UriLink();
              uriLink.target = uri.Substring(9);
              uriLink.origin = annotation.Rect;
              uriLink.resolved = resolvedRects[index - skipPages];
              uriLink.style = style;
              uriLink.pageNumber = pdo.ObjectId;
              uriLinks.Add(uriLink);
              annots.RemoveAt(index);
            }
            else if (uri.StartsWith(ManifestStrings.ResolveString(-42175226)) || uri.StartsWith(ManifestStrings.ResolveString(-42175215)))
            {
              PageRenderer.UriLink anchorLink = new PageRenderer.UriLink();
              anchorLink.target = uri.Substring(uri.IndexOf('/') + 2);
              anchorLink.origin = annotation.Rect;
              anchorLink.resolved = resolvedRects[index - skipPages];
              anchorLink.style = style;
              anchorLink.pageNumber = pdo.ObjectId;
              string key = (loadedPdf.url + ManifestStrings.ResolveString(-42046930) + anchorLink.target).ToLowerInvariant();
              // Only the first page seen for a given url and anchor is recorded.
              if (!this.linksByUrl.ContainsKey(key))
              {
                PageRef page = (PageRef) this.mainPDF.IndirectObjectStore[anchorLink.pageNumber];
                this.linksByUrl[key] = new PageRenderer.PageBinding(page, null);
              }
              annots.RemoveAt(index);
            }
            else if (!this.mainPDF.HtmlOptionsProperty.LiveHyperlinks2)
            {
              annots.RemoveAt(index);
            }
          }
        }
      }
      if (this.mainPDF.HtmlOptionsProperty.LiveHyperlinks2)
      {
        Annotation2[] fields = pdo.GetFormFields();
        // Starts after the pre-existing fields, so only annotations from this pass are recorded
        // against the entry for ResolveLinks.
        for (int index = skipPages; index < fields.Length; ++index)
        {
          Annotation2 field = fields[index];
          loadedPdf.annotations.Add(field);
          this.renderedPages[field.ObjectId] = loadedPdf;
        }
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Returns the action's string value for an annotation of the link type, or null for a null
  /// annotation, another type, no action, or an empty value.
  /// </summary>
  private static string GetLinkUri(Annotation2 annotation)
  {
    if (annotation == null)
      return null;
    if (Atom.GetNameText(annotation.ResolveAtom(Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42070989)))) != ManifestStrings.ResolveString(-42070748))
      return null;
    Atom action = annotation.ResolveAtom(Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42067397)));
    if (action == null)
      return null;
    string uri = Atom.GetTextValue(annotation.ResolveAtom(Atom.GetChild(action, ManifestStrings.ResolveString(-42070235))));
    if (string.IsNullOrEmpty(uri))
      return null;
    return uri;
  }

  /// <summary>
  /// Prunes the structure tree of doc against annotations still present on its pages. Matching
  /// structure elements lose labeled children whose owning object is gone, and an element left with
  /// only SvgDocument children is dissolved into its parent.
  /// </summary>
  private static void PostScriptRegistration(Document2 doc)
  {
    PageRenderer.FieldCollector collector = new PageRenderer.FieldCollector();
    StructureTree tree = new StructureTree(doc);
    if (tree.GetStructTree() == null)
      return;
    // Object ids of all annotations on every page, after RegisterPDF removed the handled links.
    HashSet<int> annotationIds = new HashSet<int>();
    foreach (PageRef page in doc.IndirectObjectStore.Catalog.Pages.CollectPages())
    {
      foreach (Annotation2 annotation in page.GetFormFields())
        annotationIds.Add(annotation.ObjectId);
    }
    collector.fields = new List<SvgDocument>();
    // The collector gathers every SvgDocument whose class equals the resolved name; its callback
    // always returns false.
    ElementExtensions.VisitElements(tree.GetStructTree(), new Func<Element, bool>(collector.CollectField), null);
    foreach (SvgDocument element in collector.fields)
    {
      if (element.GetDefs() != null)
      {
        bool hasContent = false;
        for (int index = element.GetDefs().Count - 1; index >= 0; --index)
        {
          LabeledElement child = element.GetDefs()[index] as LabeledElement;
          if (child != null)
          {
            // A child with no fallback element or owning document gets id 0 and is removed unless
            // 0 is in the set.
            int id = child.GetFallbackElement() != null && child.GetFallbackElement().GetOwningDocument() != null ? child.GetFallbackElement().GetOwningDocument().ObjectId : 0;
            if (!annotationIds.Contains(id))
            {
              element.GetDefs().RemoveAt(index);
              continue;
            }
          }
          // Any remaining child that is not an SvgDocument marks the element as holding its own
          // content.
          if (!(element.GetDefs()[index] is SvgDocument))
            hasContent = true;
        }
        if (!hasContent)
        {
          SvgDocument parent = (SvgDocument) element.GetHead();
          if (parent != null)
          {
            int position = parent.GetDefs().IndexOf(element);
            // Children are reinserted from last to first at the same position, which keeps their
            // original order in the parent. The cast holds because no non-SvgDocument child
            // remains here.
            for (int index = element.GetDefs().Count - 1; index >= 0; --index)
              ElementExtensions.ReparentElement((SvgDocument) element.GetDefs()[index], parent, position);
            ElementExtensions.ReparentElement(element, null);
          }
        }
      }
    }
  }

  /// <summary>
  /// Adjusts font objects reachable from doc's pages: resources of a given type get text written
  /// into empty streams. Each font descriptor's symbolic and nonsymbolic flags are set from the
  /// static map or from installed fonts. Exceptions are swallowed.
  /// </summary>
  private void optimizeGlyphSizing(Document2 doc)
  {
    try
    {
      List<IndirectObject> resources = new List<IndirectObject>();
      List<FontObject> fonts = new List<FontObject>();
      // Shared across pages and passed to CollectAtoms, so an object reached from several pages is
      // gathered once.
      HashSet<int> visited = new HashSet<int>();
      foreach (PageRef page in doc.IndirectObjectStore.Catalog.Pages.CollectPages())
      {
        foreach (Atom atom in page.CollectAtoms(ManifestStrings.ResolveString(-42072043), true, true, true, true, visited))
        {
          IndirectObject obj = page.ResolveObject(atom);
          if (obj != null)
          {
            visited.Add(obj.ObjectId);
            if (Atom.GetNameText(obj.ResolveAtom(Atom.GetChild(obj.Content, ManifestStrings.ResolveString(-42070989)))) == ManifestStrings.ResolveString(-42022522))
              resources.Add(obj);
            if (obj is FontObject)
              fonts.Add((FontObject) obj);
          }
        }
      }
      foreach (IndirectObject resource in resources)
      {
        DictAtom entries = resource.ResolveAtom(Atom.GetChild(resource.Content, ManifestStrings.ResolveString(-42031710))) as DictAtom;
        if (entries != null)
        {
          DictAtom.PairEnumerator enumerator = entries.GetPairEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              KeyValuePair<string, Atom> pair = enumerator.Current;
              StreamObject stream = resource.ResolveObject(pair.Value) as StreamObject;
              // Only streams with no encoded bytes are filled; existing content is left alone.
              if (stream != null && stream.EncodedLength <= 0)
                stream.WriteText(ManifestStrings.ResolveString(-42175130));
            }
          }
          finally
          {
            enumerator.Dispose();
          }
        }
      }
      // The lock covers both the one-time seeding and all lookups and inserts, since the map is
      // static and shared by every renderer.
      lock (_fontTextRenderMap)
      {
        if (_fontTextRenderMap.Count == 0)
        {
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065891), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065821), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065808), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065849), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065746), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065784), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065763), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065691), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065730), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065727), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065708), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42065602), PageRenderer.FontFlag.NonSymbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42175117), PageRenderer.FontFlag.Symbolic);
          _fontTextRenderMap.Add(ManifestStrings.ResolveString(-42028069), PageRenderer.FontFlag.Symbolic);
        }
        foreach (FontObject font in fonts)
        {
          FontObject descriptor = font;
          // For composite fonts the flags go on the descendant font found through GetDescendantFontId. If that
          // lookup fails, the font is skipped.
          if (descriptor.IsComposite)
            descriptor = doc.IndirectObjectStore[descriptor.GetDescendantFontId()] as FontObject;
          // Fonts whose stored index is 0 are skipped.
          if (descriptor != null && descriptor.GetStoredIndex() != 0)
          {
            if (font.IsComposite)
              font.pdy();
            string name = descriptor.PostScriptName;
            if (name != null)
            {
              PageRenderer.FontFlag flag = PageRenderer.FontFlag.Unknown;
              if (!_fontTextRenderMap.TryGetValue(name, out flag))
              {
                InstalledFont[] installed = InstalledFont.FindByName(name);
                int symbolicCount = 0;
                foreach (InstalledFont installedFont in installed)
                {
                  if (installedFont.IsSymbolic)
                    ++symbolicCount;
                }
                // Example: 3 installed matches, all symbolic, gives Symbolic; 0 symbolic gives
                // NonSymbolic; a mix or no matches gives Unknown, which is cached too so the
                // search is not repeated.
                if (installed.Length != 0 && symbolicCount == installed.Length)
                  flag = PageRenderer.FontFlag.Symbolic;
                else if (installed.Length != 0 && symbolicCount == 0)
                  flag = PageRenderer.FontFlag.NonSymbolic;
                _fontTextRenderMap.Add(name, flag);
              }
              // The two flags are kept mutually exclusive; Unknown leaves the descriptor as it
              // was.
              if (flag == PageRenderer.FontFlag.NonSymbolic)
              {
                descriptor.DescriptorFlags &= ~FontObject.PatternType.Symbolic;
                descriptor.DescriptorFlags |= FontObject.PatternType.Nonsymbolic;
              }
              else if (flag == PageRenderer.FontFlag.Symbolic)
              {
                descriptor.DescriptorFlags &= ~FontObject.PatternType.Nonsymbolic;
                descriptor.DescriptorFlags |= FontObject.PatternType.Symbolic;
              }
            }
          }
        }
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Trims trailing pages from doc while they look empty. A page counts as empty at no more than
  /// 1000 content bytes, with none of the listed operators and only whitespace text; the first
  /// non-empty page stops the trim. Page 1 is never removed.
  /// </summary>
  private void removeHiddenText(Document2 doc)
  {
    try
    {
      while (doc.PageCount > 1)
      {
        doc.PageNumber = doc.PageCount;
        byte[] content = ((PageRef) doc.IndirectObjectStore[doc.CurrentPage]).GetContentBytes();
        if (content.Length > 1000)
          return;
        if (OperatorAtom.GetTokens(ArrayAtom.FromBytes(content), new string[] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42046378), ManifestStrings.ResolveString(-42046399), ManifestStrings.ResolveString(-42070790), ManifestStrings.ResolveString(-42046375), ManifestStrings.ResolveString(-42055011), ManifestStrings.ResolveString(-42061320), ManifestStrings.ResolveString(-42041719), ManifestStrings.ResolveString(-42061341), ManifestStrings.ResolveString(-42046454) }).Count > 0)
          return;
        TextOperation text = new TextOperation(doc);
        text.GetDocument().LoadPages(doc.PageNumber);
        if (!string.IsNullOrWhiteSpace(text.GetText()))
          return;
        // Lists pages 1 through PageCount - 1, all but the last; the loop only moves on if this
        // call lowers PageCount.
        int[] keptPages = new int[doc.PageCount - 1];
        for (int index = 0; index < keptPages.Length; ++index)
          keptPages[index] = index + 1;
        doc.SetUnicodeMap(keptPages);
      }
    }
    catch (Exception)
    {
    }
    finally
    {
      // Runs after success, early return or swallowed failure alike, so callers always find the
      // document on page 1.
      if (doc.PageCount > 0)
        doc.PageNumber = 1;
    }
  }

  /// <summary>
  /// On each page, groups field annotations of a given kind by title and merges each group into the
  /// first member's rect, removing the rest. Titles that match none of the five prefixes are
  /// replaced by a signature of the annotation with title, source, rect and children cleared.
  /// Exceptions are swallowed.
  /// </summary>
  private void unflattenDocumentRenderings(Document2 doc)
  {
    try
    {
      for (int pageIndex = 0; pageIndex < doc.PageCount; ++pageIndex)
      {
        doc.PageNumber = pageIndex + 1;
        PageRef page = (PageRef) doc.IndirectObjectStore[doc.CurrentPage];
        Dictionary<string, List<PageRenderer.ElementRef>> groups = new Dictionary<string, List<PageRenderer.ElementRef>>();
        Annotation2[] fields = page.GetFormFields();
        for (int index = 0; index < fields.Length; ++index)
        {
          AtomElement element = fields[index] as AtomElement;
          if (element == null)
            continue;
          GroupElement15 group = element.GetBinding().GetLeadChild();
          if (group == null || group.GetKind() != ManifestStrings.ResolveString(-42070235))
            continue;
          FlaggedElement flagged = new FlaggedElement(group.GetAtom(), element);
          string title = flagged.GetTitle();
          if (string.IsNullOrEmpty(title))
            continue;
          if (!title.StartsWith(ManifestStrings.ResolveString(-42175156)) && !title.StartsWith(ManifestStrings.ResolveString(-42175194)) && !title.StartsWith(ManifestStrings.ResolveString(-42175178)) && !title.StartsWith(ManifestStrings.ResolveString(-42175226)) && !title.StartsWith(ManifestStrings.ResolveString(-42175215)))
          {
            Atom copy = element.Content.Duplicate();
            try
            {
              PageElement2 pageElement = new PageElement2(copy, element);
              bool skip = false;
              // With more than two children, the element is only grouped when its first child is
              // the integer 0; otherwise it is left out.
              if (pageElement.GetChildren() != null && pageElement.GetChildren().Count > 2)
              {
                NumberAtom first = pageElement.GetChildren()[0].GetNumber();
                if (first == null || !first.IsIntegerFormat || first.IntValue != 0)
                  skip = true;
              }
              if (skip)
                continue;
              pageElement.SetTitle(null);
              pageElement.SetSource(null);
              pageElement.SetRect(null);
              pageElement.SetChildren(null);
              // The cleared copy's text becomes the group key, so annotations differing only in
              // the cleared parts fall into one group.
              title = copy.ToString();
            }
            finally
            {
              // The copy is disposed on every path, including the continue above.
              if (copy != null)
                ((IDisposable) copy).Dispose();
            }
          }
          List<PageRenderer.ElementRef> list = null;
          groups.TryGetValue(title, out list);
          if (list == null)
          {
            list = new List<PageRenderer.ElementRef>();
            groups[title] = list;
          }
          PageRenderer.ElementRef reference = new PageRenderer.ElementRef();
          reference.index = index;
          reference.element = element;
          list.Add(reference);
        }
        HashSet<int> removed = new HashSet<int>();
        foreach (KeyValuePair<string, List<PageRenderer.ElementRef>> pair in groups)
        {
          // Groups keyed with the first prefix merge every member; others merge only rects that
          // are almost equal at the runtime scale.
          bool mergeAll = pair.Key.StartsWith(ManifestStrings.ResolveString(-42175156));
          List<PageRenderer.ElementRef> list = pair.Value;
          for (int m = 0; m < list.Count; ++m)
          {
            PageRenderer.ElementRef first = list[m];
            XRect2 firstRect = first.element.Rect;
            for (int x = m + 1; x < list.Count; ++x)
            {
              PageRenderer.ElementRef other = list[x];
              if (removed.Contains(other.index))
                continue;
              XRect2 otherRect = other.element.Rect;
              if (mergeAll || XRect2.AlmostEquals(firstRect, otherRect, RuntimeSettings.GetScale()))
              {
                // The surviving element's rect grows to enclose the one being removed.
                XRect2 merged = otherRect.Clone();
                merged.Enclose(firstRect);
                first.element.Rect = merged;
                removed.Add(other.index);
              }
            }
          }
        }
        if (removed.Count > 0)
        {
          // Indices are sorted and removed from the highest down, so each RemoveAt leaves the
          // lower indices valid.
          List<int> indices = new List<int>(removed);
          indices.Sort();
          ArrayAtom annots = page.ResolveAtom(Atom.GetChild(page.Content, ManifestStrings.ResolveString(-42024203))) as ArrayAtom;
          for (int y = indices.Count - 1; y >= 0; --y)
            annots.RemoveAt(indices[y]);
        }
      }
    }
    catch (Exception)
    {
    }
    finally
    {
      if (doc.PageCount > 0)
        doc.PageNumber = 1;
    }
  }

  /// <summary>
  /// Returns the stored result's index for the entry that produced page, or 0 for an unknown page
  /// id.
  /// </summary>
  public int GetStatusCode(int page)
  {
    PageRenderer.PageEntry loadedPageById = this.FindEntry(page);
    if (loadedPageById == null)
      return 0;
    return loadedPageById.result.index;
  }

  /// <summary>
  /// Returns the stored result's author for the entry that produced page, or null for an unknown
  /// page id.
  /// </summary>
  public string GetStatusText(int page)
  {
    PageRenderer.PageEntry loadedPageById = this.FindEntry(page);
    if (loadedPageById == null)
      return null;
    return loadedPageById.result.author;
  }

  /// <summary>
  /// Returns the URI link targets recorded for page; null for an unknown page id, and an empty
  /// array when the entry has no list for it.
  /// </summary>
  public string[] GetLinkNames(int page)
  {
    PageRenderer.PageEntry loadedPageById = this.FindEntry(page);
    if (loadedPageById != null)
    {
      List<string> stringList = new List<string>();
      List<PageRenderer.UriLink> uriLinkList = null;
      loadedPageById.uriLinksByPage.TryGetValue(page, out uriLinkList);
      if (uriLinkList != null)
      {
        foreach (PageRenderer.UriLink uriLink in uriLinkList)
          stringList.Add(uriLink.target);
      }
      return stringList.ToArray();
    }
    return null;
  }

  /// <summary>
  /// Same lookup as GetLinkNames but returns the text of each link's original rect.
  /// </summary>
  public string[] GetLinkHosts(int page)
  {
    PageRenderer.PageEntry loadedPageById = this.FindEntry(page);
    if (loadedPageById != null)
    {
      List<string> stringList = new List<string>();
      List<PageRenderer.UriLink> uriLinkList = null;
      loadedPageById.uriLinksByPage.TryGetValue(page, out uriLinkList);
      if (uriLinkList != null)
      {
        foreach (PageRenderer.UriLink uriLink in uriLinkList)
          stringList.Add(uriLink.origin.Text);
      }
      return stringList.ToArray();
    }
    return null;
  }

  /// <summary>
  /// Same lookup as GetLinkNames but returns the text of each link's transformed rect.
  /// </summary>
  public string[] GetLinkPaths(int page)
  {
    PageRenderer.PageEntry loadedPageById = this.FindEntry(page);
    if (loadedPageById != null)
    {
      List<string> stringList = new List<string>();
      List<PageRenderer.UriLink> uriLinkList = null;
      loadedPageById.uriLinksByPage.TryGetValue(page, out uriLinkList);
      if (uriLinkList != null)
      {
        foreach (PageRenderer.UriLink uriLink in uriLinkList)
          stringList.Add(uriLink.resolved.Text);
      }
      return stringList.ToArray();
    }
    return null;
  }

  public List<PageRenderer.JumpLink> GetAllJumpLinks()
  {
    List<PageRenderer.JumpLink> jumpLinkList = new List<PageRenderer.JumpLink>();
    // An entry that owns several pages appears once per page here, so each entry is visited only
    // once.
    HashSet<PageRenderer.PageEntry> visitedEntries = new HashSet<PageRenderer.PageEntry>();
    foreach (PageRenderer.PageEntry loadedPdfFile in this.loadedPages.Values)
    {
      if (!visitedEntries.Add(loadedPdfFile))
        continue;
      foreach (List<PageRenderer.JumpLink> list in loadedPdfFile.jumpLinksByPage.Values)
      {
        foreach (PageRenderer.JumpLink jumpLink in list)
          jumpLinkList.Add(jumpLink);
      }
    }
    return jumpLinkList;
  }

  /// <summary>
  /// One rendered source: its loaded document, its layout context, the main pages it filled and the
  /// link records per placed page id.
  /// </summary>
  internal sealed class PageEntry : IDisposable
  {
    /// <summary>
    /// Registration count plus a fixed suffix; prefixes named-destination keys in ResolveLinks so
    /// names from different sources do not collide.
    /// </summary>
    public string key;
    public Document2 document;
    /// <summary>
    /// Decides whether Dispose releases document; false when the entry wraps mainPDF in print
    /// layout.
    /// </summary>
    private bool ownsMainPDF;
    public string url;
    public DocumentInfo result;
    public List<Annotation2> annotations;
    /// <summary>
    /// Placed main pages in placement order; index 0 is the target for links to the entry's url.
    /// </summary>
    public List<PageRef> pages;
    public EvaluationContext layout;
    public Dictionary<int, List<PageRenderer.JumpLink>> jumpLinksByPage;
    public Dictionary<int, List<PageRenderer.UriLink>> uriLinksByPage;

    public PageEntry(int _id)
      : this(_id, new Document2(), true)
    {
    }

    public PageEntry(int _id, Document2 _filteredPdf, bool _ownsMainPDF)
    {
      this.key = _id.ToString() + ManifestStrings.ResolveString(-42174683);
      this.document = _filteredPdf;
      this.ownsMainPDF = _ownsMainPDF;
      this.url = null;
      this.result = new DocumentInfo();
      this.annotations = new List<Annotation2>();
      this.pages = new List<PageRef>();
      this.jumpLinksByPage = new Dictionary<int, List<PageRenderer.JumpLink>>();
      this.uriLinksByPage = new Dictionary<int, List<PageRenderer.UriLink>>();
      this.layout = null;
    }

    public void Dispose()
    {
      if (this.document != null && this.ownsMainPDF)
        this.document.Dispose();
      this.document = null;
      if (this.layout != null)
        this.layout.Dispose();
      this.layout = null;
    }

    /// <summary>
    /// Retries Read until it succeeds. After each failure it sleeps aggregation ms and adds that to
    /// a counter, and it rethrows once the counter exceeds timeout.
    /// </summary>
    public void LoadWithRetry(string filename, int timeout, int aggregation)
    {
      int num = 0;
      do
      {
        try
        {
          this.document.Read(filename);
          break;
        }
        catch
        {
          if (num > timeout)
            throw;
        }
        Thread.Sleep(aggregation);
        num += aggregation;
      }
      while (true);
    }
  }

  /// <summary>
  /// Unknown is cached for names with no or mixed installed matches, so those fonts keep their
  /// flags.
  /// </summary>
  private enum FontFlag
  {
    Unknown = 0,
    Symbolic = 1,
    NonSymbolic = 2,
  }

  internal sealed class UriLink
  {
    public string target;
    /// <summary>
    /// origin is the annotation rect on the source page; resolved is the same rect mapped into the
    /// target layout.
    /// </summary>
    public XRect2 origin;
    public XRect2 resolved;
    public AffineTransform style;
    public int pageNumber;
  }

  internal sealed class JumpLink
  {
    public string destination;
    public XRect2 origin;
    public XRect2 resolved;
    public AffineTransform style;
    public int pageNumber;
  }

  private sealed class FieldCollector
  {
    /// <summary>
    /// Filled by CollectField during the visit; the caller must set it first.
    /// </summary>
    public List<SvgDocument> fields;

    internal bool CollectField(Element element)
    {
      SvgDocument svg = element as SvgDocument;
      if (svg != null && svg.GetClass() == ManifestStrings.ResolveString(-42070748))
        this.fields.Add(svg);
      return false;
    }
  }

  private sealed class ElementRef
  {
    /// <summary>
    /// Position in the page's form-field array, also used to remove the entry from the page's
    /// annotation array.
    /// </summary>
    public int index;
    public AtomElement element;
  }

  private sealed class PageBinding
  {
    public PageRef page;
    /// <summary>
    /// Destination array for a named destination, or null when the binding points only at a page.
    /// </summary>
    public ArrayAtom annotation;

    public PageBinding(PageRef _page, Atom _annotation)
    {
      this.page = _page;
      this.annotation = _annotation as ArrayAtom;
    }
  }
}

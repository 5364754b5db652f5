sealed partial class ImageLoader2 : System.IDisposable
{
  /// <summary>
  /// The loaded image. It is null until a load succeeds and again after Dispose, and most getters
  /// below return 0 or a default while it is null.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ManagedImage image;

  /// <summary>
  /// Records the module that produced the current image. TryLoadWith sets it from options.Module
  /// after a successful open, and it stays Default (0) when the loader wraps an existing handle or
  /// image.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ImageLoader2.ModuleType moduleType;

  /// <summary>
  /// Set by UpdateViewport. GetViewport hands out a copy, so callers cannot change this field
  /// through it.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private BoundingBox viewport;

  /// <summary>
  /// One ReadOptions instance is reused across every load attempt. Module, Frame and the page label
  /// (FileExtension) set during one attempt are still present when the next attempt starts.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ReadOptions options = new ReadOptions();

  /// <summary>
  /// An empty list lets GetCandidateModules choose modules from the file extension and
  /// configuration. A non-empty list, filled by ExtractDirectives or SetModuleTypes, restricts
  /// loading to these modules in this order.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private System.Collections.Generic.List<ImageLoader2.ModuleType> moduleTypes = new System.Collections.Generic.List<ImageLoader2.ModuleType>();

  /// <summary>
  /// Error messages from failed attempts, joined by AddError. LoadFrom clears it once some module
  /// succeeds and puts it in the exception text when none does.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private string loadError;

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ImageRenderOptions settings;

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private string formatName = string.Empty;

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private WebAlvetor.ImageGlue6.Canvas canvas;

  public ImageLoader2() { }

  /// <summary>
  /// ExtractDirectives must run before ParseDirectives. It removes the page-label and module keys,
  /// and fills moduleTypes, before the remaining text reaches the settings and before any load uses
  /// the module list.
  /// </summary>
  internal ImageLoader2(string directives, string source, System.IO.Stream stream, byte[] data, ImageRenderOptions settings)
  {
    this.settings = settings;
    directives = this.ExtractDirectives(directives);
    this.settings.ParseDirectives(directives);
    // The input is chosen by priority: a stream wins over a byte array, and a byte array wins over
    // a path. When stream or data is given, source only serves as a format hint.
    if (stream != null)
    {
      this.Load(stream, source);
      return;
    }
    if (data != null)
    {
      this.LoadFrom(source, data);
      return;
    }
    // A null or empty path with no stream and no data reaches the throw below.
    if (source != null && source.Length > 0)
    {
      this.LoadFrom(source, null);
      return;
    }
    throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42396623));
  }

  internal ImageLoader2(string directives, ImageHandle2 handle, ImageRenderOptions settings)
  {
    this.settings = settings;
    directives = this.ExtractDirectives(directives);
    this.settings.ParseDirectives(directives);
    // The loader throws when IsSatisfied reports true and otherwise wraps the handle directly. No
    // module search or AfterLoad runs, so the viewport stays unset until RefreshLayout is called.
    if (handle.IsSatisfied())
      throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42396581));
    this.image = new ManagedImage(handle);
  }

  internal ImageLoader2(ManagedImage image)
  {
    // Settings stay null on this path. MeasurePage, ApplySettings and UpdatePdfPageSize's callers
    // need settings supplied first, for example through ComputeViewport(target, renderOptions).
    if (image == null)
      throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42396581));
    this.image = image;
  }

  private bool RequiresAdvancedPolicy(ImageLoader2.ModuleType module)
  {
    // These modules need the licence check in LoadFrom before they are tried. The list overlaps
    // IsDocumentFormat but is not the same: it has Jbig2 and leaves out Text.
    return module == ImageLoader2.ModuleType.Xps || module == ImageLoader2.ModuleType.XpsAny || module == ImageLoader2.ModuleType.OpenOffice || module == ImageLoader2.ModuleType.Pdf || module == ImageLoader2.ModuleType.Eps || module == ImageLoader2.ModuleType.SwfVector || module == ImageLoader2.ModuleType.Svg || module == ImageLoader2.ModuleType.Jbig2;
  }

  public void Load(string path) => this.LoadFrom(path, null);

  public void Load(byte[] data, string hint)
  {
    if (data == null)
      throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42396494));
    this.LoadFrom(hint, data);
  }

  public void Load(System.IO.Stream stream, string hint)
  {
    if (stream == null)
      throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42396524));
    // CopyTo reads from the stream's current position to its end. The whole remainder is held in
    // memory, and the caller's stream is neither rewound nor disposed here.
    System.IO.MemoryStream buffer = new System.IO.MemoryStream();
    stream.CopyTo(buffer);
    this.LoadFrom(hint, buffer.ToArray());
  }

  public void Dispose()
  {
    // After the first call the image is null, so repeated calls do nothing. LoadFrom relies on
    // this to drop any earlier image before it searches again.
    if (this.image == null)
      return;
    this.image.Dispose();
    this.image = null;
  }

  internal string GetPageLabel() => this.options.FileExtension;

  internal void SetPageLabel(string label) => this.options.FileExtension = label;

  public System.Collections.Generic.List<ImageLoader2.ModuleType> GetModuleTypes() => this.moduleTypes;

  public void SetModuleTypes(System.Collections.Generic.List<ImageLoader2.ModuleType> types) => this.moduleTypes = types;

  /// <summary>
  /// Each of these getters returns 0 while no image is loaded.
  /// </summary>
  public int GetPageCount() => this.image != null ? this.image.GetDepth() : 0;

  public int GetPixelWidth() => this.image != null ? this.image.FrameWidth : 0;

  public int GetPixelHeight() => this.image != null ? this.image.FrameHeight : 0;

  public int GetFrameCount() => this.image == null ? 0 : this.image.GetRotation();

  public int GetDuration()
  {
    if (this.image == null)
      return 0;
    // The cast truncates any fraction, and a negative duration is reported as 0.
    int duration = (int) this.image.GetDuration();
    return duration <= 0 ? 0 : duration;
  }

  public bool HasAlpha()
  {
    return this.image != null && this.image.HasColorProfile();
  }

  public ColorSpace2 GetColorSpace()
  {
    return this.image != null ? this.ConvertColorSpace(this.image.GetColorSpace()) : ColorSpace2.None;
  }

  public int GetBitDepth() => this.image != null ? this.image.FrameCount : 0;

  public double GetDpiX()
  {
    // The method falls back to GetBaseDpi when no image is loaded, when the image stores no
    // resolution, or when the module is SwfVector. For example, a PDF without resolution data
    // gives 72.
    return this.image != null && this.image.HasResolution && this.moduleType != ImageLoader2.ModuleType.SwfVector ? this.image.HorizontalResolution : this.GetBaseDpi();
  }

  public double GetDpiY()
  {
    return this.image != null && this.image.HasResolution && this.moduleType != ImageLoader2.ModuleType.SwfVector ? this.image.VerticalResolution : this.GetBaseDpi();
  }

  public BoundingBox GetViewport() => new BoundingBox(this.viewport);

  public ImageLoader2.ModuleType GetModuleType() => this.moduleType;

  public string GetFormatName() => this.formatName;

  internal double GetFrameRate()
  {
    if (this.image == null)
      return 0.0;
    // QuickTime movies report their own time. Other formats derive a position from a 1-based frame
    // index: frame 31 at rate 30 gives (31 - 1) / 30 = 1. A rate of 0 or a frame below 1 gives 0.
    if (this.moduleType == ImageLoader2.ModuleType.QuickTimeMovie)
      return this.image.GetMovieTime();
    return this.image.FrameRate == 0.0 || this.image.CurrentFrame < 1 ? 0.0 : (this.image.CurrentFrame - 1) / this.image.FrameRate;
  }

  internal void SetPosition(double seconds)
  {
    if (this.image == null)
      return;
    // This is the inverse of GetFrameRate: frame = round(rate * seconds) + 1. For example, 1
    // second at rate 30 goes to frame 31. QuickTime movies pass the seconds straight to
    // SetFrameRate instead.
    if (this.moduleType == ImageLoader2.ModuleType.QuickTimeMovie)
      this.image.SetFrameRate(seconds);
    else
      this.SetCurrentFrame(GeneralUtilities.RoundToLong((double) this.image.FrameRate * seconds) + 1L);
  }

  internal long GetCurrentFrame() => this.options.Frame;

  internal void SetCurrentFrame(long frame)
  {
    // Requires a loaded image. The long value is stored in options, and the image receives it cast
    // to int. Layout is refreshed before the rotation is applied, so the page size and viewport
    // match the new frame before its rotation is read.
    this.options.Frame = frame;
    this.image.CurrentFrame = (int) this.options.Frame;
    this.RefreshLayout();
    this.ApplyPageRotation();
  }

  /// <summary>
  /// Requires a loaded image; there is no null check here.
  /// </summary>
  internal bool IsMultiPage() => this.image.HasMultipleFrames();

  private bool IsImageMagickExtension(string extension)
  {
    // Returns true for any extension that is not one of the three named strings, not a known
    // office product and not a known format name. ImageMagick is therefore the fallback for every
    // other extension.
    if (GeneralUtilities.EqualsIgnoreCase(extension, ManifestStrings.ResolveString(-42071917)) || OfficeInstallLocator.IsKnownProduct(extension) || ImageFileHelpers.IsKnownFormatName(extension) || GeneralUtilities.EqualsIgnoreCase(extension, ManifestStrings.ResolveString(-42071063)) || GeneralUtilities.EqualsIgnoreCase(extension, ManifestStrings.ResolveString(-42072034)))
      return false;
    return true;
  }

  private System.Collections.Generic.IEnumerable<ImageLoader2.ModuleType> GetCandidateModules(string source, byte[] data)
  {
    // The normalized source only drives extension lookup and format detection here. LoadFrom still
    // passes its own unmodified source to TryLoadWith.
    if (source != null && source.Length > 0)
    {
      if (System.IO.File.Exists(source))
      {
        source = System.IO.Path.GetFullPath(source);
      }
      else if (data == null)
      {
        // This applies only to a path that is not an existing file and has no data. Certain
        // prefixes are rejected, and a path missing the marker string gets that marker prepended,
        // the same marker TryLoadWith puts in front of hints.
        if (!source.StartsWith(ManifestStrings.ResolveString(-42375681)) && source.StartsWith(ManifestStrings.ResolveString(-42396468)) && !source.StartsWith(ManifestStrings.ResolveString(-42396450)))
          throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(ManifestStrings.ResolveString(-42396373), source));
        if (!source.Contains(ManifestStrings.ResolveString(-42046708)))
          source = ManifestStrings.ResolveString(-42046708) + source;
      }
    }
    System.Collections.Generic.List<ImageLoader2.ModuleType> candidates;
    // When the options prefer these modules, a recognized extension yields a fixed shortlist and
    // the configuration is skipped. A missing extension yields Tiff, PhotoShop and ImageMagick,
    // then also consults the configuration because flag is cleared. An extension matched by none
    // of the cases clears flag and uses the configuration alone.
    bool flag = this.PrefersNativeTiff();
    string lower = (System.IO.Path.GetExtension(source) ?? string.Empty).ToLowerInvariant();
    candidates = new System.Collections.Generic.List<ImageLoader2.ModuleType>();
    // With no explicit module list, candidates come from the shortlist above and/or the
    // configuration. Otherwise the explicit list is filtered by configuration.
    if (this.GetModuleTypes().Count == 0)
    {
      if (flag)
      {
        if (lower.Length == 0)
        {
          candidates.Add(ImageLoader2.ModuleType.Tiff);
          candidates.Add(ImageLoader2.ModuleType.PhotoShop);
          candidates.Add(ImageLoader2.ModuleType.ImageMagick);
          flag = false;
        }
        else if (GeneralUtilities.EqualsIgnoreCase(lower, ManifestStrings.ResolveString(-42287430)) || GeneralUtilities.EqualsIgnoreCase(lower, ManifestStrings.ResolveString(-42287492)))
        {
          candidates.Add(ImageLoader2.ModuleType.Tiff);
          candidates.Add(ImageLoader2.ModuleType.ImageMagick);
        }
        else if (GeneralUtilities.EqualsIgnoreCase(lower, ManifestStrings.ResolveString(-42399017)))
          candidates.Add(ImageLoader2.ModuleType.PhotoShop);
        else if (this.IsImageMagickExtension(lower))
          candidates.Add(ImageLoader2.ModuleType.ImageMagick);
        else
          flag = false;
      }
      if (!flag)
      {
        ElementCollection extensions = AppEnvironment.GetConfiguration().GetConfigSection().GetExtensions();
        // The extension's own entry is used when present; otherwise the entry under a fallback key
        // is used. Modules already in the list are not added twice, so the first occurrence sets
        // the order.
        ExtensionElement entry = extensions[lower] ?? extensions[ManifestStrings.ResolveString(-42208626)];
        ConfigElementCollection importModules = entry != null ? entry.ImportModules : null;
        if (importModules != null)
        {
          foreach (ModuleConfigEntry configEntry in importModules)
          {
            ImageLoader2.ModuleType module = this.ConvertModule(configEntry.ModuleType);
            if (!candidates.Contains(module))
              candidates.Add(module);
          }
        }
      }
    }
    else
    {
      // When the extension has no entry or no module list, allowed is null and every explicit
      // module is kept in its given order. Otherwise only modules that the entry lists survive.
      ImportModuleKind[] allowed = AppEnvironment.GetConfiguration().GetConfigSection().GetExtensions()[lower]?.ImportModules?.ToArray();
      foreach (ImageLoader2.ModuleType module in this.GetModuleTypes())
      {
        if (allowed == null || System.Array.IndexOf<ImportModuleKind>(allowed, this.ConvertModule(module)) >= 0)
        {
          if (!candidates.Contains(module))
            candidates.Add(module);
        }
      }
    }
    // Default is a placeholder for content detection. It is expanded in place, so modules listed
    // before it are still tried first.
    int index = candidates.IndexOf(ImageLoader2.ModuleType.Default);
    if (index >= 0 && !this.IsModuleDisabled(ImageLoader2.ModuleType.Default))
    {
      ImageLoader2.ModuleType ModuleType = ImageLoader2.ModuleType.Default;
      // Detection uses a throwaway ReadOptions and a 96×96 DPI context, so the loader's own
      // options are not touched by it.
      using (ReadOptions detector = new ReadOptions())
      {
        bool isFile = source != null && System.IO.File.Exists(source);
        using (RenderContext2 context = new RenderContext2(96.0, 96.0))
          ModuleType = this.ConvertModule(detector.DetectFormat(source, data, null, isFile, data == null, context));
      }
      candidates.RemoveAt(index);
      // When detection finds nothing specific, the fixed fallback sequence is inserted at the
      // placeholder's position, skipping modules already present, and index++ keeps the sequence
      // in order. For example, [Default, Pdf] becomes [Gdi, Wic, Tiff, PhotoShop, DigitalNative,
      // Eps, SwfVector, Jbig2, Jpeg2000, FlashPix, ImageMagick, QuickTimeMovie, Pdf].
      if (ModuleType == ImageLoader2.ModuleType.Default || ModuleType == ImageLoader2.ModuleType.BasicImage)
      {
        if (!candidates.Contains(ImageLoader2.ModuleType.Gdi))
          candidates.Insert(index++, ImageLoader2.ModuleType.Gdi);
        if (!candidates.Contains(ImageLoader2.ModuleType.Wic))
          candidates.Insert(index++, ImageLoader2.ModuleType.Wic);
        if (!candidates.Contains(ImageLoader2.ModuleType.Tiff))
          candidates.Insert(index++, ImageLoader2.ModuleType.Tiff);
        if (!candidates.Contains(ImageLoader2.ModuleType.PhotoShop))
          candidates.Insert(index++, ImageLoader2.ModuleType.PhotoShop);
        if (!candidates.Contains(ImageLoader2.ModuleType.DigitalNative))
          candidates.Insert(index++, ImageLoader2.ModuleType.DigitalNative);
        if (!candidates.Contains(ImageLoader2.ModuleType.Eps))
          candidates.Insert(index++, ImageLoader2.ModuleType.Eps);
        if (!candidates.Contains(ImageLoader2.ModuleType.SwfVector))
          candidates.Insert(index++, ImageLoader2.ModuleType.SwfVector);
        if (!candidates.Contains(ImageLoader2.ModuleType.Jbig2))
          candidates.Insert(index++, ImageLoader2.ModuleType.Jbig2);
        if (!candidates.Contains(ImageLoader2.ModuleType.Jpeg2000))
          candidates.Insert(index++, ImageLoader2.ModuleType.Jpeg2000);
        if (!candidates.Contains(ImageLoader2.ModuleType.FlashPix))
          candidates.Insert(index++, ImageLoader2.ModuleType.FlashPix);
        if (!candidates.Contains(ImageLoader2.ModuleType.ImageMagick))
          candidates.Insert(index++, ImageLoader2.ModuleType.ImageMagick);
        if (!candidates.Contains(ImageLoader2.ModuleType.QuickTimeMovie))
          candidates.Insert(index++, ImageLoader2.ModuleType.QuickTimeMovie);
      }
      else if (!candidates.Contains(ModuleType))
        candidates.Insert(index++, ModuleType);
    }
    if (candidates.Count > 0)
    {
      // Globally disabled modules are removed last, so neither an explicit list nor detection can
      // bring them back.
      ImportModuleKind[] disabled = AppEnvironment.GetConfiguration().GetConfigSection().GetDisabledImportModules()?.ToArray();
      if (disabled != null && disabled.Length != 0)
        candidates.RemoveAll(module => System.Array.IndexOf<ImportModuleKind>(disabled, this.ConvertModule(module)) >= 0);
    }
    return candidates;
  }

  private bool IsModuleDisabled(ImageLoader2.ModuleType module)
  {
    // A module counts as disabled when any configured entry converts to it.
    foreach (ModuleConfigEntry configEntry in AppEnvironment.GetConfiguration().GetConfigSection().GetDisabledImportModules())
    {
      if (this.ConvertModule(configEntry.ModuleType) == module)
        return true;
    }
    return false;
  }

  private void LoadFrom(string source, byte[] data)
  {
    // Any previous image is released first, so a failed load leaves the loader with no image at
    // all.
    this.Dispose();
    // Caches the licence result. Null means it has not been asked yet, so IsLicensed is called at
    // most once per load, and only when the first candidate that needs it is reached.
    bool? nullable = new bool?();
    foreach (ImageLoader2.ModuleType ModuleType in this.GetCandidateModules(source, data))
    {
      if (!nullable.GetValueOrDefault(false) && this.RequiresAdvancedPolicy(ModuleType))
      {
        bool? Value = nullable;
        bool flag = Value.GetValueOrDefault();
        bool allowed;
        if (!Value.HasValue)
        {
          flag = AppEnvironment.IsLicensed();
          nullable = new bool?(flag);
          allowed = flag;
        }
        else
          allowed = flag;
        // An unlicensed module is recorded as an error and skipped, and the search continues with
        // the next candidate.
        if (!allowed)
        {
          this.AddError(string.Format(ManifestStrings.ResolveString(-42396367), ModuleType, ManifestStrings.ResolveString(-42396343)));
          if (this.image != null)
            break;
          continue;
        }
      }
      // TryLoadWith turns exceptions into loadError entries. Success is detected only by image
      // becoming non-null, and the first module that succeeds ends the search.
      this.TryLoadWith(source, data, this.ConvertModule(ModuleType));
      if (this.image != null)
        break;
    }
    if (this.image != null)
    {
      // Errors from earlier failed modules are dropped once any module succeeds.
      if (this.loadError != null)
        this.loadError = null;
      // The text size limit is checked only after a text load succeeds, and AfterLoad runs only
      // for a successful load.
      if (this.options.Module == ImportModuleKind.Text)
        this.CheckTextLength(source, data);
      this.AfterLoad();
    }
    else
      throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(ManifestStrings.ResolveString(-42396262), source != null && source.Length > 0 ? source : ManifestStrings.ResolveString(-42027663), this.loadError != null ? loadError : ManifestStrings.ResolveString(-42396197)));
  }

  private void TryLoadWith(string source, byte[] data, ImportModuleKind module)
  {
    try
    {
      // Font options must be prepared before the text module opens the input.
      if (module == ImportModuleKind.Text)
        this.PrepareTextOptions();
      this.options.Module = module;
      // A path is opened only when no bytes are given. With bytes, the source is just a hint that
      // sets the page label, and with neither a path nor bytes the method returns without loading
      // anything.
      if (data == null && source != null && source.Length > 0)
      {
        this.image = ManagedImage.OpenFile(source, this.options);
      }
      else
      {
        if (data == null)
          return;
        if (source != null)
          this.SetExtensionFromHint(source.Contains(ManifestStrings.ResolveString(-42046708)) ? source : ManifestStrings.ResolveString(-42046708) + source);
        this.image = ManagedImage.OpenBytes(data, this.options);
      }
      if (this.image == null)
        return;
      // Module is read back from options after opening rather than taken from the requested
      // argument, so moduleType reflects whatever the options hold after the open.
      this.moduleType = this.ConvertModule(this.options.Module);
      this.formatName = this.image.ImageType;
    }
    catch (System.Exception ex)
    {
      // Exceptions from any module are swallowed here so that LoadFrom can go on to the next
      // candidate.
      this.AddError(ex.Message);
    }
  }

  private void AddError(string message)
  {
    if (this.loadError == null)
      this.loadError = message;
    else
      this.loadError = this.loadError + ManifestStrings.ResolveString(-42045813) + message;
  }

  private void PrepareTextOptions()
  {
    // Each call installs a fresh TextStyle3 with horizontal scale 1.0. Settings supply the font,
    // size and style when present; otherwise a default font and size 10 are used.
    if (this.GetSettings() != null)
    {
      this.options.DefaultFont = this.GetSettings().GetTextFont();
      this.options.SetPageSettings(new TextStyle3());
      this.options.GetPageSettings().HorizontalScale = 1.0;
      WebAlvetor.ImageGlue6.Canvas.SetTextSize(this.options.GetPageSettings(), this.GetSettings().GetTextSize());
      WebAlvetor.ImageGlue6.Canvas.SetFontTextStyle(this.options.GetPageSettings(), this.GetSettings().GetTextStyle());
    }
    else
    {
      this.options.DefaultFont = ManifestStrings.ResolveString(-42188069);
      this.options.SetPageSettings(new TextStyle3());
      this.options.GetPageSettings().HorizontalScale = 1.0;
      WebAlvetor.ImageGlue6.Canvas.SetTextSize(this.options.GetPageSettings(), 10);
    }
  }

  private void CheckTextLength(string path, byte[] data)
  {
    string text = null;
    // An existing file is read in preference to the bytes. The limit compares character count, not
    // byte count: with a maximum of 1000, text of 1500 characters throws.
    if (path != null && System.IO.File.Exists(path))
      text = System.IO.File.ReadAllText(path);
    else if (data != null)
      text = System.Text.Encoding.Default.GetString(data);
    if (text == null || text.Length <= AppEnvironment.GetConfiguration().GetConfigSection().GetMaxTextFileSize())
      return;
    throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(ManifestStrings.ResolveString(-42341853), text.Length, AppEnvironment.GetConfiguration().GetConfigSection().GetMaxTextFileSize()));
  }

  /// <summary>
  /// Both conversions are plain casts, so ModuleType and ImportModuleKind must keep identical
  /// numeric values, for example Pdf = 5 in both.
  /// </summary>
  private ImportModuleKind ConvertModule(ImageLoader2.ModuleType module) => (ImportModuleKind) module;

  private ImageLoader2.ModuleType ConvertModule(ImportModuleKind module) => (ImageLoader2.ModuleType) module;

  private ImageLoader2.ModuleType ParseModuleType(string name)
  {
    // Matching is case-insensitive because the name is upper-cased first. Several spellings map to
    // the same module, and an unrecognized name throws with the name in the message.
    string upper = name.ToUpperInvariant();
    if (upper == ManifestStrings.ResolveString(-42341766))
      return ImageLoader2.ModuleType.Tiff;
    if (upper == ManifestStrings.ResolveString(-42341810))
      return ImageLoader2.ModuleType.ImageMagick;
    if (upper == ManifestStrings.ResolveString(-42341820))
      return ImageLoader2.ModuleType.QuickTimeGraphics;
    if (upper == ManifestStrings.ResolveString(-42341806))
      return ImageLoader2.ModuleType.Gdi;
    if (upper == ManifestStrings.ResolveString(-42341720))
      return ImageLoader2.ModuleType.Jbig2;
    if (upper == ManifestStrings.ResolveString(-42341722))
      return ImageLoader2.ModuleType.Eps;
    if (upper == ManifestStrings.ResolveString(-42341700))
      return ImageLoader2.ModuleType.PhotoShop;
    if (upper == ManifestStrings.ResolveString(-42341750))
      return ImageLoader2.ModuleType.DigitalNative;
    if (upper == ManifestStrings.ResolveString(-42071824))
      return ImageLoader2.ModuleType.Eps;
    if (upper == ManifestStrings.ResolveString(-42341662))
      return ImageLoader2.ModuleType.Eps;
    if (upper == ManifestStrings.ResolveString(-42270540))
      return ImageLoader2.ModuleType.ImageMagick;
    if (upper == ManifestStrings.ResolveString(-42341760))
      return ImageLoader2.ModuleType.QuickTimeMovie;
    if (upper == ManifestStrings.ResolveString(-42341730))
      return ImageLoader2.ModuleType.Text;
    if (upper == ManifestStrings.ResolveString(-42341776))
      return ImageLoader2.ModuleType.Gdi;
    if (upper == ManifestStrings.ResolveString(-42341740))
      return ImageLoader2.ModuleType.Wic;
    if (upper == ManifestStrings.ResolveString(-42064301))
      return ImageLoader2.ModuleType.Pdf;
    throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(ManifestStrings.ResolveString(-42341639), name));
  }

  private ColorSpace2 ConvertColorSpace(ColorSpaceKind kind)
  {
    // Converts by member name, ignoring case. Enum.Parse throws ArgumentException if the name does
    // not exist in the target enum.
    return (ColorSpace2) System.Enum.Parse(typeof (ColorSpace2), kind.ToString(), true);
  }

  private ColorSpaceKind ConvertColorSpace(ColorSpace2 colorSpace)
  {
    return (ColorSpaceKind) System.Enum.Parse(typeof (ColorSpaceKind), colorSpace.ToString(), true);
  }

  internal bool IsDocumentFormat()
  {
    // Decided from options.Module, which after a successful load equals the module that loaded the
    // image.
    if (this.options.Module == ImportModuleKind.Eps || this.options.Module == ImportModuleKind.Pdf || this.options.Module == ImportModuleKind.Svg || this.options.Module == ImportModuleKind.SwfVector || this.options.Module == ImportModuleKind.Xps || this.options.Module == ImportModuleKind.XpsAny || this.options.Module == ImportModuleKind.OpenOffice || this.options.Module == ImportModuleKind.Text)
      return true;
    return false;
  }

  internal double GetBaseDpi()
  {
    // Document formats use their own base DPI when they carry no resolution: 72 for PDF, SVG and
    // EPS, and 96 for the rest, which is also the default.
    switch (this.options.Module)
    {
      case ImportModuleKind.SwfVector:
      case ImportModuleKind.Xps:
      case ImportModuleKind.XpsAny:
      case ImportModuleKind.OpenOffice:
        return 96.0;
      case ImportModuleKind.Pdf:
      case ImportModuleKind.Svg:
      case ImportModuleKind.Eps:
        return 72.0;
    }
    return 96.0;
  }

  private void ApplySettings()
  {
    // Requires both an image and settings. The viewport is recomputed only when the smoothing flag
    // actually changes.
    if (this.image.GetSmoothing() != this.GetSettings().IsClipEnabled())
    {
      this.image.SetSmoothing(this.GetSettings().IsClipEnabled());
      this.UpdateViewport();
    }
    this.image.SetLevel(this.GetSettings().GetPageNumber());
    this.image.SetLabel(this.GetSettings().GetRenderingIntent().ToString());
    // A color space is applied only when settings request one that differs from the image's
    // current color space.
    if (this.GetSettings().GetColorSpace().HasValue && this.GetSettings().GetColorSpace().Value != this.GetColorSpace())
      this.image.SetProperty(this.ConvertColorSpace(this.GetSettings().GetColorSpace().Value));
    // A time position set through SetPosition takes precedence over a frame index, and both paths
    // already refresh the layout before the final refresh below.
    if (this.GetSettings().HasRotationAngle())
      this.SetPosition(this.GetSettings().GetRotationAngle());
    else
      this.SetCurrentFrame(this.GetSettings().GetFrameIndex());
    this.RefreshLayout();
  }

  private void AfterLoad()
  {
    if (this.image == null)
      return;
    // This order runs after every successful load: SwfVector resolution is adjusted first, then
    // the viewport is computed, then the current page's rotation is applied.
    this.NormalizeVectorResolution();
    this.UpdateViewport();
    this.ApplyPageRotation();
  }

  private void NormalizeVectorResolution()
  {
    if (this.image == null || this.moduleType != ImageLoader2.ModuleType.SwfVector)
      return;
    double baseDpi = this.GetBaseDpi();
    // Rescales both values by the ratio of base DPI to stored resolution. For example, base 96
    // over a resolution of 72 multiplies each value by 96/72 ≈ 1.33.
    this.image.Gamma *= baseDpi / this.image.HorizontalResolution;
    this.image.Threshold *= baseDpi / this.image.VerticalResolution;
  }

  private void ApplyPageRotation()
  {
    if (this.image == null || this.image.Frames == null)
      return;
    Document2 frames = this.image.Frames;
    // Rotation is applied only when the current page's entry in the object store is a PageRef; any
    // other object, or none, leaves the image unchanged.
    if (!(frames.IndirectObjectStore[frames.CurrentPage] is PageRef page))
      return;
    this.image.SetCompression(page.Rotation);
  }

  internal void RefreshLayout()
  {
    if (this.image == null)
      return;
    // The PDF page size is updated before the viewport is recomputed.
    this.UpdatePdfPageSize();
    this.UpdateViewport();
  }

  internal BoundingBox ComputeViewport(WebAlvetor.ImageGlue6.Canvas target, ImageRenderOptions renderOptions)
  {
    // Both overloads store their arguments on the loader first, because the parameterless
    // ComputeViewport and MeasurePage read the canvas and settings from these fields.
    this.SetCanvas(target);
    this.SetSettings(renderOptions);
    return this.ComputeViewport();
  }

  internal BoundingBox ComputeViewport(WebAlvetor.ImageGlue6.Canvas target)
  {
    this.SetCanvas(target);
    return this.ComputeViewport();
  }

  private void MapSubRect(BoundingBox area, ref BoundingBox target)
  {
    BoundingBox current = this.GetViewport();
    // An area at least as large as the viewport in both dimensions leaves target unchanged.
    if (area.GetWidth() >= current.GetWidth() && area.GetHeight() >= current.GetHeight())
      return;
    BoundingBox mapped = new BoundingBox();
    // Each edge is mapped proportionally from viewport coordinates into target, then truncated to
    // int. For example, with a viewport 1000 wide from 0, a target 500 wide at left 10 and an area
    // left of 200: 200 / 1000 × 500 + 10 = 110.
    mapped.SetLeft((int) ((double) (area.GetLeft() - current.GetLeft()) / (double) current.GetWidth() * (double) target.GetWidth()) + target.GetLeft());
    mapped.SetRight((int) ((double) (area.GetRight() - current.GetLeft()) / (double) current.GetWidth() * (double) target.GetWidth()) + target.GetLeft());
    mapped.SetTop((int) ((double) (area.GetTop() - current.GetTop()) / (double) current.GetHeight() * (double) target.GetHeight()) + target.GetTop());
    mapped.SetBottom((int) ((double) (area.GetBottom() - current.GetTop()) / (double) current.GetHeight() * (double) target.GetHeight()) + target.GetTop());
    target = mapped;
  }

  internal Vector2 MeasurePage(double width, double height, out bool changed)
  {
    BoundingBox bounds = new BoundingBox(0.0, 0.0, width, height);
    // The short-circuit means ClampScale is evaluated only when HasSizeFlags is false. Either one
    // being true replaces the requested size with the settings' raw bounds.
    if (this.GetSettings().HasSizeFlags() || this.GetSettings().ClampScale(width, height))
      bounds = this.GetSettings().ComputeRawBounds();
    this.GetSettings().FitToBounds(bounds);
    Vector2 size = this.GetCanvas().GetSize(bounds.GetWidth(), bounds.GetHeight());
    // The returned size is read back from the canvas after ApplySizeChecked, not taken from the
    // computed size, so it reflects what was actually applied.
    changed = this.GetSettings().ApplySizeChecked(this.GetCanvas(), size, !this.GetSettings().GetHasAlpha());
    return new Vector2(this.GetCanvas().Width, this.GetCanvas().Height);
  }

  internal void UpdatePdfPageSize()
  {
    // Runs only for PDF loads with frames and with settings present. The chosen page box's width
    // and height are written to the image as Gamma and Threshold.
    if (this.GetSettings() == null || this.options.Module != ImportModuleKind.Pdf || this.image.Frames == null)
      return;
    this.GetSettings().SetTargetSize(this.GetPageBox(this.GetSettings().GetPdfBox()));
    this.image.Gamma = this.GetSettings().GetTargetSize().GetWidth();
    this.image.Threshold = this.GetSettings().GetTargetSize().GetHeight();
  }

  internal string ExtractDirectives(string text)
  {
    // A null or empty input yields an empty string.
    if (text == null || text.Length == 0)
      return string.Empty;
    System.Text.StringBuilder builder = new System.Text.StringBuilder();
    foreach (System.Text.RegularExpressions.Match m in ValueParser2.MatchKeyValues(text))
    {
      string[] pair = ValueParser2.ExtractKeyValue(m);
      if (pair != null)
      {
        // The page-label key and the module-list key are consumed here. Every other pair is
        // re-emitted through a format string for ParseDirectives, and matches that ExtractKeyValue
        // rejects are dropped.
        if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42045466)))
          this.SetPageLabel(pair[1]);
        else if (GeneralUtilities.EqualsIgnoreCase(pair[0], ManifestStrings.ResolveString(-42341497)))
        {
          // Parsed modules are appended to moduleTypes, so repeated directives accumulate. An
          // unknown name throws from ParseModuleType.
          foreach (string name in ValueParser2.SplitValues(pair[1], new char[1]{ ',' }))
            this.GetModuleTypes().Add(this.ParseModuleType(name));
        }
        else
          builder.AppendFormat(ManifestStrings.ResolveString(-42387526), m.Value);
      }
    }
    return builder.ToString();
  }

  private void SetExtensionFromHint(string hint)
  {
    string extension = System.IO.Path.GetExtension(hint);
    // Path.GetExtension returns null only for a null input, so both checks guard the same case.
    if (hint == null || extension == null)
      throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42341487));
    // A hint without an extension is compared whole against known names and mapped to a fixed
    // extension.
    if (extension.Length == 0)
    {
      if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42341391)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42341412)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42398794)))
        extension = ManifestStrings.ResolveString(-42401012);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42426638)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42263871)))
        extension = ManifestStrings.ResolveString(-42072034);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342353)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42071096)))
        extension = ManifestStrings.ResolveString(-42071068);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42426684)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42045332)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42071054)))
        extension = ManifestStrings.ResolveString(-42071063);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342392)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342376)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342296)))
        extension = ManifestStrings.ResolveString(-42287616);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342298)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342282)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42430750)))
        extension = ManifestStrings.ResolveString(-42287492);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42207300)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342330)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42430728)))
        extension = ManifestStrings.ResolveString(-42287430);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342313)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342233)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342217)))
        extension = ManifestStrings.ResolveString(-42287510);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42207313)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342259)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42244068)))
        extension = ManifestStrings.ResolveString(-42287442);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342254)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342173)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342160)))
        extension = ManifestStrings.ResolveString(-42287534);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42207393)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342193)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342177)))
        extension = ManifestStrings.ResolveString(-42287519);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342187)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342107)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42398878)))
        extension = ManifestStrings.ResolveString(-42399016);
      else if (GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342091)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42342139)) || GeneralUtilities.EqualsIgnoreCase(hint, ManifestStrings.ResolveString(-42398892)))
        extension = ManifestStrings.ResolveString(-42401080);
    }
    // A hint that maps to no extension is stored unchanged as the page label.
    this.SetPageLabel(extension.Length > 0 ? extension : hint);
  }

  private void UpdateViewport()
  {
    if (this.image == null)
      return;
    // Physical bounds are in points (72 per inch) and are converted with dpi / 72. For example, a
    // width of 612 at 96 DPI becomes 816. The second coordinate comes from the physical Bottom.
    if (this.image.PhysicalBounds.Width > 0.0 && this.image.PhysicalBounds.Height > 0.0)
    {
      // Document formats with settings may override the DPI through the low and high limits, for X
      // and Y respectively.
      bool useSettings = this.GetSettings() != null && this.IsDocumentFormat();
      double dpiX;
      if (!useSettings || !this.GetSettings().GetLowLimit().HasValue)
        dpiX = this.GetDpiX();
      else
        dpiX = this.GetSettings().GetLowLimit().Value;
      double dpiY;
      if (!useSettings || !this.GetSettings().GetHighLimit().HasValue)
        dpiY = this.GetDpiY();
      else
        dpiY = this.GetSettings().GetHighLimit().Value;
      this.viewport = new BoundingBox(this.image.PhysicalBounds.Left * dpiX / 72.0, this.image.PhysicalBounds.Bottom * dpiY / 72.0, this.image.PhysicalBounds.Width * dpiX / 72.0, this.image.PhysicalBounds.Height * dpiY / 72.0);
    }
    else
    {
      // Without physical bounds the viewport is the pixel frame. Document formats with settings
      // then rescale each axis by limit / DPI: a frame 800 wide at 96 DPI with a low limit of 192
      // gets a right edge of 1600.
      this.viewport = new BoundingBox(0.0, 0.0, image.FrameWidth, image.FrameHeight);
      if (this.GetSettings() == null || !this.IsDocumentFormat())
        return;
      if (this.GetSettings().GetLowLimit().HasValue)
      {
        double dpi = this.GetDpiX();
        this.viewport.SetLeft(this.viewport.GetLeft() * this.GetSettings().GetLowLimit().Value / dpi);
        this.viewport.SetRight(this.viewport.GetRight() * this.GetSettings().GetLowLimit().Value / dpi);
      }
      if (!this.GetSettings().GetHighLimit().HasValue)
        return;
      double dpiVertical = this.GetDpiY();
      this.viewport.SetTop(this.viewport.GetTop() * this.GetSettings().GetHighLimit().Value / dpiVertical);
      this.viewport.SetBottom(this.viewport.GetBottom() * this.GetSettings().GetHighLimit().Value / dpiVertical);
    }
  }

  internal ManagedImage GetSource() => this.image;

  internal ReadOptions GetOptions() => this.options;

  internal ImageRenderOptions GetSettings() => this.settings;

  internal void SetSettings(ImageRenderOptions renderOptions) => this.settings = renderOptions;

  internal WebAlvetor.ImageGlue6.Canvas GetCanvas() => this.canvas;

  internal void SetCanvas(WebAlvetor.ImageGlue6.Canvas target) => this.canvas = target;

  private bool PrefersNativeTiff()
  {
    // Either of the two flags makes GetCandidateModules use its extension-based shortlist.
    return this.GetOptions().HasFlag((ExportFormat) 2) || this.GetOptions().HasFlag((ExportFormat) 1);
  }

  public enum ModuleType
  {
    /// <summary>
    /// Default is never loaded directly; GetCandidateModules replaces it with the result of
    /// detection or with a fallback sequence.
    /// </summary>
    Default = 0,
    SwfVector = 1,
    Xps = 2,
    XpsAny = 3,
    OpenOffice = 4,
    Pdf = 5,
    Svg = 6,
    Eps = 7,
    BasicImage = 8,
    Tiff = 9,
    QuickTimeGraphics = 10,
    Gdi = 11,
    Jbig2 = 12,
    PhotoShop = 13,
    DigitalNative = 14,
    ImageMagick = 15,
    QuickTimeMovie = 16,
    Text = 17,
    Wic = 18,
    FlashPix = 19,
    MSOffice = 20,
    WordGlue = 21,
    RichTextFormat = 22,
    Jpeg2000 = 23,
  }
}

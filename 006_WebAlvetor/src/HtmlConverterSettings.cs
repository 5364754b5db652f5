/*
 * Holds the HTML conversion settings for one Document2. Most of them live in a PropertyBag built
 * over that document's native document: each such property reads and writes one named slot, and
 * most setters then call GC.KeepAlive on the host. Connection options, worker options and
 * FireShield file-access settings are separate objects, created lazily on first use. Connection
 * options are built from the FireShield access rules and are discarded by ResetEngineSettings.
 * EngineOptionsView shares the host and bag, and the two filter classes store nothing themselves
 * but forward every member to the settings they wrap. Tagged-location lookup and link conversion
 * use the host's web renderer when it exists and otherwise use the bag.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal partial class HtmlConverterSettings {

  /// <summary>
  /// Plain instance flag, reached only through GetThemeFlag and SetThemeFlag. It is kept outside
  /// the bag, so an EngineOptionsView made from this object has its own copy, which starts false
  /// because the private constructor never sets it.
  /// </summary>
  private bool themeFlag;
  /// <summary>
  /// The document these settings belong to. The bag in Options was built from its native document,
  /// and setters call GC.KeepAlive on it so it stays reachable until each bag call has returned.
  /// RenderDelegate and RenderHandler2 store their handlers directly on it.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal Document2 Host;
  /// <summary>
  /// Backing store for most settings below. Each property maps to one named slot. Enum properties
  /// are stored as ints, or as CodecKind for Engine, and are cast back on read.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal PropertyBag Options;
  /// <summary>
  /// Comes from the public constructor, or is built on demand by GetEngineSettings.
  /// ResetEngineSettings sets it to null so that the next access builds a new one.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal ConnectionOptions connectionOptions;
  /// <summary>
  /// Created on the first read of WorkerOptions4. ResetEngineSettings resets the engine through it
  /// only if it already exists.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal EngineSettingsAccessor workerOptions;
  /// <summary>
  /// Created on the first read of FireShield. GetEngineSettings reads its AccessRules when building
  /// new connection options, so that path creates this field as well.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private FileAccessSettings fileAccess;
  /// <summary>
  /// One view shared by MSHtmlOptions, GeckoOptions, ChromeOptions and WebKitOptions. Whichever of
  /// the four is read first creates it, and the others return the same object afterwards.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private HtmlConverterSettings.EngineOptionsView optionsView;

  /// <summary>
  /// Builds a fresh bag over the document's native document through the private constructor, then
  /// stores the given connection options. If b is null, GetEngineSettings builds options from the
  /// FireShield rules on first use.
  /// </summary>
  internal HtmlConverterSettings(Document2 a, ConnectionOptions b)
  : this(a, new PropertyBag(a.nativeDocument)) {
    // Host was assigned by the chained constructor. Keeping it reachable up to here covers the bag
    // construction that used its native document.
    GC.KeepAlive(Host);
    this.connectionOptions = b;
  }

  /// <summary>
  /// Used by the public constructor and by EngineOptionsView. Passing in an existing bag makes the
  /// new object read and write the very slots of the object the bag came from.
  /// </summary>
  private HtmlConverterSettings(Document2 a, PropertyBag b) {
    this.Host = a;
    this.Options = b;
  }

    /// <summary>
    /// Returns an error object rather than throwing it, and only for one combination: the Gecko
    /// engine with MediaType3 equal to CssMediaType.Same while EnableScripting3 is false. For
    /// example, Gecko with Same and scripting on gives null, and any other engine gives null
    /// whatever the media type and scripting values are.
    /// </summary>
    internal System.Exception GetEngineError() {
      switch(this.Engine) {
        case HtmlEngine.Gecko:
          return this.MediaType3 == CssMediaType.Same && !this.EnableScripting3 ? IGException.Create(ManifestStrings.ResolveString(-42389183)) : null;
        default:
          return null;
      }
    }

  /// <summary>
  /// Returns the shared EngineOptionsView typed as ISettingsHost. The view uses the same Host and
  /// bag as this object, so a write through either one is seen by the other.
  /// </summary>
  [Category("Settings")]
  [Description("An object that provides access to only the HTML options supported by the MSHTML engine.")]
  public virtual ISettingsHost MSHtmlOptions {
    get {
      if (this.optionsView == null) {
        this.optionsView = new HtmlConverterSettings.EngineOptionsView(this);
      }
      return this.optionsView;
    }
  }
  /// <summary>
  /// The same shared view as MSHtmlOptions, exposed through IRenderSettings.
  /// </summary>
  [Category("Settings")]
  [Description("An object that provides access to only the HTML options supported by the Gecko HTML engine.")]
  public virtual IRenderSettings GeckoOptions {
    get {
      if (this.optionsView == null) {
        this.optionsView = new HtmlConverterSettings.EngineOptionsView(this);
      }
      return this.optionsView;
    }
  }
  /// <summary>
  /// The same shared view again, exposed through IChromeOptions.
  /// </summary>
  [Category("Settings")]
  [Description("An object that provides access to only the HTML options supported by the ABCChrome engine.")]
  public virtual IChromeOptions ChromeOptions {
    get {
      if (this.optionsView == null) {
        this.optionsView = new HtmlConverterSettings.EngineOptionsView(this);
      }
      return this.optionsView;
    }
  }
  /// <summary>
  /// The same shared view again, exposed through IBrowserOptions.
  /// </summary>
  [Category("Settings")]
  [Description("An object that provides access to only the HTML options supported by the WebKit engine.")]
  public virtual IBrowserOptions WebKitOptions {
    get {
      if (this.optionsView == null) {
        this.optionsView = new HtmlConverterSettings.EngineOptionsView(this);
      }
      return this.optionsView;
    }
  }
  /// <summary>
  /// Builds a new filter on every read. The filter holds only a reference to this object, so
  /// separate instances read and write the same settings.
  /// </summary>
  [System.Obsolete("Use ForMSHtml instead.")]
  [Category("Settings")]
  [Description("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")]
  public virtual HtmlConverterSettings.MSHtmlOptionsFilter ForMSHtml {
    get {
      return new HtmlConverterSettings.MSHtmlOptionsFilter(this);
    }
  }
  /// <summary>
  /// Same pattern as ForMSHtml: a new wrapper on each read that exposes the Gecko subset of
  /// settings.
  /// </summary>
  [System.Obsolete("Use ForGecko instead.")]
  [Category("Settings")]
  [Description("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
  public virtual HtmlConverterSettings.GeckoOptionsFilter ForGecko {
    get {
      return new HtmlConverterSettings.GeckoOptionsFilter(this);
    }
  }
  /// <summary>
  /// Kept in the bag's Left slot. As with the other bag-backed setters, the value goes through
  /// unchanged with no range check at this level, and GC.KeepAlive follows the write.
  /// </summary>
  [Category("Settings")]
  [Description("The width of the virtual browser in pixels.")]
  public virtual int VirtualWidth {
    get { return this.Options.Left(); }
    set {
      this.Options.SetLeft(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the bag's Title slot. Both filters forward their UserName to this property.
  /// </summary>
  [Category("Settings")]
  [Description("A user name to be used for authentication.")]
  public virtual string UserName3 {
    get { return this.Options.Title(); }
    set {
      this.Options.SetTitle(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the bag's Description slot. Both filters forward their Password here.
  /// </summary>
  [Category("Settings")]
  [Description("A password to be used for authentication.")]
  public virtual string Password3 {
    get { return this.Options.Description(); }
    set {
      this.Options.SetDescription(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the Source slot. Null and empty strings are handed to the bag as given.
  /// </summary>
  [Category("Settings")]
  [Description("The base URL to use for all relative URLs in the page.")]
  public virtual string BaseUrl {
    get { return this.Options.Source(); }
    set {
      this.Options.SetSource(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the IsLocked slot. The flags that follow use the same pattern, one bag flag per
  /// property.
  /// </summary>
  [Category("Settings")]
  [Description("Whether hyperlinks should be live.")]
  public virtual bool LiveHyperlinks2 {
    get { return this.Options.IsLocked(); }
    set {
      this.Options.SetIsLocked(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether form fields should be live.")]
  public virtual bool LiveFormFields2 {
    get { return this.Options.IsHidden(); }
    set {
      this.Options.SetIsHidden(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether movies and other active content should be live.")]
  public virtual bool LiveActiveContent {
    get { return this.Options.IsReadOnly(); }
    set {
      this.Options.SetIsReadOnly(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether the location of certain tags should be noted.")]
  public virtual bool NoteTagLocations2 {
    get { return this.Options.IsSelected(); }
    set {
      this.Options.SetIsSelected(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Nullable, unlike the plain bool flags, so the bag slot can hold a third "not set" state
  /// besides true and false.
  /// </summary>
  [Category("Settings")]
  [Description("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
  public virtual bool? TrackHtmlIds {
    get {
      return this.Options.Approved();
    }
    set {
      // These two nullable flags skip the KeepAlive that the other setters use; null passes
      // straight through to the bag.
      this.Options.SetApproved(value);
    }
  }
  /// <summary>
  /// Same nullable pattern as TrackHtmlIds, kept in the Validated slot.
  /// </summary>
  [Category("Settings")]
  [Description("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
  public virtual bool? TrackHtmlNames {
    get {
      return this.Options.Validated();
    }
    set {
      this.Options.SetValidated(value);
    }
  }
  [Category("Settings")]
  [Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
  public virtual bool AllowTargetWindows {
    get { return this.Options.IsEnabled(); }
    set {
      this.Options.SetIsEnabled(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
  public virtual bool DistinctFormValues3 {
    get { return this.Options.IsVisibleInList(); }
    set {
      this.Options.SetIsVisibleInList(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether font substitution should be used to reduce file size.")]
  public virtual bool FontSubstitution2 {
    get { return this.Options.IsPinned(); }
    set {
      this.Options.SetIsPinned(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether fonts should be embedded rather than referenced.")]
  public virtual bool EmbedFonts3 {
    get { return this.Options.IsFavorite(); }
    set {
      this.Options.SetIsFavorite(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether embedded fonts should be subset.")]
  public virtual bool SubsetFonts3 {
    get { return this.Options.IsArchived(); }
    set {
      this.Options.SetIsArchived(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether fonts with restricted licensing should be protected from embedding.")]
  public virtual bool ProtectRestrictedFonts2 {
    get { return this.Options.IsDirty(); }
    set {
      this.Options.SetIsDirty(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the Rank slot. This layer does no clamping, so any int reaches the bag.
  /// </summary>
  [Category("Settings")]
  [Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
  public virtual int JpegQuality {
    get { return this.Options.Rank(); }
    set {
      this.Options.SetRank(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the Count slot. Zero or negative values are stored as given.
  /// </summary>
  [Category("Settings")]
  [Description("The maximum amount of time allowed for obtaining a page (ms).")]
  public virtual int PageTimeout3 {
    get { return this.Options.Count(); }
    set {
      this.Options.SetCount(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the Index slot. MinContentItems3 and RetryCount3 below are plain int slots with no
  /// validation here.
  /// </summary>
  [Category("Settings")]
  [Description("The minimum number of content items required for a page to be valid.")]
  public virtual int MinContentItems3 {
    get { return this.Options.Index(); }
    set {
      this.Options.SetIndex(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The number of times a page should be retried if unavailable or invalid.")]
  public virtual int RetryCount3 {
    get { return this.Options.Depth(); }
    set {
      this.Options.SetDepth(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether content should be rendered in multipaged format.")]
  public virtual bool MultiPaged {
    get { return this.Options.IsDeleted(); }
    set {
      this.Options.SetIsDeleted(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to hide the background color of a page.")]
  public virtual bool HideBackgroundColor {
    get { return this.Options.IsDefault(); }
    set {
      this.Options.SetIsDefault(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Additional HTTP headers to send in the request.")]
  public virtual string ExtraHeaders {
    get { return this.Options.Label(); }
    set {
      this.Options.SetLabel(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The user-agent string.")]
  public virtual string UserAgent2 {
    get { return this.Options.Comment(); }
    set {
      this.Options.SetComment(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("A script to be run after the page is loaded.")]
  public virtual string ScriptAfterLoad {
    get { return this.Options.Tooltip(); }
    set {
      this.Options.SetTooltip(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Stored as the enum's int value in the Priority slot and cast back on read. An int with no
  /// matching HttpMethod member would come back as that raw value.
  /// </summary>
  [Category("Settings")]
  [Description("The request method for URL.")]
  public virtual HttpMethod RequestMethod3 {
    get { return (HttpMethod) this.Options.Priority(); }
    set {
      this.Options.SetPriority((int) value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to disable automatic cookies.")]
  public virtual bool DisableCookies2 {
    get { return this.Options.IsLoaded(); }
    set {
      this.Options.SetIsLoaded(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to reload page.")]
  public virtual bool ReloadPage2 {
    get { return this.Options.IsPublic(); }
    set {
      this.Options.SetIsPublic(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Stored as a CodecKind and cast both ways, so HtmlEngine and CodecKind must keep matching
  /// underlying values. GetEngineError and ResolveStatus both switch on this property.
  /// </summary>
  [Category("Settings")]
  [Description("The rendering engine to use for HTML conversion.")]
  public virtual HtmlEngine Engine {
    get {
      CodecKind a = this.Options.Category();
      // The getter also keeps Host alive, between the bag read and the cast.
      GC.KeepAlive(Host);
      return (HtmlEngine) a;
    }
    set {
      this.Options.SetCategory((CodecKind) value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Int in the Weight slot. GetEngineError reads it, and the Gecko filter exposes it as CssMedia.
  /// </summary>
  [Category("Settings")]
  [Description("The CSS media to use.")]
  public virtual CssMediaType MediaType3 {
    get { return (CssMediaType) this.Options.Weight(); }
    set {
      this.Options.SetWeight((int) value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// This setting and DisableVectorCoercion share the VectorCoercionMode enum but sit in separate
  /// slots, Width here and Offset there.
  /// </summary>
  [Category("Settings")]
  [Description("The conditions under which to coerce a vector output.")]
  public virtual VectorCoercionMode CoerceVectorOutput {
    get { return (VectorCoercionMode) this.Options.Width(); }
    set {
      this.Options.SetWidth((int) value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The conditions under which to disable vector-output coercion.")]
  public virtual VectorCoercionMode DisableVectorCoercion {
    get { return (VectorCoercionMode) this.Options.Offset(); }
    set {
      this.Options.SetOffset((int) value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to host a WebBrowser control.")]
  public virtual bool HostWebBrowser2 {
    get { return this.Options.IsTemporary(); }
    set {
      this.Options.SetIsTemporary(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to deactivate the WebBrowser.")]
  public virtual bool DeactivateWebBrowser2 {
    get { return this.Options.IsHeader(); }
    set {
      this.Options.SetIsHeader(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// The enum is stored as an int in the Position slot. DataModule below does the same with the
  /// Size slot.
  /// </summary>
  [Category("Settings")]
  [Description("The method for loading URI/HTML.")]
  public virtual LoadMethodType LoadMethod2 {
    get { return (LoadMethodType) this.Options.Position(); }
    set {
      this.Options.SetPosition((int) value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The module for obtaining URI/HTML data.")]
  public virtual ContentSource DataModule {
    get { return (ContentSource) this.Options.Size(); }
    set {
      this.Options.SetSize((int) value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the IsLinked slot. With the Gecko engine and CssMediaType.Same, false here makes
  /// GetEngineError return an error.
  /// </summary>
  [Category("Settings")]
  [Description("Whether to enable JavaScript and VBScript.")]
  public virtual bool EnableScripting3 {
    get { return this.Options.IsLinked(); }
    set {
      this.Options.SetIsLinked(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to enable ActiveX.")]
  public virtual bool EnableActiveX2 {
    get { return this.Options.IsMarked(); }
    set {
      this.Options.SetIsMarked(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to enable Java.")]
  public virtual bool EnableJava2 {
    get { return this.Options.IsAnimated(); }
    set {
      this.Options.SetIsAnimated(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to enable Video.")]
  public virtual bool EnableVideo2 {
    get { return this.Options.IsScrollable(); }
    set {
      this.Options.SetIsScrollable(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to resynchronize page.")]
  public virtual bool Resynchronize {
    get { return this.Options.IsWrapped(); }
    set {
      this.Options.SetIsWrapped(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether any proxy servers should re-request items of content.")]
  public virtual bool ProxyRerequest3 {
    get { return this.Options.IsSticky(); }
    set {
      this.Options.SetIsSticky(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Get-only auto-property with no bag slot. ApplyFlags writes theme state to the bag and does not
  /// change this value.
  /// </summary>
  [Category("Settings")]
  [Description("Whether to use theme.")]
  public virtual bool UseTheme2 {
    get;
  }
  /// <summary>
  /// Also get-only and independent of the bag, so it is not kept in step with UseTheme2 or
  /// ApplyFlags here.
  /// </summary>
  [Category("Settings")]
  [Description("Whether not to use theme.")]
  public virtual bool DontUseTheme {
    get;
  }
  [Category("Settings")]
  [Description("Whether the page cache should be searched first.")]
  public virtual bool SearchCacheFirst2 {
    get { return this.Options.IsFrozen(); }
    set {
      this.Options.SetIsFrozen(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the Shift slot. CacheCapacity below uses the Scale slot.
  /// </summary>
  [Category("Settings")]
  [Description("The length of time that pages can be held in the cache (ms).")]
  public virtual int CacheDuration {
    get { return this.Options.Shift(); }
    set {
      this.Options.SetShift(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The number of pages that can be held in the cache.")]
  public virtual int CacheCapacity {
    get { return this.Options.Scale(); }
    set {
      this.Options.SetScale(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The maximum size at which an image may be regarded as atomic.")]
  public virtual int AtomicImageLimit {
    get { return this.Options.Margin(); }
    set {
      this.Options.SetMargin(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether HTML pages are marked up before conversion to PDF.")]
  public virtual bool MarkUpBeforePdf {
    get { return this.Options.IsCompact(); }
    set {
      this.Options.SetIsCompact(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
  public virtual bool CheckPdfLayout {
    get { return this.Options.IsSelectable(); }
    set {
      this.Options.SetIsSelectable(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to automatically clip redundant content at the end of the page.")]
  public virtual bool ClipRedundantContent {
    get { return this.Options.IsResizable(); }
    set {
      this.Options.SetIsResizable(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to improve the support for page-break-inside of avoid.")]
  public virtual bool AvoidBreakInside2 {
    get { return this.Options.IsTransparent(); }
    set {
      this.Options.SetIsTransparent(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to improve the support for page break in table to prevent missing rows.")]
  public virtual bool TableRowBreaks {
    get { return this.Options.IsRounded(); }
    set {
      this.Options.SetIsRounded(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to disable the default background color.")]
  public virtual bool DisableDefaultBackground2 {
    get { return this.Options.IsBordered(); }
    set {
      this.Options.SetIsBordered(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether to disable the snap rounding of coordinates and lengths.")]
  public virtual bool DisableSnapRounding2 {
    get { return this.Options.IsShadowed(); }
    set {
      this.Options.SetIsShadowed(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The minimum width to be used for auto-sized pages.")]
  public virtual int MinAutoWidth3 {
    get { return this.Options.Opacity(); }
    set {
      this.Options.SetOpacity(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The percentage of the current drawing area in which HTML breaks can occur.")]
  public virtual int BreakAreaPercent {
    get { return this.Options.Angle(); }
    set {
      this.Options.SetAngle(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The page break logic for HTML.")]
  public virtual PageBreakMode PageBreakLogic2 {
    get { return (PageBreakMode) this.Options.Zoom(); }
    set {
      this.Options.SetZoom((int) value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Kept in the Padding slot. RepaintTimeout below uses the Tab slot.
  /// </summary>
  [Category("Settings")]
  [Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")]
  public virtual int PaintWaitInterval {
    get { return this.Options.Padding(); }
    set {
      this.Options.SetPadding(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
  public virtual int RepaintTimeout {
    get { return this.Options.Tab(); }
    set {
      this.Options.SetTab(value);
      GC.KeepAlive(Host);
    }
  }
  /// <summary>
  /// Write-only access to the IsGrouped slot, since this class has no matching getter. SetFlagTwo
  /// does the same for the IsWatched slot.
  /// </summary>
  internal virtual void SetFlagOne(bool a) {
    this.Options.SetIsGrouped(a);
    GC.KeepAlive(Host);
  }
  /// <summary>
  /// Kept in the IsNested slot. The value seen before any write is whatever the bag starts with.
  /// </summary>
  [Category("Settings")]
  [Description("Ignores certificate-related errors. Defaults to true.")]
  public virtual bool IgnoreCertificateErrors {
    get { return this.Options.IsNested(); }
    set {
      this.Options.SetIsNested(value);
      GC.KeepAlive(Host);
    }
  }
  [Category("Settings")]
  [Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
  public virtual bool UseProxyServer {
    get { return this.Options.IsHighlighted(); }
    set {
      this.Options.SetIsHighlighted(value);
      GC.KeepAlive(Host);
    }
  }
  internal virtual void SetFlagTwo(bool a) {
    this.Options.SetIsWatched(a);
    GC.KeepAlive(Host);
  }
  /// <summary>
  /// Returns the plain field, not a bag value, so ApplyFlags calls do not change what this returns.
  /// </summary>
  internal virtual bool GetThemeFlag() {
    return this.themeFlag;
  }
  internal virtual void SetThemeFlag(bool a) {
    this.themeFlag = a;
  }

  /// <summary>
  /// These internal get/set pairs work on ConnectionOptions through GetEngineSettings, so the first
  /// call to any of them creates the options. After ResetEngineSettings, a read returns the value
  /// held by the newly built options, not the one set before the reset.
  /// </summary>
  internal bool GetOptionD() {
    return this.GetEngineSettings().Compress;
  }

  internal void SetOptionD(bool a) {
    this.GetEngineSettings().Compress = a;
  }

  internal bool GetOptionE() {
    return this.GetEngineSettings().KeepAlive;
  }

  internal void SetOptionE(bool a) {
    this.GetEngineSettings().KeepAlive = a;
  }

  /// <summary>
  /// Returns the Authenticator member, typed BoundsRect. SetBounds is its setter.
  /// </summary>
  internal BoundsRect GetOptionF() {
    return this.GetEngineSettings().Authenticator;
  }

  internal void SetBounds(BoundsRect a) {
    this.GetEngineSettings().Authenticator = a;
  }

  /// <summary>
  /// GetOptionG pairs with SetStartAnchor over Locale, and GetOptionH pairs with SetEndAnchor over
  /// Region.
  /// </summary>
  internal string GetOptionG() {
    return this.GetEngineSettings().Locale;
  }

  internal void SetStartAnchor(string a) {
    this.GetEngineSettings().Locale = a;
  }

  internal string GetOptionH() {
    return this.GetEngineSettings().Region;
  }

  internal void SetEndAnchor(string a) {
    this.GetEngineSettings().Region = a;
  }

  internal bool GetOptionI() {
    return this.GetEngineSettings().TraceEnabled;
  }

  internal void SetOptionI(bool a) {
    this.GetEngineSettings().TraceEnabled = a;
  }

  internal bool GetOptionJ() {
    return this.GetEngineSettings().UseCache;
  }

  internal void SetOptionJ(bool a) {
    this.GetEngineSettings().UseCache = a;
  }

  /// <summary>
  /// The first call, or the first call after ResetEngineSettings, builds options from
  /// FireShield.AccessRules, which also creates the FileAccessSettings if needed. Later calls
  /// return that same object until the next reset.
  /// </summary>
  internal ConnectionOptions GetEngineSettings() {
    if(this.connectionOptions == null) {
      this.connectionOptions = new ConnectionOptions(this.FireShield.AccessRules);
    }
    return this.connectionOptions;
  }

  /// <summary>
  /// Created once with this object as its owner. ResetEngineSettings resets it in place instead of
  /// replacing it.
  /// </summary>
  [Category("Settings")]
  [Description("The options for new worker processes.")]
  public virtual EngineSettingsAccessor WorkerOptions4 {
    get {
      if(this.workerOptions == null) {
        this.workerOptions = new EngineSettingsAccessor(this);
      }
      return this.workerOptions;
    }
  }

  /// <summary>
  /// Passes through to the Headers member of the connection options, creating those options first
  /// if needed. A later ResetEngineSettings discards whatever was set through this property.
  /// </summary>
  [Category("Settings")]
  [Description("A set of command options specific to the HTML engine. For example the ABCChrome engine accepts an ISO 639-1 lang parameter such as en-GB or es.")]
  public Dictionary<string, string> EngineCommandOptions {
    get {
      return this.GetEngineSettings().Headers;
    }
    set {
      this.GetEngineSettings().Headers = value;
    }
  }

  /// <summary>
  /// Returns the Sources rule builder of the current connection options. After a reset, the next
  /// call returns the builder belonging to the new options.
  /// </summary>
  internal RuleBuilder GetEngineHandle() {
    return this.GetEngineSettings().Sources;
  }

  /// <summary>
  /// Backed by the BufferSize member of the connection options. SetThreadCount below writes the
  /// same member.
  /// </summary>
  internal int GetThreadCount() {
    return this.GetEngineSettings().BufferSize;
  }

  internal void SetThreadCount(int a) {
    this.GetEngineSettings().BufferSize = a;
  }

  /// <summary>
  /// Created once with this object as its owner. GetEngineSettings takes its access rules from
  /// here, and this lazy getter makes sure the object exists before that happens.
  /// </summary>
  [Category("Settings")]
  [Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
  public virtual FileAccessSettings FireShield {
    get {
      if(this.fileAccess == null) {
        this.fileAccess = new FileAccessSettings(this);
      }
      return this.fileAccess;
    }
  }
  /// <summary>
  /// Stored on Host rather than in the bag, so every settings object on the same Host,
  /// EngineOptionsView included, sees the same handler.
  /// </summary>
  [Category("Settings")]
  [Description("The delegate called during HTML rendering.")]
  public virtual HtmlRenderingHandler RenderDelegate {
    get {
      return this.Host.messageHandler;
    }
    set {
      this.Host.messageHandler = value;
    }
  }
  /// <summary>
  /// Also stored on Host, in its font handler field, so it is shared in the same way as
  /// RenderDelegate.
  /// </summary>
  [Category("Settings")]
  [Description("The delegate called during HTML rendering.")]
  public virtual FontCallback RenderHandler2 {
    get {
      return this.Host.fontHandler;
    }
    set {
      this.Host.fontHandler = value;
    }
  }

  /// <summary>
  /// Drops the connection options so the next GetEngineSettings builds new ones from the current
  /// FireShield rules. It asks the worker accessor to reset only if that accessor was already
  /// created. The fields of an existing EngineOptionsView are separate and are not touched here.
  /// </summary>
  internal void ResetEngineSettings() {
	  this.connectionOptions = null;
	  if(this.workerOptions != null) { this.workerOptions.ResetEngine(); }
  }
  /// <summary>
  /// Sets the two bag flags to opposite values: true gives (true, false) and false gives (false,
  /// true).
  /// </summary>
  [Category("Settings")]
  [Description("Sets whether to use theme or not.")]
  public virtual void ApplyFlags(bool a) {
    ApplyFlags(a, !a);
  }

  /// <summary>
  /// Writes both flags in one bag call. Unlike the one-argument form, this lets the caller pass two
  /// equal values.
  /// </summary>
  [Category("Settings")]
  [Description("Sets whether to use theme or not.")]
  public virtual void ApplyFlags( bool a, bool b) {
    this.Options.SetFlags(a, b);
    GC.KeepAlive(Host);
  }

  /// <summary>
  /// Calls ResetDefaults on the bag. The MSHTML filter exposes this as ClearPageCache.
  /// </summary>
  [Category("Operation")]
  [Description("Clear all items from the page cache.")]
  public virtual void Start() {
    this.Options.ResetDefaults();
    GC.KeepAlive(Host);
  }

  /// <summary>
  /// Calls Reload on the bag. The MSHTML filter exposes this as ClearExpiredPages.
  /// </summary>
  [Category("Operation")]
  [Description("Clear all expired items from the page cache.")]
  public virtual void Stop() {
    this.Options.Reload();
    GC.KeepAlive(Host);
  }

  /// <summary>
  /// Shortcut for ConvertExternalLinks(false). The MSHTML filter's ConvertExternalLinks calls this.
  /// </summary>
  [Category("Operation")]
  [Description("Convert external links to internal links wherever possible.")]
  public virtual void Reset() {
    ConvertExternalLinks(false);
  }
  /// <summary>
  /// Hands the flag to the renderer's ResolveLinks only when Host has a renderer. The bag's Apply
  /// runs in both cases, after the renderer step.
  /// </summary>
  [Category("Operation")]
  public virtual void ConvertExternalLinks(bool a) {
    if(this.Host.webRenderer != null) {
      this.Host.webRenderer.ResolveLinks(a);
    }
    this.Options.Apply();
    GC.KeepAlive(Host);
  }
  /// <summary>
  /// Passes the same sequence as both of its first two arguments, with false as the third, to the
  /// three-argument overload.
  /// </summary>
  [Category("Operation")]
  [Description("Convert external links to internal links.")]
  public virtual int CountItems(IEnumerable<int> a) {
    return CountItems(a, a, false);
  }

  /// <summary>
  /// Asks the renderer first when Host has one holding an entry for index a; otherwise it uses the
  /// tag strings in the bag. A null result becomes an empty array, and each string is parsed into
  /// one XRect2 in order, so two strings give a two-element array.
  /// </summary>
  [Category("Operation")]
  [Description("Gets an array of the locations of tagged visible items.")]
  public virtual XRect2[] GetPageItems(int a) {
    string[] b;
    if(this.Host.webRenderer != null && this.Host.webRenderer.HasEntry(a)) {
      b = this.Host.webRenderer.GetLinkPaths(a);
    }
    else {
      b = this.Options.GetTags(a);
    }
    // Host stays reachable until whichever source was used has returned, before the strings are
    // parsed.
    GC.KeepAlive(Host);
    // Null from either source means there are no items, and the caller gets an empty array rather
    // than null.
    if(b == null) {
      return new XRect2[0];
    }
    int e = b.Length;
    XRect2[] g = new XRect2[e];
    for(int i = 0; i < e; i++) {
      g[i] = new XRect2(b[i]);
    }
    return g;
  }

  /// <summary>
  /// Same lookup order and null handling as GetPageItems, but the strings come from the renderer's
  /// link hosts or the bag's aliases.
  /// </summary>
  [Category("Operation")]
  [Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
  public virtual XRect2[] GetPageLinks(int a) {
    string[] b;
    if(this.Host.webRenderer != null && this.Host.webRenderer.HasEntry(a)) {
      b = this.Host.webRenderer.GetLinkHosts(a);
    }
    else {
      b = this.Options.GetAliases(a);
    }
    GC.KeepAlive(Host);
    if(b == null) {
      return new XRect2[0];
    }
    int e = b.Length;
    XRect2[] g = new XRect2[e];
    for(int i = 0; i < e; i++) {
      g[i] = new XRect2(b[i]);
    }
    return g;
  }

  /// <summary>
  /// Chooses a session pool based on the current engine. Gecko passes a to its runtime, WebKit
  /// releases every native session, MSHTML throws, and any other engine value releases codec
  /// sessions for a.
  /// </summary>
  [Category("Operation")]
  [Description("Ends any HTML Engine worker threads or processes.")]
  public virtual int ResolveStatus(ExecutionKind a) {
    // This check comes before the engine switch, so with the MSHTML engine a zero argument returns
    // 0 instead of throwing.
    if(a == 0) {
      return 0;
    }
    switch(this.Engine) {
      case HtmlEngine.Gecko:
        return GeckoRuntime.ProcessRequest(a);
      case HtmlEngine.MSHtml:
        throw IGException.Create(ManifestStrings.ResolveString(-42389015));
      case HtmlEngine.WebKit:
        // ReleaseAll takes no argument, so on this path a only matters by being nonzero.
        return NativeSessionPool.ReleaseAll();
      default:
        return CodecSessionPool.ReleaseSessions(a);
    }
  }
  /// <summary>
  /// Forwarder that stores nothing: every property and method passes straight to the wrapped
  /// settings, so the storage rules are those of the outer properties, and changes show through the
  /// outer object at once.
  /// </summary>
  [Category("Component")]
  internal sealed class MSHtmlOptionsFilter {

    /// <summary>
    /// Set once in the constructor and never replaced.
    /// </summary>
    private HtmlConverterSettings settings;

    internal MSHtmlOptionsFilter(HtmlConverterSettings a) {
      this.settings = a;
    }
  [Category("Settings")]
  [Description("The width of the virtual browser in pixels.")]
  public int VirtualWidth {
    get {
      return settings.VirtualWidth;
    }
    set {
      settings.VirtualWidth = value;
    }
  }
  [Category("Settings")]
  [Description("A user name to be used for authentication.")]
  public string UserName {
    get {
      return settings.UserName3;
    }
    set {
      settings.UserName3 = value;
    }
  }
  [Category("Settings")]
  [Description("A password to be used for authentication.")]
  public string Password {
    get {
      return settings.Password3;
    }
    set {
      settings.Password3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether hyperlinks should be live.")]
  public bool LiveHyperlinks {
    get {
      return settings.LiveHyperlinks2;
    }
    set {
      settings.LiveHyperlinks2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether form fields should be live.")]
  public bool LiveFormFields {
    get {
      return settings.LiveFormFields2;
    }
    set {
      settings.LiveFormFields2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether movies and other active content should be live.")]
  public bool LiveActiveContent {
    get {
      return settings.LiveActiveContent;
    }
    set {
      settings.LiveActiveContent = value;
    }
  }
  [Category("Settings")]
  [Description("Whether the location of certain tags should be noted.")]
  public bool NoteTagLocations {
    get {
      return settings.NoteTagLocations2;
    }
    set {
      settings.NoteTagLocations2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
  public bool AllowTargetWindows {
    get {
      return settings.AllowTargetWindows;
    }
    set {
      settings.AllowTargetWindows = value;
    }
  }
  [Category("Settings")]
  [Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
  public bool DistinctFormValues {
    get {
      return settings.DistinctFormValues3;
    }
    set {
      settings.DistinctFormValues3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether font substitution should be used to reduce file size.")]
  public bool FontSubstitution {
    get {
      return settings.FontSubstitution2;
    }
    set {
      settings.FontSubstitution2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether fonts should be embedded rather than referenced.")]
  public bool EmbedFonts {
    get {
      return settings.EmbedFonts3;
    }
    set {
      settings.EmbedFonts3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether embedded fonts should be subset.")]
  public bool SubsetFonts {
    get {
      return settings.SubsetFonts3;
    }
    set {
      settings.SubsetFonts3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether fonts with restricted licensing should be protected from embedding.")]
  public bool ProtectRestrictedFonts {
    get {
      return settings.ProtectRestrictedFonts2;
    }
    set {
      settings.ProtectRestrictedFonts2 = value;
    }
  }
  [Category("Settings")]
  [Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
  public int JpegQuality {
    get {
      return settings.JpegQuality;
    }
    set {
      settings.JpegQuality = value;
    }
  }
  [Category("Settings")]
  [Description("The maximum amount of time allowed for obtaining a page (ms).")]
  public int PageTimeout {
    get {
      return settings.PageTimeout3;
    }
    set {
      settings.PageTimeout3 = value;
    }
  }
  [Category("Settings")]
  [Description("The minimum number of content items required for a page to be valid.")]
  public int MinContentItems {
    get {
      return settings.MinContentItems3;
    }
    set {
      settings.MinContentItems3 = value;
    }
  }
  [Category("Settings")]
  [Description("The number of times a page should be retried if unavailable or invalid.")]
  public int RetryCount {
    get {
      return settings.RetryCount3;
    }
    set {
      settings.RetryCount3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether content should be rendered in multipaged format.")]
  public bool MultiPaged {
    get {
      return settings.MultiPaged;
    }
    set {
      settings.MultiPaged = value;
    }
  }
  /// <summary>
  /// Forwards to HideBackgroundColor, which is kept in the bag's IsDefault slot.
  /// </summary>
  [Category("Settings")]
  [Description("Whether content should be rendered in multipaged format.")]
  public bool HideBackgroundColor {
    get {
      return settings.HideBackgroundColor;
    }
    set {
      settings.HideBackgroundColor = value;
    }
  }
  [Category("Settings")]
  [Description("Additional HTTP headers to send in the request.")]
  public string ExtraHeaders {
    get {
      return settings.ExtraHeaders;
    }
    set {
      settings.ExtraHeaders = value;
    }
  }
  [Category("Settings")]
  [Description("A script to be run after the page is loaded.")]
  public string ScriptAfterLoad {
    get {
      return settings.ScriptAfterLoad;
    }
    set {
      settings.ScriptAfterLoad = value;
    }
  }
  /// <summary>
  /// Passes the enum unchanged; the outer property handles the int conversion.
  /// </summary>
  [Category("Settings")]
  [Description("The request method for URL.")]
  public HttpMethod RequestMethod {
    get {
      return settings.RequestMethod3;
    }
    set {
      settings.RequestMethod3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to disable automatic cookies.")]
  public bool DisableCookies {
    get {
      return settings.DisableCookies2;
    }
    set {
      settings.DisableCookies2 = value;
    }
  }
  [Category("Settings")]
  [Description("The conditions under which to coerce a vector output.")]
  public VectorCoercionMode CoerceVectorOutput {
    get {
      return settings.CoerceVectorOutput;
    }
    set {
      settings.CoerceVectorOutput = value;
    }
  }
  [Category("Settings")]
  [Description("The conditions under which to disable vector-output coercion.")]
  public VectorCoercionMode DisableVectorCoercion {
    get {
      return settings.DisableVectorCoercion;
    }
    set {
      settings.DisableVectorCoercion = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to host a WebBrowser control.")]
  public bool HostWebBrowser {
    get {
      return settings.HostWebBrowser2;
    }
    set {
      settings.HostWebBrowser2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to deactivate the WebBrowser.")]
  public bool DeactivateWebBrowser {
    get {
      return settings.DeactivateWebBrowser2;
    }
    set {
      settings.DeactivateWebBrowser2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to enable JavaScript and VBScript.")]
  public bool EnableScripting {
    get {
      return settings.EnableScripting3;
    }
    set {
      settings.EnableScripting3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to enable ActiveX.")]
  public bool EnableActiveX {
    get {
      return settings.EnableActiveX2;
    }
    set {
      settings.EnableActiveX2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to enable Java.")]
  public bool EnableJava {
    get {
      return settings.EnableJava2;
    }
    set {
      settings.EnableJava2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to enable Video.")]
  public bool EnableVideo {
    get {
      return settings.EnableVideo2;
    }
    set {
      settings.EnableVideo2 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to resynchronize page.")]
  public bool Resynchronize {
    get {
      return settings.Resynchronize;
    }
    set {
      settings.Resynchronize = value;
    }
  }
  [Category("Settings")]
  [Description("Whether any proxy servers should re-request items of content.")]
  public bool ProxyRerequest {
    get {
      return settings.ProxyRerequest3;
    }
    set {
      settings.ProxyRerequest3 = value;
    }
  }
  [Category("Settings")]
  [Description("Whether the page cache should be searched first.")]
  public bool SearchCacheFirst {
    get {
      return settings.SearchCacheFirst2;
    }
    set {
      settings.SearchCacheFirst2 = value;
    }
  }
  [Category("Settings")]
  [Description("The length of time that pages can be held in the cache (ms).")]
  public int CacheDuration {
    get {
      return settings.CacheDuration;
    }
    set {
      settings.CacheDuration = value;
    }
  }
  [Category("Settings")]
  [Description("The number of pages that can be held in the cache.")]
  public int CacheCapacity {
    get {
      return settings.CacheCapacity;
    }
    set {
      settings.CacheCapacity = value;
    }
  }
  [Category("Settings")]
  [Description("The maximum size at which an image may be regarded as atomic.")]
  public int AtomicImageLimit {
    get {
      return settings.AtomicImageLimit;
    }
    set {
      settings.AtomicImageLimit = value;
    }
  }
  [Category("Settings")]
  [Description("Whether HTML pages are marked up before conversion to PDF.")]
  public bool MarkUpBeforePdf {
    get {
      return settings.MarkUpBeforePdf;
    }
    set {
      settings.MarkUpBeforePdf = value;
    }
  }
  [Category("Settings")]
  [Description("Whether to automatically clip redundant content at the end of the page.")]
  public bool ClipRedundantContent {
    get {
      return settings.ClipRedundantContent;
    }
    set {
      settings.ClipRedundantContent = value;
    }
  }
  [Category("Settings")]
  [Description("The minimum width to be used for auto-sized pages.")]
  public int MinAutoWidth {
    get {
      return settings.MinAutoWidth3;
    }
    set {
      settings.MinAutoWidth3 = value;
    }
  }
  [Category("Settings")]
  [Description("The percentage of the current drawing area in which HTML breaks can occur.")]
  public int BreakAreaPercent {
    get {
      return settings.BreakAreaPercent;
    }
    set {
      settings.BreakAreaPercent = value;
    }
  }
  [Category("Settings")]
  [Description("The page break logic for HTML.")]
  public PageBreakMode PageBreakLogic {
    get {
      return settings.PageBreakLogic2;
    }
    set {
      settings.PageBreakLogic2 = value;
    }
  }
  /// <summary>
  /// The handler ends up on the shared Host, not in the bag.
  /// </summary>
  [Category("Settings")]
  [Description("The delegate called during HTML rendering.")]
  public HtmlRenderingHandler RenderDelegate {
    get {
      return settings.RenderDelegate;
    }
    set {
      settings.RenderDelegate = value;
    }
  }
  [Category("Settings")]
  [Description("The delegate called during HTML rendering.")]
  public FontCallback RenderHandler {
    get {
      return settings.RenderHandler2;
    }
    set {
      settings.RenderHandler2 = value;
    }
  }
  /// <summary>
  /// Runs settings.Start, which calls ResetDefaults on the bag.
  /// </summary>
  [Category("Operation")]
  public void ClearPageCache() {
    settings.Start();
  }
  /// <summary>
  /// Runs settings.Stop, which calls Reload on the bag.
  /// </summary>
  [Category("Operation")]
  public void ClearExpiredPages() {
    settings.Stop();
  }
  /// <summary>
  /// Goes through Reset, so the renderer's ResolveLinks receives false before the bag's Apply runs.
  /// </summary>
  [Category("Operation")]
  public void ConvertExternalLinks() {
    settings.Reset();
  }
  /// <summary>
  /// Single-sequence form. The outer CountItems reuses this sequence as both arguments.
  /// </summary>
  [Category("Operation")]
  public int ConvertToInternalLinks(IEnumerable<int> a) {
    return settings.CountItems(a);
  }
  /// <summary>
  /// Passes all three arguments through unchanged.
  /// </summary>
  [Category("Operation")]
  public int ConvertToInternalLinks(IEnumerable<int> a, 
       IEnumerable<int> b, bool e) {
    return settings.CountItems(a, b, e);
  }
  /// <summary>
  /// Forwards to GetPageNames. GetTaggedLocations below returns parsed rectangles instead of
  /// strings.
  /// </summary>
  [Category("Operation")]
  public string[] GetTaggedLocationStrings(int a) {
    return settings.GetPageNames(a);
  }
  [Category("Operation")]
  public XRect2[] GetTaggedLocations(int a) {
    return settings.GetPageItems(a);
  }
  /// <summary>
  /// Uses GetPageLinks, which draws on the renderer's link hosts or the bag's aliases, not the tag
  /// source that GetTaggedLocations uses.
  /// </summary>
  [Category("Operation")]
  public XRect2[] GetUntransformedLocations(int a) {
    return settings.GetPageLinks(a);
  }
  /// <summary>
  /// Forwards the index to GetPageLength, and GetTaggedItemName below forwards it to GetPageTitle.
  /// </summary>
  [Category("Operation")]
  public int GetTaggedItemCount(int a) {
    return settings.GetPageLength(a);
  }
  [Category("Operation")]
  public string GetTaggedItemName(int a) {
    return settings.GetPageTitle(a);
  }
 }
  private sealed partial class EngineOptionsView : HtmlConverterSettings, ISettingsHost, IRenderSettings, IChromeOptions, IBrowserOptions {

    /// <summary>
    /// Shares Host and the bag through the base constructor. It then forces the parent's connection
    /// options, worker options and FireShield settings into existence and copies those references,
    /// so from here on the view and the parent use the same objects.
    /// </summary>
    public EngineOptionsView(HtmlConverterSettings a)
    : base(a.Host, a.Options) {
      this.connectionOptions = a.GetEngineSettings();
      this.workerOptions = a.WorkerOptions4;
      this.fileAccess = a.FireShield;
    }

    /// <summary>
    /// Builds a new GeckoRuntime from the shared bag and this view's connection options on every
    /// call and returns its version. Host is kept reachable until the runtime has answered.
    /// </summary>
    public Version GetVersion() {
      Version a = new GeckoRuntime(this.Options, this.connectionOptions).GetVersion();
      GC.KeepAlive(Host);
      return a;
    }
  }
  /// <summary>
  /// Forwarder over a smaller set of settings than the MSHTML filter. It stores only the wrapped
  /// reference, so its reads and writes hit the outer object's bag directly.
  /// </summary>
  [Category("Component")]
  internal sealed class GeckoOptionsFilter {

    /// <summary>
    /// Set once in the constructor and never replaced.
    /// </summary>
    private HtmlConverterSettings settings;

    internal GeckoOptionsFilter(HtmlConverterSettings a) {
      this.settings = a;
    }
    /// <summary>
    /// Forwards to LiveHyperlinks2, the bag's IsLocked slot; the properties that follow pass
    /// through in the same way.
    /// </summary>
    [Category("Settings")]
    [Description("Whether hyperlinks should be live.")]
    public bool LiveHyperlinks {
      get {
        return settings.LiveHyperlinks2;
      }
      set {
        settings.LiveHyperlinks2 = value;
      }
    }
    [Category("Settings")]
    [Description("Whether movies and other active content should be live.")]
    public bool LiveActiveContent {
      get {
        return settings.LiveActiveContent;
      }
      set {
        settings.LiveActiveContent = value;
      }
    }
    [Category("Settings")]
    [Description("Whether form fields should be live.")]
    public bool LiveFormFields {
      get {
        return settings.LiveFormFields2;
      }
      set {
        settings.LiveFormFields2 = value;
      }
    }
    [Category("Settings")]
    [Description("Whether the location of certain tags should be noted.")]
    public bool NoteTagLocations {
      get {
        return settings.NoteTagLocations2;
      }
      set {
        settings.NoteTagLocations2 = value;
      }
    }
    [Category("Settings")]
    [Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
    public bool DistinctFormValues {
      get {
        return settings.DistinctFormValues3;
      }
      set {
        settings.DistinctFormValues3 = value;
      }
    }
    [Category("Settings")]
    [Description("Whether font substitution should be used to reduce file size.")]
    public bool FontSubstitution {
      get {
        return settings.FontSubstitution2;
      }
      set {
        settings.FontSubstitution2 = value;
      }
    }
    [Category("Settings")]
    [Description("Whether fonts should be embedded rather than referenced.")]
    public bool EmbedFonts {
      get {
        return settings.EmbedFonts3;
      }
      set {
        settings.EmbedFonts3 = value;
      }
    }
    [Category("Settings")]
    [Description("Whether embedded fonts should be subset.")]
    public bool SubsetFonts {
      get {
        return settings.SubsetFonts3;
      }
      set {
        settings.SubsetFonts3 = value;
      }
    }
    [Category("Settings")]
    [Description("Whether fonts with restricted licensing should be protected from embedding.")]
    public bool ProtectRestrictedFonts {
      get {
        return settings.ProtectRestrictedFonts2;
      }
      set {
        settings.ProtectRestrictedFonts2 = value;
      }
    }
    [Category("Settings")]
    [Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
    public int JpegQuality {
      get {
        return settings.JpegQuality;
      }
      set {
        settings.JpegQuality = value;
      }
    }
    [Category("Settings")]
    [Description("The maximum amount of time allowed for obtaining a page (ms).")]
    public int PageTimeout {
      get {
        return settings.PageTimeout3;
      }
      set {
        settings.PageTimeout3 = value;
      }
    }
    [Category("Settings")]
    [Description("A user name to be used for authentication.")]
    public string UserName {
      get {
        return settings.UserName3;
      }
      set { 
        settings.UserName3 = value;
      }
    }
    [Category("Settings")]
    [Description("A password to be used for authentication.")]
    public string Password {
      get {
        return settings.Password3;
      }
      set {
        settings.Password3 = value;
      }
    }
    [Category("Settings")]
    [Description("The minimum width to be used for auto-sized pages.")]
    public int MinAutoWidth {
      get {
        return settings.MinAutoWidth3;
      }
      set {
        settings.MinAutoWidth3 = value;
      }
    }
    [Category("Settings")]
    [Description("The number of times a page should be retried if unavailable or invalid.")]
    public int RetryCount {
      get {
        return settings.RetryCount3;
      }
      set {
        settings.RetryCount3 = value;
      }
    }
    [Category("Settings")]
    [Description("A script to be run after the page is loaded.")]
    public string ScriptAfterLoad {
      get {
        return settings.ScriptAfterLoad;
      }
      set {
        settings.ScriptAfterLoad = value;
      }
    }
    [Category("Settings")]
    [Description("The request method for URL.")]
    public HttpMethod RequestMethod {
      get {
        return settings.RequestMethod3;
      }
      set {
        settings.RequestMethod3 = value;
      }
    }
    /// <summary>
    /// Forwards to EnableScripting3. Turning it off while CssMedia is Same makes GetEngineError
    /// report an error when the engine is Gecko.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to enable JavaScript and VBScript.")]
    public bool EnableScripting {
      get {
        return settings.EnableScripting3;
      }
      set {
        settings.EnableScripting3 = value;
      }
    }
    /// <summary>
    /// Same setting as the outer MediaType3 under a different name; the int conversion happens in
    /// the outer property.
    /// </summary>
    [Category("Settings")]
    [Description("The CSS media to use.")]
    public CssMediaType CssMedia {
      get {
        return settings.MediaType3;
      }
      set {
        settings.MediaType3 = value;
      }
    }
    /// <summary>
    /// Forwards to GetPageNames on the wrapped settings.
    /// </summary>
    [Category("Operation")]
    public string[] GetTaggedLocationStrings(int a) {
      return settings.GetPageNames(a);
    }
    /// <summary>
    /// Forwards to GetPageItems, so the renderer is preferred and a null result comes back as an
    /// empty array.
    /// </summary>
    [Category("Operation")]
    public XRect2[] GetTaggedLocations(int a) {
      return settings.GetPageItems(a);
    }
  }
}

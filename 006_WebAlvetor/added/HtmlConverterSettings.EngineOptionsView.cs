// The engine view answers the four engine interfaces with the settings of HtmlConverterSettings, which the
// interfaces name otherwise: each member below is the settings property of the same type and the same
// [Description] text.
internal partial class HtmlConverterSettings
{
    private sealed partial class EngineOptionsView
    {
        int ISettingsHost.ViewportWidth3 { get { return VirtualWidth; } set { VirtualWidth = value; } }
        string ISettingsHost.UserName2 { get { return UserName3; } set { UserName3 = value; } }
        string ISettingsHost.Password2 { get { return Password3; } set { Password3 = value; } }
        bool ISettingsHost.EnableLinks { get { return LiveHyperlinks2; } set { LiveHyperlinks2 = value; } }
        bool ISettingsHost.EnableFormFields { get { return LiveFormFields2; } set { LiveFormFields2 = value; } }
        bool ISettingsHost.EnableMultimedia { get { return LiveActiveContent; } set { LiveActiveContent = value; } }
        bool ISettingsHost.RecordTagLocations { get { return NoteTagLocations2; } set { NoteTagLocations2 = value; } }
        bool ISettingsHost.AllowNewWindows { get { return AllowTargetWindows; } set { AllowTargetWindows = value; } }
        bool ISettingsHost.DistinctFormValues2 { get { return DistinctFormValues3; } set { DistinctFormValues3 = value; } }
        bool ISettingsHost.UseFontSubstitution { get { return FontSubstitution2; } set { FontSubstitution2 = value; } }
        bool ISettingsHost.EmbedFonts2 { get { return EmbedFonts3; } set { EmbedFonts3 = value; } }
        bool ISettingsHost.SubsetFonts2 { get { return SubsetFonts3; } set { SubsetFonts3 = value; } }
        bool ISettingsHost.ProtectRestrictedFonts { get { return ProtectRestrictedFonts2; } set { ProtectRestrictedFonts2 = value; } }
        int ISettingsHost.ImageQuality2 { get { return JpegQuality; } set { JpegQuality = value; } }
        int ISettingsHost.PageTimeout2 { get { return PageTimeout3; } set { PageTimeout3 = value; } }
        int ISettingsHost.MinContentItems2 { get { return MinContentItems3; } set { MinContentItems3 = value; } }
        int ISettingsHost.RetryCount2 { get { return RetryCount3; } set { RetryCount3 = value; } }
        bool ISettingsHost.RenderMultiPaged { get { return MultiPaged; } set { MultiPaged = value; } }
        bool ISettingsHost.PaginateOutput { get { return MultiPaged; } set { MultiPaged = value; } }
        string ISettingsHost.HttpHeaders { get { return ExtraHeaders; } set { ExtraHeaders = value; } }
        string ISettingsHost.UserAgent { get { return UserAgent2; } set { UserAgent2 = value; } }
        string ISettingsHost.PostLoadScript2 { get { return ScriptAfterLoad; } set { ScriptAfterLoad = value; } }
        HttpMethod ISettingsHost.RequestMethod2 { get { return RequestMethod3; } set { RequestMethod3 = value; } }
        bool ISettingsHost.DisableCookies { get { return DisableCookies2; } set { DisableCookies2 = value; } }
        bool ISettingsHost.ReloadPage { get { return ReloadPage2; } set { ReloadPage2 = value; } }
        VectorCoercionMode ISettingsHost.CoerceVectorConditions { get { return CoerceVectorOutput; } set { CoerceVectorOutput = value; } }
        VectorCoercionMode ISettingsHost.VectorCoercionExclusions { get { return DisableVectorCoercion; } set { DisableVectorCoercion = value; } }
        bool ISettingsHost.HostWebBrowser { get { return HostWebBrowser2; } set { HostWebBrowser2 = value; } }
        bool ISettingsHost.DeactivateWebBrowser { get { return DeactivateWebBrowser2; } set { DeactivateWebBrowser2 = value; } }
        LoadMethodType ISettingsHost.LoadMethod { get { return LoadMethod2; } set { LoadMethod2 = value; } }
        ContentSource ISettingsHost.DataSource { get { return DataModule; } set { DataModule = value; } }
        bool ISettingsHost.EnableScripting2 { get { return EnableScripting3; } set { EnableScripting3 = value; } }
        bool ISettingsHost.EnableActiveX { get { return EnableActiveX2; } set { EnableActiveX2 = value; } }
        bool ISettingsHost.EnableJava { get { return EnableJava2; } set { EnableJava2 = value; } }
        bool ISettingsHost.EnableVideo { get { return EnableVideo2; } set { EnableVideo2 = value; } }
        bool ISettingsHost.ResyncPage { get { return Resynchronize; } set { Resynchronize = value; } }
        bool ISettingsHost.ProxyRerequest2 { get { return ProxyRerequest3; } set { ProxyRerequest3 = value; } }
        bool ISettingsHost.UseTheme { get { return UseTheme2; } }
        bool ISettingsHost.DisableTheme { get { return DontUseTheme; } }
        bool ISettingsHost.SearchCacheFirst { get { return SearchCacheFirst2; } set { SearchCacheFirst2 = value; } }
        int ISettingsHost.CacheLifetime { get { return CacheDuration; } set { CacheDuration = value; } }
        int ISettingsHost.CacheSize { get { return CacheCapacity; } set { CacheCapacity = value; } }
        int ISettingsHost.AtomicImageSize { get { return AtomicImageLimit; } set { AtomicImageLimit = value; } }
        bool ISettingsHost.MarkupBeforeConversion { get { return MarkUpBeforePdf; } set { MarkUpBeforePdf = value; } }
        bool ISettingsHost.AdjustLayoutForPdf { get { return CheckPdfLayout; } set { CheckPdfLayout = value; } }
        bool ISettingsHost.AutoClipContent { get { return ClipRedundantContent; } set { ClipRedundantContent = value; } }
        int ISettingsHost.MinAutoWidth2 { get { return MinAutoWidth3; } set { MinAutoWidth3 = value; } }
        int ISettingsHost.PageBreakPercent { get { return BreakAreaPercent; } set { BreakAreaPercent = value; } }
        PageBreakMode ISettingsHost.PageBreakLogic { get { return PageBreakLogic2; } set { PageBreakLogic2 = value; } }
        EngineSettingsAccessor ISettingsHost.WorkerOptions3 { get { return WorkerOptions4; } }
        HtmlRenderingHandler ISettingsHost.RenderCallback { get { return RenderDelegate; } set { RenderDelegate = value; } }
        FontCallback ISettingsHost.RenderHandler { get { return RenderHandler2; } set { RenderHandler2 = value; } }

        int IRenderSettings.ViewportWidth2 { get { return VirtualWidth; } set { VirtualWidth = value; } }
        string IRenderSettings.UserName { get { return UserName3; } set { UserName3 = value; } }
        string IRenderSettings.Password { get { return Password3; } set { Password3 = value; } }
        bool IRenderSettings.LiveHyperlinks { get { return LiveHyperlinks2; } set { LiveHyperlinks2 = value; } }
        bool IRenderSettings.LiveFormFields { get { return LiveFormFields2; } set { LiveFormFields2 = value; } }
        bool IRenderSettings.LiveMovies { get { return LiveActiveContent; } set { LiveActiveContent = value; } }
        bool IRenderSettings.NoteTagLocations { get { return NoteTagLocations2; } set { NoteTagLocations2 = value; } }
        bool IRenderSettings.DistinctFormValues { get { return DistinctFormValues3; } set { DistinctFormValues3 = value; } }
        bool IRenderSettings.FontSubstitution { get { return FontSubstitution2; } set { FontSubstitution2 = value; } }
        bool IRenderSettings.EmbedFonts { get { return EmbedFonts3; } set { EmbedFonts3 = value; } }
        bool IRenderSettings.SubsetFonts { get { return SubsetFonts3; } set { SubsetFonts3 = value; } }
        bool IRenderSettings.ProtectFontLicensing { get { return ProtectRestrictedFonts2; } set { ProtectRestrictedFonts2 = value; } }
        int IRenderSettings.ImageQuality { get { return JpegQuality; } set { JpegQuality = value; } }
        int IRenderSettings.PageTimeout { get { return PageTimeout3; } set { PageTimeout3 = value; } }
        int IRenderSettings.MinContentItems { get { return MinContentItems3; } set { MinContentItems3 = value; } }
        int IRenderSettings.RetryCount { get { return RetryCount3; } set { RetryCount3 = value; } }
        bool IRenderSettings.MultiPagedRendering { get { return MultiPaged; } set { MultiPaged = value; } }
        string IRenderSettings.Script { get { return ScriptAfterLoad; } set { ScriptAfterLoad = value; } }
        HttpMethod IRenderSettings.RequestMethod { get { return RequestMethod3; } set { RequestMethod3 = value; } }
        CssMediaType IRenderSettings.MediaType2 { get { return MediaType3; } set { MediaType3 = value; } }
        bool IRenderSettings.EnableScripting { get { return EnableScripting3; } set { EnableScripting3 = value; } }
        bool IRenderSettings.ProxyRerequest { get { return ProxyRerequest3; } set { ProxyRerequest3 = value; } }
        bool IRenderSettings.AvoidBreakInside { get { return AvoidBreakInside2; } set { AvoidBreakInside2 = value; } }
        bool IRenderSettings.TableRowBreakFix { get { return TableRowBreaks; } set { TableRowBreaks = value; } }
        bool IRenderSettings.DisableDefaultBackground { get { return DisableDefaultBackground2; } set { DisableDefaultBackground2 = value; } }
        bool IRenderSettings.DisableSnapRounding { get { return DisableSnapRounding2; } set { DisableSnapRounding2 = value; } }
        int IRenderSettings.MinAutoWidth { get { return MinAutoWidth3; } set { MinAutoWidth3 = value; } }
        EngineSettingsAccessor IRenderSettings.WorkerOptions2 { get { return WorkerOptions4; } }

        int IChromeOptions.AutoSizeMinWidth { get { return MinAutoWidth3; } set { MinAutoWidth3 = value; } }
        int IChromeOptions.VirtualBrowserWidth { get { return VirtualWidth; } set { VirtualWidth = value; } }
        bool IChromeOptions.LiveHyperlinks { get { return LiveHyperlinks2; } set { LiveHyperlinks2 = value; } }
        CssMediaType IChromeOptions.MediaType { get { return MediaType3; } set { MediaType3 = value; } }
        bool IChromeOptions.EnableScripts { get { return EnableScripting3; } set { EnableScripting3 = value; } }
        bool IChromeOptions.LiveFormFields { get { return LiveFormFields2; } set { LiveFormFields2 = value; } }
        bool IChromeOptions.TrackTagLocations { get { return NoteTagLocations2; } set { NoteTagLocations2 = value; } }
        bool? IChromeOptions.TrackIdAttributes { get { return TrackHtmlIds; } set { TrackHtmlIds = value; } }
        bool? IChromeOptions.TrackNameAttributes { get { return TrackHtmlNames; } set { TrackHtmlNames = value; } }
        int IChromeOptions.PageTimeout { get { return PageTimeout3; } set { PageTimeout3 = value; } }
        int IChromeOptions.RetryCount { get { return RetryCount3; } set { RetryCount3 = value; } }
        int IChromeOptions.RepaintWaitMax { get { return RepaintTimeout; } set { RepaintTimeout = value; } }
        string IChromeOptions.PostLoadScript { get { return ScriptAfterLoad; } set { ScriptAfterLoad = value; } }
        EngineSettingsAccessor IChromeOptions.WorkerProcessOptions { get { return WorkerOptions4; } }
        FileAccessSettings IChromeOptions.FileAccessPolicy { get { return FireShield; } }
        bool IChromeOptions.UseProxy { get { return UseProxyServer; } set { UseProxyServer = value; } }
        // IChromeOptions lists MaxPaintWait right before RepaintWaitMax (= RepaintTimeout), as the settings
        // declare PaintWaitInterval right before RepaintTimeout (same meaning, int); its operations follow
        // IRenderSettings' in the same order under other names (Reset, GetPageNames, GetPageItems,
        // GetPageLinks, GetPageLength, GetPageTitle, ResolveStatus; unique signatures but the two XRect2[]):
        // GetWarnings/GetPageList/GetImages/GetPageCount/GetPageText/ConvertFile.
        int IChromeOptions.MaxPaintWait { get { return PaintWaitInterval; } set { PaintWaitInterval = value; } }
        XRect2[] IChromeOptions.GetPageList(int id) { return GetPageItems(id); }
        XRect2[] IChromeOptions.GetImages(int id) { return GetPageLinks(id); }
        int IChromeOptions.ConvertFile(ExecutionKind kind) { return ResolveStatus(kind); }
        string[] IChromeOptions.GetWarnings(int id) { return GetPageNames(id); }
        int IChromeOptions.GetPageCount(int id) { return GetPageLength(id); }
        string IChromeOptions.GetPageText(int id) { return GetPageTitle(id); }

        int IBrowserOptions.ViewportWidth { get { return VirtualWidth; } set { VirtualWidth = value; } }
        bool IBrowserOptions.EnableHyperlinks { get { return LiveHyperlinks2; } set { LiveHyperlinks2 = value; } }
        CssMediaType IBrowserOptions.MediaType { get { return MediaType3; } set { MediaType3 = value; } }
        bool IBrowserOptions.EnableScripts { get { return EnableScripting3; } set { EnableScripting3 = value; } }
        int IBrowserOptions.PageTimeoutMs { get { return PageTimeout3; } set { PageTimeout3 = value; } }
        int IBrowserOptions.PageRetryCount { get { return RetryCount3; } set { RetryCount3 = value; } }
        int IBrowserOptions.RepaintTimeoutMs { get { return RepaintTimeout; } set { RepaintTimeout = value; } }
        string IBrowserOptions.PostLoadScript { get { return ScriptAfterLoad; } set { ScriptAfterLoad = value; } }
        EngineSettingsAccessor IBrowserOptions.WorkerOptions { get { return WorkerOptions4; } }
        FileAccessSettings IBrowserOptions.FileAccessSettings { get { return FireShield; } }
    }
}

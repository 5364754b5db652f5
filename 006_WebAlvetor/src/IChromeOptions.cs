/*
 * Describes an HTML conversion component through settable properties for browser width, base URL,
 * CSS media, scripts, live links and form fields, tag tracking, timeouts, retries and proxy use,
 * plus operations. ConvertFile is the only member that returns an int, while GetWarnings,
 * GetPageList, GetImages, GetPageCount and GetPageText each take an int id.
 */
using System.ComponentModel;

[Category("Component")]
internal interface IChromeOptions
{
	[Category("Settings")]
	[Description("The minimum width to be used for auto-sized pages.")]
	int AutoSizeMinWidth { get; set; }
	[Category("Settings")]
	[Description("The width of the virtual browser in pixels.")]
	int VirtualBrowserWidth { get; set; }
	[Category("Settings")]
	[Description("The base URL to use for all relative URLs in the page.")]
	string BaseUrl { get; set; }
	[Category("Settings")]
	[Description("Whether hyperlinks should be live.")]
	bool LiveHyperlinks { get; set; }
	[Category("Settings")]
	[Description("Ignores certificate-related errors. Default is true.")]
	bool IgnoreCertificateErrors { get; set; }
	[Category("Settings")]
	[Description("The CSS media to use.")]
	CssMediaType MediaType { get; set; }
	[Category("Settings")]
	[Description("Whether to enable JavaScript and VBScript.")]
	bool EnableScripts { get; set; }
	[Category("Settings")]
	[Description("Whether form fields should be live.")]
	bool LiveFormFields { get; set; }
	[Category("Settings")]
	[Description("Whether the location of certain tags should be noted.")]
	bool TrackTagLocations { get; set; }
	/// <summary>
	/// Nullable, so null is a third setting distinct from true and false; TrackNameAttributes below
	/// is nullable too.
	/// </summary>
	[Category("Settings")]
	[Description("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
	bool? TrackIdAttributes { get; set; }
	[Category("Settings")]
	[Description("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
	bool? TrackNameAttributes { get; set; }
	[Category("Settings")]
	[Description("Whether to hide background graphics on a page.")]
	bool HideBackgrounds { get; set; }
	/// <summary>
	/// PageTimeout, MaxPaintWait and RepaintWaitMax are ints in milliseconds, so 30000 means thirty
	/// seconds.
	/// </summary>
	[Category("Settings")]
	[Description("The maximum amount of time allowed for obtaining a page (ms).")]
	int PageTimeout { get; set; }
	/// <summary>
	/// RetryCount counts extra attempts after the first; zero allows only one attempt.
	/// </summary>
	[Category("Settings")]
	[Description("The number of times a page should be retried if unavailable or invalid.")]
	int RetryCount { get; set; }
	[Category("Settings")]
	[Description("The maximum interval to wait.for paint prior to assuming page is rendered (ms).")]
	int MaxPaintWait { get; set; }
	[Category("Settings")]
	[Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
	int RepaintWaitMax { get; set; }
	[Category("Settings")]
	[Description("A script to be run after the page is loaded.")]
	string PostLoadScript { get; set; }
	[Category("Operation")]
	void Reset();
	[Category("Operation")]
	string[] GetWarnings(int id);
	[Category("Operation")]
	XRect2[] GetPageList(int id);
	[Category("Operation")]
	XRect2[] GetImages(int id);
	[Category("Operation")]
	int GetPageCount(int id);
	[Category("Operation")]
	string GetPageText(int id);
	/// <summary>
	/// Get-only, so callers change settings on the returned EngineSettingsAccessor instead of
	/// replacing it; FileAccessPolicy below works the same way.
	/// </summary>
	[Category("Settings")]
	[Description("The options for new worker processes.")]
	EngineSettingsAccessor WorkerProcessOptions { get; }
	[Category("Operation")]
	int ConvertFile(ExecutionKind kind);
	[Category("Settings")]
	[Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
	FileAccessSettings FileAccessPolicy { get; }
	[Category("Settings")]
	[Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
	bool UseProxy { get; set; }
}

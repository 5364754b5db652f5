/*
 * Describes the settings for loading pages in a virtual browser and rendering them. These cover
 * the viewport and credentials, which links, form fields and active content stay live, font
 * embedding and subsetting, and image quality. They also cover the page timeout, validity
 * threshold and retries, scripting, request method, CSS media and page-break adjustments. The
 * operations add items by id, read back names, tag regions, an index and a label by an int index,
 * and measure a request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

[Category("Component")]
internal interface IConversionSettings2
{
	/// <summary>
	/// Returns a System.Version, which supports ordered comparison, so callers can test for a
	/// minimum version.
	/// </summary>
	[Category("Settings")]
	Version GetVersion();

	/// <summary>
	/// In pixels: for example, 1024 lays pages out the way a browser window 1024 pixels wide would.
	/// </summary>
	[Category("Settings")]
	[Description("The width of the virtual browser in pixels.")]
	int ViewportWidth
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("A user name to be used for authentication.")]
	string UserName
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("A password to be used for authentication.")]
	string Password
	{
		get;
		set;
	}

	/// <summary>
	/// The three Live flags are independent, one for each kind of interactive element.
	/// </summary>
	[Category("Settings")]
	[Description("Whether hyperlinks should be live.")]
	bool HyperlinksLive
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether form fields should be live.")]
	bool FormFieldsLive
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether movies and other active content should be live.")]
	bool ActiveContentLive
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether the location of certain tags should be noted.")]
	bool RecordTagLocations
	{
		get;
		set;
	}

	/// <summary>
	/// Radio buttons are excepted, so same-named radio buttons keep sharing a value whatever this
	/// is set to.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
	bool DistinctFormValues
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether font substitution should be used to reduce file size.")]
	bool FontSubstitution
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether fonts should be embedded rather than referenced.")]
	bool EmbedFonts
	{
		get;
		set;
	}

	/// <summary>
	/// Subsetting concerns embedded fonts, so it matters only together with EmbedFonts.
	/// </summary>
	[Category("Settings")]
	[Description("Whether embedded fonts should be subset.")]
	bool SubsetFonts
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether fonts with restricted licensing should be protected from embedding.")]
	bool ProtectRestrictedFonts
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
	int ImageQuality
	{
		get;
		set;
	}

	/// <summary>
	/// In milliseconds: 15000 allows 15 seconds to obtain a page.
	/// </summary>
	[Category("Settings")]
	[Description("The maximum amount of time allowed for obtaining a page (ms).")]
	int TimeoutMs
	{
		get;
		set;
	}

	/// <summary>
	/// A page with fewer content items than this counts as invalid, which is one of the cases
	/// RetryCount covers.
	/// </summary>
	[Category("Settings")]
	[Description("The minimum number of content items required for a page to be valid.")]
	int MinContentItems
	{
		get;
		set;
	}

	/// <summary>
	/// This counts retries, not attempts: with a value of 2, a page that stays unavailable is
	/// requested up to three times.
	/// </summary>
	[Category("Settings")]
	[Description("The number of times a page should be retried if unavailable or invalid.")]
	int RetryCount
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether content should be rendered in multipaged format.")]
	bool MultiPaged
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("A script to be run after the page is loaded.")]
	string ScriptToRun
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("The request method for URL.")]
	HttpRequestKind RequestMethod
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("The CSS media to use.")]
	CssMediaType MediaType
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether to enable JavaScript and VBScript.")]
	bool EnableScripts
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether any proxy servers should re-request items of content.")]
	bool ProxyRerequest
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether to improve the support for page-break-inside of avoid.")]
	bool AvoidBreakInside
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether to improve the support for page break in table to prevent missing rows.")]
	bool TableRowBreakFix
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether to disable the default background color.")]
	bool DisableDefaultBackground
	{
		get;
		set;
	}

	[Category("Settings")]
	[Description("Whether to disable the snap rounding of coordinates and lengths.")]
	bool DisableSnapRounding
	{
		get;
		set;
	}

	/// <summary>
	/// This minimum applies only to auto-sized pages.
	/// </summary>
	[Category("Settings")]
	[Description("The minimum width to be used for auto-sized pages.")]
	int MinPageWidth
	{
		get;
		set;
	}

	/// <summary>
	/// There is no setter, so the options object cannot be replaced through this interface.
	/// </summary>
	[Category("Settings")]
	[Description("The options for new worker processes.")]
	WorkerProcessOptions WorkerOptions
	{
		get;
	}

	[Category("Operation")]
	void Initialize();

	[Category("Operation")]
	int AddItems(IEnumerable<int> ids);

	[Category("Operation")]
	int AddItems(IEnumerable<int> items, IEnumerable<int> ids, bool dimension);

	/// <summary>
	/// GetNames, GetItems, GetSegments, GetIndex and GetLabel all look up by an int index, and
	/// GetItems and GetSegments both return TagRegion arrays.
	/// </summary>
	[Category("Operation")]
	string[] GetNames(int index);

	[Category("Operation")]
	TagRegion[] GetItems(int index);

	[Category("Operation")]
	TagRegion[] GetSegments(int index);

	[Category("Operation")]
	int GetIndex(int index);

	[Category("Operation")]
	string GetLabel(int index);

	[Category("Operation")]
	int Measure(MeasureRequest request);
}

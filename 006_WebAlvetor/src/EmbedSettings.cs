/*
 * Holds the settings for an embedded object. Case sensitivity and parameters are fixed at
 * construction, while location and content type are filled in later through the internal setters.
 * All of them are exposed through read-only properties.
 */
using WebAlvetor.IG.Atoms;

/// <summary>Contains the embedded object settings.</summary>
[System.ComponentModel.Category("Settings")]
internal sealed class EmbedSettings {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string _codeToUse;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string _codeBaseToUse;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ContentKind _attType;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _caseSensitive;
	/// <summary>
	/// Exposed through Parameters, and assigned only in the constructor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private HtmlParameterDictionary _parameters;
	
	/// <summary>
	/// Both values are stored as given, with no null check, and neither can be changed afterwards.
	/// </summary>
	internal EmbedSettings(bool caseSensitive, HtmlParameterDictionary parameters) : base() {
		_caseSensitive = caseSensitive;
		_parameters = parameters;
	}
	
	/// <summary>
	/// Until this is called, Url and BaseUrl return null. Calling it again replaces both values
	/// together.
	/// </summary>
	internal void SetLocation(string codeToUse, string codeBaseToUse) {
		_codeToUse = codeToUse;
		_codeBaseToUse = codeBaseToUse;
	}
	
	/// <summary>
	/// Until this is called, ContentType returns the default value of ContentKind.
	/// </summary>
	internal void SetContentType(ContentKind attType) {
		_attType = attType;
	}
	
	/// <summary>The URL of the embedded object.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The URL of the embedded object.")]
	public string Url {
		// Returns whatever SetLocation last stored as its first argument.
		get {
			return _codeToUse;
		}
	}
	
	/// <summary>The base URL for resolving relative URLs.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The base URL for resolving relative URLs.")]
	public string BaseUrl {
		// Returns whatever SetLocation last stored as its second argument.
		get {
			return _codeBaseToUse;
		}
	}
	
	/// <summary>The content type of the embedded object.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The content type of the embedded object.")]
	public ContentKind ContentType {
		get {
			return _attType;
		}
	}
	
	/// <summary>Indicates whether parameter names are case-sensitive.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Indicates whether parameter names are case-sensitive.")]
	public bool CaseSensitive {
		get {
			return _caseSensitive;
		}
	}
	
	/// <summary>The parameters for the embedded object.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The parameters for the embedded object.")]
	public HtmlParameterDictionary Parameters {
		get {
			return _parameters;
		}
	}
}

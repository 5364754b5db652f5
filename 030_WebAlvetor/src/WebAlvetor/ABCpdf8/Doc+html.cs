namespace WebAlvetor.ABCpdf8 {
	using System;
	using System.ComponentModel;

	/// <summary>
	/// The engine to use for HTML parsing and layout.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The engine to use for HTML parsing and layout.")]
	internal enum EngineType {
		/// <summary>
		/// Rendering engine used in Microsoft Internet Explorer.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Rendering engine used in Microsoft Internet Explorer.")]
		MSHtml = 0,
		/// <summary>
		/// Rendering engine used in Mozilla Firefox.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Rendering engine used in Mozilla Firefox.")]
		Gecko = 1,
	}

	/// <summary>
	/// The error-handling option for read operations.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The error-handling option for read operations.")]
	internal enum ErrorHandlingType {
		/// <summary>
		/// Produces output until an error is encountered.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Produces output until an error is encountered.")]
		OutputUntilError = 0,
		/// <summary>
		/// No output is produced when an error is encountered.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No output is produced when an error is encountered.")]
		NoOutputOnError = 1,
	}

	/// <summary>
	/// The page break logic for HTML.
	/// </summary>
	[Flags][
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The page break logic for HTML.")]
	internal enum HtmlBreakMethodType {
		/// <summary>
		/// Uses the cumulative cohesion of all objects occupying each horizontal line.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Uses the cumulative cohesion of all objects occupying each horizontal line.")]
		CumulativeCohesion = 0x0,
		/// <summary>
		/// Uses the maximum cohesion among objects occupying each horizontal line.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Uses the maximum cohesion among objects occupying each horizontal line.")]
		MaximumCohesion = 0x1,
		/// <summary>
		/// Optimizes the break position globally around a candidate position.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Optimizes the break position globally around a candidate position.")]
		GlobalOptimum = 0x0,
		/// <summary>
		/// Optimizes the break position locally around a candidate position.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Optimizes the break position locally around a candidate position.")]
		LocalOptimum = 0x8,
		/// <summary>
		/// No optimization.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No optimization.")]
		NoOptimization = 0x10
	}

	/// <summary>
	/// The delegate called during HTML rendering.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The delegate called during HTML rendering.")]
	internal delegate void HtmlCallback(string stage, object page);

	/// <summary>
	/// The delegate called during HTML rendering.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The delegate called during HTML rendering.")]
	internal delegate void HtmlEmbedCallback(Doc doc, HtmlEmbedInfo info);

	/// <summary>
	/// The content type of the embedded file.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The content type of the embedded file.")]
	internal enum HtmlEmbedType {
		/// <summary>
		/// No content.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No content.")]
		None = 0,
		/// <summary>
		/// SWF file.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("SWF file.")]
		Swf = 1
	}

	/// <summary>
	/// The conversion used for the values of HTML parameters.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The conversion used for the values of HTML parameters.")]
	internal enum HtmlParameterConversionType {
		/// <summary>
		/// No conversion.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No conversion.")]
		None,
		/// <summary>
		/// Sets the value to the text content of the file pointed to by the value as a URL.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Sets the value to the text content of the file pointed to by the value as a URL.")]
		UrlToTextFileContent,
	}

	/// <summary>
	/// The HTML rendering conditions.
	/// </summary>
	[Flags][
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The HTML rendering conditions.")]
	internal enum HtmlRenderConditions {
		/// <summary>
		/// Never performs the action.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Never performs the action.")]
		Never = 0,
		/// <summary>
		/// Always performs the action.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Always performs the action.")]
		Always = unchecked((int) 0xFFFFFFFF),
		/// <summary>
		/// Performs the action when the default conditions are met.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Performs the action when the default conditions are met.")]
		Default = unchecked((int) 0x80000000),
		/// <summary>
		/// Performs the action when some filter is disabled.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Performs the action when some filter is disabled.")]
		OnFiltersDisabled = 1,
		/// <summary>
		/// Performs the action when only partial content is available.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Performs the action when only partial content is available.")]
		OnPartialContent = 2,
		/// <summary>
		/// Performs the action when vector-output coercion has failed.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Performs the action when vector-output coercion has failed.")]
		OnVectorCoercionFailed = 4,
	}
}

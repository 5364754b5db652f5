namespace WebAlvetor.ABCpdf7 {
	using System;
	using System.ComponentModel;
	using WebAlvetor.ABCpdf7.Objects;

	/// <summary>
	/// Content alignment.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("Content alignment."),
	Flags]
	internal enum ContentAlign {
		/// <summary>
		/// Center.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Center.")]
		Center = 0,
		/// <summary>
		/// Left.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Left.")]
		Left = 1,
		/// <summary>
		/// Right.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Right.")]
		Right = 2,
		/// <summary>
		/// Top.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Top.")]
		Top = 4,
		/// <summary>
		/// Bottom.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Bottom.")]
		Bottom = 8,
	}
	
	/// <summary>
	/// Content scale mode.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("Content scale mode.")]
	internal enum ContentScaleMode {
		/// <summary>
		/// Make the content the biggest and completely within the area
		/// while keeping the aspect ratio.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Make the content the biggest and completely within the area while keeping the aspect ratio.")]
		ShowAll = 0,
		/// <summary>
		/// Make the content the smallest and covering the entire area
		/// while keeping the aspect ratio.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Make the content the smallest and covering the entire area while keeping the aspect ratio.")]
		NoBorder = 1,
		/// <summary>
		/// Scale the content possibly with distortion to fit the entire
		/// area.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Scale the content possibly with distortion to fit the entire area.")]
		ExactFit = 2,
		/// <summary>
		/// No scaling.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No scaling.")]
		NoScale = 3
	}

	/// <summary>
	/// EncryptionMethodType Enumeration.
	/// </summary>	
	[System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("EncryptionMethodType Enumeration.")]
	internal enum CryptMethodType {
		/// <summary>
		/// (Not supported.)
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("(Not supported.)")]
		None,
		/// <summary>
		/// No encryption.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No encryption.")]
		Identity,
		/// <summary>
		/// Uses the RC4 algorithm.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Uses the RC4 algorithm.")]
		V2,
		/// <summary>
		/// Uses the 128-bit AES algorithm.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Uses the 128-bit AES algorithm.")]
		AESV2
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

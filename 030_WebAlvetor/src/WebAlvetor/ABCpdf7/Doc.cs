namespace WebAlvetor.ABCpdf7 {
	using System.ComponentModel;
	using WebAlvetor.ABCpdf7.Objects;
	using WebAlvetor.ABCpdf7.Operations;

	/// <summary>
	/// Raster Smoothing.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("Raster Smoothing.")]
	internal enum RasterSmoothing {
		/// <summary>
		/// Specifies the default algorithm.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Specifies the default algorithm.")]
		Default = 0,
		/// <summary>
		/// Specifies no anti-aliasing.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Specifies no anti-aliasing.")]
		Alias = 1,
		/// <summary>
		/// Specifies anti-aliasing.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Specifies anti-aliasing.")]
		AntiAlias = 2
	}

	/// <summary>
	/// Values are implicit, from None as 0 to Professional as 3, so inserting or reordering members
	/// renumbers every later one and changes what any stored or compared number means.
	/// </summary>
	internal enum LicenseType {
		None,
		TimePeriod,
		Standard,
		Professional
	}
	
	/// <summary>
	/// The module used for read operations.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The module used for read operations.")]
	internal enum ReadModuleType {
		/// <summary>
		/// A default set of modules.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A default set of modules.")]
		Default = 0,
		/// <summary>
		/// The SWF vector module.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The SWF vector module.")]
		SwfVector = 1,
		/// <summary>
		/// The XPS module.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The XPS module.")]
		Xps = 2,
		/// <summary>
		/// The XPS module with the XPS printer driver.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The XPS module with the XPS printer driver.")]
		XpsAny = 3,
		/// <summary>
		/// The OpenOffice.org PDF conversion.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The OpenOffice.org PDF conversion.")]
		OpenOffice = 4,
		/// <summary>
		/// The PDF read module.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The PDF read module.")]
		Pdf = 5,
		/// <summary>
		/// The SVG vector import module.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The SVG vector import module.")]
		Svg = 6,
		/// <summary>
		/// The EPS vector import module.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The EPS vector import module.")]
		Eps = 7,
		/// <summary>
		/// The base raster image import module.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The base raster image import module.")]
		BasicImage = 8
	}
	
	/// <summary>
	/// The request method for URL.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The request method for URL.")]
	internal enum UrlRequestMethodType {
		/// <summary>
		/// The GET request method.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The GET request method.")]
		Get,
		/// <summary>
		/// The POST request method.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The POST request method.")]
		Post
	}
}

namespace WebAlvetor.ABCpdf8 {
	using System;
	using System.ComponentModel;

	/// <summary>
	/// LanguageType Enumeration.
	/// </summary>
	[System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("LanguageType Enumeration.")]
	internal enum LanguageType {
		/// <summary>
		/// Latin - the default and most efficient encoding for Western languages.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Latin - the default and most efficient encoding for Western languages.")]
		Latin = 0,
		/// <summary>
		/// Unicode - uhe setting you will most often want to use when embedding foreign character sets.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Unicode - uhe setting you will most often want to use when embedding foreign character sets.")]
		Unicode = 1,
		/// <summary>
		/// Korean.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Korean.")]
		Korean = 2,
		/// <summary>
		/// Japanese.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Japanese.")]
		Japanese = 3,
		/// <summary>
		/// Simplified Chinese.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Simplified Chinese.")]
		ChineseS = 4,
		/// <summary>
		/// Traditional Chinese.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Traditional Chinese.")]
		ChineseT = 5
	}

	/// <summary>
	/// Values are implicit, from None as 0 to Professional as 3; inserting or reordering members
	/// shifts every later number.
	/// </summary>
	internal enum LicenseType {
		None,
		TimePeriod,
		Standard,
		Professional
	}

	/// <summary>
	/// LoadFlagsNone is zero, so it can only be tested by equality, never by a bitwise AND.
	/// </summary>
	[Flags]
	internal enum ImageLoadFlagsType {
		LoadFlagsNone=0x0,
		LoadMetadataIptc=0x1,
		LoadMetadataExif=0x2,
		/// <summary>
		/// 0x3 has the same bits as LoadMetadataIptc and LoadMetadataExif combined, so a mask test
		/// for either of those is also true for this value.
		/// </summary>
		LoadMetadataIrb=0x3
	}

	/// <summary>
	/// The CSS media type to use.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The CSS media type to use.")]
	internal enum MediaType {
		/// <summary>
		/// Specifies print output.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		Print,
		/// <summary>
		/// Specifies screen output.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		Screen
	}
	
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

}

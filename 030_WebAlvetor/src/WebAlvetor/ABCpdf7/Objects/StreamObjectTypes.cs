namespace WebAlvetor.ABCpdf7.Objects {

	using System;
	using System.ComponentModel;

	/// <summary>
	/// StreamObjectTypes Enumeration.
	/// </summary>	
	[
	Flags,
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("StreamObjectTypes Enumeration.")]
	internal enum StreamObjectTypes {
		/// <summary>
		/// No stream object.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No stream object.")]
		None			= 0,
		/// <summary>
		/// All stream objects.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("All stream objects.")]
		All 				= -1,
		/// <summary>
		/// Other stream objects.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Other stream objects.")]
		Others			= 1,
		/// <summary>
		/// PixMap.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("PixMap.")]
		PixMap			= 2,
		/// <summary>
		/// Form XObject.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Form XObject.")]
		FormXObject = 4,
		/// <summary>
		/// Tiling pattern objects.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Tiling pattern objects.")]
		TilingPattern = 8,
		/// <summary>
		/// Shading objects that are stream.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Shading objects that are stream.")]
		StreamShadingObject = 16,
		/// <summary>
		/// Function objects that are streams.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Function objects that are streams.")]
		StreamFunction = 32
	}
}

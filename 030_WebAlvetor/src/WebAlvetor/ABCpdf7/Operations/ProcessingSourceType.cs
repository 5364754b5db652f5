namespace WebAlvetor.ABCpdf7.Operations {
	using System.ComponentModel;

	/// <summary>
	/// The source type of operations.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("The source type of operations.")]
	internal enum ProcessingSourceType {
		/// <summary>
		/// No information was set.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("No information was set.")]
		Unknown = 0,
		/// <summary>
		/// A document.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A document.")]
		Document = 1,
		/// <summary>
		/// A document page.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A document page.")]
		Page = 2,
		/// <summary>
		/// A page content.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A page content.")]
		PageContent = 3,
		/// <summary>
		/// A standard image (single-frame).
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A standard image (single-frame).")]
		Image = 4,
		/// <summary>
		/// An image used as a mask.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("An image used as a mask.")]
		ImageMask = 5,
		/// <summary>
		/// A multi-frame image.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A multi-frame image.")]
		MultiFrameImage = 6,
		/// <summary>
		/// A frame in a multi-frame image.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A frame in a multi-frame image.")]
		ImageFrame = 7,
		/// <summary>
		/// A stream in a PDF document.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A stream in a PDF document.")]
		Stream = 8,
		/// <summary>
		/// A path element in a PDF stream.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A path element in a PDF stream.")]
		Path = 9,
		/// <summary>
		/// A text element in a PDF stream.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A text element in a PDF stream.")]
		Text = 10,
		/// <summary>
		/// A form XObject in a PDF stream.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A form XObject in a PDF stream.")]
		FormXObject = 11,
		/// <summary>
		/// A shading operator in a PDF stream.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("A shading operator in a PDF stream.")]
		Shading = 12,
	}

}

namespace WebAlvetor.ABCpdf8 {
	using System;
	using System.ComponentModel;
	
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
}

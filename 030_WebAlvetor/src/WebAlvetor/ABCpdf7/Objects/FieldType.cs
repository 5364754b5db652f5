namespace WebAlvetor.ABCpdf7.Objects {
	
	using System;
	
	/// <summary>
	/// FieldType Enumeration.
	/// </summary>	
	[System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("FieldType Enumeration.")]
	internal enum FieldType {
	
		/// <summary>
		/// Pushbutton Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Pushbutton Type.")]
		Pushbutton = 0, 
		
		/// <summary>
		/// Checkbox Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Checkbox Type.")]
		Checkbox = 1,
		
		/// <summary>
		/// Radio Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Radio Type.")]
		Radio = 2,
		
		/// <summary>
		/// Text Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Text Type.")]
		Text = 3,
		
		/// <summary>
		/// List Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("List Type.")]
		List = 4,
		
		/// <summary>
		/// Combo Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Combo Type.")]
		Combo = 5,
		
		/// <summary>
		/// Signature Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Signature Type.")]
		Signature = 6,
		
		/// <summary>
		/// Unknown Type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Unknown Type.")]
		Unknown = 7
	}

}

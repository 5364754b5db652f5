namespace WebAlvetor.ABCpdf7.Operations {
	using System.ComponentModel;

	/// <summary>
	/// SWF action data type code.
	/// </summary>
	[
	System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("SWF action data type code.")]
	internal enum SwfActionDataTypeCode {
		/// <summary>
		/// The undefined type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The undefined type.")]
		Undefined=0,
		/// <summary>
		/// The null type.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The null type.")]
		Null=1
	}

}

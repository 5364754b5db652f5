#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Objects {
	#region ColorSpaceType Enumeration
	/// <summary>
	/// Specifies a ColorSpaceType value.
	/// </summary>
	internal enum ColorSpaceType {
		#region Enumerator Descriptions
		/// <summary>
		/// None.
		/// </summary>
		None,
		/// <summary>
		/// DeviceGray.
		/// </summary>
		DeviceGray=1,
		/// <summary>
		/// DeviceRGB.
		/// </summary>
		DeviceRGB=3,
		/// <summary>
		/// DeviceCMYK.
		/// </summary>
		DeviceCMYK,
		/// <summary>
		/// CalGray.
		/// </summary>
		CalGray,
		/// <summary>
		/// CalRGB.
		/// </summary>
		CalRGB,
		/// <summary>
		/// ICCBased.
		/// </summary>
		ICCBased,
		/// <summary>
		/// Lab.
		/// </summary>
		Lab,
		/// <summary>
		/// Indexed.
		/// </summary>
		Indexed,
		/// <summary>
		/// Pattern.
		/// </summary>
		Pattern,
		/// <summary>
		/// Separation.
		/// </summary>
		Separation,
		/// <summary>
		/// DeviceN.
		/// </summary>
		DeviceN,
		#endregion
	}
	#endregion
}

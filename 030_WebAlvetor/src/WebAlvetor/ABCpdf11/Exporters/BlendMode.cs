#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Exporters {
	#region BlendMode Enumeration
	/// <summary>
	/// Defines the blending modes used by the Exporter.
	/// </summary>
	internal enum BlendMode : byte {
		#region Enumerator Descriptions
		/// <summary>
		/// Normal blending mode.
		/// </summary>
		Normal,
		/// <summary>
		/// Multiply blending mode.
		/// </summary>
		Multiply,
		/// <summary>
		/// Screen blending mode.
		/// </summary>
		Screen,
		/// <summary>
		/// Overlay blending mode.
		/// </summary>
		Overlay,
		/// <summary>
		/// Darken blending mode.
		/// </summary>
		Darken,
		/// <summary>
		/// Lighten blending mode.
		/// </summary>
		Lighten,
		/// <summary>
		/// ColorDodge blending mode.
		/// </summary>
		ColorDodge,
		/// <summary>
		/// ColorBurn blending mode.
		/// </summary>
		ColorBurn,
		/// <summary>
		/// HardLight blending mode.
		/// </summary>
		HardLight,
		/// <summary>
		/// SoftLight blending mode.
		/// </summary>
		SoftLight,
		/// <summary>
		/// Difference blending mode.
		/// </summary>
		Difference,
		/// <summary>
		/// Exclusion blending mode.
		/// </summary>
		Exclusion,
		/// <summary>
		/// Hue blending mode.
		/// </summary>
		Hue,
		/// <summary>
		/// Saturation blending mode.
		/// </summary>
		Saturation,
		/// <summary>
		/// Color blending mode.
		/// </summary>
		Color,
		/// <summary>
		/// Luminosity blending mode.
		/// </summary>
		Luminosity,
		/// <summary>
		/// Maximum blending mode choice.
		/// </summary>
		Max,
		#endregion
	}
	#endregion
}

namespace WebAlvetor.ABCpdf11 {
	/// <summary>
	/// The type of license that is required for a given version.
	/// </summary>
	internal enum LicenseType {
		/// <summary>
		/// First member, so it has value zero and is the default.
		/// </summary>
		None, 
		TimePeriod,
		Standard,
		Professional,
	};
}

namespace WebAlvetor.ABCpdf13.Internal
{
	internal static class ProjectProperties
	{
		/// <summary>
		/// Kept as strings so the full version can be a const concatenation.
		/// </summary>
		public const string kProductVersionMajor = "9";
		public const string kProductVersionMinor = "1";
		public const string kProductVersionBuild = "0";
		public const string kProductVersionRevision = "0";
		public const string kProductVersion = kProductVersionMajor + "." + kProductVersionMinor + "." + kProductVersionBuild + "." + kProductVersionRevision;

		public const string kProductCopyright = "© 2025 WebAlvetor";
		public const string kProductName = "ImageGlue .NET";
		public const string kProductFileNamePrefix = "ImageGlue";
		public const string kProductRootNamespace = "ImageGlue";

		public const int kABCpdfVersion = 13401;
    }
}

using System.Diagnostics.CodeAnalysis;
namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ProjectProperties
	{
		public const string kProductVersionMajor = "9";
		public const string kProductVersionMinor = "2";
		public const string kProductVersionBuild = "0";
		public const string kProductVersionRevision = "0";

		public const string kProductVersion =
			kProductVersionMajor
			+ "." + kProductVersionMinor
			+ "." + kProductVersionBuild
			+ "." + kProductVersionRevision;
		public const string kProductCopyright = "© 2026 WebAlvetor";
		public const string kProductName = "ImageGlue .NET";
		public const string kProductFileNamePrefix = "ImageGlue";
		/// <summary>
		/// Kept equal to the file-name prefix for now; assign a separate literal if the namespace
		/// must differ.
		/// </summary>
		public const string kProductRootNamespace = kProductFileNamePrefix; //can differ
		public const int kABCpdfVersion = 14003;
	}
}

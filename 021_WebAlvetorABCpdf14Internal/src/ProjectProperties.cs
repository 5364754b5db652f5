using System;
namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ProjectProperties
	{
		/// <summary>
		/// Keep each part numeric text, since the joined string is read as a dotted version.
		/// </summary>
		public const String kProductVersionMajor = "9";
		public const String kProductVersionMinor = "2";
		public const String kProductVersionBuild = "0";
		public const String kProductVersionRevision = "0";
		public const String kProductVersion = kProductVersionMajor
			+ "."
			+ kProductVersionMinor
			+ "."
			+ kProductVersionBuild
			+ "."
			+ kProductVersionRevision;
		public const String kProductCopyright = "© 2026 WebAlvetor";
		public const String kProductName = "ImageGlue .NET";
		public const String kProductFileNamePrefix = "ImageGlue";
		public const String kProductRootNamespace = "ImageGlue";
		public const int kABCpdfVersion = 14003;
	}
}

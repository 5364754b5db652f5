/*
 * Picks an exporter for a path from its extension, comparing case-insensitively against four
 * resolved format keys. IsPathFormat accepts exactly the keys that CreateHandler can serve, so the
 * two methods must be changed together.
 */
using System;
using System.Windows.Media;

internal static class PathHandlers {
	public static bool IsPathFormat(string path) {
		string format = GetFormatKey(path);
		if (string.Compare(format, ManifestStrings.ResolveString(-42182094), StringComparison.OrdinalIgnoreCase) == 0)
			return true;
		if (string.Compare(format, ManifestStrings.ResolveString(-42182136), StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(format, ManifestStrings.ResolveString(-42054176), StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(format, ManifestStrings.ResolveString(-42182137), StringComparison.OrdinalIgnoreCase) == 0)
			return true;
		return false;
	}

	/// <summary>
	/// One key yields an XpsDocumentWriter and a second yields a PackageExporter. The third and
	/// fourth yield an XmlExporter when the fill style is Html5WebGL and an ImageMapWriter
	/// otherwise. Any other key returns null.
	/// </summary>
	public static ChangeInfo CreateHandler(string path, AttributeStateWrapper state) {
		string format = GetFormatKey(path);
		if (string.Compare(format, ManifestStrings.ResolveString(-42182094), StringComparison.OrdinalIgnoreCase) == 0)
			return new XpsDocumentWriter(PathGeometryAdapter2.CreateRenderContext());
		if (string.Compare(format, ManifestStrings.ResolveString(-42182136), StringComparison.OrdinalIgnoreCase) == 0)
			return new PackageExporter<PathGeometryAdapter2, PathGeometry>(PathGeometryAdapter2.CreateRenderContext());
		if (string.Compare(format, ManifestStrings.ResolveString(-42054176), StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(format, ManifestStrings.ResolveString(-42182137), StringComparison.OrdinalIgnoreCase) == 0) {
			if (state.GetFillStyle() == ExportSettings3.GraphicPathMode.Html5WebGL)
				return new XmlExporter<PathGeometryAdapter2, PathGeometry>(PathGeometryAdapter2.CreateRenderContext(), null);
			return new ImageMapWriter<PathGeometryAdapter2, PathGeometry>(PathGeometryAdapter2.CreateRenderContext());
		}

		return null;
	}

	static string GetFormatKey(string path) {
		// When GetExtension gives null or an empty string, the whole path is compared as the key.
		string extension = Utilities.GetExtension(path);
		if (extension != null && extension.Length > 0)
			return extension;
		return path;
	}
}

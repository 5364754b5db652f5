using System.Windows.Media;

internal partial struct PathGeometryAdapter2 {
	private sealed partial class PathRenderResult {
		private PathGeometry ClipPath {
			get { return GetValue(); }
		}
	}
}

// Restored for the build: PathRenderResult.CreateProxy reads `this.ClipPath` (a PathGeometry: it is handed by ref to
// GeometryOperation.ResolveTransform as the path it compares with the bounds and drops when they contain it, then pushed
// as the drawing's clip), declared nowhere. The one PathGeometry this holder keeps besides the drawn geometry is
// ValueHolder's current value (set directly or loaded from the result set / stack frame): ClipPath reads it.
using System.Windows.Media;

internal partial struct PathGeometryAdapter2 {
	private sealed partial class PathRenderResult {
		private PathGeometry ClipPath {
			get { return GetValue(); }
		}
	}
}

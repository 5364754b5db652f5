/*
 * Holds a clip outline as parallel point-type and point arrays, plus its bounds and a rectangular
 * flag. The getters return the stored arrays themselves, not copies.
 */
namespace WebAlvetor.ABCpdf11.Exporters {
	internal sealed partial class ClipRegion {
		private bool m_isRectangular;
		private PointType[] m_pointTypes;
		private System.Drawing.PointF[] m_points;
		private Rectangle m_bounds;

		/// <summary>
		/// MessageReader.ReadClipRegion builds this with pointTypes and points of the same length,
		/// both taken from one Int16 count.
		/// </summary>
		internal ClipRegion(bool isRectangular, PointType[] pointTypes, System.Drawing.PointF[] points, Rectangle bounds) {
			SetIsRectangular(isRectangular);
			SetPointTypes(pointTypes);
			SetPoints(points);
			SetBounds(bounds);
		}

		public bool IsRectangular() {
			return m_isRectangular;
		}
		private void SetIsRectangular(bool isRectangular) {
			m_isRectangular = isRectangular;
		}

		public PointType[] GetPointTypes() {
			return m_pointTypes;
		}
		private void SetPointTypes(PointType[] pointTypes) {
			m_pointTypes = pointTypes;
		}

		public System.Drawing.PointF[] GetPoints() {
			return m_points;
		}
		private void SetPoints(System.Drawing.PointF[] points) {
			m_points = points;
		}

		public Rectangle GetBounds() {
			return m_bounds;
		}
		private void SetBounds(Rectangle bounds) {
			m_bounds = bounds;
		}

	} // class
} // namespace

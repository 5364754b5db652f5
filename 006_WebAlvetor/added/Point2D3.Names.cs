// Restored for the build: OcrTextImporter reads a size's first coordinate as adye beside its Y (`new Point2D3(size.adye /
// scale, size.Y / scale)`, a rect of width size.adye and height size.Y): adye = X.
internal partial struct Point2D3 {
	public System.Double adye { get { return X; } }
}

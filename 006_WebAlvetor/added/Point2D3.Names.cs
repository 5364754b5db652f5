internal partial struct Point2D3 {
	public System.Double adye { get { return X; } }
}

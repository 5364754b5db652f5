/// <summary>
/// A mutable integer point stored as a Coordinate. The default value and Zero() are (0,0), which
/// IsZero detects. Equals compares X and Y, and the hash comes from the Coordinate. Setters change
/// the struct in place, so calling them on a copy leaves the original untouched. It converts
/// implicitly to Coordinate and explicitly to DoublePoint4.
/// </summary>
internal struct PointPair {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Coordinate point;

		public PointPair (int x, int y) {
			point.X = x;
			point.Y = y;
		}

		public static PointPair Zero () {
			return new PointPair ();
		}

		public int GetX () {
			return point.X;
		}

		public void SetX (int value) {
			point.X = value;
		}

		public int GetY () {
			return point.Y;
		}

		public void SetY (int value) {
			point.Y = value;
		}

		public bool IsZero () {
			return GetX () == 0 && GetY () == 0;
		}

		public override bool Equals (object obj) {
			return obj is PointPair && ((PointPair) obj).point.X == point.X && ((PointPair) obj).point.Y == point.Y;
		}

		public override int GetHashCode () {
			return point.GetHashCode ();
		}

		public static implicit operator Coordinate (PointPair pair) {
			return new Coordinate (pair.GetX (), pair.GetY ());
		}

		public static explicit operator DoublePoint4 (PointPair pair) {
			return new DoublePoint4 (pair.GetX (), pair.GetY ());
		}
	}

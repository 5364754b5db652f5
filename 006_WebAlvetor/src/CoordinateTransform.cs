/// <summary>
/// Converts coordinates between flipped and default PDF page space.
/// </summary>
internal static partial class CoordinateTransform {
	#region static fields

	// If true, the vertical axis is flipped against a page height of 792 points.
	private static bool flipY = true;
	#endregion
	#region internal methods

	/// <summary>
	/// Y-inverted base transform.
	/// </summary>
	/// <returns>Transform that flips the vertical axis of a 792 point high page.</returns>
	public static AffineTransform CreateFlipMatrix() {
		// Maps y to 792 minus y, so y 0 becomes 792 and y 792 becomes 0.
		return new AffineTransform(1, 0, 0, -1, 0, 792);
	}

	/// <summary>
	/// Creates a rectangle from a string and converts it into default PDF space.
	/// </summary>
	/// <param name="text">Rectangle text.</param>
	/// <returns>Converted rectangle.</returns>
	public static XRect2 LoadTransform(string text) {
		XRect2 rect;
		rect = new XRect2(text);
		if (rect != null) {
			// Results are truncated to int, so fractions are lost; 10.7 becomes 10.
			rect.Left = (int)UntransformX(rect.Left);
			rect.Right = (int)UntransformX(rect.Right);

			// When flipped, top and bottom swap places.
			if (flipY) {
				double top = rect.Top;
				rect.Top = (int)UntransformY(rect.Bottom);
				rect.Bottom = (int)UntransformY(top);
			}

			else {
				rect.Top = (int)UntransformY(rect.Top);
				rect.Bottom = (int)UntransformY(rect.Bottom);
			}
		}
		return rect;
	}

	/// <summary>
	/// Converts a bounding box into default PDF space.
	/// </summary>
	/// <param name="box">Bounding box to convert.</param>
	/// <returns>New bounding box.</returns>
	public static BoundingBox ApplyTransform(BoundingBox box) {
		// The box is changed in place, and a copy built from its bounds is returned.
		if (box != null) {
			box.SetLeft((int)UntransformX(box.GetLeft()));
			box.SetRight((int)UntransformX(box.GetRight()));

			// When flipped, top and bottom swap places.
			if (flipY) {
				double top = box.GetTop();
				box.SetTop((int)UntransformY(box.GetBottom()));
				box.SetBottom((int)UntransformY(top));
			}

			else {
				box.SetTop((int)UntransformY(box.GetTop()));
				box.SetBottom((int)UntransformY(box.GetBottom()));
			}
		}
		// A null box skips conversion and returns null.
		if (box == null)
			return null;
		return new BoundingBox(box.GetString());
	}

	/// <summary>
	/// Base coordinate value conversion.
	/// </summary>
	/// <param name="x">Un-flipped x coordinate.</param>
	/// <param name="y">Un-flipped y coordinate.</param>
	/// <returns>Equivalent point in default PDF coordinate space.</returns>
	public static PointD2 ToPoint(double x, double y) {
		PointD2 point;
		point = new PointD2();
		point.X = CoordinateTransform.TransformX(x);
		point.Y = CoordinateTransform.TransformY(y);
		return point;
	}

	/// <summary>
	/// Base coordinate value conversion.
	/// </summary>
	/// <param name="point">Un-flipped point.</param>
	/// <returns>Equivalent point in default PDF coordinate space.</returns>
	public static Vector2 ToPoint(Vector2 point) {
		return new Vector2(CoordinateTransform.TransformX(point.GetX()), CoordinateTransform.TransformY(point.GetY()));
	}

	/// <summary>
	/// Converts a horizontal position.
	/// </summary>
	public static double TransformX(double value) {
		return CoordinateTransform.Identity(value);
	}

	/// <summary>
	/// Converts a horizontal position back.
	/// </summary>
	public static double UntransformX(double value) {
		return CoordinateTransform.IdentityReverse(value);
	}

	/// <summary>
	/// Converts a vertical position.
	/// </summary>
	public static double TransformY(double value) {
		// With the flip on, y 100 becomes 692 against the 792 point page.
		if (flipY) {
			return 792 - CoordinateTransform.Identity(value);
		}

		return CoordinateTransform.Identity(value);
	}

	/// <summary>
	/// Converts a vertical position back.
	/// </summary>
	public static double UntransformY(double value) {
		if (flipY) {
			return 792 - CoordinateTransform.IdentityReverse(value);
		}

		return CoordinateTransform.IdentityReverse(value);
	}

	/// <summary>
	/// Converts a horizontal distance.
	/// </summary>
	public static double PassX(double value) {
		return CoordinateTransform.Identity(value);
	}

	/// <summary>
	/// Converts a vertical distance, negated when flipped.
	/// </summary>
	public static double NegateY(double value) {
		// Distances are only negated, never offset by the page height, because a length does not
		// depend on the origin.
		if (flipY) {
			return CoordinateTransform.Identity(value) * -1;
		}

		return CoordinateTransform.Identity(value);
	}

	/// <summary>
	/// Returns the value unchanged.
	/// </summary>
	public static double Identity(double value) {
		return value;
	}

	/// <summary>
	/// Converts a horizontal distance back.
	/// </summary>
	public static double ReverseX(double value) {
		return CoordinateTransform.IdentityReverse(value);
	}

	/// <summary>
	/// Converts a vertical distance back, negated when flipped.
	/// </summary>
	public static double ReverseY(double value) {
		if (flipY) {
			return CoordinateTransform.IdentityReverse(value) * -1;
		}

		return CoordinateTransform.IdentityReverse(value);
	}

	/// <summary>
	/// Returns the value unchanged.
	/// </summary>
	public static double IdentityReverse(double value) {
		return value;
	}
	#endregion
}

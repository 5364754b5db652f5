/// <summary>
/// A mutable three-component vector with dot, cross, length and normalization helpers. Matrix
/// transforms apply only to X and Y and leave Z unchanged. The static GetBounds computes the 2-D
/// bounding box of a point list.
/// </summary>
internal struct Vector3D {
    public double X;
    public double Y;
    public double Z;

    public Vector3D(double a, double b, double e) {
        X = a;
        Y = b;
        Z = e;
    }

    public Vector3D(double a, double b, double e, AffineMatrix3 g) {
        g.TransformPoint(a, b, out X, out Y);
        Z = e;
    }

    public static Vector3D Subtract(in Vector3D a, in Vector3D b) {
        return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public double LengthSquared() {
        return X * X + Y * Y + Z * Z;
    }

    public double Length() {
        // A non-positive squared length returns 0 without calling Sqrt.
        if (LengthSquared() <= 0) {
            return 0;
        }
        return System.Math.Sqrt(LengthSquared());
    }

    public void Normalize() {
        double length = Length();
        // A zero-length vector cannot be scaled to unit length, so it throws CacheException.
        if (length == 0) {
            throw new CacheException(ManifestStrings.ResolveString(-42228511));
        }
        X /= length;
        Y /= length;
        Z /= length;
    }

    public double Dot(in Vector3D a) {
        return X * a.X + Y * a.Y + Z * a.Z;
    }

    public static Vector3D Cross(in Vector3D a, in Vector3D b) {
        return new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }

    public void Transform(AffineMatrix3 a) {
        // Z is not touched; only the X/Y pair goes through the matrix.
        a.TransformPoint(X, Y, out X, out Y);
    }

    public static Bounds3 GetBounds(System.Collections.Generic.IList<PointD> a) {
        // An empty list yields default(Bounds3).
        if (a.Count == 0) {
            return default(Bounds3);
        }

        PointD point = a[0];
        double minX = point.X;
        double minY = point.Y;
        double maxX = minX;
        double maxY = minY;

        for (int i = 1; i < a.Count; i++) {
            point = a[i];
            if (point.X < minX) {
                minX = point.X;
            }
            else if (point.X > maxX) {
                maxX = point.X;
            }
            if (point.Y < minY) {
                minY = point.Y;
            }
            else if (point.Y > maxY) {
                maxY = point.Y;
            }
        }

        // Passes the minimum corner, then width and height. For example, points (1,5) and (3,2)
        // give Bounds3(1, 2, 2, 3).
        return new Bounds3(minX, minY, maxX - minX, maxY - minY);
    }
}

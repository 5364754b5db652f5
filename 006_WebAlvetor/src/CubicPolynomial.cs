using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
struct CubicPolynomial {
    public double Constant;
    public double Linear;
    public double Quadratic;
    public double Cubic;

    public CubicPolynomial(double a, double b, double c, double d) {
        Constant = a; // x0
        Linear = b; // x1 (t)
        Quadratic = c; // x2 (t^2)
        Cubic = d; // x3 (t^3)
    }

    public double Evaluate(double t) {
        // Horner form needs three multiplies. For (1, 2, 3, 4) at t = 2: 1 + 2*(2 + 2*(3 + 2*4)) =
        // 49, the same as 1 + 4 + 12 + 32.
        return Constant + t * (Linear + t * (Quadratic + t * Cubic));
    }

    // leaves roots unchanged if the root does not exist
    private int CalculateQuadraticRoots(bool minimumOnly, ref double firstRoot, ref double secondRoot) {
        // no linear part
        if (MathUtil.IsNearMinimum(Linear)) {
            // With no linear term, c*t^2 + a = 0 gives t = ±sqrt(-a / c).
            var q = -Constant / Quadratic;

            // A negative q has no real square root. In minimum-only mode, a near-zero q, which is
            // a double root at zero, is also rejected.
            if (q < 0 || (minimumOnly && MathUtil.IsNearMinimum(q))) {
                return 0;
            }

            firstRoot = Math.Sqrt(q);
            secondRoot = -firstRoot;

            // The two values are equal only when q is zero, because +0 and -0 compare equal.
            if (firstRoot == secondRoot) {
                return minimumOnly ? 0 : 1;
            }

            return 2;
        }

        // negligible quadratic part
        if (MathUtil.IsNearZero(Quadratic / Linear)) {
            // When the quadratic term is tiny next to the linear one, the linear root is taken
            // instead of dividing by a near-zero c.
            firstRoot = -Constant / Linear;
            return 1;
        }

        var discriminant = (Linear * Linear) - (4 * Quadratic * Constant);

        // double root
        if (MathUtil.IsNearMinimum(discriminant)) {
            if (minimumOnly) {
                return 0;
            }

            // A zero discriminant gives the single vertex root -b / 2c.
            firstRoot = -Linear / (Quadratic * 2);
            return 1;
        }

        // no root
        if (discriminant < 0) {
            return 0;
        }

        // solve quadratic equation
        discriminant = Math.Sqrt(discriminant);
        // Quadratic formula. For 2 - 3t + t^2 the discriminant is 1, which gives roots 2 and 1.
        firstRoot = (discriminant - Linear) / (Quadratic * 2);
        secondRoot = (-discriminant - Linear) / (Quadratic * 2);

        if (firstRoot == secondRoot) {
            return minimumOnly ? 0 : 1;
        }

        return 2;
    }

    /// <summary>
    /// Solves up to 3 roots of the polynomial a + b * T + c * T^2 + d * T^3.
    /// Roots that do not exist are left unchanged.
    /// </summary>
    /// <param name="minimumOnly">if true, only calculate the minimum root.</param>
    /// <param name="firstRoot">output variable for the first root.</param>
    /// <param name="secondRoot">output variable for the second root.</param>
    /// <param name="thirdRoot">output variable for the third root.</param>
    /// <returns>Returns the number of real roots.</returns>
    public int SolveRoots(bool minimumOnly, ref double firstRoot, ref double secondRoot, ref double thirdRoot) {
        // no cubic part
        if (MathUtil.IsNearMinimum(Cubic)) {
            // no quadratic part
            if (MathUtil.IsNearMinimum(Quadratic)) {
                // no linear part
                if (MathUtil.IsNearMinimum(Linear)) {
                    return 0;
                }

                // Linear only: b*t + a = 0.
                firstRoot = -Constant / Linear;
                return 1;
            }

            return CalculateQuadraticRoots(minimumOnly, ref firstRoot, ref secondRoot);
        }

        if (!MathUtil.IsNearMinimum(Quadratic)) {
            // negligible cubic part
            if (MathUtil.IsNearZero(Cubic / Quadratic)) {
                return CalculateQuadraticRoots(minimumOnly, ref firstRoot, ref secondRoot);
            }

            // negligible cubic and quadratic parts
            if (!MathUtil.IsNearMinimum(Linear) && MathUtil.IsNearZero(Cubic / Linear) && MathUtil.IsNearZero(Quadratic / Linear)) {
                firstRoot = -Constant / Linear;
                return 1;
            }
        } else if (!MathUtil.IsNearMinimum(Linear)) {
            // negligible cubic part
            if (MathUtil.IsNearZero(Cubic / Linear)) {
                firstRoot = -Constant / Linear;
                return 1;
            }
        } else {
            // v = a + dx^3
            firstRoot = MathUtil.CubeRoot(-Constant / Cubic);
            return 1;
        }

        double x0;
        double x1;
        double x2;
        double x3;

        // Substituting t = y - r removes the quadratic term and leaves the depressed cubic y^3 +
        // x3*y + x0. Every root below is shifted back by -r.
        var r = Quadratic / (Cubic * 3);

        if (MathUtil.IsNearMinimum(Quadratic / Cubic)) {
            x0 = Constant / Cubic;
            x3 = Linear / Cubic;
        } else {
            // x0 is the depressed constant term and x3 the depressed linear coefficient, both
            // normalized by d.
            x0 = ((((2 * Quadratic * Quadratic) / Cubic - 9 * Linear) * Quadratic) / (27 * Cubic) + Constant) / Cubic;
            x3 = (Linear - ((Quadratic * Quadratic) / (3 * Cubic))) / Cubic;
        }

        if (MathUtil.IsNearMinimum(x3) || (!MathUtil.IsNearMinimum(x0) && MathUtil.IsNearZero(x3))) {
            // With no usable linear term, y^3 = -x0.
            firstRoot = MathUtil.CubeRoot(-x0) - r;
            return 1;
        }

        // one or three roots
        if (MathUtil.IsNearZero(x0)) {
            // With x0 at zero, y(y^2 + x3) = 0. y = 0 is always a root, and the other two are real
            // only when x3 < 0.
            firstRoot = -r;

            if (x3 > 0) {
                return 1;
            }

            x1 = Math.Sqrt(-x3);
            secondRoot = firstRoot + x1;
            thirdRoot = firstRoot - x1;
            return 3;
        }

        // Halving x0 puts the discriminant into Cardano form, (q/2)^2 + (p/3)^3.
        x0 *= 0.5;

        var discriminant = x0 * x0 + (x3 * x3 * x3) / 27;

        // two roots are the same
        if (MathUtil.IsNearMinimum(discriminant)) {
            // A zero discriminant gives a single root 2*cbrt(-q/2) and a double root -cbrt(-q/2).
            x2 = MathUtil.CubeRoot(-x0);
            firstRoot = 2 * x2 - r;

            if (minimumOnly) {
                return 1;
            }

            secondRoot = -x2 - r;
            return 2;
        }

        // only one real root
        if (discriminant > 0) {
            discriminant = Math.Sqrt(discriminant);
            firstRoot = MathUtil.CubeRoot(discriminant - x0) - MathUtil.CubeRoot(discriminant + x0) - r;
            return 1;
        }

        // A negative discriminant means three real roots. The trigonometric form uses this angle
        // and avoids complex cube roots.
        discriminant = Math.Atan2(Math.Sqrt(-discriminant), -x0);
        x1 = 2 * Math.Sqrt(-x3 / 3);

        x2 = discriminant / 3;
        firstRoot = x1 * Math.Cos(x2) - r;
        // The ±2π offsets pick the other two cosine branches.
        secondRoot = x1 * Math.Cos((discriminant + (2 * Math.PI)) / 3) - r;
        thirdRoot = x1 * Math.Cos((discriminant - (2 * Math.PI)) / 3) - r;

        return 3;
    }
}

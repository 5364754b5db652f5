internal sealed partial class AtomType : ColorSpaceBase2
{
    /// <summary>
    /// These are the ordering flags after construction. The constructor may have added Whole on top
    /// of the flags passed in.
    /// </summary>
    public readonly NumericOrdering Flags;
    public readonly double Offset;
    public readonly double Step;
    public readonly double Minimum;
    public readonly double Maximum;
    public readonly int Multiplier;
    public readonly int Exponent;
    public readonly int Precision;
    /// <summary>
    /// Enumerated values keyed by number and sorted ascending. The main constructor leaves this
    /// null when labels is null or empty; it only creates the list from a non-empty array.
    /// </summary>
    public readonly System.Collections.Generic.SortedList<double, NumericPair> Labels;
    /// <summary>
    /// Stores the numeric settings, then works out whether every admissible value is a whole
    /// number. If so, it adds NumericOrdering.Whole to the flags before storing them.
    /// </summary>
    private AtomType(SpecVersion version, string name, NumericOrdering flags, double offset, double step, double minimum, double maximum, int multiplier, int exponent, int precision, System.Collections.Generic.KeyValuePair<double, NumericPair>[] labels) : base(version, name)
    {
        this.Offset = offset;
        this.Step = step;
        this.Minimum = minimum;
        this.Maximum = maximum;
        this.Multiplier = multiplier;
        this.Exponent = exponent;
        this.Precision = precision;
        // Whole is set when any multiplier, exponent or precision is non-neutral (the neutral
        // values are 0, -1 and 0, and the hex constant is -1). It is also set when a non-zero step
        // and the offset are both integral, because && binds tighter than ||. Example: step 1 with
        // offset 0 sets Whole, while step 0.5 or step 0 does not.
        if (multiplier != 0 || exponent != unchecked((int)0xFFFFFFFF) || precision != 0 || step != 0.0 && System.Math.Truncate(step) == step && System.Math.Truncate(offset) == offset) {
            flags |= NumericOrdering.Whole;
        }
        if (labels != null && labels.Length != 0)
        {
            // whole starts true only if Whole is still unset. When Whole is already set, the label
            // scan cannot change anything.
            bool whole = (flags & NumericOrdering.Whole) == 0;
            this.Labels = new System.Collections.Generic.SortedList<double, NumericPair>(labels.Length);
            for (int x = 0; x < labels.Length; x++)
            {
                double key = labels[x].Key;
                if (whole && System.Math.Truncate(key) != key) whole = false;
                // SortedList.Add throws ArgumentException on a duplicate key, so two labels with
                // the same value make construction fail.
                this.Labels.Add(key, labels[x].Value);
            }
            // Labels decide only when the step test did not. With step 0 and keys 1, 2 and 4 the
            // type becomes Whole, while a single key such as 1.5 keeps it off.
            if (whole) flags |= NumericOrdering.Whole;
        }
        this.Flags = flags;
    }

    /// <summary>
    /// Copy constructor used together with a new node array. Every numeric setting is copied, and
    /// the Labels list is shared by reference with source rather than duplicated.
    /// </summary>
    private AtomType(AtomType source, NumberedNode[] nodes) : base(source, nodes)
    {
        this.Flags = source.Flags;
        this.Offset = source.Offset;
        this.Step = source.Step;
        this.Minimum = source.Minimum;
        this.Maximum = source.Maximum;
        this.Multiplier = source.Multiplier;
        this.Exponent = source.Exponent;
        this.Precision = source.Precision;
        this.Labels = source.Labels;
    }


    /// <summary>
    /// Predefined types built during static initialization. In the 8-argument Create the numbers
    /// are offset, step, minimum and maximum, and NaN means no bound. With step 0 and no labels,
    /// the constructor adds no Whole flag to these.
    /// </summary>
    public static readonly ExpressionBuilder3 Continuous = Create(CreateMinValue(), AtomFlag.None, NumericOrdering.None, 0, 0, double.NaN, double.NaN, null);

    /// <summary>
    /// Integral ordering with a lower bound of 0 and no upper bound.
    /// </summary>
    public static readonly ExpressionBuilder3 ContinuousIntegral = Create(CreateMinValue(), AtomFlag.None, NumericOrdering.Integral, 0, 0, 0, double.NaN, null);
    public static readonly ExpressionBuilder3 ContinuousZeroBased = Create(CreateMinValue(), AtomFlag.None, NumericOrdering.None, 0, 0, 0, double.NaN, null);

    public static readonly ExpressionBuilder3 Discrete = Create(CreateMinValue(), AtomFlag.Discrete, NumericOrdering.None, 0, 0, double.NaN, double.NaN, null);

    public static readonly ExpressionBuilder3 DiscreteIntegral = Create(CreateMinValue(), AtomFlag.Discrete, NumericOrdering.Integral, 0, 0, 0, double.NaN, null);
    public static readonly ExpressionBuilder3 DiscreteZeroBased = Create(CreateMinValue(), AtomFlag.Discrete, NumericOrdering.None, 0, 0, 0, double.NaN, null);

    /// <summary>
    /// Bounded to the range 0 to 1, with offset 0 and no step.
    /// </summary>
    public static readonly ExpressionBuilder3 ContinuousOffsetOne = Create(CreateMinValue(), AtomFlag.None, NumericOrdering.None, 0, 0, 0, 1, null);

    public static readonly ExpressionBuilder3 DiscreteOffsetOne = Create(CreateMinValue(), AtomFlag.Discrete, NumericOrdering.None, 0, 0, 0, 1, null);

    /// <summary>
    /// Step 1 from offset 0 with no bounds, which is enough to make the type Whole.
    /// </summary>
    public static readonly ExpressionBuilder3 ContinuousStep = Create(CreateMinValue(), AtomFlag.None, NumericOrdering.None, 0, 1, double.NaN, double.NaN, null);
    /// <summary>
    /// Each factory call builds a separate wrapper, so StepNone and StepUnit share settings but not
    /// instances. Only the AtomFlag differs between them.
    /// </summary>
    public static readonly ExpressionBuilder3 StepNone = CreateStepped(AtomFlag.None);
    public static readonly ExpressionBuilder3 UnitNone = CreateUnit(AtomFlag.None);

    public static readonly ExpressionBuilder3 ContinuousStepUnit = Create(CreateMinValue(), AtomFlag.Discrete, NumericOrdering.None, 0, 1, double.NaN, double.NaN, null);
    public static readonly ExpressionBuilder3 StepUnit = CreateStepped(AtomFlag.Discrete);
    public static readonly ExpressionBuilder3 UnitUnit = CreateUnit(AtomFlag.Discrete);

    /// <summary>
    /// Step 2 from offset 0 with minimum 0. IsOnStep accepts 0, 2 and 4 and rejects 3, since 3 % 2
    /// leaves 1.
    /// </summary>
    public static readonly ExpressionBuilder3 DiscreteStepTwo = Create(CreateMinValue(), AtomFlag.Discrete, NumericOrdering.None, 0, 2, 0, double.NaN, null);


    public static readonly ExpressionBuilder3 StepEight = CreateStepped(AtomFlag.Normalized);
    public static readonly ExpressionBuilder3 UnitEight = CreateUnit(AtomFlag.Normalized);
    public static readonly ExpressionBuilder3 StepNine = CreateStepped(AtomFlag.Normalized | AtomFlag.Discrete);
    public static readonly ExpressionBuilder3 UnitNine = CreateUnit(AtomFlag.Normalized | AtomFlag.Discrete);



    /// <summary>
    /// The only step-based predefined type created with CreateMaxValue(). It has offset 0, step 100
    /// and a range of 100 to 900, so it is Whole.
    /// </summary>
    public static readonly ExpressionBuilder3 Percentage = Create(CreateMaxValue(), AtomFlag.None, NumericOrdering.None, 0, 100, 100, 900, null);

    /// <summary>
    /// A label-only type: step 0 and unbounded, so Whole comes from the label scan over the
    /// integral tick keys. GetMaximum returns the largest tick, 16. In this and the next field the
    /// last tick carries CreateMaxValue() as its version, while the other ticks use
    /// CreateMinValue().
    /// </summary>
    public static readonly ExpressionBuilder3 PowersOfTwoFour = Create(CreateMinValue(), ManifestStrings.ResolveString(-42206444), AtomFlag.None, NumericOrdering.None, 0, 0, double.NaN, double.NaN, new System.Collections.Generic.KeyValuePair<double, NumericPair>[] { MakeTick(1), MakeTick(2), MakeTick(4), MakeTick(8), MakeTick(CreateMaxValue(), 16) });
    public static readonly ExpressionBuilder3 PowersOfTwoFourDiscrete = Create(CreateMinValue(), ManifestStrings.ResolveString(-42206444), AtomFlag.Discrete, NumericOrdering.None, 0, 0, double.NaN, double.NaN, new System.Collections.Generic.KeyValuePair<double, NumericPair>[] { MakeTick(1), MakeTick(2), MakeTick(4), MakeTick(8), MakeTick(CreateMaxValue(), 16) });
    public static readonly ExpressionBuilder3 PowersOfTwoFive = Create(CreateMinValue(), ManifestStrings.ResolveString(-42206444), AtomFlag.Discrete, NumericOrdering.None, 0, 0, double.NaN, double.NaN, new System.Collections.Generic.KeyValuePair<double, NumericPair>[] { MakeTick(1), MakeTick(2), MakeTick(4), MakeTick(8), MakeTick(16) });
    public static readonly ExpressionBuilder3 PowersOfTwoSix = Create(CreateMinValue(), ManifestStrings.ResolveString(-42206346), AtomFlag.Discrete, NumericOrdering.None, 0, 0, double.NaN, double.NaN, new System.Collections.Generic.KeyValuePair<double, NumericPair>[] { MakeTick(1), MakeTick(2), MakeTick(4), MakeTick(8), MakeTick(16), MakeTick(32) });
    /// <summary>
    /// The ticks here are 1, 2, 4, 8, 16, 24 and 32, so GetMaximum gives 32.
    /// </summary>
    public static readonly ExpressionBuilder3 PowersOfTwoSeven = Create(CreateMinValue(), ManifestStrings.ResolveString(-42206383), AtomFlag.None, NumericOrdering.None, 0, 0, double.NaN, double.NaN, new System.Collections.Generic.KeyValuePair<double, NumericPair>[] { MakeTick(1), MakeTick(2), MakeTick(4), MakeTick(8), MakeTick(16), MakeTick(24), MakeTick(32) });
    /// <summary>
    /// Uses the 12-argument Create with multiplier 0, exponent -1 and precision 36. The non-zero
    /// precision alone is enough to set Whole.
    /// </summary>
    public static readonly ExpressionBuilder3 ContinuousSteps = Create(CreateMinValue(), ManifestStrings.ResolveString(-42206276), AtomFlag.None, NumericOrdering.None, 0, 1, double.NaN, double.NaN, 0, -1, 36, null);
    public static readonly ExpressionBuilder3 DiscreteSteps = Create(CreateMinValue(), ManifestStrings.ResolveString(-42206276), AtomFlag.Discrete, NumericOrdering.None, 0, 1, double.NaN, double.NaN, 0, -1, 36, null);

    /// <summary>
    /// A unit-stepped type starting at 0 whose wrapper carries both Bitmask and Discrete.
    /// </summary>
    public static readonly ExpressionBuilder3 Flagged = CreateUnit(AtomFlag.Bitmask | AtomFlag.Discrete);

    /// <inheritdoc />
    public override AtomKind CreateWriter() { return AtomKind.Number; }

    /// <inheritdoc />
    public override string GetRawValue()
    {
        // Only a type with exactly one label has a raw value: that key, printed with the invariant
        // number format. Null Labels, or a label count other than 1, gives null.
        return Labels is {Count: 1} ? Labels.Keys[0].ToString(PdfLexerBase.GetInvariantNumberFormat()) : null;
    }

    /// <summary>
    /// Approximate the maximum value implied by this atom.
    /// Returns the explicit maximum if there is one, otherwise the largest enumerated value,
    /// otherwise positive infinity.
    /// </summary>
    public double GetMaximum()
    {
        // NaN is the marker for no maximum, so any other stored value, infinity included, is
        // returned as it is.
        if (!double.IsNaN(Maximum))
        {
            return Maximum;
        }
        if (Labels != null)
        {
            System.Collections.Generic.IList<double> keys = Labels.Keys;
            // Starts from the last key and scans the remaining keys down to index 0, keeping the
            // largest. The constructor only creates Labels from a non-empty array, so a key at
            // Count-1 exists for such instances.
            double best = keys[keys.Count-1];
            for (int i = keys.Count-1; i > 0; ) { --i; double possible = keys[i]; if (possible > best) best = possible; }
            return best;
        }
        return double.PositiveInfinity;
    }

    /// <summary>
    /// Return whether the supplied value conforms to us.
    /// </summary>
    public bool IsOnStep(double value)
    {
        // Measures the distance from a grid anchored at Offset with spacing Step, as an absolute
        // remainder. Example: with Offset 1 and Step 2, value 5 gives 0 and passes, while value 6
        // gives 1 and fails. With Step 0 the remainder is NaN, and both tests below fail.
        value = System.Math.Abs((value-Offset) % Step);
        // A remainder within about 2.2e-16 of either 0 or Step counts as on the grid, because
        // floating-point remainders can land just below Step. For example, 0.3 % 0.1 comes out
        // slightly under 0.1 and is accepted.
        return value <= 2.220446049250313e-16 || value >= Step - 2.220446049250313e-16;
    }

    /// <summary>
    /// The version and parts attached to an enumerated value.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    internal struct NumericPair
    {
        /// <summary>
        /// Version recorded for one enumerated value. MakeTick fills it with CreateMinValue()
        /// unless a version is passed, and always leaves Parts null.
        /// </summary>
        public readonly SpecVersion Version;
        public readonly NumberedNode[] Parts;
        public NumericPair(SpecVersion version, NumberedNode[] parts)
        {
            this.Version = version;
            this.Parts = parts;
        }
    }

    private static ExpressionBuilder3 Create(SpecVersion version, AtomFlag flag, NumericOrdering ordering, double offset, double step, double minimum, double maximum, System.Collections.Generic.KeyValuePair<double, NumericPair>[] labels) {
        // The short overloads pass the neutral multiplier, exponent and precision (0, -1, 0), so
        // only step, offset and labels can set Whole. The unnamed forms take their name from
        // ManifestStrings. Each overload returns the new AtomType wrapped in a ColorSpaceWrapper
        // together with the AtomFlag.
        return new ColorSpaceWrapper(new AtomType(version, ManifestStrings.ResolveString(-42044045), ordering, offset, step, minimum, maximum, 0, -1, 0, labels), flag); }
    private static ExpressionBuilder3 Create(SpecVersion version, string name, AtomFlag flag, NumericOrdering ordering, double offset, double step, double minimum, double maximum, System.Collections.Generic.KeyValuePair<double, NumericPair>[] labels) {
        return new ColorSpaceWrapper(new AtomType(version, name, ordering, offset, step, minimum, maximum, 0, -1, 0, labels), flag); }

    /// <summary>
    /// The public forms expose multiplier, exponent and precision, and any non-neutral one of these
    /// makes the type Whole.
    /// </summary>
    public static ExpressionBuilder3 Create(SpecVersion version, AtomFlag flag, NumericOrdering ordering, double offset, double step, double minimum, double maximum, int multiplier, int exponent, int precision, System.Collections.Generic.KeyValuePair<double, NumericPair>[] labels) {
        return new ColorSpaceWrapper(new AtomType(version, ManifestStrings.ResolveString(-42044045), ordering, offset, step, minimum, maximum, multiplier, exponent, precision, labels), flag); }
    public static ExpressionBuilder3 Create(SpecVersion version, string name, AtomFlag flag, NumericOrdering ordering, double offset, double step, double minimum, double maximum, int multiplier, int exponent, int precision, System.Collections.Generic.KeyValuePair<double, NumericPair>[] labels) {
        return new ColorSpaceWrapper(new AtomType(version, name, ordering, offset, step, minimum, maximum, multiplier, exponent, precision, labels), flag); }

    /// <summary>
    /// Both factories build a type that is unbounded above, with offset 0 and step 1. CreateStepped
    /// sets minimum 1 and CreateUnit sets minimum 0.
    /// </summary>
    public static ExpressionBuilder3 CreateStepped(AtomFlag flag) { return new ColorSpaceWrapper(new AtomType(CreateMinValue(), ManifestStrings.ResolveString(-42268893), NumericOrdering.None, 0, 1, 1, double.NaN, 0, -1, 0, null), flag); }
    public static ExpressionBuilder3 CreateUnit(AtomFlag flag) { return new ColorSpaceWrapper(new AtomType(CreateMinValue(), ManifestStrings.ResolveString(-42268893), NumericOrdering.None, 0, 1, 0, double.NaN, 0, -1, 0, null), flag); }
    /// <summary>
    /// A tick with the given key and no parts. The one-argument form uses CreateMinValue() as its
    /// version.
    /// </summary>
    public static System.Collections.Generic.KeyValuePair<double, NumericPair> MakeTick(double value) { return new System.Collections.Generic.KeyValuePair<double, NumericPair>(value, new NumericPair(CreateMinValue(), null)); }
    public static System.Collections.Generic.KeyValuePair<double, NumericPair> MakeTick(SpecVersion version, double value) { return new System.Collections.Generic.KeyValuePair<double, NumericPair>(value, new NumericPair(version, null)); }
}

/// <summary>
/// Reads two fields from an atom dictionary, a name-typed label and a nullable number, and checks
/// them when written. Construction either validates an atom or context and throws ArgumentException
/// on failure, or adopts another element's atom. WriteContent enters the element, checks each field
/// under its key and reports problems to the writer. Its finally block clears the writer and calls
/// Leave on every path, including an early return when Enter(this) is false.
/// </summary>
internal sealed class RangeElement4 : WebAlvetor.IG.Elements.Element {
    public RangeElement4() {
    }
    public RangeElement4(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
        if (!Validate(atom, context)) {
            throw new System.ArgumentException(StringTable.GetString(1990498551));
        }
    }
    public RangeElement4(ParseContext context) : this() {
        if (!Validate(context)) {
            throw new System.ArgumentException(StringTable.GetString(1990500139));
        }
    }
    public RangeElement4(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
        if (mode == InitMode.Indirect) {
            SetIndirect(true);
        }
        if (mode == InitMode.Direct) {
            SetIndirect(false);
        }
        SetAtom(source.GetAtom());
    }
    public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
        return base.Validate(atom, context) && GetResolvedAtom() is AtomDictionary;
    }
    /// <summary>
    /// Base flags win when nonzero. Otherwise only the two field keys are Known, and any other name
    /// returns 0.
    /// </summary>
    public override ElementFlags GetFlagsForName(string name) {
        ElementFlags flags = base.GetFlagsForName(name);
        if (flags != 0) {
            return flags;
        }
        if (name == StringTable.GetString(1990524646) || name == StringTable.GetString(1990499439)) {
            flags = ElementFlags.Known;
        }
        return flags;
    }
    public override void WriteContent(ElementWriter writer) {
        try {
            if (!writer.Enter(this)) {
                return;
            }
            base.WriteContent(writer);
            SetWriter(writer);
            writer.Enter(StringTable.GetString(1990524646));
            string label = Label();
            // A null label passes, and a non-null label must equal one of two string-table values.
            // The first of them uses the same id as the key the label is stored under.
            if (!(label == StringTable.GetString(1990524646)) && !(label == StringTable.GetString(1990499804)) && label != null) {
                writer.ReportInvalidValue(label);
            }
            writer.Enter(StringTable.GetString(1990499439));
            // Lifted comparisons on Nullable<double> are false for null, so a missing ratio is
            // never reported. The accepted range is 0 to 2 inclusive: 2.0 passes, while 2.5 and
            // -0.1 are each reported through ToString.
            System.Nullable<double> ratio = Ratio();
            if (ratio < 0d) {
                writer.ReportInvalidValue(ratio.ToString());
            }
            if (ratio > 2d) {
                writer.ReportInvalidValue(ratio.ToString());
            }
            return;
        } catch (System.Exception ex) {
            writer.ReportError(this, ex);
            return;
        } finally {
            SetWriter(null);
            writer.Leave(this);
        }
    }
    public string Label() {
        return GetNameValue(StringTable.GetString(1990524646));
    }
    public void Label(string value) {
        SetNameValue(StringTable.GetString(1990524646), value);
    }
    public System.Nullable<double> Ratio() {
        // The ratio is read through GetNumberValue, unlike the label, which goes through
        // GetNameValue.
        return GetNumberValue(StringTable.GetString(1990499439));
    }
    public void Ratio(System.Nullable<double> value) {
        SetNumberValue(StringTable.GetString(1990499439), value);
    }
    public override void ResetFields() {
        base.ResetFields();
    }
}

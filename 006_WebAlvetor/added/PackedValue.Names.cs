internal partial struct PackedValue {
    public ObjectKind2 Kind { get { return Value; } }
    public ObjectKind2 Id { get { return Value; } }
    public bool HasAlpha { get { return HighFlag; } }
}

/// <summary>
/// Splits a long: low 32 bits become Code, bit 32 sets HasFlag.
/// </summary>
internal struct PackedRef {
    public Code Code;
    public bool HasFlag;
    public PackedRef(long value) {
        Code = (Code)(int)value;
        HasFlag = (value & 4294967296L) != 0L;
    }
}

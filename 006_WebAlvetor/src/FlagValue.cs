/// <summary>
/// Immutable holder for one boolean that only the constructor sets.
/// </summary>
internal sealed class FlagValue {
    public readonly bool Flag;
    public FlagValue(bool flag) {
        Flag = flag;
    }
}

/// <summary>
/// Mutable holder for one OwnerObject reference, null until assigned.
/// </summary>
internal sealed class OwnerHolder {
    public OwnerHolder() {
    }
    public OwnerObject Owner;
}

/// <summary>
/// Exposes a wrapped slot's Handle as the first value and its Value as the second.
/// </summary>
internal sealed class ProviderAdapter : IdentityBase
{
 private Slot<ItemPair> slot;

 public ProviderAdapter(Slot<ItemPair> a) {
  this.slot = a;
 }

 public SymbolReference GetFirstValue() {
  return slot.Handle;
 }

 public ItemPair GetSecondValue() {
  return slot.Value;
 }
}

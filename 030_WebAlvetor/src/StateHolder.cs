/// <summary>
/// Holds one ConfigBag, created with the holder and exposed as a replaceable public field.
/// </summary>
internal sealed class StateHolder
{
  public ConfigBag Bag = new ConfigBag();
}

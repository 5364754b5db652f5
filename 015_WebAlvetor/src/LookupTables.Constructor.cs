internal sealed partial class LookupTables
{
  /// <summary>
  /// Takes no arguments and sets no state, so fields keep their initializers or defaults.
  /// </summary>
  public LookupTables()
  {
  }
}

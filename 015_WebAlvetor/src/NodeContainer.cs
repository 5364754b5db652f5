/// <summary>
/// Holder for a header, an item list and grouped call-site lists that reports its kind as CutGroup.
/// </summary>
internal sealed class NodeContainer : NullGeometryHitTester {
  public MenuState Header;
  public System.Collections.Generic.List<dgn> Items;
  public System.Collections.Generic.List<CallSiteInfo>[] Groups;
  public NodeContainer() { }
  [System.Runtime.CompilerServices.SpecialName]
  public override AtomKind Kind() => AtomKind.CutGroup; }

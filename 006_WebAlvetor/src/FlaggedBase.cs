/*
 * Stores an ActionGroup flag set and an Index for subclasses that build nodes through CreateNode.
 * TestSecondFlag XORs the SecondFlag bit with its argument, so passing true inverts the result.
 */
using WebAlvetor.IG.Elements;
internal abstract class FlaggedBase
{
  readonly ActionGroup flags;
  public readonly int Index;
  public abstract ActionKind2 CreateNode();
  protected FlaggedBase(
    ActionGroup a,
    int b) {
    flags = a;
    Index = b;
  }
  public bool HasFirstFlag(
    ) {
    return (((flags & ActionGroup.FirstFlag) != 0));
  }
  public virtual string GetLabel(
    ) {
    return null;
  }
  public bool TestSecondFlag(
    bool a) {
    return ((((flags & ActionGroup.SecondFlag) != 0) ^ a));
  }
  public bool CheckSecondFlag(
    bool a) {
    return TestSecondFlag(a);
  }
}

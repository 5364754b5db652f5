/// <summary>
/// Base for content that can build its node.
/// </summary>
abstract class ContentBase
{
  public readonly bool IsReadOnly;

  public abstract ContentNode3 Build();

  /// <summary>
  /// IsReadOnly is false unless the other constructor sets it. Being readonly, it cannot change
  /// after construction.
  /// </summary>
  public ContentBase() { }

  public ContentBase(bool isReadOnly)
  {
    IsReadOnly = isReadOnly;
  }
}

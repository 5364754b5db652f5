/*
 * Pairs an OperationQueue with a flag. The nested box holds one TaggedValue by value and compares
 * another through IndirectObject.AreSame on both queues' Source, and EqualsTagged also requires
 * the same flag.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal partial struct TaggedValue
{
  public OperationQueue Value;
  public bool IsTagged;

  public TaggedValue(OperationQueue value, bool isTagged)
  {
    this.Value = value;
    this.IsTagged = isTagged;
  }

  internal sealed class TaggedValueBox
  {
    private TaggedValue wrapped;

    public TaggedValueBox()
    {
    }

    /// <summary>
    /// The struct is copied into the box, so the caller's variable stays separate.
    /// </summary>
    public TaggedValueBox(ref TaggedValue value) => this.wrapped = value;

    public TaggedValue GetWrapped() => this.wrapped;

    public void SetWrapped(TaggedValue value) => this.wrapped = value;

    public bool EqualsTagged(TaggedValue other)
    {
      return this.wrapped.IsTagged == other.IsTagged && IndirectObject.AreSame(this.wrapped.Value.Source, other.Value.Source);
    }

    public bool HasSameValue(TaggedValue other) => IndirectObject.AreSame(this.wrapped.Value.Source, other.Value.Source);
  }
}

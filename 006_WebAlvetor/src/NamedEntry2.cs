/// <summary>
/// Pairs a name with a KeyValueParser, both set once in the constructor and only read afterward.
/// </summary>
internal sealed class NamedEntry2
{
  protected string Name;
  protected KeyValueParser Target;

  public NamedEntry2(string name, KeyValueParser target)
  {
    this.Name = name;
    this.Target = target;
  }

  public string GetName() => this.Name;

  public KeyValueParser GetTarget() => this.Target;
}

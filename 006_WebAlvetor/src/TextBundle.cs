/// <summary>
/// Operation holding an array of names that reports itself as a constant pool, describes itself by
/// a prefix plus the name count, and evaluates to null.
/// </summary>
internal sealed class TextBundle : Operation
{
    public string[] Names;

    public TextBundle()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42049288) + this.Names.Length.ToString();
    }

    public override OperatorKind Kind()
    {
        return OperatorKind.ConstantPool;
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        return null;
    }
}

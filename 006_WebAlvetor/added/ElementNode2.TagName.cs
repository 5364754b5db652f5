internal abstract partial class ElementNode2
{
    protected string TagName
    {
        get { return OverrideKey; }
        set { OverrideKey = value; }
    }
}

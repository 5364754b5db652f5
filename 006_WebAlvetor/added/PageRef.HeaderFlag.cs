partial class PageRef
{
    internal bool HeaderReferenced { get; private set; }

    internal void SetHeaderReferenced(bool value) { HeaderReferenced = value; }
}

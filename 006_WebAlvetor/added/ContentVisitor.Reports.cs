using WebAlvetor.IG.Atoms;

internal abstract partial class ContentVisitor
{
    public void ReportWarning(string key) { __n3fb3067074930ceedc941da0(key); }
    public void UnknownKey(string key) { __n3fb3067074930ceedc941da0(key); }
}

internal abstract partial class ContentVisitor
{
    public void ReportWarning(string key) { ReportUnknownKey(key); }
    public void UnknownKey(string key) { ReportUnknownKey(key); }
}

internal partial class HtmlConverterSettings
{
    internal void SetMarkRedacted(bool a) { SetOptionD(a); }
    internal void SetMarkOrphans(bool a) { SetOptionE(a); }
    internal void SetActive(bool a) { SetOptionJ(a); }
    internal int PageLimit { get; set; }
}

// TemplateSearcher.MatchSource implements these interface members under other names: each forwards to
// the one member of the class with the same signature.
internal sealed partial class TemplateSearcher
{
    private partial struct MatchSource
    {
        global::KeyPair<global::CodePoint, global::CodePoint> global::ImageGlueHelpers.IGlyphMetrics<global::CodePoint, global::KeyPair<global::CodePoint, global::CodePoint>>.MakePair(CodePoint first, CodePoint second) { return CreatePair(first, second); }
    }
}

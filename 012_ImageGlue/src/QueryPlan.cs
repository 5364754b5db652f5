internal sealed partial class QueryPlan
{
    /// <summary>
    /// The constructor sets these fields through private setters, and public getters read them.
    /// </summary>
    private QueryPart[] parts;
    private OriginKind origin;
    private SearchMode mode;
    private bool flagged;
    private int position;

    /// <summary>
    /// Arguments are stored without checks. parts keeps the caller's array reference, so later
    /// edits to that array show through GetParts.
    /// </summary>
    internal QueryPlan(OriginKind origin, SearchMode mode, int position, bool flagged, QueryPart[] parts)
    {
        SetOrigin(origin);
        SetMode(mode);
        SetPosition(position);
        SetFlagged(flagged);
        SetParts(parts);
    }

    public QueryPart[] GetParts() { return parts; }
    private void SetParts(QueryPart[] value) { parts = value; }

    public OriginKind GetOrigin() { return origin; }
    private void SetOrigin(OriginKind value) { origin = value; }

    public SearchMode GetMode() { return mode; }
    private void SetMode(SearchMode value) { mode = value; }

    public bool IsFlagged() { return flagged; }
    private void SetFlagged(bool value) { flagged = value; }

    public int GetPosition() { return position; }
    private void SetPosition(int value) { position = value; }
}

namespace Pims.Dal
{
    /// <summary>Whether a feature keeps staged versions of its items (item versioning).</summary>
    public enum StageType
    {
        Off,
        Staged
    }
}

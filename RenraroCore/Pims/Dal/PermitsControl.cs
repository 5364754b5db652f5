namespace Pims.Dal
{
    /// <summary>How item permits control access to a feature's values (enterprise security).</summary>
    public enum PermitsControl
    {
        Off,
        Items,
        ItemsAndRelated
    }
}

namespace Pims.Dal
{
    /// <summary>Which users or groups by their active flag.</summary>
    public enum UserActivity
    {
        ActiveOnly, All
    }
}

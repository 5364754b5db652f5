namespace Pims.Dal
{
    /// <summary>Which users by their active flag.</summary>
    public enum ActivityState
    {
        Active, Inactive, All
    }
}

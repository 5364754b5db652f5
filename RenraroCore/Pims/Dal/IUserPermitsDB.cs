namespace Pims.Dal
{
    /// <summary>Permits given to single users.</summary>
    public interface IUserPermitsDB
    {
        void RemoveAllPermitsForUser(string userId);
    }
}

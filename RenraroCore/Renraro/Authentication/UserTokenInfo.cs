namespace Renraro.Authentication
{
    /// <summary>The user facts written into a token.</summary>
    public class UserTokenInfo
    {
        public UserTokenInfo(string userId, string name, bool isAdmin, bool isSuper)
        {
            UserId = userId;
            Name = name;
            IsAdmin = isAdmin;
            IsSuper = isSuper;
        }

        public string UserId { get; }
        public string Name { get; }
        public bool IsAdmin { get; }
        public bool IsSuper { get; }
    }
}

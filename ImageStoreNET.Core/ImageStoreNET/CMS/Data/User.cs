using System;

namespace ImageStoreNET.CMS.Data
{
    /// <summary>
    /// A user or group as the image store records it; the name carries the security prefix.
    /// </summary>
    [Serializable]
    public class User
    {
        protected string _name;
        protected bool _isUser;
        protected string _email;

        protected User() { }

        public User(string name, bool isUser)
        {
            _name = name;
            _isUser = isUser;
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsUser
        {
            get { return _isUser; }
        }

        public string Email
        {
            get { return _email; }
        }
    }
}

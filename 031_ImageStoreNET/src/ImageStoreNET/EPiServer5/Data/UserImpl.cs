using System;
using System.Web.Security;

namespace ImageStoreNET.EPiServer5.Data
{
	/// <summary>
	/// UserImpl contains data methods for user implementation for EPiServer.
	/// </summary>
	[Serializable]
	public class UserImpl : CMS.Data.User
	{
		/// <summary>
		/// Initializes an UserImpl instance.
		/// </summary>
		/// <param name="username">Username</param>
		/// <param name="isUser">Is is a user (or group)</param>		
		internal UserImpl(string username, bool isUser)
		{			
			// The stored name always carries the security user prefix in front of the given name.
			_name = Classes.Data.DataFactory.Instance.ISecurity.UserPrefix() + username;
			_isUser = isUser;
		}

		/// <summary>
		/// A MembershipUser is always treated as a user, never as a group.
		/// </summary>
		internal UserImpl(MembershipUser user) : this(user.UserName, true)
		{
			_email = user.Email;
		}

		internal UserImpl(string username) : this(username, true)
        {
            
        }
        
    }
}

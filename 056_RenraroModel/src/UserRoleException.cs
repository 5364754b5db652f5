/*
 * Defines a base exception for role errors and a subclass whose message is the localized
 * missing-role text, filled in with the localized role name.
 */
using System;

using Renraro.Localization;
using Renraro.Localization.Query;

namespace Renraro.Model
{
	public class UserRoleException : Exception
	{
		public UserRoleException(string message) : base(message)
		{

		}
	}

	public class UserRoleMissingRequiredRoleForException : UserRoleException
	{
		public UserRoleMissingRequiredRoleForException(LOC.ID roleType) : base(LOC.TEXT(LOC.EXCEPTION.MISSING_REQUIRED_ROLE_FOR, LOC.TEXT(roleType))) { }
	}
}

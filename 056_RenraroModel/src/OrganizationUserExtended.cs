using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
	/// <summary>
	/// An organization user combined with its organization, exposed through the common user info
	/// interfaces.
	/// </summary>
	public class OrganizationUserExtended : OrganizationUser, IOrganizationUserInfo, ICommonUserInfo
	{
		public OrganizationUserExtended(OrganizationUser organizationUser, IOrganization organizationExtended) : base(organizationUser)
		{
			OrganizationExtended = organizationExtended;
		}

		public IOrganization OrganizationExtended { get; }

		public List<string> Languages
		{
			get
			{
				// Lists the organization's language codes. It throws when OrganizationLanguages is
				// null.
				return
					(from ol in OrganizationExtended.OrganizationLanguages
					 select ol.Language
					).ToList();
			}
		}

		// ICommonUserInfo methods and properties

		//A RenraroUser is not an OrganizationUser - so access these methods will end up in a crash. E.g. RoleModelAssigner.GetModelAssigner(context.UserInfo.UserInfo)
		public IUserExtended UserInfo
		{
			get { throw new Exception("Can't access UserInfo on an Organization User"); }
		}
		public IOrganizationUserInfo OrganizationUserInfo
		{
			get { return this; }
		}

		public bool IsRenraroUser
		{
			get { return false; }
		}
		public bool IsOrganizationUser
		{
			get { return true; }
		}
	}
}

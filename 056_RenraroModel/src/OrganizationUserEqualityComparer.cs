/*
 * Compares two users field by field, matching HashedPassword by value through object.Equals, so
 * two null passwords count as equal. OrganizationName and the language settings are not compared.
 * The hash covers the compared fields except Status and uses the password's "salt|key" string, so
 * equal users hash alike. Both arguments must be non-null.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
	public class OrganizationUserEqualityComparer : EqualityComparer<OrganizationUser>
	{
		public override bool Equals(OrganizationUser x, OrganizationUser y)
		{
			return
				x.Id == y.Id &&
				x.IsActive == y.IsActive &&
				x.OrgUserId == y.OrgUserId &&
				object.Equals(x.HashedPassword, y.HashedPassword) &&
				x.Name == y.Name &&
				x.Email == y.Email &&
				x.UserId == y.UserId &&
				x.Roles == y.Roles &&
				x.Status == y.Status &&
				x.ActivationGuid == y.ActivationGuid &&
				x.ActivationGuidExpiry == y.ActivationGuidExpiry &&
				x.OrganizationId == y.OrganizationId;
		}

		public override int GetHashCode(OrganizationUser o)
		{
			return Renraro.Utils.HashUtil.GetHashCodeForIEnumerable(new List<object>() { 
				o.Id, 
				o.IsActive,
				o.OrgUserId,
				o.HashedPassword?.AsSeparatedString(),
				o.Name,
				o.Email,
				o.UserId,
				o.Roles,
				o.ActivationGuid,
				o.ActivationGuidExpiry,
				o.OrganizationId
			});
		}
	}
}

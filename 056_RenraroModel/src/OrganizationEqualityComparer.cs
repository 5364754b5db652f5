/*
 * Compares organizations by id, active flag, abbreviation, name, supplier identifier and logo
 * content via ImageUtil.AreImagesEqual. The hash leaves out the logo and uses a subset of the
 * compared fields, so equal organizations still hash alike. Both arguments are dereferenced and
 * must not be null.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
	public class OrganizationEqualityComparer : EqualityComparer<IOrganization>
	{
		public override bool Equals(IOrganization x, IOrganization y)
		{
			return 
				x.Id == y.Id &&
				x.IsActive == y.IsActive &&
				x.Abbreviation == y.Abbreviation &&
				x.Name == y.Name &&
				ImageUtil.AreImagesEqual(x.Logo, y.Logo) &&
				x.SupplierIdentifierItemId == y.SupplierIdentifierItemId;
		}

		public override int GetHashCode(IOrganization o)
		{
			return Renraro.Utils.HashUtil.GetHashCodeForIEnumerable(new List<object>() { 
				o.Id, 
				o.IsActive,
				o.Abbreviation,
				o.Name,
				o.SupplierIdentifierItemId
			});
		}
	}
}

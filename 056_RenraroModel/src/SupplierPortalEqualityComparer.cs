/*
 * Compares supplier portal general settings by service URL, supplier identifier feature and both
 * colours, and adds Id only when compareKind is IncludeId. GetHashCode adds Id under that same
 * condition, so equal settings hash equally in either mode.
 */
using System.Collections.Generic;
using Renraro.Utils;

namespace Renraro.Model
{
	public class SupplierPortalEqualityComparer : EqualityComparer<ISupplierPortalGeneralSettings>
	{
		public CompareKind compareKind;

		public SupplierPortalEqualityComparer(CompareKind compareKind)
		{
			this.compareKind = compareKind;
		}

		public override bool Equals(ISupplierPortalGeneralSettings x, ISupplierPortalGeneralSettings y)
		{
			return
				(
					(compareKind != CompareKind.IncludeId || x.Id == y.Id)
					&&
					x.ServiceUrl == y.ServiceUrl &&
					x.SupplierIdentifierFeatureId == y.SupplierIdentifierFeatureId &&
					x.PrimaryColor == y.PrimaryColor &&
					x.SecondaryColor == y.SecondaryColor
				);
		}

		public override int GetHashCode(ISupplierPortalGeneralSettings o)
		{
			List<object> list = new List<object>
			{
				o.ServiceUrl,
				o.SupplierIdentifierFeatureId,
				o.PrimaryColor,
				o.SecondaryColor
			};

			if (compareKind == CompareKind.IncludeId)
			{
				// Id joins the hash only when Equals also checks it.
				list.Add(o.Id);
			}

			return HashUtil.GetHashCodeForIEnumerable(list);
		}
	}
}

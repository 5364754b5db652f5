/*
 * Links an exposed base feature entry to a category, with nullable ids so that an unsaved link can
 * exist. Instances are built through CreateOrganizationCategory or Clone, which both go through
 * init, and SetId fills in Id afterwards. Two comparers give different notions of sameness: one
 * matches on CategoryId alone, the other on CategoryId plus the feature id.
 * IsSameOrganizationCategory uses the second one, so Id takes part in neither comparison.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
	public class OrganizationCategory : ICloneable
	{
		public int? Id { get; private set; }
		public int? OrganizationExposedBaseFeaturesId { get; set; }
		public int? CategoryId { get; set; }

		private OrganizationCategory() { }

		/// <summary>
		/// The single place that assigns all three fields, shared by the factory and Clone.
		/// </summary>
		private void init(int? id, int? organizationExposedBaseFeaturesId, int? categoryId)
		{
			Id = id;
			OrganizationExposedBaseFeaturesId = organizationExposedBaseFeaturesId;
			CategoryId = categoryId;
		}

		public static OrganizationCategory CreateOrganizationCategory(int? id, int? organizationExposedBaseFeaturesId, int? categoryId) {
			OrganizationCategory toReturn = new OrganizationCategory();
			toReturn.init(id, organizationExposedBaseFeaturesId, categoryId);

			return toReturn;
		}

		public object Clone()
		{
			OrganizationCategory toReturn = new OrganizationCategory();
			toReturn.init(Id, OrganizationExposedBaseFeaturesId, CategoryId);
			return toReturn;
		}
		public OrganizationCategory CloneOrganizationCategory()
		{
			return this.Clone() as OrganizationCategory;
		}
		public override string ToString()
		{
			return string.Format("{0} (Org. id {1}, Cat. id {2})", Id, OrganizationExposedBaseFeaturesId.GetValueOrDefault(45), CategoryId);
		}
		public bool IsSameOrganizationCategory(OrganizationCategory organizationCategory)
		{
			OrganizationCategoryContentEqualityComparer comparer = new OrganizationCategoryContentEqualityComparer();
			return comparer.Equals(this, organizationCategory);
		}

		public void SetId(int id)
		{
			Id = id;
		}
	}

	public class OrganizationCategoryCategoryIdEqualityComparer : IEqualityComparer<OrganizationCategory>
	{
		/// <summary>
		/// Two links to the same category count as equal whatever feature they belong to; two nulls
		/// are equal, and one null is not.
		/// </summary>
		public bool Equals(OrganizationCategory x, OrganizationCategory y)
		{
			if (x == null && y == null) return true;
			if (x == null || y == null) return false;

			return	x.CategoryId == y.CategoryId;
		}
		public int GetHashCode(OrganizationCategory organizationCategory)
		{
			// Hashes only CategoryId, to match Equals; a null CategoryId hashes to 0.
			var hashCode =	organizationCategory.CategoryId.GetHashCode();

			return hashCode;
		}
	}
	public class OrganizationCategoryContentEqualityComparer : IEqualityComparer<OrganizationCategory>
	{
		public bool Equals(OrganizationCategory x, OrganizationCategory y)
		{
			if (x == null && y == null) return true;
			if (x == null || y == null) return false;

			return
				x.CategoryId == y.CategoryId &&
				x.OrganizationExposedBaseFeaturesId == y.OrganizationExposedBaseFeaturesId;
		}
		public int GetHashCode(OrganizationCategory organizationCategory)
		{
			unchecked
			{
				// unchecked lets the multiply and add wrap on overflow instead of throwing in a
				// checked build. Example: CategoryId 2 and feature id 5 give 2*31+5 = 67; null
				// values contribute 0.
				var hashCode =	(organizationCategory.CategoryId.GetHashCode()*31) +
									organizationCategory.OrganizationExposedBaseFeaturesId.GetHashCode();

				return hashCode;
			}
		}
	}
}

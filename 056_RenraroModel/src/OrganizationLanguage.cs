/*
 * Represents one language assigned to an organization, with nullable Id and OrganizationId so it
 * can exist before it is saved. Creation goes through CreateOrganizationLanguage or Clone, which
 * share init, and SetId sets Id afterwards. Sameness is judged by the content comparer, which
 * looks only at the language text and ignores both ids.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
	public class OrganizationLanguage : ICloneable
	{
		public int? Id { get; private set; }
		public int? OrganizationId { get; set; }
		public string Language { get; private set; }
		private OrganizationLanguage() { }

		private void init(int? id, int? organizationId, string language)
		{
			Id = id;
			OrganizationId = organizationId;
			Language = language;
		}

		public static OrganizationLanguage CreateOrganizationLanguage(int? id, int? organizationId, string language) {
			OrganizationLanguage toReturn = new OrganizationLanguage();
			toReturn.init(id, organizationId, language);

			return toReturn;
		}

		public object Clone()
		{
			OrganizationLanguage toReturn = new OrganizationLanguage();
			toReturn.init(Id, OrganizationId, Language);
			return toReturn;
		}

		public OrganizationLanguage CloneOrganizationLanguage()
		{
			return this.Clone() as OrganizationLanguage;
		}

		public void SetId(int id)
		{
			Id = id;
		}
		public bool IsSameOrganizationLanguage(OrganizationLanguage organizationLanguage)
		{
			OrganizationLanguageContentEqualityComparer comparer = new OrganizationLanguageContentEqualityComparer();
			return comparer.Equals(this, organizationLanguage);
		}

		public override string ToString()
		{
			return string.Format("{0} (Org id: {1})", Language, OrganizationId);
		}
	}

	public class OrganizationLanguageContentEqualityComparer : IEqualityComparer<OrganizationLanguage>
	{
		public bool Equals(OrganizationLanguage x, OrganizationLanguage y)
		{
			if (x == null && y == null) return true;
			if (x == null || y == null) return false;

			// Case-insensitive ordinal match, so "EN" and "en" are the same language regardless of
			// organization or id.
			return String.Equals(x.Language, y.Language, StringComparison.OrdinalIgnoreCase);
		}
		public int GetHashCode(OrganizationLanguage organizationLanguage)
		{
			unchecked
			{
				// Uses the same case-insensitive comparer as Equals, so "EN" and "en" get equal
				// hashes; multiplying by 31 keeps that true.
				var hashCode = (StringComparer.OrdinalIgnoreCase.GetHashCode(organizationLanguage.Language) * 31);

				return hashCode;
			}
		}
	}
}

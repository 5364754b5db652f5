/*
 * Models a navigation section with its elements, captions and access lists, and checks it before
 * use. Validate applies its rules in a fixed order and stops at the first failure with a
 * SectionValidationException that carries localized text. It then validates each element with the
 * same validateId flag. Passing false skips the ID checks on the section and on all its elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Localization;

namespace Renraro.Model
{
	/// <summary>Data model for a section in the navigation.</summary>
	public class Section
	{
		/// <summary>The ID of the section.</summary>
		public int? Id { get; set; }

		public string Name { get; set; }

		public int FeatureId { get; set; }

		public Icon Icon { get; set; }

		public int? Order { get; set; }

		/// <summary>The list of elements in the section.</summary>
		public List<SectionElement> ElementList = new List<SectionElement>();

		public List<LanguageCaption> LanguageCaptions;
		public List<User> UserAccessList;

		public List<UserGroup> UserGroupAccessList;


		public Section()
		{
		}

		public Section(
			int? id,
			string name,
			int featureId,
			Icon icon,
			int? order,
			List<SectionElement> elementList,
			List<LanguageCaption> languageCaptions,
			List<User> userAccessList,
			List<UserGroup> userGroupAccessList
		)
		{
			Id = id;
			Name = name;
			FeatureId = featureId;
			Icon = icon;
			Order = order;
			ElementList = elementList;
			LanguageCaptions = languageCaptions;
			UserAccessList = userAccessList;
			UserGroupAccessList = userGroupAccessList;
		}


		/// <summary>Validates the data model.</summary>
		/// <param name="validateId">Whether to validate IDs of sections and elements.</param>
		public void Validate(bool validateId = true)
		{
			if (validateId)
			{
				if (Id == null || Id <= 0)
				{
					throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_IdInvalid));
				}
			}

			if (FeatureId <= 0)
			{
				throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_FeatureIdZero));
			}

			try
			{
				// Any exception from the icon's own check is wrapped, kept as the inner exception
				// and reported with the icon type; a null icon is allowed.
				Icon?.Validate();
			}
			catch (Exception e)
			{
				throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_IconInvalid, Icon?.IconType), e);
			}


			// A null order is allowed, and zero is the lowest valid value.
			if (Order != null && Order < 0)
			{
				throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_OrderInvalid));
			}

			if (LanguageCaptions == null || LanguageCaptions.Count == 0)
			{
				throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_LanguageCaptionsMissing));
			}

			if (LanguageCaptions.Any(lc => string.IsNullOrEmpty(lc.Language)))
			{
				throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_LanguageCaptionsEmptyLanguageID));
			}


			// The user and group access lists are optional, but every entry present needs a
			// non-empty Id.
			if (UserAccessList != null)
			{
				if (UserAccessList.Any(u => string.IsNullOrEmpty(u.Id)))
				{
					throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_UserListEmptyId));
				}
			}

			if (UserGroupAccessList != null)
			{
				if (UserGroupAccessList.Any(ug => string.IsNullOrEmpty(ug.Id)))
				{
					throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_UserGroupListEmptyID));
				}
			}

			if (ElementList == null || ElementList.Count == 0)
			{
				throw new SectionValidationException(LOC.TEXT(LOC.ID.Model_Section_ElementsMissing));
			}

			foreach (SectionElement element in ElementList)
			{
				element.Validate(validateId);
			}
		}
	}
}

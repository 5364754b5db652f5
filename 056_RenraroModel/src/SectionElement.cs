using System;
using Renraro.Localization;

namespace Renraro.Model
{
	/// <summary>Data model for an element in a section.</summary>
	public class SectionElement
	{
		/// <summary>The ID of the element.</summary>
		public int? Id { get; set; }

		public string Name { get; set; }

		public SectionElementType Type { get; set; }

		/// <summary>The ID of the feature represented by this element. Mandatory for <see cref="SectionElementType.Feature"/> elements.</summary>
		public int? FeatureId { get; set; }

		/// <summary>The ID of the search represented by this element. Mandatory for <see cref="SectionElementType.Search"/> elements.</summary>
		public Guid? SearchId { get; set; }

		/// <summary>
		/// List of captions in all the relevant languages
		/// </summary>
		public System.Collections.Generic.List<LanguageCaption> LanguageCaptions;

		public SectionElement()
		{
		}

		/// <summary>Creates a section element.</summary>
		/// <param name="id">The element ID.</param>
		/// <param name="type">The type of this element.</param>
		/// <param name="featureId">The ID of the feature this element represents; only used for <see cref="SectionElementType.Feature"/>-type elements.</param>
		/// <param name="searchId">The ID of the search this element represents; only used for <see cref="SectionElementType.Search"/>-type elements.</param>
		/// <param name="name">The non-localized name.</param>
		/// <param name="languageCaptions">List of captions in all the relevant languages</param>
		public SectionElement(int? id, string name, SectionElementType type, int? featureId, Guid? searchId, System.Collections.Generic.List<LanguageCaption> languageCaptions)
		{
			Id = id;
			Name = name;
			Type = type;
			FeatureId = featureId;
			SearchId = searchId;
			LanguageCaptions = languageCaptions;
		}

		/// <summary>
		/// Validates the data model.
		/// </summary>
		/// <exception cref="SectionElementValidationException">A validation error.</exception>
		/// <param name="validateId">Whether to validate ID of the section element.</param>
		public void Validate(bool validateId = true)
		{
			if (validateId && (Id == null || Id <= 0))
			{
				throw new SectionElementValidationException("The section element ID must be a positive number.");
			}

			// Rejects numeric values cast to the enum that match no named member, as
			// deserialization can produce them.
			if (!Enum.IsDefined(typeof(SectionElementType), Type))
			{
				throw new SectionElementValidationException(LOC.TEXT(LOC.ID.Model_SectionElement_InvalidType, Type));
			}

			// Only Feature and Search elements have a required target; other defined types need
			// nothing more here.
			switch (Type)
			{
				case SectionElementType.Feature:

					// FeatureId is checked only for Feature elements and SearchId only for Search
					// elements; a value on the other type is ignored.
					if (FeatureId == null || FeatureId <= 0)
					{
						throw new SectionElementValidationException(LOC.TEXT(LOC.ID.Model_SectionElement_FeatureTypeElementFeatureIdZero));
					}
					break;
				case SectionElementType.Search:

					// Guid.Empty counts as missing, the same as null.
					if (SearchId == null || SearchId == Guid.Empty)
					{
						throw new SectionElementValidationException(LOC.TEXT(LOC.ID.Model_SectionElement_SearchTypeElementSearchIdEmpty));
					}
					break;
			}
		}
	}
}

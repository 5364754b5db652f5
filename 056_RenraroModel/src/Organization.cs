/*
 * Defines the organization-side domain model: a set of validation exceptions for organizations and
 * their users, the HashedPassword value type, and the Organization entity. Most exceptions build
 * their message from LOC.TEXT, using a text id and the offending values. HashedPassword holds a
 * salt and a key as Base64 strings and converts to and from a single "salt|key" string.
 * Organization keeps its scalar fields behind private setters, which change only through the
 * constructors, SetId and SetSupplierIdentifierItemId. It copies incoming collections into new
 * lists and clones the logo, so later changes to the caller's list or image do not reach it.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Renraro.Localization;

namespace Renraro.Model
{
	/// <summary>
	/// Common base for the organization errors below that carry a message; catching it handles them
	/// as a group, and it is still a ValidationException.
	/// </summary>
	public class OrganizationException : ValidationException
	{
		public OrganizationException()	{	}
		public OrganizationException(string message) : base(message) {	}
	}
	
	/// <summary>
	/// Derives from ValidationException directly rather than from OrganizationException, so a
	/// handler for OrganizationException does not catch it; Util.ThrowIfAbbreviationIsNotValid
	/// throws it for a null or empty abbreviation.
	/// </summary>
	public class OrganizationAbbreviationEmptyException : ValidationException
	{
		public OrganizationAbbreviationEmptyException() : base(LOC.TEXT(LOC.ID.OrgAbbreviationIsEmpty)) { }
	}
	
	public class OrganizationAbbreviationNotValidException : OrganizationException
	{
		/// <summary>
		/// The message carries the whole rejected abbreviation, not just the first bad character.
		/// </summary>
		public OrganizationAbbreviationNotValidException(string offendingAbbreviation) : 
			base(LOC.TEXT(LOC.ID.OrgAbbreviationIsInvalid, offendingAbbreviation)) { }
	}
	
	public class OrganizationAbbreviationNotUniqueException : OrganizationException
	{
		public OrganizationAbbreviationNotUniqueException(string nonUniqueAbbreviation, string nameOfOtherOrganization) : 
			base(LOC.TEXT(LOC.ID.OrgAbbreviationNeedsToBeUnique, nonUniqueAbbreviation, nameOfOtherOrganization)) { }
	}

	public class OrganizationNameIsEmptyException : OrganizationException
	{
		public OrganizationNameIsEmptyException() : base(LOC.TEXT(LOC.ID.OrgNameIsEmpty)) { }
	}
	
	public class OrganizationSupplierIdentifierMustBeFilledOutForASupplierException : OrganizationException
	{
		public OrganizationSupplierIdentifierMustBeFilledOutForASupplierException() :
			base(LOC.TEXT(LOC.ID.OrgSupplierIdentifierMustBeFilledOut)) { }
	}

	public class OrganizationSupplierIdentifierNotUniqueException : OrganizationException
	{
		public OrganizationSupplierIdentifierNotUniqueException(int nonUniqueSupplierIdentifierItemId, string nameOfOtherOrganization) :
			base(LOC.TEXT(LOC.ID.OrgSupplierIdentifierNotUnique, nonUniqueSupplierIdentifierItemId, nameOfOtherOrganization)) { }
	}
	
	public class OrganizationAtLeastOneLanguageMustBePickedForASupplier : OrganizationException
	{
		public OrganizationAtLeastOneLanguageMustBePickedForASupplier() :
			base(LOC.TEXT(LOC.ID.OrgAtLeastOneLanguageMustBePicked)) { }
	}

	/// <summary>
	/// Derives from Exception, not ValidationException, so handlers for the validation exception
	/// types in this file do not catch it; the message includes the supplier limit passed in.
	/// </summary>
	public class OrganizationMaxNumberOfActiveSuppliersExceeded : Exception
	{
		public OrganizationMaxNumberOfActiveSuppliersExceeded(int licenseMaxNoOfSuppliers) :
			base(LOC.TEXT(LOC.ID.OrgMaxNumberOfActiveSuppliersExceeds, licenseMaxNoOfSuppliers)) { }
	}

	public class OrganizationValidationException : OrganizationException
	{
		public OrganizationValidationException(string message) : base(message){}
	}
	
	public class OrganizationDoesNotExistException : OrganizationException
	{
		public OrganizationDoesNotExistException(int organizationId) : base(LOC.TEXT(LOC.ID.OrgOrganizationNotExist, organizationId)) {}
	}
	
	/// <summary>
	/// Separate root for user errors; it is not an OrganizationException, so the two families are
	/// caught separately.
	/// </summary>
	public class OrganizationUserException : ValidationException
	{
		public OrganizationUserException() { }
		public OrganizationUserException(string message) : base(message) { }
	}
	
	public class OrganizationUserIdEmptyException : OrganizationUserException
	{
		public OrganizationUserIdEmptyException() : base(LOC.TEXT(LOC.ID.OrgUserId_EmptyException)) { }
	}
	
	public class OrganizationUserIdNotValidException : OrganizationUserException
	{
		public OrganizationUserIdNotValidException(string offendingUserId) : 
			base(LOC.TEXT(LOC.ID.OrgUserId_NotValidException, offendingUserId)) { }
	}
	
	public class OrganizationUserIdNotUniqueException : OrganizationUserException
	{
		/// <summary>
		/// The localized text receives its arguments in the order user id, other user's name, other
		/// user's id, which differs from the parameter order.
		/// </summary>
		public OrganizationUserIdNotUniqueException(string nonUniqueUserId, int idOfOtherOrganizationUser, string nameOfOtherOrganizationUserWithSameUserId) : 
			base(LOC.TEXT(LOC.ID.OrgUserId_NeedsToBeUnique, nonUniqueUserId, nameOfOtherOrganizationUserWithSameUserId, idOfOtherOrganizationUser)) { }
	}

	public class OrganizationUserNameIsEmptyException : OrganizationUserException
	{
		public OrganizationUserNameIsEmptyException() : base(LOC.TEXT(LOC.ID.OrgUserName_IsEmpty)) { }
	}
	
	public class OrganizationUserMustBelongToAnOrganizationException : OrganizationUserException
	{
		public OrganizationUserMustBelongToAnOrganizationException() : base(LOC.TEXT(LOC.ID.OrgUser_MustBePartOfSupplier)) { }
	}
	
	public class OrganizationUserMustHaveALanguageSelected : OrganizationUserException
	{
		public OrganizationUserMustHaveALanguageSelected(string languageType) : base(LOC.TEXT(LOC.ID.OrgUserMustHaveALanguageSelected, languageType)) { }
	}

	/// <summary>
	/// Although it concerns languages, it derives from OrganizationUserException, so handlers for
	/// user errors catch it.
	/// </summary>
	public class OrganizationCantRemoveTheLastLanguageException : OrganizationUserException
	{
		public OrganizationCantRemoveTheLastLanguageException() : base(LOC.TEXT(LOC.ID.OrgCantRemoveTheLastLanguage)) { }
	}
	
	public class OrganizationUserMailAddressIsInvalidException : OrganizationUserException
	{
		public OrganizationUserMailAddressIsInvalidException(string offendingEmail) : base(LOC.TEXT(LOC.ID.OrgUserMailAddressIsInvalid, offendingEmail)) { }
	}
	
	public class OrganizationUserMailAddressIsNotUniqueException : OrganizationUserException
	{
		/// <summary>
		/// Joins two localized texts with a blank line (two CRLF pairs): the first shows the
		/// duplicate email, the second names the other user, their organization and user id. The
		/// argument is dereferenced, so it must not be null.
		/// </summary>
		public OrganizationUserMailAddressIsNotUniqueException(OrganizationUser userHavingSameEmailAddress) : 
			base(LOC.TEXT(LOC.ID.OrgUserMailAddressNeedsToBeUnique, userHavingSameEmailAddress.Email) + "\r\n\r\n" +
				LOC.TEXT(LOC.ID.OrgUserMailAddressIsNotUnique, userHavingSameEmailAddress.Name, userHavingSameEmailAddress.OrganizationName, userHavingSameEmailAddress.UserId)) { }
	}

	/// <summary>
	/// LooseSaltInPassword is a logic whereby the salt gets stored together with the hash digest - separated by a character. E.g: "abbcc|dneifsjfienkr=="
	/// </summary>
	public class HashedPassword : ICloneable, IEquatable<HashedPassword>
	{
		/// <summary>
		/// Divides salt from key in the single-string form; it cannot clash with either part
		/// because Base64 text uses only letters, digits, '+', '/' and '='.
		/// </summary>
		private const char cSeparator = '|';

		public string SaltBase64 { get; private set; }
		public string KeyBase64 { get; private set; }

		public HashedPassword(string saltBase64, string keyBase64)
		{
			SaltBase64 = saltBase64;
			KeyBase64 = keyBase64;
		}
		/// <summary>
		/// Parses the "salt|key" form; text that does not split into exactly two parts leaves both
		/// properties as empty strings instead of throwing.
		/// </summary>
		public HashedPassword(string hashedPasswordAsString)
		{
			string saltBase64, keyBase64;
			HashedPassword.GetSaltAndKeyFromSeparatedString(hashedPasswordAsString, out saltBase64, out keyBase64);

			SaltBase64 = saltBase64;
			KeyBase64 = keyBase64;
		}

		public object Clone()
		{
			// Strings are immutable, so sharing them gives an independent copy.
			return new HashedPassword(SaltBase64, KeyBase64);
		}
		public HashedPassword CloneHashedPassword()
		{
			return this.Clone() as HashedPassword;
		}
		
		public bool Equals(HashedPassword other)
		{
            if (other == null) return false;

			// Value equality: both strings must match exactly, with ordinal, case-sensitive
			// comparison.
			return this.SaltBase64 == other.SaltBase64 &&
					this.KeyBase64 == other.KeyBase64;
		}
		public override int GetHashCode()
		{
			return Renraro.Utils.HashUtil.GetHashCodeForIEnumerable(new List<string> { SaltBase64, KeyBase64 });
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (object.ReferenceEquals(this, obj))
				return true;
			// The exact-type check means an instance of a derived class never equals a plain
			// HashedPassword, even with the same strings.
			if (obj.GetType() != this.GetType())
				return false;

			return Equals(obj as HashedPassword);
		}

		public override string ToString()
		{
			return "Salt: '" + SaltBase64 + "' - Key: '" + KeyBase64 + "'";
		}

		public string AsSeparatedString()
		{
			// Inverse of GetSaltAndKeyFromSeparatedString: salt "S" and key "K" give "S|K", which
			// parses back into the same two parts.
			return string.Format("{0}{1}{2}", SaltBase64, cSeparator, KeyBase64);
		}
		public static void GetSaltAndKeyFromSeparatedString(string hashedPasswordAsString, out string saltBase64, out string keyBase64)
		{
			// Splits on every '|': "S|K" yields salt "S" and key "K", while "S" (one part) or
			// "S|K|X" (three parts) yield two empty strings. A null argument throws a
			// NullReferenceException here.
			string[] res = hashedPasswordAsString.Split(new char[] { cSeparator });

			if (res.Count() == 2)
			{
				saltBase64 = res[0];
				keyBase64 = res[1];
			}
			else
			{
				saltBase64 = "";
				keyBase64 = "";
			}
		}
	}

	/// <summary>
	/// Only the constructors, SetId and SetSupplierIdentifierItemId assign the scalar fields; the
	/// language and feature collections also have public setters.
	/// </summary>
	public class Organization : ICloneable, IOrganization
	{
		public int? Id { get; private set; }
		public bool IsActive { get; private set; }
		public string Abbreviation { get; private set; }
		public string Name { get; private set; }
		public Image Logo { get; private set; }
		public int? SupplierIdentifierItemId { get; private set; }
		public IEnumerable<OrganizationLanguage> OrganizationLanguages { get; set; }
		public IEnumerable<OrganizationExposedBaseFeature> ExposedBaseFeatures { get; set; }

		private Organization() { }

		public Organization(int? id, bool isActive, string abbreviation, string name, Image logo, int? supplierIdentifierItemId,
							IEnumerable<OrganizationLanguage> organizationLanguages,
							IEnumerable<OrganizationExposedBaseFeature> exposedBaseFeatures) :
			this(id, isActive, abbreviation, name, logo, supplierIdentifierItemId)
		{
			// ToList gives this instance its own list, so later additions or removals on the
			// caller's collection do not show up here, though the contained objects are still
			// shared. A null collection stays null.
			OrganizationLanguages = organizationLanguages != null ? organizationLanguages.ToList() : null;
			ExposedBaseFeatures = exposedBaseFeatures != null ? exposedBaseFeatures.ToList() : null;
		}

		public Organization(int? id, bool isActive, string abbreviation, string name, Image logo, int? supplierIdentifierItemId)
		{
			Id = id;
			IsActive = isActive;
			Abbreviation = abbreviation;
			Name = name;
			// The image is cloned so that disposing or drawing on the caller's image does not
			// change this organization's logo.
			Logo = logo != null ? (Image)logo.Clone() : null;
			SupplierIdentifierItemId = supplierIdentifierItemId;
		}

		public static IOrganization CreateOrganizationFromGUI()
		{
			// Starting point for a new organization in the UI: no id yet, active, empty
			// abbreviation and name, no logo or supplier identifier, and empty rather than null
			// collections.
			return new Organization(null, true, "", "", null, null, new List<OrganizationLanguage>(), new List<OrganizationExposedBaseFeature>());
		}

		public object Clone()
		{
			// Going through the full constructor gives the copy a freshly cloned logo and new
			// lists, but the language and feature objects in those lists are the same instances as
			// in this one.
			return new Organization(Id, IsActive, Abbreviation, Name, Logo, SupplierIdentifierItemId, OrganizationLanguages, ExposedBaseFeatures);
		}
		public IOrganization CloneOrganization()
		{
			return this.Clone() as IOrganization;
		}

		public bool IsSameOrganization(IOrganization organization)
		{
			// The comparer looks at id, active flag, abbreviation, name, logo and supplier
			// identifier only; languages and exposed features are ignored.
			return new OrganizationEqualityComparer().Equals(this, organization);
		}

		public bool IsSupplier
		{
			get
			{
				// An organization is a supplier when at least one exposed feature grants supplier
				// access; a null or empty feature collection gives false.
				return ExposedBaseFeatures?.Any(ebf => ebf.SupplierHasAccess) ?? false;
			}
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2}", Id, Abbreviation, Name);
		}

		public void SetId(int id)
		{
			// Id has a private setter, so this is how an instance created without an id, such as
			// one from CreateOrganizationFromGUI, receives one.
			Id = id;
		}
		public void SetSupplierIdentifierItemId(int supplierIdentifierItemId)
		{
			SupplierIdentifierItemId = supplierIdentifierItemId;
		}
	}
}

/*
 * A language with its code, name, culture name and active flag, plus a comparer that matches codes
 * case-insensitively and a subclass that adds a user list.
 */
using System;
using System.Collections.Generic;

using Renraro.Utils;
using Renraro.Lib.Exceptions;
namespace Renraro.Model
{
	public class RenraroLanguage
	{
		public string Language { get; }
		public string Name { get; }
		public string CultureInfoName { get; }
		public bool IsActive { get; }

		public RenraroLanguage(string language, string name, string cultureInfoName, bool isActive = true)
		{
			ArgumentValidation.ThrowIfNullOrWhitespace(language, nameof(language));

			// The code is stored upper-cased, so "en" becomes "EN"; this keeps the comparer's
			// case-sensitive hash in step with its case-insensitive Equals.
			Language = language.ToUpper();
			Name = name;
			CultureInfoName = cultureInfoName;
			IsActive = isActive;
		}
		public override string ToString()
		{
			return Language + " (" + Name + ")";
		}
	}

	public class RenraroLanguageEqualityComparer : IEqualityComparer<RenraroLanguage>
	{
		public bool Equals(RenraroLanguage x, RenraroLanguage y)
		{
			if (x == null && y == null)
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}

			return string.Equals(x.Language, y.Language, StringComparison.OrdinalIgnoreCase);
		}
		public int GetHashCode(RenraroLanguage renraroLanguage)
		{
			return renraroLanguage.Language.GetHashCode();
		}
	}
	public class RenraroLanguageExtended : RenraroLanguage
	{
		public List<User> Users { get; set; }

		/// <summary>
		/// The users list is kept by reference, not copied.
		/// </summary>
		public RenraroLanguageExtended(string language, string name, string cultureInfoName, List<User> users, bool isActive = true) : base(language, name, cultureInfoName, isActive)
		{
			this.Users = users;
		}
	}
}

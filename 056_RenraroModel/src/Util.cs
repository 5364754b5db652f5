using Renraro.Localization;
using System;
using System.Linq;

namespace Renraro.Model
{
	public static class Util
	{
		public static string ConstructOrganizationUserId(string organizationAbbreviation, string orgUserId)
		{
			return organizationAbbreviation + '\\'+ orgUserId;
		} 

		public static void ThrowIfOrgUserIdNotValid(string orgUserIdCandidate)
		{
			if (string.IsNullOrEmpty(orgUserIdCandidate))
				throw new OrganizationUserIdEmptyException();

			foreach (char c in orgUserIdCandidate)
			{
				if (!IsValidCharInUserId(c))
					throw new OrganizationUserIdNotValidException(orgUserIdCandidate);
			}
		}

		public static bool IsValidCharInUserId(char c)
		{
			// char.IsDigit accepts any Unicode decimal digit, not only '0' to '9'.
			return
				isEnglishLetter(c) ||
				char.IsDigit(c) ||
				c == '_' ||
				c == '-';
		}

		public static bool CouldBeValidOrganizationUserId(string orgUserIdCandidate)
		{
			try
			{
				// Exactly one backslash is required, and each side must then pass the abbreviation
				// check; any exception, including one from a null argument, turns into false.
				string[] parts = orgUserIdCandidate.Split(new char[] { '\\' });
				if (parts.Length == 2)
				{
					ThrowIfAbbreviationIsNotValid(parts.First());
					ThrowIfAbbreviationIsNotValid(parts.Last());
					return true;
				}
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		public static void ThrowIfAbbreviationIsNotValid(string abbreviationCandidate)
		{
			if (string.IsNullOrEmpty(abbreviationCandidate))
				throw new OrganizationAbbreviationEmptyException();

			foreach (char c in abbreviationCandidate)
			{
				if (!isValidCharInOrganizationAbbreviation(c))
					throw new OrganizationAbbreviationNotValidException(abbreviationCandidate);
			}
		}

		private static bool isValidCharInOrganizationAbbreviation(char c)
		{
			return
				isEnglishLetter(c) ||
				char.IsDigit(c) ||
				c == '_' ||
				c == '-';
		}

		private static bool isEnglishLetter(char c)
		{
			return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
		}
	}
}

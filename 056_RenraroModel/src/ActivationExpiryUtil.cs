/*
 * Computes and checks UTC expiry times for activation links stored on an OrganizationUser.
 * GetExpiryTime picks a lifespan from the link kind and adds it to the current time, and the check
 * methods later compare the stored ActivationGuidExpiry with the current time, either throwing
 * LinkExpiredException or returning a bool.
 */
using System;
namespace Renraro.Model
{
	public static class ActivationExpiryUtil
	{
		public static void CheckIfActivationLinkIsStillActive(OrganizationUser organizationUser)
		{
			// Presence is tested first so that isGuidStillActive can safely read .Value; a missing
			// expiry counts as inactive.
			if (!hasExpiryDate(organizationUser))
				throw new LinkExpiredException("No expiry date found on user.");
			if (!isGuidStillActive(organizationUser))
				throw new LinkExpiredException("Activation link expired");
		}
		public static bool IsActivationLinkStillActive(OrganizationUser organizationUser)
		{
			return hasExpiryDate(organizationUser) && isGuidStillActive(organizationUser);
		}
		private static bool hasExpiryDate(OrganizationUser organizationUser)
		{
			return organizationUser.ActivationGuidExpiry.HasValue;
		}
		private static bool isGuidStillActive(OrganizationUser organizationUser)
		{
			return organizationUser.ActivationGuidExpiry.Value >= DateTime.UtcNow;
		}

		public static DateTime GetExpiryTime(ActivationLinkExpiryKind activationLinkExpiryKind)
		{
			// Example: a ResetPassword link issued at 10:00 UTC expires at 12:00 UTC, and a
			// WelcomeMessage link issued then expires three days later.
			return DateTime.UtcNow + getLifeSpanFromExpiryKind(activationLinkExpiryKind);
		}

		private static TimeSpan getLifeSpanFromExpiryKind(ActivationLinkExpiryKind activationLinkExpiryKind)
		{
			switch (activationLinkExpiryKind)
			{
				case ActivationLinkExpiryKind.WelcomeMessage:
					return TimeSpan.FromDays(3);
				case ActivationLinkExpiryKind.ResetPassword:
					return TimeSpan.FromHours(2);
				default:
					throw new Exception($"Unknown {nameof(ActivationLinkExpiryKind)} '{activationLinkExpiryKind}'");
			}
		}
	}
	public class LinkExpiredException : Exception
	{
		public LinkExpiredException(string message) : base(message)
		{
		}
	}
}

/*
 * Defines the exceptions for Active Directory failures: a base type with the three usual
 * constructors and two subclasses, one for disabled settings and one for a user the directory does
 * not know. Callers can catch either specific case or catch the base type to handle all three.
 */
using System;

namespace Renraro.Logic {

	public class ActiveDirectoryException : Exception {
		public ActiveDirectoryException() { }
		public ActiveDirectoryException(string message) : base(message) { }
		public ActiveDirectoryException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class ActiveDirectorySettingsNotEnabledException : ActiveDirectoryException {
		public ActiveDirectorySettingsNotEnabledException() { }
		public ActiveDirectorySettingsNotEnabledException(string message) : base(message) { }
		public ActiveDirectorySettingsNotEnabledException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>User is not known in the AD so it makes no sense to say that it's not active.</summary>
	public class UserIsNotKnownInActiveDirectoryException : ActiveDirectoryException {
		public UserIsNotKnownInActiveDirectoryException() { }
		public UserIsNotKnownInActiveDirectoryException(string message) : base(message) { }
		public UserIsNotKnownInActiveDirectoryException(string message, Exception innerException) : base(message, innerException) { }
	}
}

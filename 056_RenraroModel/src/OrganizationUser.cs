/*
 * Holds a portal user that belongs to an organization: login identifiers, hashed password, role
 * flags, activation state and language preferences. Identity-related fields have private setters
 * and change only through the constructors or through SetId, SetOrganizationIdAndName,
 * ActivateUser and ResetPasswordOnUser. Name, email, the active flag and the languages can be set
 * freely. The constructors and Clone give each new instance its own HashedPassword copy. Factory
 * methods supply a blank user for the UI and a slim instance that carries only status and
 * activation data.
 */
using System;
using Renraro.Localization;
using Renraro.Lib.Standard;

namespace Renraro.Model
{
	public class OrganizationUser : ICloneable
	{
		public int? Id { get; private set; }
		public bool IsActive { get; set; }
		public string OrgUserId { get; private set; }
		public HashedPassword HashedPassword { get; private set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public string UserId { get; private set; }
		public PortalRole Roles { get; private set; }
		public OrganizationUserStatus Status { get; private set; }
		public Guid? ActivationGuid { get; private set; }
		public DateTime? ActivationGuidExpiry { get; private set; }
		public int? OrganizationId { get; private set; }
		public string OrganizationName { get; private set; }
		public UserInterfaceLanguage InterfaceLanguage { get; set; }
		public string DataLanguage { get; set; }

		private OrganizationUser() { }

		public OrganizationUser(int? id, bool isActive, string orgUserId, HashedPassword hashedPassword, string name, string email, string userId,
								PortalRole roles, OrganizationUserStatus status, Guid? activationGuid, DateTime? activationGuidExpiry,
								int? organizationId, string organizationName, UserInterfaceLanguage interfaceLanguage, string dataLanguage)
		{
			Id = id;
			IsActive = isActive;
			OrgUserId = orgUserId;
			// Null-conditional, so a user without a password keeps null instead of throwing.
			HashedPassword = hashedPassword?.CloneHashedPassword();
			Name = name;
			Email = email;
			UserId = userId;
			Roles = roles;
			Status = status;
			ActivationGuid = activationGuid;
			ActivationGuidExpiry = activationGuidExpiry;
			OrganizationId = organizationId;
			OrganizationName = organizationName;
			InterfaceLanguage = interfaceLanguage;
			DataLanguage = dataLanguage;
		}

		/// <summary>
		/// OrganizationUserExtended builds on this copy constructor; it routes through the main
		/// constructor, so the password is cloned here too.
		/// </summary>
		public OrganizationUser(OrganizationUser ou) :
			this(ou.Id, ou.IsActive, ou.OrgUserId, ou.HashedPassword, ou.Name, ou.Email, ou.UserId, ou.Roles, ou.Status,
				ou.ActivationGuid, ou.ActivationGuidExpiry, ou.OrganizationId, ou.OrganizationName, ou.InterfaceLanguage, ou.DataLanguage)
		{
		}

		public static OrganizationUser CreateOrganizationUser(int? id, bool isActive, string orgUserId, HashedPassword hashedPassword, string name, string email, string userId,
															PortalRole roles, OrganizationUserStatus status, Guid? activationGuid, DateTime? activationGuidExpiry,
															int? organizationId, string organizationName, UserInterfaceLanguage interfaceLanguage, string dataLanguage)
		{
			return new OrganizationUser(id, isActive, orgUserId, hashedPassword, name, email, userId, roles, status,
										activationGuid, activationGuidExpiry, organizationId, organizationName, interfaceLanguage, dataLanguage);
		}

		public static OrganizationUser CreateOrganizationUserFromGUI()
		{
			// Blank user for the UI: no id, active, no password, the default role set from
			// PortalRoleHelper, status Created, and no organization or interface language yet.
			return CreateOrganizationUser(null, true, "", null, "", "", "", PortalRoleHelper.GetDefaultUserRoles(), OrganizationUserStatus.Created,
										null, null, null, null, null, "");
		}

		public static OrganizationUser CreateOrganizationUserStatusAndActivation(int id, OrganizationUserStatus organizationUserStatus, Guid? activationGuid, DateTime? activationGuidExpiry,
																				UserInterfaceLanguage interfaceLanguage, string dataLanguage)
		{
			// Carries only the id, status, activation data and language choices; every other field
			// is empty, null, false or PortalRole.None, so it does not fully describe the user.
			return CreateOrganizationUser(id, false, "", null, "", "", "", PortalRole.None, organizationUserStatus,
										activationGuid, activationGuidExpiry, null, null, interfaceLanguage, dataLanguage);
		}

		public void ActivateUser(HashedPassword hashedPassword)
		{
			// Activation and password reset lead to the same state change.
			setNewPasswordAndActivateUser(hashedPassword);
		}
		public void ResetPasswordOnUser(HashedPassword hashedPassword)
		{
			setNewPasswordAndActivateUser(hashedPassword);
		}
		private void setNewPasswordAndActivateUser(HashedPassword hashedPassword)
		{
			// Marks the user Activated, stores the new password and clears the activation GUID and
			// its expiry; the password object is stored as given, without cloning.
			Status = OrganizationUserStatus.Activated;
			HashedPassword = hashedPassword;
			ActivationGuid = null;
			ActivationGuidExpiry = null;
		}

		public object Clone()
		{
			// Going through the main constructor gives the clone its own HashedPassword copy.
			return new OrganizationUser(Id, IsActive, OrgUserId, HashedPassword, Name, Email, UserId, Roles, Status,
										ActivationGuid, ActivationGuidExpiry, OrganizationId, OrganizationName, InterfaceLanguage, DataLanguage);
		}
		public OrganizationUser CloneOrganizationUser()
		{
			return this.Clone() as OrganizationUser;
		}

		public bool IsSameOrganizationUser(OrganizationUser organizationUser)
		{
			// The comparer ignores OrganizationName, InterfaceLanguage and DataLanguage, so users
			// that differ only there count as the same.
			return new OrganizationUserEqualityComparer().Equals(this, organizationUser);
		}

		public void SetId(int id)
		{
			Id = id;
		}
		public void SetOrganizationIdAndName(int organizationId, string organizationName)
		{
			OrganizationId = organizationId;
			OrganizationName = organizationName;
		}
	}
}

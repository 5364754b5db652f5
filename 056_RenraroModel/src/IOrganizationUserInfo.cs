/*
 * Common user info extended with the organization the user belongs to.
 */
namespace Renraro.Model
{
    public interface IOrganizationUserInfo : ICommonUserInfo
    {
        int? Id { get; }
        IOrganization OrganizationExtended { get; }
        int? OrganizationId { get; }
    }
}

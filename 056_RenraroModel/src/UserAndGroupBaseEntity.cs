/*
 * Id and name shared by users and user groups.
 */
namespace Renraro.Model
{
    public abstract class UserAndGroupBaseEntity
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}

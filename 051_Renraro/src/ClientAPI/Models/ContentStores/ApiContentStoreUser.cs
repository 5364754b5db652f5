using System;

namespace Renraro.ClientAPI.Models.ContentStores
{
    /// <summary>A user of the Content Store.</summary>
    public class ApiContentStoreUser
    {
        public Guid? Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool Enabled { get; set; }
        public Guid? Organization { get; set; }

        public ApiContentStoreUser()
        {
        }

        public ApiContentStoreUser(Guid? id, string firstName, string lastName, string email, bool enabled, Guid? organization)
        {
            Id = id;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Enabled = enabled;
            Organization = organization;
        }

        public Renraro.ContentStore.User ToContentStoreModel()
        {
            return new Renraro.ContentStore.User
            {
                FirstName = FirstName,
                LastName = LastName,
                Email = Email,
                Enabled = Enabled,
                Organization = Organization
            };
        }
    }
}

// Stand-in for Azure AD: a user of the directory.
namespace AzureADStandIn
{
    public class DirectoryUser
    {
        public string Id { get; set; }
        public string Mail { get; set; }
        public string DisplayName { get; set; }
    }
}

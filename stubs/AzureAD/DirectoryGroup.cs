// Stand-in for Azure AD: a security group of the directory and its member user ids.
using System.Collections.Generic;

namespace AzureADStandIn
{
    public class DirectoryGroup
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public HashSet<string> MemberIds { get; } = new HashSet<string>();
    }
}

using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetOrganization : Organization
    {
        public Guid Id { get; set; }
    }
}

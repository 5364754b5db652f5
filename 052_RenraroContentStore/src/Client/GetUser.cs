using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetUser : User
    {
        public Guid Id { get; set; }
    }
}

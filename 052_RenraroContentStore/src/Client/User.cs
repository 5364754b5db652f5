using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class User
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool Enabled { get; set; }
        public Guid? Organization { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class TenantSettings
    {
        public string Name { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
    }
}

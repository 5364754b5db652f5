using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetCustomPage : CustomPage
    {
        public Guid Id { get; set; }
    }
}

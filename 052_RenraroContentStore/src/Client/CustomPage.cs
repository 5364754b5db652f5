using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class CustomPage
    {
        public string Name { get; set; }
        public string Content { get; set; }
    }
}

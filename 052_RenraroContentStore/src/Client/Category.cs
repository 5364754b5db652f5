using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class Category
    {
        public Guid Id { get; set; }
        public Guid? ParentId { get; set; }
        public string Name { get; set; }
    }
}

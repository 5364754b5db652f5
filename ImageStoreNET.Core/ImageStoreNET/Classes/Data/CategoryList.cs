using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    [Serializable]
    public class CategoryList : List<Category>, ICategoryList
    {
    }
}

using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// A category as page templates see it.
    /// </summary>
    public class IVCategory
    {
        internal readonly Category _category;

        internal IVCategory(Category category)
        {
            _category = category;
        }

        public int Id
        {
            get { return _category.Id; }
        }

        public string Name
        {
            get { return _category.Name; }
        }
    }
}

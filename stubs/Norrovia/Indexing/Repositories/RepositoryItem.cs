// Stand-in for the Norrovia host API: an item (index, query, task, ...) of a repository.

namespace Norrovia.Indexing.Repositories
{
    public class RepositoryItem
    {
        public string Name { get; set; }

        public string TypeName { get; set; }
    }
}

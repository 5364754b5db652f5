// Stand-in for the Norrovia host API: lists repositories and their items.
using System.Collections.Generic;

namespace Norrovia.Indexing.Repositories
{
    public interface IRepositoryService
    {
        IEnumerable<string> GetRepositories();

        IEnumerable<RepositoryItem> GetRepositoryItems(string repository);
    }
}

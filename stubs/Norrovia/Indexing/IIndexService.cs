// Stand-in for the Norrovia host API: loads index definitions of a repository.

namespace Norrovia.Indexing
{
    public interface IIndexService
    {
        IndexInfo LoadIndex(string repository, string indexName);
    }
}

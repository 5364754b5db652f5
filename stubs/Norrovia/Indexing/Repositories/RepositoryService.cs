// Stand-in for the Norrovia host API: repositories are the folders of /Files/System/Repositories;
// an item's type is its file extension ("Products.index" is an Index).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norrovia.Core;

namespace Norrovia.Indexing.Repositories
{
    public class RepositoryService : IRepositoryService
    {
        public IEnumerable<string> GetRepositories()
        {
            string root = SystemInformation.MapPath("/Files/System/Repositories");
            return Directory.Exists(root) ? Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n).ToList() : new List<string>();
        }

        public IEnumerable<RepositoryItem> GetRepositoryItems(string repository)
        {
            return Directory.GetFiles(SystemInformation.MapPath("/Files/System/Repositories/" + repository))
                .Select(Path.GetFileName)
                .Where(name => Path.GetExtension(name).Length > 1)
                .Select(name => new RepositoryItem { Name = name, TypeName = Path.GetExtension(name).Substring(1) })
                .OrderBy(item => item.Name)
                .ToList();
        }
    }
}

// Stand-in for the Norrovia host API: index definitions are XML files in the repository folder
// /Files/System/Repositories/<repository>/<index> (<Index><Builds><Build Name=".." Type=".."/></Builds></Index>).
using System.IO;
using System.Xml.Linq;
using Norrovia.Core;

namespace Norrovia.Indexing
{
    public class IndexService : IIndexService
    {
        public IndexInfo LoadIndex(string repository, string indexName)
        {
            string path = SystemInformation.MapPath("/Files/System/Repositories/" + repository + "/" + indexName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Index '" + indexName + "' not found in repository '" + repository + "'.", path);
            }

            var info = new IndexInfo { Repository = repository, Name = indexName };
            foreach (XElement build in XElement.Load(path).Descendants("Build"))
            {
                info.Builds[(string)build.Attribute("Name")] = (string)build.Attribute("Type") ?? string.Empty;
            }

            return info;
        }
    }
}

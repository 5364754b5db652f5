// Stand-in for the Norrovia host API: runs a build of an index. The stand-in host has no search
// engine; a build checks the build exists and records the built instance next to the index
// (<index>.instances.log: time and build name).
using System;
using System.Collections.Generic;
using System.IO;
using Norrovia.Core;
using Norrovia.Extensibility;

namespace Norrovia.Indexing
{
    public static class IndexHelper
    {
        public static void BuildIndexInstances(string repository, string indexName, string buildName)
        {
            IndexInfo index = ServiceLocator.Current.GetInstance<IIndexService>().LoadIndex(repository, indexName);
            if (!index.Builds.ContainsKey(buildName))
            {
                throw new KeyNotFoundException("Build '" + buildName + "' not found in index '" + indexName + "'.");
            }

            string path = SystemInformation.MapPath("/Files/System/Repositories/" + repository + "/" + indexName + ".instances.log");
            File.AppendAllText(path, DateTime.Now.ToString("s") + " " + buildName + System.Environment.NewLine);
        }
    }
}

// Stand-in for the Norrovia host API: creates a content module by its system name (a loaded class of that name).
using System;
using System.Linq;

namespace Norrovia.Modules
{
    public static class ContentModuleFactory
    {
        public static object CreateInstance(string systemName)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic)
                .SelectMany(assembly => assembly.GetExportedTypes())
                .FirstOrDefault(candidate => candidate.Name == systemName && !candidate.IsAbstract && candidate.GetConstructor(Type.EmptyTypes) != null);
            return type != null ? Activator.CreateInstance(type) : null;
        }
    }
}

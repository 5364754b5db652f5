// Stand-in for the Norrovia host API: the host's service locator; services are registered by
// the host (the stand-in registers its repository and index services).
using System;
using System.Collections.Generic;

namespace Norrovia.Extensibility
{
    public class ServiceLocator
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>
        {
            { typeof(Norrovia.Indexing.IIndexService), new Norrovia.Indexing.IndexService() },
            { typeof(Norrovia.Indexing.Repositories.IRepositoryService), new Norrovia.Indexing.Repositories.RepositoryService() }
        };

        public static ServiceLocator Current { get; } = new ServiceLocator();

        public T GetInstance<T>()
        {
            return (T)services[typeof(T)];
        }

        public void Register<T>(T service)
        {
            services[typeof(T)] = service;
        }
    }
}

using System;
using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Settings objects of the database, one per type.</summary>
    public class SettingsCache : ISettingsCache
    {
        private readonly Dictionary<Type, ISettings> settings = new Dictionary<Type, ISettings>();

        public T Get<T>() where T : class, ISettings => settings.TryGetValue(typeof(T), out ISettings s) ? (T)s : null;

        public void Set<T>(T value) where T : class, ISettings => settings[typeof(T)] = value;
    }
}

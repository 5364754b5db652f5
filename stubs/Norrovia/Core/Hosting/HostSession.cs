// Stand-in for the Norrovia host API: the session values of the current context.
using System.Collections.Generic;

namespace Norrovia.Core.Hosting
{
    public class HostSession
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return values.TryGetValue(key, out var value) ? value : null; }
            set { values[key] = value; }
        }
    }
}

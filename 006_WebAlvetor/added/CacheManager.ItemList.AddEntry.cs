using System.Collections.Generic;

internal sealed partial class CacheManager
{
    private sealed partial class ItemList
    {
        public void AddEntry(ISettingsStore key)
        {
            entries.Add(new KeyValuePair<ISettingsStore, SessionResource>(key, new SessionResource(key)));
        }
    }
}

using System.Collections.Generic;

// Restored for the build: CacheManager's Get*Cache methods add each new session with `items.AddEntry(session)`;
// the list holds (session, SessionResource) pairs (RemoveEntry and Dispose dispose the resource).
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

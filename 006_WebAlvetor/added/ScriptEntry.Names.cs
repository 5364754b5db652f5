// Restored for the build: ActionResolver fills each entry as `Set(slot.Offset, map, key)` and then reads it back as
// `entry.offset` (compared with the stroke width) and `entry.map.Cache.Remove(entry.text)`: the fields Set stores
// them in, value and resources, under those names.
internal partial struct ScriptEntry
{
    public double offset => value;

    public ResourceMap map => resources;
}

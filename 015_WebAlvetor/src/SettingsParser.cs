/// <summary>
/// Parses "key:value" pairs separated by semicolons into a dictionary, trimming keys and values;
/// entries without exactly one colon are dropped, and a repeated key keeps its last value.
/// </summary>
internal sealed class SettingsParser
{
    protected System.Collections.Generic.Dictionary<string, string> entries = new(
    );
    public SettingsParser(string settings)
    {
        foreach (string entry in
                 settings.Split(';', System.StringSplitOptions.None))
        {
            string[] parts = entry.Trim().Split(
                ':',
                System.StringSplitOptions.None);
            if (parts.Length == 2)
            {
                this.entries[parts[0].Trim()] = parts[1].Trim();
            }
        }
    }
    public string GetValue(string key)
    {
        string value = null;
        this.entries.TryGetValue(key, out value);
        return value;
    }
    /// <summary>
    /// Returns the live dictionary, so caller changes show in GetValue.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> GetEntries()
    {
        return this.entries;
    }
}

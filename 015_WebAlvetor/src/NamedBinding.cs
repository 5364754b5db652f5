/// <summary>
/// Binds a name to render settings
/// </summary>
internal sealed class NamedBinding
{
    private string key;
    private RenderSettings2 value;

    public NamedBinding(string key, RenderSettings2 value)
    {
        this.key = key;
        this.value = value;
    }

    public string GetKey()
    {
        return this.key;
    }

    public RenderSettings2 GetValue()
    {
        return this.value;
    }

    /// <summary>
    /// Only the settings can change after construction; the key has no setter and keeps the value
    /// given to the constructor.
    /// </summary>
    public void SetValue(RenderSettings2 value)
    {
        this.value = value;
    }
}

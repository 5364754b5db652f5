namespace Renraro.Model
{
    /// <summary>
    /// Which property of a feature value a search looks at by default.
    /// </summary>
    public enum SearchProperty
    {
        Value,
        Name,
        Id
    }
}

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// A list of categories read by position.
    /// </summary>
    public interface ICategoryList
    {
        Category this[int i] { get; }

        int Count { get; }
    }
}

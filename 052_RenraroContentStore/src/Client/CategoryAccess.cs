namespace Renraro.ContentStore
{
    public enum CategoryAccess
    {
        All,
        Selected,
        None
    }
}

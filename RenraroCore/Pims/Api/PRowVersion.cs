namespace Pims.Api
{
    /// <summary>Which version of a row's values is read.</summary>
    public enum PRowVersion
    {
        Current
    }
}

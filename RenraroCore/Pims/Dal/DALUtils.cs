namespace Pims.Dal
{
    /// <summary>Data-layer helpers. StageContainer imports it statically and uses none of its members yet.</summary>
    public static class DALUtils
    {
    }
}

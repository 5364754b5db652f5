namespace Pims.Dal.Admin
{
    /// <summary>What a user permit applies to.</summary>
    public enum PermitType : byte
    {
        Item = 1,
        Related = 2,
        InfoGroup = 3,
        Section = 4,
        Channel = 5
    }
}

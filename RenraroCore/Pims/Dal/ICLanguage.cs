namespace Pims.Dal
{
    /// <summary>A data language of the database.</summary>
    public interface ICLanguage
    {
        string MSCodeXP { get; }
        string MSCodeTraditional { get; }
        string Name { get; }
        bool IsActive { get; }
    }
}

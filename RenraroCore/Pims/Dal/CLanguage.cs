namespace Pims.Dal
{
    /// <summary>A data language of the database.</summary>
    public class CLanguage : ICLanguage
    {
        public CLanguage(string msCodeXP, string name, string msCodeTraditional, bool isActive = true)
        {
            MSCodeXP = msCodeXP;
            Name = name;
            MSCodeTraditional = msCodeTraditional;
            IsActive = isActive;
        }

        public string MSCodeXP { get; }
        public string MSCodeTraditional { get; }
        public string Name { get; }
        public bool IsActive { get; }
    }
}

namespace Renraro.Model.ImporterStandardItems
{
    /// <summary>
    /// Name of the import column that holds the item key.
    /// </summary>
    public class KeyColumnName
    {
        public string Name { get; }

        public KeyColumnName(string name)
        {
            Name = name;
        }

        public KeyColumnName CloneAsKeyColumnName()
        {
            return new KeyColumnName(Name);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

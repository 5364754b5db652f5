namespace Renraro.Model.SupplierPortal
{
    /// <summary>A supplier item's key: the supplier's identifier and the item's key within that supplier.</summary>
    public class SupplierCompoundKey
    {
        public SupplierCompoundKey(string identifier, string key)
        {
            Identifier = identifier;
            Key = key;
        }

        public string Identifier { get; }

        public string Key { get; }

        public override string ToString() => $"({Identifier},{Key})";
    }
}

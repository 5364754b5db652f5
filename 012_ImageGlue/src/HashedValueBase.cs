using System;

/// <summary>
/// Holds one hash string per instance, which subclasses fill from a number, their own ToString
/// text, or SetHashValue.
/// </summary>
abstract class HashedValueBase
{
    private string hashValue;

    protected HashedValueBase()
    {
    }

    protected void SetHashFromNumber(uint number)
    {
        hashValue = HexFormatter.aeqa(number);
    }

    protected void SetHashFromToString()
    {
        // Hashes the ASCII bytes of this object's ToString text, so an overriding ToString decides
        // what is hashed.
        hashValue = HashString(ToString());
    }

    protected static string HashString(string text)
    {
        return ToHex(Hasher.xvh(System.Text.Encoding.ASCII.GetBytes(text)));
    }

    protected static string HashBytes(byte[] data)
    {
        return ToHex(Hasher.xvh(data));
    }

    static string ToHex(byte[] bytes)
    {
        // Capacity assumes two characters per byte.
        var builder = new System.Text.StringBuilder(bytes.Length * 2);

        foreach (var value in bytes)
        {
            builder.Append(HexFormatter.aeqb(value));
        }

        return builder.ToString();
    }

    public virtual string GetHashValue()
    {
        return hashValue;
    }

    protected virtual void SetHashValue(string value)
    {
        // A value containing the looked-up substring throws and leaves the stored hash unchanged.
        if (value.Contains(StringTable.akyj(-1244063402)))
        {
            throw new ArgumentException(StringTable.akyj(-1243743409));
        }

        hashValue = value;
    }
}

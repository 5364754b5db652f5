/// <summary>
/// Compares class instances by reference through ==, and hashes them with their own GetHashCode.
/// </summary>
internal sealed class ReferenceEqualityComparer<T0> : System.Collections.Generic.IEqualityComparer<T0> where T0 : class
{
    public bool Equals(T0 u, T0 v)
        => u == v;

    public int GetHashCode(T0 obj) => obj.GetHashCode();
}

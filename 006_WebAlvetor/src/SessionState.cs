/// <summary>
/// Pairs a ScopeStack with an accumulated ColorSpace3 flag set. Apply and Reset push and pop
/// scopes, ResolveWithFlags ORs flags in before a lookup, and TryResolve looks up only after a
/// requested flag has been set.
/// </summary>
internal sealed class SessionState
{
    private ScopeStack scopes;
    private ColorSpace3 flags;

    public SessionState(ScopeStack a, ColorSpace3 b)
    {
        scopes = a;
        flags = b;
    }

    public ScopeStack GetContext()
        => scopes;

    public ColorSpace3 GetFlags()
    {
        return flags;
    }

    public void Apply(AttributeReader2 a)
        => scopes.PushScope(a);
    public void Reset()
        => scopes.PopScope();

    public string ResolveWithFlags(string a, ColorSpace3 b)
    {
        flags |= b;
        return scopes.FindValue(a);
    }

    public bool TryResolve(string a, ColorSpace3 b, out string c)
    {
        // If none of the requested flags has been set, the lookup is skipped and c is null.
        if ((flags & b) == 0)
        {
            c = null!;
            return false;
        }
        c = scopes.FindValue(a);
        return true;
    }

    public string ResolveWithFlags(string a, int b, ref int c)
        => scopes.FindValue(a, b, ref c);
}

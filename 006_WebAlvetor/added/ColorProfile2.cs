// Restored for the build: missing from every copy; its members follow from the callers. The place a validated field
// value was read from, handed to ActionResolver.ResolveField and kept by ImageState (SetColorProfile(ref …); its
// comment: "colorProfile is a value copy; its members stay at their defaults until SetColorProfile is called": a
// struct). ImageState reads it back as aidu (Atom: the container), aidv (string: the key) and aidw (int: the index);
// the callers build it from an array and an index, or from a dictionary and a key.
internal struct ColorProfile2
{
    public WebAlvetor.IG.Atoms.Atom aidu;
    public string aidv;
    public int aidw;

    public ColorProfile2(ArrayAtom array, int index)
    {
        aidu = array;
        aidv = null;
        aidw = index;
    }

    public ColorProfile2(DictAtom dictionary, string key)
    {
        aidu = dictionary;
        aidv = key;
        aidw = 0;
    }

    // The older copy's twin (030 ABCpdf8 DirectParent(DictAtom, string, bool check), handed to ValidateItem in the same
    // statement as ActionResolver.2 hands this one to ResolveField) accepts the flag and reads it nowhere; the
    // two-argument form passes true.
    public ColorProfile2(DictAtom dictionary, string key, bool check)
    {
        aidu = dictionary;
        aidv = key;
        aidw = 0;
    }
}

internal struct ColorProfile2
{
    public WebAlvetor.IG.Atoms.Atom Container;
    public string Key;
    public int Index;

    public ColorProfile2(ArrayAtom array, int index)
    {
        Container = array;
        Key = null;
        Index = index;
    }

    public ColorProfile2(DictAtom dictionary, string key)
    {
        Container = dictionary;
        Key = key;
        Index = 0;
    }

    // The flag is read nowhere; the two-argument form passes true.
    public ColorProfile2(DictAtom dictionary, string key, bool check)
    {
        Container = dictionary;
        Key = key;
        Index = 0;
    }
}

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

    // The flag is read nowhere; the two-argument form passes true.
    public ColorProfile2(DictAtom dictionary, string key, bool check)
    {
        aidu = dictionary;
        aidv = key;
        aidw = 0;
    }
}

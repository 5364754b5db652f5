/*
 * Presents the colour array of a PairedArrays as Color objects and passes its Weights through as
 * values. The constructors copy settings.abfl into a new Color array once. Changes made to those
 * Color objects reach settings.abfl only when SaveColors runs.
 */
using WebAlvetor.ImageGlue9;
internal sealed class ColorTable
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal PairedArrays settings;
    private Color[] colors;
    internal ColorTable(PairedArrays source)
    {
        settings = source;
        LoadColors();
    }
    /// <summary>
    /// The parameterless constructor builds a one-entry table through the count constructor.
    /// </summary>
    public ColorTable() : this(1)
    {
    }
    public ColorTable(int count)
    {
        settings = new PairedArrays(count);
        LoadColors();
    }
    private void LoadColors()
    {
        // When the source has no colour array, colors stays null, and GetColors returns null until
        // SetColors is called.
        if (settings.abfl == null)
            return;
        SetColors(new Color[settings.abfl.Length]);
        for (int i = 0; i < GetColors().Length; i++)
            GetColors()[i]._color = settings.abfl[i];
    }
    /// <summary>
    /// A null colour array clears abfl. Otherwise abfl is reallocated only when its length differs
    /// and is then overwritten entry by entry.
    /// </summary>
    internal void SaveColors()
    {
        if (GetColors() == null)
        {
            settings.abfl = null;
            return;
        }
        if (settings.abfl == null || GetColors().Length != settings.abfl.Length)
            settings.abfl = new ColorValue3[GetColors().Length];
        for (int i = 0; i < GetColors().Length; i++)
            settings.abfl[i] = GetColors()[i]._color;
    }
    public Color[] GetColors()
    {
        return colors;
    }
    public void SetColors(Color[] value)
    {
        colors = value;
    }
    public double[] GetValues()
    {
        return settings.Weights;
    }
    public void SetValues(double[] value)
    {
        settings.Weights = value;
    }
}

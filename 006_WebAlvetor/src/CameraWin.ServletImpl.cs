/// <summary>
/// Abstract LayerBase subclass carrying public Source, Mode, Text, Buffer and Context fields for
/// derived types.
/// </summary>
internal abstract class ScannerBase : LayerBase {
    public FontStyle2 Source;
    public byte Mode;
    public string Text;
    public char[] Buffer;
    public TableHeader Context;

    protected ScannerBase()
    {
    }
}

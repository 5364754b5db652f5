/// <summary>
/// Holds a label fixed at construction, paired with a TextStyle2 reference that SetReference can
/// replace.
/// </summary>
internal sealed class LabeledRef
{
    private string label;
    private TextStyle2 reference;

    public LabeledRef(string label, TextStyle2 reference)
    {
        this.label = label;
        this.reference = reference;
    }

    public string GetLabel()
    {
        return label;
    }

    public TextStyle2 GetReference()
    {
        return reference;
    }

    public void SetReference(TextStyle2 value)
    {
        reference = value;
    }
}

/*
 * Plain data holder pairing a label and a scale with string attributes.
 */
using System.Collections.Generic;

internal sealed class TaggedValue2 {
    public string Label;
    public float Scale;
    /// <summary>
    /// A list keeps insertion order and allows repeated keys.
    /// </summary>
    public List<KeyValuePair<string, string>> Attributes = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
}

// Restored for the build: the copy GlyphState.Duplicate takes of its Transform (`Transform.ftu()`; its comment:
// "Transform, Outline and Glyphs are copied so they are not shared with this instance"). Both parallel arrays are
// copied, as Duplicate copies the Glyphs array (Array.Clone: same length, same elements).
internal sealed partial class ItemWeightSet
{
    internal ItemWeightSet ftu()
    {
        ItemWeightSet copy = new ItemWeightSet(0);
        copy.items = (ColorValue[])items.Clone();
        copy.weights = (double[])weights.Clone();
        return copy;
    }
}

/*
 * Configuration element collection of SectionConfigElement items keyed by name, also exposed as an
 * IStringLookup in which a name maps to the element's description. Each nested subclass supplies a
 * static ConfigPropertyInfo for new elements and a CreateCollection factory, which CloneCollection
 * uses to build a collection of the same kind filled with element clones.
 */
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal abstract class ConfigElementCollection2 : System.Configuration.ConfigurationElementCollection, IStringLookup
{
    internal ConfigPropertyInfo descriptor;
    /// <summary>
    /// Returns false with a null value when no element has the name; otherwise yields its
    /// description.
    /// </summary>
    bool IStringLookup.TryGetValue(string name, out string value) {
        SectionConfigElement? tmp = this[name];
        if (tmp == null) { value = null; return false; }
        value = tmp.GetDescription();
        return true;
    }
    bool IStringLookup.MatchesValue(string name, string value) {
        SectionConfigElement? tmp = this[name];
        if (tmp == null) { return false; }
        // Sets the found element's description to the value; false means no element had the name.
        tmp.SetDescription(value!);
        return true;
    }
    bool IStringLookup.MatchesIndex(string name, int value) {
        SectionConfigElement? tmp = this[name];
        if (tmp == null) { return false; }
        // Stored as invariant text, so -5 becomes "-5" whatever the current culture.
        tmp.SetDescription(value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        return true;
    }
    private ConfigElementCollection2(ConfigPropertyInfo lhdThis) : base() { this.descriptor = lhdThis; }
    protected abstract ConfigElementCollection2 CreateCollection();
    /// <summary>
    /// Elements created by the configuration system start with empty name and description and share
    /// this collection's descriptor.
    /// </summary>
    protected override System.Configuration.ConfigurationElement CreateNewElement() { return new SectionConfigElement(this.descriptor, string.Empty, string.Empty); }
    /// <summary>
    /// The element name is the key, so name lookups and removal by key all rely on it.
    /// </summary>
    protected override object GetElementKey(System.Configuration.ConfigurationElement element) { return ((SectionConfigElement)(element)).GetName()!; }
    /// <summary>
    /// The setter replaces by removing any element at the index and inserting the new one there;
    /// the string indexer returns null for an unknown name.
    /// </summary>
    public SectionConfigElement this[int index] { get { return (SectionConfigElement)this.BaseGet(index)!; } set { if (this.BaseGet(index) != null) { this.BaseRemoveAt(index); } this.BaseAdd(index, value); } }
    public SectionConfigElement this[string name] { get { return (SectionConfigElement)this.BaseGet(name)!; } }
    public int IndexOfElement(SectionConfigElement Element)         { return BaseIndexOf(Element); }
    public void AddElement(SectionConfigElement Element)            { BaseAdd(Element); }
    /// <summary>
    /// Removes by the element's name, and only when BaseIndexOf finds the element.
    /// </summary>
    public void RemoveElement(SectionConfigElement Element)         { if (BaseIndexOf(Element) >= 0) BaseRemove(Element.GetName()); }
    public void RemoveAtIndex(int index)                            { BaseRemoveAt(index); }
    public void RemoveByKey(string Name)                            { BaseRemove(Name); }
    public void ClearElements()                                     { BaseClear(); }
    public ConfigElementCollection2 CloneCollection()
    {
        ConfigElementCollection2 value = CreateCollection();
        foreach (SectionConfigElement Element in this) {
            value.AddElement(Element.Clone());
        }
        return value;
    }
    internal sealed class DefaultElementCollection : ConfigElementCollection2 {
        public DefaultElementCollection() : base(defaultDescriptor) { }
        static readonly ConfigPropertyInfo defaultDescriptor = new ConfigPropertyInfo(WebAlvetor.IG.ConfigSection.primaryProperty, @"/i/Preset/c", @"/r/Name/c", @"/c/IG.Settings.IgGlue.Instruction/e");
        protected override ConfigElementCollection2 CreateCollection() { return new DefaultElementCollection(); }
    }
    internal sealed class SecondaryElementCollection : ConfigElementCollection2 {
        public SecondaryElementCollection() : base(secondaryDescriptor) { }
        static readonly ConfigPropertyInfo secondaryDescriptor = new ConfigPropertyInfo(WebAlvetor.IG.ConfigSection.secondaryProperty, @"/c/IG.Settings.IgGlue.Instruction/e", @"/r/Name/c", @"/i/Preset/c");
        protected override ConfigElementCollection2 CreateCollection() { return new SecondaryElementCollection(); }
    }
}

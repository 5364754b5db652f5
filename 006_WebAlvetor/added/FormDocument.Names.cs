internal sealed partial class FormDocument
{
    public string aeka(IndirectObject obj, string key, string name) { return AddCatalogEntry(obj, key, name); }
    internal AppearanceStream CreateOnAppearance() { return GetOnAppearance(); }
    internal AppearanceStream CreateOffAppearance() { return GetOffAppearance(); }
    internal AppearanceStream GetPrimaryStream() { return GetOnAppearance(); }
    internal AppearanceStream GetSecondaryStream() { return GetOffAppearance(); }
    // Update() prunes the form's fields before a document's pages are imported.
    public void Update() { PruneFields(); }
    // SharedAction: the on-state name, which PageLayerFactory hands to its widget as the normal caption.
    internal string SharedAction { get { return OnStateName; } }
}

// Restored for the build: FormDocument members under the names other code calls them by: aeka(obj, key, name) =
// AddCatalogEntry (ie.cs reads the returned name for `<key -42072043>`, the key FormDocument itself adds fonts under
// with AddCatalogEntry); CreateOnAppearance/CreateOffAppearance (DictionaryElementHolder stores them under the on
// name and the off name <-42028752>) = GetOnAppearance/GetOffAppearance; GetPrimaryStream/GetSecondaryStream
// (PageLayerFactory stores them under <-42028786> and the same off name <-42028752>) = the same on/off appearances.
internal sealed partial class FormDocument
{
    public string aeka(IndirectObject obj, string key, string name) { return AddCatalogEntry(obj, key, name); }
    internal AppearanceStream CreateOnAppearance() { return GetOnAppearance(); }
    internal AppearanceStream CreateOffAppearance() { return GetOffAppearance(); }
    internal AppearanceStream GetPrimaryStream() { return GetOnAppearance(); }
    internal AppearanceStream GetSecondaryStream() { return GetOffAppearance(); }
    // Update() (ReadOptions, before a document's pages are imported: fields updated, then the page's form annotations
    // removed) is the older copy's Form.Stamp() in the same statement (030 ABCpdf8 XReadOptions: GetInfo(root, ...)
    // to make appearances, each field stamped, cache cleared). **Judgement**: PruneFields, the one member of that
    // shape here (GetInfo on the root catalog with a hidden key, a walk over Fields, cache cleared; no field Stamp is
    // left in this copy, and the caller deletes the annotations that the older copy stamped); alternatives
    // ResetCaches (= the older Refresh, cache only) and DoNothing.
    public void Update() { PruneFields(); }
    // SharedAction: PageLayerFactory hands it to its widget's appearance characteristics as SetTarget(string), the normal
    // caption (igjudge13: ActionElement.SetTarget = SetNormalCaption, the state-button glyph). **Judgement**: OnStateName,
    // FormDocument's one form-wide text of that kind: EnsureStateAppearances draws it into the on appearance
    // (string.Format(<-42029030>, OnStateName)) and another text into the off one, and PageLayerFactory registers exactly
    // those on/off appearances (GetPrimaryStream/GetSecondaryStream); alternative: none found (no other string member).
    internal string SharedAction { get { return OnStateName; } }
}

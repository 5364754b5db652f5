/// <summary>
/// Groups child nodes of which at most one is drawn. Apply walks the children in order and renders
/// only the first one whose feature, extension and language lists all pass IsApplicable, like a
/// switch. Attributes declared on the section are pushed onto the owner's scope while its own
/// attributes and children are read. The resulting map is reapplied around parsing and drawing, so
/// descendants see those attributes only inside this section. Each push is paired with a pop, or
/// with a reset during parsing, in the same method, which keeps the shared scope balanced.
/// </summary>
internal sealed class CultureFilteredSection
    : CompositeNode {
    readonly static string[] supportedFeatures;
    readonly static string[] supportedExtensions;
    XmlAttributeMap scopedAttributes;


    public CultureFilteredSection(ElementBase2 element)
        : base(element, new CompositeNode.CompositeState()) {
        ReadAttributes(); }


    public override void ReadAttributes() {
        // Pushing before the base read lets the children read here inherit this section's
        // attributes, and the returned map is kept for ParseChildren and Apply.
        scopedAttributes = Owner.GetScope().PushAttributes(Attributes);
        base.ReadAttributes();
        // Registers the section and its children with the owner under a fixed key before the scope
        // is popped.
        Owner.Register(StringTable.Get(1990285091), this, children);
        Owner.GetScope().PopAttributes(); }


    protected override void ParseChildren(ParseContext2 context, ElementBase2.Cursor cursor) {
        // The map is registered, and the context reset afterwards, only when attributes were
        // scoped, so a section without attributes leaves the parse context untouched.
        if (scopedAttributes != null) {
            context.Register(scopedAttributes); }

        ParseChildren(context, cursor, false);
        if (scopedAttributes != null) {
            context.Reset(); } }

    public override void SetTarget(ElementBase2.Cursor cursor) {
        // Restores the cursor state; Apply calls this after drawing whenever Advance returned a
        // cursor.
        RestoreState(cursor, false); }


    static CultureFilteredSection() {
        supportedFeatures = new string[]{ StringTable.Get(1990286440), StringTable.Get(1990286502), StringTable.Get(1990286555), StringTable.Get(1990284059), StringTable.Get(1990284127), StringTable.Get(1990284199), StringTable.Get(1990284272), StringTable.Get(1990283816), StringTable.Get(1990283872), StringTable.Get(1990283935), StringTable.Get(1990283992), StringTable.Get(1990283547), StringTable.Get(1990283623), StringTable.Get(1990283674), StringTable.Get(1990283743), StringTable.Get(1990283288), StringTable.Get(1990283381), StringTable.Get(1990283436), StringTable.Get(1990283491)};
        supportedExtensions = new string[0]; }
    /// <summary>
    /// A null id, title or caption adds no restriction. Every comma-separated id entry must be in
    /// supportedFeatures, and every title entry must be in supportedExtensions. The caption passes
    /// when it lists the current culture's two-letter language: for example, caption "de,fr" under
    /// culture fr-FR matches "fr". Matching is exact and case-sensitive, with no trimming around
    /// the commas.
    /// </summary>
    bool IsApplicable(ElementBase2 element) {
        int featureIndex, extensionIndex, languageIndex;
        if (element.GetId() != null) {
            string[] features;
            features = element.GetId().Split(',');
            for (featureIndex = 0; featureIndex < features.Length; featureIndex++) {
                if (System.Array.IndexOf(supportedFeatures, features[featureIndex]) == -1) {
                    return false; } } }

        if (element.GetTitle() != null) {
            string[] extensions;
            extensions = element.GetTitle().Split(',');
            for (extensionIndex = 0; extensionIndex < extensions.Length; extensionIndex++) {
                if (extensions.Length != 0 && System.Array.IndexOf(supportedExtensions, extensions[extensionIndex]) == -1) {
                    return false; } } }

        if (element.GetCaption() != null) {
            string[] languages;
            languages = element.GetCaption().Split(',');
            bool matched;
            matched = false;
            string language;
            language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            for (languageIndex = 0; languageIndex < languages.Length; languageIndex++) {
                if (System.Array.IndexOf(languages, language) >= 0) {
                    matched = true;
                    break; } }

            if (!matched) {
                return false; } }

        return true; }


    public override sealed void Apply(ContentStreamWriter writer, PageState page, DrawArgs args) {
        // Attributes are applied to the draw arguments only when both exist, and they are popped
        // under the same condition at the end.
        if (args != null && scopedAttributes != null) {
            args.ApplyAttributes(scopedAttributes); }

        ElementBase2.Cursor cursor;
        cursor = args == null ? null: Advance(args);
        // The chosen child is drawn between ClosePath and CloseAndStroke, with the section's
        // transform applied first; if no child applies, only this bracket is written.
        writer.ClosePath();
        if (TransformMatrix != null) {
            writer.Transform(TransformMatrix); }

        int i;
        for (i = 0; i <  children.Count; i++) {
            ElementBase2 child;
            child = children[i];
            // The break stops at the first applicable child, so the order of the children list
            // sets precedence.
            if (IsApplicable(child)) {
                child.Apply(writer, page, args);
                break; } }

        writer.CloseAndStroke();
        if (cursor != null) {
            SetTarget(cursor); }

        if (args != null && scopedAttributes != null) {
            args.PopAttributes(); } } }

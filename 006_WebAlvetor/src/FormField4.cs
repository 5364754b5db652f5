/*
 * A typed element node with four optional integer entries, whose keys are resolved through
 * ManifestStrings. GetKeyKind reports the kind of each entry, and two of those kinds depend on the
 * stored value. Accept walks the entries for a ContentVisitor and forwards values outside the
 * accepted sets through ProcessOperator. The constructors either initialize from an atom or
 * indirect object, throwing when Initialize fails, or attach to another element's document.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

    internal sealed class FormField4 : ElementNode4
    {
        public FormField4() { }
        public FormField4(Atom atom, IndirectObject obj) : this()
        {
            if (!Initialize(atom, obj))
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
            }
        }
        public FormField4(IndirectObject obj) : this()
        {
            if (!Initialize(obj))
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
            }
        }
        /// <summary>
        /// Own and Share set atom ownership explicitly, and Default leaves it unchanged. element
        /// must not be null, because its document is read through the null-forgiving operator.
        /// </summary>
        public FormField4(Element? element, CreateMode mode = CreateMode.Default) : this()
        {
            if (mode == CreateMode.Own)
            {
                this.SetOwnsAtom(true);
            }
            if (mode == CreateMode.Share)
            {
                this.SetOwnsAtom(false);
            }
			AttachDocument(element!.GetDocument());
        }

        /// <summary>
        /// A kind reported by the base class takes precedence; only keys it leaves as None are
        /// classified here. A missing value counts as 0. So alignment is Integer when absent or at
        /// most 4, and 5 gives Unrecognized. Layout flags are Integer below 16, and 16 gives
        /// Unsupported.
        /// </summary>
        public override ElementFlags GetKeyKind(string key)
        {
            ElementFlags kind = base.GetKeyKind(key);
            if (kind != ElementFlags.None) { return kind; }
            if (key == ManifestStrings.ResolveString(-42024860))
            {
                kind = ElementFlags.Integer;
            }
            else if (key == ManifestStrings.ResolveString(-42072760))
            {
                kind = GetAlignment().GetValueOrDefault() <= 4 ? ElementFlags.Integer : ElementFlags.Unrecognized;
            }
            else if (key == ManifestStrings.ResolveString(-42065582))
            {
                kind = GetLayoutFlags().GetValueOrDefault() < 16 ? ElementFlags.Integer : ElementFlags.Unsupported;
            }
            else if (key == ManifestStrings.ResolveString(-42072300))
            {
                kind = ElementFlags.Integer;
            }
            return kind;
        }
        /// <summary>
        /// If BeginElement returns false the entries are skipped, but the return still runs the
        /// finally block, so the visitor is cleared and EndElement is called in every case.
        /// Exceptions go to ReportError and are not rethrown.
        /// </summary>
        public override void Accept(ContentVisitor visitor)
        {
            try
            {
                if (!visitor.BeginElement(this)) { return; }
                base.Accept(visitor);
                SetVisitor(visitor);
                visitor.BeginKey(ManifestStrings.ResolveString(-42024860));
                int value;
                int? flags = GetFlags();
                // Flags other than 1, 2 and 10 through 15 are forwarded; a missing value is
                // skipped.
                if (flags != null) { value = (int)flags; if (value != 1 && value != 2 && value != 10 && value != 11 && value != 12 && value != 13 && value != 14 && value != 15) { visitor.ProcessOperator(flags.ToString()); } }
                visitor.BeginKey(ManifestStrings.ResolveString(-42072760));
                GetAlignment();
                visitor.BeginKey(ManifestStrings.ResolveString(-42065582));
                int? layoutFlags = GetLayoutFlags();
                if (layoutFlags != null)
                {
                    value = (int)layoutFlags;
                    // Layout flags outside 1, 2, 4, 8 and 16 are forwarded. Valid ones are also
                    // forwarded when flags is missing or at most 1, so 4 is forwarded with flags 1
                    // but not with flags 12.
                    if (value != 1 && value != 2 && value != 4 && value != 8 && value != 16)
                    {
                        visitor.ProcessOperator(layoutFlags.ToString());
                    }
                    else if (flags.GetValueOrDefault() <= 1)
                    {
                        visitor.ProcessOperator(layoutFlags.ToString());
                    }
                }
                visitor.BeginKey(ManifestStrings.ResolveString(-42072300));
                int? maxLength = GetMaxLength();
                // A lifted comparison with null is false, so only a maximum length that is present
                // and negative is forwarded.
                if (maxLength < 0) { visitor.ProcessOperator(maxLength.ToString()); }
            }
            catch (Exception error)
            {
                visitor.ReportError(this, error);
            }
            finally
            {
                SetVisitor(null!);
                visitor.EndElement(this);
            }
            return;
        }
        public int? GetFlags() { return GetIntValue(ManifestStrings.ResolveString(-42024860)); }
        public void SetFlags(int? value) { SetIntValue(ManifestStrings.ResolveString(-42024860), value); }
        public int? GetAlignment() { return GetIntValue(ManifestStrings.ResolveString(-42072760)); }
        public void SetAlignment(int? value) { SetIntValue(ManifestStrings.ResolveString(-42072760), value); }
        public int? GetLayoutFlags() { return GetIntValue(ManifestStrings.ResolveString(-42065582)); }
        public void SetLayoutFlags(int? value) { SetIntValue(ManifestStrings.ResolveString(-42065582), value); }
        public int? GetMaxLength() { return GetIntValue(ManifestStrings.ResolveString(-42072300)); }
        public void SetMaxLength(int? value) { SetIntValue(ManifestStrings.ResolveString(-42072300), value); }
		public override void ResetElements() { base.ResetElements(); }
	}

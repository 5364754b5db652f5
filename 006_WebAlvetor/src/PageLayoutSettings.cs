/*
 * Wraps a dictionary-backed element holding four name values under four keys, with a getter and
 * setter for each. Constructors bind to an atom or indirect object, throwing when binding fails,
 * or attach to another element's document. Accept visits the four keys in a fixed order and sends
 * BeginBlock only for a missing first value; ResetElements adds nothing to the base reset.
 */
#pragma warning disable IDE1006, IDE0090, IDE0150, IDE0220, IDE0060, IDE0079, SX0403, CS0109, CA2211, CA1822, CA1805, CA1416, CA5390, CA5379, CA1512, CA1065, CS0028, SX0508

#pragma warning disable IDE0079, CS1591, IDE0130, CS0108
#nullable enable

internal sealed class PageLayoutSettings : WebAlvetor.IG.Elements.Element
    {
        public PageLayoutSettings()
        {
        }

        /// <summary>
        /// Throws ArgumentException when Initialize fails, for example when the atom is not a
        /// DictAtom.
        /// </summary>
        public PageLayoutSettings(WebAlvetor.IG.Atoms.Atom atom, IndirectObject obj) : this()
        {
            if (!Initialize(atom, obj))
            {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
            }
        }

        public PageLayoutSettings(IndirectObject obj) : this()
        {
            if (!Initialize(obj))
            {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
            }
        }

        /// <summary>
        /// Mode 1 turns atom ownership on and mode 2 turns it off; the default 0 leaves it
        /// untouched. element must be non-null because its document is read.
        /// </summary>
        public PageLayoutSettings(WebAlvetor.IG.Elements.Element element, CreateMode mode = 0) : this()
        {
            if (mode == (CreateMode)1)
            {
                SetOwnsAtom(true);
            }

            if (mode == (CreateMode)2)
            {
                SetOwnsAtom(false);
            }

            AttachDocument(element.GetDocument());
        }

        /// <summary>
        /// Requires both a successful base binding and a DictAtom; the second check runs only after
        /// the first succeeds.
        /// </summary>
        public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject obj)
        {
            return base.Initialize(atom, obj) && GetAtom() is DictAtom;
        }

        /// <summary>
        /// Adds only the first of the four keys to the base key list.
        /// </summary>
        internal override void CollectKeys(System.Collections.Generic.List<string> keys)
        {
            base.CollectKeys(keys);
            keys.AddRange([ManifestStrings.ResolveString(-42070790)]);
        }

        /// <summary>
        /// Base kinds win; the four keys read by Accept otherwise get kind 1, and other keys keep
        /// 0.
        /// </summary>
        public override ElementFlags GetKeyKind(string key)
        {
            ElementFlags kind = base.GetKeyKind(key);
            if (kind != 0)
            {
                return kind;
            }

            if (key == ManifestStrings.ResolveString(-42070790)
                || key == ManifestStrings.ResolveString(-42071005)
                || key == ManifestStrings.ResolveString(-42070639)
                || key == ManifestStrings.ResolveString(-42071027))
            {
                kind = (ElementFlags)1;
            }

            return kind;
        }

        /// <summary>
        /// EndElement runs in the finally even when BeginElement returns false, and exceptions go
        /// to ReportError instead of propagating.
        /// </summary>
        public override void Accept(ContentVisitor visitor)
        {
            try
            {
                if (!visitor.BeginElement(this))
                {
                    return;
                }

                base.Accept(visitor);
                SetVisitor(visitor);
                visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
                // BeginBlock is sent only when the first key has no name value.
                if (GetCode() == null)
                {
                    visitor.BeginBlock();
                }

                visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
                GetPrefix();
                visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
                GetSuffix();
                visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
                GetName6();
            }
            catch (System.Exception ex)
            {
                visitor.ReportError(this, ex);
            }
            finally
            {
                SetVisitor(null);
                visitor.EndElement(this);
            }
        }

        public string GetCode()
        {
            return GetNameValue(ManifestStrings.ResolveString(-42070790));
        }

        public void SetCode(string value)
        {
            SetNameValue(ManifestStrings.ResolveString(-42070790), value);
        }

        public string GetPrefix()
        {
            return GetNameValue(ManifestStrings.ResolveString(-42071005));
        }

        public void SetPrefix(string value)
        {
            SetNameValue(ManifestStrings.ResolveString(-42071005), value);
        }

        public string GetSuffix()
        {
            return GetNameValue(ManifestStrings.ResolveString(-42070639));
        }

        public void SetSuffix(string value)
        {
            SetNameValue(ManifestStrings.ResolveString(-42070639), value);
        }

        /// <summary>
        /// Reads the key that SetName writes; the two methods have different names but share one
        /// key.
        /// </summary>
        public string GetName6()
        {
            return GetNameValue(ManifestStrings.ResolveString(-42071027));
        }

        public void SetName(string value)
        {
            SetNameValue(ManifestStrings.ResolveString(-42071027), value);
        }

        public override void ResetElements()
        {
            base.ResetElements();
        }
    }
#nullable restore
#pragma warning restore CS1591, IDE0130, CS0108

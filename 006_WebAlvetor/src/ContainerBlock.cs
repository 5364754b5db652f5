/*
 * Wraps a dictionary-backed element that carries a nullable spacing number under one key and an
 * array of ImageOverlayElement children under another. The constructors either bind to an existing
 * atom or indirect object, throwing when that binding fails, or attach to another element's
 * document. Accept walks the visitor through the element's keys in a fixed order, then through
 * each non-null child, and clears the visitor links it set before EndElement runs.
 */
#pragma warning disable IDE1006, IDE0090, IDE0150, IDE0220, IDE0060, IDE0079, SX0403, CS0109, CA2211, CA1822, CA1805, CA1416, CA5390, CA5379, CA1512, CA1065, CS0028, SX0508

#pragma warning disable IDE0079, CS1591, IDE0130, CS0108
#nullable enable

internal sealed partial class ContainerBlock : WebAlvetor.IG.Elements.Element
    {
        /// <summary>
        /// Cached child array; ResetElements sets it back to null, and Accept points its visitor at
        /// the current visitor while children are visited.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.ArrayElement<ImageOverlayElement> Children;

        public ContainerBlock()
        {
        }

        /// <summary>
        /// Binds to the given atom and indirect object; if Initialize rejects them, for instance
        /// when the atom is not a DictAtom, the constructor throws ArgumentException instead of
        /// leaving an unbound element.
        /// </summary>
        public ContainerBlock(WebAlvetor.IG.Atoms.Atom atom, IndirectObject obj) : this()
        {
            if (!Initialize(atom, obj))
            {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
            }
        }

        public ContainerBlock(IndirectObject obj) : this()
        {
            if (!Initialize(obj))
            {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
            }
        }

        /// <summary>
        /// Mode 1 marks the atom as owned and mode 2 as not owned; mode 0, the default, leaves
        /// ownership as the base sets it. element must not be null, since its document is read to
        /// attach this one.
        /// </summary>
        public ContainerBlock(WebAlvetor.IG.Elements.Element element, CreateMode mode = 0) : this()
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
        /// Succeeds only when the base binding succeeds and the bound atom is a DictAtom; the
        /// &amp;&amp; keeps GetAtom from being checked after a failed base call.
        /// </summary>
        public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject obj)
        {
            return base.Initialize(atom, obj) && GetAtom() is DictAtom;
        }

        /// <summary>
        /// Adds one key after the base keys; the second key handled in GetKeyKind is not added
        /// here.
        /// </summary>
        internal override void CollectKeys(System.Collections.Generic.List<string> keys)
        {
            base.CollectKeys(keys);
            keys.AddRange([ManifestStrings.ResolveString(-42073366)]);
        }

        /// <summary>
        /// A non-zero result from the base wins; otherwise both keys read by Accept get kind 1 and
        /// any other key keeps 0.
        /// </summary>
        public override ElementFlags GetKeyKind(string key)
        {
            ElementFlags kind = base.GetKeyKind(key);
            if (kind != 0)
            {
                return kind;
            }

            if (key == ManifestStrings.ResolveString(-42073366) || key == ManifestStrings.ResolveString(-42070798))
            {
                kind = (ElementFlags)1;
            }

            return kind;
        }

        /// <summary>
        /// Because the early return sits inside the try, the finally still runs, so EndElement is
        /// called even when BeginElement declines the element; any exception thrown while visiting
        /// is handed to ReportError rather than rethrown.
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
                visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
                // BeginBlock is sent only when no spacing value is stored.
                if (GetSpacing() == null)
                {
                    visitor.BeginBlock();
                }

                visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
                // Children are visited in index order with the count taken once before the loop;
                // null entries are skipped.
                WebAlvetor.IG.Elements.ArrayElement<ImageOverlayElement> items = GetChildren();
                if (items != null)
                {
                    int count = items.Count;
                    try
                    {
                        Children.SetVisitor(GetVisitor());
                        for (int index = 0; index < count; index++)
                        {
                            ImageOverlayElement item = items[index];
                            if (item != null)
                            {
                                item.Accept(visitor);
                            }
                        }
                    }
                    finally
                    {
                        // Clears the array's visitor even if a child throws, before the outer
                        // catch reports the error.
                        Children.SetVisitor(null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                visitor.ReportError(this, ex);
            }
            finally
            {
                // Clears this element's visitor before EndElement, whether the visit completed,
                // returned early or failed.
                SetVisitor(null);
                visitor.EndElement(this);
            }
        }

        /// <summary>
        /// Returns null when the key holds no number, which is the case Accept signals with
        /// BeginBlock.
        /// </summary>
        public System.Nullable<double> GetSpacing()
        {
            return GetDoubleValue(ManifestStrings.ResolveString(-42073366));
        }

        public void SetSpacing(System.Nullable<double> value)
        {
            SetDoubleValue(ManifestStrings.ResolveString(-42073366), value);
        }

        /// <summary>
        /// Drops the cached child array after the base reset.
        /// </summary>
        public override void ResetElements()
        {
            base.ResetElements();
            Children = null;
        }
    }
#nullable restore
#pragma warning restore CS1591, IDE0130, CS0108

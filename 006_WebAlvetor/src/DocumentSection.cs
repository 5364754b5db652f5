/*
 * Extends LabelElement3 with five cached string-name arrays plus label, caption and visibility
 * values. GetKeyKind classifies keys, choosing between kinds 64 and 32 for two of them according
 * to whether certain names appear in the filter or sort list. Accept walks a visitor through the
 * keys in a fixed order, sending each stored name to ProcessOperator unless it is null or matches
 * one of that key's listed defaults, and ResetElements drops the five cached arrays.
 */
#pragma warning disable IDE1006, IDE0090, IDE0150, IDE0220, IDE0060, IDE0079, SX0403, CS0109, CA2211, CA1822, CA1805, CA1416, CA5390, CA5379, CA1512, CA1065, CS0028, SX0508

#pragma warning disable IDE0079, CS1591, IDE0130, CS0108
#nullable enable

internal sealed partial class DocumentSection : LabelElement3
    {
        /// <summary>
        /// Cached name arrays: each is handed to VisitNames as the holder whose visitor is set
        /// during that list's walk, and ResetElements sets all five back to null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.AtomicArrayElement<string> GroupNames;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.AtomicArrayElement<string> FilterNames;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.AtomicArrayElement<string> SortNames;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.AtomicArrayElement<string> ColumnNames;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.AtomicArrayElement<string> KeyNames;

        public DocumentSection()
        {
        }

        /// <summary>
        /// Throws ArgumentException when Initialize rejects the atom and indirect object, so no
        /// unbound instance is returned.
        /// </summary>
        public DocumentSection(WebAlvetor.IG.Atoms.Atom atom, IndirectObject obj) : this()
        {
            if (!Initialize(atom, obj))
            {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
            }
        }

        public DocumentSection(IndirectObject obj) : this()
        {
            if (!Initialize(obj))
            {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
            }
        }

        /// <summary>
        /// Mode 1 sets the atom as owned and mode 2 as not owned; other modes leave ownership
        /// alone. element must be non-null because its document is read.
        /// </summary>
        public DocumentSection(WebAlvetor.IG.Elements.Element element, CreateMode mode = 0) : this()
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
        /// Base kinds take priority; keys the base leaves at 0 are classified here, and a key
        /// matching none of the branches keeps 0.
        /// </summary>
        public override ElementFlags GetKeyKind(string key)
        {
            ElementFlags kind = base.GetKeyKind(key);
            if (kind != 0)
            {
                return kind;
            }

            // A null key returns the base result before any string comparison runs.
            if (key == null)
            {
                return kind;
            }

            if (key == ManifestStrings.ResolveString(-42024203))
            {
                // Kind 64 when the filter list contains either of two specific names, else 32; a
                // missing filter list counts as containing neither, so the result is 32, and a
                // list holding only some third name also yields 32.
                kind = ContainsAny(GetFilterNames(), -42026483, -42026466) ? (ElementFlags)64 : (ElementFlags)32;
            }
            else if (key == ManifestStrings.ResolveString(-42022410))
            {
                kind = ContainsAny(GetSortNames(), -42026388, -42026483) ? (ElementFlags)64 : (ElementFlags)32;
            }
            else if (key == "P" || key == ManifestStrings.ResolveString(-42023050))
            {
                // These two keys are kind 64 with no list check.
                kind = (ElementFlags)64;
            }
            else if (key == "V"
                || key == ManifestStrings.ResolveString(-42045466)
                || key == ManifestStrings.ResolveString(-42031660)
                || key == ManifestStrings.ResolveString(-42026457)
                || key == ManifestStrings.ResolveString(-42026435))
            {
                // The remaining listed keys, including "V", get kind 1.
                kind = (ElementFlags)1;
            }

            return kind;
        }

        /// <summary>
        /// EndElement runs from the finally even when BeginElement returns false, and exceptions
        /// from any step go to ReportError instead of propagating.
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
                visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
                string label = GetLabel();
                // The label reaches ProcessOperator only when it is non-null and differs from one
                // specific resolved value; the caption below follows the same pattern against a
                // different value.
                if (label != ManifestStrings.ResolveString(-42010819) && label != null)
                {
                    visitor.ProcessOperator(label);
                }

                visitor.BeginKey(ManifestStrings.ResolveString(-42031660));
                VisitNames(visitor, GetGroupNames(), GroupNames, -42026377);
                visitor.BeginKey(ManifestStrings.ResolveString(-42026457));
                GetLabel2();
                visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
                string caption = GetCaption();
                if (caption != ManifestStrings.ResolveString(-42026426) && caption != null)
                {
                    visitor.ProcessOperator(caption);
                }

                visitor.BeginKey(ManifestStrings.ResolveString(-42024203));
                // Filter names are compared against eight default names and sort names against
                // ten; only names outside those sets are forwarded.
                VisitNames(visitor, GetFilterNames(), FilterNames, -42026404, -42057224, -42026327, -42026310, -42020795, -42026483, -42026313, -42026466);
                visitor.BeginKey(ManifestStrings.ResolveString(-42022410));
                VisitNames(visitor, GetSortNames(), SortNames, -42048576, -42026366, -42057224, -42026344, -42026310, -42020795, -42026483, -42026347, -42026388, -42026244);
                visitor.BeginKey(ManifestStrings.ResolveString(-42026435));
                VisitNames(visitor, GetColumnNames(), ColumnNames, -42026327);
                visitor.BeginKey(ManifestStrings.ResolveString(-42023050));
                VisitNames(visitor, GetKeyNames(), KeyNames, -42026304);
                visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
                GetVisible();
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

        /// <summary>
        /// Sends each non-null name that is not among the given defaults to ProcessOperator, in
        /// list order. A null list returns at once without touching holder. For example, with the
        /// defaults resolving to a single name A and the list [A, null, B], only B is forwarded.
        /// </summary>
        private void VisitNames(ContentVisitor visitor, System.Collections.Generic.IList<string>? names, WebAlvetor.IG.Elements.AtomicArrayElement<string> holder, params int[] defaults)
        {
            if (names == null)
            {
                return;
            }

            int count = names.Count;
            try
            {
                // The holder's visitor is set for the walk and cleared in finally, so it is reset
                // even if ProcessOperator throws.
                holder.SetVisitor(GetVisitor());
                for (int index = 0; index < count; index++)
                {
                    string name = names[index];
                    if (name != null && !IsOneOf(name, defaults))
                    {
                        visitor.ProcessOperator(name);
                    }
                }
            }
            finally
            {
                holder.SetVisitor(null);
            }
        }

        /// <summary>
        /// True as soon as any element of values equals any resolved id; a null list and an empty
        /// list both give false.
        /// </summary>
        private static bool ContainsAny(System.Collections.Generic.IList<string>? values, params int[] ids)
        {
            if (values == null)
            {
                return false;
            }

            int count = values.Count;
            for (int index = 0; index < count; index++)
            {
                if (IsOneOf(values[index], ids))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves each id in turn and compares with string equality; an empty id list gives
        /// false.
        /// </summary>
        private static bool IsOneOf(string value, params int[] ids)
        {
            foreach (int id in ids)
            {
                if (value == ManifestStrings.ResolveString(id))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Label2 is stored through the name-value accessors and the caption through the
        /// string-value accessors, under the same keys Accept visits for them.
        /// </summary>
        public string GetLabel2()
        {
            return GetNameValue(ManifestStrings.ResolveString(-42026457));
        }

        public void SetLabel2(string value)
        {
            SetNameValue(ManifestStrings.ResolveString(-42026457), value);
        }

        public string GetCaption()
        {
            return GetStringValue(ManifestStrings.ResolveString(-42073366));
        }

        public void SetCaption(string value)
        {
            SetStringValue(ManifestStrings.ResolveString(-42073366), value);
        }

        /// <summary>
        /// Returns null when no boolean is stored under the key.
        /// </summary>
        public System.Nullable<bool> GetVisible()
        {
            return GetBoolValue(ManifestStrings.ResolveString(-42071027));
        }

        public void SetVisible(System.Nullable<bool> value)
        {
            SetBoolValue(ManifestStrings.ResolveString(-42071027), value);
        }

        /// <summary>
        /// Clears all five cached name arrays after the base reset.
        /// </summary>
        public override void ResetElements()
        {
            base.ResetElements();
            GroupNames = null;
            FilterNames = null;
            SortNames = null;
            ColumnNames = null;
            KeyNames = null;
        }
    }
#nullable restore
#pragma warning restore CS1591, IDE0130, CS0108

internal sealed partial class ArrayStyleElement : WebAlvetor.IG.Elements.Element
{
        /// <summary>
        /// Children has its writer set only while Write emits the item list, and the finally block
        /// of that step clears it again. Reset sets the field back to null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Children;
        /// <summary>
        /// Parent is cleared by Reset together with Children.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebAlvetor.IG.Elements.Element Parent;

        private static class DefaultsHolder
        {
            public static WebAlvetor.IG.Elements.Element.ElementDefault Defaults;
        }

        /// <summary>
        /// Each other constructor chains to this parameterless one before it runs its own check or
        /// initialization.
        /// </summary>
        public ArrayStyleElement()
        {
        }

        public ArrayStyleElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
{
            // Construction fails with ArgumentException when the owner check rejects the atom and
            // context, so no instance comes back for an unsuitable owner.
            if (!IsValidOwner(atom, context))
                throw new System.ArgumentException(StringTable.Get(1990498551));
        }

        public ArrayStyleElement(ParseContext context) : this()
{
            if (!IsValidOwner(context))
                throw new System.ArgumentException(StringTable.Get(1990500139));
        }

        public ArrayStyleElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
{
            // The enabled state is applied before initialization from the source, and
            // InitMode.Default leaves it untouched. A null source throws NullReferenceException at
            // the CloneAtom call.
            if (mode == InitMode.Enabled)
                SetEnabled(true);
            if (mode == InitMode.Disabled)
                SetEnabled(false);
            // The element is filled from whatever source.CloneAtom() returns, not from the atom
            // source currently holds.
            InitFromAtom(source.CloneAtom());
        }

        public override bool IsValidOwner(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
{
            // The base owner check must pass, and this element's atom, as returned by GetAtom(),
            // must also be an AtomDictionary.
            return base.IsValidOwner(atom, context) && GetAtom() is AtomDictionary;
        }

        internal override void CollectKeys(System.Collections.Generic.List<string> keys)
{
            base.CollectKeys(keys);
            // Exactly one key is appended after the keys the base class collects, so the base keys
            // stay at the front in their order.
            keys.AddRange(new string[]{StringTable.Get(1990499613)});
        }

        public override ElementFlags GetKeyKind(string key)
{
            // Base classification wins, so any non-zero flags from the base are returned
            // unchanged. Otherwise six table keys map to ElementFlags.Known and every other key
            // returns 0. For example, an unrecognised key falls through all six comparisons and
            // yields 0.
            ElementFlags flags = base.GetKeyKind(key);
            if (flags != 0)
                return flags;
            if (key == StringTable.Get(1990524616))
                flags = ElementFlags.Known;
            else
            if (key == StringTable.Get(1990499613))
                flags = ElementFlags.Known;
            else
            if (key == StringTable.Get(1990499377))
                flags = ElementFlags.Known;
            else
            if (key == StringTable.Get(1990476859))
                flags = ElementFlags.Known;
            else
            if (key == StringTable.Get(1990499519))
                flags = ElementFlags.Known;
            else
            if (key == StringTable.Get(1990476876))
                flags = ElementFlags.Known;
            return flags;
        }

        public override void Write(ElementWriter writer)
{
            try
{
                // When Enter refuses the element, the early return still runs the finally block,
                // so SetWriter(null) and writer.Exit(this) happen even though nothing was written.
                if (!writer.Enter(this))
                    return ;
                base.Write(writer);
                SetWriter(writer);
                {
                    writer.Enter(StringTable.Get(1990524616));
                    string name = Name();
                    // The name is written only when it is non-null and differs from one particular
                    // table string; otherwise nothing follows the entered key.
                    if (!(name == StringTable.Get(1990482519)))
                    {
                        if (name != null)
                            writer.WriteValue(name);
                    }
                }
                {
                    writer.Enter(StringTable.Get(1990499613));
                    string kind = Kind();
                    // A null kind is written explicitly as null. A kind found among the fifteen
                    // table strings below is skipped, and only other kinds are written as values.
                    if (kind == null)
                    {
                        writer.WriteNull();
                    }
                    else
                    {
                        string[] knownKinds = new string[]
                        {
                            StringTable.Get(1990476885),
                            StringTable.Get(1990476957),
                            StringTable.Get(1990476976),
                            StringTable.Get(1990477013),
                            StringTable.Get(1990477041),
                            StringTable.Get(1990477091),
                            StringTable.Get(1990476889),
                            StringTable.Get(1990476918),
                            StringTable.Get(1990487351),
                            StringTable.Get(1990476931),
                            StringTable.Get(1990474497),
                            StringTable.Get(1990474527),
                            StringTable.Get(1990474549),
                            StringTable.Get(1990474560),
                            StringTable.Get(1990474579)
                        };
                        // Array.IndexOf compares strings with default equality, which is ordinal
                        // and case-sensitive, so a kind that differs from a listed string only in
                        // letter case is still written.
                        if (System.Array.IndexOf(knownKinds, kind) < 0)
                            writer.WriteValue(kind);
                    }
                }
                {
                    writer.Enter(StringTable.Get(1990499377));
                    WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> items = Items();
                    if (items != null)
                    {
                        int itemCount = items.Count;
                        try
{
                            // Children carries the element's current writer for the length of the
                            // loop, and the finally block sets it back to null even if an item's
                            // Write throws.
                            Children.SetWriter(GetWriter());
                            for (int i = 0; i < itemCount; i++)
                            {
                                WebAlvetor.IG.Elements.Element item = items[i];
                                // Null entries are skipped rather than written, so a list of three
                                // with one null writes two items.
                                if (item != null)
                                    item.Write(writer);
                            }
                        }

                        finally
{
                            Children.SetWriter(null);
                        }

                    }
                }
                writer.Enter(StringTable.Get(1990476859));
                WebAlvetor.IG.Elements.Element content = Content();
                if (content != null)
                {
                    // A content atom that is a NameAtom has its text written unless the text is
                    // null or equals one particular table string.
                    if (content.GetAtom() is NameAtom)
                    {
                        string text = ((NameAtom)content.GetAtom()).Text;
                        if (!(text == StringTable.Get(1990499386)))
                        {
                            if (text != null)
                                writer.WriteValue(text);
                        }
                    }

                    // Independently of the NameAtom test, content whose runtime type is
                    // constructed from ArrayElement<> is treated as a list, and each non-null
                    // entry writes itself.
                    if (content.GetType().IsGenericType && content.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.IG.Elements.ArrayElement<>))
                    {
                        System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element> list = (System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element>)content;
                        if (list != null)
                        {
                            for (int n = 0, listCount = list.Count; n < listCount; n++)
                            {
                                WebAlvetor.IG.Elements.Element entry = list[n];
                                if (entry != null)
                                    entry.Write(writer);
                            }
                        }
                    }
                }
                writer.Enter(StringTable.Get(1990499519));
                Width();
                writer.Enter(StringTable.Get(1990476876));
                Height();
                return ;
            }

            catch (System.Exception ex)
            {
                // Any exception from the steps above is handed to writer.ReportError and not
                // rethrown, so callers see a normal return while cleanup still runs in finally.
                writer.ReportError(this, ex);
                return ;
            }

            finally
{
                // The writer is detached from this element before writer.Exit closes it, on every
                // path including the early return and the error path.
                SetWriter(null);
                writer.Exit(this);
            }
        }

        public string Name()
{
            return (string)GetStringValue(StringTable.Get(1990524616));
        }

        public void SetName(string value)
{
            SetStringValue(StringTable.Get(1990524616), value);
        }

        public string Kind()
{
            return (string)GetStringValue(StringTable.Get(1990499613));
        }

        public void SetKind(string value)
{
            SetStringValue(StringTable.Get(1990499613), value);
        }

        public System.Nullable<double> Width()
{
            return (System.Nullable<double>)GetNumberValue(StringTable.Get(1990499519));
        }

        public void SetWidth(System.Nullable<double> value)
{
            SetNumberValue(StringTable.Get(1990499519), value);
        }

        public System.Nullable<double> Height()
{
            return (System.Nullable<double>)GetNumberValue(StringTable.Get(1990476876));
        }

        public void SetHeight(System.Nullable<double> value)
{
            SetNumberValue(StringTable.Get(1990476876), value);
        }

        public override void Reset()
{
            base.Reset();
            // After base.Reset, the cached Children and Parent references are dropped, so a reused
            // element starts with neither.
            Children = default(WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element>);
            Parent = default(WebAlvetor.IG.Elements.Element);
        }
}

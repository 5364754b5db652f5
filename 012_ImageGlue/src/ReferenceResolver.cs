/*
 * Walks a page's content and each PdfObject reached through its input references. For every
 * element it records the names used by two operators and resolves them through a ReferenceTable.
 * Resolve fills NodesById with nodes keyed by element id, and ApplyResults then writes the
 * resolved atoms into each target's root dictionary. IncludeOutputs has to be set before Resolve,
 * because a node gets an Outputs dictionary only while it is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ReferenceResolver
{
    internal Dictionary<int, ResolverNode> NodesById = new Dictionary<int, ResolverNode>();
    public bool IncludeInputs, IncludeOutputs;

    private ReferenceTable references = new ReferenceTable();

    public void Resolve(Page a)
    {
        // The visited set is shared across the whole walk, so each id is handled at most once per
        // call.
        Resolve(a, a, new HashSet<int>());
    }

    private void Resolve(Page a, ElementSource b, HashSet<int> e)
    {
        if (b == null || e.Contains(b.Id)) return;
        e.Add(b.Id);

        Page c = b as Page;
        PdfObject d = b as PdfObject;

        ResolverNode f = null;
        NodesById.TryGetValue(b.Id, out f);
        if (f == null) { f = new ResolverNode(a, b, IncludeOutputs); NodesById[b.Id] = f; }
        // A node created during another page's walk is left alone, and only its creating page
        // fills it.
        if (f.Source.Id != a.Id) return;

        AtomList g;
        byte[] h = null;
        if (c != null) h = c.GetContentBytes();
        // The first CopyBytes call, with a null buffer, yields the size, and the second fills the
        // buffer.
        if (d != null) { h = new byte[d.CopyBytes(null, 0, int.MaxValue)]; d.CopyBytes(h, 0, int.MaxValue); }
        g = AtomList.Parse(h);

        foreach (var i in NodeFinder.Find(g, new string[] { StringTable.Get(-1244056584) }))
        {
            var n = NodeFinder.GetOperand(g, i.Item2) as NameAtom;
            // Collects names only, with null placeholders, so a repeated name keeps a single
            // entry.
            if (n != null) f.Inputs[n.Value] = null;
        }

        if (f.Outputs != null)
        {
            foreach (var j in NodeFinder.Find(g, new string[] { StringTable.Get(-1244056779) }))
            {
                var n = NodeFinder.GetOperands(g, j.Item2);
                if (n != null) f.Outputs[((NameAtom)(n[0])).Value] = null;
            }
        }

        if (f.Inputs != null)
        {
            var p = new Dictionary<string, Reference>();
            foreach (var k in f.Inputs)
            {
                var l = references.Lookup(b, a, ReferenceKind.Input, k.Key);
                // A name with no matching reference aborts the walk with an exception that carries
                // the element id and the name.
                if (l == null) throw new Exception(string.Format(StringTable.Get(-1243739998), b.Id, k.Key));
                p[k.Key] = l;
            }
            f.Inputs = p;
        }
        if (f.Outputs != null)
        {
            var p = new Dictionary<string, Reference>();
            foreach (var k in f.Outputs)
            {
                var l = references.Lookup(b, a, ReferenceKind.Output, k.Key);
                if (l == null) throw new Exception(string.Format(StringTable.Get(-1243740050), b.Id, k.Key));
                p[k.Key] = l;
            }
            f.Outputs = p;
        }

        // Recursion follows only inputs whose target is a PdfObject, using the same page and
        // visited set.
        foreach (var k in f.Inputs)
        {
            if (k.Value.GetTarget() is PdfObject) Resolve(a, k.Value.GetTarget(), e);
        }
    }

    public void ApplyResults()
    {
        // Every target is loaded before any of them is edited in the second pass.
        foreach (var e in NodesById)
        {
            ElementSource.EnsureLoaded(e.Value.Target);
        }
        foreach (var e in NodesById)
        {
            var nv = e.Value;
            // If the resolved entry is not an AtomDictionary, value1 is null.
            var value1 = nv.Target.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetItem(nv.Target.RootAtom, StringTable.Get(-1244057426))) as AtomDictionary;
            if (IncludeInputs)
            {
                // Gets or creates a sub-dictionary and writes a Duplicate() of each resolved atom
                // under its name, replacing any existing entry.
                var value2 = (AtomDictionary)WebAlvetor.IG.Atoms.Atom.GetOrAddItem(value1, StringTable.Get(-1244038885), new AtomDictionary()); foreach (var v in nv.Inputs) value2[v.Key] = v.Value.GetAtom().Duplicate();
            }
            if (IncludeOutputs)
            {
                var value2 = (AtomDictionary)WebAlvetor.IG.Atoms.Atom.GetOrAddItem(value1, StringTable.Get(-1244047385), new AtomDictionary()); foreach (var v in nv.Outputs) value2[v.Key] = v.Value.GetAtom().Duplicate();
            }
        }
    }

    /// <summary>
    /// Source is the page whose walk created the node, and Target is the element that was parsed.
    /// Input and output names map to null until Resolve swaps in the references.
    /// </summary>
    internal sealed class ResolverNode
    {
        public readonly Page Source;
        public readonly ElementSource Target;

        public Dictionary<string, Reference> Inputs;
        public Dictionary<string, Reference> Outputs;

        private ResolverNode() { }

        public ResolverNode(Page a, ElementSource b, bool e)
        {
            Source = a;
            Target = b;
            Inputs = new Dictionary<string, Reference>();
            Outputs = e ? new Dictionary<string, Reference>() : null;
        }

        public string Describe()
        {
            var sb = new System.Text.StringBuilder(StringTable.Get(-1243739868));
            sb.AppendLine(StringTable.Get(-1243739947) + (Source != null ? Source.Id.ToString() : StringTable.Get(-1244057902)));
            sb.AppendLine(StringTable.Get(-1243739967) + (Target != null ? Target.Id.ToString() : StringTable.Get(-1244057902)));
            Describe(StringTable.Get(-1243739909), Inputs, sb);
            Describe(StringTable.Get(-1243627184), Outputs, sb);
            sb.AppendLine(StringTable.Get(-1244026200));
            return sb.ToString();
        }
        /// <summary>
        /// A null map writes only its heading line. Otherwise it writes each name with its atom and
        /// target id, and a placeholder text stands in for nulls.
        /// </summary>
        private void Describe(string a, Dictionary<string, Reference> b, System.Text.StringBuilder e)
        {
            if (b == null) { e.AppendLine(a + StringTable.Get(-1243739913)); return; }
            e.AppendLine(a + StringTable.Get(-1243809755));
            foreach (var d in b)
            {
                var g = d.Key == null ? StringTable.Get(-1244057902) : d.Key;
                var h = StringTable.Get(-1244057902);
                if (d.Value != null)
                {
                    var i = StringTable.Get(-1243739933) + (d.Value.GetAtom() != null ? d.Value.GetAtom().ToString() : StringTable.Get(-1244057902));
                    var j = string.Format(StringTable.Get(-1243740001), d.Value.GetTarget() != null ? (object)d.Value.GetTarget().Id : StringTable.Get(-1244057902));
                    h = StringTable.Get(-1243740032) + i + StringTable.Get(-1244063402) + j + StringTable.Get(-1243741396);
                }
                e.AppendLine(StringTable.Get(-1243739975) + g + StringTable.Get(-1243739980) + h);
            }
            e.AppendLine(StringTable.Get(-1244041795));
        }
    }
}

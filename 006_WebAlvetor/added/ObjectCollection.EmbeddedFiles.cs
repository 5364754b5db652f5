using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed partial class ObjectCollection
{
	internal EmbeddedFileTree EmbeddedFiles { get { return new EmbeddedFileTree(this); } }

	internal sealed class EmbeddedFileTree
	{
		private readonly ObjectCollection owner;

		internal EmbeddedFileTree(ObjectCollection owner) { this.owner = owner; }

		internal IDictionary<string, FileSpecification> GetEntries()
		{
			Dictionary<string, FileSpecification> entries = new Dictionary<string, FileSpecification>();
			Catalog catalog = owner.Catalog;
			if (catalog == null) return entries;
			Atom names = catalog.ResolveAtom(Atom.GetChild(catalog.Content, ManifestStrings.ResolveString(-42073897)));
			Atom tree = catalog.ResolveAtom(Atom.GetChild(names, ManifestStrings.ResolveString(-42016957)));
			AddNode(catalog, tree, entries, new HashSet<Atom>());
			return entries;
		}

		private void AddNode(Catalog catalog, Atom node, Dictionary<string, FileSpecification> entries, HashSet<Atom> seen)
		{
			if (!(node is DictAtom) || !seen.Add(node)) return;
			ArrayAtom pairs = catalog.ResolveAtom(Atom.GetChild(node, ManifestStrings.ResolveString(-42073897))) as ArrayAtom;
			if (pairs != null)
			{
				for (int i = 0; i + 1 < pairs.Count; i += 2)
				{
					StringAtom key = catalog.ResolveAtom(pairs[i]) as StringAtom;
					FileSpecification file = owner.FindObject(pairs[i + 1]) as FileSpecification;
					if (key != null && file != null) entries[key.Text] = file;
				}
			}
			ArrayAtom kids = catalog.ResolveAtom(Atom.GetChild(node, ManifestStrings.ResolveString(-42021727))) as ArrayAtom;
			if (kids != null)
			{
				for (int i = 0; i < kids.Count; i++) AddNode(catalog, catalog.ResolveAtom(kids[i]), entries, seen);
			}
		}
	}
}

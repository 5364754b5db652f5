using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

// Restored for the build: EmbeddedFiles.GetEntries() (ReadOptions.OpenPortfolioDefault: the portfolio's files by name, the
// named one opened, else the first by key) = the other copy's Catalog.GetEmbeddedFiles() (015 ReadOptions, same steps;
// the member itself is in no copy), written over the catalog's name tree as ISO 32000-1 7.7.4 / 7.9.6 lay it out: the
// catalog's Names dictionary, its EmbeddedFiles name tree, each node's Names array of (string key, file specification)
// pairs and Kids array of child nodes. Ids where 006 shows the name in that role: Names -42073897 (the catalog entry
// PageElement3 reads as the names container, and GroupElement20's pairs array), Kids -42021727 (GroupElement20's child
// nodes). EmbeddedFiles (judgement): -42016957, the names container's (ElementContainer) eighth typed entry, because its
// eleven entries follow the spec's Names-dictionary order (Dests, AP = the AppearanceStream tree, JavaScript, Pages and
// Templates = two trees of one type, IDS and URLS = two trees of one type, EmbeddedFiles, AlternatePresentations = the
// EmbeddedSlideShow tree, Renditions, …); alternative: none of another type fits.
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

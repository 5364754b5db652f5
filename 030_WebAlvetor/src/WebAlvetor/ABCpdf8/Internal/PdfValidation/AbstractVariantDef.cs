/*
 * Turns an abstract variant into a concrete object type. A required variant item definition first
 * picks which of its alternatives matches the atom, and that alternative then supplies the type.
 */
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
	//{{ Abstract Variant

	internal sealed class AbstractVariantDef: ObjectDef {
		public readonly VariantItemDef Def;
		public AbstractVariantDef(PdfVers pdfVers, PdfObjectType type, string typeName, ItemDef[] itemDefs): base(pdfVers, type, typeName) { Def=new VariantItemDef(ItemFlags.Required, itemDefs); }

		public override PdfAtomType AtomType { get { return PdfAtomType.None; } }

		public override bool Abstract { get { return true; } }

		public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
			// A new cache and an empty list are created on each call; an item reference answers
			// with its own Type, while no match or no object definition gives the abstract Type.
			ItemDef.CachedDef cachedDef=new ItemDef.CachedDef();
			ItemDef itemDef=this.Def.GetActualDef(resolver, obj, atom, parent, new List<ItemDef>(), ref cachedDef);
			if(itemDef==null) return this.Type;
			ItemRef itemRef=itemDef as ItemRef;
			if(itemRef==null) {
				if(itemDef.ObjectDef==null) return this.Type;
				return itemDef.ObjectDef.GetConcreteType(resolver, obj, atom, parent);
			}
			return itemRef.Type;
		}
	}
}

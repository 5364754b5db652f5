/*
 * Describes a PDF array whose concrete object type is picked from a name stored at a fixed
 * position in that array. The constructors copy the name-to-type pairs into a sorted list keyed by
 * PdfValidator.NameComparer, and GetConcreteType later looks up the name found at Index. If the
 * array, the name or the lookup is missing, the def's own Type is returned. NewItemDef wraps an
 * unnamed instance in an ObjectItemDef so it can be used as an item of another def.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
	sealed class AbstractArrayDef : ObjectDef {
		public AbstractArrayDef(PdfVers pdfVers, PdfObjectType type, string typeName, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
			: base(pdfVers, type, typeName) {
			this.Index = index;
			// SortedList.Add throws on a key that the comparer treats as a duplicate, so the
			// subtype names must be distinct.
			this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for(int index2 = 0; index2 < subtypes.Length; index2++) {
				this.Subtypes.Add(subtypes[index2].Key, subtypes[index2].Value);
			}
		}
		private AbstractArrayDef(PdfVers pdfVers, string typeName, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
			: base(pdfVers, typeName) {
			this.Index = index;
			this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for(int index2 = 0; index2 < subtypes.Length; index2++) {
				this.Subtypes.Add(subtypes[index2].Key, subtypes[index2].Value);
			}
		}
		public override PdfAtomType AtomType {
			get {
				return PdfAtomType.Array;
			}
		}
		public override bool Abstract {
			get {
				return true;
			}
		}
		public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
			ArrayAtom arrayAtom = atom as ArrayAtom;
			// Example: with Index 0 and Subtypes {Foo: X}, the array [/Foo 1 2] resolves its first
			// element to the name Foo and yields X. A non-array, an array of Index or fewer items,
			// or a first element that is not a name all yield Type.
			NameAtom nameAtom = (arrayAtom == null || arrayAtom.Count <= this.Index ? null : resolver.Resolve(arrayAtom[this.Index]) as NameAtom);
			if(nameAtom == null) {
				return this.Type;
			}
			PdfObjectType value;
			if(!this.Subtypes.TryGetValue(nameAtom.Text, out value)) {
				return this.Type;
			}
			return value;
		}
		public static ItemDef NewItemDef(PdfVers pdfVers, ItemFlags flags, int index, KeyValuePair<string, PdfObjectType>[] subtypes) {
			return new ObjectItemDef(new AbstractArrayDef(pdfVers, "abstract array", index, subtypes), flags);
		}
		public readonly int Index;
		public readonly SortedList<string, PdfObjectType> Subtypes;
	}
}

/*
 * Decides which concrete PDF object type an abstract dictionary stands for, so the validator can
 * pick the right definition. The base lookup reads one entry of the dictionary itself and maps a
 * name or integer through a sorted table. It has separate fallbacks for an absent entry and for
 * one that matches nothing. Three nested variants override that lookup: one pairs the dictionary's
 * position in a parent's decode-parameters entry with the matching filter, one reads the key from
 * the parent, and one first checks whether a field or its first kid looks like a widget
 * annotation. Static factories build these definitions and item definitions that wrap them.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
	//{{ Abstract Dictionary

	internal class AbstractDictDef: ObjectDef {
		/// <summary>
		/// Entry name whose value selects the subtype; the decode-parameters variant passes null
		/// and never reads it.
		/// </summary>
		public readonly string Key;
		/// <summary>
		/// Returned when the selecting entry resolves to a null or absent value; when it is None,
		/// the code falls back to Type instead.
		/// </summary>
		public readonly PdfObjectType MissingSubtype;
		/// <summary>
		/// Returned when the entry is present but matches no table key or is the wrong kind of
		/// atom; when it is None, Type is returned.
		/// </summary>
		public readonly PdfObjectType DefaultSubtype;
		/// <summary>
		/// Name-keyed table; no constructor sets both Subtypes and IntSubtypes, and GetConcreteType
		/// checks Subtypes first.
		/// </summary>
		public readonly SortedList<string,PdfObjectType> Subtypes;
		public readonly SortedList<int,PdfObjectType> IntSubtypes;
		/// <summary>
		/// Sets up no table, so only the missing and default fallbacks can pick a subtype.
		/// </summary>
		public AbstractDictDef(PdfVers pdfVers, PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, PdfObjectType defaultSubtype): base(pdfVers, type, typeName) {
			this.Key=key;
			this.MissingSubtype=missingSubtype;
			this.DefaultSubtype=defaultSubtype;
		}
		public AbstractDictDef(PdfVers pdfVers, PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, PdfObjectType defaultSubtype, KeyValuePair<string,PdfObjectType>[] subtypes): base(pdfVers, type, typeName) {
			this.Key=key;
			this.MissingSubtype=missingSubtype;
			this.DefaultSubtype=defaultSubtype;
			// Names are ordered and matched with the validator's name comparer; Add throws on a
			// duplicate key, so each subtype value may appear only once.
			this.Subtypes=new SortedList<string,PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for(int a=0; a<subtypes.Length; a++) this.Subtypes.Add(subtypes[a].Key, subtypes[a].Value);
		}
		public AbstractDictDef(PdfVers pdfVers, PdfObjectType type, string typeName, string key, KeyValuePair<int,PdfObjectType>[] subtypes): base(pdfVers, type, typeName) {
			this.Key=key;
			this.IntSubtypes=new SortedList<int,PdfObjectType>(subtypes.Length);
			for(int a=0; a<subtypes.Length; a++) this.IntSubtypes.Add(subtypes[a].Key, subtypes[a].Value);
		}
		/// <summary>
		/// Private constructors used only by NewItemDef: they pass no concrete Type and leave
		/// MissingSubtype and DefaultSubtype at their field defaults.
		/// </summary>
		private AbstractDictDef(PdfVers pdfVers, string typeName, string key, KeyValuePair<string,PdfObjectType>[] subtypes): base(pdfVers, typeName) {
			this.Key=key;
			this.Subtypes=new SortedList<string,PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for(int a=0; a<subtypes.Length; a++) this.Subtypes.Add(subtypes[a].Key, subtypes[a].Value);
		}
		private AbstractDictDef(PdfVers pdfVers, string typeName, string key, KeyValuePair<int,PdfObjectType>[] subtypes): base(pdfVers, typeName) {
			this.Key=key;
			this.IntSubtypes=new SortedList<int,PdfObjectType>(subtypes.Length);
			for(int a=0; a<subtypes.Length; a++) this.IntSubtypes.Add(subtypes[a].Key, subtypes[a].Value);
		}
		public override PdfAtomType AtomType { get { return PdfAtomType.Dictionary; } }

		public override bool Abstract { get { return true; } }

		public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
			DictAtom dictAtom=atom as DictAtom;
			// A non-dictionary atom cannot carry the selecting entry, so the abstract type itself
			// is reported.
			if(dictAtom==null) return this.Type;
			atom=resolver.Resolve(dictAtom[this.Key]);
			NameAtom nameAtom;
			PdfObjectType type;
			if(this.Subtypes!=null) {
				nameAtom=atom as NameAtom;
				// A present value of the wrong kind, such as a number where a name is expected,
				// skips to the default fallback; only a null or missing value takes
				// MissingSubtype.
				if(nameAtom==null) { if(PdfValidator.IsNull(atom)) { if(MissingSubtype!=PdfObjectType.None) return MissingSubtype; else return this.Type; } }
				else if(this.Subtypes.TryGetValue(nameAtom.Text, out type)) return type;
			}
			else if(this.IntSubtypes!=null) {
				NumAtom numAtom=atom as NumAtom;
				if(numAtom==null) { if(PdfValidator.IsNull(atom)) { if(MissingSubtype!=PdfObjectType.None) return MissingSubtype; else return this.Type; } }
				else if(this.IntSubtypes.TryGetValue(numAtom.Num, out type)) return type;
			}
			else if(MissingSubtype!=PdfObjectType.None&&PdfValidator.IsNull(atom)) return MissingSubtype;
			if(DefaultSubtype!=PdfObjectType.None) return DefaultSubtype;
			return this.Type;
		}

		/// <summary>
		/// Selects the halftone subtype from the HalftoneType number: 6 maps to Type6Halftone,
		/// while 5 matches no entry and goes to the default fallback.
		/// </summary>
		public static readonly ItemDef RequiredNonType5Halftone=NewItemDef(PdfVersDef, ItemFlags.Required, "HalftoneType", MakeType(1, PdfObjectType.Type1Halftone), MakeType(6, PdfObjectType.Type6Halftone), MakeType(10, PdfObjectType.Type10Halftone), MakeType(16, PdfObjectType.Type16Halftone));

		private static KeyValuePair<string,PdfObjectType> MakeType(string v, PdfObjectType type) { return new KeyValuePair<string,PdfObjectType>(v, type); }
		private static KeyValuePair<int,PdfObjectType> MakeType(int v, PdfObjectType type) { return new KeyValuePair<int,PdfObjectType>(v, type); }

		private sealed class DecodeParmsDictDef: AbstractDictDef {
			public readonly string[] FilterKeys;
			public readonly string[] DecodeParmsKeys;
			public DecodeParmsDictDef(PdfObjectType type, string typeName, string[] filterKeys, string[] decodeParmsKeys, KeyValuePair<string,PdfObjectType>[] subtypes): base(PdfVersDef, type, typeName, null, PdfObjectType.None, PdfObjectType.None, subtypes) {
				this.FilterKeys=filterKeys;
				this.DecodeParmsKeys=decodeParmsKeys;
			}

			/// <summary>
			/// True because the subtype is worked out from the parent dictionary, so callers must
			/// supply it.
			/// </summary>
			public override bool ReferencesParent { get { return true; } }

			public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
				DictAtom parentDictAtom=parent as DictAtom;
				if(parentDictAtom==null) return this.Type;
				if(atom is DictAtom==false) return this.Type;
				for(int a=0; a<this.FilterKeys.Length; a++) {
					Atom filter=resolver.Resolve(parentDictAtom[this.FilterKeys[a]]);
					if(!PdfValidator.IsNull(filter)) {
						for(int b=0; b<this.DecodeParmsKeys.Length; b++) {
							Atom parms=resolver.Resolve(parentDictAtom[this.DecodeParmsKeys[b]]);
							PdfObjectType found;
							if(!PdfValidator.IsNull(parms)&&GetConcreteType(resolver, atom, filter, parms, out found)) return found;
						}
						// Only the first filter key present in the parent is used; later filter
						// keys are not tried even if no DecodeParms entry contains this
						// dictionary.
						break;
					}
				}
				return this.Type;
			}

			private bool GetConcreteType(IResolver resolver, Atom atom, Atom filter, Atom parms, out PdfObjectType outType) {
				// The dictionary is the whole DecodeParms value, so it pairs with filter position
				// 0.
				if(parms.UnwrappedAtom==atom.UnwrappedAtom) { outType=this.GetConcreteType(resolver, filter, 0); return true; }
				ArrayAtom parmsArray=parms as ArrayAtom;
				if(parmsArray!=null) {
					// Finds this dictionary's index in a DecodeParms array; for example, Filter
					// [/A /B] with DecodeParms [null D] finds D at index 1, so the name /B is
					// looked up.
					for(int a=0, aLimit=parmsArray.Count; a<aLimit; a++) {
						Atom parm=resolver.Resolve(parmsArray[a]);
						if(parm!=null && parm.UnwrappedAtom==atom.UnwrappedAtom) {
							outType=this.GetConcreteType(resolver, filter, a);
							return true;
						}
					}
				}
				outType=this.Type;
				return false;
			}

			/// <summary>
			/// A single filter name serves only index 0; for an array filter, the element at the
			/// index is resolved and looked up, and any miss returns Type.
			/// </summary>
			private PdfObjectType GetConcreteType(IResolver resolver, Atom filter, int index) {
NameAtom filterName;
PdfObjectType found;
				if(index<=0 && (filterName=filter as NameAtom)!=null) {
					if(!Subtypes.TryGetValue(filterName.Text, out found)) return this.Type;
					return found;
				}
				ArrayAtom filterArray=filter as ArrayAtom;
				if(filterArray!=null && filterArray.Count>index) {
					filterName=resolver.Resolve(filterArray[index]) as NameAtom;
					if(filterName!=null && Subtypes.TryGetValue(filterName.Text, out found)) return found;
				}
				return this.Type;
			}
		}
		private sealed class TransformParamsDictDef: AbstractDictDef { 
			public TransformParamsDictDef(PdfObjectType type, string typeName, string key, KeyValuePair<string,PdfObjectType>[] subtypes): base(PdfVersDef, type, typeName, key, PdfObjectType.None, PdfObjectType.None, subtypes) { }

			public override bool ReferencesParent { get { return true; } }

			public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
NameAtom nameAtom;
PdfObjectType type;
				DictAtom parentDictAtom=parent as DictAtom;
				if(parentDictAtom==null) return this.Type;
				if(atom is DictAtom==false) return this.Type;
				// The selecting name comes from the parent dictionary, not from this one; this
				// atom only has to be a dictionary.
				nameAtom=resolver.Resolve(parentDictAtom[this.Key]) as NameAtom;
				if(nameAtom!=null && Subtypes.TryGetValue(nameAtom.Text, out type)) return type;
				return this.Type;
			}
		}
		private sealed class FieldDictDef: AbstractDictDef {
			public FieldDictDef(PdfObjectType type, string typeName, string key, PdfObjectType defaultSubtype, KeyValuePair<string,PdfObjectType>[] subtypes): base(PdfVersDef, type, typeName, key, PdfObjectType.None, defaultSubtype, subtypes) {}

			public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
NameAtom subtypeAtom;
DictAtom dictAtom;
ArrayAtom kidsArray;

				dictAtom=atom as DictAtom;
				if(dictAtom==null) return this.Type;
				// A Kids value that is not an array is treated as if there were no Kids at all.
				kidsArray=resolver.Resolve(dictAtom["Kids"]) as ArrayAtom;
				// Without kids, the dictionary itself must look like a widget annotation: either
				// Subtype Widget, or no Subtype and Type Annot; anything else yields
				// DefaultSubtype.
				if(kidsArray==null) {
					subtypeAtom=resolver.Resolve(dictAtom["Subtype"]) as NameAtom;
					if(subtypeAtom!=null) {
						if(subtypeAtom.Text!="Widget") return this.DefaultSubtype;
					}
					else {
						subtypeAtom=resolver.Resolve(dictAtom["Type"]) as NameAtom;
						if(subtypeAtom==null || subtypeAtom.Text!="Annot") return this.DefaultSubtype;
					}
				}
				else if(kidsArray.Count>0) {
					DictAtom kidDictAtom=resolver.Resolve(kidsArray[0]) as DictAtom;
					if(kidDictAtom==null) return this.DefaultSubtype;
					subtypeAtom=resolver.Resolve(kidDictAtom["Subtype"]) as NameAtom;
					if(subtypeAtom!=null) {
						if(subtypeAtom.Text!="Widget") return this.DefaultSubtype;
					}
					else {
						subtypeAtom=resolver.Resolve(kidDictAtom["Type"]) as NameAtom;
						if(subtypeAtom==null || subtypeAtom.Text!="Annot") return this.DefaultSubtype;
					}
				}
				else return this.DefaultSubtype;
				subtypeAtom=resolver.Resolve(dictAtom[this.Key]) as NameAtom;
				if(subtypeAtom==null) {
					// When the key is absent here, the resolver's inherited value is used; if that
					// is not a name either, the abstract Type is returned.
					subtypeAtom=resolver.GetInherited(this.Key) as NameAtom;
					if(subtypeAtom==null) return this.Type;
				}
				PdfObjectType found;
				if(this.Subtypes.TryGetValue(subtypeAtom.Text, out found)) return found;
				return this.Type;
			}
		}
		public static AbstractDictDef NewDecodeParmsDictDef(PdfObjectType type, string typeName, string[] filterKeys, string[] decodeParmsKeys, params KeyValuePair<string,PdfObjectType>[] subtypes) { return new DecodeParmsDictDef(type, typeName, filterKeys, decodeParmsKeys, subtypes); }
		public static AbstractDictDef NewTransformParamsDictDef(PdfObjectType type, string typeName, string key, params KeyValuePair<string,PdfObjectType>[] subtypes) { return new TransformParamsDictDef(type, typeName, key, subtypes); }
		public static AbstractDictDef NewFieldDictDef(PdfObjectType type, string typeName, string key, PdfObjectType defaultSubtype, params KeyValuePair<string,PdfObjectType>[] subtypes) { return new FieldDictDef(type, typeName, key, defaultSubtype, subtypes); }
		/// <summary>
		/// Wraps an abstract dictionary with no concrete type, named "abstract dictionary", in an
		/// item definition that carries the given flags.
		/// </summary>
		public static ItemDef NewItemDef(PdfVers pdfVers, ItemFlags flags, string key, params KeyValuePair<string,PdfObjectType>[] subtypes) { return new ObjectItemDef(new AbstractDictDef(pdfVers, "abstract dictionary", key, subtypes), flags); }
		public static ItemDef NewItemDef(PdfVers pdfVers, ItemFlags flags, string key, params KeyValuePair<int,PdfObjectType>[] subtypes) { return new ObjectItemDef(new AbstractDictDef(pdfVers, "abstract dictionary", key, subtypes), flags); }

		//}}
	}
}

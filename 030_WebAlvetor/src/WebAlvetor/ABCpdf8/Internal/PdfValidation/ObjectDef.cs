/*
 * Defines the base class for object definitions used in PDF validation, together with the null
 * definition. An ObjectDef carries a version, an object type and a type name with a capitalised
 * copy, and it reports its atom type. GetConcreteType returns the definition's own type by
 * default, which is what ends the abstract-to-concrete walks in the item definitions. The nested
 * ObjectItemDef wraps a definition as an item that returns itself from GetActualDef, and NullDef
 * exposes shared optional and required null items built that way.
 */
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
    internal abstract class ObjectDef {
        internal static PdfVers PdfVersDef {
            // Default version for definitions; a new value is built on each access.
            get { return new PdfVers(4, 0); }
        }

        protected static PdfVers PdfVers5 {
            get { return new PdfVers(5, 0); }
        }

        public readonly PdfVers PdfVersion;
        public readonly PdfObjectType Type;
        public readonly string TypeName;
        public readonly string CapTypeName;

        /// <summary>
        /// Uppercases the first character using invariant rules. If that changes nothing, s is
        /// returned as it is; otherwise the new string is swapped for its interned copy when one
        /// exists. Example: "array" becomes "Array", and an empty string is returned unchanged.
        /// </summary>
        private static string GetCapTypeName(string s) {
            if (s.Length > 0) {
                char c = char.ToUpperInvariant(s[0]);
                if (c != s[0]) {
                    s = c + s.Substring(1);
                    return string.IsInterned(s) ?? s;
                }
            }
            return s;
        }

        protected ObjectDef(PdfVers pdfVers, PdfObjectType type, string typeName) {
            PdfVersion = pdfVers;
            Type = type;
            TypeName = typeName;
            CapTypeName = GetCapTypeName(typeName);
        }

        /// <summary>
        /// Type is not assigned here and keeps the enum's default value.
        /// </summary>
        protected ObjectDef(PdfVers pdfVers, string typeName) {
            PdfVersion = pdfVers;
            TypeName = typeName;
            CapTypeName = GetCapTypeName(typeName);
        }

        /// <summary>
        /// Returning the definition's own type marks it as concrete, and the walks in the item
        /// definitions stop when this happens.
        /// </summary>
        public virtual PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent) {
            return Type;
        }

        public abstract PdfAtomType AtomType {
            get;
        }

        public virtual string ConstantValue {
            get { return null; }
        }

        public virtual bool Abstract {
            get { return false; }
        }

        public virtual bool ReferencesParent {
            get { return false; }
        }

        public bool TypeNameIsDefaultAbstract {
            get {
                // Compares references, not text, so only a TypeName that is the same string
                // instance as one of these literals counts.
                return object.ReferenceEquals(TypeName, "dictionary") ||
                    object.ReferenceEquals(TypeName, "array") ||
                    object.ReferenceEquals(TypeName, "abstract array") ||
                    object.ReferenceEquals(TypeName, "abstract dictionary");
            }
        }

        /// <summary>
        /// Lets an ObjectDef appear wherever an ItemDef is expected. It is already concrete, so
        /// GetActualDef returns it unchanged and AtomType comes from the wrapped definition.
        /// </summary>
        protected sealed class ObjectItemDef : ItemDef {
            private readonly ObjectDef _objectDef;

            public ObjectItemDef(ObjectDef def, ItemFlags flags) : base(flags, null, null) {
                _objectDef = def;
            }

            private ObjectItemDef(ObjectDef def, ItemFlags flags, Signal[] signals, Constraint[] constraints)
                : base(flags, signals, constraints) {
                _objectDef = def;
            }

            public override PdfVers PdfVersion => ObjectDef.PdfVersion;
            public override PdfObjectType Type => PdfObjectType.None;

            public override WebAlvetor.ABCpdf8.Internal.PdfValidation.ObjectDef ObjectDef => _objectDef;
            public override PdfAtomType AtomType => _objectDef.AtomType;

            public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached) {
                return this;
            }

            public override ItemDef AddSignals(params Signal[] signals) {
                return new WebAlvetor.ABCpdf8.Internal.PdfValidation.ObjectDef.ObjectItemDef(ObjectDef, Flags, AppendArray(Signals, signals), Constraints);
            }

            public override ItemDef AddConstraints(params Constraint[] constraints) {
                return new WebAlvetor.ABCpdf8.Internal.PdfValidation.ObjectDef.ObjectItemDef(ObjectDef, Flags, Signals, AppendArray(Constraints, constraints));
            }
        }
    }

    internal sealed class NullDef : ObjectDef {
        public static readonly ItemDef OptionalNull = new ObjectItemDef(new NullDef(PdfVersDef),
            ItemFlags.None);

        public static readonly ItemDef RequiredNull = new ObjectItemDef(new NullDef(PdfVersDef),
            ItemFlags.Required);

        /// <summary>
        /// The constructor is private, so null items come from OptionalNull and RequiredNull.
        /// </summary>
        private NullDef(PdfVers pdfVers) : base(pdfVers, "null") {
        }

        public override PdfAtomType AtomType => PdfAtomType.Null;

        public override string ConstantValue => "null";
    }
}

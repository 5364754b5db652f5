/*
 * Defines immutable item definitions for PDF validation, plus variant definitions that choose one
 * alternative for each value. Each definition carries flags, signals and constraints. The Add
 * helpers never change an instance; they return a copy with the new entries appended. Validation
 * asks GetActualDef for the definition that applies to an atom. ItemRef returns itself, while
 * variants try their alternatives in turn, append themselves to defList on success, and roll
 * defList and the CachedDef back after each rejected alternative. ItemRef types become ObjectDef
 * instances through IResolver.GetDef and are walked down with GetConcreteType.
 */
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
    /// <summary>
    /// Base of all item definitions. Every field is readonly and each subclass's AddSignals and
    /// AddConstraints build a new instance of the same subclass, so a shared static definition can
    /// be extended without affecting its other users.
    /// </summary>
    internal abstract class ItemDef {
        /// <summary>
        /// Shorthand for ObjectDef.PdfVersDef, so subclasses and static initializers here can use
        /// the default version; ObjectDef builds a fresh value on each access.
        /// </summary>
        protected static PdfVers PdfVersDef {
            get { return ObjectDef.PdfVersDef; }
        }

        /// <summary>
        /// Set once in the constructor; extending signals or constraints goes through the Add
        /// methods, which build new instances instead of changing these arrays' owner.
        /// </summary>
        public readonly ItemFlags Flags;
        public readonly Signal[] Signals;
        public readonly Constraint[] Constraints;

        protected ItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints) {
            Flags = flags;
            Signals = signals;
            Constraints = constraints;
        }

        public abstract PdfVers PdfVersion {
            get;
        }

        public abstract PdfObjectType Type {
            get;
        }

        /// <summary>
        /// The definition this item stands for directly; ItemRef and the variants return null here
        /// and must be resolved before their definition is known.
        /// </summary>
        public abstract ObjectDef ObjectDef {
            get;
        }

        /// <summary>
        /// PdfAtomType.None means the atom type is only known after resolution; VariantItemDef uses
        /// this to decide whether to call GetActualDef before comparing atom types.
        /// </summary>
        public abstract PdfAtomType AtomType {
            get;
        }

        /// <summary>
        /// Returns the definition that applies to atom, or null when none fits. Implementations
        /// that choose among alternatives append themselves to defList when they succeed and may
        /// leave resolved ObjectDef values in cached; callers reset both when they discard a
        /// result.
        /// </summary>
        public abstract ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom,
            Atom parent, List<ItemDef> defList, ref CachedDef cached);

        /// <summary>
        /// Implementations return a new definition of the same kind with the signals placed after
        /// the existing ones; the receiver is left unchanged.
        /// </summary>
        public abstract ItemDef AddSignals(params Signal[] signals);

        public abstract ItemDef AddConstraints(params Constraint[] constraints);

        // signals
        public ItemDef AddExistenceSignal(int index) {
            // Each helper below wraps one signal or constraint and forwards to the virtual Add
            // method, so the result keeps the caller's subclass and the original stays untouched.
            return AddSignals(new ExistenceSignal(index));
        }

        public ItemDef AddSkipValidationSignal(int index) {
            return AddSignals(new SkipValidationSignal(index));
        }

        public ItemDef AddTextSignal(int index, string text) {
            return AddSignals(new TextSignal(index, text));
        }

        public ItemDef AddNumberSignal(int index, double num) {
            return AddSignals(new NumberSignal(index, num));
        }

        public ItemDef AddIntegerFlagSignal(int index, int flag) {
            return AddSignals(new IntegerFlagSignal(index, flag));
        }

        public ItemDef AddDefSignal(int index, ItemDef def) {
            // This overload passes a null message to the DefSignal.
            return AddSignals(new DefSignal(index, def, null));
        }

        public ItemDef AddDefSignal(int index, ItemDef def, string message) {
            return AddSignals(new DefSignal(index, def, message));
        }

        // constraints
        public ItemDef AddSignalConstraint(int index, ConstraintFlags flags) {
            return AddConstraints(new SignalConstraint(index, flags));
        }

        public ItemDef AddArrayIntervalConstraint(int indexDiff) {
            // Without the warn argument, the interval constraint is built with warn set to false.
            return AddConstraints(new ArrayIntervalConstraint(false, indexDiff));
        }

        public ItemDef AddArrayIntervalConstraint(int indexDiff, bool warn) {
            return AddConstraints(new ArrayIntervalConstraint(warn, indexDiff));
        }

        /// <summary>
        /// Concatenates v0 and then v1 into a new array. When v0 is null, v1 itself is returned,
        /// not a copy, so a definition without earlier signals ends up holding the params array
        /// passed to Add. Example: a v0 of length 2 and a v1 of length 1 give a length-3 array with
        /// v1[0] at index 2.
        /// </summary>
        protected static T[] AppendArray<T>(T[] v0, T[] v1) {
            if (v0 == null) {
                return v1;
            }
            T[] vF = new T[v0.Length + v1.Length];
            System.Array.Copy(v0, vF, v0.Length);
            System.Array.Copy(v1, 0, vF, v0.Length, v1.Length);
            return vF;
        }

        /// <summary>
        /// Scratch state passed by reference between nested GetActualDef calls. RefDef holds the
        /// definition an ItemRef resolved to, and ConcreteDef holds the concrete definition reached
        /// from it. Callers replace it with a new instance whenever an alternative is rejected, so
        /// values from a failed attempt are never read by the next one.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public struct CachedDef {
            public ObjectDef RefDef;
            public ObjectDef ConcreteDef;

            public void Flush() {
                RefDef = null;
                ConcreteDef = null;
            }
        }
    }

    /// <summary>
    /// Names an object type instead of holding its definition. ObjectDef is null and AtomType is
    /// None, so variant code resolves it through IResolver.GetDef(Type).
    /// </summary>
    internal sealed class ItemRef : ItemDef {
        private readonly PdfVers _pdfVers;
        private readonly PdfObjectType _type;

        public ItemRef(PdfVers pdfVers, PdfObjectType type, ItemFlags flags, Signal[] signals, Constraint[] constraints) : base(flags, signals, constraints) {
            _pdfVers = pdfVers;
            _type = type;
        }

        public override PdfVers PdfVersion => _pdfVers;
        public override PdfObjectType Type => _type;

        public override ObjectDef ObjectDef => null;
        public override PdfAtomType AtomType => PdfAtomType.None;

        public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached) {
            // Returns itself; turning the referenced type into an ObjectDef is left to the caller,
            // which is why the variants test for ItemRef and call resolver.GetDef.
            return this;
        }

        public override ItemDef AddSignals(params Signal[] signals) {
            return new ItemRef(PdfVersion, Type, Flags, AppendArray(Signals, signals), Constraints);
        }

        public override ItemDef AddConstraints(params Constraint[] constraints) {
            return new ItemRef(PdfVersion, Type, Flags, Signals, AppendArray(Constraints, constraints));
        }
    }

    /// <summary>
    /// Accepts a value that matches any one of Defs, tried in array order. A null Defs array, as
    /// built by NewAny, accepts any value.
    /// </summary>
    internal class VariantItemDef : ItemDef {
        public static readonly VariantItemDef OptionalAny = NewAny(ItemFlags.None);
        public static readonly VariantItemDef RequiredAny = NewAny(ItemFlags.Required);

        public static readonly VariantItemDef RequiredNullableNum = new VariantItemDef(ItemFlags.Required, NumberDef.RequiredNum, NullDef.RequiredNull);
        public static readonly VariantItemDef RequiredNullableName = new VariantItemDef(ItemFlags.Required, NameDef.RequiredName, NullDef.RequiredNull);
        /// <summary>
        /// The stream side is an ItemRef, so it is resolved to its object definition only when a
        /// value is checked.
        /// </summary>
        public static readonly VariantItemDef OptionalStringOrStream = new VariantItemDef(ItemFlags.None, StringDef.NewItemDef(ItemDef.PdfVersDef, ItemFlags.None, null), new ItemRef(PdfVersDef, PdfObjectType.Stream, ItemFlags.None, null, null));
        public static readonly VariantItemDef RequiredStringOrStream = new VariantItemDef(ItemFlags.Required, StringDef.NewItemDef(ItemDef.PdfVersDef, ItemFlags.Required, null), new ItemRef(PdfVersDef, PdfObjectType.Stream, ItemFlags.Required, null, null));

        public static readonly VariantItemDef OptionalActionOrArray = new VariantItemDef(ItemFlags.None,
            new ItemRef(PdfVersDef, PdfObjectType.Action, ItemFlags.None, null, null),
            ArrayDef.NewItemDef(ItemDef.PdfVersDef, ItemFlags.None,
                new ArrayDef.Subdef(-1, new ItemDef[] { new ItemRef(PdfVersDef, PdfObjectType.Action, ItemFlags.Required, null, null), })));

        public readonly ItemDef[] Defs;

        /// <summary>
        /// The params array is stored as it is, not copied.
        /// </summary>
        public VariantItemDef(ItemFlags flags, params ItemDef[] defs) : base(flags, null, null) {
            Defs = defs;
        }

        protected VariantItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints,
            ItemDef[] defs) : base(flags, signals, constraints) {
            Defs = defs;
        }

        public static VariantItemDef NewAny(ItemFlags flags) {
            // The cast selects the protected constructor and leaves Defs null; GetActualDef then
            // returns the variant itself for any atom.
            return new VariantItemDef(flags, null, null, (ItemDef[])null);
        }

        public static VariantItemDef NewStringOrStream(PdfVers pdfVers, ItemFlags flags) {
            return new VariantItemDef(flags, StringDef.NewItemDef(pdfVers, flags, null),
                new ItemRef(pdfVers, PdfObjectType.Stream, flags, null, null));
        }

        public static VariantItemDef NewStringOrVersStream(PdfVers pdfVers, ItemFlags flags) {
            // StrictVersion and WarnVersion are removed from the flags given to both alternatives
            // but kept on the variant itself. The string alternative uses the default version;
            // only the stream alternative uses pdfVers.
            ItemFlags itemFlags = flags & ~(ItemFlags.StrictVersion | ItemFlags.WarnVersion);
            return new VariantItemDef(flags, StringDef.NewItemDef(ItemDef.PdfVersDef, itemFlags, null),
                new ItemRef(pdfVers, PdfObjectType.Stream, itemFlags, null, null));
        }

        public override PdfVers PdfVersion => Defs[0].PdfVersion;
        public override PdfObjectType Type => PdfObjectType.None;

        public override ObjectDef ObjectDef => null;
        public override PdfAtomType AtomType => PdfAtomType.None;

        /// <summary>
        /// Tries each alternative in order and returns the actual definition of the first whose
        /// atom type fits the atom. An alternative with a known AtomType is compared directly. For
        /// ItemRef or nested variant alternatives (AtomType None), the definition is first resolved
        /// and walked down to one with a concrete atom type. On success this variant is appended to
        /// defList after anything the nested call added.
        /// </summary>
        public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached) {
            if (Defs == null) {
                return this;
            }
            // Length on entry; every rollback trims defList back to this count, so entries added
            // while trying a rejected alternative disappear.
            int defListOldCount = defList.Count;
            // Ref marks the atom type as not yet read. The real type is fetched once, for the
            // first alternative that reaches the comparison, and reused for the rest.
            WebAlvetor.ABCpdf8.Internal.AtomType atype = WebAlvetor.ABCpdf8.Internal.AtomType.Ref;
            for (int i = 0; i < Defs.Length; i++) {
                ItemDef actualDef = null;
                PdfAtomType defAType = Defs[i].AtomType;
                if (defAType == PdfAtomType.None) {
                    // Resolved first because the atom type to compare is only known after
                    // resolution; this result is reused below instead of calling GetActualDef
                    // again.
                    actualDef = Defs[i].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
                    if (actualDef == null) {
                        continue;
                    }
                    // A nested call may already have reached a concrete definition, and its atom
                    // type is then used directly.
                    if (cached.ConcreteDef != null) {
                        defAType = cached.ConcreteDef.AtomType;
                        if (defAType == PdfAtomType.None) {
                            // weird, discard cached stuff
                            cached = new CachedDef();
                            defList.RemoveRange(defListOldCount, defList.Count - defListOldCount);
                            continue;
                        }
                    } else {
                        defAType = actualDef.AtomType;
                        if (defAType == PdfAtomType.None) {
                            // Prefer a definition a nested call cached for the reference over the
                            // one the alternative carries.
                            ObjectDef objDef = cached.RefDef ?? actualDef.ObjectDef;
                            if (objDef == null) {
                                ItemRef itemRef = actualDef as ItemRef;
                                // An alternative that resolves to a non-ItemRef without an
                                // ObjectDef, such as an any-variant with null Defs, accepts the
                                // value without checking its atom type.
                                if (itemRef == null) {
                                    defList.Add(this);
                                    return actualDef;
                                }
                                // Stored in the cache so the caller can reuse the definition
                                // resolved for the referenced type.
                                cached.RefDef = objDef = resolver.GetDef(itemRef.Type);
                            }
                            // Abstract definitions are walked down to a concrete one. When
                            // GetConcreteType returns the definition's own type, the cache and
                            // list are reset and the walk stops, so this alternative does not
                            // match.
                            while ((defAType = objDef.AtomType) == PdfAtomType.None) {
                                PdfObjectType abstractType = objDef.GetConcreteType(resolver, obj, atom, parent);
                                // After this break defAType is still None, so the switch below
                                // finds no match and the alternative is rolled back once more
                                // before the next one is tried.
                                if (abstractType == objDef.Type) {
                                    cached = new CachedDef();
                                    defList.RemoveRange(defListOldCount, defList.Count - defListOldCount);
                                    break;
                                } else {
                                    objDef = resolver.GetDef(abstractType);
                                }
                            }
                        }
                    }
                }

                if (atype == WebAlvetor.ABCpdf8.Internal.AtomType.Ref) {
                    atype = Atom.GetAtomType(atom.mAtom);
                    // Keeps atom reachable until after its mAtom field has been used, so the
                    // object cannot be collected while GetAtomType works with that value.
                    System.GC.KeepAlive(atom);
                }
                bool matches;
                switch (defAType) {
                case PdfAtomType.Null:
                    matches = atype == WebAlvetor.ABCpdf8.Internal.AtomType.Null;
                    break;
                case PdfAtomType.Boolean:
                    matches = atype == WebAlvetor.ABCpdf8.Internal.AtomType.Bool;
                    break;
                case PdfAtomType.Number:
                    matches = atype == WebAlvetor.ABCpdf8.Internal.AtomType.Num;
                    break;
                case PdfAtomType.String:
                    matches = atype == WebAlvetor.ABCpdf8.Internal.AtomType.String;
                    break;
                case PdfAtomType.Name:
                    matches = atype == WebAlvetor.ABCpdf8.Internal.AtomType.Name;
                    break;
                case PdfAtomType.Array:
                    matches = atype == WebAlvetor.ABCpdf8.Internal.AtomType.Array;
                    break;
                case PdfAtomType.Dictionary:
                    // A Dictionary definition accepts both dictionary and stream atoms;
                    // VariantDictStreamItemDef is the variant that tells these two apart.
                    matches = atype == WebAlvetor.ABCpdf8.Internal.AtomType.Dict || atype == WebAlvetor.ABCpdf8.Internal.AtomType.Stream;
                    break;
                default:
                    // None and any other atom type never match.
                    matches = false;
                    break;
                }
                if (matches) {
                    // Alternatives whose AtomType was known up front have not been resolved yet.
                    if (actualDef == null) {
                        actualDef = Defs[i].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
                    }
                    if (actualDef != null) {
                        defList.Add(this);
                        return actualDef;
                    }
                }
                // Reached on no match or a null result; drops the cached values and the defList
                // entries from this attempt before the next alternative.
                cached = new CachedDef();
                defList.RemoveRange(defListOldCount, defList.Count - defListOldCount);
            }
            // No alternative fit the atom.
            return null;
        }

        public override ItemDef AddSignals(params Signal[] signals) {
            return new VariantItemDef(Flags, AppendArray(Signals, signals), Constraints, Defs);
        }

        public override ItemDef AddConstraints(params Constraint[] constraints) {
            return new VariantItemDef(Flags, Signals, AppendArray(Constraints, constraints), Defs);
        }
    }

    /// <summary>
    /// Variant for values that may be a stream or a plain dictionary. It chooses by the kind of
    /// value rather than by atom type, because both share the Dictionary atom type.
    /// </summary>
    internal sealed class VariantDictStreamItemDef : VariantItemDef {
        public VariantDictStreamItemDef(ItemFlags flags, params ItemDef[] defs) : base(flags, defs) {
        }

        private VariantDictStreamItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints,
            ItemDef[] defs) : base(flags, signals, constraints, defs) {
        }

        public override PdfAtomType AtomType => PdfAtomType.Dictionary;

        public static readonly VariantDictStreamItemDef OptionalStateAppearance = new VariantDictStreamItemDef(
            ItemFlags.None, new ItemRef(PdfVersDef, PdfObjectType.FormXObject, ItemFlags.None, null, null),
            DictDef.NewItemDef(PdfVersDef, "appearance map", ItemFlags.None, NameDef.RequiredName,
            new ItemRef(PdfVersDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null)));

        public static readonly VariantDictStreamItemDef RequiredStateAppearance = new VariantDictStreamItemDef(
            ItemFlags.Required, new ItemRef(PdfVersDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null),
            DictDef.NewItemDef(PdfVersDef, "appearance map", ItemFlags.Required, NameDef.RequiredName,
            // yeah'right, this one's required:
            new ItemRef(PdfVersDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null)));

        /// <summary>
        /// When obj is a StreamObject, returns the first alternative whose resolved definition is a
        /// DictDef with a StreamMask bit set. Otherwise, when atom is a DictAtom, returns the first
        /// whose DictDef has no StreamMask bit. Any other value gives null. Example: with
        /// OptionalStateAppearance and a plain dictionary, the FormXObject reference is kept only
        /// if its definition has no StreamMask bit; otherwise it is rolled back and the appearance
        /// map is tried.
        /// </summary>
        public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached) {
            if (obj is StreamObject) {
                int defListOldCount = defList.Count;
                for (int i = 0; i < Defs.Length; i++) {
                    ItemDef actualDef = Defs[i].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
                    if (actualDef != null) {
                        // Reuse what the nested call cached, falling back to the definition the
                        // alternative carries itself.
                        ObjectDef objDef = cached.ConcreteDef ?? cached.RefDef ?? actualDef.ObjectDef;
                        if (objDef == null) {
                            ItemRef itemRef = actualDef as ItemRef;
                            // Without a definition there is nothing to test stream flags against,
                            // so this alternative is rolled back and skipped.
                            if (itemRef == null) {
                                cached = new CachedDef();
                                defList.RemoveRange(defListOldCount, defList.Count - defListOldCount);
                                continue;
                            }
                            cached.RefDef = objDef = resolver.GetDef(itemRef.Type);
                            PdfObjectType abstractType;
                            // Unlike VariantItemDef, this walk ends only when GetConcreteType
                            // returns the definition's own type, and the result is cached as
                            // ConcreteDef.
                            while ((abstractType = objDef.GetConcreteType(resolver, obj, atom, parent)) != objDef.Type) {
                                objDef = resolver.GetDef(abstractType);
                            }
                            cached.ConcreteDef = objDef;
                        }
                        DictDef dictDef = objDef as DictDef;
                        // Stream objects accept only definitions with a StreamMask bit.
                        if (dictDef != null && (dictDef.DictFlags & DictFlags.StreamMask) != 0) {
                            defList.Add(this);
                            return actualDef;
                        }
                        // Rejected, so this attempt's cached values and defList entries are
                        // undone.
                        cached = new CachedDef();
                        defList.RemoveRange(defListOldCount, defList.Count - defListOldCount);
                    }
                }
            } else if (atom is DictAtom) {
                int defListOldCount = defList.Count;
                for (int i = 0; i < Defs.Length; i++) {
                    ItemDef actualDef = Defs[i].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
                    if (actualDef != null) {
                        ObjectDef objDef = cached.ConcreteDef ?? cached.RefDef ?? actualDef.ObjectDef;
                        if (objDef == null) {
                            ItemRef itemRef = actualDef as ItemRef;
                            if (itemRef == null) {
                                cached = new CachedDef();
                                defList.RemoveRange(defListOldCount, defList.Count - defListOldCount);
                                continue;
                            }
                            cached.RefDef = objDef = resolver.GetDef(itemRef.Type);
                            PdfObjectType abstractType;
                            while ((abstractType = objDef.GetConcreteType(resolver, obj, atom, parent)) != objDef.Type) {
                                objDef = resolver.GetDef(abstractType);
                            }
                            cached.ConcreteDef = objDef;
                        }
                        DictDef dictDef = objDef as DictDef;
                        if (dictDef != null && (dictDef.DictFlags & DictFlags.StreamMask) == 0) {
                            defList.Add(this);
                            return actualDef;
                        }
                        cached = new CachedDef();
                        defList.RemoveRange(defListOldCount, defList.Count - defListOldCount);
                    }
                }
            }
            // Neither a stream object nor a dictionary atom, or no alternative fit.
            return null;
        }

        public override ItemDef AddSignals(params Signal[] signals) {
            return new VariantDictStreamItemDef(Flags, AppendArray(Signals, signals), Constraints, Defs);
        }

        public override ItemDef AddConstraints(params Constraint[] constraints) {
            return new VariantDictStreamItemDef(Flags, Signals, AppendArray(Constraints, constraints), Defs);
        }
    }

    /// <summary>
    /// Array variant whose alternative is picked by inspecting the first element, following the
    /// rule named by Actualization.
    /// </summary>
    internal sealed class VariantArrayItemDef : VariantItemDef {
        public enum DefActualization {
            AttributeBorderColor = 0
        };

        /// <summary>
        /// Selects the rule GetActualDef uses; AttributeBorderColor is the only one defined.
        /// </summary>
        public readonly DefActualization Actualization;

        public VariantArrayItemDef(ItemFlags flags, DefActualization actualization, params ItemDef[] defs) : base(flags, defs) {
            Actualization = actualization;
        }

        private VariantArrayItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, DefActualization actualization,
            ItemDef[] defs) : base(flags, signals, constraints, defs) {
            Actualization = actualization;
        }

        public override PdfAtomType AtomType => PdfAtomType.Array;

        /// <summary>
        /// For AttributeBorderColor the first element is resolved. A number selects the alternative
        /// whose first item definition is a NumberDef, and an array or null selects the one whose
        /// first item is a variant. Example: [1 0 0] goes to GetColorDef and [[1 0 0] null [0 0 1]]
        /// goes to GetBorderColorsDef. An empty array or any other first element gives null.
        /// Reassigning atom only changes the local parameter.
        /// </summary>
        public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached) {
            ArrayAtom arrayAtom = atom as ArrayAtom;
            if (arrayAtom == null) {
                return null;
            }
            DefActualization actualization = Actualization;
            switch (actualization) {
            case DefActualization.AttributeBorderColor:
                atom = arrayAtom.Count > 0 ? resolver.Resolve(arrayAtom[0]) : null;
                if (atom is NumAtom) {
                    return GetColorDef(defList);
                } else if (atom is ArrayAtom || atom is NullAtom) {
                    return GetBorderColorsDef(defList);
                }
                break;
            }
            return null;
        }

        /// <summary>
        /// Returns the first alternative backed by an ArrayDef whose first item definition is a
        /// NumberDef, and records this variant in defList; the cache is not touched.
        /// </summary>
        private ItemDef GetColorDef(List<ItemDef> defList) {
            for (int i = 0; i < Defs.Length; i++) {
                ArrayDef arrayDef = Defs[i].ObjectDef as ArrayDef;
                if (arrayDef != null && arrayDef.ItemDefs != null &&
                    arrayDef.ItemDefs[0].ObjectDef is NumberDef) {
                    defList.Add(this);
                    return Defs[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first alternative backed by an ArrayDef whose first item definition is
        /// itself a VariantItemDef, and records this variant in defList.
        /// </summary>
        private ItemDef GetBorderColorsDef(List<ItemDef> defList) {
            for (int i = 0; i < Defs.Length; i++) {
                ArrayDef arrayDef = Defs[i].ObjectDef as ArrayDef;
                if (arrayDef != null && arrayDef.ItemDefs != null && arrayDef.ItemDefs[0] is VariantItemDef) {
                    defList.Add(this);
                    return Defs[i];
                }
            }
            return null;
        }

        public override ItemDef AddSignals(params Signal[] signals) {
            return new VariantArrayItemDef(Flags, AppendArray(Signals, signals), Constraints, Actualization, Defs);
        }

        public override ItemDef AddConstraints(params Constraint[] constraints) {
            return new VariantArrayItemDef(Flags, Signals, AppendArray(Constraints, constraints), Actualization, Defs);
        }
    }

    /// <summary>
    /// Dictionary variant that picks one ItemRef alternative from the dictionary's Type name,
    /// falling back to which keys are present.
    /// </summary>
    internal sealed class VariantDictItemDef : VariantItemDef {
        public enum DefActualization {
            PagesPage = 0,
            OutlineOutlineItem = 1,
            StructTreeRootStructElem = 2,
            StructElemK = 3,
            GEOGCS_PROJCS = 4
        };

        public readonly DefActualization Actualization;

        public VariantDictItemDef(ItemFlags flags, DefActualization actualization, params ItemDef[] defs) : base(flags, defs) {
            Actualization = actualization;
        }

        private VariantDictItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, DefActualization actualization,
            ItemDef[] defs) : base(flags, signals, constraints, defs) {
            Actualization = actualization;
        }

        public override PdfAtomType AtomType => PdfAtomType.Dictionary;

        /// <summary>
        /// Each Actualization case checks the resolved Type name first; a missing or unknown name
        /// falls through to key tests. Returns null when the atom is not a dictionary or no rule
        /// fits.
        /// </summary>
        public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached) {
            DictAtom dictAtom = atom as DictAtom;
            if (dictAtom == null) {
                return null;
            }
            DefActualization actualization = Actualization;
            switch (actualization) {

            case DefActualization.PagesPage:
                NameAtom type = resolver.Resolve(dictAtom["Type"]) as NameAtom;
                if (type != null) {
                    switch (type.Text) {
                    case "Pages":
                        return GetRefDef(defList, PdfObjectType.Pages);
                    case "Page":
                        return GetRefDef(defList, PdfObjectType.Page);
                    }
                }
                // Example: a dictionary with no Type name but a non-null Kids entry is treated as
                // Pages, and one with only Contents is treated as Page.
                if (!PdfValidator.IsNull(resolver.Resolve(dictAtom["Kids"]))) {
                    return GetRefDef(defList, PdfObjectType.Pages);
                } else if (!PdfValidator.IsNull(resolver.Resolve(dictAtom["Contents"]))) {
                    return GetRefDef(defList, PdfObjectType.Page);
                }
                break;

            // This case never reaches the final return. The root is chosen when Type is Outlines
            // or when both Title and Parent are null; anything else is taken as an item.
            case DefActualization.OutlineOutlineItem:
                type = resolver.Resolve(dictAtom["Type"]) as NameAtom;
                if ((type != null && type.Text == "Outlines") ||
                    (PdfValidator.IsNull(resolver.Resolve(dictAtom["Title"])) &&
                    PdfValidator.IsNull(resolver.Resolve(dictAtom["Parent"])))) {
                    return GetRefDef(defList, PdfObjectType.Outlines);
                }
                return GetRefDef(defList, PdfObjectType.OutlineItem);

            case DefActualization.StructTreeRootStructElem:
                type = resolver.Resolve(dictAtom["Type"]) as NameAtom;
                if (type != null) {
                    switch (type.Text) {
                    case "StructTreeRoot":
                        return GetRefDef(defList, PdfObjectType.StructTreeRoot);
                    case "StructElem":
                        return GetRefDef(defList, PdfObjectType.StructElem);
                    }
                }
                // IDTree or ParentTree mark a root. S or P, tested only after those, mark an
                // element.
                if (!PdfValidator.IsNull(resolver.Resolve(dictAtom["IDTree"])) ||
                    !PdfValidator.IsNull(resolver.Resolve(dictAtom["ParentTree"]))) {
                    return GetRefDef(defList, PdfObjectType.StructTreeRoot);
                } else if (!PdfValidator.IsNull(resolver.Resolve(dictAtom["S"])) ||
                    !PdfValidator.IsNull(resolver.Resolve(dictAtom["P"]))) {
                    return GetRefDef(defList, PdfObjectType.StructElem);
                }
                break;

            case DefActualization.StructElemK:
                type = resolver.Resolve(dictAtom["Type"]) as NameAtom;
                if (type != null) {
                    switch (type.Text) {
                    case "StructElem":
                        return GetRefDef(defList, PdfObjectType.StructElem);
                    case "MCR":
                        return GetRefDef(defList, PdfObjectType.MCR);
                    case "OBJR":
                        return GetRefDef(defList, PdfObjectType.OBJR);
                    }
                }
                // The order decides ties: S or P win over MCID, which wins over Obj.
                if (!PdfValidator.IsNull(resolver.Resolve(dictAtom["S"])) ||
                    !PdfValidator.IsNull(resolver.Resolve(dictAtom["P"]))) {
                    return GetRefDef(defList, PdfObjectType.StructElem);
                } else if (!PdfValidator.IsNull(resolver.Resolve(dictAtom["MCID"]))) {
                    return GetRefDef(defList, PdfObjectType.MCR);
                } else if (!PdfValidator.IsNull(resolver.Resolve(dictAtom["Obj"]))) {
                    return GetRefDef(defList, PdfObjectType.OBJR);
                }
                break;

            case DefActualization.GEOGCS_PROJCS:
                // Only the Type name decides here; without a recognised name the result is null.
                type = resolver.Resolve(dictAtom["Type"]) as NameAtom;
                if (type != null) {
                    switch (type.Text) {
                    case "GEOGCS":
                        return GetRefDef(defList, PdfObjectType.GEOGCS);
                    case "PROJCS":
                        return GetRefDef(defList, PdfObjectType.PROJCS);
                    }
                }
                break;
            }
            return null;
        }

        /// <summary>
        /// Returns the first ItemRef alternative with the given type and records this variant in
        /// defList. It returns null when Defs has none, and defList is then left as it is.
        /// </summary>
        private ItemDef GetRefDef(List<ItemDef> defList, PdfObjectType type) {
            for (int i = 0; i < Defs.Length; i++) {
                ItemRef itemRef = Defs[i] as ItemRef;
                if (itemRef != null && itemRef.Type == type) {
                    defList.Add(this);
                    return itemRef;
                }
            }
            return null;
        }

        public override ItemDef AddSignals(params Signal[] signals) {
            return new VariantDictItemDef(Flags, AppendArray(Signals, signals), Constraints, Actualization, Defs);
        }

        public override ItemDef AddConstraints(params Constraint[] constraints) {
            return new VariantDictItemDef(Flags, Signals, AppendArray(Constraints, constraints), Actualization, Defs);
        }

        public static ItemDef NewStructElemK(ItemFlags flags) {
            // Children keep only the Required bit of flags, while the variant itself keeps all of
            // them; the StructElem child is also marked IsTreeChild.
            ItemFlags required = flags & ItemFlags.Required;
            return new VariantDictItemDef(flags, DefActualization.StructElemK,
                new ItemRef(PdfVersDef, PdfObjectType.StructElem, required | ItemFlags.IsTreeChild, null, null),
                new ItemRef(PdfVersDef, PdfObjectType.MCR, required, null, null),
                new ItemRef(PdfVersDef, PdfObjectType.OBJR, required, null, null));
        }
    }
}

/*
 * Evaluates an item definition's constraints during PDF/A validation. Signal constraints turn
 * signals, recorded either for the current definition scope or validator-wide, into changes to the
 * item's Required and Disallowed flags, an Ignore verdict, or a unique-object mark. Array
 * constraints check ordering between numeric elements using state kept in the DefScope. Signal and
 * SignalGlobal raise signals, and SignalsDef decides whether an atom satisfies a signal's
 * definition. Constraints flagged as forward signal references are skipped by Constraint; they can
 * be evaluated afterwards through the two Forward…Complete classes, which call ConstraintComplete
 * and then the validator's completion methods.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Resources;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal partial class PdfAValidator : PdfValidator
    {
        #region types

        [StructLayout(LayoutKind.Auto)]
        protected struct Cache
        {
            public readonly WebAlvetor.ABCpdf8.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate 
                Invoke;
            public readonly ResolverBase.ResolveObjDelegate ResolveObj;

            public readonly List<ItemDef> DefList;
            private Atom _emptyResources;

            public Cache(PdfAValidator validator)
            {
                Invoke = validator.Invoke;
                ResolveObj = validator.ResolveObjInternal;

                DefList = new List<ItemDef>();
                _emptyResources = null;
            }
            /// <summary>
            /// Allocates one empty DictAtom on first read and returns that same atom afterwards, as
            /// long as the same Cache value is used.
            /// </summary>
            public Atom EmptyResources
            {
                get
                {
                    if (_emptyResources == null)
                    {
                        _emptyResources = new DictAtom();
                    }
                    return _emptyResources;
                }
            }
        }

        /// <summary>
        /// Adapts the validator to IResolver: definitions come from PdfAObjectDefinitions, atoms
        /// are resolved without a validation callback, and inherited values come from the tree
        /// scope.
        /// </summary>
        private sealed class Resolver : IResolver
        {
            #region constructor

            public Resolver(PdfAValidator validator, TreeScope treeScope)
            {
                _validator = validator;
                _treeScope = treeScope;
            }

            #endregion

            #region methods

            public ObjectDef GetDef(PdfObjectType type) { return PdfAObjectDefinitions.GetDef(type); }
            public Atom Resolve(Atom atom)
            {
                return _validator.Resolve(atom,
                    /*validate*/
                    null);
            }
            /// <summary>
            /// Returns null when constructed without a tree scope; the object, key and validation
            /// object that TreeScope.GetInherited reports are discarded.
            /// </summary>
            public Atom GetInherited(string s)
            {
                if (_treeScope != null)
                {
                    Objects.IndirectObject obj; string key; ValidationObject vobj;
                    return _treeScope.GetInherited(s, out obj, out key, out vobj);
                }
                return null;
            }

            #endregion

            #region fields

            private PdfAValidator _validator;
            private TreeScope _treeScope;

            #endregion
        }

        /// <summary>
        /// Bit flags: the low three bits form the verdict read through MainMask, while Include and
        /// UniqueObject are independent marks. ForwardReferenceError equals Error |
        /// ForwardReferenceOK, which is 3. Callers test (r &amp; MainMask) == Ignore, so Ignore |
        /// UniqueObject (20) still counts as Ignore, but Ignore | Error (5) would not.
        /// </summary>
        private enum ConstraintResult
        {
            OK = 0,
            Error = 1 << 0,

            ForwardReferenceOK = 1 << 1,
            ForwardReferenceError = 1 << 0 | 1 << 1,
            Ignore = 1 << 2,
            MainMask = 1 << 0 | 1 << 1 | 1 << 2,

            Include = 1 << 3,

            UniqueObject = 1 << 4,
        }

        #endregion

        #region internal

        /// <summary>
        /// Decides whether atom satisfies a signal's definition. A definition that is not an
        /// ItemRef is checked by a full silent validation against its ObjectDef; an ItemRef is
        /// matched by SignalsType.
        /// </summary>
        private bool SignalsDef(DefSignal signal, IndirectObject obj, Atom atom, 
            ValidationObject vobj, ValidationObject vobjContainer)
        {
            ItemRef unit;
            if ((unit = signal.Def as ItemRef) == null)
            {
                // Messages are suppressed so that a failed trial match reports no errors; the
                // previous setting is restored afterwards, so nested calls keep their own state.
                bool prev = _suppressMessage; _suppressMessage = true;
                ValidationContext ctx = new ValidationContext(signal.Def.ObjectDef, atom);
                bool ret = ValidateObject(
                    new FormatObjectDef(signal.Def.ObjectDef, vobj == null ? obj : vobj.Object, ctx), 
                    /*type clause*/ PdfAClause.None, atom, vobj, vobjContainer);
                ctx.Complete();
                _suppressMessage = prev;

                return ret;
            }
            return SignalsType(unit, obj, atom);
        }

        /// <summary>
        /// Records a signal visible to the whole validation run, stored by its Index. The array is
        /// created on first use with five slots, so Index must lie in 0..4. A later signal with the
        /// same index replaces the earlier one.
        /// </summary>
        internal void SignalGlobal(ValidationObject vobj, Signal signal)
        {
            if (_globalSignalList == null)
            {
                _globalSignalList = new Signal[5];
            }
            _globalSignalList[signal.Index] = signal;

            // Resource signals are also recorded on the validation object through SignalResources.
            if (vobj != null && ValidationObject.IsResourceSignal(signal))
            {
                vobj.SignalResources(signal);
            }
        }

        /// <summary>
        /// Global signals bypass the definition scope entirely; all others are visible only through
        /// context.DefScope.
        /// </summary>
        private void Signal(ValidationContext context, ValidationObject vobj, Signal signal)
        {
            if (signal.Global)
            {
                SignalGlobal(vobj, signal);
                return;
            }
            context.DefScope.Signal(signal);
        }

        /// <summary>
        /// Only FieldWidgetAnnot references can match, and only for a dictionary. A Subtype name
        /// decides on its own: /Widget matches, and any other name fails even if Type is /Annot.
        /// Type is consulted only when Subtype is missing or is not a name; for example, a
        /// dictionary with only /Type /Annot matches.
        /// </summary>
        private bool SignalsType(ItemRef itemRef, IndirectObject obj, Atom atom)
        {
            if (itemRef.Type != PdfObjectType.FieldWidgetAnnot)
            {
                return false;
            }
            DictAtom dict;
            if ((dict = atom as DictAtom) == null) { return false; }
            NameAtom name;
            if ((name = Resolve(dict["Subtype"], /*validate*/ null) as NameAtom) != null) { return name.Text == "Widget"; }
            if ((name = Resolve(dict["Type"], /*validate*/ null) as NameAtom) != null) { return name.Text == "Annot"; }
            return false;
        }

        /// <summary>
        /// The pseudo-indices -3 and -2 report the document's part 1a and part 1 status; every
        /// other index is looked up in the context's scoped signals.
        /// </summary>
        private bool Signaled(ValidationContext context, int index)
        {
            switch (index)
            {
                case PdfAConstraint.Part1aSignalIndex: { return IsPdfAPart1a; }
                case PdfAConstraint.Part1SignalIndex: { return IsPdfAPart1; }
                default: { return context.Signaled(index); }
            }
        }

        /// <summary>
        /// False until SignalGlobal has created the list and filled this slot.
        /// </summary>
        private bool SignaledGlobal(int index)
        {
            return _globalSignalList != null && _globalSignalList[index] != null;
        }

        /// <summary>
        /// Dispatches on the signal's Global flag, so a global index never reaches the context
        /// lookup.
        /// </summary>
        private bool Signaled(ValidationContext context, Signal signal)
        {
            if (!signal.Global) { return Signaled(context, signal.Index); }
            return SignaledGlobal(signal.Index);
        }

        /// <summary>
        /// Same dispatch as above, driven by the constraint's own Global flag and Index.
        /// </summary>
        private bool Signaled(ValidationContext context, SignalConstraint constraint)
        {
            if (!constraint.Global) { return Signaled(context, constraint.Index); }
            return SignaledGlobal(constraint.Index);
        }

        /// <summary>
        /// The pseudo-indices have no Signal object behind them, so callers receive null for them
        /// even when the level test would pass.
        /// </summary>
        private Signal GetSignal(ValidationContext context, int index)
        {
            switch (index)
            {
                case PdfAConstraint.Part1aSignalIndex:
                case PdfAConstraint.Part1SignalIndex:
                {
                    return null;
                }
                default: { return context.GetSignal(index); }
            }
        }

        /// <summary>
        /// Runs every constraint of itemDef against one atom and ORs the results together. An
        /// Ignore verdict from any signal constraint returns at once, discarding what was
        /// accumulated so far. Signal constraints that must still be enforced are appended to
        /// constraintList, which is created only when first needed. Array constraints keep their
        /// running state in the context's DefScope, so successive array elements validated in the
        /// same scope are compared with each other.
        /// </summary>
        private ConstraintResult Constraint(ref FormatItemDef def, ItemDef itemDef, Atom atom, 
            ref ItemFlags flags, ref List<SignalConstraint> constraintList)
        {
            Constraint[] constraintArray = itemDef.Constraints;
            if (constraintArray == null)
            {
                return ConstraintResult.OK;
            }

            DefScope defScope = def.Context.DefScope;
            ConstraintResult result = ConstraintResult.OK;
            for (int i = 0; i < constraintArray.Length; i++)
            {
                Constraint constraint = constraintArray[i];

                switch (constraint.Type)
                {
                    case ConstraintType.Signal:
                    {
                        SignalConstraint signalConstraint = constraint as SignalConstraint;
                        // Forward references depend on signals that may not have been raised yet,
                        // so they are only marked here; ConstraintComplete evaluates them without
                        // this skip.
                        if ((signalConstraint.Flags & ConstraintFlags.ForwardSignalReference) != 0)
                        {
                            result |= ConstraintResult.ForwardReferenceOK;
                            continue;
                        }

                        SignalConstraint outSignalConstraint;
                        ConstraintResult constraintResult = ConstraintWithSignal(def.Context, signalConstraint,
                            ref flags, out outSignalConstraint);
                        if ((constraintResult & ConstraintResult.MainMask) == ConstraintResult.Ignore)
                        {
                            return ConstraintResult.Ignore;
                        }
                        result |= constraintResult;
                        if (outSignalConstraint == null) { continue; }

                        if (constraintList == null)
                        {
                            constraintList = new List<SignalConstraint>();
                        }
                        constraintList.Add(outSignalConstraint);
                        break;
                    }
                    // Keeps a ring of 2*bound values per constraint. With bound 2 and elements [x1
                    // y1 x2 y2 ...], positions 0 and 1 are stored, position 2 is compared with 0
                    // and position 3 with 1, then the ring wraps to 0 for the next group. So each
                    // element in the second half of a group must not be smaller than the element
                    // bound places before it.
                    case ConstraintType.ArrayInterval:
                    {
                        NumAtom num = atom as NumAtom;
                        ArrayIntervalConstraint arrayIntConstraint = constraint as ArrayIntervalConstraint;
                        int bound = arrayIntConstraint.BoundIndexDiff;

                        int arrayIndex;
                        // A missing scope is created here, and -1 means not yet registered, so
                        // ~(-1) = 0 is the insertion position.
                        if (defScope == null) { defScope = def.Context.EnsureDefScope(); arrayIndex = -1; }
                        else { arrayIndex = defScope.GetArrayConstraintIndex(constraint); }
                        if (arrayIndex < 0)
                        {
                            // First element: registers this constraint with position 0 and a ring
                            // of bound * 2 values, storing NaN when the element is not a number.
                            defScope.AddArrayConstraint(~arrayIndex, constraint, 0, bound * 2,
                                num == null ? double.NaN : num.Real);
                            break;
                        }
                        int i0 = defScope.GetArrayIndex(arrayIndex) + 1;
                        // A non-number still advances the position, wrapping at 2*bound, but
                        // stores NaN; any comparison with NaN is false, so it never raises an
                        // error.
                        if (num == null) { defScope.SetArray(arrayIndex, (i0 >= bound * 2 ? 0 : i0), double.NaN); break; }
                        double val = num.Real;
                        if (i0 < bound)
                        {
                            defScope.SetArray(arrayIndex, i0, val);
                            break;
                        }
                        // Start of a new group: the value is stored without comparing.
                        if (i0 >= bound * 2)
                        {
                            defScope.SetArray(arrayIndex, 0, val);
                            break;
                        }
                        double val0 = defScope.GetArrayValue(arrayIndex, i0 - bound);

                        if (val0 > val)
                        {
                            // Ordinal text for bound: 2 gives 2nd, 3 gives 3rd, and any other
                            // bound above 1 uses th, e.g. 4th; bound 1 uses the plain
                            // preceding-element wording.
                            string msg = bound > 1
                                ? StringFormat(" ({0}) is smaller than the {1} preceding element ({2}).",
                                        val, bound == 3 ? "3rd" : (bound == 2 ? "2nd" : StringFormat("{0}th", bound)),
                                        val0)
                                : StringFormat(" ({0}) is {1} than the preceding element ({2}).",
                                        val, /*adverb*/"smaller", val0);
                            // Warnings are reported but leave the result unchanged; only errors
                            // set the Error bit.
                            if (constraint.IsWarning)
                            {
                                def.AddWarningEntryFormat(this, msg);
                            }
                            else
                            {
                                def.AddErrorEntryFormat(this, PdfAClause.None, msg);
                                result |= ConstraintResult.Error;
                            }
                        }
                        // The value is stored whether or not the check failed.
                        defScope.SetArray(arrayIndex, i0, val);
                        break;
                    }
                    // Compares each numeric element with the one immediately before it, kept as a
                    // single value in the DefScope; the first element is only stored.
                    case ConstraintType.ArrayMonotone:
                    {
                        NumAtom num = atom as NumAtom;

                        int arrayIndex;
                        if (defScope == null) { defScope = def.Context.EnsureDefScope(); arrayIndex = -1; }
                        else { arrayIndex = defScope.GetArrayConstraintIndex(constraint); }
                        if (arrayIndex < 0)
                        {
                            defScope.AddArrayConstraint(~arrayIndex, constraint, num == null ? double.NaN : num.Real);
                            break;
                        }
                        // A non-number sets the stored value to NaN, so the next element's
                        // comparison is false and passes.
                        if (num == null) { defScope.SetArray(arrayIndex, double.NaN); break; }
                        double val = num.Real;
                        double val0 = defScope.GetArrayValue(arrayIndex);

                        // Increasing allows equal neighbours; Strict alone demands a strictly
                        // larger value, and Decreasing | Strict a strictly smaller one. For
                        // example, Increasing over [1, 3, 2] reports "(2) is smaller than the
                        // preceding element (3)". Flag combinations without a case here only
                        // update the stored value.
                        switch (((ArrayMonotoneConstraint)constraint).Flags)
                        {
                            case MonotoneConstraintFlags.Increasing:
                            {
                                if (val0 > val)
                                {
                                    string msg = StringFormat(" ({0}) is {1} than the preceding element ({2}).",
                                        val, /*adverb*/"smaller", val0);

                                    if (constraint.IsWarning)
                                    {
                                        def.AddWarningEntryFormat(this, msg);
                                    }
                                    else
                                    {
                                        def.AddErrorEntryFormat(this, PdfAClause.None, msg);
                                        result |= ConstraintResult.Error;
                                    }
                                }
                                break;
                            }
                            case MonotoneConstraintFlags.Decreasing:
                            {
                                if (val0 < val)
                                {
                                    string msg = StringFormat(" ({0}) is {1} than the preceding element ({2}).",
                                        val, /*adverb*/ "larger", val0);

                                    if (constraint.IsWarning)
                                    {
                                        def.AddWarningEntryFormat(this, msg);
                                    }
                                    else
                                    {
                                        def.AddErrorEntryFormat(this, PdfAClause.None, msg);
                                        result |= ConstraintResult.Error;
                                    }
                                }
                                break;
                            }
                            case MonotoneConstraintFlags.Strict:
                            {
                                if (val0 >= val)
                                {
                                    string msg = StringFormat(" ({0}) is {1} than the preceding element ({2}).",
                                        val, /*adverb*/ "not larger", val0);

                                    if (constraint.IsWarning)
                                    {
                                        def.AddWarningEntryFormat(this, msg);
                                    }
                                    else
                                    {
                                        def.AddErrorEntryFormat(this, PdfAClause.None, msg);
                                        result |= ConstraintResult.Error;
                                    }
                                }
                                break;
                            }
                            case MonotoneConstraintFlags.Decreasing | MonotoneConstraintFlags.Strict:
                            {
                                if (val0 <= val)
                                {
                                    string msg = StringFormat(" ({0}) is {1} than the preceding element ({2}).",
                                        val, /*adverb*/ "not smaller", val0);

                                    if (constraint.IsWarning)
                                    {
                                        def.AddWarningEntryFormat(this, msg);
                                    }
                                    else
                                    {
                                        def.AddErrorEntryFormat(this, PdfAClause.None, msg);
                                        result |= ConstraintResult.Error;
                                    }
                                }
                                break;
                            }
                        }
                        // Stored even after a failure, so the next element is compared with this
                        // one rather than the last one that passed.
                        defScope.SetArray(arrayIndex, val);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Re-evaluates only the signal constraints, now including forward references, which
        /// Constraint skipped. itemDef.Constraints must not be null. Returns only Ignore or OK:
        /// UniqueObject and Include bits from ConstraintWithSignal are not passed on, although
        /// flags and constraintList still receive their changes.
        /// </summary>
        private ConstraintResult ConstraintComplete(ref FormatItemDef def, ItemDef itemDef,
            ref ItemFlags flags, ref List<SignalConstraint> constraintList)
        {
            foreach (Constraint constraint in itemDef.Constraints)
            {
                if (constraint.Type == ConstraintType.Signal)
                {
                    SignalConstraint outSignalConstraint;
                    ConstraintResult constraintResult = ConstraintWithSignal(def.Context,
                        (SignalConstraint)constraint, ref flags, out outSignalConstraint);
                    if ((constraintResult & ConstraintResult.MainMask) == ConstraintResult.Ignore)
                    {
                        return ConstraintResult.Ignore;
                    }
                    if (outSignalConstraint != null)
                    {
                        if (constraintList == null)
                        {
                            constraintList = new List<SignalConstraint>();
                        }
                        constraintList.Add(outSignalConstraint);
                    }
                }
            }
            return ConstraintResult.OK;
        }

        /// <summary>
        /// Turns one signal constraint into its effects: changes to the item's Required and
        /// Disallowed flags, an Ignore verdict, a UniqueObject mark, and outConstraint set to the
        /// constraint when it must still be enforced. When the signal is not raised, outConstraint
        /// stays null.
        /// </summary>
        private ConstraintResult ConstraintWithSignal(ValidationContext context, SignalConstraint constraint,
            ref ItemFlags flags, out SignalConstraint outConstraint)
        {
            outConstraint = null;
            ConstraintResult ret = ConstraintResult.OK;
            ConstraintFlags constraintFlags = constraint.Flags;

            if (!Signaled(context, constraint))
            {
                // not signaled

                if ((constraintFlags & ConstraintFlags.IgnoredIfNotSignaled) != 0)
                {
                    return ConstraintResult.Ignore;
                }

                // Optional wins over Required because of the else-if; the signaled branch uses the
                // same order.
                if ((constraintFlags & ConstraintFlags.OptionalIfNotSignaled) != 0)
                {
                    // clear Required flag to allow *zero or more* occurrences
                    flags &= ~ItemFlags.Required;
                }
                else if ((constraintFlags & ConstraintFlags.RequiredIfNotSignaled) != 0)
                {
                    // Equivalent to flags | Required, since the cleared bit is set again at once.
                    flags = flags & ~ItemFlags.Required | ItemFlags.Required;
                }

                if ((constraintFlags & ConstraintFlags.DisallowedIfNotSignaled) != 0)
                {
                    flags |= ItemFlags.Disallowed;
                }

                if ((constraintFlags & ConstraintFlags.UniqueIndirectObjIfNotSignaled) != 0)
                {
                    ret |= ConstraintResult.UniqueObject;
                }
                return ret;
            }

            // signaled

            if ((constraintFlags & ConstraintFlags.IgnoredIfSignaled) != 0)
            {
                return ConstraintResult.Ignore;
            }

            // A constraint ignored when not signaled applies only while signaled, so it is handed
            // back; for PDF/A constraints the Include mark is added as well.
            if ((constraintFlags & ConstraintFlags.IgnoredIfNotSignaled) != 0)
            {
                outConstraint = constraint;
                if (outConstraint is PdfAConstraint)
                {
                    ret |= ConstraintResult.Include;
                }
            }
            if ((constraintFlags & ConstraintFlags.OptionalIfSignaled) != 0)
            {
                // clear Required flag to allow *zero or more* occurrences
                flags &= ~ItemFlags.Required;
            }
            else if ((constraintFlags & ConstraintFlags.RequiredIfSignaled) != 0)
            {
                flags = flags & ~ItemFlags.Required | ItemFlags.Required;
                outConstraint = constraint;
            }

            if ((constraintFlags & ConstraintFlags.DisallowedIfSignaled) != 0)
            {
                flags |= ItemFlags.Disallowed;
                outConstraint = constraint;
            }

            // Marks the item for unique-object handling and returns the constraint along with the
            // mark.
            if ((constraintFlags & ConstraintFlags.UniqueIndirectObjIfSignaled) != 0)
            {
                outConstraint = constraint;
                ret |= ConstraintResult.UniqueObject;
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Holds what is needed to finish validating an absent item after the first pass. Complete
        /// re-runs the signal constraints and, unless they yield Ignore, calls ValidateCompleteNull
        /// with the updated flags and list.
        /// </summary>
        private sealed class ForwardSignalReferenceNullComplete
        {
            #region constructor

            public ForwardSignalReferenceNullComplete(PdfAValidator validator, ref FormatItemDef def,
                ItemDef itemDef, ItemFlags flags, List<SignalConstraint> constraintList)

            {
                _validator = validator;
                _def = def;
                _itemDef = itemDef;
                _flags = flags;
                _constraintList = constraintList;
            }

            #endregion

            #region methods

            /// <summary>
            /// Works on this object's stored flags and list, which ConstraintComplete updates in
            /// place.
            /// </summary>
            public void Complete()
            {
                ConstraintResult complete = _validator.ConstraintComplete(ref _def, _itemDef, ref _flags, ref _constraintList);

                if ((complete & ConstraintResult.MainMask) != ConstraintResult.Ignore)
                {
                    _validator.ValidateCompleteNull(ref _def, _itemDef, _flags, _constraintList);
                }
            }

            #endregion

            #region fields

            private PdfAValidator _validator;
            private FormatItemDef _def;
            private ItemDef _itemDef;
            private ItemFlags _flags;
            private List<SignalConstraint> _constraintList;

            #endregion
        }

        /// <summary>
        /// Counterpart for an item that was present: it also keeps the atom, the validation object
        /// and the first-pass result. Because ConstraintComplete returns only OK or Ignore, _result
        /// | complete equals the first-pass result whenever completion goes ahead.
        /// </summary>
        private sealed class ForwardSignalReferenceComplete
        {
            #region constructor

            public ForwardSignalReferenceComplete(PdfAValidator validator, ref FormatItemDef def,
                ItemDef itemDef, Atom atom, ValidationObject vobj, ItemFlags flags, ConstraintResult result,
                List<SignalConstraint> constraintList)
            {
                _validator = validator;
                _def = def;
                _itemDef = itemDef;
                _atom = atom;
                _vobj = vobj;
                _flags = flags;
                _result = result;
                _constraintList = constraintList;
            }

            #endregion

            #region methods

            public void Complete() 
            {
                ConstraintResult complete = _validator.ConstraintComplete(ref _def, _itemDef, ref _flags, ref _constraintList);

                if ((complete & ConstraintResult.MainMask) != ConstraintResult.Ignore)
                {
                    _validator.ValidateComplete(ref _def, _flags, _result | complete,
                        _constraintList, _atom, _vobj);
                }
            }

            #endregion

            #region fields

            private PdfAValidator _validator;
            private FormatItemDef _def;
            private ItemDef _itemDef;
            private Atom _atom;
            private ValidationObject _vobj;
            private ItemFlags _flags;
            private ConstraintResult _result;
            private List<SignalConstraint> _constraintList;

            #endregion
        }
    }
}

/*
 * Carries the state for validating one atom against one object definition, and derives child
 * contexts as validation descends. Dictionary-like definitions get a reference-counted DefScope,
 * which children reached through the same object share, while child contexts for referenced items
 * start a fresh one; Complete releases this context's reference. Page and Type 3 font resources
 * are passed down unchanged. Tree scopes are inherited, created or dropped according to the item
 * flags, and the direct parent records where a direct object sits. ValidationComparer decides when
 * two contexts are equivalent so that duplicates can be dropped.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;

#endregion

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    /// <summary>
    /// Locates a direct object inside its container: either a dictionary and entry key, with Index
    /// left at 0, or an array and element index, with Entry null.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct DirectParent
    {
        public readonly Atom Atom;
        public readonly string Entry;
        public readonly int Index;
        public DirectParent(DictAtom atom, string entry)
            : this(atom, entry, true)
        { }

        public DirectParent(DictAtom atom, string entry, bool check)
        {
            Atom = atom;
            Entry = entry;
            Index = 0;
        }

        public DirectParent(ArrayAtom atom, int index)
        {
            Atom = atom;
            Entry = null;
            Index = index;
        }
    }

    internal sealed class ValidationContext
    {
        public readonly ObjectDef Def;
        private DefScope _defScope;

        /// <summary>
        /// Only dictionary, abstract dictionary and abstract variant definitions get a DefScope;
        /// for any other definition the context has none until EnsureDefScope creates one.
        /// </summary>
        private static DefScope NewDefScope(ObjectDef def, Atom atom, Atom parent)
        {
            if (def is DictDef || def is AbstractDictDef || def is AbstractVariantDef)
                return new DefScope(atom, parent);
            return null;
        }

        public ValidationContext(ObjectDef def, Atom atom)
        {
            Def = def;
            _defScope = NewDefScope(def, atom, null);
        }

        private ValidationContext(ObjectDef def, DefScope defScope)
        {
            Def = def;
            _defScope = defScope;
        }

        /// <summary>
        /// Derives a context for another definition of the same atom. It shares the source's
        /// DefScope and adds a reference, so that each context's own Complete stays balanced, and
        /// it copies tree, resource and direct-parent state.
        /// </summary>
        public ValidationContext(ValidationContext context, ObjectDef def)
        {
            Def = def;
            _defScope = context._defScope;
            if (_defScope != null)
            {
                _defScope.AddRef();
            }

            _isTreeRoot = context._isTreeRoot;
            _parentHasTreeScope = context._parentHasTreeScope;
            _treeScope = context._treeScope;

            _pageResourcesObj = context._pageResourcesObj;
            _pageResourcesPath = context._pageResourcesPath;
            _pageResources = context._pageResources;

            _type3FontResourcesObj = context._type3FontResourcesObj;
            _type3FontResourcesPath = context._type3FontResourcesPath;
            _type3FontResources = context._type3FontResources;

            _directParent = context._directParent;
        }

        /// <summary>
        /// Exact copy used by CloneTreeScope; it shares _defScope without calling AddRef, unlike
        /// the public constructor above.
        /// </summary>
        private ValidationContext(ValidationContext context)
        {
            Def = context.Def;
            _defScope = context._defScope;

            _isTreeRoot = context._isTreeRoot;
            _parentHasTreeScope = context._parentHasTreeScope;
            _treeScope = context._treeScope;

            _pageResourcesObj = context._pageResourcesObj;
            _pageResourcesPath = context._pageResourcesPath;
            _pageResources = context._pageResources;

            _type3FontResourcesObj = context._type3FontResourcesObj;
            _type3FontResourcesPath = context._type3FontResourcesPath;
            _type3FontResources = context._type3FontResources;

            _directParent = context._directParent;
        }

        #region ValidationContext: Comparer

        public sealed class ValidationComparer
        {
            private ValidationContext _v;

            public ValidationComparer(ValidationContext v)
            {
                _v = v;
            }

            public bool EqualTo(ValidationContext v)
            {
                return Equal(_v, v);
            }

            private static IntPtr GetParentUnwrappedAtom(DefScope defScope)
            {
                if (defScope != null && defScope.Parent != null)
                {
                    return defScope.Parent.UnwrappedAtom;
                }

                return IntPtr.Zero;
            }

            /// <summary>
            /// Two contexts match when both are null, or when all of these hold: they use the same
            /// definition instance; their DefScopes give the same unwrapped parent pointer (zero
            /// when there is no scope or no parent); the tree-root flags agree; and either both
            /// lack a tree scope or both have one whose parents are equal by AtomsEqual. Resources
            /// and the direct parent play no part.
            /// </summary>
            public static bool Equal(ValidationContext v0, ValidationContext v1)
            {
                if (v0 != null)
                {
                    if (v1 != null && (object)v0.Def == (object)v1.Def && (IntPtr)GetParentUnwrappedAtom(v0._defScope) == GetParentUnwrappedAtom(v1._defScope) && v0._isTreeRoot == v1._isTreeRoot)
                    {
                        if (v0._treeScope != null)
                            return v1._treeScope != null && PdfValidator.AtomsEqual(v0._treeScope.Parent, v1._treeScope.Parent);
                        return v1._treeScope == null;
                    }
                }
                else
                {
                    return v1 == null;
                }

                return false;
            }
        }

        #endregion

        #region ValidationContext: State

        /// <summary>
        /// _isTreeRoot marks a context created for a tree-root item. _parentHasTreeScope marks an
        /// item reference whose parent had a tree scope that this context did not inherit.
        /// </summary>
        private bool _isTreeRoot;
        private bool _parentHasTreeScope;
        private TreeScope _treeScope;

        /// <summary>
        /// Each resource triple holds the indirect object, the path within it and the resources
        /// atom; GetChild and the copying constructors pass them on unchanged.
        /// </summary>
        private IndirectObject _pageResourcesObj;
        private string _pageResourcesPath;
        private Atom _pageResources;

        private IndirectObject _type3FontResourcesObj;
        private string _type3FontResourcesPath;
        private Atom _type3FontResources;

        private DirectParent _directParent;

        public bool ParentHasTreeScope
        {
            get { return _parentHasTreeScope; }
        }

        public IndirectObject PageResourcesObject
        {
            get { return _pageResourcesObj; }
        }

        public string PageResourcesPath
        {
            get { return _pageResourcesPath; }
        }

        public Atom PageResources
        {
            get { return _pageResources; }
        }

        public IndirectObject Type3FontResourcesObject
        {
            get { return _type3FontResourcesObj; }
        }

        public string Type3FontResourcesPath
        {
            get { return _type3FontResourcesPath; }
        }

        public Atom Type3FontResources
        {
            get { return _type3FontResources; }
        }

        public Atom DirectParent
        {
            get { return _directParent.Atom; }
        }

        public string DirectEntry
        {
            get { return _directParent.Entry; }
        }

        public int DirectIndex
        {
            get { return _directParent.Index; }
        }

        public void SetPageResources(IndirectObject obj, string path, Atom atom)
        {
            _pageResourcesObj = obj;
            _pageResourcesPath = path;
            _pageResources = atom;
        }

        public void SetType3FontResources(IndirectObject obj, string path, Atom atom)
        {
            _type3FontResourcesObj = obj;
            _type3FontResourcesPath = path;
            _type3FontResources = atom;
        }

        /// <summary>
        /// Takes the struct by ref to avoid a copy on the call; the value is still copied into the
        /// field.
        /// </summary>
        public void SetDirectParent(ref DirectParent v)
        {
            _directParent = v;
        }

        public void SetDirectParent(ValidationContext context)
        {
            _directParent = context._directParent;
        }

        #endregion

        #region ValidationContext: Methods

        /// <summary>
        /// Releases this context's DefScope reference and should be called once per context. The
        /// scope fires Completed when the last sharer has done so.
        /// </summary>
        public void Complete()
        {
            if (_defScope != null)
            {
                _defScope.SubtractRef();
            }
        }

        public DefScope DefScope
        {
            get { return _defScope; }
        }

        public TreeScope TreeScope
        {
            get { return _treeScope; }
        }

        /// <summary>
        /// Index -1 stands for the tree-root signal and is answered from the flag; other indices
        /// are looked up in the DefScope, which must exist.
        /// </summary>
        public bool Signaled(int index)
        {
            switch (index)
            {
                case -1:
                    return _isTreeRoot;
            }
            return _defScope.GetSignal(index) != null;
        }

        /// <summary>
        /// Index -1 has no Signal object, so null is returned even for a tree root.
        /// </summary>
        public Signal GetSignal(int index)
        {
            switch (index)
            {
                case -1:
                    return null;
            }
            return _defScope.GetSignal(index);
        }

        /// <summary>
        /// Creates a scope with no atom or parent for definitions that did not get one from
        /// NewDefScope.
        /// </summary>
        public DefScope EnsureDefScope()
        {
            if (_defScope == null)
            {
                _defScope = new DefScope(null, null);
            }
            return _defScope;
        }

        /// <summary>
        /// The clone gets this context's DefScope atom as its tree parent and its own copy of the
        /// inherited values, so later SetInherited calls on it do not reach this context's tree
        /// scope.
        /// </summary>
        public ValidationContext CloneTreeScope()
        {
            return new ValidationContext(this) { _treeScope = _treeScope.Clone(_defScope == null ? null : _defScope.Atom) };
        }

        /// <summary>
        /// Builds the context for a child item. An item reference starts a new DefScope for the
        /// child's definition, parented to this scope's atom only when that definition references
        /// its parent. Otherwise the child shares this DefScope, and the method adds the reference
        /// that the child will later release.
        /// </summary>
        public ValidationContext GetChild(ObjectDef def, ItemFlags flags, Atom atom, bool isItemRef)
        {
            ValidationContext rv = new ValidationContext(def, isItemRef ? NewDefScope(def, atom, (!def.ReferencesParent || _defScope == null) ? null : _defScope.Atom) : _defScope);
            rv._pageResourcesObj = _pageResourcesObj;
            rv._pageResourcesPath = _pageResourcesPath;
            rv._pageResources = _pageResources;
            rv._type3FontResourcesObj = _type3FontResourcesObj;
            rv._type3FontResourcesPath = _type3FontResourcesPath;
            rv._type3FontResources = _type3FontResources;
            if (!isItemRef && _defScope != null)
            {
                _defScope.AddRef();
            }

            // Tree-root items start a fresh tree scope with no parent. Direct children, and
            // references flagged as tree child, sibling or leaf count, share this tree scope. Any
            // other reference drops the scope and only records in _parentHasTreeScope that one
            // existed.
            if ((flags & ItemFlags.IsTreeRoot) != 0)
            {
                rv._isTreeRoot = true;
                rv._treeScope = new TreeScope(null);
            }
            else
            if (!isItemRef || (flags & (ItemFlags.IsTreeChild | ItemFlags.IsTreeSibling | ItemFlags.IsTreeLeafCount)) != 0)
            {
                rv._treeScope = _treeScope;
            }
            else
            if (_treeScope != null)
            {
                rv._parentHasTreeScope = true;
            }

            return rv;
        }

        #endregion
    }
}

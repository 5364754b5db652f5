using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.IG.Elements {
    /// <summary>
    /// Generic implementation for name (<see cref="GroupElement20{TVal}" />) or number (<see cref="ElementArray{TVal}" />) tree.
    /// </summary>
    /// <typeparam name="TKey">Enter <see cref="int" /> or <see cref="string" /> only.</typeparam>
    /// <typeparam name="TVal"><see cref="Element" /> type of the values stored in the tree.</typeparam>
    [DebuggerDisplay("{DebugValue,nq}")]
    [Serializable]
    internal abstract partial class NameOrNumberTree<TKey, TVal> : IDictionary<TKey, TVal>, IDictionary
        where TVal : Element, new() {
        private DisplayElement root;
        private int maxNodeSize, minNodeSize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private KeyCollection _keys;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueCollection2 _values;

        protected NameOrNumberTree() {
            // Only string and int keys are supported, because every helper below branches on
            // exactly these two types and throws otherwise.
            if (typeof(TKey) != typeof(string) && typeof(TKey) != typeof(int)) {
                throw new InvalidOperationException(ManifestStrings.ResolveString(-42017734) + typeof(TKey).ToString() + ManifestStrings.ResolveString(-42046708));
            }

            // The defaults give SplitNode a group size of 200 / 4 = 50 items per new node.
            SetMaxNodeSize(200);
            SetMinNodeSize(4);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Root">Must be a name (<see cref="GroupElement20{TVal}" />) or number (<see cref="ElementArray{TVal}" />) tree.</param>
        public NameOrNumberTree(DisplayElement Root) {
            // A string-keyed tree needs a GroupElement20 root and an int-keyed one an ElementArray
            // root, since all node casts below assume the matching pair.
            if (typeof(TKey) == typeof(string) && !(Root.GetType().IsGenericType && Root.GetType().GetGenericTypeDefinition() == typeof(GroupElement20<>))) {
                throw new InvalidOperationException(ManifestStrings.ResolveString(-42017772));
            }

            if (typeof(TKey) == typeof(int) && !(Root.GetType().IsGenericType && Root.GetType().GetGenericTypeDefinition() == typeof(ElementArray<>))) {
                throw new InvalidOperationException(ManifestStrings.ResolveString(-42017615));
            }

            SetRoot(Root);
            SetMaxNodeSize(200);
            SetMinNodeSize(4);
        }

        /// <summary>
        /// Gets the root node of the tree.
        /// </summary>
        /// <returns>Object of type <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/>.</returns>
        public DisplayElement GetRoot() {
            return root;
        }

        /// <summary>
        /// Sets the root node of the tree.
        /// </summary>
        /// <param name="Root">Object of type <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/>.</param>
        protected void SetRoot(DisplayElement Root) {
            root = Root;
        }

        /// <summary>
        /// Gets the maximum size of a node.
        /// </summary>
        /// <returns>Maximum size of a node.</returns>
        public int GetMaxNodeSize() {
            return maxNodeSize;
        }

        /// <summary>
        /// Sets the maximum size of a node.
        /// </summary>
        /// <param name="MaxNodeSize">Maximum size of a node.</param>
        public void SetMaxNodeSize(int MaxNodeSize) {
            maxNodeSize = MaxNodeSize;
        }

        /// <summary>
        /// Gets the minimum size of a node.
        /// </summary>
        /// <returns>Minimum size of a node.</returns>
        public int GetMinNodeSize() {
            return minNodeSize;
        }

        /// <summary>
        /// Sets the minimum size of a node.
        /// </summary>
        /// <param name="MinNodeSize">Minimum size of a node.</param>
        public void SetMinNodeSize(int MinNodeSize) {
            minNodeSize = MinNodeSize;
        }

        /// <summary>
        /// Gets the type of <see cref="Element"/>(s) that can be stored in this tree.
        /// </summary>
        /// <returns>The type of <see cref="Element"/>(s) that can be stored in this tree.</returns>
        public Type GetValueType() {
            return typeof(TVal);
        }

        /// <summary>
        /// Compares a supplied key with a key in a node.
        /// </summary>
        /// <param name="LeftOperand">A key</param>
        /// <param name="RightOperand">A key to compare to.</param>
        /// <returns>A positive value if <paramref name="LeftOperand" /> is greater than <paramref name="RightOperand" />.
        /// A negative value if <paramref name="LeftOperand" /> is less than <paramref name="RightOperand" />.
        /// Zero if they are equal.
        /// </returns>
        protected int CompareKeys(TKey LeftOperand, TKey RightOperand) {
            // 
            // Byte by byte comparison for PDFName here.
            // 
            if (typeof(TKey) == typeof(string)) {
                var v1 = (string)(object)LeftOperand;
                var v2 = (string)(object)RightOperand;
                // Ordinal comparison orders by UTF-16 code units, with no culture rules, so the
                // ordering stays stable across machines.
                return string.CompareOrdinal(v1, v2);
            }
            if (typeof(TKey) == typeof(int)) {
                var v1 = (int)(object)LeftOperand;
                var v2 = (int)(object)RightOperand;
                // The comparison returns the difference, so only its sign is meaningful to
                // callers.
                return v1 - v2;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Constructs a node element of type <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/> type).
        /// </summary>
        /// <returns>Node element of type <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/> type).</returns>
        protected DisplayElement CreateNode() {
            if (typeof(TKey) == typeof(string)) {
                // New nodes are tied to the root as their parent element.
                return new GroupElement20<TVal>(GetRoot(), default(CreateMode));
            }

            if (typeof(TKey) == typeof(int)) {
                return new ElementArray<TVal>(GetRoot(), default(CreateMode));
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gets whether the node is a leaf node or not.
        /// Leaf nodes have value pairs (key-value).
        /// Non-leaf nodes have 'kids'.
        /// </summary>
        /// <param name="Node">The node to check.</param>
        /// <returns>True if node is a leaf node, false otherwise.</returns>
        protected bool HasEntries(DisplayElement Node) {
            if (typeof(TKey) == typeof(string)) {
                // A node counts as a leaf when its entries array exists, even if it is empty. A
                // node with neither entries nor kids makes the traversals throw.
                return ((GroupElement20<TVal>)(object)Node).GetPairs() != null;
            }

            if (typeof(TKey) == typeof(int)) {
                return ((ElementArray<TVal>)(object)Node).GetEntries() != null;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gets the size of a leaf node. The size is the total number of elements of the key-value pairs in a leaf node.
        /// </summary>
        /// <param name="LeafNode">The <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) leaf node.</param>
        /// <returns>The total number of elements of the key-value pairs in a leaf node.</returns>
        protected int GetEntryCount(DisplayElement LeafNode) {
            if (typeof(TKey) == typeof(string)) {
                return ((GroupElement20<TVal>)(object)LeafNode).GetPairs().Count;
            }

            if (typeof(TKey) == typeof(int)) {
                return ((ElementArray<TVal>)(object)LeafNode).GetEntries().Count;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gets the element (key or value) of a leaf node at given index.
        /// </summary>
        /// <param name="LeafNode">The <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) leaf node.</param>
        /// <param name="Index">Index of the element.</param>
        /// <returns>Key or value element of the node.</returns>
        protected Element GetEntryElement(DisplayElement LeafNode, int Index) {
            if (typeof(TKey) == typeof(string)) {
                return ((GroupElement20<TVal>)(object)LeafNode).GetPairs()[Index];
            }

            if (typeof(TKey) == typeof(int)) {
                return ((ElementArray<TVal>)(object)LeafNode).GetEntries()[Index];
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Adds an element to a leaf node.
        /// </summary>
        /// <param name="LeafNode">The <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) leaf node.</param>
        /// <param name="Element">The <see cref="Element"/> to add.</param>
        protected void AddEntry(DisplayElement LeafNode, Element Element) {
            // int.MaxValue always fails the Index < Count test in InsertEntry, so this appends.
            InsertEntry(LeafNode, Element, int.MaxValue);
        }

        /// <summary>
        /// Adds an element to a leaf node at the specified index.
        /// </summary>
        /// <param name="LeafNode">The <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) leaf node.</param>
        /// <param name="Element">The <see cref="Element"/> to add.</param>
        /// <param name="Index">Index at which the <see cref="Element" /> parameter is added.</param>
        protected void InsertEntry(DisplayElement LeafNode, Element Element, int Index) {
            if (typeof(TKey) == typeof(string)) {
                var leafNode = (GroupElement20<TVal>)(object)LeafNode;
                // The entries array is created on first insert, which is what turns a bare node
                // into a leaf for HasEntries.
                if (leafNode.GetPairs() == null) {
                    leafNode.SetNames(new ArrayElement<Element>(leafNode, default(CreateMode)));
                }

                if (Index < leafNode.GetPairs().Count) {
                    leafNode.GetPairs().Insert(Index, Element);
                } else {
                    leafNode.GetPairs().Add(Element);
                }
            } else if (typeof(TKey) == typeof(int)) {
                var leafNode = (ElementArray<TVal>)(object)LeafNode;
                if (leafNode.GetEntries() == null) {
                    leafNode.SetNumbers(new ArrayElement<Element>(leafNode, default(CreateMode)));
                }

                if (Index < leafNode.GetEntries().Count) {
                    leafNode.GetEntries().Insert(Index, Element);
                } else {
                    leafNode.GetEntries().Add(Element);
                }
            } else {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Removes an element from a leaf node.
        /// </summary>
        /// <param name="LeafNode">The <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) leaf node.</param>
        /// <param name="Index">Index of the element to remove.</param>
        protected void RemoveEntryAt(DisplayElement LeafNode, int Index) {
            if (typeof(TKey) == typeof(string)) {
                ((GroupElement20<TVal>)(object)LeafNode).GetPairs().RemoveAt(Index);
            } else if (typeof(TKey) == typeof(int)) {
                ((ElementArray<TVal>)(object)LeafNode).GetEntries().RemoveAt(Index);
            } else {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Removes all elements in a leaf node.
        /// </summary>
        /// <param name="LeafNode">The <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) leaf node.</param>
        protected void ClearEntries(DisplayElement LeafNode) {
            if (typeof(TKey) == typeof(string)) {
                ((GroupElement20<TVal>)(object)LeafNode).SetNames(null);
            } else if (typeof(TKey) == typeof(int)) {
                ((ElementArray<TVal>)(object)LeafNode).SetNumbers(null);
            } else {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets the key held by a key element.
        /// </summary>
        /// <param name="Node">The key element.</param>
        /// <returns>The key in this element.</returns>
        protected TKey GetElementKey(Element Node) {
            if (typeof(TKey) == typeof(string)) {
                return (TKey)(object)Node.GetName().Text;
            }
            if (typeof(TKey) == typeof(int)) {
                return (TKey)(object)Node.GetNumber().IntValue;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Constructs a key element for a given key.
        /// </summary>
        /// <param name="Key">The key.</param>
        /// <returns>The key element.</returns>
        protected Element CreateKeyElement(TKey Key) {
            if (typeof(TKey) == typeof(string)) {
                return new Element(new StringAtom((string)(object)Key), GetRoot().GetDocument());
            }

            if (typeof(TKey) == typeof(int)) {
                return new Element(new NumberAtom((int)(object)Key), GetRoot().GetDocument());
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gets whether the node is an intermediate node or not.
        /// Intermediate nodes have kid nodes.
        /// </summary>
        /// <param name="Node">Node to check.</param>
        /// <returns>True if Node is an intermediate node, false otherwise.</returns>
        protected bool HasChildren(DisplayElement Node) {
            if (typeof(TKey) == typeof(string)) {
                return ((GroupElement20<TVal>)(object)Node).GetGroups() != null;
            }

            if (typeof(TKey) == typeof(int)) {
                return ((ElementArray<TVal>)(object)Node).GetChildNodes() != null;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gets the number of kid nodes in an intermediate node.
        /// </summary>
        /// <param name="IntermediateNode">The intermediate <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) node.</param>
        /// <returns>Number of kid nodes in the intermediate node.</returns>
        protected int GetChildCount(DisplayElement IntermediateNode) {
            if (typeof(TKey) == typeof(string)) {
                var kids = ((GroupElement20<TVal>)(object)IntermediateNode).GetGroups();
                // An absent kids array counts as zero kids instead of throwing.
                return kids == null ? 0 : kids.Count;
            }

            if (typeof(TKey) == typeof(int)) {
                var kids = ((ElementArray<TVal>)(object)IntermediateNode).GetChildNodes();
                return kids == null ? 0 : kids.Count;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gets the kid node from an intermediate node at the specified index.
        /// </summary>
        /// <param name="IntermediateNode">The intermediate <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) node.</param>
        /// <param name="Index">The index of the kid node.</param>
        /// <returns>Kid node at the specified <paramref name="Index" /></returns>
        protected DisplayElement GetChildAt(DisplayElement IntermediateNode, int Index) {
            if (typeof(TKey) == typeof(string)) {
                return ((GroupElement20<TVal>)(object)IntermediateNode).GetGroups()[Index];
            }

            if (typeof(TKey) == typeof(int)) {
                return ((ElementArray<TVal>)(object)IntermediateNode).GetChildNodes()[Index];
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Adds a kid node to an intermediate node.
        /// </summary>
        /// <param name="IntermediateNode">The intermediate <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) node.</param>
        /// <param name="Intermediate">The kid node to add.</param>
        protected void AddChild(DisplayElement IntermediateNode, DisplayElement Intermediate) {
            // As with AddEntry, int.MaxValue forces an append.
            InsertChild(IntermediateNode, Intermediate, int.MaxValue);
        }

        /// <summary>
        /// Adds a kid node to an intermediate node at the specified index.
        /// </summary>
        /// <param name="IntermediateNode">The intermediate <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) node.</param>
        /// <param name="Intermediate">The kid node to add.</param>
        /// <param name="Index">Index at which the kid node is added.</param>
        protected void InsertChild(DisplayElement IntermediateNode, DisplayElement Intermediate, int Index) {
            if (typeof(TKey) == typeof(string)) {
                var intermediateNode = (GroupElement20<TVal>)(object)IntermediateNode;
                if (intermediateNode.GetGroups() == null) {
                    intermediateNode.SetKids(new ArrayElement<GroupElement20<TVal>>(intermediateNode, default(CreateMode)));
                }

                if (Index < intermediateNode.GetGroups().Count) {
                    intermediateNode.GetGroups().Insert(Index, (GroupElement20<TVal>)(object)Intermediate);
                } else {
                    intermediateNode.GetGroups().Add((GroupElement20<TVal>)(object)Intermediate);
                }
            } else if (typeof(TKey) == typeof(int)) {
                var intermediateNode = (ElementArray<TVal>)(object)IntermediateNode;
                if (intermediateNode.GetChildNodes() == null) {
                    intermediateNode.SetKids(new ArrayElement<ElementArray<TVal>>(intermediateNode, default(CreateMode)));
                }

                if (Index < intermediateNode.GetChildNodes().Count) {
                    intermediateNode.GetChildNodes().Insert(Index, (ElementArray<TVal>)(object)Intermediate);
                } else {
                    intermediateNode.GetChildNodes().Add((ElementArray<TVal>)(object)Intermediate);
                }
            } else {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Removes a kid node from an intermediate node.
        /// </summary>
        /// <param name="IntermediateNode">The intermediate <see cref="GroupElement20{TVal}"/> or <see cref="ElementArray{TVal}"/> (depending on <typeparamref name="TKey"/>) node.</param>
        /// <param name="Index">Index of the kid node to remove.</param>
        protected void RemoveChildAt(DisplayElement IntermediateNode, int Index) {
            if (typeof(TKey) == typeof(string)) {
                ((GroupElement20<TVal>)(object)IntermediateNode).GetGroups().RemoveAt(Index);
            } else if (typeof(TKey) == typeof(int)) {
                ((ElementArray<TVal>)(object)IntermediateNode).GetChildNodes().RemoveAt(Index);
            } else {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets the range of a node.
        /// Range is the values of first and last keys in the node.
        /// Names or numbers tree is a balanced tree. Range is used to reduce the number of nodes we need to go through to find a value for a key.
        /// </summary>
        /// <param name="Node">Leaf or intermediate node.</param>
        /// <returns>Range of node values.</returns>
        protected KeyRange GetNodeBounds(DisplayElement Node) {
            if (typeof(TKey) == typeof(string)) {
                var limits = ((GroupElement20<TVal>)(object)Node).GetRange();
                // Limits need at least two elements. Fewer, or none at all as on a root, gives
                // null, and callers must handle that.
                if (limits != null && limits.Count >= 2) {
                    return new KeyRange(limits[0], limits[1]);
                }
            } else if (typeof(TKey) == typeof(int)) {
                var limits = ((ElementArray<TVal>)(object)Node).GetRange();
                if (limits != null && limits.Count >= 2) {
                    return new KeyRange(limits[0], limits[1]);
                }
            } else {
                throw new ArgumentException();
            }

            return null;
        }

        /// <summary>
        /// Sets a range to a node.
        /// </summary>
        /// <param name="Node">Node to set the range.</param>
        /// <param name="Range">The range to set to node.</param>
        /// <returns>The range object set to node.</returns>
        protected KeyRange SetNodeBounds(DisplayElement Node, KeyRange Range) {
            if (typeof(TKey) == typeof(string)) {
                var firstKey = (string)(object)Range.FirstKey;
                var lastKey = (string)(object)Range.LastKey;

                ((GroupElement20<TVal>)(object)Node).SetLimits(new string[] { firstKey, lastKey });
                return Range;
            }

            if (typeof(TKey) == typeof(int)) {
                var firstKey = (int)(object)Range.FirstKey;
                var lastKey = (int)(object)Range.LastKey;

                ((ElementArray<TVal>)(object)Node).SetLimits(new int[] { firstKey, lastKey });
                return Range;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gets a value for a key.
        /// This method traverses into the tree.
        /// </summary>
        /// <param name="Key">The key for which we need to get the value from the tree.</param>
        /// <param name="RootNode">Root node of the tree.</param>
        /// <param name="Path">Path taken to get to the value for key.</param>
        /// <param name="Locks">Locks hash set to avoid circular references.</param>
        /// <returns>Value for <paramref name="Key" />.</returns>
        protected TVal FindValue(TKey Key, DisplayElement RootNode, List<PathStep> Path, HashSet<int> Locks) {
            // Each indirect node's reference number is recorded on the way down. Meeting the same
            // number again means the tree loops back on itself, and that throws instead of
            // recursing forever.
            if (RootNode.GetReference() != null) {
                if (Locks.Contains(RootNode.GetReference().ObjectNumber)) {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42017582));
                }
                Locks.Add(RootNode.GetReference().ObjectNumber);
            }
            if (HasChildren(RootNode)) {
                for (int I = 0, Size = GetChildCount(RootNode); I < Size; I++) {
                    var childNode = GetChildAt(RootNode, I);
                    var range = GetNodeBounds(childNode);
                    // A child is entered only when Key lies inside its inclusive [FirstKey,
                    // LastKey] bounds. Every child of an intermediate node must therefore carry
                    // limits, because GetNodeBounds returns null for a node without them.
                    bool firstKeyFound = CompareKeys(Key, range.FirstKey) >= 0;
                    bool lastKeyFound = CompareKeys(Key, range.LastKey) <= 0;
                    if (firstKeyFound && lastKeyFound) {
                        if (Path != null) {
                            Path.Add(new PathStep(RootNode, I));
                        }

                        return FindValue(Key, childNode, Path, Locks);
                    }
                }
            } else if (HasEntries(RootNode)) {
                // Leaf entries are stored flat, with keys at even indices and values at the
                // following odd index, so the loop steps by 2. For example, entries [k0, v0, k1,
                // v1] give a count of 4 and 2 pairs.
                for (int I = 0, Size = GetEntryCount(RootNode); I < Size; I += 2) {
                    if (CompareKeys(Key, GetElementKey(GetEntryElement(RootNode, I))) == 0) {
                        if (Path != null) {
                            Path.Add(new PathStep(RootNode, I));
                        }

                        return GetValue(GetEntryElement(RootNode, I + 1));
                    }
                }
            } else {
                throw new ArgumentException(ManifestStrings.ResolveString(-42017482));
            }

            // Null means "not found". TryGetValue, ContainsKey and RemoveKey all treat a null
            // result as an absent key, so storing a null value would make a key look missing.
            return null;
        }

        /// <summary>
        /// Sets a value for a key.
        /// This method traverses into the tree.
        /// </summary>
        /// <param name="Key">Key for which the value need to be set.</param>
        /// <param name="Value">Value to set for <paramref name="Key" />.</param>
        /// <param name="Node">Current node to start travseral. Should start with root node.</param>
        /// <param name="Path">Path taken to set the value for the key.</param>
        /// <param name="IsKeyNew">Is the key a new one or an existing one? If set for new key and key already exists then ArgumentException thrown.</param>
        /// <param name="Locks">Locks hash set to avoid circular references.</param>
        protected void InsertValue(TKey Key, TVal Value, DisplayElement Node, List<PathStep> Path, bool IsKeyNew, HashSet<int> Locks) {
            if (Node.GetReference() != null) {
                if (Locks.Contains(Node.GetReference().ObjectNumber)) {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42017582));
                }
                Locks.Add(Node.GetReference().ObjectNumber);
            }

            if (HasChildren(Node)) {
                int size = GetChildCount(Node);
                for (int I = 0; I < size; I++) {
                    var childNode = GetChildAt(Node, I);
                    var childNodeRange = GetNodeBounds(childNode);
                    bool firstKeyFound = CompareKeys(Key, childNodeRange.FirstKey) >= 0;
                    bool lastKeyFound = CompareKeys(Key, childNodeRange.LastKey) <= 0;

                    // Children are scanned left to right, and the first child whose bounds contain
                    // Key receives it. Because sibling ranges are sorted and do not overlap, at
                    // most one child can match.
                    if (firstKeyFound && lastKeyFound) {
                        if (Path != null) {
                            Path.Add(new PathStep(Node, I));
                        }

                        InsertValue(Key, Value, childNode, Path, IsKeyNew, Locks);
                        break;
                    }

                    // Key sorts before this child's first key and fell outside every earlier
                    // child, so it goes into this child and the child's lower bound is widened to
                    // Key. For example, children [b..d] and [f..h] with Key "e" land in [f..h],
                    // which becomes [e..h].
                    if (!firstKeyFound) {
                        if (Path != null) {
                            Path.Add(new PathStep(Node, I));
                        }

                        InsertValue(Key, Value, childNode, Path, IsKeyNew, Locks);
                        childNodeRange.FirstKey = Key;
                        SetNodeBounds(childNode, childNodeRange);
                        break;
                    }

                    // Key is greater than every child's range, so it is appended into the last
                    // child and that child's upper bound is stretched to Key.
                    if (I == size - 1 && !lastKeyFound) {
                        if (Path != null) {
                            Path.Add(new PathStep(Node, I));
                        }

                        InsertValue(Key, Value, childNode, Path, IsKeyNew, Locks);
                        childNodeRange.LastKey = Key;
                        SetNodeBounds(childNode, childNodeRange);
                        break;
                    }
                }

                // An intermediate node with an empty kids array gets a fresh leaf holding just
                // this pair, with limits [Key, Key].
                if (size == 0) {
                    var newChildNode = CreateNode();
                    AddChild(Node, newChildNode);
                    AddEntry(newChildNode, CreateKeyElement(Key));
                    AddEntry(newChildNode, Value);
                    SetNodeBounds(newChildNode, new KeyRange(Key, Key));
                }
            } else if (HasEntries(Node)) {
                bool added = false;
                int size = GetEntryCount(Node);
                for (int I = 0; I < size; I += 2) {
                    var key = GetElementKey(GetEntryElement(Node, I));
                    if (CompareKeys(Key, key) == 0) {
                        if (IsKeyNew) {
                            throw new ArgumentException(ManifestStrings.ResolveString(-42017439));
                        }

                        if (Path != null) {
                            Path.Add(new PathStep(Node, I));
                        }

                        RemoveEntryAt(Node, I + 1);
                        InsertEntry(Node, Value, I + 1);

                        added = true;
                        break;
                    }

                    if (CompareKeys(Key, key) < 0) {
                        if (Path != null) {
                            Path.Add(new PathStep(Node, I));
                        }

                        InsertEntry(Node, CreateKeyElement(Key), I);
                        InsertEntry(Node, Value, I + 1);

                        // A new smallest key in this leaf lowers the leaf's own lower limit. Nodes
                        // without limits, such as a root leaf, are left as they are.
                        if (I == 0) {
                            var parentRange = GetNodeBounds(Node);
                            if (parentRange != null) {
                                parentRange.FirstKey = Key;
                                SetNodeBounds(Node, parentRange);
                            }
                        }

                        added = true;
                        break;
                    }
                }

                // Key is larger than every key in the leaf, so the pair is appended and the upper
                // limit raised. The path index recorded here is the entry count before the append.
                if (!added) {
                    if (Path != null) {
                        Path.Add(new PathStep(Node, size));
                    }

                    // Add at the end.
                    AddEntry(Node, CreateKeyElement(Key));
                    AddEntry(Node, Value);

                    var parentRange = GetNodeBounds(Node);
                    if (parentRange != null) {
                        parentRange.LastKey = Key;
                        SetNodeBounds(Node, parentRange);
                    }
                }
            } else {
                throw new ArgumentException(ManifestStrings.ResolveString(-42017482));
            }
        }

        /// <summary>
        /// Repairs the tree after adding a node.
        /// Nodes on the path that reached the maximum node size are split.
        /// </summary>
        /// <param name="Path">The path taken to set the value.</param>
        protected void RebalancePath(List<PathStep> Path) {
            if (Path.Count > 0) {
                var leaf = Path[Path.Count - 1].GetNode();
                // Leaf size is measured in pairs, not raw elements. The last path step is the node
                // that finally received the pair, and it is split with no parent, meaning in
                // place.
                int leafSize = HasEntries(leaf) ? GetEntryCount(leaf)/2 : 0;
                if (leafSize >= GetMaxNodeSize()) {
                    SplitNode(leaf);
                }
            }

            // The walk goes from the leaf's parent upward, so a split lower down has already added
            // its new kids before the ancestor's size is checked. Each node is split in place,
            // like the leaf above.
            for (int I = Path.Count - 2; I >= 0; I--) {
                var Node = Path[I].GetNode();
                int leafSize = HasEntries(Node) ? GetEntryCount(Node) : 0;
                int intermediateSize = HasChildren(Node) ? GetChildCount(Node) : 0;
                if (leafSize / 2 >= GetMaxNodeSize() || intermediateSize >= GetMaxNodeSize()) {
                    SplitNode(Node);
                }
            }
        }

        /// <summary>
        /// Splits a subtree in the Names or Numbers tree if size of subtree hit beyond specified limits.
        /// </summary>
        /// <param name="Node">The node to split in place.</param>
        protected void SplitNode(DisplayElement Node) {
            // Group size is the number of pairs or kids per new node. With the defaults 200 / 4 it
            // is 50, so a leaf of 120 pairs becomes three leaves of 50, 50 and 20. A minimum
            // greater than the maximum would give 0, so it is clamped to 1.
            int groupSize = GetMaxNodeSize() / GetMinNodeSize();
            if (groupSize < 1) {
                groupSize = 1;
            }
            int intermediateSize = HasChildren(Node) ? GetChildCount(Node) : 0;
            int leafSize = HasEntries(Node) ? GetEntryCount(Node)/2 : 0;

            int N = intermediateSize > 0 ? intermediateSize : leafSize;

            // A node that already fits in one group is left unsplit, since splitting it would just
            // wrap it in a single new node.
            if (N <= groupSize) {
                return;
            }

            // Node is split in place, as the root always is. A root cannot be replaced, because
            // callers keep it through GetRoot. Instead its contents are redistributed into new kids
            // inserted at the front of the node itself.
            int Index = 0;

            if (HasChildren(Node)) {
                DisplayElement child = null;
                KeyRange childRange = null;
                for (int I = 0; I < N; I++) {
                    var childNode = GetChildAt(Node, I + Index);
                    // A new group starts every groupSize items and takes its lower bound from the
                    // first item. Its upper bound is written when the group's last item, or the
                    // overall last item, is reached.
                    if (I % groupSize == 0) {
                        child = CreateNode();
                        InsertChild(Node, child, Index++);
                        childRange = GetNodeBounds(childNode);
                    }

                    if (I % groupSize == groupSize - 1 || I == N - 1) {
                        childRange.LastKey = GetNodeBounds(childNode).LastKey;
                        SetNodeBounds(child, childRange);
                    }

                    AddChild(child, childNode);
                }
            } else if (HasEntries(Node)) {
                DisplayElement leaf = null;
                KeyRange leafRange = null;
                for (int I = 0; I < N; I++) {
                    var key = GetEntryElement(Node, I * 2);
                    var value = GetEntryElement(Node, I * 2 + 1);
                    if (I % groupSize == 0) {
                        leaf = CreateNode();
                        InsertChild(Node, leaf, Index++);
                        // The last key is a placeholder at this point. It is always overwritten
                        // before the group's limits are stored, because the last item of every
                        // group hits the branch below.
                        leafRange = new KeyRange(GetElementKey(key), default(TKey));
                    }

                    if (I % groupSize == groupSize - 1 || I == N - 1) {
                        leafRange.LastKey = GetElementKey(key);
                        SetNodeBounds(leaf, leafRange);
                    }

                    AddEntry(leaf, key);
                    AddEntry(leaf, value);
                }
            }

            // The original kids now sit after the newly inserted ones, starting at Index, and are
            // removed. The leaf entries are dropped by clearing the array to null, which turns the
            // node into a pure intermediate node.
            for (int I = 0; I < intermediateSize; I++) {
                // Index now points just past the newly inserted group nodes, so removing there
                // repeatedly drops the original kids one by one.
                RemoveChildAt(Node, Index);
            }
            ClearEntries(Node);
        }

        /// <summary>
        /// Removes a pair of (key-value) from this tree.
        /// </summary>
        /// <param name="Key">The key.</param>
        /// <returns>False if key does not exist for some reason, true if it exists and removed.</returns>
        protected bool RemoveKey(TKey Key) {
            var path = new List<PathStep>();
            // The path filled in by FindValue ends at the leaf, with the key's entry index. The
            // earlier steps hold each ancestor and the child index taken.
            if (FindValue(Key, GetRoot(), path, new HashSet<int>()) == null) {
                return false;
            }

            // FindValue has already succeeded here, so the path is non-empty and its last step is
            // a leaf.
            var lastNode = path[path.Count - 1];
            var node = lastNode.GetNode();
            int index = lastNode.GetIndex();
            // These flags are taken before removal. Afterwards the index no longer points at the
            // old first or last pair.
            bool isFirstKey = index == 0;
            bool isLastKey = index == GetEntryCount(node) - 2;

            // Removing at the same index twice deletes the key and then its value, because the
            // value shifts down into the key's slot after the first removal.
            RemoveEntryAt(node, index);
            RemoveEntryAt(node, index);

            // A leaf emptied by the removal keeps its stale limits here. It is unlinked from its
            // parent in the loop below instead.
            if (GetEntryCount(node) > 0) {
                var range = GetNodeBounds(node);
                if (range != null) {
                    if (isFirstKey) {
                        range.FirstKey = GetElementKey(GetEntryElement(node, 0));
                    }

                    if (isLastKey) {
                        // The new last key sits two elements before the end, since the final
                        // element is its value.
                        range.LastKey = GetElementKey(GetEntryElement(node, GetEntryCount(node) - 2));
                    }

                    if (isFirstKey || isLastKey) {
                        SetNodeBounds(node, range);
                    }
                }
            }

            // Go backwards.
            for (int I = path.Count - 2; I >= 0; I--) {
                PathStep pathNode = path[I];
                var parentNode = pathNode.GetNode();
                bool isFirstNode = pathNode.GetIndex() == 0;
                bool isLastNode = pathNode.GetIndex() == GetChildCount(parentNode) - 1;

                // An emptied child is detached from its parent. Because node becomes the parent on
                // each step, this can cascade upward, removing ancestors that end up with no kids.
                if ((HasEntries(node) && GetEntryCount(node) == 0) || (HasChildren(node) && GetChildCount(node) == 0)) {
                    RemoveChildAt(parentNode, pathNode.GetIndex());
                }

                // Only a change at an edge child can move a parent's bounds, so the parent's
                // limits are refreshed from its current first and last kids.
                if (isFirstNode || isLastNode) {
                    int parentSize = GetChildCount(parentNode);
                    if (parentSize > 0) {
                        var parentRange = GetNodeBounds(parentNode);
                        if (parentRange != null) {
                            if (isFirstNode) {
                                parentRange.FirstKey = GetNodeBounds(GetChildAt(parentNode, 0)).FirstKey;
                            }

                            if (isLastNode) {
                                parentRange.LastKey = GetNodeBounds(GetChildAt(parentNode, parentSize - 1)).LastKey;
                            }

                            SetNodeBounds(parentNode, parentRange);
                        }
                    }
                }

                // Moving up one level, the parent becomes the node checked for emptiness at the
                // next ancestor.
                node = parentNode;
            }

            return true;
        }

        /// <summary>
        /// Gets the key-value pairs in this tree.
        /// </summary>
        /// <param name="Objects">Dictionary to build the pairs.</param>
        /// <param name="Node">Tree node.</param>
        /// <param name="Locks">Locks hash set to avoid circular references.</param>
        protected void CopyEntriesTo(IDictionary<TKey, TVal> Objects, DisplayElement Node, HashSet<int> Locks) {
            if (HasChildren(Node)) {
                for (int I = 0, Size = GetChildCount(Node); I < Size; I++) {
                    var child = GetChildAt(Node, I);
                    // Kids are tracked by their owning document's object number, which is a
                    // different key from the reference numbers used by FindValue and InsertValue.
                    var number = child.GetOwningDocument().ObjectId;
                    if (Locks.Contains(number)) {
                        throw new ArgumentException(ManifestStrings.ResolveString(-42017582));
                    }
                    Locks.Add(number);
                    CopyEntriesTo(Objects, child, Locks);
                }
            } else if (HasEntries(Node)) {
                for (int I = 0, Size = GetEntryCount(Node); I < Size; I += 2) {
                    var key = GetElementKey(GetEntryElement(Node, I));
                    var value = GetValue(GetEntryElement(Node, I + 1));
                    // IDictionary.Add throws on a duplicate key, so a key that appears in two
                    // leaves makes enumeration fail instead of silently keeping one value.
                    Objects.Add(key, value);
                }
            } else {
                throw new ArgumentException(ManifestStrings.ResolveString(-42017482));
            }
        }

        /// <summary>
        /// Gets the keys in this tree.
        /// </summary>
        /// <param name="Keys">Set to get the keys.</param>
        /// <param name="Node">Tree node.</param>
        /// <param name="Locks">Locks hash set to avoid circular references.</param>
        protected void CollectKeys(ISet<TKey> Keys, DisplayElement Node, HashSet<int> Locks) {
            if (HasChildren(Node)) {
                for (int I = 0, Size = GetChildCount(Node); I < Size; I++) {
                    var child = GetChildAt(Node, I);
                    if (child.GetOwningDocument() != null) {
                        var number = child.GetOwningDocument().ObjectId;
                        if (Locks.Contains(number)) {
                            throw new ArgumentException(ManifestStrings.ResolveString(-42017582));
                        }
                        Locks.Add(number);
                    }
                    CollectKeys(Keys, child, Locks);
                }
            } else if (HasEntries(Node)) {
                for (int I = 0, Size = GetEntryCount(Node); I < Size; I += 2) {
                    var key = GetElementKey(GetEntryElement(Node, I));
                    // Keys go into a set, so a key repeated across leaves appears only once in the
                    // key view.
                    Keys.Add(key);
                }
            } else {
                throw new ArgumentException(ManifestStrings.ResolveString(-42017482));
            }
        }

        /// <summary>
        /// Gets the number of key-value pairs in this tree.
        /// </summary>
        /// <param name="Node">Tree node.</param>
        /// <param name="Locks">Locks hash set to avoid circular references.</param>
        /// <returns>Total count of key-value pairs in the tree.</returns>
        protected int CountEntries(DisplayElement Node, HashSet<int> Locks) {
            int size = 0;
            if (HasChildren(Node)) {
                for (int I = 0, Size = GetChildCount(Node); I < Size; I++) {
                    var child = GetChildAt(Node, I);
                    var number = child.GetOwningDocument().ObjectId;
                    if (Locks.Contains(number)) {
                        throw new ArgumentException(ManifestStrings.ResolveString(-42017582));
                    }
                    Locks.Add(number);
                    size += CountEntries(child, Locks);
                }
            } else if (HasEntries(Node)) {
                int leafSize = GetEntryCount(Node);
                // A leaf's entry count is halved because each pair takes two elements.
                size += leafSize / 2;
            } else {
                throw new ArgumentException(ManifestStrings.ResolveString(-42017482));
            }

            return size;
        }

        /// <summary>
        /// Gets a description of this tree with its value type and element count.
        /// </summary>
        /// <returns>Description of this tree.</returns>
        private protected string BuildDebugText() {
            var type = GetValueType().ToString();
            // The type name is shortened to the part after the last '.', dropping its namespace.
            int lastIndex = type.LastIndexOf('.');
            if (lastIndex >= 0) {
                type = type.Substring(lastIndex + 1);
            }

            // Count walks the whole tree, so building this text visits every node.
            return ManifestStrings.ResolveString(-42070700) + type + ManifestStrings.ResolveString(-42061193) + Count.ToString() + ManifestStrings.ResolveString(-42070612);
        }

        /// <summary>
        /// Gets the <see cref="KeyCollection" /> of this tree, creating it on first use.
        /// </summary>
        /// <returns>An instance of <see cref="KeyCollection" />.</returns>
        public KeyCollection GetKeyCollection() {
            // The view is created lazily and then reused. It holds no data of its own, and every
            // query goes back to the tree.
            if (_keys == null) {
                _keys = new KeyCollection(this);
            }
            return _keys;
        }

        /// <summary>
        /// Gets the <see cref="ValueCollection2" /> of this tree, creating it on first use.
        /// </summary>
        /// <returns>An instance of <see cref="ValueCollection2" />.</returns>
        public ValueCollection2 GetValueCollection() {
            if (_values == null) {
                _values = new ValueCollection2(this);
            }
            return _values;
        }

        /// <summary>
        /// Determines whether this tree holds the supplied value.
        /// </summary>
        /// <param name="Value">Value to locate.</param>
        /// <returns>true if an element element is found in this tree; otherwise false</returns>
        public bool ContainsValue(TVal Value) {
            using (var values = GetValueCollection().GetValueEnumerator()) {
                while (values.MoveNext()) {
                    var value = values.Current;
                    // Equality is decided by the supplied value's Equals. The values are produced
                    // by a full sorted enumeration, so this is linear in the tree size.
                    if (Value.Equals(value)) {
                        return true;
                    }
                }
            }

            return false;
        }

        #region IDictionary<TKey, TVal>
        ICollection<TKey> IDictionary<TKey, TVal>.Keys {
            get {
                return GetKeyCollection();
            }
        }
        ICollection<TVal> IDictionary<TKey, TVal>.Values {
            get {
                return GetValueCollection();
            }
        }

        /// <summary>
        /// Indexer.
        /// </summary>
        /// <param name="Key">The key.</param>
        /// <returns>The value for <paramref name="Key" /> parameter.</returns>
        public TVal this[TKey Key] {
            get {
                TVal value;
                if (!TryGetValue(Key, out value)) {
                    throw new KeyNotFoundException(ManifestStrings.ResolveString(-42061408));
                }

                return value;
            }
            set {
                // The indexer setter passes IsKeyNew false, so an existing key has its value
                // replaced instead of throwing. The path collected during insertion then drives
                // splitting of any oversized nodes.
                if (Key == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42017376));
                }

                var path = new List<PathStep>();
                InsertValue(Key, value, GetRoot(), path, false, new HashSet<int>());
                RebalancePath(path);
            }
        }
        public bool ContainsKey(TKey Key) {
            if (Key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42017345));
            }
            return FindValue(Key, GetRoot(), null, new HashSet<int>()) != null;
        }
        public bool TryGetValue(TKey Key, out TVal Value) {
            // The out value is assigned before the null check, as the compiler requires on every
            // path.
            Value = null;
            if (Key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42017398));
            }

            Value = FindValue(Key, GetRoot(), null, new HashSet<int>());
            return Value != null;
        }
        public void Add(TKey Key, TVal Value) {
            // Duplicate rejection happens here, before insertion, so the setter can be reused for
            // both add and replace.
            if (ContainsKey(Key)) {
                throw new ArgumentException(ManifestStrings.ResolveString(-42012200), ManifestStrings.ResolveString(-42017407));
            }

            this[Key] = Value;
        }
        public bool Remove(TKey Key) {
            return RemoveKey(Key);
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Count {
            get {
                return CountEntries(GetRoot(), new HashSet<int>());
            }
        }
        #endregion

        #region ICollection<KeyValuePair<TKey, TVal>>
        bool ICollection<KeyValuePair<TKey, TVal>>.IsReadOnly {
            get {
                return false;
            }
        }
        bool ICollection<KeyValuePair<TKey, TVal>>.Contains(KeyValuePair<TKey, TVal> item) {
            TVal value = null;
            // Values are compared by reference, not by Equals, so an equal but distinct element
            // does not count as contained.
            return TryGetValue(item.Key, out value) && value == item.Value;
        }
        void ICollection<KeyValuePair<TKey, TVal>>.Add(KeyValuePair<TKey, TVal> item) {
            Add(item.Key, item.Value);
        }
        /// <summary>
        /// Clears this dictionary.
        /// </summary>
        public void Clear() {
            // The root's kids are removed from index 0 again and again, because each removal
            // shifts the rest down. The count is captured once beforehand.
            int intermediates = GetChildCount(GetRoot());
            for (int I = 0; I < intermediates; I++) {
                RemoveChildAt(GetRoot(), 0);
            }

            // The loop runs over the raw element count, keys and values alike, each removal taking
            // whatever now sits at 0.
            int leaves = HasEntries(GetRoot()) ? GetEntryCount(GetRoot()) : 0;
            for (int I = 0; I < leaves; I++) {
                RemoveEntryAt(GetRoot(), 0);
            }
        }
        bool ICollection<KeyValuePair<TKey, TVal>>.Remove(KeyValuePair<TKey, TVal> item) {
            bool removed = false;
            TVal value = null;
            if (TryGetValue(item.Key, out value)) {
                // As with Contains, the pair is removed only when the stored value is the same
                // object instance as item.Value.
                removed = value == item.Value;
            }

            if (removed) {
                Remove(item.Key);
            }

            return removed;
        }
        void ICollection<KeyValuePair<TKey, TVal>>.CopyTo(KeyValuePair<TKey, TVal>[] array, int arrayIndex) {
            if (array == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42017380));
            }

            if (arrayIndex < 0 || arrayIndex > array.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42017301));
            }

            // Count is computed before copying. The sum is checked so the later writes stay inside
            // the array.
            if (arrayIndex + Count > array.Length) {
                throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
            }

            using (var keys = GetKeyCollection().GetKeyEnumerator()) {
                while (keys.MoveNext()) {
                    var key = keys.Current;
                    // Each value is looked up again by key, so copying costs one tree descent per
                    // entry on top of the enumeration.
                    array[arrayIndex++] = new KeyValuePair<TKey, TVal>(key, this[key]);
                }
            }
        }
        #endregion

        #region IDictionary

        bool IDictionary.IsFixedSize {
            get {
                return false;
            }
        }
        bool IDictionary.IsReadOnly {
            get {
                return false;
            }
        }
        ICollection IDictionary.Keys {
            get {
                return GetKeyCollection();
            }
        }
        ICollection IDictionary.Values {
            get {
                return GetValueCollection();
            }
        }
        object IDictionary.this[object Key] {
            get {
                if (Key == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42017306));
                }

                // The non-generic view accepts only string keys. For an int-keyed tree every
                // lookup here returns null and every set throws.
                if (!(Key is string)) {
                    return null;
                }

                TVal Value = null;
                // The cast to TKey happens only after the string check, so it cannot fail for a
                // string-keyed tree.
                TryGetValue((TKey)Key, out Value);
                return Value;
            }
            set {
                if (Key == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42017283));
                }

                if (!(Key is string)) {
                    throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), Key, typeof(string), typeof(NameOrNumberTree<TKey, TVal>)), ManifestStrings.ResolveString(-42017336));
                }

                // The value type is checked before the cast so a mismatch raises
                // ArgumentException, not InvalidCastException.
                if (!(value is TVal)) {
                    throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), ManifestStrings.ResolveString(-42017337));
                }

                this[(TKey)Key] = (TVal)value;
            }
        }

        bool IDictionary.Contains(object Key) {
            if (Key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42017326));
            }

            // A non-string key is reported as absent instead of rejected.
            if (!(Key is string)) {
                return false;
            }

            return ContainsKey((TKey)Key);
        }
        void IDictionary.Add(object Key, object Value) {
            if (Key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42020311));
            }

            if (!(Key is string)) {
                throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), Key, typeof(string), typeof(NameOrNumberTree<TKey, TVal>)), ManifestStrings.ResolveString(-42020316));
            }

            // Add runs the same two checks as the setter, but goes through the generic Add, so a
            // duplicate key throws.
            if (!(Value is TVal)) {
                throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061), Value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), ManifestStrings.ResolveString(-42020301));
            }

            Add((TKey)Key, (TVal)Value);
        }
        void IDictionary.Remove(object Key) {
            if (Key == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42020338));
            }

            // A non-string key is ignored silently, in keeping with the non-generic Remove
            // contract, which does not report failure.
            if (Key is string) {
                Remove((TKey)Key);
            }
        }
        bool ICollection.IsSynchronized {
            get {
                return false;
            }
        }
        object ICollection.SyncRoot {
            get {
                // The tree itself is the sync root, and both views return it too, so one lock
                // covers all three.
                return this;
            }
        }
        void ICollection.CopyTo(Array Array, int ArrayIndex) {
            if (Array == null) {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42020347));
            }

            if (ArrayIndex < 0 || ArrayIndex > Array.Length) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42020336));
            }

            if (ArrayIndex + Count > Array.Length) {
                throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
            }

            using (var keys = GetKeyCollection().GetKeyEnumerator()) {
                while (keys.MoveNext()) {
                    var key = keys.Current;
                    // Entries are written as DictionaryEntry, matching what the non-generic
                    // enumerator yields.
                    Array.SetValue(new DictionaryEntry(key, this[key]), ArrayIndex++);
                }
            }
        }
        #endregion

        public EntryEnumerator GetSortedEntries() {
            return new EntryEnumerator(EnumerateSortedEntries());
        }
        IEnumerator<KeyValuePair<TKey, TVal>> IEnumerable<KeyValuePair<TKey, TVal>>.GetEnumerator() {
            return GetSortedEntries();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetSortedEntries();
        }
        IDictionaryEnumerator IDictionary.GetEnumerator() {
            return GetSortedEntries();
        }
        /// <summary>
        /// The entries are copied into a SortedDictionary at call time, so enumeration sees a
        /// sorted snapshot. Changes to the tree afterwards are not reflected, and they do not
        /// invalidate an enumerator already in progress.
        /// </summary>
        private IEnumerator<KeyValuePair<TKey, TVal>> EnumerateSortedEntries() {
            var sortedDictionary = new SortedDictionary<TKey, TVal>();
            CopyEntriesTo(sortedDictionary, GetRoot(), new HashSet<int>());
            return sortedDictionary.GetEnumerator();
        }

        /// <summary>
        /// Dictionary enumerator.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct EntryEnumerator : IEnumerator<KeyValuePair<TKey, TVal>>, IDictionaryEnumerator {
            /// <summary>
            /// This is a struct wrapper, so copying it shares the same inner enumerator and both
            /// copies advance together.
            /// </summary>
            private IEnumerator<KeyValuePair<TKey, TVal>> internalEnumerator;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="Enumerator">Enumerator to wrap.</param>
            internal EntryEnumerator(IEnumerator<KeyValuePair<TKey, TVal>> Enumerator) {
                internalEnumerator = Enumerator;
            }

            /// <summary>
            /// <see cref="IDisposable.Dispose" />.
            /// </summary>
            public void Dispose() {
                internalEnumerator.Dispose();
            }

            /// <summary>
            /// The current key-value pair.
            /// </summary>
            public KeyValuePair<TKey, TVal> Current {
                get {
                    return internalEnumerator.Current;
                }
            }

            /// <summary>
            /// <see cref="IEnumerator.MoveNext" />.
            /// </summary>
            public bool MoveNext() {
                return internalEnumerator.MoveNext();
            }

            object IEnumerator.Current {
                get {
                    var pair = internalEnumerator.Current;
                    // The non-generic Current boxes the pair as a DictionaryEntry, as
                    // IDictionaryEnumerator consumers expect.
                    return new DictionaryEntry(pair.Key, pair.Value);
                }
            }

            DictionaryEntry IDictionaryEnumerator.Entry {
                get {
                    var pair = internalEnumerator.Current;
                    return new DictionaryEntry(pair.Key, pair.Value);
                }
            }

            void IEnumerator.Reset() {
                // Reset is forwarded to the SortedDictionary enumerator.
                internalEnumerator.Reset();
            }

            object IDictionaryEnumerator.Key {
                get {
                    return internalEnumerator.Current.Key;
                }
            }

            object IDictionaryEnumerator.Value {
                get {
                    return internalEnumerator.Current.Value;
                }
            }
        }

        /// <summary>
        /// Dictionary values collection.
        /// Mimics Dictionary.Values of BCL.
        /// </summary>
        internal sealed class ValueCollection2 : ICollection<TVal>, ICollection {
            private NameOrNumberTree<TKey, TVal> dictionary;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="Dictionary">The dictionary to wrap.</param>
            public ValueCollection2(NameOrNumberTree<TKey, TVal> Dictionary) {
                this.dictionary = Dictionary;
            }

            /// <summary>
            /// <see cref="ICollection{T}.Count" />.
            /// </summary>
            public int Count {
                get {
                    return dictionary.Count;
                }
            }

            /// <summary>
            /// The view is read-only. Changes go through the tree itself, and the mutators below
            /// always throw.
            /// </summary>
            bool ICollection<TVal>.IsReadOnly {
                get {
                    return true;
                }
            }

            bool ICollection.IsSynchronized {
                get {
                    return false;
                }
            }

            object ICollection.SyncRoot {
                get {
                    // Locking through either view uses the owning tree's sync root.
                    return ((ICollection)dictionary).SyncRoot;
                }
            }

            bool ICollection<TVal>.Contains(TVal Value) {
                return dictionary.ContainsValue(Value);
            }

            void ICollection<TVal>.Clear() {
                throw new NotSupportedException(ManifestStrings.ResolveString(-42061642));
            }

            void ICollection<TVal>.Add(TVal Value) {
                throw new NotSupportedException(ManifestStrings.ResolveString(-42061642));
            }

            bool ICollection<TVal>.Remove(TVal Value) {
                throw new NotSupportedException(ManifestStrings.ResolveString(-42061642));
            }

            /// <summary>
            /// <see cref="ICollection{T}.CopyTo" />.
            /// </summary>
            public void CopyTo(TVal[] Array, int ArrayIndex) {
                if (Array == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42016818));
                }

                if (ArrayIndex < 0 || ArrayIndex > Array.Length) {
                    throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42016827));
                }

                if (ArrayIndex + dictionary.Count > Array.Length) {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
                }

                // The guard skips building a sorted snapshot when there is nothing to copy.
                if (dictionary.Count > 0) {
                    using (var values = GetValueEnumerator()) {
                        while (values.MoveNext()) {
                            var value = values.Current;
                            Array[ArrayIndex++] = value;
                        }
                    }
                }
            }

            void ICollection.CopyTo(Array Array, int Index) {
                if (Array == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42016816));
                }

                if (Index < 0 || Index > Array.Length) {
                    throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42017745));
                }

                if (Index + dictionary.Count > Array.Length) {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
                }

                if (dictionary.Count > 0) {
                    using (var values = GetValueEnumerator()) {
                        while (values.MoveNext()) {
                            var value = values.Current;
                            Array.SetValue(value, Index++);
                        }
                    }
                }
            }

            public ValueEnumerator GetValueEnumerator() {
                return new ValueEnumerator(EnumerateValues());
            }

            IEnumerator<TVal> IEnumerable<TVal>.GetEnumerator() {
                return GetValueEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return GetValueEnumerator();
            }

            /// <summary>
            /// Enumerates the values of the dictionary in key order.
            /// </summary>
            private IEnumerator<TVal> EnumerateValues() {
                // Values are produced by walking a fresh sorted entry snapshot, so they come out
                // in key order and reflect the tree as it was when enumeration began.
                using (var pairs = dictionary.GetSortedEntries()) {
                    while (pairs.MoveNext()) {
                        var pair = pairs.Current;
                        yield return pair.Value;
                    }
                }
            }

            /// <summary>
            /// Enumerator wrapping the values enumeration.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            internal struct ValueEnumerator : IEnumerator<TVal> {
                private IEnumerator<TVal> internalEnumerator;

                /// <summary>
                /// Constructor.
                /// </summary>
                /// <param name="Enumerator">Enumerator to wrap.</param>
                internal ValueEnumerator(IEnumerator<TVal> Enumerator) {
                    internalEnumerator = Enumerator;
                }

                /// <summary>
                /// <see cref="IDisposable.Dispose" />.
                /// </summary>
                public void Dispose() {
                    internalEnumerator.Dispose();
                }

                /// <summary>
                /// <see cref="IEnumerator{T}.Current" />.
                /// </summary>
                public TVal Current {
                    get {
                        return internalEnumerator.Current;
                    }
                }

                /// <summary>
                /// <see cref="IEnumerator.MoveNext" />.
                /// </summary>
                public bool MoveNext() {
                    return internalEnumerator.MoveNext();
                }

                object IEnumerator.Current {
                    get {
                        return internalEnumerator.Current;
                    }
                }

                void IEnumerator.Reset() {
                    internalEnumerator.Reset();
                }
            }
        }

        /// <summary>
        /// Range class having only the first and last keys of an intermediate or leaf node.
        /// </summary>
        protected sealed class KeyRange {
            /// <summary>
            /// First key of this range.
            /// </summary>
            public TKey FirstKey;

            /// <summary>
            /// Last key of this range.
            /// </summary>
            public TKey LastKey;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="FirstKey">First key of the node.</param>
            /// <param name="LastKey">Last key of the node.</param>
            public KeyRange(object FirstKey, object LastKey) {
                // The arguments are typed as object so limit elements and raw keys can both be
                // passed. The casts throw InvalidCastException if an argument is not a TKey.
                this.FirstKey = (TKey)FirstKey;
                this.LastKey = (TKey)LastKey;
            }
        }

        /// <summary>
        /// Dictionary keys collection.
        /// Mimics Dictionary.Keys of BCL.
        /// </summary>
        internal sealed class KeyCollection : ICollection<TKey>, ICollection {
            private NameOrNumberTree<TKey, TVal> dictionary;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="Dictionary">The dictionary to wrap.</param>
            public KeyCollection(NameOrNumberTree<TKey, TVal> Dictionary) {
                dictionary = Dictionary;
            }

            /// <summary>
            /// <see cref="ICollection{T}.Count" />.
            /// </summary>
            public int Count {
                get {
                    return dictionary.Count;
                }
            }

            /// <summary>
            /// The key view is read-only, and Add, Remove and Clear on it always throw.
            /// </summary>
            bool ICollection<TKey>.IsReadOnly {
                get {
                    return true;
                }
            }

            bool ICollection.IsSynchronized {
                get {
                    return false;
                }
            }

            object ICollection.SyncRoot {
                get {
                    return ((ICollection)dictionary).SyncRoot;
                }
            }

            bool ICollection<TKey>.Contains(TKey Key) {
                return dictionary.ContainsKey(Key);
            }
            void ICollection<TKey>.Clear() {
                throw new NotSupportedException(ManifestStrings.ResolveString(-42060898));
            }
            void ICollection<TKey>.Add(TKey Key) {
                throw new NotSupportedException(ManifestStrings.ResolveString(-42060898));
            }
            bool ICollection<TKey>.Remove(TKey Key) {
                throw new NotSupportedException(ManifestStrings.ResolveString(-42060898));
            }

            /// <summary>
            /// <see cref="ICollection{T}.CopyTo" />.
            /// </summary>
            public void CopyTo(TKey[] Array, int ArrayIndex) {
                if (Array == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42016878));
                }

                if (ArrayIndex < 0 || ArrayIndex > Array.Length) {
                    throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42016791));
                }

                if (ArrayIndex + dictionary.Count > Array.Length) {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
                }

                using (var keys = GetKeyEnumerator()) {
                    while (keys.MoveNext()) {
                        var key = keys.Current;
                        Array[ArrayIndex++] = key;
                    }
                }
            }

            void ICollection.CopyTo(Array Array, int ArrayIndex) {
                if (Array == null) {
                    throw new ArgumentNullException(ManifestStrings.ResolveString(-42016796));
                }

                if (ArrayIndex < 0 || ArrayIndex > Array.Length) {
                    throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42016781));
                }

                if (ArrayIndex + dictionary.Count > Array.Length) {
                    throw new ArgumentException(ManifestStrings.ResolveString(-42061762));
                }

                // Unlike the typed CopyTo, this skips the snapshot when the tree is empty. Both
                // produce the same result.
                if (dictionary.Count > 0) {
                    using (var keys = GetKeyEnumerator()) {
                        while (keys.MoveNext()) {
                            var key = keys.Current;
                            Array.SetValue(key, ArrayIndex++);
                        }
                    }
                }
            }

            public KeyEnumerator GetKeyEnumerator() {
                return new KeyEnumerator(GetEnumeratorInternal());
            }

            IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator() {
                return GetKeyEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return GetKeyEnumerator();
            }

            private IEnumerator<TKey> GetEnumeratorInternal() {
                // All keys are gathered into a SortedSet when enumeration starts. The order
                // follows SortedSet's default comparer for TKey, which for strings need not match
                // the ordinal order used inside the tree.
                var sortedKeys = new SortedSet<TKey>();
                dictionary.CollectKeys(sortedKeys, dictionary.GetRoot(), new HashSet<int>());
                // The yield makes this lazy, so key collection happens on the first MoveNext, not
                // when GetKeyEnumerator is called.
                using (var enumerator = sortedKeys.GetEnumerator()) {
                    while (enumerator.MoveNext()) {
                        yield return enumerator.Current;
                    }
                }
            }

            /// <summary>
            /// Enumerator wrapping the keys enumeration.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            internal struct KeyEnumerator : IEnumerator<TKey> {
                private IEnumerator<TKey> internalEnumerator;

                /// <summary>
                /// Constructor.
                /// </summary>
                /// <param name="Enumerator">Enumerator to wrap.</param>
                internal KeyEnumerator(IEnumerator<TKey> Enumerator) {
                    internalEnumerator = Enumerator;
                }

                /// <summary>
                /// <see cref="IDisposable.Dispose" />.
                /// </summary>
                public void Dispose() {
                    internalEnumerator.Dispose();
                }

                /// <summary>
                /// <see cref="IEnumerator{T}.Current" />.
                /// </summary>
                public TKey Current {
                    get {
                        return internalEnumerator.Current;
                    }
                }

                /// <summary>
                /// <see cref="IEnumerator.MoveNext" />.
                /// </summary>
                public bool MoveNext() {
                    return internalEnumerator.MoveNext();
                }

                object IEnumerator.Current {
                    get {
                        return internalEnumerator.Current;
                    }
                }

                void IEnumerator.Reset() {
                    internalEnumerator.Reset();
                }
            }
        }

        /// <summary>
        /// This is a class representing a step in a path through the Names or Numbers tree.
        /// Though a node can be either a leaf or none leaf, in both the cases this class is enough since tree traversal is completely
        /// taken care in matching methods.
        /// </summary>
        protected sealed class PathStep {
            /// <summary>
            /// For an intermediate node the index is the position of the kid taken. For a leaf it
            /// is the element index of the key, which is always even, with the value at index + 1.
            /// </summary>
            private DisplayElement node;
            private int index;

            /// <summary>
            /// A parameterless instance is never created from this class. Every step carries a node
            /// and an index.
            /// </summary>
            private PathStep() {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="Node">A node.</param>
            /// <param name="Index">Index within <paramref name="Node" /></param>
            public PathStep(DisplayElement Node, int Index) {
                SetNode(Node);
                SetIndex(Index);
            }

            /// <summary>
            /// Gets the node.
            /// Node can be a leaf or intermediate node.
            /// </summary>
            /// <returns>The node.</returns>
            public DisplayElement GetNode() {
                return node;
            }

            /// <summary>
            /// Sets the node.
            /// </summary>
            /// <param name="Node">The node to set.</param>
            public void SetNode(DisplayElement Node) {
                node = Node;
            }

            /// <summary>
            /// Gets the index within the node.
            /// </summary>
            /// <returns>Index within the node.</returns>
            public int GetIndex() {
                return index;
            }

            /// <summary>
            /// Sets the index within the node.
            /// </summary>
            /// <param name="Index">Index within the node.</param>
            public void SetIndex(int Index) {
                this.index = Index;
            }
        }
    }
}

/*
 * Presents a PDF name tree (string keys) or number tree (int keys) as a .NET dictionary, reading
 * and rewriting the tree's nested node dictionaries in place. Each node either holds Kids, where
 * every kid carries Limits bracketing its keys, or a leaf array of alternating key and value
 * elements kept in ascending key order. Lookups descend from the root through the first kid whose
 * range contains the key. Writes record the path they took as DictNode entries: Insert widens
 * limits on the way down, CollectStats then splits over-full nodes bottom-up, and RemoveKey
 * tightens limits and unlinks emptied nodes on the way up. Count and the key and value collections
 * rebuild their results by walking the whole tree on every call.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a PDF name or number tree.
	/// </summary>
	[DebuggerDisplay("{DebugValue,nq}"), Serializable()]
	abstract class NameOrNumberTree<TKey, TVal> : IDictionary<TKey, TVal>, System.Collections.IDictionary where TVal:Element, new()
	{
		// data

		private XDictionary _element = null;
		/// <summary>
		/// Split threshold used by CollectStats: a leaf node holding this many key/value pairs, or
		/// an inner node holding this many kids, is split.
		/// </summary>
		private int _maxNodeKids;
		/// <summary>
		/// Divisor for the chunk size in SplitNode: each new node receives MaxNodeKids /
		/// MinNodeKids entries.
		/// </summary>
		private int _minNodeKids;

		/// <summary>
		/// Created lazily by DictKeys and then reused. It holds no copy of the keys; each
		/// enumeration rescans the tree.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection _keys = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValueCollection _values = null;

		// constructors

		protected NameOrNumberTree()
		{
			// Only string keys (name trees) and int keys (number trees) are supported. Every
			// helper below dispatches on typeof(TKey) and throws ArgumentException for any other
			// type. This constructor leaves InternalDictionary null, so it must be set before any
			// dictionary member that starts from _element is used.
			if (typeof(TKey) != typeof(string) && typeof(TKey) != typeof(int))
				throw new System.InvalidOperationException("Attempt to create NameOrNumberTree<" + typeof(TKey).ToString() + ",...");

			MaxNodeKids = 200;
			MinNodeKids = 4;
		}

		public NameOrNumberTree(XDictionary dict)
		{
			// The root node's class must match the key type, so a NumberTreeNode cannot back a
			// string-keyed tree.
			if (typeof(TKey) == typeof(string) && !(dict is NameTreeNode<TVal>))
				throw new System.InvalidOperationException("NameTreeNode expected.");
			if (typeof(TKey) == typeof(int) && !(dict is NumberTreeNode<TVal>))
				throw new System.InvalidOperationException("NumberTreeNode expected.");

			InternalDictionary = dict;
			MaxNodeKids = 200;
			MinNodeKids = 4;
		}

		// properties

		public XDictionary InternalDictionary
		{
			get
			{
				return _element;
			}
			protected set
			{
				_element = value;
			}
		}

		/// <summary>
		/// Not validated. Only CollectStats and SplitNode read it.
		/// </summary>
		public int MaxNodeKids
		{
			get
			{
				return _maxNodeKids;
			}
			set
			{
				_maxNodeKids = value;
			}
		}

		/// <summary>
		/// Not validated. SplitNode clamps the chunk size to 1 when MaxNodeKids / MinNodeKids falls
		/// below 1.
		/// </summary>
		public int MinNodeKids
		{
			get
			{
				return _minNodeKids;
			}
			set
			{
				_minNodeKids = value;
			}
		}

		public Type ValueType
		{
			get
			{
				return typeof(TVal);
			}
		}

		// utility

		/// <summary>
		/// Compares key1 and key2.  Returns less than 0 if key1 is less than key2, 0 if key1 equals key2, and more than 0 of key1 is greater than key2.
		/// </summary>
		protected int KeyCompare(TKey key1, TKey key2)
		{
			// String keys compare by ordinal character code, so "B" sorts before "a". Int keys
			// return the sign of the difference, e.g. 3 vs 7 gives -4.
			if (typeof(TKey) == typeof(string))
			{
				string str1 = (string)(object)key1;
				string str2 = (string)(object)key2;
				return String.CompareOrdinal(str1, str2);
			}
			else if (typeof(TKey) == typeof(int))
			{
				int int1 = (int)(object)key1;
				int int2 = (int)(object)key2;
				return int1 - int2;
			}
			throw new ArgumentException();
		}

		protected XDictionary CreateNode()
		{
			// The new node has neither kids nor leaves until a caller adds one or the other. The
			// first addition decides which kind of node it is.
			if (typeof(TKey) == typeof(string))
				return new NameTreeNode<TVal>(InternalDictionary, 0);
			if (typeof(TKey) == typeof(int))
				return new NumberTreeNode<TVal>(InternalDictionary, 0);
			throw new ArgumentException();
		}

		protected bool NodeHasLeaves(XDictionary node)
		{
			// A node counts as a leaf node whenever its leaf array exists, even when that array is
			// empty. Find and Insert test for kids first, so a node that has both is treated as an
			// inner node.
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNode<TVal>)(object)node).Names != null;
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNode<TVal>)(object)node).Nums != null;
			throw new ArgumentException();
		}

		protected int NodeLeavesCount(XDictionary node)
		{
			// Counts slots, not entries. Keys and values alternate, so 3 pairs give 6.
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNode<TVal>)(object)node).Names.Count;
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNode<TVal>)(object)node).Nums.Count;
			throw new ArgumentException();
		}

		protected Element NodeGetLeaf(XDictionary node, int index)
		{
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNode<TVal>)(object)node).Names[index];
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNode<TVal>)(object)node).Nums[index];
			throw new ArgumentException();
		}

		protected void NodeAddLeaf(XDictionary node, Element elem)
		{
			// int.MaxValue always lies past the end of the array, so NodeInsertLeaf appends.
			NodeInsertLeaf(node, elem, int.MaxValue);
		}

		protected void NodeInsertLeaf(XDictionary node, Element elem, int index)
		{
			// Creates the leaf array on first use, which turns an empty node into a leaf node. An
			// index at or beyond Count appends instead of failing.
			if (typeof(TKey) == typeof(string))
			{
				NameTreeNode<TVal> nameNode = (NameTreeNode<TVal>)(object)node;
				if (nameNode.Names == null)
					nameNode.Names = new ArrayElement<Element>(nameNode, 0);
				if (index < nameNode.Names.Count)
					nameNode.Names.Insert(index, elem);
				else
					nameNode.Names.Add(elem);
			}
			else if (typeof(TKey) == typeof(int))
			{
				NumberTreeNode<TVal> numNode = (NumberTreeNode<TVal>)(object)node;
				if (numNode.Nums == null)
					numNode.Nums = new ArrayElement<Element>(numNode, 0);
				if (index < numNode.Nums.Count)
					numNode.Nums.Insert(index, elem);
				else
					numNode.Nums.Add(elem);
			}
			else
				throw new ArgumentException();
		}

		protected void NodeRemoveLeaf(XDictionary node, int index)
		{
			if (typeof(TKey) == typeof(string))
			{
				NameTreeNode<TVal> nameNode = (NameTreeNode<TVal>)(object)node;
				nameNode.Names.RemoveAt(index);
			}
			else if (typeof(TKey) == typeof(int))
			{
				NumberTreeNode<TVal> numNode = (NumberTreeNode<TVal>)(object)node;
				numNode.Nums.RemoveAt(index);
			}
			else
				throw new ArgumentException();
		}

		protected void NodeRemoveLeaves(XDictionary node)
		{
			// Sets the whole array to null, not merely empty, so NodeHasLeaves becomes false.
			// SplitNode relies on this to turn a former leaf into an inner node.
			if (typeof(TKey) == typeof(string))
			{
				NameTreeNode<TVal> nameNode = (NameTreeNode<TVal>)(object)node;
				nameNode.Names = null;
			}
			else if (typeof(TKey) == typeof(int))
			{
				NumberTreeNode<TVal> numNode = (NumberTreeNode<TVal>)(object)node;
				numNode.Nums = null;
			}
			else
				throw new ArgumentException();
		}

		protected TKey LeafGetKey(Element node)
		{
			// The key is read from the key element's atom: its string text for name trees, or its
			// integer for number trees.
			if (typeof(TKey) == typeof(string))
				return (TKey)(object)node.StringAtom.Text;
			if (typeof(TKey) == typeof(int))
				return (TKey)(object)node.IntegerAtom.Num;
			throw new ArgumentException();
		}

		protected TVal LeafGetVal(Element node)
		{
			// Resolves the stored value element, which may be a reference, into a TVal within the
			// root's document. When that fails, the element is reported through Raw.LogItem and
			// the method throws, so one bad value aborts Find, PopulateDictionary and every caller
			// built on them.
			TVal val = Element.FromDictionary<TVal>(InternalDictionary.Document, node.Reference, node.Lazyload, null);
			if (val == null && node != null && node.Raw != null)
				node.Raw.LogItem(typeof(TVal).Name, null, node.Reference);
			if (val == null)
				throw new ArgumentException("Unable to coerce treenode.");
			return val;
		}

		protected Element LeafElementFromKey(TKey key)
		{
			// Only keys are wrapped in new PDF string or integer elements. Values go into the leaf
			// array as the TVal element itself.
			if (typeof(TKey) == typeof(string))
				return new Element(new PdfStringType((string)(object)key), InternalDictionary.Lazyload);
			if (typeof(TKey) == typeof(int))
				return new Element(new PdfIntegerType((int)(object)key), InternalDictionary.Lazyload);
			throw new ArgumentException();
		}

		protected bool NodeHasKids(XDictionary node)
		{
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNode<TVal>)(object)node).Kids != null;
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNode<TVal>)(object)node).Kids != null;
			throw new ArgumentException();
		}

		protected int NodeKidsCount(XDictionary node)
		{
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNode<TVal>)(object)node).Kids.Count;
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNode<TVal>)(object)node).Kids.Count;
			throw new ArgumentException();
		}

		protected XDictionary KidsGet(XDictionary node, int index)
		{
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNode<TVal>)(object)node).Kids[index];
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNode<TVal>)(object)node).Kids[index];
			throw new ArgumentException();
		}

		protected void KidsAdd(XDictionary node, XDictionary elem)
		{
			KidsAdd(node, elem, int.MaxValue);
		}

		protected void KidsAdd(XDictionary node, XDictionary elem, int index)
		{
			// Creates the Kids array on first use. elem is cast to the node class matching TKey,
			// so any other dictionary type causes an InvalidCastException.
			if (typeof(TKey) == typeof(string))
			{
				NameTreeNode<TVal> nameNode = (NameTreeNode<TVal>)(object)node;
				if (nameNode.Kids == null)
					nameNode.Kids = new ArrayElement<NameTreeNode<TVal>>(nameNode, 0);
				if (index < nameNode.Kids.Count)
					nameNode.Kids.Insert(index, (NameTreeNode<TVal>)(object)elem);
				else
					nameNode.Kids.Add((NameTreeNode<TVal>)(object)elem);
			}
			else if (typeof(TKey) == typeof(int))
			{
				NumberTreeNode<TVal> numNode = (NumberTreeNode<TVal>)(object)node;
				if (numNode.Kids == null)
					numNode.Kids = new ArrayElement<NumberTreeNode<TVal>>(numNode, 0);
				if (index < numNode.Kids.Count)
					numNode.Kids.Insert(index, (NumberTreeNode<TVal>)(object)elem);
				else
					numNode.Kids.Add((NumberTreeNode<TVal>)(object)elem);
			}
			else
				throw new ArgumentException();
		}

		protected void KidsRemoveAt(XDictionary node, int index)
		{
			if (typeof(TKey) == typeof(string))
			{
				NameTreeNode<TVal> nameNode = (NameTreeNode<TVal>)(object)node;
				nameNode.Kids.RemoveAt(index);
			}
			else if (typeof(TKey) == typeof(int))
			{
				NumberTreeNode<TVal> numNode = (NumberTreeNode<TVal>)(object)node;
				numNode.Kids.RemoveAt(index);
			}
			else
				throw new ArgumentException();
		}

		protected DictionaryLimits NodeGetLimits(XDictionary node)
		{
			// Returns a new DictionaryLimits object, so editing it changes nothing until
			// NodeSetLimits writes it back. Returns null when Limits is missing or has fewer than
			// two items. Find and Insert read kid limits without a null check, so every node
			// reached through Kids must carry both limits.
			if (typeof(TKey) == typeof(string))
			{
				IList<String> limits = ((NameTreeNode<TVal>)(object)node).Limits;
				if (limits == null || limits.Count < 2)
					return null;
				return new DictionaryLimits(limits[0], limits[1]);
			}
			else if (typeof(TKey) == typeof(int))
			{
				IList<int> limits = ((NumberTreeNode<TVal>)(object)node).Limits;
				if (limits == null || limits.Count < 2)
					return null;
				return new DictionaryLimits(limits[0], limits[1]);
			}
			throw new ArgumentException();
		}

		protected DictionaryLimits NodeSetLimits(XDictionary node, DictionaryLimits limits)
		{
			if (typeof(TKey) == typeof(string))
			{
				// Replaces the node's Limits with a new two-item array. The limits object passed
				// in is returned unchanged.
				string l1 = (string)(object)limits.lower_limit;
				string l2 = (string)(object)limits.upper_limit;
				((NameTreeNode<TVal>)(object)node).Limits = new string[] { l1, l2 };
			}
			else if (typeof(TKey) == typeof(int))
			{
				int l1 = (int)(object)limits.lower_limit;
				int l2 = (int)(object)limits.upper_limit;
				((NumberTreeNode<TVal>)(object)node).Limits = new int[] { l1, l2 };
			}
			else
				throw new ArgumentException();

			return limits;
		}

		protected TVal Find(TKey key, XDictionary dict, List<DictNode> dictX, HashSet<int> visited)
		{
			// visited holds the AtomSecret of each node entered. Find follows a single path, so
			// seeing a node twice can only mean a cycle.
			if (visited.Contains(dict.Atom.AtomSecret))
				throw new ArgumentException("Circular reference detected in sub-tree.");
			visited.Add(dict.Atom.AtomSecret);

			// Descends into the first kid whose limits contain the key. A key that falls outside
			// every kid's range returns null without any further search.
			if (NodeHasKids(dict))
			{
				for (int i = 0, ix = NodeKidsCount(dict); i < ix; ++i)
				{
					XDictionary kid = KidsGet(dict, i);
					DictionaryLimits limits = NodeGetLimits(kid);
					bool lower = (KeyCompare(key, limits.lower_limit) >= 0);
					bool upper = (KeyCompare(key, limits.upper_limit) <= 0);
					if (lower && upper)
					{
						// When dictX is given, it records (parent, kid index) at each level and
						// finally (leaf node, key slot index). RemoveKey relies on that last index
						// pointing at the key slot.
						if (dictX != null) dictX.Add(new DictNode(dict, i));
						return Find(key, kid, dictX, visited);
					}
				}
			}
			else if (NodeHasLeaves(dict))
			{
				// Linear scan over the key slots only, stepping by 2. The value for the key at
				// slot i sits at slot i + 1.
				for (int i = 0, ix = NodeLeavesCount(dict); i < ix; i += 2)
				{
					if (KeyCompare(key, LeafGetKey((Element)NodeGetLeaf(dict, i))) == 0)
					{
						if (dictX != null) dictX.Add(new DictNode(dict, i));
						return LeafGetVal((Element)NodeGetLeaf(dict, i + 1));
					}
				}
			}
			else
				throw new ArgumentException("Corrupt name tree node.");
			// Reached when no kid range contains the key, when no leaf key matches, or when the
			// leaf array is empty.
			return null;
		}

		protected void Insert(TKey key, TVal val, XDictionary dict, List<DictNode> dictX, bool noOverwrite, HashSet<int> visited)
		{
			// Same cycle guard as Find. Insert also follows exactly one path.
			if (visited.Contains(dict.Atom.AtomSecret))
				throw new ArgumentException("Circular reference detected in sub-tree.");
			visited.Add(dict.Atom.AtomSecret);

			// Picks a kid in one of three ways. It takes the first kid whose range contains the
			// key. Otherwise it takes the first kid whose lower limit is above the key and lowers
			// that kid's limit. Otherwise it takes the last kid when the key lies above its upper
			// limit and raises that kid's limit. Example: kids [b..d] and [f..h] with key "e": kid
			// 0 fails its upper test, kid 1 fails its lower test, so "e" goes into kid 1, which
			// becomes [e..h]. Key "z" reaches kid 1 as the last kid, which becomes [f..z].
			if (NodeHasKids(dict))
			{
				int ix = NodeKidsCount(dict);
				for (int i = 0; i < ix; ++i)
				{
					XDictionary kid = KidsGet(dict, i);
					DictionaryLimits limits = NodeGetLimits(kid);
					bool lower = KeyCompare(key, limits.lower_limit) >= 0;
					bool upper = KeyCompare(key, limits.upper_limit) <= 0;

					if (lower && upper)
					{
						if (dictX != null) dictX.Add(new DictNode(dict, i));
						Insert(key, val, kid, dictX, noOverwrite, visited);
						break;
					}
					else if (!lower)
					{
						if (dictX != null) dictX.Add(new DictNode(dict, i));
						Insert(key, val, kid, dictX, noOverwrite, visited);
						// Limits are written after the recursive call. They only widen the range,
						// so the kid's range still covers every key beneath it.
						limits.lower_limit = key;
						NodeSetLimits(kid, limits);
						break;
					}
					else if ((i == ix - 1) && (!upper))
					{
						if (dictX != null) dictX.Add(new DictNode(dict, i));
						Insert(key, val, kid, dictX, noOverwrite, visited);
						limits.upper_limit = key;
						NodeSetLimits(kid, limits);
						break;
					}
				}

				// A Kids array that exists but is empty, such as a root emptied by RemoveKey, gets
				// a fresh leaf kid holding just this pair with limits [key..key].
				if (ix == 0)
				{
					XDictionary kid = CreateNode();
					KidsAdd(dict, kid);
					NodeAddLeaf(kid, LeafElementFromKey(key));
					NodeAddLeaf(kid, val);
					NodeSetLimits(kid, new DictionaryLimits(key, key));
				}
			}
			else if (NodeHasLeaves(dict))
			{
				// Leaf keys stay in ascending order: the new pair goes in front of the first
				// larger key, or is appended when no key is larger. An equal key has its value
				// replaced, or throws when noOverwrite is set. The indexer always passes false.
				bool inserted = false;
				int ix = NodeLeavesCount(dict);
				for (int i = 0; i < ix; i += 2)
				{
					TKey currKey = LeafGetKey((Element)NodeGetLeaf(dict, i));
					if (KeyCompare(key, currKey) == 0)
					{
						if (noOverwrite)
							throw new ArgumentException("Cannot overwrite existing key during delayed insert.");
						if (dictX != null) dictX.Add(new DictNode(dict, i));
						// Removes the old value, then inserts the new one at the same slot. The
						// key element is kept.
						NodeRemoveLeaf(dict, i + 1);
						NodeInsertLeaf(dict, val, i + 1);
						inserted = true;
						break;
					}
					else if (KeyCompare(key, currKey) < 0)
					{
						if (dictX != null) dictX.Add(new DictNode(dict, i));
						NodeInsertLeaf(dict, LeafElementFromKey(key), i);
						NodeInsertLeaf(dict, val, i + 1);
						// Only a pair placed at slot 0 can lower this leaf's own lower limit. A
						// root leaf without Limits gets null here, and nothing is updated.
						if (i == 0)
						{
							DictionaryLimits limits = NodeGetLimits(dict);
							if (limits != null)
							{
								limits.lower_limit = key;
								NodeSetLimits(dict, limits);
							}
						}
						inserted = true;
						break;
					}
				}

				if (!inserted)
				{
					// The key is above every existing key, or the leaf is empty. ix is the slot
					// count, which is also the new key's slot: with 4 slots, the key lands in slot
					// 4 and its value in slot 5.
					if (dictX != null) dictX.Add(new DictNode(dict, ix));
					NodeAddLeaf(dict, LeafElementFromKey(key));
					NodeAddLeaf(dict, val);
					DictionaryLimits limits = NodeGetLimits(dict);
					if (limits != null)
					{
						limits.upper_limit = key;
						NodeSetLimits(dict, limits);
					}
				}

				return;
			}
			else
				throw new ArgumentException("Corrupt name tree node.");
		}

		/// <summary>
		/// Walks the recorded path from the leaf upward. Any node whose entry count (slots / 2) or
		/// kid count has reached MaxNodeKids is split in place. The leaf is handled first, then
		/// each node above it.
		/// </summary>
		protected void CollectStats(List<DictNode> dictX)
		{
			// A node is split only after the insert has finished, so it may briefly hold exactly
			// MaxNodeKids entries. Splits happen in place and never add kids to a parent, so the
			// upward pass finds only parents that were already full.
			if (dictX.Count > 0)
			{
				XDictionary leafNode = dictX[dictX.Count - 1].Dictionary;
				if (((NodeHasLeaves(leafNode) ? (NodeLeavesCount(leafNode)) : 0) / 2) >= MaxNodeKids)
					SplitNode(leafNode, null, 0);
			}

			for (int j = dictX.Count - 2; j >= 0; --j)
			{
				// Earlier path entries are the inner nodes, from the leaf's parent up to the root.
				// Their Index fields are not used here.
				XDictionary leafNode = dictX[j].Dictionary;
				int kidKidsCount = (NodeHasLeaves(leafNode) ? (NodeLeavesCount(leafNode)) : 0);
				int kidKidsKidsCount = (NodeHasKids(leafNode) ? (NodeKidsCount(leafNode)) : 0);
				if ((kidKidsCount / 2) >= MaxNodeKids || kidKidsKidsCount >= MaxNodeKids)
					SplitNode(leafNode, null, 0);
			}
		}

		/// <summary>
		/// Splits dictN into new nodes of `minimum` entries each and adds them to dictM starting at
		/// index. With MaxNodeKids 200 and MinNodeKids 4, a node with 200 entries becomes 4 nodes
		/// of 50. When dictM is null, dictN is split in place: the new nodes become its own kids and its
		/// old contents are removed.
		/// </summary>
		protected void SplitNode(XDictionary dictN, XDictionary dictM, int index)
		{
			// Chunk size: with the defaults, 200 / 4 = 50. If MinNodeKids exceeds MaxNodeKids the
			// quotient is 0, which is clamped to 1.
			int minimum = MaxNodeKids / MinNodeKids;
			if (minimum < 1)
				minimum = 1;

			int kidsKidsKidsCount = (NodeHasKids(dictN) ? NodeKidsCount(dictN) : 0);
			int kidsLeavesCount = (NodeHasLeaves(dictN) ? NodeLeavesCount(dictN) / 2 : 0);
			// Entries are counted as kids when there are any, otherwise as key/value pairs.
			int kidsCount = kidsKidsKidsCount > 0 ? kidsKidsKidsCount : kidsLeavesCount;

			// A node holding no more than one chunk is left alone: 50 entries with a chunk size of
			// 50 returns here.
			if (kidsCount <= minimum)
				return;

			// with no parent given, set up the next node down in the level
			bool createNode = false;
			// When splitting in place, the new chunk nodes are inserted at the front of dictN's
			// own Kids array, starting at 0. dictN's Limits still cover the same keys, so they are
			// not touched.
			if (dictM == null)
			{
				createNode = true;
				dictM = dictN;
				index = 0;
			}

			if (NodeHasKids(dictN))
			{
				XDictionary kkDict = null;
				DictionaryLimits limits = null;
				for (int i = 0; i < kidsCount; ++i)
				{
					// Each chunk inserted in front pushes the original kids one place right. index
					// counts the chunks inserted so far, so i + index finds original kid i.
					// Example: after the first chunk goes in at 0, original kid 1 sits at 1 + 1 =
					// 2.
					XDictionary kkkDict = KidsGet(dictN, createNode ? i + index : i);
					if ((i % minimum) == 0)
					{
						kkDict = CreateNode();
						KidsAdd(dictM, kkDict, index++);
						// The chunk's lower limit comes from its first kid. Its upper limit is
						// filled in from the kid that closes the chunk, or from the final kid.
						limits = NodeGetLimits(kkkDict);
					}
					if (((i % minimum) == (minimum - 1)) || (i == (kidsCount - 1)))
					{
						limits.upper_limit = NodeGetLimits(kkkDict).upper_limit;
						NodeSetLimits(kkDict, limits);
					}
					// The kid now belongs to both the chunk and dictN. The in-place cleanup below
					// removes it from dictN.
					KidsAdd(kkDict, kkkDict);
				}
			}
			else if (NodeHasLeaves(dictN))
			{
				XDictionary kkDict = null;
				DictionaryLimits limits = null;

				for (int i = 0; i < kidsCount; ++i)
				{
					// Leaves are read from slots 2i and 2i+1 and are not removed during the loop.
					// New chunks go into Kids, never into the leaf array, so these indices stay
					// valid.
					Element key = (Element)NodeGetLeaf(dictN, i * 2);
					Element val = (Element)NodeGetLeaf(dictN, i * 2 + 1);
					if ((i % minimum) == 0)
					{
						kkDict = CreateNode();
						KidsAdd(dictM, kkDict, index++);
						// The upper limit is a placeholder until the chunk's last pair. With 200
						// pairs and chunks of 50, chunks open at 0, 50, 100 and 150 and close at
						// 49, 99, 149 and 199.
						limits = new DictionaryLimits(LeafGetKey(key), default(TKey));
					}
					if (((i % minimum) == (minimum - 1)) || (i == (kidsCount - 1)))
					{
						limits.upper_limit = LeafGetKey(key);
						NodeSetLimits(kkDict, limits);
					}

					NodeAddLeaf(kkDict, key);
					NodeAddLeaf(kkDict, val);
				}
			}

			if (createNode)
			{
				// The chunks now fill Kids[0..index-1] and the original kids follow straight after
				// them. Removing at index kidsKidsKidsCount times deletes exactly the originals.
				// Any leaf array is then dropped whole.
				for (int i = 0; i < kidsKidsKidsCount; ++i)
					KidsRemoveAt(dictN, index);
				NodeRemoveLeaves(dictN);
			}
		}

		protected bool RemoveKey(TKey key)
		{
			XDictionary leafDict;

			List<DictNode> dictX = new List<DictNode>();
			// Find also fills dictX with the path. Its last entry is the leaf node together with
			// the key slot of the match.
			if (Find(key, _element, dictX, new HashSet<int>()) == null)
				return false;

			DictNode leafNode = dictX[dictX.Count - 1];
			leafDict = leafNode.Dictionary;
			bool first = leafNode.Index == 0;
			// Evaluated before removal. With 6 slots, a key at slot 4 is the last pair.
			bool last = leafNode.Index == (NodeLeavesCount(leafDict) - 2);

			// Removing the key shifts the value into the same slot, so the same index is removed
			// twice.
			NodeRemoveLeaf(leafDict, leafNode.Index);
			NodeRemoveLeaf(leafDict, leafNode.Index);

			// An emptied leaf keeps its old limits. The loop below unlinks it from its parent.
			if (NodeLeavesCount(leafDict) > 0)
			{
				DictionaryLimits limits = NodeGetLimits(leafDict);
				if (limits != null)
				{
					// After removal, the new first key is at slot 0 and the new last key is at
					// slot count - 2.
					if (first)
						limits.lower_limit = LeafGetKey((Element)NodeGetLeaf(leafDict, 0));
					if (last)
						limits.upper_limit = LeafGetKey((Element)NodeGetLeaf(leafDict, NodeLeavesCount(leafDict) - 2));
					if (first || last)
						NodeSetLimits(leafDict, limits);
				}
			}

			// Walks up the path. leafDict is always the child one level below currDict, and
			// currNode.Index is that child's position in currDict.
			for (int i = dictX.Count - 2; i >= 0; --i)
			{
				DictNode currNode = dictX[i];
				XDictionary currDict = currNode.Dictionary;

				bool first2 = currNode.Index == 0;
				// Computed before any kid is removed at this level, so it describes the child's
				// original position.
				bool last2 = currNode.Index == (NodeKidsCount(currDict) - 1);

				// A child whose leaf array or Kids array has become empty is unlinked. This can
				// cascade: a parent left with no kids is removed at the next level up. An emptied
				// root keeps an empty Kids array.
				if ((NodeHasLeaves(leafDict) && NodeLeavesCount(leafDict) == 0) ||
					(NodeHasKids(leafDict) && NodeKidsCount(leafDict) == 0))
					KidsRemoveAt(currDict, currNode.Index);

				// Only a change to the first or last kid can move the parent's range. The range is
				// rebuilt from the current end kids. When no kids remain, ix is 0 and the old
				// limits stay.
				if (first2 || last2)
				{
					int ix = NodeKidsCount(currDict);
					if (ix > 0)
					{
						DictionaryLimits limits = NodeGetLimits(currDict);
						if (limits != null)
						{
							if (first2)
								limits.lower_limit = NodeGetLimits(KidsGet(currDict, 0)).lower_limit;
							if (last2)
								limits.upper_limit = NodeGetLimits(KidsGet(currDict, ix - 1)).upper_limit;
							NodeSetLimits(currDict, limits);
						}
					}
				}

				leafDict = currDict;
			}

			return true;
		}

		protected void PopulateDictionary(Dictionary<TKey, TVal> dict, XDictionary node, HashSet<int> visitHash)
		{
			// Depth-first traversal in kid order and slot order. Every value is resolved through
			// LeafGetVal, so a value that cannot be coerced stops the whole walk.
			if (NodeHasKids(node))
			{
				for (int i = 0, ix = NodeKidsCount(node); i < ix; ++i)
				{
					XDictionary kidsDict = KidsGet(node, i);
					// Visited nodes are keyed by their indirect reference pointer, and the set
					// spans the whole walk. A kid shared by two parents therefore throws just as a
					// cycle does. The root itself is not recorded.
					int kidsCode = kidsDict.IndirectReference.Pointer;
					if (visitHash.Contains(kidsCode))
						throw new ArgumentException("Circular reference detected in sub-tree.");
					visitHash.Add(kidsCode);

					PopulateDictionary(dict, kidsDict, visitHash);
				}
			}
			else if (NodeHasLeaves(node))
			{
				for (int i = 0, ix = NodeLeavesCount(node); i < ix; i += 2)
				{
					TKey key = LeafGetKey((Element)NodeGetLeaf(node, i));
					TVal val = LeafGetVal((Element)NodeGetLeaf(node, i + 1));
					// Dictionary.Add throws ArgumentException when the same key appears in two
					// leaves.
					dict.Add(key, val);
				}
			}
			else
				throw new ArgumentException("Corrupt name tree node.");
		}

		protected int CountLeaves(XDictionary node, HashSet<int> visitHash)
		{
			int count = 0;

			// Same traversal and visit rule as PopulateDictionary, but values are never resolved.
			// An empty Kids array contributes 0.
			if (NodeHasKids(node))
			{
				for (int i = 0, ix = NodeKidsCount(node); i < ix; ++i)
				{
					XDictionary kidsDict = KidsGet(node, i);
					int kidsCode = kidsDict.IndirectReference.Pointer;
					if (visitHash.Contains(kidsCode))
						throw new ArgumentException("Circular reference detected in sub-tree.");
					visitHash.Add(kidsCode);

					count += CountLeaves(kidsDict, visitHash);
				}
			}
			else if (NodeHasLeaves(node))
			{
				int nodeKidsCount = NodeLeavesCount(node);
				// Slots alternate key and value, so 6 slots count as 3 entries.
				count += nodeKidsCount / 2;
			}
			else
				throw new ArgumentException("Corrupt name tree node.");

			return count;
		}

		// object

		string DebugValue
		{
			get
			{
				// Keeps only the type name after the last dot. Reading Count walks the whole tree
				// each time the debugger shows the tree.
				string dbgKey = ValueType.ToString();
				int iDot = dbgKey.LastIndexOf('.');
				if (iDot >= 0)
					dbgKey = dbgKey.Substring(iDot + 1);
				return "IDictionary<" + dbgKey + ">[" + Count.ToString() + "]";
			}
		}

		// IDictionary

		public KeyCollection DictKeys()
		{
			// Always returns the same KeyCollection instance, which is a live view.
			if (_keys == null)
				_keys = new KeyCollection(this);
			return _keys;
		}

		public ValueCollection DictValues()
		{
			if (_values == null)
				_values = new ValueCollection(this);
			return _values;
		}

		public bool ContainsValue(TVal value)
		{
			// Resolves every value in the tree and compares with Equals on the value passed in.
			foreach (TVal currVal in DictValues())
				if (value.Equals(currVal))
					return true;
			return false;
		}

		ICollection<TKey> IDictionary<TKey, TVal>.Keys
		{
			get
			{
				return DictKeys();
			}
		}

		ICollection<TVal> IDictionary<TKey, TVal>.Values
		{
			get
			{
				return DictValues();
			}
		}

		public TVal this[TKey key]
		{
			get
			{
				TVal val;
				// Missing keys raise KeyNotFoundException, matching Dictionary<TKey,TValue>.
				if (!TryGetValue(key, out val))
					throw new KeyNotFoundException("The given key was not present in the dictionary.");
				return val;
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException("key");

				// Inserts or overwrites, then uses the recorded path to split any node that has
				// grown full.
				List<DictNode> dictX = new List<DictNode>();
				Insert(key, value, _element, dictX, false, new HashSet<int>());

				CollectStats(dictX);
			}
		}

		public bool ContainsKey(TKey key)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			// Find also resolves the value, so a present key whose value cannot be coerced throws
			// instead of returning false.
			return Find(key, _element, null, new HashSet<int>()) != null;
		}

		public bool TryGetValue(TKey key, out TVal value)
		{
			value = default(TVal);

			if (key == null)
				throw new ArgumentNullException("key");

			value = (TVal)Find(key, _element, null, new HashSet<int>());
			return value != null;
		}

		public void Add(TKey key, TVal value)
		{
			// Takes two descents: one to reject an existing key, then one to insert.
			if (ContainsKey(key))
				throw new ArgumentException("Item has already been added.", "key");

			this[key] = value;
		}

		public bool Remove(TKey key)
		{
			// Returns false when Find does not reach the key, in which case the tree is left
			// unchanged.
			return RemoveKey(key);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count
		{
			get
			{
				// Not cached: every read walks the whole tree.
				return CountLeaves(_element, new HashSet<int>());
			}
		}

		// ICollection<KeyValuePair<TKey, TVal>> 

		bool ICollection<KeyValuePair<TKey, TVal>>.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.Contains(KeyValuePair<TKey, TVal> item)
		{
			TVal val = default(TVal);
			// Compares by reference with object ==, not with Equals as ContainsValue does.
			return TryGetValue(item.Key, out val) && (object)val == (object)item.Value;
		}

		void ICollection<KeyValuePair<TKey, TVal>>.Add(KeyValuePair<TKey, TVal> item)
		{
			Add(item.Key, item.Value);
		}

		public void Clear()
		{
			// Removes the root's kids and then its leaf slots one at a time from position 0. Both
			// arrays stay in place, empty, and the root's Limits are left unchanged.
			int ix = NodeHasKids(_element) ? NodeKidsCount(_element) : 0;
			for (int i = 0; i < ix; ++i)
				KidsRemoveAt(_element, 0);

			int jx = NodeHasLeaves(_element) ? NodeLeavesCount(_element) : 0;
			for (int j = 0; j < jx; ++j)
				NodeRemoveLeaf(_element, 0);
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.Remove(KeyValuePair<TKey, TVal> item)
		{
			bool removed = false;

			TVal val = default(TVal);
			// Removes the entry only when the stored value is the same reference as item.Value.
			if (TryGetValue(item.Key, out val))
				removed = (object)val == (object)item.Value;
			if (removed)
				Remove(item.Key);

			return removed;
		}

		void ICollection<KeyValuePair<TKey, TVal>>.CopyTo(KeyValuePair<TKey, TVal>[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0 || arrayIndex > array.Length)
				throw new ArgumentOutOfRangeException("arrayIndex");
			// Count walks the tree once, key enumeration walks it again, and each this[key] is a
			// further descent from the root.
			if (arrayIndex + this.Count > array.Length)
				throw new ArgumentException("Destination array is not large enough.");

			foreach (TKey key in DictKeys())
				array[arrayIndex++] = new KeyValuePair<TKey, TVal>(key, this[key]);
		}

		// IDictionary

		bool System.Collections.IDictionary.IsFixedSize
		{
			get { return false; }
		}

		bool System.Collections.IDictionary.IsReadOnly
		{
			get { return false; }
		}

		System.Collections.ICollection System.Collections.IDictionary.Keys
		{
			get
			{
				return DictKeys();
			}
		}

		System.Collections.ICollection System.Collections.IDictionary.Values
		{
			get
			{
				return DictValues();
			}
		}

		object System.Collections.IDictionary.this[object key]
		{
			get
			{
				if (key == null)
					throw new ArgumentNullException("key");

				// Keys other than strings return null rather than throwing.
				if (!(key is string))
					return null;

				TVal val = default(TVal);
				TryGetValue((TKey)key, out val);
				return val;
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException("key");

				if (!(key is string))
					throw new ArgumentException("The value \"" + key + "\" is not of type \"" + typeof(string) + "\" and cannot be used in this generic dictionary \"" + typeof(NameOrNumberTree<TKey, TVal>), "key");
				if (!(value is TVal))
					throw new ArgumentException("The value \"" + value + "\" is not of type \"" + typeof(TVal) + "\" and cannot be used in this generic dictionary \"" + typeof(NameOrNumberTree<TKey, TVal>), "value");

				this[(TKey)key] = (TVal)value;
			}
		}

		bool System.Collections.IDictionary.Contains(object key)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			// Keys other than strings report false without searching.
			if (!(key is string))
				return false;
			return ContainsKey((TKey)key);
		}

		void System.Collections.IDictionary.Add(object key, object value)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			if (!(key is string))
				throw new ArgumentException("The value \"" + key + "\" is not of type \"" + typeof(string) + "\" and cannot be used in this generic dictionary \"" + typeof(NameOrNumberTree<TKey, TVal>), "key");
			if (!(value is TVal))
				throw new ArgumentException("The value \"" + value + "\" is not of type \"" + typeof(TVal) + "\" and cannot be used in this generic dictionary \"" + typeof(NameOrNumberTree<TKey, TVal>), "value");

			Add((TKey)key, (TVal)value);
		}

		void System.Collections.IDictionary.Remove(object key)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			// Keys other than strings are ignored.
			if (key is string)
				Remove((TKey)key);
		}

		// ICollection

		bool System.Collections.ICollection.IsSynchronized
		{
			get { return false; }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { return this; }
		}

		void System.Collections.ICollection.CopyTo(Array array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0 || arrayIndex > array.Length)
				throw new ArgumentOutOfRangeException("arrayIndex");
			if (arrayIndex + this.Count > array.Length)
				throw new ArgumentException("Destination array is not large enough.");

			foreach (TKey key in DictKeys())
				array.SetValue(new System.Collections.DictionaryEntry(key, this[key]), arrayIndex++);
		}

		// IEnumerable

		public NodeEnumerator GetEnumerator()
		{
			return new NodeEnumerator(IGetEnumerator());
		}

		System.Collections.Generic.IEnumerator<KeyValuePair<TKey, TVal>> System.Collections.Generic.IEnumerable<KeyValuePair<TKey, TVal>>.GetEnumerator()
		{
			return GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		// IDictionary

		System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		// implementation

		private IEnumerator<KeyValuePair<TKey, TVal>> IGetEnumerator()
		{
			// The key list is collected on the first MoveNext, and each key is then looked up
			// again. A key removed mid-enumeration makes this[key] throw KeyNotFoundException.
			foreach (TKey key in DictKeys())
				yield return new KeyValuePair<TKey, TVal>(key, this[key]);
		}

		// helper types

		[StructLayout(LayoutKind.Auto)]
		public struct NodeEnumerator : IEnumerator<KeyValuePair<TKey, TVal>>, System.Collections.IDictionaryEnumerator
		{
			private IEnumerator<KeyValuePair<TKey, TVal>> Enumerator;

			internal NodeEnumerator(IEnumerator<KeyValuePair<TKey, TVal>> enumerator)
			{
				Enumerator = enumerator;
			}

			public void Dispose()
			{
				Enumerator.Dispose();
			}

			public KeyValuePair<TKey, TVal> Current
			{
				get
				{
					return Enumerator.Current;
				}
			}

			public bool MoveNext()
			{
				return Enumerator.MoveNext();
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					var current = Enumerator.Current;
					// The non-generic members wrap the current pair in a DictionaryEntry.
					return new System.Collections.DictionaryEntry(current.Key, current.Value);
				}
			}

			System.Collections.DictionaryEntry System.Collections.IDictionaryEnumerator.Entry
			{
				get
				{
					var current = Enumerator.Current;
					return new System.Collections.DictionaryEntry(current.Key, current.Value);
				}
			}

			void System.Collections.IEnumerator.Reset()
			{
				// The underlying enumerator comes from a C# iterator method, which does not
				// support Reset and throws NotSupportedException.
				Enumerator.Reset();
			}

			object System.Collections.IDictionaryEnumerator.Key
			{
				get
				{
					return Enumerator.Current.Key;
				}
			}

			object System.Collections.IDictionaryEnumerator.Value
			{
				get
				{
					return Enumerator.Current.Value;
				}
			}
		}

		/// <summary>
		/// One step of a recorded path: a node plus an index. For inner nodes the index is the
		/// kid's position; for the leaf it is the key slot.
		/// </summary>
		protected sealed class DictNode
		{
			private XDictionary Dict;
			private int Ix;

			private DictNode()
			{

			}

			public DictNode(XDictionary dict, int ix)
			{
				Dictionary = dict;
				Index = ix;
			}

			public XDictionary Dictionary
			{
				get
				{
					return Dict;
				}
				set
				{
					Dict = value;
				}
			}

			public int Index
			{
				get
				{
					return Ix;
				}
				set
				{
					Ix = value;
				}
			}
		}

		/// <summary>
		/// Read-only live view of the keys. Count and enumeration go back to the parent tree each
		/// time, and every mutator throws NotSupportedException.
		/// </summary>
		public sealed class KeyCollection : ICollection<TKey>, System.Collections.ICollection
		{
			private NameOrNumberTree<TKey, TVal> _parent;

			public KeyCollection(NameOrNumberTree<TKey, TVal> parent)
			{
				_parent = parent;
			}

			public int Count
			{
				get
				{
					return _parent.Count;
				}
			}

			bool ICollection<TKey>.IsReadOnly
			{
				get
				{
					return true;
				}
			}

			bool System.Collections.ICollection.IsSynchronized
			{
				get
				{
					return false;
				}
			}

			object System.Collections.ICollection.SyncRoot
			{
				get
				{
					return ((System.Collections.ICollection)_parent).SyncRoot;
				}
			}

			bool ICollection<TKey>.Contains(TKey key)
			{
				return _parent.ContainsKey(key);
			}

			void ICollection<TKey>.Clear()
			{
				throw new NotSupportedException("The key collection is read-only.");
			}

			void ICollection<TKey>.Add(TKey key)
			{
				throw new NotSupportedException("The key collection is read-only.");
			}

			bool ICollection<TKey>.Remove(TKey key)
			{
				throw new NotSupportedException("The key collection is read-only.");
			}

			public void CopyTo(TKey[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				if (arrayIndex + _parent.Count > array.Length)
					throw new ArgumentException("Destination array is not large enough.");

				foreach (TKey key in this)
					array[arrayIndex++] = key;
			}

			void System.Collections.ICollection.CopyTo(Array array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				if (arrayIndex + _parent.Count > array.Length)
					throw new ArgumentException("Destination array is not large enough.");

				// An empty tree returns before any enumeration.
				if (_parent.Count <= 0)
					return;

				foreach (TKey key in this)
					array.SetValue(key, arrayIndex++);
			}

			public NodeEnumerator GetEnumerator()
			{
				return new NodeEnumerator(IGetEnumerator());
			}

			System.Collections.Generic.IEnumerator<TKey> System.Collections.Generic.IEnumerable<TKey>.GetEnumerator()
			{
				return GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			private IEnumerator<TKey> IGetEnumerator()
			{
				// Builds a full key-to-value map first, so listing keys also resolves every value.
				var dict = new Dictionary<TKey, TVal>();
				_parent.PopulateDictionary(dict, _parent._element, new HashSet<int>());
				foreach (TKey key in dict.Keys)
					yield return key;
			}

			[StructLayout(LayoutKind.Auto)]
			public struct NodeEnumerator : IEnumerator<TKey>, System.Collections.IEnumerator
			{
				private IEnumerator<TKey> Enumerator;

				internal NodeEnumerator(IEnumerator<TKey> enumerator)
				{
					Enumerator = enumerator;
				}

				public void Dispose()
				{
					Enumerator.Dispose();
				}

				public TKey Current
				{
					get
					{
						return Enumerator.Current;
					}
				}

				public bool MoveNext()
				{
					return Enumerator.MoveNext();
				}

				object System.Collections.IEnumerator.Current
				{
					get
					{
						return Enumerator.Current;
					}
				}

				void System.Collections.IEnumerator.Reset()
				{
					Enumerator.Reset();
				}
			}
		}

		/// <summary>
		/// Mutable lower and upper key pair. It is read with NodeGetLimits and stored with
		/// NodeSetLimits.
		/// </summary>
		protected sealed class DictionaryLimits
		{
			public TKey lower_limit;
			public TKey upper_limit;

			public DictionaryLimits(object lowerLimit, object upperLimit)
			{
				// The object arguments are cast to TKey, so a stored limit of the wrong type
				// throws InvalidCastException.
				lower_limit = (TKey)lowerLimit;
				upper_limit = (TKey)upperLimit;
			}
		}

		/// <summary>
		/// Read-only live view of the values, built the same way as KeyCollection. Every mutator
		/// throws NotSupportedException.
		/// </summary>
		public sealed class ValueCollection : ICollection<TVal>, System.Collections.ICollection
		{
			private NameOrNumberTree<TKey, TVal> _parent;

			public ValueCollection(NameOrNumberTree<TKey, TVal> parent)
			{
				_parent = parent;
			}

			public int Count
			{
				get
				{
					return _parent.Count;
				}
			}

			bool ICollection<TVal>.IsReadOnly
			{
				get
				{
					return true;
				}
			}

			bool System.Collections.ICollection.IsSynchronized
			{
				get
				{
					return false;
				}
			}

			object System.Collections.ICollection.SyncRoot
			{
				get
				{
					return ((System.Collections.ICollection)_parent).SyncRoot;
				}
			}

			bool ICollection<TVal>.Contains(TVal value)
			{
				return _parent.ContainsValue(value);
			}

			void ICollection<TVal>.Clear()
			{
				throw new NotSupportedException("The value collection is read-only.");
			}

			void ICollection<TVal>.Add(TVal value)
			{
				throw new NotSupportedException("The value collection is read-only.");
			}

			bool ICollection<TVal>.Remove(TVal value)
			{
				throw new NotSupportedException("The value collection is read-only.");
			}

			public void CopyTo(TVal[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				if (arrayIndex + _parent.Count > array.Length)
					throw new ArgumentException("Destination array is not large enough.");

				// An empty tree returns before any enumeration.
				if (_parent.Count <= 0)
					return;

				foreach (TVal val in this)
					array[arrayIndex++] = val;
			}

			void System.Collections.ICollection.CopyTo(Array array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				if (arrayIndex + _parent.Count > array.Length)
					throw new ArgumentException("Destination array is not large enough.");

				if (_parent.Count <= 0)
					return;

				foreach (TVal val in this)
					array.SetValue(val, arrayIndex++);
			}

			public NodeEnumerator GetEnumerator()
			{
				return new NodeEnumerator(IGetEnumerator());
			}

			System.Collections.Generic.IEnumerator<TVal> System.Collections.Generic.IEnumerable<TVal>.GetEnumerator()
			{
				return GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			private IEnumerator<TVal> IGetEnumerator()
			{
				// Values are yielded in the enumeration order of the map built by
				// PopulateDictionary.
				var dict = new Dictionary<TKey, TVal>();
				_parent.PopulateDictionary(dict, _parent._element, new HashSet<int>());
				foreach (TVal val in dict.Values)
					yield return val;
			}

			[StructLayout(LayoutKind.Auto)]
			public struct NodeEnumerator : IEnumerator<TVal>, System.Collections.IEnumerator
			{
				private IEnumerator<TVal> Enumerator;

				internal NodeEnumerator(IEnumerator<TVal> enumerator)
				{
					Enumerator = enumerator;
				}

				public void Dispose()
				{
					Enumerator.Dispose();
				}

				public TVal Current
				{
					get
					{
						return Enumerator.Current;
					}
				}

				public bool MoveNext()
				{
					return Enumerator.MoveNext();
				}

				object System.Collections.IEnumerator.Current
				{
					get
					{
						return Enumerator.Current;
					}
				}

				void System.Collections.IEnumerator.Reset()
				{
					Enumerator.Reset();
				}
			}
		}
	}
}

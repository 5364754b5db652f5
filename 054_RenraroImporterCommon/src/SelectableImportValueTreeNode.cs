/*
 * Builds a tree of hierarchy path elements under a root that holds no value. Each node's children
 * are keyed through the shared equality comparer, so equal siblings share one node. Paths are
 * stored or created by one top-down walk, findOrCreateNodesRecursive, which creates missing nodes
 * and reports created and found nodes through callbacks: storing counts duplicates on found nodes,
 * while creating assigns new row and parent ids. Lookups walk from the root the same way and
 * return the node at the end of the path; a duplicate anywhere in that node's chain up to the root
 * makes its id ambiguous. Other queries scan the whole tree in pre-order to match single path
 * elements at any depth.
 */
using Renraro.Model.ImporterCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterCommon
{
	public class SelectableImportValueTreeNode
	{
		private readonly SelectableImportValueTreeNode _parent;

		private readonly ImportValue _importValue;

		private readonly ImportValueEqualityComparer _comparer;

		/// <summary>
		/// Keyed with _comparer, so child lookups follow the import value comparer rather than
		/// reference equality.
		/// </summary>
		private readonly Dictionary<ImportValue, SelectableImportValueTreeNode>
			_children;

		/// <summary>
		/// Starts at 1 for the first value stored at this node. Each later store that reaches the
		/// node with a different RowItemId adds one, so a count of 2 or more marks the node
		/// ambiguous.
		/// </summary>
		private int _duplicateCount = 1;

		public int DuplicateCount => _duplicateCount;

		public bool IsDuplicate => _duplicateCount >= 2;

		public ImportValue ImportValue => _importValue;

		public
			SelectableImportValueTreeNode Parent => _parent;

		public Dictionary<ImportValue, SelectableImportValueTreeNode>
			Children
			=>
				_children;

		/// <summary>
		/// Root node constructor
		/// </summary>
		public SelectableImportValueTreeNode(ImportValueEqualityComparer comparer)
			: this(null, null, comparer)
		{
		}

		/// <summary>
		/// The root is built here with a null parent and value; every other node is created by
		/// findOrCreateNodesRecursive and shares its parent's comparer.
		/// </summary>
		private
			SelectableImportValueTreeNode(SelectableImportValueTreeNode parent,
			ImportValue
				importValue, ImportValueEqualityComparer comparer)
		{
			_parent = parent;

			_importValue = importValue;

			_comparer = comparer;

			_children = new
				Dictionary<ImportValue, SelectableImportValueTreeNode>(_comparer);
		}

		/// <summary>
		/// importValue must be hierarchical
		/// </summary>
		public List<SelectableImportValueTreeNode>
			StoreImportValueInContainer(ImportValue
				importValue)
		{
			// Returns only the nodes created by this call; nodes already present are visited, not
			// returned, and may be marked duplicate.
			splitImportValues(importValue.Hierarchy,
				out var first,
				out var remaining);

			return storeTreeNodeWithImportValuesRecursive(this, first, remaining);
		}

		private static
			List<SelectableImportValueTreeNode>
			storeTreeNodeWithImportValuesRecursive(SelectableImportValueTreeNode
				node, ImportValue first,
			List<ImportValue> remaining)
		{
			// Storing A/B twice, with path elements carrying row ids 5/6 and then 8/9, leaves both
			// A and B with a duplicate count of 2. Storing the same instances again changes
			// nothing.
			void
				onNodeFound(SelectableImportValueTreeNode foundNode,
					ImportValue importValue)
			{
				//There will be a duplicate if the rowItemId of the new ImportValue 
				//is different from the rowItemId of the ImportValue of the foundNode.
				//
				//Notice that if the rowItemId is the same it is because the exact same
				//ImportValue instance is being stored. This is a valid scenario.
				if (foundNode._importValue.RowItemId !=
				    importValue.RowItemId)
				{
					foundNode._duplicateCount++;
				}
			}

			List<SelectableImportValueTreeNode> result = new List<SelectableImportValueTreeNode>();

			findOrCreateNodesRecursive(node,
				first,
				remaining,
				(createdNode, _) => { result.Add(createdNode); }, onNodeFound);

			return result;
		}

		/// <summary>
		/// importValue must be FullPath
		/// </summary>
		public List<SelectableImportValueTreeNode>
			CreateAndAddHierarchicalFullPathImportValue(ImportValue
				importValue, Func<int> getNextItemId)
		{
			var nodesCreated = new
				List<SelectableImportValueTreeNode>();

			splitImportValues(importValue.Hierarchy,
				out var first,
				out var remaining);

			creareAndAddHierarchicalImportValueRecursive(this, first, remaining, getNextItemId,
				nodesCreated);

			return nodesCreated;
		}

		/// <summary>
		/// importValue must be SinglePathElement
		/// </summary>
		public SelectableImportValueTreeNode
			CreateAndAddHierarchicalSinglePathElementImportValue(ImportValue
				importValue, Func<int> getNextItemId)
		{
			throwIfNotSinglePathElementHierarchyBehavior(importValue,
				() =>
					$"{nameof(CreateAndAddHierarchicalSinglePathElementImportValue)}");

			var nodesCreated = new
				List<SelectableImportValueTreeNode>();

			// Hierarchy.Single throws unless the path has exactly one element. nodesCreated.Single
			// throws if that element already exists under the root, since nothing is created then.
			creareAndAddHierarchicalImportValueRecursive(this, importValue.Hierarchy.Single(),
				new List<ImportValue>(), getNextItemId, nodesCreated);

			return nodesCreated.Single();
		}

		/// <summary>
		/// Each newly created node gets the next id, and as parent id either 0 under the root or
		/// its parent's id. The walk is top-down, so a parent created in the same call already has
		/// its id: with A (id 5) present, adding A/B/C with ids 6 and 7 gives B parent 5 and C
		/// parent 6. Found nodes are not counted as duplicates here.
		/// </summary>
		private static void
			creareAndAddHierarchicalImportValueRecursive(SelectableImportValueTreeNode
					node, ImportValue first,
				List<ImportValue> remaining, Func<int> getNextItemId, List<SelectableImportValueTreeNode> nodesCreated)
		{

			findOrCreateNodesRecursive(node,
				first,
				remaining,
				(createdNode, importValue) =>
				{
					importValue.SetRowItemAndParentId(getNextItemId(),
						createdNode._parent.isRoot ? 0 : createdNode._parent.rowItemId);

					nodesCreated.Add(createdNode);
				});
		}

		/// <summary>
		/// Handles one level per call: it finds or creates the child for first, then recurses into
		/// that child with the next element, stopping when remaining is empty.
		/// </summary>
		private static void
			findOrCreateNodesRecursive(SelectableImportValueTreeNode
				node, ImportValue first,
			List<ImportValue> remaining, Action<SelectableImportValueTreeNode, ImportValue> onNodeCreated = null,
			Action<SelectableImportValueTreeNode, ImportValue> onNodeFound = null)
		{

			SelectableImportValueTreeNode
				childNode;

			if (!node._children.ContainsKey(first))
			{
				childNode = new SelectableImportValueTreeNode(node, first, node._comparer);

				node._children.Add(first, childNode);

				onNodeCreated?.Invoke(childNode, first);
			}
			else
			{
				childNode = node._children[first];

				onNodeFound?.Invoke(childNode, first);
			}

			if (splitImportValues(remaining, out var firstRemaining,
				out var remainingRemaining))
			{
				//Recursive call
				findOrCreateNodesRecursive(childNode,
					firstRemaining,
					remainingRemaining,
					onNodeCreated,
					onNodeFound);
			}
		}


		//importValue must be non-hierarchical
		public IEnumerable<ImportValue>
			GetIEnumerableForAllNonHierarchicalImportValuesMatching(ImportValue
				importValue)
		{
			if (importValue.IsHierarchical)
			{
				throw new Exception("A non-hierarchical ImportValue must be used");
			}

			return getIEnumerableForAllNonHierarchicalImportValuesMatching(this, importValue);
		}

		/// <summary>
		/// Lazy: the tree is walked as the caller enumerates, visiting every non-root node in
		/// pre-order.
		/// </summary>
		private IEnumerable<ImportValue>
			getIEnumerableForAllNonHierarchicalImportValuesMatching(SelectableImportValueTreeNode
				node,
			ImportValue
				importValue)
		{
			var children = getChildrenIEnumerable(node.Children.Values);

			foreach (var child in children)
			{
				if (isMatch(child, importValue))
				{
					yield return child.ImportValue;
				}
			}
		}

		/// <summary>
		/// Pre-order depth-first traversal, in which each child is yielded before its own
		/// descendants, recursively.
		/// </summary>
		private static
			IEnumerable<SelectableImportValueTreeNode> getChildrenIEnumerable(IEnumerable<SelectableImportValueTreeNode>
				children)
		{
			
			if (children.Any())
			{
				foreach (var child in children)
				{
					yield return child;

					var grandChildren = getChildrenIEnumerable(child._children.Values);
					
					foreach (var grandChild in grandChildren)
					{
						yield return grandChild;
					}
				}
			}
		}

		/// <summary>
		/// Besides the root and duplicates, the last condition also skips nodes whose RowItemId is
		/// zero or negative.
		/// </summary>
		private bool
			isMatch(SelectableImportValueTreeNode
				node,
				ImportValue importValue)
		{
			return
				//Exclude root
				node._parent != null
				&&
				_comparer.Equals(node._importValue, importValue)
				&&
				//Exclude and duplicate value.
				//Duplicates are not allowed to be included, since we don't know for which 
				//duplicate we should replace with.
				!node.IsDuplicate
				&&
				node.rowItemId > 0;
		}

		public bool IsRoot => _parent == null;

		public bool
			IsChildOfRoot
		{
			get
			{
				if (IsRoot)
				{
					throw new Exception("IsChildOfRoot not allowed to ask on root");
				}

				return _parent.IsRoot;
			}
		}

		private
			SelectableImportValueTreeNode findNode(ImportValue
				importValue)
		{
			validateAndSplitImportValue(importValue, out var first, out var remaining);

			return findNodeRecursive(this, first, remaining);
		}

		/// <summary>
		/// Returns the node at the end of the path, or null as soon as one element is missing at
		/// its level; partial matches are never returned.
		/// </summary>
		private static SelectableImportValueTreeNode
			findNodeRecursive(SelectableImportValueTreeNode
				node, ImportValue first,
			List<ImportValue> remaining)
		{
			return node._children.ContainsKey(first)
				? (splitImportValues(remaining, out var firstRemaining,
					out var remainingRemaining)
					? findNodeRecursive(node._children[first],
						firstRemaining, remainingRemaining)
					: node._children[first])
				: (null);
		}
		
		public int
			GetItemIdForImportValue(ImportValue
				importValue)
		{
			throwIfNotFullPathHierarchyBehavior(importValue,
				() =>
					$"{nameof(CreateAndAddHierarchicalSinglePathElementImportValue)}");

			validateAndSplitImportValue(importValue, out var first, out var remaining);

			var node = findNodeRecursive(this, first, remaining);

			// A missing path throws instead of returning null, and so does a duplicate on the node
			// or on any ancestor below the root.
			if (node == null)
			{
				throw new PImportValueNotFound("Value " + importValue.ToDisplay(Quotes.NotUsed) +
				                               " could not be found!");
			}
			else if (node.hasDuplicateInParentChain())
			{
				throw new
					PImportAmbiguousValueInParentChainInternal("Value " +
					                                           importValue.ToDisplay(Quotes.NotUsed) + " has a duplicate in parent chain!");
			}

			return node._importValue.RowItemId;
		}

		public bool
			ContainsImportValue(ImportValue
				importValue)
		{
			return findNode(importValue) != null;
		}

		/// <summary>
		/// Rebuilds a full path for one path element from the first node in pre-order that equals
		/// it. It walks parents up to the root and then reverses the list: for C under A/B, [C, B,
		/// A] becomes [A, B, C]. If no node matches, the result is a FullPath value with an empty
		/// path.
		/// </summary>
		public ImportValue
			ConvertNonHierarchicalToHierarchicalImportValue(ImportValue nonHierarchicalValue,
			Cell cell)
		{
			validateNonHierarchical(nonHierarchicalValue);

			var remaindingPathElements = new List<ImportValue>();

			//This is an expensive commend, but is only used during validation 
			//
			//The person importing may need to supply a full path in multiple places if the behavior is single path element
			//in the importer and this is conveted to full path when storing.
			//It seems to be too much to require the entré of the same exact full path in multiple places in the util.
			//We can however give a warning, which we be given at a later stage.
			var firstFoundNode =
				getChildrenIEnumerable(_children.Values).FirstOrDefault(c =>
					_comparer.Equals(c.ImportValue, nonHierarchicalValue));

			if (firstFoundNode != null)
			{
				var node =
					firstFoundNode;

				while (!node.isRoot)
				{
					remaindingPathElements.Add(node.ImportValue);

					node = node.Parent;
				}
			}

			remaindingPathElements.Reverse();

			return new ImportValue(remaindingPathElements, HierarchyBehavior.FullPath, cell);
		}

		/// <summary>
		/// Returns null on failed to find item
		/// Throws exception if there are duplicates in the parent chain
		/// In this case the correct id cannot be found
		/// </summary>
		public int?
			GetItemId(ImportValue importValue, out GetItemIdIssues getItemIdIssues)
		{
			// Unlike GetItemIdForImportValue, nothing is thrown for a missing or ambiguous path.
			// NotFound returns null, and a duplicate in the chain still returns the node's id
			// together with DuplicateInHierarcy.
			validateAndSplitImportValue(importValue, out var first, out var remaining);

			var node = findNodeRecursive(this, first, remaining);

			if (node == null)
			{
				getItemIdIssues = GetItemIdIssues.NotFound;
				return null;
			}
			else
			{
				getItemIdIssues =
					node.hasDuplicateInParentChain() ? GetItemIdIssues.DuplicateInHierarcy : GetItemIdIssues.None;

				return node._importValue.RowItemId;
			}
		}

		private static void
			throwIfNotFullPathHierarchyBehavior(ImportValue
					importValue,
				Func<string> getMethodName)
		{
			if (!importValue.HasFullPathHierarchyBehavior)
			{
				throw new
					PImportInternalException($"Calling {getMethodName()} the supplied importValue must have FullPath. " +
					                         $"Instead it had {importValue.HierarchyBehavior}.");
			}
		}

		private static void
			throwIfNotSinglePathElementHierarchyBehavior(ImportValue importValue,
				Func<string> getMethodName)
		{
			if (!importValue.HasSinglePathElementHierarchyBehavior)
			{
				throw new
					PImportInternalException($"Calling {getMethodName()} the supplied importValue must have SinglePathElement. " +
					                         $"Instead it had {importValue.HierarchyBehavior}.");
			}
		}

		private bool
			hasDuplicateInParentChain()
		{
			return hasDuplicateInParentChainRecursive(this);
		}

		private static bool
			hasDuplicateInParentChainRecursive(SelectableImportValueTreeNode
				node)
		{
			// Checks the node itself and each ancestor, stopping before the root.
			return
				node._parent != null
				&&
				(node.IsDuplicate
				 ||
				 hasDuplicateInParentChainRecursive(node._parent));
		}

		public override string ToString()
		{
			return
				(_parent == null ? "<Root>" : $"{_importValue}") +
				$" - Children: {_children.Count}";
		}

		private static bool
			validateAndSplitImportValue(ImportValue
				importValue, out ImportValue first, out List<ImportValue> remaining)
		{
			validateHierarchical(importValue);

			return
				splitImportValues(importValue.Hierarchy, out first, out remaining);
		}

		/// <summary>
		/// Splits a list into head and a newly built tail. An empty list gives false with both
		/// outputs null, which is how the recursive walks detect the end of a path.
		/// </summary>
		private static bool
			splitImportValues(List<ImportValue> importValues,
				out ImportValue first,
				out List<ImportValue> remaining)
		{
			var anyLeft = importValues.Any();

			first =
				anyLeft
					? importValues.First()
					: null;

			remaining =
				anyLeft
					? importValues.Skip(1).ToList()
					: null;

			return
				anyLeft;
		}

		private static void
			validateHierarchical(ImportValue importValue)
		{
			if (!importValue.IsHierarchical)
			{
				throw new PImportInternalException("A non-hierarchical ImportValue cannot be used");
			}

			// Empty hierarchies are rejected because the walks need a first element to look up.
			if (!importValue.Hierarchy.Any())
			{
				throw new PImportInternalException("There must be at least one non-hierarchical ImportValue in a Hierarchy");
			}
		}

		private void
			validateNonHierarchical(ImportValue importValue)
		{
			if (importValue.IsHierarchical)
			{
				throw new PImportInternalException("A non-hierarchical ImportValue must be supplied");
			}
		}

		public int
			CountMatching(ImportValue importValue)
		{
			return countMatchingRecursive(this, importValue);
		}

		private int
			countMatchingRecursive(SelectableImportValueTreeNode
				node, ImportValue importValue)
		{
			// Sums DuplicateCount, not 1, for each matching non-root node anywhere in the tree.
			// Example: B stored once under A, and twice with different ids under C, counts 3.
			return
				(node._parent == null ? 0 : _comparer.Equals(node._importValue, importValue) ? node.DuplicateCount : 0)
				+
				node._children.Values.Sum(c => c.countMatchingRecursive(c, importValue));
		}

		/// <summary>
		/// Returns the tail of the path that is not yet in the tree. With A/B stored, A/B/C/D gives
		/// [C, D], A/B gives an empty list, and X/Y gives [X, Y].
		/// </summary>
		public List<ImportValue>
			GetRemaindingPathElements(ImportValue
				importValue)
		{
			validateHierarchical(importValue);
			validateAndSplitImportValue(importValue, out var first, out var remaining);

			return getRemaindingPathElements(this, first, remaining);
		}

		private List<ImportValue> getRemaindingPathElements(SelectableImportValueTreeNode
				node, ImportValue first,
			List<ImportValue> remaining)
		{
			return node._children.ContainsKey(first) ?
				(splitImportValues(remaining,
					out var firstRemaining,
					out var remainingRemaining)
					? getRemaindingPathElements(node._children[first],
						firstRemaining, remainingRemaining)
					: remaining) :
				(new List<ImportValue> { first }).Concat(remaining).ToList();
		}

		/// <summary>
		/// Counts distinct non-root nodes in this subtree, ignoring duplicate counts.
		/// </summary>
		public int
			NoOfValues => (_parent == null ? 0 : 1) + _children.Values.Sum(c => c.NoOfValues);

		/// <summary>
		/// Dereferences the value, which is null on the root; every caller first checks that the
		/// node is not the root.
		/// </summary>
		private int rowItemId => _importValue.RowItemId;

		private bool isRoot => _parent == null;
	}
}

/*
 * Indexes selectable import-value tree nodes by their import value so that an import value can be
 * resolved to a single item id. Callers fill the container through AddNodes, AddNode or add, which
 * group nodes the supplied comparer treats as equal into one list. GetItemId and
 * ContainsImportValue then look up only the first element of a value's hierarchy. When several
 * nodes share a key, only a node directly under the root is accepted, and ambiguity is reported by
 * throwing rather than through the out parameter.
 */
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterCommon {

  public class SelectablePathElementContainer {
    /// <summary>
    /// Key equality is decided by the comparer passed to the constructor, not by ImportValue's own
    /// equality; each list holds every node added under that key, in insertion order.
    /// </summary>
    private Dictionary<ImportValue, List<SelectableImportValueTreeNode>> _dictionary;

    public SelectablePathElementContainer(ImportValueEqualityComparer comparer) {
      _dictionary = new Dictionary<ImportValue, List<SelectableImportValueTreeNode>>(comparer);
    }

    public void AddNodes(List<SelectableImportValueTreeNode> nodes) {
      foreach (SelectableImportValueTreeNode node in nodes) {
        add(node);
      }
    }

    public void AddNode(SelectableImportValueTreeNode node) {
      add(node);
    }

    /// <summary>
    /// Creates the list the first time a key is seen, so every key present maps to a non-empty
    /// list; nodes are never deduplicated, only grouped.
    /// </summary>
    public void add(SelectableImportValueTreeNode node) {
      if (!_dictionary.ContainsKey(node.ImportValue)) {
        _dictionary.Add(node.ImportValue, new List<SelectableImportValueTreeNode>());
      }
      _dictionary[node.ImportValue].Add(node);
    }

    /// <summary>
    /// Only the first hierarchy element is looked up, so two values sharing that first element give
    /// the same answer whatever follows it.
    /// </summary>
    public bool ContainsImportValue(ImportValue importValue) {
      throwIfNotSinglePathElementHierarchyBehavior(importValue, () => { return "ContainsImportValue"; });
      ImportValue pathElement = importValue.Hierarchy.First();
      return _dictionary.ContainsKey(pathElement);
    }

    /// <summary>
    /// No nodes gives NotFound and null. One node is accepted unless flagged duplicate. Several
    /// nodes are narrowed to those directly under root, and accepted only if exactly one remains
    /// and it is not flagged duplicate. For example, three nodes of which one is a non-duplicate
    /// child of root return that node's RowItemId with issues None. Every ambiguous case throws
    /// PImportAmbiguousValueInParentChainInternal instead of setting getItemIdIssues.
    /// </summary>
    public int? GetItemId(ImportValue importValue, out GetItemIdIssues getItemIdIssues) {
      throwIfNotSinglePathElementHierarchyBehavior(importValue, () => { return "GetItemId"; });
      ImportValue pathElement = importValue.Hierarchy.First();
      // We don't need rest of the hierarchy here as it is already taken into account when building the CurrentHierarchyStructure

      List<SelectableImportValueTreeNode> nodes = getNodeListForImportValue(pathElement);
      SelectableImportValueTreeNode nodeFound = null;

      if (nodes == null || nodes.Count == 0) {                       // No nodes -> Not Found
        getItemIdIssues = GetItemIdIssues.NotFound;
        return null;
      }

      if (nodes.Count == 1) {                                        // Single node -> Return its id
        if (nodes.First().IsDuplicate) {
          throwDuplicateNoRootException(importValue, nodes);
        }
        nodeFound = nodes.First();
      } else {                                                       // Multiple nodes > Filter those that are at root
        List<SelectableImportValueTreeNode> rootNodes = nodes.Where(n => n.IsChildOfRoot == true).ToList();
        if (rootNodes.Count == 0) {                                  // Not found in root -> Fail with nice exception
          throwDuplicateNoRootException(importValue, nodes);
        } else if (rootNodes.Count == 1) {                           // Found in root -> Accept it
          if (rootNodes.First().IsDuplicate) {
            throwDuplicateMultipleRootsException(importValue, nodes, rootNodes);
          }
          nodeFound = rootNodes.First();
        } else {                                                     // Found multiple times in root -> Fail with nice exception
          throwDuplicateMultipleRootsException(importValue, nodes, rootNodes);
        }
      }

      // Every branch above either assigns nodeFound or throws, so this only fires if that
      // invariant is broken.
      if (nodeFound == null) {
        throw new PImportInternalException("Node must be found at this point");
      }

      getItemIdIssues = GetItemIdIssues.None;
      return nodeFound.ImportValue.RowItemId;
    }

    private static void throwDuplicateMultipleRootsException(ImportValue importValue, List<SelectableImportValueTreeNode> list, List<SelectableImportValueTreeNode> roots) {
      int listDuplicateCount = getDuplicateCount(list);
      int rootDuplicateCount = getDuplicateCount(roots);
      throw new PImportAmbiguousValueInParentChainInternal(
        $"{listDuplicateCount} values were found matching import value {importValue.ToDisplay()}. " +
        $"{rootDuplicateCount} of them were in root meaning that value is ambiguous.");
    }

    private static void throwDuplicateNoRootException(ImportValue importValue, List<SelectableImportValueTreeNode> list) {
      int listDuplicateCount = getDuplicateCount(list);
      throw new PImportAmbiguousValueInParentChainInternal(
        $"{listDuplicateCount} values were found matching import value {importValue.ToDisplay()}. " +
        $"None of them were in root meaning that value is ambiguous.");
    }

    /// <summary>
    /// Sums each node's DuplicateCount rather than counting list entries, so the number in the
    /// messages can exceed the list size; for example, two nodes with counts 2 and 3 report 5.
    /// </summary>
    private static int getDuplicateCount(List<SelectableImportValueTreeNode> list) {
      return list.Sum(n => n.DuplicateCount);
    }

    /// <summary>
    /// Requires a non-hierarchical key, so the first hierarchy element that callers pass must
    /// itself be non-hierarchical; an unknown key returns null, not an empty list.
    /// </summary>
    private List<SelectableImportValueTreeNode> getNodeListForImportValue(ImportValue importValue) {
      throwIfNotNonHierarchical(importValue, () => { return "getNodeListForImportValue"; });
      if (_dictionary.TryGetValue(importValue, out List<SelectableImportValueTreeNode> value)) {
        return value;
      }
      return null;
    }

    private void throwIfNotNonHierarchical(ImportValue importValue, Func<string> getMethodName) {
      if (importValue.IsHierarchical) {
        throw new PImportInternalException("When calling " + getMethodName() + " for an importValue it may not be hierarchical.");
      }
    }

    /// <summary>
    /// Both public lookups call this first, so an import value without SinglePathElement hierarchy
    /// behavior fails before its Hierarchy is read.
    /// </summary>
    private static void throwIfNotSinglePathElementHierarchyBehavior(ImportValue importValue, Func<string> getMethodName) {
      if (!importValue.HasSinglePathElementHierarchyBehavior) {
        throw new PImportInternalException("When calling " + getMethodName() +
          " for an importValue it must be hierarchical and have a HierarchyBehavior of SinglePathElement. " +
          $"Instead it had {importValue.HierarchyBehavior}.");
      }
    }

    /// <summary>
    /// The first count is distinct keys, the second is total nodes across all lists.
    /// </summary>
    public override string ToString() {
      return $"Unique Path Elements: {_dictionary.Count} - ImportValues: {_dictionary.Values.Sum(l => l.Count)}";
    }
  }
}

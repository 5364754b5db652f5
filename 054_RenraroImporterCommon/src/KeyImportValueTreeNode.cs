/*
 * Builds a tree of hierarchical import values in which each path element becomes a child node
 * keyed by the supplied comparer, so paths sharing a prefix share nodes. The public constructor
 * makes a root with no parent and no value. StoreImportValueInContainer adds a path and FindNode
 * walks one. Both split a path into its first element and the rest, recursing one level per
 * element.
 */
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    public class KeyImportValueTreeNode
    {
        private readonly KeyImportValueTreeNode _parent;
        private readonly ImportValue _importValue;
        private readonly ImportValueEqualityComparer _comparer;
        /// <summary>
        /// Keyed by the comparer, so two path elements that it treats as equal map to the same
        /// child.
        /// </summary>
        private readonly Dictionary<ImportValue, KeyImportValueTreeNode> _children;

        public ImportValue ImportValue
        {
            get { return _importValue; }
        }

        public KeyImportValueTreeNode(ImportValueEqualityComparer comparer)
            : this(null, null, comparer)
        {
        }

        private KeyImportValueTreeNode(KeyImportValueTreeNode parent, ImportValue importValue, ImportValueEqualityComparer comparer)
        {
            _parent = parent;
            _importValue = importValue;
            _comparer = comparer;
            _children = new Dictionary<ImportValue, KeyImportValueTreeNode>(_comparer);
        }

        public void StoreImportValueInContainer(ImportValue importValue)
        {
            ImportValue first;
            List<ImportValue> remaining;

            splitImportValues(importValue.Hierarchy, out first, out remaining);

            // Storing A/B and then A/C creates A once, with children B and C; storing A/B again
            // adds nothing.
            findOrCreateNodes(this, first, remaining);
        }

        private static void findOrCreateNodes(KeyImportValueTreeNode node, ImportValue first, List<ImportValue> remaining)
        {
            KeyImportValueTreeNode childNode;
            if (!node._children.ContainsKey(first))
            {
                childNode = new KeyImportValueTreeNode(node, first, node._comparer);
                node._children.Add(first, childNode);
            }
            else
            {
                childNode = node._children[first];
            }

            ImportValue firstOfRemaining;
            List<ImportValue> remaingOfRemaining;
            // Recursion stops when no elements remain, leaving the last element as the deepest
            // node.
            if (splitImportValues(remaining, out firstOfRemaining, out remaingOfRemaining))
            {
                findOrCreateNodes(childNode, firstOfRemaining, remaingOfRemaining);
            }
        }

        public KeyImportValueTreeNode FindNode(ImportValue importValue)
        {
            ImportValue first;
            List<ImportValue> remaining;

            // Unlike storing, lookup validates first, so a non-hierarchical or empty value throws
            // PImportInternalException.
            validateAndSplitImportValue(importValue, out first, out remaining);

            return findNode(this, first, remaining);
        }

        private static KeyImportValueTreeNode findNode(KeyImportValueTreeNode node, ImportValue first, List<ImportValue> remaining)
        {
            if (!node._children.ContainsKey(first))
            {
                return null;
            }

            var childNode = node._children[first];
            ImportValue firstOfRemaining;
            List<ImportValue> remaingOfRemaining;
            // Returns the node of the last path element, which may be an inner node: after storing
            // A/B, finding A returns A's node; any missing element gives null.
            return splitImportValues(remaining, out firstOfRemaining, out remaingOfRemaining) ? findNode(childNode, firstOfRemaining, remaingOfRemaining) : childNode;
        }

        private static bool validateAndSplitImportValue(ImportValue importValue, out ImportValue first, out List<ImportValue> remaining)
        {
            validateHierarchical(importValue);
            return splitImportValues(importValue.Hierarchy, out first, out remaining);
        }

        /// <summary>
        /// On an empty list both outputs are null and the result is false; otherwise remaining is a
        /// new list without the first element.
        /// </summary>
        private static bool splitImportValues(List<ImportValue> importValues, out ImportValue first, out List<ImportValue> remaining)
        {
            bool yes = importValues.Any();
            first = yes ? importValues.First() : null;
            remaining = yes ? importValues.Skip(1).ToList() : null;
            return yes;
        }

        private static void validateHierarchical(ImportValue importValue)
        {
            if (!importValue.IsHierarchical)
            {
                throw new PImportInternalException("A non-hierarchical ImportValue cannot be used");
            }

            if (!importValue.Hierarchy.Any())
            {
                throw new PImportInternalException("There must be at least one non-hierarchical ImportValue in a Hierarchy");
            }
        }

        public int NoOfValues
        {
            // Counts every node below the root, with the root adding 0 because it has no parent;
            // after storing A/B and A/C the root reports 3.
            get { return (_parent == null ? 0 : 1) + _children.Values.Sum(c => c.NoOfValues); }
        }

        public bool IsEmpty
        {
            get { return NoOfValues == 0; }
        }
    }
}

/*
 * Indexes the selectable import values of one feature and maps row item ids back to values. At
 * construction it picks its backing store: for hierarchical features, a tree of path elements plus
 * a path element index; otherwise, a flat container. Each public operation checks IsHierarchical
 * and routes to whichever store was built. The other fields stay null, so the hierarchical-only
 * and flat-only methods throw instead of touching them. Storing or creating a value also registers
 * its non-hierarchical parts in a row-item-id dictionary, which backs ContainsId,
 * GetImportValueForItemId, GetAllItemsIds and enumeration.
 */
using Renraro.Model.ImporterCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterCommon
{
	public class SelectableImportValueContainer : IEnumerable<int>
	{
		/// <summary>
		/// Read only through IsHierarchical and fixed at construction, so the chosen backing store
		/// never changes for the lifetime of the container.
		/// </summary>
		private readonly MultiValueHierarchyKind _multiValueHierarchyKind;

		private readonly SelectableNonHierarchicalImportValueContainer
			_selectableNonHierarchicalImportValueContainer;

		private readonly
			SelectableImportValueTreeNode _root;

		private readonly SelectablePathElementContainer
			_selectablePathElementContainer;

		/// <summary>
		/// Maps RowItemId to the registered non-hierarchical value, or to null for ids added by
		/// AddOnlyItemId. Dictionary.Add throws on a repeated id, so each row item id can be
		/// registered only once.
		/// </summary>
		private readonly Dictionary<int, ImportValue>
			_rowItemIdDictionary;

		public
			SelectableImportValueContainer(MultiValueHierarchyKind multiValueHierarchyKind,
			ImportValueEqualityComparer comparer)
		{
			_multiValueHierarchyKind = multiValueHierarchyKind;

			if (IsHierarchical)
			{
				_root = new SelectableImportValueTreeNode(comparer);
				_selectablePathElementContainer = new
					SelectablePathElementContainer(comparer);
			}
			else
			{
				_selectableNonHierarchicalImportValueContainer = new
					SelectableNonHierarchicalImportValueContainer(comparer);
			}

			_rowItemIdDictionary = new Dictionary<int, ImportValue>();
		}

		/// <summary>
		/// Registers a value that already carries its row item ids. For hierarchical features only
		/// the leaf, the last element of the Hierarchy, goes into the id dictionary; ancestors are
		/// placed in the tree but not registered by id. Only nodes newly created in the tree reach
		/// the path element index.
		/// </summary>
		public void
			StoreImportValueInContainer(ImportValue
				importValue)
		{
			ImportValue importValueAddedToItemIdDictionary;

			if (IsHierarchical)
			{
				var nodesStored = _root.StoreImportValueInContainer(importValue);

				_selectablePathElementContainer.AddNodes(nodesStored);

				importValueAddedToItemIdDictionary =
					importValue.Hierarchy.Last();
			}
			else
			{
				_selectableNonHierarchicalImportValueContainer.StoreImportValueInContainer(importValue);

				importValueAddedToItemIdDictionary = importValue;
			}

			addImportValueToItemIdDictionary(importValueAddedToItemIdDictionary);
		}


		/// <summary>
		/// Creates entries for a value that has no ids yet, drawing new ids from getNextItemId, and
		/// returns the values now registered. For a full path only missing elements get nodes and
		/// ids: with A stored, adding A/B/C returns B and C. If every element already exists, the
		/// list is empty and nothing is registered.
		/// </summary>
		public List<ImportValue>
			CreateAndAddSelectableImportValue(ImportValue
				importValue, Func<int> getNextItemId)
		{
			var
				importValuesAdded = new
					List<ImportValue>();

			if (IsHierarchical)
			{
				if (importValue.HasFullPathHierarchyBehavior)
				{
					var nodesCreated = _root.CreateAndAddHierarchicalFullPathImportValue(importValue,
						getNextItemId);

					_selectablePathElementContainer.AddNodes(nodesCreated);

					importValuesAdded.AddRange(nodesCreated.Select(n => n.ImportValue));
				}
				else
				{
					// A single path element becomes a direct child of the root.
					var nodeCreated = _root.CreateAndAddHierarchicalSinglePathElementImportValue(importValue,
						getNextItemId);

					_selectablePathElementContainer.AddNode(nodeCreated);

					importValuesAdded.Add(nodeCreated.ImportValue);
				}
			}
			else
			{
				_selectableNonHierarchicalImportValueContainer.CreateAndAddNonHierarchicalSelectableImportValue(importValue,
					getNextItemId);

				importValuesAdded.Add(importValue);
			}

			addImportValuesToItemIdDictionary(importValuesAdded);

			return importValuesAdded;
		}

		/// <summary>
		/// Counts stored occurrences that equal a single path element by the comparer; in the tree
		/// this sums each matching node's duplicate count.
		/// </summary>
		public int
			CountMatching(ImportValue importValue)
		{
			if (importValue.IsHierarchical)
			{
				throw new Exception("When calling CountMatching the importValue must be non-hierarchical");
			}

			return
				IsHierarchical
					? _root.CountMatching(importValue)
					: _selectableNonHierarchicalImportValueContainer.CountMatching(importValue);
		}

		private void
			addImportValuesToItemIdDictionary(List<ImportValue>
				importValues)
		{
			foreach (var importValue in importValues)
			{
				addImportValueToItemIdDictionary(importValue);
			}
		}

		private void
			addImportValueToItemIdDictionary(ImportValue
				importValue)
		{
			if (importValue.IsHierarchical)
			{
				throw new Exception("Hierarchical importValue cannot be registered in _rowItemIdDictionary.");
			}

			_rowItemIdDictionary.Add(importValue.RowItemId, importValue);
		}

		/// <summary>
		/// Reserves an id with no value. GetImportValueForItemId then returns null for it, and
		/// enumeration and GetAllItemsIds include it.
		/// </summary>
		public void
			AddOnlyItemId(int
				itemId)
		{
			_rowItemIdDictionary.Add(itemId, null);
		}

		public bool
			ContainsId(int id)
		{
			return _rowItemIdDictionary.ContainsKey(id);
		}

		/// <summary>
		/// Indexer lookup: an id that was never registered throws KeyNotFoundException rather than
		/// returning null, so check ContainsId first when unsure.
		/// </summary>
		public ImportValue
			GetImportValueForItemId(int id)
		{
			return _rowItemIdDictionary[id];
		}

		/// <summary>
		/// Full paths are found by walking the tree from the root; single path elements go to the
		/// path element index, which receives stored nodes from every level.
		/// </summary>
		public bool
			ContainsImportValue(ImportValue importValue)
		{
			return IsHierarchical
				? (importValue.HasFullPathHierarchyBehavior
					? _root.ContainsImportValue(importValue)
					: _selectablePathElementContainer.ContainsImportValue(importValue))
				: _selectableNonHierarchicalImportValueContainer.ContainsValue(importValue);
		}

		/// <summary>
		/// Returns null on failed to find item
		/// Throws exception if there are duplicates in the parent chain
		/// In this case the correct id cannot be found
		/// </summary>
		public int? GetItemId(ImportValue importValue,
			out GetItemIdIssues getItemIdIssues)
		{
			// Routed like ContainsImportValue. On the tree route, a duplicate on the path still
			// returns the id but reports DuplicateInHierarcy.
			return IsHierarchical
				? (importValue.HasFullPathHierarchyBehavior
					? _root.GetItemId(importValue, out getItemIdIssues)
					: _selectablePathElementContainer.GetItemId(importValue, out getItemIdIssues))
				: _selectableNonHierarchicalImportValueContainer.GetItemId(importValue, out getItemIdIssues);
		}

		public List<int> GetAllItemIdsForImportValue(ImportValue importValue)
		{
			if (IsHierarchical)
			{
				throw new InvalidOperationException("Can't call GetAllItemIdsForImportValue when feature is hierarchical");
			}

			return _selectableNonHierarchicalImportValueContainer.GetAllItemIdsForImportValue(importValue);
		}

		public List<int> GetAllItemsIds()
		{
			if (IsHierarchical)
			{
				throw new InvalidOperationException("Can't call GetAllItemsIds when feature is hierarchical");
			}

			// Includes ids reserved by AddOnlyItemId.
			return _rowItemIdDictionary.Keys.ToList();
		}

		/// <summary>
		/// On the tree route this counts distinct nodes, not duplicate occurrences.
		/// </summary>
		public int NoOfValues => IsHierarchical ? _root.NoOfValues : _selectableNonHierarchicalImportValueContainer.NoOfValues;

		/// <summary>
		/// Uses HasFlag, so any kind with the Hierarchical bit set counts as hierarchical.
		/// </summary>
		public bool IsHierarchical
			=>
				_multiValueHierarchyKind.HasFlag(MultiValueHierarchyKind
					.Hierarchical);

		/// <summary>
		/// Enumerates registered row item ids in dictionary order, including reserved ones.
		/// </summary>
		public IEnumerator<int>
			GetEnumerator()
		{
			return _rowItemIdDictionary.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)_rowItemIdDictionary.Keys).GetEnumerator();
		}

		//Only to be used on hierarchical 
		public IEnumerable<ImportValue>
			GetIEnumerableForAllNonHierarchicalImportValuesMatching(ImportValue
				importValue)
		{
			if (!IsHierarchical)
			{
				throw new PImportInternalException("GetIEnumerableForAllNonHierarchicalImportValuesMatching should not be called for non-hierarchical");
			}

			return _root.GetIEnumerableForAllNonHierarchicalImportValuesMatching(importValue);
		}

		//Only to be used on hierarchical 
		public ImportValue
			ConvertNonHierarchicalToHierarchicalImportValue(ImportValue
				importValue, Cell cell)
		{
			if (!IsHierarchical)
			{
				throw new PImportInternalException("ConvertNonHierarchicalToHierarchicalImportValue should not be called for non-hierarchical");
			}

			return _root.ConvertNonHierarchicalToHierarchicalImportValue(importValue, cell);
		}

		public
			List<ImportValue>
			GetRemaindingPathElements(ImportValue
				importValue)
		{
			if (!IsHierarchical)
			{
				throw new PImportInternalException("GetRemaindingPathElements should not be called for non-hierarchical");
			}

			return _root.GetRemaindingPathElements(importValue);
		}
	}
}

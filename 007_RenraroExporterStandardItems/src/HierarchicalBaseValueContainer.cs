/*
 * Indexes every row of a PTable of selectable values by item id, keeping each row's parent id and
 * value. An item's full path is rebuilt from this index by walking parent ids up to the root. The
 * constructor fills the index once, and GetPathForItemId then recurses through
 * getPathElementsRecursive and getPathElement, reading only that index. An empty table leaves the
 * index empty, so any later lookup of a non-zero id throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Api;
using Renraro.Model;
using Renraro.Utils;

namespace Renraro.ExporterStandardItems
{
	public class HierarchicalBaseValueContainer
	{
		private readonly IFeature _feature;
		private readonly string _primaryLanguage;
		private readonly Dictionary<int, ParentIdBaseValuePair> _dictionary = new Dictionary<int, ParentIdBaseValuePair>();

		public HierarchicalBaseValueContainer(IPTable pTable, string primaryLanguage)
		{
			_primaryLanguage = primaryLanguage;
			PRows pRows = pTable.Rows;
			
			PRow firstRow = pRows.FirstOrDefault();
			if (firstRow != null)
			{
				_feature = firstRow.FeatureBase;
				DataType dataType = _feature.DataType;
				
				// Every row must share the first row's data type, and a duplicate item id makes
				// Dictionary.Add throw.
				foreach (var pRow in pRows)
				{
					if (pRow.FeatureBase.DataType != dataType)
					{
						throw new Exception(string.Format("Mixed feature datatypes. DataTypes mixed were '{0}' and '{1}' for feature '{2}'.", 
							                    dataType, pRow.FeatureBase.DataType, _feature.Name));
					}

					int itemId = pRow.ItemID;
					IValueBase baseValue = pRow.GetValue(_feature);
					_dictionary.Add(itemId, new ParentIdBaseValuePair(pRow.ParentID, baseValue));
				}
			}
		}

		public string GetPathForItemId(int itemId, ParentPathOrHierarchicalFeature parentPathOrHierarchicalFeature)
		{
			// Id zero means no item, so the path is empty.
			if (itemId == 0)
			{
				return string.Empty;
			}
			
			List<string> pathElements = new List<string>();
			getPathElementsRecursive(itemId, pathElements);

			// In full-path mode a top-level value gets a leading pipe, so root "Food" becomes
			// "|Food"; as a parent path it stays "Food".
			string firstElementSpecialEmptyCase = parentPathOrHierarchicalFeature == ParentPathOrHierarchicalFeature.HierarchicalFeature && pathElements.Count == 1 ? "|" : "";
			
			return firstElementSpecialEmptyCase + string.Join("|", pathElements.Select(pe => SplitAndEscapeStringUtil.EscapePipes(pe)));
		}

		private void getPathElementsRecursive(int itemId, List<string> pathElements)
		{
			// The recursion runs before the add, so the root lands first. Apple (parent Fruity,
			// whose parent is Food, whose parent is 0) yields Food, Fruity, Apple, joined as
			// "Food|Fruity|Apple".
			string pathElement = getPathElement(itemId, out var parentId);
			if (parentId > 0)
			{
				getPathElementsRecursive(parentId, pathElements);
			}
			
			pathElements.Add(pathElement);
		}
		
		private string getPathElement(int itemId, out int parentId)
		{
			if (!_dictionary.ContainsKey(itemId))
			{
				throw new Exception(string.Format("Cannot find item with id {0} in {1}", itemId, nameof(HierarchicalBaseValueContainer)));
			}
			
			ParentIdBaseValuePair idBaseValuePair = _dictionary[itemId];
			parentId = idBaseValuePair.ParentId;

			IValueBase baseValue = idBaseValuePair.BaseValue;
			ValueSingle firstValueSingle = _feature.LocalizableValues ? 
				                               baseValue.GetSingles(_primaryLanguage).FirstOrDefault() : 
				                               baseValue.GetSingles(_primaryLanguage).FirstOrDefault();

			// A value with no single gives an empty path element instead of null.
			return firstValueSingle?.String ?? string.Empty;
		}

		private class ParentIdBaseValuePair
		{
			public readonly int ParentId;
			public readonly IValueBase BaseValue;
			
			public ParentIdBaseValuePair(int parentId, IValueBase baseValue)
			{
				ParentId = parentId;
				BaseValue = baseValue;
			}
		}
	}
}

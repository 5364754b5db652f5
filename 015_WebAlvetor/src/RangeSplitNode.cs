/*
 * Splits a COM range into halves, recursively, until every piece reads all three property values
 * as set, and collects those pieces. SaveAndRelease later writes the stored values back to each
 * piece and disposes it, so the list must be passed there to release the sources.
 */
using System.Collections.Generic;

internal sealed class RangeSplitNode {

	/// <summary>
	/// A property equal to this value counts as unset.
	/// </summary>
	private const int UndefinedValue=9999999;

	public ComObjectWrapper Source;
	public object FirstValue;
	public object SecondValue;
	public object ThirdValue;

	public RangeSplitNode() {;}

	public bool HasUnsetValue() {
		return (int)FirstValue==UndefinedValue || (int)SecondValue==UndefinedValue || (int)ThirdValue==UndefinedValue;
	}

	public static List<RangeSplitNode> SplitRange(ComObjectWrapper item) {
		return SplitRange(item.GetChild(StringTable.GetString(1990204222)),new List<RangeSplitNode>());
	}

	/// <summary>
	/// If any value is unset, the range is split at half its length. For example, start 0 and end
	/// 10 give pieces (0,5) and (5,10), and each piece is recursed. A span of 1 gives nHalf 0, so
	/// the range is dropped without adding a node. Only ranges with all values set keep their
	/// Source alive in the list.
	/// </summary>
	public static List<RangeSplitNode> SplitRange(ComObjectWrapper range,List<RangeSplitNode> list) {

		using (ComObjectWrapper props=range.GetChild(StringTable.GetString(1990498619))) {

			RangeSplitNode node=new RangeSplitNode();
			node.Source=range;
			node.FirstValue=props.GetValue(StringTable.GetString(1990521607));
			node.SecondValue=props.GetValue(StringTable.GetString(1990483847));
			node.ThirdValue=props.GetValue(StringTable.GetString(1990463411));

			if (node.HasUnsetValue()) {

				int nStart=(int)range.GetValue(StringTable.GetString(1990485737));
				int nEnd=(int)range.GetValue(StringTable.GetString(1990506895));
				int nHalf=(nEnd-nStart)/2;

				if (nHalf>=1) {
					ComObjectWrapper first=range.GetChild(StringTable.GetString(1990204222));
					first.Invoke(StringTable.GetString(1990204238),new object[] {nStart,nStart+nHalf});
					SplitRange(first,list);

					ComObjectWrapper second=range.GetChild(StringTable.GetString(1990204222));
					second.Invoke(StringTable.GetString(1990204238),new object[] {nStart+nHalf,nEnd});
					SplitRange(second,list);
				}

				range.Dispose();

			} else {
				list.Add(node);
			}
		}

		return list;
	}

	/// <summary>
	/// Disposes every Source after writing it back, then clears the list so that none of the
	/// released wrappers stay reachable.
	/// </summary>
	public static void SaveAndRelease(List<RangeSplitNode> list) {

		for (int i=0;i<list.Count;i++) {

			RangeSplitNode node=list[i];

			using (ComObjectWrapper props=node.Source.GetChild(StringTable.GetString(1990498619))) {
				props.SetProperty(StringTable.GetString(1990521607),node.FirstValue);
				props.SetProperty(StringTable.GetString(1990483847),node.SecondValue);
				props.SetProperty(StringTable.GetString(1990463411),node.ThirdValue);
			}

			node.Source.Dispose();
		}

		list.Clear();
	}
}

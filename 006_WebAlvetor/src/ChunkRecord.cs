/*
 * Reads three values from a settings child of a COM wrapper and keeps them as a record, or, when
 * any value is 9999999, splits the wrapper's range into two halves and repeats on each half.
 * SaveRecords writes each record's values back through the same settings child. Records own their
 * Source wrapper until SaveRecords disposes it. CollectRecords must run before SaveRecords, which
 * empties the list.
 */
using System.Collections.Generic;


sealed class ChunkRecord
{
	public ComObjectWrapper Source;
	public object FirstValue;
	public object SecondValue;
	public object ThirdValue;
	public ChunkRecord() { }


	/// <summary>
	/// Each value must be a boxed int: unboxing a value of another type throws
	/// InvalidCastException, and unboxing null throws NullReferenceException.
	/// </summary>
	public bool HasSentinelValue()
	{
		return (int)FirstValue == 9999999 || (int)SecondValue == 9999999 || (int)ThirdValue == 9999999;
	}

	public static List<ChunkRecord> CollectRecords(ComObjectWrapper source)
	{
		return CollectRecords(source.GetChild(ManifestStrings.ResolveString(-42300912)), new List<ChunkRecord>());
	}

	/// <summary>
	/// Splits depth-first and appends to the shared target, so leaf records appear lower half
	/// before upper half.
	/// </summary>
	public static List<ChunkRecord> CollectRecords(ComObjectWrapper source, List<ChunkRecord> target)
	{
		using (var settings = source.GetChild(ManifestStrings.ResolveString(-42072043)))
		{
			var newSet = new ChunkRecord();
			newSet.Source = source;
			newSet.FirstValue = settings.GetProperty(ManifestStrings.ResolveString(-42048983));
			newSet.SecondValue = settings.GetProperty(ManifestStrings.ResolveString(-42021207));
			newSet.ThirdValue = settings.GetProperty(ManifestStrings.ResolveString(-42033507));

			if (newSet.HasSentinelValue())
			{
				var first = (int)source.GetProperty(ManifestStrings.ResolveString(-42010681));
				var last = (int)source.GetProperty(ManifestStrings.ResolveString(-42063711));
				// Example: first 0, last 10 gives half 5, so the halves get (0, 5) and (5, 10).
				// With first 0 and last 1, half is 0, so no split happens and no record is added.
				var half = (last - first) / 2;

				if (half >= 1)
				{
					var lower = source.GetChild(ManifestStrings.ResolveString(-42300912));
					lower.InvokeMethod(ManifestStrings.ResolveString(-42300832), new object[] { first, first + half });
					CollectRecords(lower, target);

					var upper = source.GetChild(ManifestStrings.ResolveString(-42300912));
					upper.InvokeMethod(ManifestStrings.ResolveString(-42300832), new object[] { first + half, last });
					CollectRecords(upper, target);
				}

				// The source goes into no record, so it is disposed here rather than in
				// SaveRecords.
				source.Dispose();
				return target;
			}
			target.Add(newSet);
		}
		return target;
	}

	public static void SaveRecords(List<ChunkRecord> records)
	{
		for (var i = 0; i < records.Count; i++)
		{
			var p = records[i];
			using (var settings = p.Source.GetChild(ManifestStrings.ResolveString(-42072043)))
			{
				settings.SetProperty(ManifestStrings.ResolveString(-42048983), p.FirstValue);
				settings.SetProperty(ManifestStrings.ResolveString(-42021207), p.SecondValue);
				settings.SetProperty(ManifestStrings.ResolveString(-42033507), p.ThirdValue);
			}
			p.Source.Dispose();
		}
		// Every Source has been disposed by now, so the records cannot be reused.
		records.Clear();
	}

}

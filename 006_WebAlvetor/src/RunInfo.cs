using System;
using System.Collections.Generic;

/// <summary>
/// Holds the settings of a run of text.
/// </summary>
sealed class RunInfo
{
	#region Variables

	public PageContents Format;
	public int Order;
	public string Key;
	public string Path;
	public string Prefix;
	public int Level;
	public List<RunInfo> Children;
	public string Alias;
	public string Tag;
	public string Text;
	public string Font;
	public string Color;
	public string Size;
	public string Offsets;
	public string Extra;
	public ViewportTransform Target;
	public ScriptDescriptor Source;
	private int[] cachedOffsets;

	#endregion Variables

	#region Constructors

	/// <summary>
	/// Constructs an empty run.
	/// </summary>
	public RunInfo()
	{
	}

	/// <summary>
	/// Constructs a copy of a run.
	/// </summary>
	/// <param name="source">The run to copy.</param>
	public RunInfo(RunInfo source)
	{
		this.Format = source.Format;
		this.Order = source.Order;
		this.Key = source.Key;
		this.Path = source.Path;
		this.Prefix = source.Prefix;
		this.Level = source.Level;
		// Children, Format, Target and Source are shared with the source run, not duplicated, so
		// changing the list changes it for both runs.
		this.Children = source.Children;
		this.Alias = source.Alias;
		this.Tag = source.Tag;
		this.Text = source.Text;
		this.Font = source.Font;
		this.Color = source.Color;
		this.Size = source.Size;
		this.Offsets = source.Offsets;
		this.Extra = source.Extra;
		this.Target = source.Target;
		this.Source = source.Source;
		// The parsed offsets are not shared; this run reparses its own Offsets text on first use.
		this.cachedOffsets = null;
	}

	#endregion Constructors

	#region Methods

	/// <summary>
	/// Returns the offsets parsed from the comma separated offset list.
	/// </summary>
	/// <returns>The offsets.</returns>
	public int[] GetOffsets()
	{
		// Offsets are parsed once and cached, so changing Offsets after the first call has no
		// effect on later results.
		if(this.cachedOffsets == null)
		{
			// With no offset text a fresh empty array is returned and nothing is cached.
			if(this.Offsets == null) return new int[0];
			string[] parts = this.Offsets.Split(new char[] {','});
			this.cachedOffsets = new int[parts.Length];
			// Entries that fail to parse stay zero; for example "3,x,5" gives 3, 0 and 5.
			for(int i = 0; i < parts.Length; i++)
				int.TryParse(parts[i], out this.cachedOffsets[i]);
		}
		return this.cachedOffsets;
	}

	/// <summary>
	/// Adds up a number of offsets from a start index.
	/// </summary>
	/// <param name="start">The first offset to add.</param>
	/// <param name="count">The number of offsets to add.</param>
	/// <returns>The sum of the offsets.</returns>
	public int SumOffsets(int start, int count)
	{
		int total = 0;
		int[] offsets = this.GetOffsets();
		for(int i = 0; i < count; i++)
		{
			// Indices past the end stop the sum; for offsets 3, 4, 5, SumOffsets(1, 5) gives 9.
			if(i + start >= offsets.Length) break;
			total += offsets[i + start];
		}
		return total;
	}

	/// <summary>
	/// Parses an integer, returning zero if it cannot be parsed.
	/// </summary>
	/// <param name="value">The text to parse.</param>
	/// <returns>The integer.</returns>
	public static int ParseInt(string value)
	{
		int result = 0;
		// Null or unparsable text gives zero.
		if(value != null) int.TryParse(value, out result);
		return result;
	}

	#endregion Methods
}

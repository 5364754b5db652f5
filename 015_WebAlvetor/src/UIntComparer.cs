/*
 * Compares uint values three-way, sorts pairs into five adjacency classes, and derives wrapped
 * differences and offsets.
 */
#pragma warning disable CS1584,CS1591,CS1573,CS0472

/// <exclude/>
internal sealed class UIntComparer : NumericComparer<uint>
{
	/// <exclude/>
	public UIntComparer() {}

	/// <exclude/>
	public override int Compare(uint x,uint y)
	{
		if(x<y) return -1;
		if(x>y) return 1;
		return 0;
	}

	/// <exclude/>
	public override int __n914ddacca58178b0375f7225(uint first,uint last)
	{
		// Examples: (3,5) gives -2, (4,5) -1, (5,5) 0, (6,5) 1 and (7,5) 2.
		if(first<last)
		{
			if(first+1u<last)
				return -2;
			return -1;
		}
		if(first<=last)
			return 0;
		if(first<=last+1u)
			return 1;
		return 2;
	}

	/// <exclude/>
	public override int CompareDescending(uint first,uint last)
	{
		int step=(int)(first-last);
		return step;
	}

	/// <exclude/>
	public override uint ElementAt(uint a,int b)
	{
		uint result=(uint)((long)a+(long)b);
		return result;
	}
}

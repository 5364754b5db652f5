using System;

internal partial class Catalog
{
	internal void Refresh()
	{
		Handle.GetPropInt32(LookupKeys3.LookupKey016, 0);
		GC.KeepAlive(this);
	}
}

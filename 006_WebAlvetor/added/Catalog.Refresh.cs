using System;

internal partial class Catalog
{
	internal void Refresh()
	{
		Handle.amki(LookupKeys3.LookupKey016, 0);
		GC.KeepAlive(this);
	}
}

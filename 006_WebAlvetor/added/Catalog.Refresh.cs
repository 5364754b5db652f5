using System;

// Restored for the build: Refresh() (FontObject.MergeWithExisting: "the catalog is refreshed so the object store can
// return the font found by id") = the other copy's DocumentCatalog.Flush (015: `nwj.alus(but.yhh, 0)`, an argument-less
// native call, as the older Annotation.UpdateAppearance's get_PropInt32(key, 0) with the result dropped, 006's amki).
// Key: 015's but.yh<letter> keys map onto LookupKeys3 by letter offset, checked on five twins (yhl FieldValue = 020,
// yhn option values = 022, yho ApplyUpdates = 023 (ie.cs amki), yhv error text = 030, yhw text direction = 031), so
// yhh = LookupKey016 (Flush) and yhi = 017 (Reset). Judgement Flush over Reset: internal code calls it, and 015 keeps Reset
// public (user API) and Flush internal; alternative Reset (017).
internal partial class Catalog
{
	internal void Refresh()
	{
		Handle.amki(LookupKeys3.LookupKey016, 0);
		GC.KeepAlive(this);
	}
}

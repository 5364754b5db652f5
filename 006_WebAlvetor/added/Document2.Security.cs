using System;

// Restored for the build: SetSecurity(data, password, si), the in-memory form ReadOptions uses for PDF bytes, written as
// the path form beside it (Doc.Misc.cs SetSecurity(path, password, isTemp, si): Reset, then the native read with the repair
// flag and SkipRevisions + 1, then ClearBrokenReferences after a clean repair read) over NativeHandle5.ReadFromData (the
// NDoc_ReadData wrapper, same argument list as ReadFromPath's after the data and its length).
// amoi (ActionResolver: `DocumentSource.amoi.obp(index, false, callback)` -> IndirectObject): the document's object store,
// whose obp is the older ObjectSoup.GetObject(index, validator) (ObjectCollection.Read.cs).
// Insert(0, text, true) (StreamInspector.AppendHeader): judgement, SetInfo(int, string, bool), the one Document2 member of
// that signature (Document2.Names.cs maps SetFlag/SetOption onto it likewise); alternative: none shown.
partial class Document2
{
	internal string SetSecurity(byte[] data, string password, ReadOptions si)
	{
		string s = null;
		bool repair = (si != null) && (si.RepairCorrupt);
		int n = (si != null) ? si.SkipRevisions : 0;
		Reset();
		nativeDocument.ReadFromData(data, data == null ? 0 : data.Length, password, repair ? 1 : 0, ImageGlueHelpers.OffsetByOne(n), null, out s);
		GC.KeepAlive(this);
		if (string.IsNullOrEmpty(s) && repair) ClearBrokenReferences();
		return s;
	}

	internal ObjectCollection amoi { get { return IndirectObjectStore; } }

	public void Insert(int id, string key, bool value) { SetInfo(id, key, value); }
}

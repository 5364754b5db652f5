using System;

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

	public void Insert(int id, string key, bool value) { SetInfo(id, key, value); }
}

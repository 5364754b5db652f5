using System;

partial class Document2
{
	internal string SetSecurity(NativeImageStream stream, bool createdHere, string password, ReadOptions si)
	{
		bool repair = (si != null) && (si.RepairCorrupt);
		int n = (si != null) ? si.SkipRevisions : 0;
		Reset();
		string s = ImageGlueHelpers.RecognizeText(nativeDocument, stream, createdHere, password, repair, n);
		GC.KeepAlive(this);
		if (string.IsNullOrEmpty(s) && repair) ClearBrokenReferences();
		return s;
	}
}

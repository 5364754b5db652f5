using System;

// Restored for the build: SetSecurity(stream, createdHere, password, si), the NativeImageStream form ReadOptions uses for
// PDF content (ReadOptions.cs: "The second argument tells SetSecurity whether the stream was created here rather than
// supplied by the caller"), written as the byte[] form beside it (Document2.Security.cs) over the stream form of the same
// native read: ImageGlueHelpers.RecognizeText(handle, stream, extraFlag, options, flag, level), whose byte[] twin is the
// byte[] form's ReadFromData call; it hands the stream's native block to NDoc_ReadDataAdopt (ReadHandleRecord) with
// bit 2 set for a private copy, as nb.Embed does for a copy it made, and writes the (possibly replaced) pointer back.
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

internal partial struct NativeHandle5
{
    public void amas(string path, string options, int mode, int index, NativeCallDispatcher.DispatchCallback callback, out string error) { ReadFromPath(path, options, mode, index, callback, out error); }
    public void amat(byte[] data, int length, string options, int mode, int index, NativeCallDispatcher.DispatchCallback callback, out string error) { ReadFromData(data, length, options, mode, index, callback, out error); }
    public string amad(int id, string key, NativeCallDispatcher.DispatchCallback callback) { return GetStringAttribute(id, key, callback); }
    public string GetString(int id, string key, NativeCallDispatcher.DispatchCallback callback) { return GetStringAttribute(id, key, callback); }
    public string DoCallBack(int id, string key, NativeCallDispatcher.DispatchCallback callback) { return GetStringAttribute(id, key, callback); }
    public int GetInteger(int id, string key, NativeCallDispatcher.DispatchCallback callback) { return GetIntAttribute(id, key, callback); }
}

// GetAttributeText: the typed readers in NativeHandle5.cs (GetIntAttribute ... GetDateAttribute) read the info text
// through this name with the (id, key, callback) form of GetStringAttribute (NDoc_GetInfo), and parse it.
internal partial struct NativeHandle5
{
    private string GetAttributeText(int id, string key, NativeCallDispatcher.DispatchCallback callback) { return GetStringAttribute(id, key, callback); }
}

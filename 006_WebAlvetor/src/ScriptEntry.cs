[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct ScriptEntry {
    public double value;
    public ResourceMap resources;
    public string text;
    /// <summary>
    /// Overwrites all three fields in one call, replacing whatever the entry held before.
    /// </summary>
    public void Set(double a, ResourceMap b, string e) {
        value = a;
        resources = b;
        text = e;
    }

}

// Restored for the build: the font look-ups the callers use, over the declared and unwrapped NFont_FindName /
// NFont_FindFamily entry points with the class's FontRecordCollector (the callback "that gathers every record with a
// non-zero handle", used by nothing else). FindFamily(store, family) / FindName(store, name) return every record found
// (InstalledFont.FindFamily/FindByName wrap each one; an empty array when nothing matches; a zero store is the installed
// fonts, as ListSegment.DeriveFace passes `default(NativeFontStore)` for system fonts). Judgement: Find(name) = the first
// face of FindName (FontDescriptor2.Apply "looks the name up among the installed fonts", then falls back to its keyword
// table) and amgt(family) / amgt(families) = the first face of NFont_FindFamily for the family or the candidate list
// (ListSegment.TrySetFamily: "each known kind tries its candidate families"); the callers then derive the style variant
// (DeriveFace / DeriveOrFallback); an unsatisfied handle when none is found. Alternatives: FindFamily for Find too; a
// style-matched pick among the faces (not shown). 32/64 names per DllImport library.
partial struct FontHandle
{
	internal static FontHandle.FontRecord[] FindFamily(NativeFontStore store, string family) {
		FontHandle.FontRecordCollector collector = new FontHandle.FontRecordCollector();
		FontHandle.FontCallback callback = new FontHandle.FontCallback(collector.CollectRecord);
		ErrorThrower.Default();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
			FontHandle.NativeFontMethods.FindFamily2(NativeHandleHolder.GetHandle(), store.GetHandle(), callback, System.IntPtr.Zero, family, System.IntPtr.Zero);
		else
			FontHandle.NativeFontMethods.FindFamily(NativeHandleHolder.GetHandle(), store.GetHandle(), callback, System.IntPtr.Zero, family, System.IntPtr.Zero);
		System.GC.KeepAlive(callback);
		return collector.Records == null ? new FontHandle.FontRecord[0] : collector.Records.ToArray();
	}

	internal static FontHandle.FontRecord[] FindName(NativeFontStore store, string name) {
		FontHandle.FontRecordCollector collector = new FontHandle.FontRecordCollector();
		FontHandle.FontCallback callback = new FontHandle.FontCallback(collector.CollectRecord);
		ErrorThrower.Default();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
			FontHandle.NativeFontMethods.FindName(NativeHandleHolder.GetHandle(), store.GetHandle(), callback, System.IntPtr.Zero, name);
		else
			FontHandle.NativeFontMethods.FindName2(NativeHandleHolder.GetHandle(), store.GetHandle(), callback, System.IntPtr.Zero, name);
		System.GC.KeepAlive(callback);
		return collector.Records == null ? new FontHandle.FontRecord[0] : collector.Records.ToArray();
	}

	internal static FontHandle Find(string name) {
		return FontHandle.FirstFound(FontHandle.FindName(default(NativeFontStore), name));
	}

	internal static FontHandle amgt(string family) {
		return FontHandle.FirstFound(FontHandle.FindFamily(default(NativeFontStore), family));
	}

	internal static FontHandle amgt(string[] families) {
		FontHandle.FontRecordCollector collector = new FontHandle.FontRecordCollector();
		FontHandle.FontCallback callback = new FontHandle.FontCallback(collector.CollectRecord);
		nint function = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(callback);
		nint userData = System.IntPtr.Zero;
		ErrorThrower.Default();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
			FontHandle.NativeFontMethods.FindFamily2(NativeHandleHolder.GetHandle(), System.IntPtr.Zero, function, ref userData, System.IntPtr.Zero, families);
		else
			FontHandle.NativeFontMethods.FindFamily(NativeHandleHolder.GetHandle(), System.IntPtr.Zero, function, ref userData, System.IntPtr.Zero, families);
		System.GC.KeepAlive(callback);
		return FontHandle.FirstFound(collector.Records == null ? new FontHandle.FontRecord[0] : collector.Records.ToArray());
	}

	private static FontHandle FirstFound(FontHandle.FontRecord[] records) {
		if (records.Length == 0)
			return default(FontHandle);
		return new FontHandle(records[0].Handle);
	}
}

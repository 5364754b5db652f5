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

	internal static FontHandle FindByFamily(string family) {
		return FontHandle.FirstFound(FontHandle.FindFamily(default(NativeFontStore), family));
	}

	internal static FontHandle FindByFamily(string[] families) {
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

using System.Collections.Generic;
using WebAlvetor.IG.Internal;

internal partial struct AtomHandle
{
	public static AtomHandle Parse(byte[] data, int length)
	{
		ErrorThrower.Default();
		return new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_NewArrayFromStream(NativeHandleHolder.GetHandle(), data, length, null) : NativeMethods.NAtom_NewArrayFromStream_64(NativeHandleHolder.GetHandle(), data, length, null));
	}

	public static AtomHandle Parse(byte[] data, int length, out IList<int> offsets)
	{
		ErrorThrower.Default();
		IntListReader reader = new IntListReader();
		reader.Values = new List<int>();
		StreamReadCallback callback = new StreamReadCallback(reader.ReadInts);
		AtomHandle result = new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_NewArrayFromStream(NativeHandleHolder.GetHandle(), data, length, callback) : NativeMethods.NAtom_NewArrayFromStream_64(NativeHandleHolder.GetHandle(), data, length, callback));
		System.GC.KeepAlive(callback);
		offsets = reader.Values;
		return result;
	}

	public static AtomHandle Load(NativeThingHandle stream, out string error)
	{
		return Load(stream, null, out error);
	}

	public static AtomHandle Load(NativeThingHandle stream, out IList<int> offsets, out string error)
	{
		IntListReader reader = new IntListReader();
		reader.Values = new List<int>();
		AtomHandle result = Load(stream, new StreamReadCallback(reader.ReadInts), out error);
		offsets = reader.Values;
		return result;
	}

	private static AtomHandle Load(NativeThingHandle stream, StreamReadCallback callback, out string error)
	{
		ErrorThrower.Default();
		nint layer = stream.GetRawPointer();
		AtomHandle result = new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_NewArrayFromLayers(NativeHandleHolder.GetHandle(), ref layer, 1, callback, out error) : NativeMethods.NAtom_NewArrayFromLayers_64(NativeHandleHolder.GetHandle(), ref layer, 1, callback, out error));
		System.GC.KeepAlive(callback);
		return result;
	}

	public static AtomHandle Load(nint[] layers, int count, out string error)
	{
		return Load(layers, count, null, out error);
	}

	public static AtomHandle Load(nint[] layers, int count, out IList<int> offsets, out string error)
	{
		IntListReader reader = new IntListReader();
		reader.Values = new List<int>();
		AtomHandle result = Load(layers, count, new StreamReadCallback(reader.ReadInts), out error);
		offsets = reader.Values;
		return result;
	}

	private static AtomHandle Load(nint[] layers, int count, StreamReadCallback callback, out string error)
	{
		ErrorThrower.Default();
		AtomHandle result = new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_NewArrayFromLayers(NativeHandleHolder.GetHandle(), layers, count, callback, out error) : NativeMethods.NAtom_NewArrayFromLayers_64(NativeHandleHolder.GetHandle(), layers, count, callback, out error));
		System.GC.KeepAlive(callback);
		return result;
	}
}

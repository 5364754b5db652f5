using System;

internal partial struct NativeThingHandle
{
    public bool IsLoaded() { return IsAlive() != 0; }

    public bool TrySetFlag(bool value, int key) { return HasProp(key, value ? 1 : 0); }

    public NativeThingHandle ValidateInterface() { return new NativeThingHandle(GetUnwrappedObject()); }

    public void DeleteProp(int key, int index) { SetPropData(key, index, IntPtr.Zero, 0); }

    public NativeBuffer GetData(bool raw) { throw new NotSupportedException("NativeThingHandle.GetData(raw): the native read that makes the stream buffer is not part of this build."); }

    public NativeBuffer GetBuffer(bool raw) { throw new NotSupportedException("NativeThingHandle.GetBuffer(raw): the native read that makes the stream buffer is not part of this build."); }
}

/*
 * Decodes command blocks that native code sends during one script run and applies them to this
 * dispatcher's state. Each block holds a command kind at offset 0, an element type one int later
 * and a payload two ints in. SetResult stores the returned text, Initialize builds and sets up the
 * callback host through the factory, and QueryFlag writes the factory's flag back into the block.
 * InvokeWithCallback reads ResultText and Host once the native run returns.
 */
using System;

internal static partial class Interop {
	private sealed class CommandDispatcher<T0, T1> where T1 : class, INativeObject {
		public string ResultText; public ICallbackFactory<T0, T1> Factory; public object Context; public CallbackHost<T0, T1> Host;
		public CommandDispatcher(ICallbackFactory<T0, T1> factory, object context) { Factory = factory; Context = context; }

		static void CheckElementType(IntPtr block, int offset, ElementType expected) { if (NativeInterop.ReadInt32At(block, offset) != (int)expected) throw new ArgumentException(ManifestStrings.ResolveString(-42287698)); }

		public void Dispatch(IntPtr context, IntPtr block) { IntPtr pointer; int dataOffset, intSize, typeOffset, valueOffset; IntPtr arguments; CommandKind kind = (CommandKind)NativeInterop.ReadInt32At(block);

			intSize = NativeBridge.IntSize; typeOffset = intSize; valueOffset = intSize * 2; dataOffset = valueOffset; switch (kind) {
			// A zero string pointer sets ResultText to null rather than to an empty string. The
			// length read at the data offset is used only when the pointer is set. Kinds other
			// than the three handled here fall through the switch and change nothing.
			case CommandKind.SetResult: CheckElementType(block, typeOffset, ElementType.Value); pointer = NativeInterop.ReadIntPtrAt(block, dataOffset + NativeBridge.PointerSize); if (pointer == IntPtr.Zero) { ResultText = null; return; } int length = NativeInterop.ReadInt32At(block, dataOffset); ResultText = NativeInterop.ReadUnicodeString(pointer, length); return;

			case CommandKind.Initialize: CheckElementType(block, typeOffset, ElementType.Value); pointer = NativeInterop.ReadIntPtrAt(block, dataOffset); if (pointer == IntPtr.Zero) throw new ArgumentNullException(ManifestStrings.ResolveString(-42287691)); arguments = NativeInterop.ReadIntPtrAt(block, dataOffset + NativeBridge.PointerSize); if (arguments == IntPtr.Zero) throw new ArgumentNullException(ManifestStrings.ResolveString(-42287718)); Host = Factory.NewInvoke(Context); Host.Attach(new NativeHandle4(pointer), arguments); Host.RunSetUp(); Host.KeepDelegateAlive(); return;

			case CommandKind.QueryFlag: CheckElementType(block, typeOffset, ElementType.Int32); NativeInterop.WriteInt32At(block, valueOffset, Factory.GetFlag() ? 1 : 0); return; } } }
}

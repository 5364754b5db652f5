/*
 * Answers native property requests against a Node using HRESULT-style ints: 0 on success,
 * 0x80070057 for bad arguments and 0x80004005 when no node is found. Both entry points validate
 * the property block and kinds first. The context overload also looks up the node from a pointer
 * read at the start of the block. The core reads a property id from the block and checks the value
 * layout for that id. It then either writes results into native memory or passes input to the
 * node.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable

internal static class PropertyQuery {
	
	public static int QueryProperty(dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd context, IntPtr properties, PropertyKind[] kinds, IntPtr values, PropertyKind[] valueKinds) {
		if (!PropertyValidator.acms(properties, kinds)) {
			return unchecked((int)0x80070057);
		}
		// The lookup uses tag 7; a result that is not a Node becomes null through the as cast and
		// is reported as a failure.
		Node node = context.amce((PropertyTag)7, NativeMemory.yna(properties)) as Node;
		if (node == null) {
			return unchecked((int)0x80004005);
		}
		return QueryPropertyCore(node, properties, kinds, values, valueKinds);
	}
	
	public static int QueryProperty(Node node, IntPtr properties, PropertyKind[] kinds, IntPtr values, PropertyKind[] valueKinds) {
		if (!PropertyValidator.acms(properties, kinds)) {
			return unchecked((int)0x80070057);
		}
		return QueryPropertyCore(node, properties, kinds, values, valueKinds);
	}
	
	private static int QueryPropertyCore(Node node, IntPtr properties, PropertyKind[] kinds, IntPtr values, PropertyKind[] valueKinds) {
		// Offsets are built from the running process's pointer and int sizes, so the expected
		// layout differs between 32-bit and 64-bit processes.
		PropertyValidator.PropertyLayout layout = new PropertyValidator.PropertyLayout(Marshal.SizeOf(typeof(IntPtr)), Marshal.SizeOf(typeof(int)));
		int propertyId = layout.acmx(properties);
		switch (propertyId) {
			case 0:
				// Id 0 writes four 64-bit values back to back starting at values. The caller must
				// supply exactly four VT_I8 value kinds and exactly two property kinds.
				if (values == IntPtr.Zero
					|| valueKinds == null || valueKinds.Length != 4
					|| valueKinds[0] != PropertyKind.VT_I8 || valueKinds[1] != PropertyKind.VT_I8
					|| valueKinds[2] != PropertyKind.VT_I8 || valueKinds[3] != PropertyKind.VT_I8
					|| kinds.Length != 2) {
					return unchecked((int)0x80070057);
				}
				NativeMemory.yne(values, 0, node.__nf2fde234e22424fedf83d5ec());
				NativeMemory.yne(values, Marshal.SizeOf(typeof(long)), node.__n7d9c685ad605b6e4cf5289a0());
				NativeMemory.yne(values, 2 * Marshal.SizeOf(typeof(long)), node.__nda60896d46cb5277bd3ded32());
				NativeMemory.yne(values, 3 * Marshal.SizeOf(typeof(long)), node.__nd3544d43a382b6e18926d811());
				break;
			case 1:
				// Ids 1 and 2 take input rather than producing output. The block must match the
				// expected layout and hold a non-null value pointer, and the value read through
				// that pointer is handed to the node.
				if (!layout.acmv(kinds, valueKinds)
					|| !layout.acna(properties, 0, 0, 1, 0, 0)) {
					return unchecked((int)0x80070057);
				}
				IntPtr firstValue = layout.acnd(properties);
				if (firstValue == IntPtr.Zero) {
					return unchecked((int)0x80070057);
				}
				node.__n60fbb84f553706a6801e474f(NativeMemory.ymm(NativeMemory.yna(firstValue)));
				break;
			case 2:
				if (!layout.acmv(kinds, valueKinds)
					|| !layout.acna(properties, 0, 0, 1, 0, 0)) {
					return unchecked((int)0x80070057);
				}
				IntPtr secondValue = layout.acnd(properties);
				if (secondValue == IntPtr.Zero) {
					return unchecked((int)0x80070057);
				}
				node.__nf41a07f2f9c27178843df0c0(NativeMemory.ymm(NativeMemory.yna(secondValue)));
				break;
			case 3:
				// Id 3 returns two strings and requires two VT_LPWSTR value kinds plus exactly
				// three property kinds, the third being VT_I4.
				if (values == IntPtr.Zero
					|| valueKinds == null || valueKinds.Length != 2
					|| valueKinds[0] != PropertyKind.VT_LPWSTR || valueKinds[1] != PropertyKind.VT_LPWSTR
					|| kinds.Length != 3 || kinds[2] != PropertyKind.VT_I4) {
					return unchecked((int)0x80070057);
				}
				string text;
				string extra = null;
				// An int read from the block selects which of five node queries runs. Selector 0
				// has no second output, so extra stays null.
				switch (NativeMemory.ymx(properties, layout.acmt + layout.acmu)) {
					case 0:
						text = node.__nd69502c5bdbb64560bf8543a();
						break;
					case 1:
						text = node.__n724da1133b8877287d962deb(out extra);
						break;
					case 2:
						text = node.__n721a785c2debbbc33046b29b(out extra);
						break;
					case 3:
						text = node.__n9e8be9d8457194b5d1b123fe(out extra);
						break;
					case 4:
						text = node.__nb42b900fce4e337e11d92c2b(out extra);
						break;
					// Selectors outside 0–4 are rejected before anything is written to values.
					default:
						return unchecked((int)0x80070057);
				}
				NativeMemory.ynh(values, 0, NativeMemory.ymo(text));
				// The second string goes at offset acmt, after the first slot.
				NativeMemory.ynh(values, layout.acmt, NativeMemory.ymo(extra));
				break;
			default: return unchecked((int)0x80070057);
		}
		return 0;
	}
}

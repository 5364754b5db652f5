/*
 * Collects value identifiers with names and writes them as ValueList records, returning the number
 * of bytes written. Evaluate splits the items into records of at most 65535 entries, because each
 * record stores its count as a UInt16.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class ValueListWriter : ValueResolver {
	[StructLayout(LayoutKind.Auto)]
	private struct NamedValue {
		public readonly EntryHeader Value;
		public readonly string Name;

		public NamedValue(EntryHeader a, string b) {
			Value = a;
			Name = b;
		}
	}

	private List<NamedValue> items;

	public ValueListWriter() {
		items = new List<NamedValue>();
	}

	public void AddItem(EntryHeader a, string b) {
		items.Add(new NamedValue(a, b));
	}

	public override uint Evaluate(PackedBitWriter a0, ItemSequence a1) {
		if (items.Count <= 0) {
			return 0;
		}
		uint num = 0u;
		// For 70000 items this writes a record of 65535 entries, then one of 4465. With no items
		// it writes nothing and returns 0.
		ushort num2 = ((items.Count > ushort.MaxValue) ? ushort.MaxValue : ((ushort)items.Count));
		int i = 0;
		for (; i < items.Count; i += num2) {
			if (num2 > items.Count - i) {
				num2 = (ushort)(items.Count - i);
			}
			num += Evaluate(a0, i, num2);
		}
		return num;
	}

	private uint Evaluate(PackedBitWriter a, int ix, ushort count) {
		// A single entry's size is known up front: 4 bytes for count and id, plus the string.
		// Under 63 it fits in the header operand and the header adds 2 bytes; otherwise 63 marks a
		// following UInt32 length and the header adds 6. A 10-byte name gives 14, written in the
		// short form, returning 16.
		if (count == 1) {
			NamedValue aVar = items[ix];
			uint num = 4u + PackedBitWriter.GetStringSize(aVar.Name);
			if (num < 63) {
				a.WriteInt16WithOperand(num, ElementKind2.ValueList);
				num += 2u;
			}
			else {
				a.WriteInt16WithOperand(63u, ElementKind2.ValueList);
				a.WriteUInt32(num);
				num += 6u;
			}
			a.WriteUInt16(1);
			a.WriteUInt16(aVar.Value.GetId());
			a.WriteString(aVar.Name);
			return num;
		}
		// Multi-entry records always use the long form with a placeholder length. After the
		// entries it is patched with 2 bytes for the count, plus 2 per id, plus each written
		// string.
		a.WriteInt16WithOperand(63u, ElementKind2.ValueList);
		long num2 = a.GetPosition();
		a.WriteUInt32(0u);
		a.WriteUInt16(count);
		uint num3 = 2u;
		for (int num4 = ix + count; ix < num4; ix++) {
			NamedValue aVar2 = items[ix];
			a.WriteUInt16(aVar2.Value.GetId());
			num3 += 2 + a.WriteString(aVar2.Name);
		}
		a.WriteUInt32At(num2, num3);
		return 6 + num3;
	}
}

using System;
using WebAlvetor.IG.Atoms;

internal static class SignatureHelpers
{
	private const int RecordCountFields = 5;

	public static bool HasSignature(nint args, NativeArray[] types)
	{
		return args != IntPtr.Zero && types != null && types.Length >= 2 && types[0] == NativeArray.Handle && types[1] == NativeArray.Int32;
	}

	internal struct ScanLayout
	{
		public readonly int ItemSize;

		public readonly int ItemPadding;

		public ScanLayout(int itemSize, int itemPadding)
		{
			ItemSize = itemSize;
			ItemPadding = itemPadding;
		}

		/// <summary>The Int32 command after the leading handle.</summary>
		public int ReadItemSize(nint header)
		{
			return NativeInterop.ReadInt32At(header, ItemSize);
		}

		private int CountOffset(int index)
		{
			return ItemSize + ItemPadding * (1 + index);
		}

		private int RecordOffset(int index)
		{
			int end = CountOffset(RecordCountFields);
			return (end + ItemSize - 1) / ItemSize * ItemSize + index * ItemSize;
		}

		private static bool IsRecordHeader(NativeArray[] headerTypes)
		{
			if (headerTypes == null || headerTypes.Length != 2 + 2 * RecordCountFields || headerTypes[0] != NativeArray.Handle || headerTypes[1] != NativeArray.Int32)
			{
				return false;
			}
			for (int i = 0; i < RecordCountFields; i++)
			{
				if (headerTypes[2 + i] != NativeArray.Int32 || (headerTypes[2 + RecordCountFields + i] & NativeArray.Handle) == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>A record header and no output.</summary>
		public bool MatchesHeader(NativeArray[] headerTypes, NativeArray[] outputTypes)
		{
			return IsRecordHeader(headerTypes) && (outputTypes == null || outputTypes.Length == 0);
		}

		/// <summary>A record header and exactly one output slot of the given type.</summary>
		public bool MatchesHeader(NativeArray[] headerTypes, nint output, NativeArray[] outputTypes, NativeArray type)
		{
			return IsRecordHeader(headerTypes) && MatchesSingleValue(output, outputTypes, type);
		}

		public bool MatchesSingleValue(nint output, NativeArray[] outputTypes, NativeArray type)
		{
			return output != IntPtr.Zero && outputTypes != null && outputTypes.Length == 1 && outputTypes[0] == type;
		}

		/// <summary>The five record counts the header declares are exactly these.</summary>
		public bool MatchesIntSequence(nint header, int first, int second, int third, int fourth, int fifth)
		{
			return NativeInterop.ReadInt32At(header, CountOffset(0)) == first && NativeInterop.ReadInt32At(header, CountOffset(1)) == second && NativeInterop.ReadInt32At(header, CountOffset(2)) == third && NativeInterop.ReadInt32At(header, CountOffset(3)) == fourth && NativeInterop.ReadInt32At(header, CountOffset(4)) == fifth;
		}

		public nint GetRecordAt1(nint header)
		{
			return NativeInterop.ReadIntPtrAt(header, RecordOffset(0));
		}

		public nint GetRecordAt2(nint header)
		{
			return NativeInterop.ReadIntPtrAt(header, RecordOffset(1));
		}

		public nint GetRecordAt3(nint header)
		{
			return NativeInterop.ReadIntPtrAt(header, RecordOffset(2));
		}

		public nint GetRecordAt4(nint header)
		{
			return NativeInterop.ReadIntPtrAt(header, RecordOffset(3));
		}

		/// <summary>One value and one pointer record, no output (the two stream notifications).</summary>
		public bool TryGetRecords(NativeArray[] headerTypes, NativeArray[] outputTypes, nint header, out nint values, out nint pointers)
		{
			values = IntPtr.Zero;
			pointers = IntPtr.Zero;
			if (!MatchesHeader(headerTypes, outputTypes) || !MatchesIntSequence(header, 1, 0, 0, 1, 0))
			{
				return false;
			}
			values = GetRecordAt1(header);
			pointers = GetRecordAt4(header);
			return values != IntPtr.Zero && pointers != IntPtr.Zero;
		}

		/// <summary>The atom the first pointer names (null for none); the taken value goes to the output slot.</summary>
		public Atom ReadAtom(nint pointers, nint output, long taken)
		{
			nint pointer = NativeInterop.ReadIntPtrAt(pointers);
			if (pointer == IntPtr.Zero)
			{
				NativeInterop.WriteInt64At(output, 0L);
				return null;
			}
			Atom atom = Atom.Wrap(new AtomHandle(pointer));
			NativeInterop.WriteInt64At(output, taken);
			return atom;
		}

		/// <summary>The object the first pointer names, in the document (null for none); the taken value goes to the
		/// output slot.</summary>
		public IndirectObject ReadResource(nint pointers, Document2 document, nint output, long taken)
		{
			nint pointer = NativeInterop.ReadIntPtrAt(pointers);
			if (pointer == IntPtr.Zero)
			{
				NativeInterop.WriteInt64At(output, 0L);
				return null;
			}
			IndirectObject obj = ObjectFactory.CreateObject(new NativeThingHandle(pointer), (document == null) ? null : document.IndirectObjectStore);
			NativeInterop.WriteInt64At(output, taken);
			return obj;
		}
	}
}

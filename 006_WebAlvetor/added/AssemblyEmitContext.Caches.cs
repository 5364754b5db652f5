using System.Collections.Generic;

partial class AssemblyEmitContext
{
	private readonly Dictionary<object, int> serials = new Dictionary<object, int>(new ReferenceEqualityComparer<object>());
	private SortedDictionary<TypeKey, SourcePair> sources;
	private SortedDictionary<SlotKey, ChainLink> slots;
	private SortedDictionary<MemberKey, ItemPair> members;
	private SortedDictionary<MethodKey, MethodEntry> methods;

	private int GetSerial(object item, bool create)
	{
		int serial;
		if (item == null)
			return 0;
		if (!serials.TryGetValue(item, out serial) && create)
		{
			serial = serials.Count + 1;
			serials.Add(item, serial);
		}
		return serial;
	}

	private SortedDictionary<TypeKey, SourcePair> GetSources()
	{
		return sources ??= new SortedDictionary<TypeKey, SourcePair>(defaults.TypeComparer);
	}

	private SortedDictionary<SlotKey, ChainLink> GetSlots()
	{
		return slots ??= new SortedDictionary<SlotKey, ChainLink>(defaults.SlotComparer);
	}

	private SortedDictionary<MemberKey, ItemPair> GetMembers()
	{
		return members ??= new SortedDictionary<MemberKey, ItemPair>(defaults.MemberComparer);
	}

	private SortedDictionary<MethodKey, MethodEntry> GetMethods()
	{
		return methods ??= new SortedDictionary<MethodKey, MethodEntry>(defaults.MethodComparer);
	}

	public bool TryAddSource(ElementBase element, ColorMatrix3 matrix, out TypeKey key)
	{
		key = new TypeKey(GetSerial(element, true), element, matrix);
		if (GetSources().ContainsKey(key))
			return false;
		GetSources().Add(key, null);
		return true;
	}

	public bool TryFindSource(ElementBase element, ColorMatrix3 matrix, out TypeKey key)
	{
		key = new TypeKey(GetSerial(element, false), element, matrix);
		return key.Serial != 0 && GetSources().ContainsKey(key);
	}

	public void AddEntry(TypeKey key, SourcePair pair)
	{
		GetSources()[key] = pair;
	}

	public SourcePair GetEntry(TypeKey key)
	{
		SourcePair pair;
		GetSources().TryGetValue(key, out pair);
		return pair;
	}

	public bool TryAddSlot(GeometryBase geometry, ushort index, out SlotKey key)
	{
		key = new SlotKey(GetSerial(geometry, true), geometry, index);
		if (GetSlots().ContainsKey(key))
			return false;
		GetSlots().Add(key, null);
		return true;
	}

	public bool TryFindSlot(GeometryBase geometry, ushort index, out SlotKey key)
	{
		key = new SlotKey(GetSerial(geometry, false), geometry, index);
		return key.Serial != 0 && GetSlots().ContainsKey(key);
	}

	public void AddSlotEntry(SlotKey key, ChainLink link)
	{
		GetSlots()[key] = link;
	}

	public ChainLink GetSlotEntry(SlotKey key)
	{
		ChainLink link;
		GetSlots().TryGetValue(key, out link);
		return link;
	}

	public bool TryAddMember(IHierarchyNode node, AffineMatrix3 matrix, ColorMatrix3 placement, out MemberKey key)
	{
		key = new MemberKey(GetSerial(node, true), node, matrix, placement);
		if (GetMembers().ContainsKey(key))
			return false;
		GetMembers().Add(key, null);
		return true;
	}

	public bool TryFindMember(IHierarchyNode node, AffineMatrix3 matrix, ColorMatrix3 placement, out MemberKey key)
	{
		key = new MemberKey(GetSerial(node, false), node, matrix, placement);
		return key.Serial != 0 && GetMembers().ContainsKey(key);
	}

	public void AddMemberEntry(MemberKey key, ItemPair item)
	{
		GetMembers()[key] = item;
	}

	public ItemPair GetMemberEntry(MemberKey key)
	{
		ItemPair item;
		GetMembers().TryGetValue(key, out item);
		return item;
	}

	public void AddMethodEntry(MethodKey key, MethodEntry entry)
	{
		GetMethods()[key] = entry;
	}

	public MethodEntry GetMethodEntry(MethodKey key)
	{
		MethodEntry entry;
		GetMethods().TryGetValue(key, out entry);
		return entry;
	}

	private static int CompareMatrix(AffineMatrix3 a, AffineMatrix3 b)
	{
		if (ReferenceEquals(a, b)) return 0;
		if (a == null) return -1;
		if (b == null) return 1;
		int c = a.M11.CompareTo(b.M11);
		if (c == 0) c = a.M12.CompareTo(b.M12);
		if (c == 0) c = a.M21.CompareTo(b.M21);
		if (c == 0) c = a.M22.CompareTo(b.M22);
		if (c == 0) c = a.OffsetX.CompareTo(b.OffsetX);
		if (c == 0) c = a.OffsetY.CompareTo(b.OffsetY);
		return c;
	}

	private static int CompareColors(ColorMatrix3 a, ColorMatrix3 b)
	{
		if (ReferenceEquals(a, b)) return 0;
		if (a == null) return -1;
		if (b == null) return 1;
		int c = a.M00.CompareTo(b.M00);
		if (c == 0) c = a.M01.CompareTo(b.M01);
		if (c == 0) c = a.M02.CompareTo(b.M02);
		if (c == 0) c = a.M03.CompareTo(b.M03);
		if (c == 0) c = a.M10.CompareTo(b.M10);
		if (c == 0) c = a.M11.CompareTo(b.M11);
		if (c == 0) c = a.M12.CompareTo(b.M12);
		if (c == 0) c = a.M13.CompareTo(b.M13);
		if (c == 0) c = a.M20.CompareTo(b.M20);
		if (c == 0) c = a.M21.CompareTo(b.M21);
		if (c == 0) c = a.M22.CompareTo(b.M22);
		if (c == 0) c = a.M23.CompareTo(b.M23);
		if (c == 0) c = a.M30.CompareTo(b.M30);
		if (c == 0) c = a.M31.CompareTo(b.M31);
		if (c == 0) c = a.M32.CompareTo(b.M32);
		if (c == 0) c = a.M33.CompareTo(b.M33);
		if (c == 0) c = a.OffsetR.CompareTo(b.OffsetR);
		if (c == 0) c = a.OffsetG.CompareTo(b.OffsetG);
		if (c == 0) c = a.OffsetB.CompareTo(b.OffsetB);
		if (c == 0) c = a.OffsetA.CompareTo(b.OffsetA);
		return c;
	}

	internal struct TypeKey
	{
		public readonly int Serial;
		public readonly ElementBase Element;
		public readonly ColorMatrix3 Matrix;

		public TypeKey(int serial, ElementBase element, ColorMatrix3 matrix)
		{
			Serial = serial;
			Element = element;
			Matrix = matrix;
		}

		public static IComparer<TypeKey> CreateComparer()
		{
			return Comparer<TypeKey>.Create((a, b) =>
			{
				int c = a.Serial.CompareTo(b.Serial);
				return c != 0 ? c : CompareColors(a.Matrix, b.Matrix);
			});
		}
	}

	internal struct SlotKey
	{
		public readonly int Serial;
		public readonly GeometryBase Geometry;
		public readonly ushort Index;

		public SlotKey(int serial, GeometryBase geometry, ushort index)
		{
			Serial = serial;
			Geometry = geometry;
			Index = index;
		}

		public static IComparer<SlotKey> CreateComparer()
		{
			return Comparer<SlotKey>.Create((a, b) =>
			{
				int c = a.Serial.CompareTo(b.Serial);
				return c != 0 ? c : a.Index.CompareTo(b.Index);
			});
		}
	}

	internal struct MemberKey
	{
		public readonly int Serial;
		public readonly IHierarchyNode Node;
		public readonly AffineMatrix3 Matrix;
		public readonly ColorMatrix3 Placement;

		public MemberKey(int serial, IHierarchyNode node, AffineMatrix3 matrix, ColorMatrix3 placement)
		{
			Serial = serial;
			Node = node;
			Matrix = matrix;
			Placement = placement;
		}

		public MethodKey ToMethodKey()
		{
			return new MethodKey(Serial, Node, Placement);
		}

		public static IComparer<MemberKey> CreateComparer()
		{
			return Comparer<MemberKey>.Create((a, b) =>
			{
				int c = a.Serial.CompareTo(b.Serial);
				if (c == 0) c = CompareMatrix(a.Matrix, b.Matrix);
				return c != 0 ? c : CompareColors(a.Placement, b.Placement);
			});
		}
	}

	internal struct MethodKey
	{
		public readonly int Serial;
		public readonly IHierarchyNode Node;
		public readonly ColorMatrix3 Placement;

		public MethodKey(int serial, IHierarchyNode node, ColorMatrix3 placement)
		{
			Serial = serial;
			Node = node;
			Placement = placement;
		}

		public static IComparer<MethodKey> CreateComparer()
		{
			return Comparer<MethodKey>.Create((a, b) =>
			{
				int c = a.Serial.CompareTo(b.Serial);
				return c != 0 ? c : CompareColors(a.Placement, b.Placement);
			});
		}
	}
}

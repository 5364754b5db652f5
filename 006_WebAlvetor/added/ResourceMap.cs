using System.Collections.Generic;

internal partial class ResourceMap
{
	public readonly AtomWriter<FontResource> Writer;

	public readonly Dictionary<string, Slot> Cache = new Dictionary<string, Slot>();

	public bool HasUnresolvedName;

	public ResourceMap(ref AtomWriter<FontResource> writer)
	{
		Writer = writer;
	}

	public bool AnyNameUnresolved
	{
		get { return HasUnresolvedName; }
	}

	internal struct Slot
	{
		public readonly double Offset;

		public readonly int ObjectId;

		public Slot(double offset, int objectId)
		{
			Offset = offset;
			ObjectId = objectId;
		}
	}
}

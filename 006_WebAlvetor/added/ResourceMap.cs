using System.Collections.Generic;

// Restored for the build: missing from every copy; its members follow from the callers. The report state of one
// resource-name enumeration in ActionResolver: built from the resource dictionary's writer (`new ResourceMap(ref
// writer)`, kept in chunkHandlers), filled by the native enumeration's AssignValue callback with one Slot per name
// (the name's number and the object it resolved to; a later record with the same name overwrites it), and flagged
// when a name cannot be resolved (agap). The final pass reads the flag as IsNamed (maps with an unresolved name do not
// take part in the stroke-width match and are always reported), removes matched slots from Cache and reports maps
// that are flagged or still hold slots through Writer.
internal partial class ResourceMap
{
	public readonly AtomWriter<FontResource> Writer;

	public readonly Dictionary<string, Slot> Cache = new Dictionary<string, Slot>();

	public bool agap;

	public ResourceMap(ref AtomWriter<FontResource> writer)
	{
		Writer = writer;
	}

	public bool IsNamed
	{
		get { return agap; }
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

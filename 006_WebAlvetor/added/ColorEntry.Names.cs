using System.Collections.Generic;

// Restored for the build: ColorEntry (ActionResolver's cached content-stream arrays) read under the names of its twin
// ResourceEntry (unl.cs), whose members have the same shapes: OpenContent(resolver, load) = CreateParser (the one member
// returning a ContentStreamParserBase), CreateRenderer(resolve) = CreateResolver (the one returning a ResolverBase),
// TryAddIndex(ref first, ref list, index) = the static AddId (ResourceEntry.TryAddChild hands it its firstChild/
// childIndices as AddId(int) hands Id/Ids), ownerId/ownerIds = Id/Ids (int and List<int>, read and counted as such),
// objects = Objects; MergeLayer(layer) = AddId(int): ActionResolver builds the entry with the layer index as its id and
// "merges in its nonzero layer index" on a later match, storing the entry back when that returns true.
// Reference (igsweep, judgement): the one object ActionResolver's TryReadObject reports for a cached content entry (number
// and generation); its twin branch reports ResourceEntry's single stream (resource.Source). A ColorEntry may hold several
// streams, so the one object it stands for is its Owner (CreateResolver also falls back to Owner.ObjectId as the entry's
// id); alternative: Objects[0], the first stream.
internal partial struct ColorEntry
{
    public IndirectObject[] objects { get { return Objects; } }
    public IndirectObject Reference { get { return Owner; } }
    public int ownerId { get { return Id; } }
    public List<int> ownerIds { get { return Ids; } }

    public ContentStreamParserBase OpenContent ( ActionResolver resolver , System.Func<bool?, IndirectObject, NativeBuffer, NativeBuffer> load )
    {
        return CreateParser( resolver , load );
    }

    public ResolverBase CreateRenderer ( ResolverBase.AtomResolveDelegate resolve )
    {
        return CreateResolver( resolve );
    }

    public bool MergeLayer ( int layer )
    {
        return AddId( layer );
    }

    internal static bool TryAddIndex ( ref int first, ref List<int> list , int index )
    {
        return AddId( ref first , ref list , index );
    }
}

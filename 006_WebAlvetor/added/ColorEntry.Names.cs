using System.Collections.Generic;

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

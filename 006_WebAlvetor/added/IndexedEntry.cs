// Restored for the build: missing from every copy; its members follow from the callers. The base of the two
// remove-object display-list records (SpecialCodeRecord: RemoveObject, TypeCodeOperator: RemoveObject2) RecordParser
// reads: a ushort Index (the depth: GetUInt16LittleEndian / ReadUInt16(ref remove.Index)). DiffSet.Applier keeps them
// in its List<CoreBase> with every other record (CloneableEntry, ObjectRecord, OperatorCommand … all CoreBase) and
// casts them back by their Holder() kind: a CoreBase. Holder() itself is ElementHolder's abstract member.
internal abstract partial class IndexedEntry : CoreBase
{
    public ushort Index;
}

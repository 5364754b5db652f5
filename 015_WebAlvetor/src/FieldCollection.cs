/*
 * Presents an element's child fields as a list backed by an AtomList, stored either directly in
 * the owner's dictionary or inside a nested dictionary. Reads go through GetList, and Insert
 * creates the list on first use through CreateList. Each list item is a reference atom that is
 * resolved on demand and cached by its amud in fieldCache, so repeated reads return the same
 * ElementRef. nameIndex maps names to positions for GetField; it can go stale after inserts, so
 * FindField checks each hit and rebuilds the map on a miss. An owner whose amud is 0 has no list
 * and rejects inserts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class FieldCollection : IList<ElementRef>, IList {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ElementRef owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool isReadOnly = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Dictionary<int,ElementRef> fieldCache = new Dictionary<int,ElementRef>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Dictionary<string,int> nameIndex = new Dictionary<string,int>();
    internal FieldCollection(ElementRef element) {
        if (null==element) throw new NullReferenceException();
        owner=element;
    }
    [Category("Settings"),Description("Whether this is the root element of the Fields tree.")]
    public bool IsRoot { get { return null!=Atom.albi(owner.amuj,StringTable.adwg(1990496339)); } }
    private AtomList GetList() {
        // With amud 0 there is no backing list, so Count reads 0 and lookups find nothing.
        if (0==owner.amud) return null;
        AtomDictionary dict=(AtomDictionary)owner.amuj;
        Atom parent=owner.nxd(dict[StringTable.adwg(1990496339)]);
        // The presence of the nested dictionary alone picks the key, so a nested dictionary
        // without a list yields null even if a top-level list exists.
        return null!=parent?owner.nxd(Atom.albi(parent,StringTable.adwg(1990480833))) as AtomList:owner.nxd(Atom.albi(dict,StringTable.adwg(1990483343))) as AtomList;
    }
    private AtomList CreateList() {
        if (0==owner.amud) return null;
        AtomDictionary dict=(AtomDictionary)owner.amuj;
        // Unlike GetList, nesting is decided here by comparing another entry's value to a fixed
        // name, and the nested dictionary is created when it is absent.
        bool nested=Atom.albc(owner.nxd(Atom.albi(dict,StringTable.adwg(1990524616))))==StringTable.adwg(1990498081);
        if (nested) {
            AtomDictionary parent=owner.nxd(Atom.albi(dict,StringTable.adwg(1990496339))) as AtomDictionary;
            if (null==parent) dict[StringTable.adwg(1990496339)]=parent=new AtomDictionary();
            dict=parent;
        }
        string key=nested?StringTable.adwg(1990480833):StringTable.adwg(1990483343);
        AtomList list=owner.nxd(Atom.albi(dict,key)) as AtomList;
        // An existing list is reused; only a missing or non-list entry is replaced by a new empty
        // AtomList.
        if (null==list) dict[key]=list=new AtomList();
        return list;
    }
    [Category("Settings"),Description("The number of Fields in the collection.")]
    public int Count { get {
        AtomList list=GetList();
        return null!=list?list.Count:0;
    } }
    internal ElementRef[] ToArray() {
        ElementRef[] fields=new ElementRef[Count];
        CopyTo(fields,0);
        return fields;
    }
    internal List<string> GetNames() {
        List<string> names=new List<string>();
        foreach (ElementRef field in this) names.Add(field.ance);
        return names;
    }
    [Category("Settings"),Description("Copies the Fields into an array.")]
    public void CopyTo(ElementRef[] array,int index) {
        AtomList list=GetList();
        if (null==list) return;
        int count=list.Count,i=0;
        // There are no bounds checks, so a too-short array makes SetValue throw after the earlier
        // slots have been written.
        for (;i<count;i++,index++) array.SetValue(FieldAt(i,list),index);
    }
    [Category("Settings"),Description("Gets or sets the Field at the specified index.")]
    public ElementRef this[int index] {
        get {
            AtomList list=GetList();
            if (null==list||0>index||index>=list.Count) throw new ArgumentOutOfRangeException(StringTable.adwg(1990458286));
            return FieldAt(index,list);
        }
        set {
            if (isReadOnly) throw new NotSupportedException();
            AtomList list=GetList();
            if (null==list||0>index||index>=list.Count) throw new ArgumentOutOfRangeException(StringTable.adwg(1990458289));
            // Replacing is a remove followed by an insert at the same index, so Insert's duplicate
            // check and back-reference update also run for the new value.
            RemoveAt(index);
            Insert(index,value);
        }
    }
    private ElementRef FieldAt(int index,AtomList list) {
        ParseContext item=owner.nxf(list[index]);
        // An item that does not resolve yields null rather than throwing.
        if (null==item) return null;
        ElementRef field=null;
        // Keyed by amud so that every lookup of one field returns the same instance; entries are
        // kept after RemoveAt and Clear.
        if (fieldCache.TryGetValue(item.amud,out field)) return field;
        field=ElementRef.zes(item.amud,owner.amul);
        fieldCache[field.amud]=field;
        return field;
    }
    private ElementRef FindField(string name,AtomList list) {
        int index=-1,count;
        if (nameIndex.TryGetValue(name,out index)) {
            // A cached index is trusted only if it is still in range and the field there still has
            // the requested name, because Insert does not shift later entries.
            ElementRef field=index<Count?FieldAt(index,list):null;
            if (null!=field&&field.ance==name) return field;
        }
        nameIndex.Clear();
        // Full rebuild: with duplicate names the later index overwrites the earlier, so GetField
        // returns the last field with that name.
        for (count=list.Count,index=0;index<count;index++) nameIndex[this[index].ance]=index;
        return nameIndex.TryGetValue(name,out index)?FieldAt(index,list):null;
    }
    public ElementRef GetField(string name) {
        if (null==name) throw new ArgumentNullException(StringTable.adwg(1990458308));
        AtomList list=GetList();
        // Returns null both when no list exists and when no field has the name.
        return null!=list?FindField(name,list):null;
    }
    public void AddNamed(string name,ElementRef field) {
        if (isReadOnly) throw new NotSupportedException();
        if (null==field) throw new ArgumentNullException();
        // The name is written onto the field itself before it is appended, overwriting any name it
        // had.
        field.ance=name;
        Append(field);
    }
    [Category("Settings")]
    public int Append(ElementRef field) {
        if (isReadOnly) throw new NotSupportedException();
        // Count before the insert is the new field's index, e.g. 3 for a list of three.
        int index=Count;
        Insert(index,field);
        return index;
    }
    [Category("Settings"),Description("Removes all Fields.")]
    public void Clear() {
        if (isReadOnly) throw new NotSupportedException();
        AtomList list=GetList();
        if (null!=list) list.Clear();
        // Only the name map is reset; fieldCache keeps its entries.
        nameIndex.Clear();
    }
    [Category("Settings"),Description("Determines whether the list contains a specific Field.")]
    public bool Contains(ElementRef field) {
        return 0<=IndexOf(field);
    }
    [Category("Settings"),Description("Determines the index of a specific Field.")]
    public int IndexOf(ElementRef field) {
        if (null==field) throw new ArgumentNullException(StringTable.adwg(1990458319));
        AtomList list=GetList();
        if (null!=list) {
            int count=Count,i=0;
            for (;i<count;i++) {
                ElementRef item=FieldAt(i,list);
                // Compares resolved fields with Equals from index 0 up, so the first match wins;
                // items that do not resolve are skipped.
                if (null!=item&&item.Equals(field)) return i;
            }
        }
        return -1;
    }
    [Category("Settings"),Description("Inserts a Field into the list at the specified position.")]
    public void Insert(int index,ElementRef field) {
        if (isReadOnly) throw new NotSupportedException();
        // Unlike reads, an owner with amud 0 is an error here rather than an empty list.
        if (0==owner.amud) throw new NotSupportedException();
        if (null==field) throw new ArgumentNullException(StringTable.adwg(1990458322));
        AtomList list=GetList()??CreateList();
        // index may equal Count, which appends.
        if (0>index||index>list.Count) throw new ArgumentOutOfRangeException(StringTable.adwg(1990458341));
        ElementRef parent=field.ancb;
        // A field already in the collection reached through its ancb parent, or through
        // owner.amuk.ansp.amog when it has no parent, is rejected with ArgumentException.
        if ((null==parent?owner.amuk.ansp.amog:parent.ancd).Contains(field)) throw new ArgumentException(StringTable.adwg(1990458344));
        list.Insert(index,new ReferenceAtom(field));
        // Fields in a non-root collection get a reference back to the owner; in a root collection
        // that entry is removed instead.
        if (!IsRoot) Atom.albk(field.amuj,StringTable.adwg(1990485719),new ReferenceAtom(owner));
        else Atom.albj(field.amuj,StringTable.adwg(1990485719));
        fieldCache[field.amud]=field;
        // Names after the insertion point keep their old positions here; FindField detects and
        // repairs this.
        nameIndex[field.ance]=index;
    }
    [Category("Settings"),Description("Removes a Field.")]
    public bool Remove(ElementRef field) {
        if (isReadOnly) throw new NotSupportedException();
        int index=IndexOf(field);
        // A field that is not found returns false and changes nothing; a null field throws from
        // IndexOf.
        if (0>index) return false;
        RemoveAt(index);
        return true;
    }
    [Category("Settings"),Description("Removes a Field at a specified position.")]
    public void RemoveAt(int index) {
        if (isReadOnly) throw new NotSupportedException();
        AtomList list=GetList();
        if (null==list||0>index||index>=list.Count) throw new ArgumentOutOfRangeException(StringTable.adwg(1990457882));
        // Resolves the field into fieldCache before its reference atom leaves the list.
        FieldAt(index,list);
        list.RemoveAt(index);
        Dictionary<string,int> names=new Dictionary<string,int>();
        // Rebuilds the name map: positions below the removed one stay, higher ones drop by one,
        // and the removed position is dropped, e.g. {a:0,b:1,c:2} after RemoveAt(1) becomes
        // {a:0,c:1}.
        foreach (KeyValuePair<string,int> entry in nameIndex) { if (entry.Value<index) names.Add(entry.Key,entry.Value); else if (entry.Value>index) names.Add(entry.Key,entry.Value-1); }
        nameIndex=names;
    }
    [Category("Settings"),Description("Gets an enumerator for the Collection.")]
    public IEnumerator<ElementRef> GetEnumerator() { return new ik(this); }
    /// <summary>
    /// Also read-only when the owner has amud 0, since Insert would throw.
    /// </summary>
    bool ICollection<ElementRef>.IsReadOnly { get { return 0==owner.amud||isReadOnly; } }
    void ICollection<ElementRef>.Add(ElementRef field) { Append(field); }
    bool IList.IsFixedSize { get { return 0==owner.amud||isReadOnly; } }
    bool IList.IsReadOnly { get { return 0==owner.amud||isReadOnly; } }
    object IList.this[int index] { get { return this[index]; } set { this[index]=(ElementRef)value; } }
    int IList.Add(object value) { return Append((ElementRef)value); }
    /// <summary>
    /// An object of another type counts as absent; null is passed through and makes IndexOf throw.
    /// </summary>
    bool IList.Contains(object value) { return null==value||value is ElementRef?Contains((ElementRef)value):false; }
    int IList.IndexOf(object value) { return null==value||value is ElementRef?IndexOf((ElementRef)value):-1; }
    void IList.Insert(int index,object value) { Insert(index,(ElementRef)value); }
    /// <summary>
    /// Objects of other types are ignored without error.
    /// </summary>
    void IList.Remove(object value) { if (null==value||value is ElementRef) Remove((ElementRef)value); }
    bool ICollection.IsSynchronized { get { return false; } }
    object ICollection.SyncRoot { get { return this; } }
    void ICollection.CopyTo(Array array,int index) {
        int count=Count,i=0;
        // Goes through the indexer, so each read re-fetches the list and checks the range.
        for (;i<count;i++,index++) array.SetValue(this[i],index);
    }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

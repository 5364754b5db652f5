using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Transforms access to a List of some type to access a List of some other type.
/// </summary>
internal struct ConvertingList<T0,T1,T2,T3>:IList<T0>
where T2 : IList<T1>
where T3 : bid<T0, T1>
{
public readonly T3 Converter;
public readonly T2 Storage;
/// <summary>
/// Constructs a new converting list.
/// </summary>
/// <param name="converter">Converter to use for transcoding</param>
/// <param name="inner">Inner, or wrapped, collection</param>
public ConvertingList(T3 converter,T2 inner)
{
Converter=converter;
Storage=inner;
}
/// <summary>
/// Gets the number of elements in the list.
/// </summary>
public int Count {
get { 
T2 storage=Storage;
return storage.Count;
}
}
/// <summary>
/// TRUE if the list is read only, otherwise FALSE.
/// </summary>
public bool IsReadOnly {
get { 
T2 storage=Storage;
return storage.IsReadOnly;
}
}
/// <summary>
/// Gets or sets the item at the requested index.
/// </summary>
public T0 this[int index] {
get { 
T3 converter=Converter;
T2 storage=Storage;
// Each read runs FromStored again, so repeated reads can yield distinct converted objects.
return converter.FromStored(storage[index]);
}
set { 
T2 storage=Storage;int position=index;
T3 converter=Converter;storage[position]=converter.ToStored(value);
}
}
/// <summary>
/// Adds an item to the end of the list.
/// </summary>
public void Add(T0 value)
{
T2 storage=Storage;T3 converter=Converter;storage.Add(converter.ToStored(value));
}
/// <summary>
/// Clears all items from the list.
/// </summary>
public void Clear()
{
T2 storage=Storage;storage.Clear();
}
/// <summary>
/// Determines if the list contains a particular item.
/// </summary>
public bool Contains(T0 value)
{
// Lookups convert the argument to the stored form, so equality is decided on stored values, not
// converted ones.
T2 storage=Storage;T3 converter=Converter;return storage.Contains(converter.ToStored(value));
}
/// <summary>
/// Copies the list to a target array.
/// </summary>
public void CopyTo(T0[] array,int arrayIndex)
{
if(array==null)
{
throw new System.ArgumentNullException(StringTable.adwg(1990646583));
}
// Throws unless the whole list fits from arrayIndex; for example, 3 items into an array of length
// 4 need arrayIndex of 1 or less.
if(arrayIndex<0||array.Length-arrayIndex<this.Count)
{
throw new System.ArgumentOutOfRangeException(StringTable.adwg(1990646586),arrayIndex, StringTable.adwg(1990523623));
}
for(int i=0;i<this.Count;i++)
{
array[arrayIndex+i]=this.Converter.FromStored(this.Storage[i]);
}
}
/// <summary>
/// Returns the index of the requested item, or a -1 if the item is not found.
/// </summary>
public int IndexOf(T0 value)
{
T2 storage=Storage;T3 converter=Converter;return storage.IndexOf(converter.ToStored(value));
}
/// <summary>
/// Inserts a particular item at the requested location.
/// </summary>
public void Insert(int index,T0 value)
{
T2 storage=Storage;int position=index;
T3 converter=Converter;storage.Insert(position,converter.ToStored(value));
}
/// <summary>
/// Removes a particular item from the list.
/// </summary>
public bool Remove(T0 value)
{
T2 storage=Storage;T3 converter=Converter;return storage.Remove(converter.ToStored(value));
}
/// <summary>
/// Removes the item at the specified index.
/// </summary>
public void RemoveAt(int index)
{
T2 storage=Storage;storage.RemoveAt(index);
}
#region Classes
private sealed class ConvertingEnumerator : IEnumerator<T0>
{
public ConvertingList<T0, T1, T2, T3> Owner;
#region Constructors
[DebuggerHidden]
public ConvertingEnumerator(int initialState)
{
state=initialState;
}
#endregion
#region Properties
T0 IEnumerator<T0>.Current
{
[DebuggerHidden]
get
{
return current;
}
}
object IEnumerator.Current
{
[DebuggerHidden]
get
{
return current;
}
}
#endregion
#region Methods
[DebuggerHidden]
void IDisposable.Dispose()
{
state=-(2);
}
[DebuggerHidden]
void IEnumerator.Reset()
{
throw new System.NotSupportedException();
}
/// <summary>
/// State 0 means not started, 1 means positioned on an item, and any other value (including -2
/// after Dispose) ends enumeration.
/// </summary>
bool IEnumerator.MoveNext() {
switch(this.state) {
case 0:
{
this.state=-(1);
this.index=0;
break;
}
case 1: {
this.state=-(1);
this.index++;
break;
}
default:
{
return (false);
}}
// Count is checked on every step, so changes to storage during enumeration are seen rather than
// rejected.
if((this.index<this.Owner.Storage.Count)){
ConvertingEnumerator self=this; T3 converter=Owner.Converter;T2 storage=Owner.Storage;
self.current=converter.FromStored(storage[this.index]);
this.state=1;
return (true);
}
return (false);
}
#endregion
#region Fields
private int state;
private T0 current;
private int index;
#endregion
}
#endregion
#region Methods
public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
{
return new ConvertingList<T0, T1, T2, T3>.ConvertingEnumerator(0){Owner = this}
;
}
IEnumerator IEnumerable.GetEnumerator()
{
return GetEnumerator();
}
#endregion
}

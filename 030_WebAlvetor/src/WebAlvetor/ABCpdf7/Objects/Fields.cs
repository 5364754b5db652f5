using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
  /// <summary>
  /// A collection of Fields.
  /// </summary>
  [Description("A collection of Fields")]
  [Category("Component")]
  internal class Fields : IList<Field>, IList
  {
    /// <summary>
    /// Backing array for the list, replaced with a new array on every insert or remove, so Count is
    /// always its length.
    /// </summary>
    internal Field[] mEntries;
    /// <summary>
    /// Maps a field name to its index in mEntries; inserts and removes keep the indices in step.
    /// </summary>
    internal Dictionary<string, int> mNames;
    internal bool mReadOnly = true;
    internal bool mFixedSize = true;
    /// <summary>
    /// Both arrays must be non-null. Names are matched to fields by position, and only the first
    /// occurrence of a duplicate name is kept.
    /// </summary>
    internal Fields(Field[] fields, string[] names)
    {
      if ((fields == null) || (names == null))
        throw new NullReferenceException();

      mEntries = fields;
      mNames = new Dictionary<string, int>(fields.Length);
      for (int index = 0; index < names.Length; index++)
      {
        string name = names[index];
        // Empty names and later duplicates are skipped, so a lookup by a repeated name always
        // finds the earliest index.
        if (!string.IsNullOrEmpty(name) && !mNames.ContainsKey(name))
          mNames.Add(name, index);
      }
    }
    /// <summary>
    /// The number of Fields in the collection.
    /// </summary>
    [Description("The number of Fields in the collection.")]
    [Category("Settings")]
    public int Count
    {
      get { return mEntries.Length; }
    }
    /// <summary>
    /// Copies the Fields into an array.
    /// </summary>
    /// <param name="array">The target array.</param>
    /// <param name="index">Where to copy the Fields.</param>
    [Description("Copies the Fields into an array.")]
    [Category("Settings")]
    public void CopyTo(Field[] array, int index)
    {
      // The target must have room for Count items starting at index; for example, 3 fields copied
      // at index 2 fill slots 2, 3 and 4.
      for (int count = Count, loop = 0; loop < count; loop++)
      {
        array.SetValue(mEntries[loop], index);
        index += 1;
      }
    }
    /// <summary>
    /// Gets or sets the Field at the specified index.
    /// </summary>
    [Description("Gets or sets the Field at the specified index.")]
    [Category("Settings")]
    public Field this[int index]
    {
      get
      {
        if ((index < 0) || (index >= mEntries.Length))
          throw new ArgumentOutOfRangeException("index");
        return mEntries[index];
      }
      set
      {
        // The read-only check comes before the range check, so a read-only list always reports
        // NotSupportedException.
        if (mReadOnly)
          throw new NotSupportedException();
        if ((index < 0) || (index >= mEntries.Length))
          throw new ArgumentOutOfRangeException("index");
        mEntries[index] = value;
      }
    }
    /// <summary>
    /// Gets or sets the Field of the specified name.
    /// </summary>
    [Description("Gets or sets the Field of the specified name.")]
    [Category("Settings")]
    public Field this[string name]
    {
      get
      {
        int index;
        // An unknown name gives null instead of throwing, but a null name makes the dictionary
        // throw.
        if (mNames.TryGetValue(name, out index))
          return this[index];
        return null;
      }
      set { throw new NotSupportedException(); }
    }
    /// <summary>
    /// Add a Field to the end of the list.
    /// </summary>
    /// <param name="value">The Field to add.</param>
    [Description("Add a Field to the end of the list.")]
    [Category("Settings")]
    public int Add(Field value)
    {
      // The collection starts read-only and fixed-size, so with the default flags every call that
      // changes it throws here.
      if (mReadOnly || mFixedSize)
        throw new NotSupportedException();
      Insert(mEntries.Length, value);
      return mEntries.Length - 1;
    }
    /// <summary>
    /// Removes all Fields.
    /// </summary>
    [Description("Removes all Fields.")]
    [Category("Settings")]
    public void Clear()
    {
      if (mReadOnly || mFixedSize)
        throw new NotSupportedException();
      // Each removal shifts the rest down, so removing at 0 Count times empties the list.
      for (int count = mEntries.Length, loop = 0; loop < count; loop++)
        RemoveAt(0);
    }
    /// <summary>
    /// Determines whether the list contains a specific Field.
    /// </summary>
    /// <param name="value">The Field to locate in the list.</param>
    /// <returns>true if the Field is found in the list; otherwise, false.</returns>
    [Description("Determines whether the list contains a specific Field.")]
    [Category("Settings")]
    public bool Contains(Field value)
    {
      return (IndexOf(value) >= 0);
    }
    /// <summary>
    /// Determines the index of a specific Field.
    /// </summary>
    /// <param name="value">The Field to locate in the list.</param>
    /// <returns>The index of value if found in the list; otherwise, -1.</returns>
    [Description("Determines the index of a specific Field.")]
    [Category("Settings")]
    public int IndexOf(Field value)
    {
      // A null value always gives -1, even though null can be stored through Insert.
      if (value != null)
        for (int count = Count, loop = 0; loop < count; loop++)
          if (this[loop].Equals(value))
            return loop;
      return -1;
    }
    /// <summary>
    /// Inserts a Field into the list at the specified position.
    /// </summary>
    /// <param name="index">The zero-based index at which value should be inserted.</param>
    /// <param name="value">The Field to insert.</param>
    [Description("Inserts a Field into the list at the specified position.")]
    [Category("Settings")]
    public void Insert(int index, Field value)
    {
      if (mReadOnly || mFixedSize)
        throw new NotSupportedException();
      if ((index < 0) || (index > mEntries.Length))
        throw new ArgumentOutOfRangeException("index");
      // Building a new array of length + 1 lets index equal Count, which is how appending works.
      Field[] fields = new Field[mEntries.Length + 1];
      Array.Copy(mEntries, 0, fields, 0, index);
      fields[index] = value;
      Array.Copy(mEntries, index, fields, index + 1, mEntries.Length - index);
      mEntries = fields;
      AdjustNames(index, 1);
    }
    /// <summary>
    /// Removes a Field.
    /// </summary>
    /// <param name="value">The Field to remove.</param>
    [Description("Removes a Field.")]
    [Category("Settings")]
    public bool Remove(Field value)
    {
      if (mReadOnly || mFixedSize)
        throw new NotSupportedException();
      int index = IndexOf(value);
      if (index >= 0)
      {
        RemoveAt(index);
        return true;
      }
      return false;
    }
    /// <summary>
    /// Removes a Field at a specified position.
    /// </summary>
    /// <param name="index">The zero-based index of the Field to remove.</param>
    [Description("Removes a Field at a specified position.")]
    [Category("Settings")]
    public void RemoveAt(int index)
    {
      if (mReadOnly || mFixedSize)
        throw new NotSupportedException();
      if ((index < 0) || (index >= mEntries.Length))
        throw new ArgumentOutOfRangeException("index");
      // Removing from a single-entry list leaves an empty array rather than null.
      Field[] fields = new Field[mEntries.Length - 1];
      if (index > 0)
        Array.Copy(mEntries, 0, fields, 0, index);
      Array.Copy(mEntries, index + 1, fields, index, mEntries.Length - index - 1);
      mEntries = fields;
      AdjustNames(index, -1);
    }
    private void AdjustNames(int index, int delta)
    {
      foreach (string key in new List<string>(mNames.Keys))
      {
        int i = mNames[key];
        if (delta < 0 && i == index)
          mNames.Remove(key);
        else if (i >= index)
          mNames[key] = i + delta;
      }
    }
    /// <summary>
    /// Gets an enumerator for the Collection.
    /// </summary>
    /// <returns>An enumerator for the Collection.</returns>
    [Description("Gets an enumerator for the Collection.")]
    [Category("Settings")]
    public IEnumerator<Field> GetEnumerator()
    {
      return new FieldEnumerator(this);
    }

    bool ICollection<Field>.IsReadOnly
    {
      get { return mReadOnly; }
    }
    void ICollection<Field>.Add(Field value)
    {
      Add(value);
    }
    bool IList.IsFixedSize
    {
      get { return mFixedSize; }
    }
    bool IList.IsReadOnly
    {
      get { return mReadOnly; }
    }
    object IList.this[int index]
    {
      get { return this[index]; }
      // The cast throws InvalidCastException for non-Field values.
      set { this[index] = (Field)value; }
    }
    int IList.Add(object value)
    {
      return Add((Field)value);
    }
    bool IList.Contains(object value)
    {
      // A value of another type counts as not found instead of throwing.
      if ((value != null) && (!(value is Field)))
        return false;
      return Contains((Field)value);
    }
    int IList.IndexOf(object value)
    {
      if ((value != null) && (!(value is Field)))
        return -1;
      return IndexOf((Field)value);
    }
    void IList.Insert(int index, object value)
    {
      Insert(index, (Field)value);
    }
    void IList.Remove(object value)
    {
      // Values of other types are ignored without error.
      if ((value == null) || (value is Field))
        Remove((Field)value);
    }
    bool ICollection.IsSynchronized
    {
      get { return false; }
    }
    object ICollection.SyncRoot
    {
      get { return this; }
    }
    void ICollection.CopyTo(Array array, int index)
    {
      for (int count = Count, loop = 0; loop < count; loop++)
      {
        array.SetValue(this[loop], index);
        index += 1;
      }
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
  internal sealed class FieldEnumerator : IEnumerator<Field>
  {
    private Fields mArray;
    private int mIndex;
    private int mCount;
    private Field mItem;
    public FieldEnumerator(Fields col)
    {
      mArray = col;
      mIndex = -1;
      // The count is captured here so that MoveNext can detect a change in length since
      // enumeration began.
      mCount = mArray.Count;
      mItem = null;
    }
    void IDisposable.Dispose()
    {
    }
    public Field Current
    {
      get
      {
        // Before the first MoveNext, after the end, or after Reset, there is no current item and
        // this throws.
        if (mItem == null)
          throw new InvalidOperationException();
        return mItem;
      }
    }
    object IEnumerator.Current
    {
      get { return Current; }
    }
    public bool MoveNext()
    {
      mIndex += 1;
      mItem = null;
      // The check runs before the bounds test, so a change in length throws even after the end is
      // reached. A replacement that keeps the length the same is not detected.
      if (mCount != mArray.Count)
        throw new InvalidOperationException();
      if ((mIndex < 0) || (mIndex >= mCount))
        return false;
      mItem = mArray[mIndex];
      return true;
    }
    public void Reset()
    {
      mIndex = -1;
      mItem = null;
    }
  }
}

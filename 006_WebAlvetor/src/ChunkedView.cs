/*
 * Presents chunk arrays, an optional tail array and inserted split arrays as one read-only list of
 * ArraySlice entries. Chunks come first, then the tail cut to tailLength; each split lists its own
 * array at a chunk and column position, cutting that chunk into a piece before and a piece after.
 * The constructor counts the entries once. The indexer maps an entry number back to a split array
 * or a chunk piece, using a cached cursor for sequential reads and a lazily built position table
 * for jumps, while the enumerator walks the same layout directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ChunkedView<T> : 
  IList<ArraySlice<T>>,
  ICollection<ArraySlice<T>>,
  IEnumerable<ArraySlice<T>>,
  IEnumerable
{
  private IList<T[]> chunks;
  private T[] tail;
  private int tailLength;
  /// <summary>
  /// A split's Offset is a chunk number, where chunks.Count stands for the tail; Length is the
  /// column that cuts that chunk; Value is the array listed at that point.
  /// </summary>
  private IList<PositionedValue2<T[]>> splits;
  private int count;
  /// <summary>
  /// Indexer cursor: lastIndex is the last entry read; lastSplit is a split number when that entry
  /// was a split array, or ~k when it was the chunk piece just before split k; lastChunk is the
  /// chunk that piece came from.
  /// </summary>
  private int lastIndex;
  private int lastSplit;
  private int lastChunk;
  private int[] splitPositions;

  public ChunkedView(IList<T[]> chunks, T[] tail, int tailLength, IList<PositionedValue2<T[]>> splits)
  {
    this.chunks = chunks;
    this.tail = tail;
    this.tailLength = tailLength;
    this.splits = splits;
    if (this.chunks != null)
      this.count += this.chunks.Count;
    if (this.splits != null)
    {
      // Example: one 10-element chunk and a single split at Offset 0, Length 4 gives 1 + 1 + 1 = 3
      // entries: elements 0 to 3, the split array, and elements 4 to 9.
      this.count += this.splits.Count;
      int previousOffset = 0;
      int previousLength = 0;
      for (int index = 0; index < this.splits.Count; ++index)
      {
        PositionedValue2<T[]> split = this.splits[index];
        // A split adds one more entry for the piece it leaves behind, unless it has zero length,
        // repeats the previous split, or lies past the last chunk when there is no tail.
        if (split.Length > 0 && (split.Length != previousLength || split.Offset != previousOffset) && !(split.Offset >= (this.chunks == null ? 0 : this.chunks.Count) && this.tail == null))
          ++this.count;
        previousOffset = split.Offset;
        previousLength = split.Length;
      }
    }
    if (tail == null)
      return;
    ++this.count;
  }

  public int Count => this.count;

  public bool IsReadOnly => true;

  public ArraySlice<T> this[int index]
  {
    get
    {
      if (this.splits == null || this.splits.Count <= 0)
      {
        if (this.chunks != null && index < this.chunks.Count)
          return new ArraySlice<T>(this.chunks[index]);
        if (this.tail == null || index != (this.chunks == null ? 0 : this.chunks.Count))
          throw new IndexOutOfRangeException();
        return new ArraySlice<T>(this.tail, 0, this.tailLength);
      }
      // With no chunks and no tail the entries are the split arrays alone, and the cursor is
      // neither read nor updated.
      if (this.tail == null && (this.chunks == null || this.chunks.Count <= 0))
        return new ArraySlice<T>(this.splits[index].Value);
      int splitIndex;
      int chunkIndex;
      PositionedValue2<T[]> previous;
      if (index == this.lastIndex || index == this.lastIndex + 1)
      {
        // The cursor starts at zero, which claims entry 0 is split 0; that holds only for a split
        // at chunk 0, column 0, so otherwise entry 0 is marked as the piece before split 0.
        if (this.lastSplit == 0 && this.lastIndex == 0)
        {
          PositionedValue2<T[]> first = this.splits[0];
          if (first.Offset > 0 || first.Length > 0)
            this.lastSplit = -1;
        }
        splitIndex = this.lastSplit;
        chunkIndex = this.lastChunk;
        if (index == this.lastIndex + 1)
        {
          if (splitIndex < 0)
          {
            // After a chunk piece, split ~splitIndex comes next when that piece came from the
            // split's chunk or when the split sits at column 0 of the following chunk; otherwise
            // the following chunk comes next.
            if (~splitIndex < this.splits.Count)
            {
              PositionedValue2<T[]> next = this.splits[~splitIndex];
              if (this.lastChunk + 1 >= next.Offset && (this.lastChunk >= next.Offset || next.Length <= 0))
                splitIndex = ~splitIndex;
            }
            chunkIndex = this.lastChunk + 1;
          }
          else
          {
            PositionedValue2<T[]> current = this.splits[splitIndex];
            if (splitIndex + 1 < this.splits.Count)
            {
              PositionedValue2<T[]> next = this.splits[splitIndex + 1];
              // After a split array, an identical next split follows directly; otherwise the rest
              // of the chunk this split cut follows, starting at its Length.
              if (current.Offset >= next.Offset && current.Length >= next.Length)
                ++splitIndex;
              else
                splitIndex = ~(splitIndex + 1);
            }
            else
              splitIndex = ~(splitIndex + 1);
            chunkIndex = current.Offset;
          }
        }
        this.lastIndex = index;
        this.lastSplit = splitIndex;
        if (splitIndex >= 0)
          return new ArraySlice<T>(this.splits[splitIndex].Value);
        splitIndex = ~splitIndex;
        previous = splitIndex > 0 ? this.splits[splitIndex - 1] : new PositionedValue2<T[]>();
      }
      else
      {
        // Example: chunk 0 split at (0, 4) and chunk 1 split at (1, 3) give positions 1 and 4, for
        // piece 0a, split, piece 0b, piece 1a, split, piece 1b.
        if (this.splitPositions == null)
        {
          this.splitPositions = new int[this.splits.Count];
          int row = 0;
          int column = 0;
          int position = 0;
          for (int i = 0; i < this.splits.Count; ++i)
          {
            PositionedValue2<T[]> split = this.splits[i];
            if (split.Offset > row)
            {
              position += split.Offset - row;
              row = split.Offset;
              column = 0;
            }
            if (split.Length > column)
            {
              column = split.Length;
              ++position;
            }
            this.splitPositions[i] = position;
            ++position;
          }
        }
        // A miss yields ~k, with split k the first one listed after index; the chunk is found by
        // counting past split k-1, so index 3 above gives k = 1 and chunk 0 + (3 - 1 - 1) = 1.
        splitIndex = Array.BinarySearch<int>(this.splitPositions, index);
        this.lastIndex = index;
        this.lastSplit = splitIndex;
        if (splitIndex >= 0)
          return new ArraySlice<T>(this.splits[splitIndex].Value);
        splitIndex = ~splitIndex;
        previous = splitIndex > 0 ? this.splits[splitIndex - 1] : new PositionedValue2<T[]>();
        chunkIndex = splitIndex <= 0 ? index : previous.Offset + (index - this.splitPositions[splitIndex - 1] - 1);
      }
      this.lastChunk = chunkIndex;
      ArraySlice<T> slice;
      if (this.chunks != null && chunkIndex < this.chunks.Count)
      {
        slice = new ArraySlice<T>(this.chunks[chunkIndex]);
      }
      else
      {
        if (this.tail == null || chunkIndex != (this.chunks == null ? 0 : this.chunks.Count))
          throw new IndexOutOfRangeException();
        slice = new ArraySlice<T>(this.tail, 0, this.tailLength);
      }
      // A piece in the previous split's chunk starts at that split's column, and a piece in the
      // next split's chunk ends at its column: index 2 above gives elements 4 to 9 of chunk 0, and
      // index 3 gives the first 3 elements of chunk 1.
      if (chunkIndex <= previous.Offset && previous.Length > 0)
      {
        slice.Offset = previous.Length;
        slice.Count -= previous.Length;
      }
      if (splitIndex < this.splits.Count)
      {
        PositionedValue2<T[]> split = this.splits[splitIndex];
        if (chunkIndex >= split.Offset)
          slice.Count = split.Length - slice.Offset;
      }
      return slice;
    }
    set => throw new NotSupportedException();
  }

  IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

  public IEnumerator<ArraySlice<T>> GetEnumerator()
  {
    ChunkedView<T> view = this;
    if (view.splits != null && view.splits.Count > 0)
    {
      if (view.tail == null && (view.chunks == null || view.chunks.Count <= 0))
      {
        for (int i = 0; i < view.splits.Count; ++i)
          yield return new ArraySlice<T>(view.splits[i].Value);
      }
      else
      {
        // The next piece to emit starts at element column of chunk row.
        int row = 0;
        int column = 0;
        for (int index = 0; index <= view.splits.Count; ++index)
        {
          // A last pass with a zero-length sentinel placed past all chunks and the tail emits
          // whatever follows the final split.
          PositionedValue2<T[]> split = index < view.splits.Count ? view.splits[index] : new PositionedValue2<T[]>(null, (view.chunks == null ? 0 : view.chunks.Count) + (view.tail != null ? 1 : 0), 0);
          // Pieces are emitted only when the cursor lies before this split's position, so a
          // repeated split yields just its array.
          if (row <= split.Offset && (row < split.Offset || column < split.Length))
          {
            if (view.chunks != null)
            {
              // Emits the rest of each chunk before the split's chunk, then that chunk up to the
              // split's column, and stops there.
              while (row < view.chunks.Count && (row < split.Offset || column < split.Length))
              {
                T[] chunk = view.chunks[row];
                yield return new ArraySlice<T>(chunk, column, (row >= split.Offset ? split.Length : chunk.Length) - column);
                if (row >= split.Offset)
                  break;
                column = 0;
                ++row;
              }
            }
            if (view.tail != null && row == (view.chunks == null ? 0 : view.chunks.Count) && (row < split.Offset || column < split.Length))
            {
              yield return new ArraySlice<T>(view.tail, column, (row >= split.Offset ? split.Length : view.tailLength) - column);
              if (row < split.Offset)
                ++row;
            }
            column = split.Length;
          }
          if (index < view.splits.Count)
            yield return new ArraySlice<T>(split.Value);
        }
      }
    }
    else
    {
      if (view.chunks != null)
      {
        for (int i = 0; i < view.chunks.Count; ++i)
          yield return new ArraySlice<T>(view.chunks[i]);
      }
      if (view.tail != null)
        yield return new ArraySlice<T>(view.tail, 0, view.tailLength);
    }
  }

  /// <summary>
  /// As with the indexer setter, every mutating member, and also Contains, CopyTo and IndexOf,
  /// throws NotSupportedException.
  /// </summary>
  void ICollection<ArraySlice<T>>.Clear() => throw new NotSupportedException();

  bool ICollection<ArraySlice<T>>.Contains(ArraySlice<T> item) => throw new NotSupportedException();

  void ICollection<ArraySlice<T>>.Add(ArraySlice<T> item) => throw new NotSupportedException();

  bool ICollection<ArraySlice<T>>.Remove(ArraySlice<T> item) => throw new NotSupportedException();

  void ICollection<ArraySlice<T>>.CopyTo(ArraySlice<T>[] array, int arrayIndex) => throw new NotSupportedException();

  int IList<ArraySlice<T>>.IndexOf(ArraySlice<T> item) => throw new NotSupportedException();

  void IList<ArraySlice<T>>.Insert(int index, ArraySlice<T> item) => throw new NotSupportedException();

  void IList<ArraySlice<T>>.RemoveAt(int index) => throw new NotSupportedException();
}

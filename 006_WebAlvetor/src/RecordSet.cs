/*
 * Abstract set of records whose rows are computed views over shared slot data. Each slot pairs a
 * key range with a value pair. A row number selects one position from every slot's range by
 * interpolation and one color from its value pair. RecordRow reads its transform from Host and the
 * shared Palette once at construction, and it exposes its cells through a read-only list that
 * recomputes each cell on every access. Host must be set before a row is constructed, because the
 * row constructor calls it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal abstract class RecordSet : ItemAccessBase
{
    public RecordSource Host;
    public GradientState Palette;
    /// <summary>
    /// Every row list built from this set holds this array rather than a copy, so changes to its
    /// elements show up in all rows.
    /// </summary>
    public RecordSlot[] Slots;

    protected RecordSet() { }

    protected abstract class RecordRow : ColorSpaceBase, IDocumentNode, IHierarchyNode, IPaintable
    {
        protected ushort Number;
        public AffineMatrix3 RowInfo;
        public GradientState RowStyle;
        public System.Collections.Generic.IList<PositionedValue> RowCells;

        /// <summary>
        /// Transform and style are read once here, so reassigning Host or Palette later does not
        /// reach an existing row, while slot elements are read again on each access.
        /// </summary>
        public RecordRow(RecordSet owner, ushort number)
        {
            this.Number = number;
            this.RowInfo = owner.Host.GetTransform(number);
            this.RowStyle = owner.Palette;
            this.RowCells = new RecordRowList(number, owner.Slots);
        }

        /// <summary>
        /// Read-only IList view in which every mutator throws NotSupportedException and each
        /// element is built from the slot at the same index using Row.
        /// </summary>
        internal sealed class RecordRowList : System.Collections.Generic.IList<PositionedValue>
        {
            public ushort Row;
            public RecordSlot[] Slots;
            public RecordRowList(ushort row, RecordSlot[] slots)
            {
                this.Row = row;
                this.Slots = slots;
            }

            public int IndexOf(PositionedValue item)
            {
                for (int i = 0; i < this.Slots.Length; i++)
                {
                    // Matching uses the position alone, compared with ==; the color is ignored and
                    // the first matching slot wins.
                    if (this.Slots[i].Keys.Interpolate(this.Row) == item.Position)
                    {
                        return i;
                    }
                }
                return -1;
            }

            public void Insert(int index, PositionedValue item)
            {
                throw new System.NotSupportedException(ManifestStrings.ResolveString(-42062209));
            }

            public void RemoveAt(int index)
            {
                throw new System.NotSupportedException(ManifestStrings.ResolveString(-42062242));
            }

            public PositionedValue this[int index]
            {
                get
                {
                    PositionedValue result = default(PositionedValue);
                    // Nothing is cached, and an index outside Slots throws from the array access.
                    result.Position = this.Slots[index].Keys.Interpolate(this.Row);
                    result.Color = this.Slots[index].Values.Select(this.Row);
                    return result;
                }
                set
                {
                    throw new System.NotSupportedException(ManifestStrings.ResolveString(-42062145));
                }
            }

            public void Add(PositionedValue item)
            {
                throw new System.NotSupportedException(ManifestStrings.ResolveString(-42062189));
            }

            public void Clear()
            {
                throw new System.NotSupportedException(ManifestStrings.ResolveString(-42062081));
            }

            public bool Contains(PositionedValue item)
            {
                return this.IndexOf(item) >= 0;
            }

            public void CopyTo(PositionedValue[] array, int arrayIndex)
            {
                if (array == null)
                {
                    throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42062119), ManifestStrings.ResolveString(-42062124));
                }
                if (arrayIndex < 0)
                {
                    throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42062018), arrayIndex, ManifestStrings.ResolveString(-42062027));
                }
                // The target array needs room for every slot: with 3 slots, an array of length 4
                // and arrayIndex 2, the check 2 + 3 > 4 throws.
                if (arrayIndex + this.Slots.Length > array.Length)
                {
                    throw new System.ArgumentException(ManifestStrings.ResolveString(-42062060), ManifestStrings.ResolveString(-42062003));
                }
                for (int i = 0; i < this.Slots.Length; i++)
                {
                    array[arrayIndex + i].Position = this.Slots[i].Keys.Interpolate(this.Row);
                    array[arrayIndex + i].Color = this.Slots[i].Values.Select(this.Row);
                }
            }

            /// <summary>
            /// Count equals the slot count, so every row has the same number of cells.
            /// </summary>
            public int Count => this.Slots.Length;

            public bool IsReadOnly => true;

            public bool Remove(PositionedValue item)
            {
                throw new System.NotSupportedException(ManifestStrings.ResolveString(-42061992));
            }

            public System.Collections.Generic.IEnumerator<PositionedValue> GetEnumerator()
            {
                // The iterator runs lazily, so each step reads the slot as it is at that moment.
                for (int i = 0; i < this.Slots.Length; i = i + 1)
                {
                    PositionedValue result = default(PositionedValue);
                    result.Position = this.Slots[i].Keys.Interpolate(this.Row);
                    result.Color = this.Slots[i].Values.Select(this.Row);
                    yield return result;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }

        public override ushort GetIndex()
        {
            return this.Number;
        }

        /// <summary>
        /// For IDocumentNode, the style is the row transform, the layout is the shared style, and
        /// the children are the computed cells.
        /// </summary>
        ILayoutMetrics IDocumentNode.GetStyle()
        {
            return this.RowInfo;
        }

        GradientState IDocumentNode.GetLayout()
        {
            return this.RowStyle;
        }

        System.Collections.Generic.IList<PositionedValue> IDocumentNode.GetChildren()
        {
            return this.RowCells;
        }
    }

    /// <summary>
    /// Auto layout lets the runtime choose the order of the two fields, so their order in memory is
    /// not fixed.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct RecordSlot
    {
        public ValueRange Keys;
        public ElementPair Values;
    }
}

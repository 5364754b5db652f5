/// <summary>
/// Each nested class is a hand-written iterator: one object serves as both the sequence and its
/// cursor, and a state field drives it. State -2 means a fresh sequence not yet handed out, 0 means
/// ready to start, 1 means a value has been produced, -1 means running or finished, and -3 means an
/// inner cursor is open.
/// </summary>
internal static class IntSequences
{
    /// <summary>
    /// Yields 1, 2, 4, 8, 16, 32, then 5, 10, 20, 40, 80 and so on without end. The step is reset
    /// to 5 only when it lands exactly on 64, so that reset happens just once. After that the
    /// values keep doubling until the int overflows.
    /// </summary>
    internal sealed class DoublingSequence : EnumerableBase<int>, IValueSource, IValueSource2<int>, IReleasable, IValueHolder
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int step;
        [System.Diagnostics.DebuggerHiddenAttribute]
        public DoublingSequence(int initialState)
        {
            state = initialState;
            initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void IReleasable.Release2()
        {
            // Puts the object back into the state where GetEnumerator may reuse it on the same
            // thread.
            state = -2;
        }
        bool IValueHolder.HasValue()
        {
            // Every case other than 0 or 1 ends the sequence, including a sequence that was never
            // started through GetEnumerator.
            switch (state)
            {
            case 0:
                state = -1;
                step = 1;
                break;
            case 1:
                state = -1;
                step += step;
                // From 5 onward the doubling never reaches 64 again, because 5 times a power of
                // two is never 64.
                if (step == 64)
                {
                    step = 5;
                }
                break;
            default:
                return false;
            }
            current = step;
            state = 1;
            return true;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        int IValueSource2<int>.GetValue()
        {
            return current;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void IValueHolder.Release()
        {
            // Resetting is not supported; call GetEnumerator again to get a fresh pass.
            throw new System.NotSupportedException();
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        object IValueHolder.GetValue()
        {
            return current;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        IValueSource2<int> EnumerableBase<int>.GetEnumerator()
        {
            IntSequences.DoublingSequence sequence;
            // The first enumeration on the creating thread reuses this object. Any other call gets
            // a new instance, so two passes never share one cursor.
            if (state == -2 && initialThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                state = 0;
                sequence = this;
            }
            else
            {
                sequence = new IntSequences.DoublingSequence(0);
            }
            return sequence;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        IValueHolder IValueSource.GetValueHolder()
        {
            return ((EnumerableBase<int>)this).GetEnumerator();
        }
    }
    /// <summary>
    /// Takes at most 7 values from an AccumulatingSequence whose count is the seed. Each value is
    /// XORed with the seed and then XORed again with fixed masks depending on its low bits.
    /// </summary>
    internal sealed class MixedSequence : EnumerableBase<int>, IValueSource, IValueSource2<int>, IReleasable, IValueHolder
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int seed;
        public int input;
        private int remaining;
        private IValueSource2<int> inner;
        [System.Diagnostics.DebuggerHiddenAttribute]
        public MixedSequence(int initialState)
        {
            state = initialState;
            initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void IReleasable.Release2()
        {
            // The inner cursor is released only while it may be open, which is state -3 or 1.
            int currentState = state;
            if ((currentState == -3) || (currentState == 1))
            {
                try
                {
                }
                finally
                {
                    ReleaseInner();
                }
            }
            inner = null;
            state = -2;
        }
        bool IValueHolder.HasValue()
        {
            bool finished = false;
            try
            {
                switch (state)
                {
                case 0:
                    state = -1;
                    // This caps the output at 7 values, even when the inner sequence could supply
                    // more.
                    remaining = 7;
                    IntSequences.AccumulatingSequence sequence = new IntSequences.AccumulatingSequence(-2);
                    // The inner sequence's count comes from the seed. A seed of 0 or below gives
                    // an inner sequence that is bounded only by this 7-value cap.
                    sequence.count = seed;
                    inner = ((EnumerableBase<int>)sequence).GetEnumerator();
                    state = -3;
                    break;
                case 1:
                    state = -3;
                    if (remaining == 0)
                    {
                        ReleaseInner();
                        finished = true;
                        return false;
                    }
                    break;
                default:
                    finished = true;
                    return false;
                }
                if (inner.HasValue())
                {
                    int next = inner.GetValue() ^ seed;
                    // Both masks are checked against the value after the seed XOR. The second
                    // check sees the result of the first; for example, if the low 2 bits are 0,
                    // the first XOR runs before the low 4 bits are tested.
                    if ((next & 3) == 0)
                    {
                        next = next ^ 2005660044;
                    }
                    // The counter drops before the second mask is applied. The counter only
                    // depends on a value being produced, not on its content.
                    remaining = remaining - 1;
                    if ((next & 15) == 0)
                    {
                        next = next ^ -1189707964;
                    }
                    current = next;
                    state = 1;
                    finished = true;
                    return true;
                }
                ReleaseInner();
                inner = null;
                finished = true;
                return false;
            }
            finally
            {
                // The flag is still false only when an exception escaped, so cleanup runs only on
                // that path.
                if (!finished)
                {
                    ((IReleasable)this).Release2();
                }
            }
        }
        private void ReleaseInner()
        {
            // Sets -1 first, so a cursor that has been released can never yield again.
            state = -1;
            if (inner != null)
            {
                inner.Release2();
            }
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        int IValueSource2<int>.GetValue()
        {
            return current;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void IValueHolder.Release()
        {
            throw new System.NotSupportedException();
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        object IValueHolder.GetValue()
        {
            return current;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        IValueSource2<int> EnumerableBase<int>.GetEnumerator()
        {
            IntSequences.MixedSequence sequence;
            if (state == -2 && initialThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                state = 0;
                sequence = this;
            }
            else
            {
                sequence = new IntSequences.MixedSequence(0);
            }
            // The seed is copied from the public input on every GetEnumerator call. Set input
            // before enumerating.
            sequence.seed = input;
            return sequence;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        IValueHolder IValueSource.GetValueHolder()
        {
            return ((EnumerableBase<int>)this).GetEnumerator();
        }
    }
    /// <summary>
    /// Produces count - 1 values. Each step folds in the previous step, the remaining count, the
    /// last DoublingSequence value and a fixed mask. With count 1 it yields one value before
    /// stopping, and with count 0 or below the count never reaches 0 so it runs for as long as the
    /// inner sequence does.
    /// </summary>
    internal sealed class AccumulatingSequence : EnumerableBase<int>, IValueSource, IValueSource2<int>, IReleasable, IValueHolder
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int remaining;
        public int count;
        private int previous;
        private int step;
        private IValueSource2<int> inner;
        private int lastInner;
        [System.Diagnostics.DebuggerHiddenAttribute]
        public AccumulatingSequence(int initialState)
        {
            state = initialState;
            initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void IReleasable.Release2()
        {
            int currentState = state;
            if ((currentState == -3) || (currentState == 1))
            {
                try
                {
                }
                finally
                {
                    ReleaseInner();
                }
            }
            inner = null;
            state = -2;
        }
        bool IValueHolder.HasValue()
        {
            bool finished = false;
            try
            {
                switch (state)
                {
                case 0:
                    state = -1;
                    previous = 0;
                    step = 1;
                    // Created in state -2, so GetEnumerator hands back this same instance instead
                    // of allocating another.
                    inner = ((EnumerableBase<int>)new IntSequences.DoublingSequence(-2)).GetEnumerator();
                    state = -3;
                    break;
                case 1:
                    state = -3;
                    int left = remaining;
                    remaining = left - 1;
                    // The check runs after the decrement. That gives count 3 two values: 1, then
                    // one derived value.
                    if (remaining == 0)
                    {
                        ReleaseInner();
                        finished = true;
                        return false;
                    }
                    int last = step;
                    // Binary + binds tighter than ^. This is (last + previous + remaining) ^
                    // (-1358275320 + lastInner), with unchecked int wraparound.
                    step = last + previous + remaining ^ -1358275320 + lastInner;
                    previous = last;
                    break;
                default:
                    finished = true;
                    return false;
                }
                if (inner.HasValue())
                {
                    // lastInner is stored here but only used by the next step, so each value
                    // depends on the inner value read one call earlier.
                    lastInner = inner.GetValue();
                    current = step;
                    state = 1;
                    finished = true;
                    return true;
                }
                ReleaseInner();
                inner = null;
                finished = true;
                return false;
            }
            finally
            {
                if (!finished)
                {
                    ((IReleasable)this).Release2();
                }
            }
        }
        private void ReleaseInner()
        {
            state = -1;
            if (inner != null)
            {
                inner.Release2();
            }
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        int IValueSource2<int>.GetValue()
        {
            return current;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void IValueHolder.Release()
        {
            throw new System.NotSupportedException();
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        object IValueHolder.GetValue()
        {
            return current;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        IValueSource2<int> EnumerableBase<int>.GetEnumerator()
        {
            IntSequences.AccumulatingSequence sequence;
            if (state == -2 && initialThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                state = 0;
                sequence = this;
            }
            else
            {
                sequence = new IntSequences.AccumulatingSequence(0);
            }
            // remaining is taken from count when enumeration starts. Changing count later does not
            // affect a cursor that is already open.
            sequence.remaining = count;
            return sequence;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        IValueHolder IValueSource.GetValueHolder()
        {
            return ((EnumerableBase<int>)this).GetEnumerator();
        }
    }
}

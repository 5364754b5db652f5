/// <summary>
/// Keeps a stack of state frames, each holding a constraint converter, a start and an end Bounds,
/// and a Tag. Push opens a new frame seeded from the current top, or a blank frame when the stack
/// is empty. Pop discards the top frame, so changes made between a Push and its Pop land only on
/// the pushed frame. Add, the Set methods and Current all act on the top frame through Stack.Peek,
/// which throws InvalidOperationException on an empty stack. Callers must therefore Push at least
/// once before using them.
/// </summary>
internal sealed class ContextStack<TConverter, TData> where TConverter : Imaging2.IImageConverter<TConverter, TData>, new()
{
    /// <summary>
    /// One level of state; Push uses the copy constructor to make each new level inherit from the
    /// level below.
    /// </summary>
    internal sealed class Frame
    {
        private Imaging2.ConverterBase<TConverter, TData> constraint;

        private Imaging2.Bounds start;

        private Imaging2.Bounds end;

        private Tag tag;

        public Frame()
        {
            this.start = new Imaging2.Bounds(ArgbColor.Empty(), default(Measure.Unit));
            this.end = new Imaging2.Bounds(ArgbColor.Empty(), default(Measure.Unit));
        }

        /// <summary>
        /// Builds new Bounds from the other frame's start and end, and a new ConverterBase from its
        /// constraint with a null AffineMatrix. A null constraint stays null, and the same Tag
        /// reference is reused.
        /// </summary>
        public Frame(ContextStack<TConverter, TData>.Frame other)
        {
            this.start = new Imaging2.Bounds(other.GetStart());
            this.end = new Imaging2.Bounds(other.GetEnd());
            if (other.GetConstraint() != null)
            {
                this.constraint = new Imaging2.ConverterBase<TConverter, TData>(other.GetConstraint(), (AffineMatrix)null);
            }

            this.tag = other.GetTag();
        }

        public Imaging2.ConverterBase<TConverter, TData> GetConstraint()
        {
            return this.constraint;
        }

        public void SetConstraint(Imaging2.ConverterBase<TConverter, TData> value)
        {
            this.constraint = value;
        }

        public Imaging2.Bounds GetStart()
        {
            return this.start;
        }

        public void SetStart(Imaging2.Bounds value)
        {
            this.start = value;
        }

        public Imaging2.Bounds GetEnd()
        {
            return this.end;
        }

        public void SetEnd(Imaging2.Bounds value)
        {
            this.end = value;
        }

        public Tag GetTag()
        {
            return this.tag;
        }

        public void SetTag(Tag value)
        {
            this.tag = value;
        }

        public override string ToString()
        {
            // A null constraint or tag is written as an empty string, so formatting a partly
            // filled frame does not throw.
            return string.Format(StringTable.Get(1402671129), new object[]{this.start.ToString(), this.end.ToString(), this.constraint == null ? string.Empty : this.constraint.ToString(), this.tag == null ? string.Empty : this.tag.GetName()});
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Stack<ContextStack<TConverter, TData>.Frame> frames = new System.Collections.Generic.Stack<ContextStack<TConverter, TData>.Frame>();

    public ContextStack()
    {
    }

    public void Push()
    {
        // With an empty stack the new frame has empty bounds and no constraint or tag.
        this.frames.Push(this.frames.Count > 0 ? new ContextStack<TConverter, TData>.Frame(this.frames.Peek()) : new ContextStack<TConverter, TData>.Frame());
    }

    public void Pop()
    {
        this.frames.Pop();
    }

    /// <summary>
    /// The first converter added to a frame is stored as is. Each later one is not stored: its
    /// transform and the stored constraint are handed to Combine on a freshly constructed
    /// TConverter.
    /// </summary>
    public void Add(Imaging2.ConverterBase<TConverter, TData> converter)
    {
        Imaging2.ConverterBase<TConverter, TData> existing = this.frames.Peek().GetConstraint();
        if (existing != null)
        {
            new TConverter().Combine(existing, converter.GetTransform());
        }
        else
        {
            this.frames.Peek().SetConstraint(converter);
        }
    }

    public void SetFirstBounds(Imaging2.Bounds value)
    {
        this.frames.Peek().SetStart(value);
    }

    public void SetSecondBounds(Imaging2.Bounds value)
    {
        this.frames.Peek().SetEnd(value);
    }

    public void SetTag(Tag value)
    {
        this.frames.Peek().SetTag(value);
    }

    public ContextStack<TConverter, TData>.Frame Current()
    {
        return this.frames.Peek();
    }
}

    /// <summary>
    /// Pairs a start and an end CapKind, both set by the constructor.
    /// </summary>
    internal struct EndpointPair
    {
        public CapKind Start;
        public CapKind End;

        public EndpointPair(CapKind a0, CapKind a1)
        {
            Start = a0;
            End = a1;
        }
    }

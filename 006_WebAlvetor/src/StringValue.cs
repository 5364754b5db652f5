    /// <summary>
    /// Holds a string given at construction and returns it unchanged from ToString.
    /// </summary>
    internal sealed class StringValue : BaseResource
    {
        private string value;

        public StringValue(string name)
        {
            value = name;
        }

        public override string ToString()
        {
            return value;
        }
    }

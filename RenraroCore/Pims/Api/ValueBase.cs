namespace Pims.Api
{
    /// <summary>Common part of the value kinds.</summary>
    public abstract class ValueBase : IValueBase
    {
        protected ValueBase(IFeature feature)
        {
            Feature = feature;
        }

        public IFeature Feature { get; }
#if NETFRAMEWORK
        // IValueBase's default member, which .NET Framework lacks.
        IFeature IValueBase.CommonFeature => Feature;
#endif
        /// <summary>The feature of the value.</summary>
        public IFeature CommonFeature => Feature;
        public bool IsValueSingle => this is ValueSingle;
        public bool IsValueSingleVariant => this is ValueSingleVariant;
        public bool IsValueMultiple => this is ValueMultiple;
        public bool IsValueMultiVariant => this is ValueMultiVariant;
        public ValueSingle AsValueSingle => this as ValueSingle;
        public ValueSingleVariant AsValueSingleVariant => this as ValueSingleVariant;
        public ValueMultiple AsValueMultiple => this as ValueMultiple;
        public ValueMultiVariant AsValueMultiVariant => this as ValueMultiVariant;

        public abstract string GetString(string language);

        public abstract System.Collections.Generic.IEnumerable<ValueSingle> GetSingles(string language);

        public abstract System.Collections.Generic.IEnumerable<ValueSingle> GetSinglesLanguageInvariant();
    }
}

namespace Pims.Api
{
    /// <summary>
    /// A feature value of an item: one value, one per language (variant), several, or several per
    /// language.
    /// </summary>
    public interface IValueBase
    {
        IFeature Feature { get; }
        /// <summary>The feature of the value (as Feature).</summary>
#if NETFRAMEWORK
        // .NET Framework has no default interface members: ValueBase gives this there.
        IFeature CommonFeature { get; }
#else
        IFeature CommonFeature => Feature;
#endif
        bool IsValueSingle { get; }
        bool IsValueSingleVariant { get; }
        bool IsValueMultiple { get; }
        bool IsValueMultiVariant { get; }
        ValueSingle AsValueSingle { get; }
        ValueSingleVariant AsValueSingleVariant { get; }
        ValueMultiple AsValueMultiple { get; }
        ValueMultiVariant AsValueMultiVariant { get; }
        /// <summary>The text of the value in the language (the default value for non-localizable ones).</summary>
        string GetString(string language);
        /// <summary>The single values of the language (of a language-invariant value: all of them).</summary>
        System.Collections.Generic.IEnumerable<ValueSingle> GetSingles(string language);
        /// <summary>The single values of a language-invariant value (none of a localized one).</summary>
        System.Collections.Generic.IEnumerable<ValueSingle> GetSinglesLanguageInvariant();
    }
}
